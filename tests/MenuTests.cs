/*
 * Checks the knight build's menu side: the loading bar, the intro logos and music, the best score
 * from PlayerPrefs and PlayFab, the options screen, the back key and the puppet drag. Each test
 * starts its own Play session in a fresh load. PlayerPrefs values set before the session, as in
 * Offline and LowerOnline, are therefore what the game reads at start. PlayFab data is written
 * before the menu is reached, so the menu's fetch finds it.
 */
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact] public void TheLoadingSceneShowsProgressAndOpensTheGame() => Isolated.Run(Loading);
        [Fact] public void IntroLogosThenTheBestScoreFromPlayFabThenMusic() => Isolated.Run(Intro);
        [Fact] public void ALogoSkippedAsItFadesInPlaysItsSoundAtItsVolume() => Isolated.Run(SkippedLogoSound);
        [Fact] public void OfflineTheLocalBestScoreStays() => Isolated.Run(Offline);
        [Fact] public void ALowerBestOnPlayFabLeavesTheLocalBest() => Isolated.Run(LowerOnline);
        [Fact] public void OptionsSoundSettingLinkAndPages() => Isolated.Run(Options);
        [Fact] public void TheBackKeyClosesAScreenReopensTheMenuAndQuits() => Isolated.Run(BackKey);
        [Fact] public void ADragOnTheMenuTurnsThePuppetAndADragBackTurnsItBack() => Isolated.Run(Drag);

        static void Loading()
        {
            var play = new Play("knight");
            var bar = Play.Named("Loading").GetComponent<Image>();
            // Reads the bar's fill after each of three single frames, which must step 0, 0.3, 0.6;
            // three frames later the loading object is gone.
            var fills = Enumerable.Range(0, 3).Select(i => { play.Do("frames 1"); return bar.fillAmount; }).ToList();
            Assert.Equal(new[] { 0f, 0.3f, 0.6f }, fills);
            play.Do("frames 3");
            Assert.Null(Play.Named("Loading"));
            Assert.NotNull(play.Find<MenuScreen>());
        }

        static void Intro()
        {
            var play = new Play("knight").Do("frames 10");
            var menu = play.Find<MenuScreen>();
            // The score is pushed after ten frames, before the logos end, so the value shown later
            // comes from the menu's read of the knight_highscore key.
            var update = new UpdateUserDataRequest { Data = new() { ["knight_highscore"] = "42" } };
            PlayFabClientAPI.UpdateUserData(update, null, null);
            play.Do("frames 15");
            float fadingIn = menu.introContainer.color.a;
            play.Do("frames 30");
            // Sampled 15 frames in, the logo is part way through its fade; 30 frames later it is
            // fully opaque.
            Assert.True(fadingIn > 0 && fadingIn < 1 && menu.introContainer.color.a == 1);
            Assert.Equal("studio-logo", menu.introContainer.sprite.name);
            play.Do("tap", "frames 40");
            Assert.Equal("publisher-logo", menu.introContainer.sprite.name);

            // Waits up to 600 frames for the logo background to hide before reading the shown best
            // score.
            for (int i = 0; i < 600 && menu.logoBackground.gameObject.activeSelf; i++) play.Do("frames 1");
            Assert.Equal("42", menu.highscoreOutput.text);
            Assert.Equal(42, PlayerPrefs.GetInt("Highscore"));
            var music = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && !music.loop && music.clip.name == "knight-intro");
            // After the intro clip, the same source must play the looping music clip.
            play.Do("frames 130");
            Assert.True(music.isPlaying && music.loop && music.clip.name == "knight-music");
            Assert.Contains(play.Find<AudioController>().GetComponentsInChildren<AudioSource>(), s => s.clip.name == "knight-ambient" && s.isPlaying);
        }

        // The first skip plays the sound; the second fades it out, then plays it again for its logo.
        static void SkippedLogoSound()
        {
            var play = new Play("knight").Do("frames 10", "tap", "frames 30", "tap", "frames 25");
            var sound = play.Find<AudioController>().GetComponentsInChildren<AudioSource>().Single(s => s.clip.name == "logo-sound");
            Assert.True(sound.isPlaying);
            Assert.Equal(1f, sound.volume);
        }

        static void Offline()
        {
            PlayerPrefs.SetInt("Highscore", 7);
            // With the network off before the menu, the PlayFab fetch fails, the warning is logged
            // and the PlayerPrefs value of 7 stays shown.
            var play = new Play("knight").Do("network off").Menu().Do("frames 400");
            Assert.Contains("there seems to be no internet", play.Log);
            Assert.Equal("7", play.Find<MenuScreen>().highscoreOutput.text);
        }

        static void LowerOnline()
        {
            PlayerPrefs.SetInt("Highscore", 80);
            var play = new Play("knight").Do("frames 10");
            // A stored 0 is below the local 80, so the local best must be kept rather than
            // overwritten.
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new() { ["knight_highscore"] = "0" } }, null, null);
            play.Menu().Do("frames 400");
            Assert.Equal(80, PlayerPrefs.GetInt("Highscore"));
        }

        static void Options()
        {
            var play = new Play("knight").Menu().Do("click OptionsButton", "click Sound");
            var sound = Play.Named("Sound").GetComponent<Image>();
            // The first click on Sound pauses the AudioListener and swaps to the off sprite; the
            // second click undoes both.
            Assert.True(AudioListener.pause);
            Assert.Equal("sound-off", sound.sprite.name);
            play.Do("click Sound");
            Assert.False(AudioListener.pause);
            Assert.Equal("Sound", sound.sprite.name);

            play.Do("click Vibration");
            Assert.True(Play.Named("Vibration").GetComponent<Toggle>().isOn);
            Assert.Equal("vibration-on", Play.Named("Checkmark").GetComponent<Image>().sprite.name);

            play.Do("click Privacy");
            Assert.Contains("Opening URL: https://example.com/onetap/privacy", play.Log);

            var pages = play.Find<ScrollScreens>();
            Assert.False(pages.prevButton.gameObject.activeSelf);
            play.Do("click Next", "click Next", "frames 30");
            // Two Next clicks slide the container two pages of 800 to −1600 within 30 frames, and
            // Next hides on the last page.
            Assert.Equal(-1600f, pages.container.anchoredPosition.x);
            Assert.False(pages.nextButton.gameObject.activeSelf);
            play.Do("click Previous", "frames 30");
            Assert.Equal(-800f, pages.container.anchoredPosition.x);
            Assert.True(pages.nextButton.gameObject.activeSelf && pages.prevButton.gameObject.activeSelf);
            // Resizing the container to 1200 wide moves page one to −1200, so the offset is the
            // page index times the container width.
            pages.container.sizeDelta = new Vector2(1200, 800);
            play.Do("frames 30");
            Assert.Equal(-1200f, pages.container.anchoredPosition.x);
        }

        static void BackKey()
        {
            // Escape on Options closes it; in a round it returns to the menu and hides the in-game
            // UI; on the menu it quits the engine.
            var play = new Play("knight").Menu().Do("click OptionsButton", "key Escape");
            Assert.Null(Play.Named("Options"));
            play.Do("click Play", "frames 10", "key Escape");
            Assert.NotNull(Play.Named("Menu"));
            Assert.False(play.Find<KnightSubgame>().ingameUI.activeSelf);
            play.Do("key Escape");
            Assert.True(Engine.quit);
        }

        // Knight's menu is landscape: 0.3 of 1920 pixels is 57.6 degrees, the other way round the up axis.
        static void Drag()
        {
            var play = new Play("knight").Menu().Do("drag 0.3");
            var puppet = Play.Named("Puppet").transform;
            // Compared to one decimal place, since xUnit's precision argument rounds both values
            // before comparing.
            Assert.Equal(57.6f, Quaternion.Angle(Quaternion.identity, puppet.rotation), 1);
            Assert.True(puppet.forward.x < 0);
            // Dragging back by the same 0.3 must return the puppet to no rotation.
            play.Do("drag -0.3 5");
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, puppet.rotation), 1);
        }
    }
}
