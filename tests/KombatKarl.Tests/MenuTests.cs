/*
 * Drives the login and main menus with scripted input steps and checks both what the UI shows and
 * what the fake web backend `web` records. Each test builds accounts with Account or LogIn, then
 * passes Act a sequence of click, type, key, slider and wait steps. It then asserts on scene
 * names, shown text, found objects and account fields. Timed behaviour is pinned by asserting once
 * just before a deadline and once just after it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace KombatKarl.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Reads the active scene's name each time it is used, so it reflects any scene load
        /// started by the preceding Act steps.
        /// </summary>
        static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Fills the create-account form in the order username, password, confirm, email, moving
        /// between fields with Tab, and submits with Return. The trailing 0.1 s wait lets the
        /// request be answered before the caller asserts.
        /// </summary>
        static void Create(string user, string pass, string confirm, string email)
        {
            Act("click CreateAnAccount", "type " + user, "key Tab", "type " + pass, "key Tab", "type " + confirm, "key Tab", "type " + email, "key Return", "wait 0.1");
        }

        [Fact]
        public void J1_CreateAccountStoresItAndShowsTheLoginPageAgain()
        {
            // Success is checked twice: the backend holds the account with its email, and the page
            // has swapped from the create canvas back to the login canvas.
            Create("carl", "secret1", "secret1", "carl@x.com");
            Assert.Equal("carl@x.com", web.Accounts["carl"].Email);
            Assert.NotNull(Find("LoginCanvas"));
            Assert.Null(Find("AccountCreateCanvas"));
        }

        [Fact]
        public void J1_AFailedRequestKeepsTheCreatePageWithTheError()
        {
            // The variable points the backend address at a free local port with nothing listening,
            // so the create request fails. It is set before Create so that the request uses it.
            System.Environment.SetEnvironmentVariable("WEB_BACKEND", "http://127.0.0.1:" + WebBackend.Service.FreePort());
            Create("carl", "secret1", "secret1", "carl@x.com");
            Assert.NotNull(Find("AccountCreateCanvas"));
            // Only checks that an error is shown, not its wording.
            Assert.NotEqual("", Shown("ErrorTextCA"));
        }

        [Theory]
        [InlineData("carl", "secret1", "secret2", "carl@x.com", "Passwords do not match.")]
        [InlineData("car", "secret1", "secret1", "carl@x.com", "Username must be between 4 and 16 characters.")]
        [InlineData("carl", "short", "short", "carl@x.com", "Password must be at least 6 characters.")]
        [InlineData("carl", "secret1", "secret1", "c@x.c", "Email must be at least 6 characters long.")]
        [InlineData("carl", "secret1", "secret1", "carlxcom", "Invalid Email Address.")]
        [InlineData("bobby", "secret1", "secret1", "bob@x.com", "Username Already Taken")]
        public void J1_EachRuleRefusesWithItsMessage(string user, string pass, string confirm, string email, string message)
        {
            // "bobby" is created for every row so that the duplicate-name row has something to
            // clash with; the other rows use names that do not clash.
            Account("bobby");
            Create(user, pass, confirm, email);
            Assert.Equal(message, Shown("ErrorTextCA"));
            Assert.False(web.Accounts.ContainsKey("carl"));
        }

        [Fact]
        public void J2_LogInGoesToMainMenuWithTheNameKept()
        {
            // Besides the scene change, login must leave the name in the persistent
            // _AccountDetails object and set the backend activity to "menu".
            LogIn("bob");
            Assert.Equal("MainMenu", Scene);
            Assert.Equal("bob", Get<AccountDetails>("_AccountDetails").accountName);
            Assert.Equal("menu", web.Accounts["bob"].Activity);
        }

        [Theory]
        [InlineData("bob", "wrong12", "offline", "Incorrect Password")]
        [InlineData("amy", "secret1", "offline", "Username Not Found")]
        [InlineData("bob", "secret1", "ingame", "User Already Logged In")]
        public void J2_RefusedLoginsSayWhy(string user, string pass, string activity, string message)
        {
            // The account record returned by Account is edited in place. Its activity drives the
            // third row, and "amy" never exists, which drives the second.
            Account("bob").Activity = activity;
            // The login page starts with Username focused (see J3), so the first text typed goes
            // there and Tab moves to Password.
            Act("type " + user, "key Tab", "type " + pass, "click LoginButton", "wait 0.1");
            Assert.Equal(message, Shown("ErrorText"));
            Assert.Equal("LoginMenu", Scene);
        }

        [Fact]
        public void J3_TabMovesTheFocusThroughThePageShown()
        {
            // Expected order: Username, Password, then back to Username on the login page. Opening
            // the create page focuses CreateUsername, and Tab wraps from Email back to
            // CreateUsername after the four fields.
            var seen = new List<string> { InputField.Focused.name };
            for (int i = 0; i < 2; i++) { Act("key Tab"); seen.Add(InputField.Focused.name); }
            Act("click CreateAnAccount");
            seen.Add(InputField.Focused.name);
            for (int i = 0; i < 4; i++) { Act("key Tab"); seen.Add(InputField.Focused.name); }
            Assert.Equal(new[] { "Username", "Password", "Username", "CreateUsername", "CreatePassword", "ConfirmPassword", "Email", "CreateUsername" }, seen);
        }

        [Fact]
        public void J4_TheClientJoinsTheLoginServerAndGoesOfflineSevenSecondsAfterLeaving()
        {
            // The object tagged loginPlayer being the local player shows the client has joined the
            // login server before anyone logs in.
            Assert.True(GameObject.FindGameObjectWithTag("loginPlayer").GetComponent<Login>().isLocalPlayer);
            LogIn("bob");
            // The activity is still "menu" at 6.5 s after logout and is "offline" at 7.1 s, so the
            // switch falls between those two times.
            Act("click Account", "click Logout", "wait 6.5");
            Assert.Equal("menu", web.Accounts["bob"].Activity);
            Act("wait 0.6");
            Assert.Equal("offline", web.Accounts["bob"].Activity);
        }

        [Fact]
        public void J5_MainMenuShowsTheAccountAndItsGamesPlayed()
        {
            // The 3 passed to LogIn is expected back as the text "Games Played: 3".
            LogIn("bob", 3);
            Assert.Equal("bob", Shown("AccountName"));
            Assert.Equal("Games Played: 3", Shown("GamesPlayed"));
        }

        [Fact]
        public void J6_TheBrowserListsEachServerAndHidesTheOtherSlots()
        {
            // Only two servers are registered, so two of the six slots are active. The server
            // added second, port 8782, is expected in slot 0 and the first in slot 1. Each join
            // button is named after its port, which is what "click 8888" in J7 targets.
            web.Servers.Add(new WebBackend.GameServer { Name = "2v2 CTF - US East 01", Port = 8888, Players = 3 });
            web.Servers.Add(new WebBackend.GameServer { Name = "2v2 CTF - US East 02", Port = 8782 });
            LogIn("bob");
            Act("click ServerBrowserButton");
            List<GameObject> slots = Get<Slots>("Content").AllServerSlots;
            Assert.Equal(new[] { true, true, false, false, false, false }, slots.ConvertAll(s => s.activeSelf));
            Assert.Equal("2v2 CTF - US East 01", slots[1].GetComponent<ServerInfo>().serverName.text);
            Assert.Equal("3", slots[1].GetComponent<ServerInfo>().serverPlayers.text);
            Assert.Equal("8888", slots[1].GetComponentInChildren<Button>().name);
            Assert.Equal("8782", slots[0].GetComponentInChildren<Button>().name);
        }

        [Fact]
        public void J7_JoiningFromTheBrowserLoadsTheArenaOnThatPort()
        {
            web.Servers.Add(new WebBackend.GameServer { Name = "2v2 CTF - US East 01", Port = 8888 });
            LogIn("bob");
            // At 0.8 s the Loading scene shows "Loading."; 3 s later the arena is loaded and the
            // player object for bob, named "@bob", exists.
            Act("click ServerBrowserButton", "click 8888", "wait 0.8");
            Assert.Equal("Loading", Scene);
            Assert.Equal("Loading.", Shown("Text"));
            Act("wait 3");
            Assert.Equal("KombatKarl", Scene);
            Assert.Equal("203.0.113.1", NetworkManager.singleton.networkAddress);
            Assert.NotNull(Find("@bob"));
        }

        [Fact]
        public void J7_APortWithNoServerShowsTheDisconnectedTextThenMainMenu()
        {
            web.Servers.Add(new WebBackend.GameServer { Name = "2v2 CTF - US East 02", Port = 8782 });
            LogIn("bob");
            // No game server answers on 8782, so after 3.5 s the client shows DisconnectedText.
            // The port and address checks confirm the join targeted that listed server, and 2 s
            // later the client is back in MainMenu.
            Act("click ServerBrowserButton", "click 8782", "wait 3.5");
            Assert.Equal(8782, NetworkManager.singleton.networkPort);
            Assert.Equal("203.0.113.2", NetworkManager.singleton.networkAddress);
            Assert.NotNull(Find("DisconnectedText"));
            Act("wait 2");
            Assert.Equal("MainMenu", Scene);
        }

        [Theory]
        [InlineData("Play", "player")]
        [InlineData("Spectate", "spec")]
        public void J8_PlayAndSpectateLoadTheArenaOnTheAccountsPort(string button, string mode)
        {
            // Neither button goes through the browser; both load the arena on port 8888, and the
            // button decides loginMode: "player" for Play, "spec" for Spectate.
            LogIn("bob");
            Act("click " + button, "wait 1.2");
            Assert.Equal("KombatKarl", Scene);
            Assert.Equal(mode, Get<AccountDetails>("_AccountDetails").loginMode);
            Assert.Equal(8888, NetworkManager.singleton.networkPort);
            Assert.NotNull(Find("@bob"));
        }

        [Fact]
        public void J9_OptionsAreSavedAndFoundAgainInMenuGameAndSpectator()
        {
            LogIn("bob");
            // The options set sensitivity 4 and volume 0.5, and their labels echo them. After
            // Play, the new player's NickController and AudioListener.volume carry the same
            // values, so the options outlive the scene load.
            Act("click Options", "slider MouseSlider 4", "slider VolumeSlider 0.5");
            Assert.Equal(new[] { "4", "0.5" }, new[] { Shown("SensText"), Shown("VolumeText") });
            Act("click Play", "wait 1.2");
            GameObject me = Find("@bob");
            Assert.Equal(4, me.GetComponent<NickController>().mouseSensitivity);
            Assert.Equal(0.5f, AudioListener.volume);
            // Escape opens the in-game menu, where Defaults puts sensitivity back to 2 and volume
            // back to 1 on both the player and the labels.
            Act("key Escape", "click Defaults");
            Assert.Equal(2, me.GetComponent<NickController>().mouseSensitivity);
            Assert.Equal(new[] { "2", "1" }, new[] { Shown("SensText"), Shown("VolumeText") });
            // A sensitivity set just before spectating reaches the spectator object "~bob", so
            // spectators read the saved option too.
            Act("slider MouseSlider 3", "click SpectateTeam", "wait 0.2");
            Assert.Equal(3, Find("~bob").GetComponent<SpecController>().mouseSensitivity);
        }

        [Fact]
        public void J10_LogOutQuitAndDiscord()
        {
            LogIn("bob");
            // A second click on Account closes the holder the first click opened.
            Act("click Account", "click Account");
            Assert.Null(Find("LogoutButtonHolder"));
            Act("click Discord");
            // The Discord button is checked through the logged OpenURL message rather than an
            // opened browser.
            Assert.True(Logged("OpenURL: https://discord.gg/invite-code"));
            // Logout is still in MainMenu at 0.4 s and reaches LoginMenu by 0.6 s. Afterwards
            // exactly one AccountDetails exists and its name is cleared, so returning to the login
            // scene does not duplicate the persistent object.
            Act("click Account", "click Logout", "wait 0.4");
            Assert.Equal("MainMenu", Scene);
            Act("wait 0.2");
            Assert.Equal("LoginMenu", Scene);
            Assert.Single(Engine.All<AccountDetails>());
            Assert.Null(Get<AccountDetails>("_AccountDetails").accountName);
            LogIn("bob");
            Act("click Quit");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void J11_FriendsLogsTheOtherAccountsWithTheirActivity()
        {
            // amy has never logged in, so the friends list logs her as name~activity with
            // "offline".
            Account("amy");
            LogIn("bob");
            Act("click Friends");
            Assert.True(Logged("amy~offline"));
        }

        [Fact]
        public void J12_BackFromAGameReconnectsToTheLoginServer()
        {
            // Arena puts bob in a running game, which the backend records as "ingame".
            Arena("bob");
            Assert.Equal("ingame", web.Accounts["bob"].Activity);
            // Leaving through the in-game menu must bring back the login network client on MMNM, a
            // local login player, and the "menu" activity.
            Act("key Escape", "click MainMenu", "wait 1.2");
            Assert.Equal("MainMenu", Scene);
            Assert.NotNull(Find("MMNM").GetComponent<LoginNetworkMan>().client);
            Assert.True(GameObject.FindGameObjectWithTag("loginPlayer").GetComponent<Login>().isLocalPlayer);
            Assert.Equal("menu", web.Accounts["bob"].Activity);
        }
    }
}
