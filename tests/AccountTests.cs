/*
 * Drives the knight game's account features through scripted clicks, typing and frames, then
 * checks the UI, PlayerPrefs, the PlayFabService flags and PlayFabClientAPI's global counters.
 * Each fact runs its scenario through Isolated.Run. Saved writes a username and an encrypted
 * password into PlayerPrefs before the game starts, so the start-up login can be tried with a
 * right and a wrong password. The other scenarios cover checking the login form, logging out,
 * creating accounts including a taken name, reading highscores per game id, and the stats sent by
 * PlayFabExample.
 */
using System.Collections.Generic;
using CryptoLib;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class AccountTests
    {
        [Fact] public void LoginChecksTheFieldsAndThePasswordThenLogsOutToTheDevice() => Isolated.Run(Login);
        [Fact] public void AtStartTheSavedAccountLogsIn() => Isolated.Run(SavedAccount);
        [Fact] public void AtStartAWrongSavedAccountFallsBackToTheDevice() => Isolated.Run(WrongSavedAccount);
        [Fact] public void CreateAccountLinksTheDeviceOrRegistersANewPlayer() => Isolated.Run(CreateAccount);
        [Fact] public void TheExampleSendsItsStatsOnceReady() => Isolated.Run(Stats);

        static void Login()
        {
            // Only the username is filled in, so the login is refused: the warning asks for all
            // fields, the empty password field takes the failed colour, the filled username stays
            // white, and the login button keeps the game's base colour.
            var play = new Play("knight").Menu().Do("click AccountButton", "type Username player1", "click LoginButton");
            var warning = Play.Named("Warning").GetComponent<Text>();
            var login = play.Find<LoginToAccount>();
            Assert.Equal("Please provide all information.", warning.text);
            Assert.Equal(login.failedColor, login.passwordInput.image.color);
            Assert.Equal(Color.white, login.userNameInput.image.color);
            Assert.Equal(play.Find<KnightSubgame>().baseColor, login.loginButton.image.color);

            // Two frames run before the warning is read again, so the answer to the wrong password
            // is in place when it is checked.
            play.Do("type Password wrong", "click LoginButton", "frames 2");
            Assert.Equal("Invalid Username Or Password.", warning.text);

            play.Do("type Password secret1", "click LoginButton", "frames 2");
            Assert.NotNull(Play.Named("Logout"));
            Assert.Equal("player1", Play.Named("LoggedInUser").GetComponent<Text>().text);
            Assert.Equal("logged-in", Play.Named("AccountButton").GetComponent<Image>().sprite.name);
            Assert.Equal("player1", PlayerPrefs.GetString("Username"));
            // The saved password is not the plain text but decrypts with Crypto back to it, so
            // PlayerPrefs holds only the encrypted form.
            Assert.NotEqual("secret1", PlayerPrefs.GetString("Password"));
            Assert.Equal("secret1", new Crypto().Decrypt(PlayerPrefs.GetString("Password")));
            // While logged in, a round played with a charge that misses adds no "showing banner"
            // entry to the log.
            play.Do("click Play", "frames 60");
            KnightTests.Charge(play, hit: false);
            Assert.DoesNotContain("showing banner", play.Log);

            // Logging out brings back the Login panel, clears the account flag and the saved
            // username, and switches the account icon back to its log-in sprite.
            play.Do("key Escape", "click AccountButton", "click LogoutButton", "frames 3");
            Assert.NotNull(Play.Named("Login"));
            Assert.False(PlayFabService.isLoggedInWithAccount);
            Assert.Equal("", PlayerPrefs.GetString("Username"));
            Assert.Equal("log-in", Play.Named("AccountButton").GetComponent<Image>().sprite.name);
            // The user count was raised exactly once over the whole login and logout.
            Assert.Equal(1, PlayFabClientAPI.GlobalCounter("increaseGlobalUserCount"));
        }

        /// <summary>
        /// Stores the credentials in the same form a login saves them (the username plain, the
        /// password through Crypto.Encrypt), then starts the game and runs ten frames before
        /// returning.
        /// </summary>
        static Play Saved(string password)
        {
            PlayerPrefs.SetString("Username", "player1");
            PlayerPrefs.SetString("Password", new Crypto().Encrypt(password));
            return new Play("knight").Do("frames 10");
        }

        static void SavedAccount()
        {
            Saved("secret1");
            Assert.True(PlayFabService.isLoggedInWithAccount);
            Assert.True(PlayFabService.isReady);
        }

        /// <summary>
        /// A saved password that does not match leaves the account logged out, yet the service
        /// still becomes ready.
        /// </summary>
        static void WrongSavedAccount()
        {
            Saved("forgotten");
            Assert.False(PlayFabService.isLoggedInWithAccount);
            Assert.True(PlayFabService.isReady);
        }

        /// <summary>
        /// Each callback is recorded as "id|error", so a success looks like a hex id followed by
        /// "|", and a failure looks like "|" followed by the message.
        /// </summary>
        static void CreateAccount()
        {
            var play = new Play("knight").Do("frames 10");
            var finished = new List<string>();
            PlayFabService.CreateAccount("anna", "pw1", "anna@example.com", (id, error) => finished.Add(id + "|" + error));
            play.Do("frames 3");
            Assert.True(PlayFabService.isLoggedInWithAccount);
            PlayFabService.CreateAccount("bert", "pw2", "bert@example.com", (id, error) => finished.Add(id + "|" + error));
            play.Do("frames 4");
            // "anna" is used again with another password and mail, so this third call must fail
            // with an empty id and "Username Not Available".
            PlayFabService.CreateAccount("anna", "pw3", "other@example.com", (id, error) => finished.Add(id + "|" + error));
            play.Do("frames 4");
            Assert.Equal(3, finished.Count);
            // The first two creations succeed with different ids, so each new account gets an id
            // of its own.
            Assert.Matches("^[0-9A-F]+\\|$", finished[0]);
            Assert.Matches("^[0-9A-F]+\\|$", finished[1]);
            Assert.NotEqual(finished[0], finished[1]);
            Assert.Equal("|Username Not Available", finished[2]);
            // The name saved is that of the last account created successfully, not the name of the
            // failed third try.
            Assert.Equal("bert", PlayerPrefs.GetString("Username"));

            // SetUserHighscore takes no game id. The 12 set while the knight game runs reads back
            // under the knight id, while another game's id gives -1.
            int best = 0;
            PlayFabService.SetUserHighscore(12);
            play.Do("frames 1");
            PlayFabService.GetUserHighscore("com.example.onetap.knight", score => best = score);
            play.Do("frames 1");
            Assert.Equal(12, best);
            PlayFabService.GetUserHighscore("com.example.onetap.beaver", score => best = score);
            play.Do("frames 1");
            Assert.Equal(-1, best);
        }

        /// <summary>
        /// A PlayFabExample added to the running game has sent its stats within ten frames: score
        /// 100, playtime 3, and one play and one user counted.
        /// </summary>
        static void Stats()
        {
            var play = new Play("knight");
            new GameObject("Stats").AddComponent<PlayFabExample>();
            play.Do("frames 10");
            Assert.Equal(100, PlayFabClientAPI.GlobalCounter("increaseGlobalScore"));
            Assert.Equal(3, PlayFabClientAPI.GlobalCounter("increaseGlobalPlaytime"));
            Assert.Equal(1, PlayFabClientAPI.GlobalCounter("increaseGlobalPlayCount"));
            Assert.Equal(1, PlayFabClientAPI.GlobalCounter("increaseGlobalUserCount"));
        }
    }
}
