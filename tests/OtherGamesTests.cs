/*
 * Checks the knight build's games screen. The PlayFab best of each other game drives its button's
 * star and the trophy. Offline, each button shows a warning. Clicks either launch a game or open
 * its store page. Button looks up a game's button by the object's name.
 */
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class OtherGamesTests
    {
        [Fact] public void EachButtonGetsItsGamesBestAndTheTrophyGrows() => Isolated.Run(Scores);
        [Fact] public void OfflineEachButtonShowsItsWarning() => Isolated.Run(Offline);
        [Fact] public void AButtonLaunchesAnInstalledGameOrOpensItsStorePage() => Isolated.Run(Launch);

        static GameButton Button(string game) => Play.Named(game).GetComponent<GameButton>();

        static void Scores()
        {
            var play = new Play("knight").Menu();
            // Beaver's best is 100 and the other three are 150. With these, the test expects
            // astronaut's star on, beaver's off, three unlocked games and trophy level 1.
            var data = new[] { "astronaut", "beaver", "grandma", "selfie" }.ToDictionary(g => g + "_highscore", g => g == "beaver" ? "100" : "150");
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data }, null, null);
            play.Do("click GamesButton", "frames 3");
            Assert.True(Button("astronaut").star.gameObject.activeSelf);
            Assert.False(Button("beaver").star.gameObject.activeSelf);
            Assert.False(Button("knight").loadingCircle.gameObject.activeSelf);
            var trophy = play.Find<Trophy>();
            Assert.Equal(3, trophy.unlockedMinigames);
            // The four stars fill 1, 0.5, 0, 0 for three unlocked games, and the crown shows only
            // its first level.
            Assert.Equal(new[] { 1f, 0.5f, 0f, 0f }, trophy.stars.Select(s => s.fillAmount));
            Assert.Equal(1, PlayerPrefs.GetInt("TrophyLevel"));
            var crown = Play.Named("Crown(Clone)").GetComponent<Crown>();
            Assert.Equal(new[] { true, false, false, false }, crown.trophyGFXLevels.Select(p => p.activeSelf));
            Assert.True(trophy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Highlight"));
            play.Do("frames 40");
            Assert.False(trophy.GetComponent<Animator>().enabled);

            // A socket with no trophy prefab still keeps the level.
            play.Find<Socket>().trophyPrefab = null;
            Object.Destroy(crown.gameObject);
            play.Do("frames 1");
            trophy.unlockedMinigames = 4;
            Assert.Equal(2, PlayerPrefs.GetInt("TrophyLevel"));
        }

        static void Offline()
        {
            var play = new Play("knight").Do("network off").Menu().Do("click GamesButton", "frames 10");
            foreach (var game in new[] { "astronaut", "knight", "yolo" })
            {
                Assert.True(Button(game).warning.gameObject.activeSelf);
                Assert.False(Button(game).loadingCircle.gameObject.activeSelf);
            }
        }

        static void Launch()
        {
            // Astronaut is treated as installed and launched, beaver as missing and sent to its
            // store page, and knight as the game already running.
            var play = new Play("knight").Menu().Do("click GamesButton", "frames 3", "click astronaut", "click beaver", "click knight");
            Assert.Contains("Launching com.example.onetap.astronaut", play.Log);
            Assert.Contains("Opening URL: market://details?id=com.example.onetap.beaver", play.Log);
            Assert.Contains("Game already running", play.Log);
        }
    }
}
