/*
 * Plays knight rounds end to end to check a round's end: the best score on screen, in PlayerPrefs
 * and on PlayFab, the play counters, the banner and interstitial ads, and the rewarded video.
 * Round clicks Play for the first round and Replay once the end screen is up. It can score one hit
 * through KnightTests.Charge, then misses to end the round.
 */
using AppodealAds.Unity.Api;
using PlayFab;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RoundTests
    {
        [Fact] public void ARoundsEndShowsAndStoresTheBestAndOffersTheVideo() => Isolated.Run(End);
        [Fact] public void TheBestOnlyRisesAndAHigherStoredOneWins() => Isolated.Run(Best);
        [Fact] public void AnInterstitialAtTheEndOfEveryFourthRound() => Isolated.Run(Interstitials);
        [Fact] public void TheRewardedVideoGivesTheLastScoreBackInTheNextRound() => Isolated.Run(Rewarded);
        [Fact] public void WithNoVideoTheRewardFailsToItsScreen() => Isolated.Run(NoVideo);

        static Play Round(Play play, bool score)
        {
            // Once a round has ended, its end screen is up and Replay starts the next round;
            // otherwise Play starts the first.
            play.Do("click " + (play.Find<KnightSubgame>().endScreen.activeSelf ? "Replay" : "Play"), "frames 60");
            if (score) KnightTests.Charge(play, hit: true);
            KnightTests.Charge(play, hit: false);
            return play;
        }

        static void End()
        {
            var play = new Play("knight").Menu().Do("frames 3600");
            var subgame = play.Find<KnightSubgame>();
            var menu = play.Find<MenuScreen>();
            Round(play, score: true);
            Assert.True(subgame.endScreen.activeSelf);
            Assert.Equal("1", subgame.currentScoreOutput.text);
            Assert.Equal("1", subgame.bestScoreOutput.text);
            Assert.Equal("1", menu.highscoreOutput.text);
            Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
            int stored = 0;
            // The stored best is read back through PlayFabService with a callback, which has set
            // the value one frame later.
            PlayFabService.GetUserHighscore(Application.bundleIdentifier, best => stored = best);
            play.Do("frames 1");
            Assert.Equal(1, stored);
            Assert.Equal(1, PlayFabClientAPI.GlobalCounter("increaseGlobalPlayCount"));
            Assert.Equal(1, PlayFabClientAPI.GlobalCounter("increaseGlobalPlaytime"));
            Assert.True(subgame.rewardButton.interactable && subgame.rewardButton.GetComponent<UIShake>().animatePermanently);
            Assert.Contains("showing banner", play.Log);

            // A scoreless second round must leave the shown best at 1.
            Round(play, score: false);
            Assert.Equal("1", subgame.bestScoreOutput.text);
        }

        static void Best()
        {
            var menu = new Play("knight").Menu().Find<MenuScreen>();
            PlayerPrefs.SetInt("Highscore", 80);
            // The setter keeps the higher of the new value and the stored PlayerPrefs best.
            // Setting 50 under 80 leaves 80, and after 90 a later 30 leaves 90.
            menu.highscore = 50;
            Assert.Equal(80, menu.highscore);
            Assert.Equal("80", menu.highscoreOutput.text);
            menu.highscore = 90;
            menu.highscore = 30;
            Assert.Equal(90, PlayerPrefs.GetInt("Highscore"));
            Assert.Equal("90", menu.highscoreOutput.text);
        }

        static void Interstitials()
        {
            var play = new Play("knight").Menu();
            // Three rounds pass with no interstitial; the end of the fourth opens and closes one.
            for (int round = 1; round <= 3; round++) Round(play, score: false);
            Assert.DoesNotContain("Interstitial opened", play.Log);
            Round(play, score: false);
            Assert.Contains("Interstitial closed", play.Log);
        }

        static void Rewarded()
        {
            var play = new Play("knight").Menu();
            var subgame = play.Find<KnightSubgame>();
            // Watching the video starts a round at score 0 and shows the last score of 1. After 90
            // frames the reward screen is gone and the score is 1.
            Round(play, score: true).Do("click RewardButton", "frames 30");
            Assert.Contains("Rewarded Video finished", play.Log);
            Assert.True(subgame.ingameUI.activeSelf);
            Assert.Equal(0, subgame.score);
            Assert.Equal("1", Play.Named("RewardScore").GetComponent<UnityEngine.UI.Text>().text);
            play.Do("frames 90");
            Assert.Null(Play.Named("Reward"));
            Assert.Equal(1, subgame.score);
        }

        static void NoVideo()
        {
            // Set before the session so the ad requests find no video. The reward button is then
            // off, and a forced ShowRewardedVideo ends on the failure screen.
            Appodeal.noFill = true;
            var play = Round(new Play("knight").Menu(), score: false);
            var subgame = play.Find<KnightSubgame>();
            Assert.False(subgame.rewardButton.interactable);
            subgame.ShowRewardedVideo();
            play.Do("frames 400");
            Assert.True(subgame.rewardedVideoFailedScreen.activeSelf);
        }
    }
}
