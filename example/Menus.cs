// The Unity player's part (the host): the login server, the login player prefab and the LoginMenu,
// MainMenu and Loading scenes, as their scene files would hold them. Art nobody names is left out.
using UnityEngine;
using UnityEngine.UI;
using static KombatKarlHost.Build;

namespace KombatKarlHost
{
    static class Menus
    {
        /// <summary>The login server, on its own object kept across scenes; its behaviour is disabled, as it is no client.</summary>
        public static LoginNetworkMan LoginServer()
        {
            LoginNetworkMan server = null;
            // server is assigned inside the Build block and read after Build returns, so
            // StartupServer runs only once the object, its disabled behaviour and its player
            // prefab all exist. Host.Start calls this before loading LoginMenu.
            Engine.Build(() =>
            {
                server = Obj("LoginNetworkMan").Add<LoginNetworkMan>();
                server.enabled = false;
                server.playerPrefab = Engine.ToPrefab(LoginPlayer());
            });
            server.StartupServer();
            return server;
        }

        // The player of the login server: it holds the login and create-account pages, shown for the local player.
        static GameObject LoginPlayer()
        {
            // The scripts for the login and create-account pages and the friends list all sit on
            // this one root. The Friends button on it calls FriendsList.CmdGetFriends.
            GameObject root = Obj("LoginPlayer");
            Login login = root.Add<Login>();
            CreateAccount create = root.Add<CreateAccount>();
            FriendsList friends = root.Add<FriendsList>();
            Btn("Friends", root, friends, "CmdGetFriends");

            // LCanvas is built with false. Inside it, the login page is built active and the
            // create-account page with false, so the login page is the one that shows with
            // LCanvas. Both Login and CreateAccount get LCanvas.
            GameObject lCanvas = Obj("LCanvas", root, false);
            GameObject page = Obj("LoginCanvas", lCanvas);
            Txt("Title", page, "KombatKarl - Log in");
            login.inputUserNameIF = Field("Username", page);
            login.inputPasswordIF = Field("Password", page);
            login.errorText = Txt("ErrorText", page);
            // Host.Act's click action finds a button by name among enabled ones, so these names
            // are what scripted input types.
            Btn("LoginButton", page, login, "SendAccountInfo");
            Btn("CreateAnAccount", page, login, "CreateAnAccount");

            GameObject create2 = Obj("AccountCreateCanvas", lCanvas, false);
            Txt("CreateTitle", create2, "Create an account");
            // The chained assignments give Login and CreateAccount the very same input fields, and
            // below that the same error text, so what is typed for one is what the other reads.
            login.createUserNameIF = login.createInputUserNameIF = create.UserNameIF = Field("CreateUsername", create2);
            login.createPasswordIF = create.PasswordIF = Field("CreatePassword", create2);
            login.createConfirmPasswordIF = create.ConfirmPasswordIF = Field("ConfirmPassword", create2);
            login.createEmailIF = create.EmailIF = Field("Email", create2);
            login.errorTextCA = create.errorText = Txt("ErrorTextCA", create2);
            // Submit calls CreateAccount.SendAccountInfo, not Login's method of the same name, and
            // Back calls Login.LoginPage.
            Btn("Submit", create2, create, "SendAccountInfo");
            Btn("Back", create2, login, "LoginPage");

            login.LoginCanvas = page;
            login.AccountCreateCanvas = create2;
            login.LCanvas = create.LCanvas = lCanvas;
            login.createAccount = create;
            return root;
        }

        public static void LoginMenu()
        {
            // Tagged netMan, like MainMenu's MMNM. AccountDetails keeps both this object and its
            // LoginNetworkMan.
            GameObject netMan = Obj("_NetworkManager", null, true, "netMan");
            LoginNetworkMan client = netMan.Add<LoginNetworkMan>();
            client.disconnectedText = Obj("DisconnectedText", null, false);
            AccountDetails account = Obj("_AccountDetails").Add<AccountDetails>();
            account.loginNMGO = netMan;
            account.loginNM = client;
            account.serverPort = 8888;
            Cam("Main Camera", null, true, "MainCamera", true);
        }

        public static void MainMenu()
        {
            GameObject root = Obj("_MainMenuManager");
            MainMenuManager menu = root.Add<MainMenuManager>();
            menu.accName = Txt("AccountName", root, "username here");
            menu.gamesPlayedName = Txt("GamesPlayed", root);
            Btn("Play", root, menu, "PlayGame");
            Btn("Spectate", root, menu, "SpecGame");
            Btn("ServerBrowserButton", root, menu, "ToggleServerBrowser");
            Btn("Quit", root, menu, "QuitTheGame");
            Btn("Account", root, menu, "LOButton");
            Btn("Options", root, menu, "ShowOptions");
            Btn("Discord", root, menu, "OpenDiscord");

            menu.ServerBrowser = Obj("ServerBrowser", root, false);
            Btn("Refresh", menu.ServerBrowser, menu, "Refresh");
            GameObject content = Obj("Content", menu.ServerBrowser);
            Slots slots = content.Add<Slots>();
            // Builds six slots, Slot0 to Slot5, added to AllServerSlots in that order. Each Join
            // button is wired persistently to ServerConnect on a JoinServer added to that same
            // Join object, so each slot's button reaches its own JoinServer.
            for (int i = 0; i < 6; i++)
            {
                GameObject slot = Obj("Slot" + i, content);
                ServerInfo info = slot.Add<ServerInfo>();
                info.serverName = Txt("ServerName", slot);
                info.serverPlayers = Txt("ServerPlayers", slot);
                GameObject join = Obj("Join", slot);
                join.Add<Button>().onClick.AddPersistentListener(join.Add<JoinServer>(), "ServerConnect");
                slots.AllServerSlots.Add(slot);
            }

            menu.LogoutButton = Obj("LogoutButtonHolder", root, false);
            Btn("Logout", menu.LogoutButton, menu, "LogOut");

            menu.OptionsMenu = Obj("OptionsMenu", root, false);
            // Sensitivity runs 0.1 to 10 starting at 2, and volume runs 0 to 1 starting at 1.
            // SensText and VolumeText start as "2" and "1" to match, so changing a default needs
            // both edits. The Player prefab's options start sensitivity at 5 instead.
            menu.mouseSlider = Sld("MouseSlider", menu.OptionsMenu, 0.1f, 10f, 2f, menu, "MouseSensitivity", "SetSensText");
            menu.volumeSlider = Sld("VolumeSlider", menu.OptionsMenu, 0f, 1f, 1f, menu, "VolumeLevel", "SetVolumeText");
            menu.sensText = Txt("SensText", menu.OptionsMenu, "2");
            menu.volumeText = Txt("VolumeText", menu.OptionsMenu, "1");
            Btn("Defaults", menu.OptionsMenu, menu, "Defaults");
            Btn("Back", menu.OptionsMenu, menu, "HideOptions");

            // Built with false and tagged netMan like LoginMenu's _NetworkManager, with a
            // LoginNetworkMan of its own.
            menu.MMNM = Obj("MMNM", null, false, "netMan");
            menu.MMNM.Add<LoginNetworkMan>();
            Cam("Main Camera", null, true, "MainCamera", true);
        }

        public static void Loading()
        {
            // The Loading scene is only a text starting as "Loading", handed to LoadingText, plus
            // a camera.
            GameObject text = Obj("LoadingText");
            text.Add<LoadingText>().loading = Txt("Text", text, "Loading");
            Cam("Main Camera", null, true, "MainCamera", true);
        }
    }
}
