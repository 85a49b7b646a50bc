/*
 * Exercises the server side of the arena: backend registration, joins and leaves, team picking,
 * the client version check, unlock tiers and deploying. Tests start a server with a local player
 * through Arena and add clients with Remote or NetworkServer.ConnectRemote. They then compare
 * GameManager and NetworkMan state with the backend's server and account records. Timed rules are
 * checked just before and just after their deadline.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace KombatKarl.Tests
{
    public class ServerTests : GameTest
    {
        static GameManager Game { get { return Get<GameManager>("_GameManager"); } }

        [Fact]
        public void J13_TheGameServerListensAndRegistersItsNameAndPort()
        {
            Arena("bob");
            // A running server caps frames at 60 and appears exactly once in the backend list with
            // its name and port. A fresh connection on 8888 gets a spawned player object.
            Assert.Equal(60, Application.targetFrameRate);
            WebBackend.GameServer listed = Assert.Single(web.Servers);
            Assert.Equal("2v2 CTF - US East 01", listed.Name);
            Assert.Equal(8888, listed.Port);
            Assert.Equal("2v2 CTF - US East 01", Get<NetworkMan>("_NetworkManager").serverName);
            Assert.NotNull(NetworkServer.ConnectRemote(8888).playerControllers[0].gameObject);
        }

        [Fact]
        public void J14_APlayerJoinsNamedTaggedCountedAndListed()
        {
            GameObject me = Arena("bob");
            // The local player is tagged "myPlayer". A remote one is tagged "otherPlayer", with
            // its NickController disabled and its HUD hidden.
            Assert.Equal("myPlayer", me.tag);
            Assert.Equal("ingame", web.Accounts["bob"].Activity);
            GameObject amy = Remote("amy");
            Act("wait 1");
            Assert.Equal("otherPlayer", amy.tag);
            Assert.False(amy.GetComponent<NickController>().enabled);
            Assert.False(amy.GetComponent<PlayerStats>().PlayerHud.gameObject.activeInHierarchy);
            // playerGOs keeps join order, and the backend's player count follows it.
            Assert.Equal(new[] { me, amy }, Game.playerGOs);
            Assert.Equal(2, web.Servers[0].Players);
        }

        [Fact]
        public void J14_PastFourPlayersASpectatorJoinsInstead()
        {
            // bob plus three remotes makes four players, so the fifth connection is given a
            // spectator (SpecMan) and spawnMode becomes "spec".
            Arena("bob");
            for (int i = 0; i < 3; i++) Remote("p" + i);
            GameObject fifth = NetworkServer.ConnectRemote(8888).playerControllers[0].gameObject;
            Assert.NotNull(fifth.GetComponent<SpecMan>());
            Assert.Equal("spec", Get<NetworkMan>("_NetworkManager").spawnMode);
            // After the spectator leaves, four players remain, so the next connection is again a
            // spectator.
            fifth.GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
            Act("wait 0.1");
            Assert.NotNull(NetworkServer.ConnectRemote(8888).playerControllers[0].gameObject.GetComponent<SpecMan>());
        }

        [Fact]
        public void J15_PickingATeamSetsSpawnColoursScoreboardAndUnlocks()
        {
            // amy is already on purple, so the count reads 1 before bob picks and 2 after.
            GameObject me = Arena("bob", 19);
            GameObject amy = Remote("amy", "purple");
            Act("wait 1");
            Assert.Equal("Player Count: 1", Shown("PurplePlayerCount"));
            Act("click PurpleTeam", "wait 0.2");
            // Purple is stored through isRed. The colour is compared as text so that tiny float
            // differences in the material colour do not fail the check.
            Assert.True(me.GetComponent<PlayerFlag>().isRed);
            Assert.Equal(Find("PurpleSpawn").transform.position, me.GetComponent<PlayerStats>().spawnPos);
            Assert.Equal(2, Game.purplePlayers);
            Assert.Null(Find("TeamSelectCanvas"));
            Assert.Equal(new Color(0.5f, 0, 0.5f).ToString(), me.GetComponent<SkinColorChanger>().bodyRenderers[0].material.color.ToString());
            Assert.StartsWith("bob ", Game.PurpleSlot1.text);
            Assert.StartsWith("amy ", Game.PurpleSlot2.text);
            // With 19 games played, every shield tier is unlocked (9 in J18), so the ninth tier's
            // lock image is hidden.
            Assert.False(Find("ShieldTier9").GetComponent<Image>().enabled);
            RemoteDeploy(amy, "pistol", "shield1", "slower", "utility");
            Assert.Equal("amy", amy.GetComponent<PlayerSetup>().NameTag.text);
            Assert.Equal(new Color(0.5f, 0, 0.5f).ToString(), amy.GetComponent<PlayerSetup>().NameTag.color.ToString());
        }

        [Fact]
        public void J15_AFullTeamRefusesAThirdPlayerWhoMaySpectate()
        {
            // Two green players fill that team, so bob's green pick is refused: he has no team,
            // the select canvas stays, and the count stays 2.
            GameObject me = Arena("bob");
            Remote("amy", "green");
            Remote("cara", "green");
            Act("click GreenTeam", "wait 0.2");
            Assert.False(me.GetComponent<PlayerFlag>().isBlue);
            Assert.NotNull(Find("TeamSelectCanvas"));
            Assert.Equal(2, Game.greenPlayers);
            // Spectating replaces bob's player object with a local spectator named "~bob".
            Act("click SpectateTeam", "wait 0.2");
            Assert.True(me == null);
            Assert.True(Find("~bob").GetComponent<SpecMan>().isLocalPlayer);
        }

        [Fact]
        public void J16_ALeavingPlayerIsUncountedItsFlagGoesHomeAndItGoesOffline()
        {
            Arena("bob");
            GameObject amy = Remote("amy", "green");
            Act("wait 1");
            // A green player taking its base flag empties the Red Flag's base, which is the flag
            // expected to return when she leaves.
            Call(amy.GetComponent<PlayerFlag>(), "CmdPickUpBaseFlag");
            Act("wait 0.1");
            Assert.False(Get<FlagManager>("Red Flag").hasBaseFlag);
            // The disconnect must return the flag, drop the green count to 0, remove amy from
            // playerGOs, and lower the backend count to 1.
            amy.GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
            Act("wait 0.1");
            Assert.True(Get<FlagManager>("Red Flag").hasBaseFlag);
            Assert.Equal(0, Game.greenPlayers);
            Assert.Single(Game.playerGOs);
            Assert.Equal(1, web.Servers[0].Players);
            // Offline is set between 6.9 s and 7.1 s after the disconnect (0.1 + 6.8, then + 0.2).
            Act("wait 6.8");
            Assert.Equal("ingame", web.Accounts["amy"].Activity);
            Act("wait 0.2");
            Assert.Equal("offline", web.Accounts["amy"].Activity);
        }

        [Fact]
        public void J16_AClientThatLosesItsServerGoesBackToMainMenu()
        {
            Arena("bob");
            // Removing the server takes it off the backend list. The client shows the disconnected
            // text and reaches MainMenu 2 s later.
            Get<NetworkMan>("_NetworkManager").ServerRemove();
            Act("wait 0.6");
            Assert.NotNull(Find("DisconnectedText"));
            Assert.Empty(web.Servers);
            Act("wait 2");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J17_OnlyAClientThatAnswersTheVersionCheckStays()
        {
            // The remote client added here is expected to be dropped for not answering the version
            // check: it is still present at 4.8 s and gone at 5.0 s. bob is still there at 6.5 s
            // and is the only entry in playerGOs.
            GameObject me = Arena("bob");
            GameObject amy = Remote("amy");
            Act("wait 4.8");
            Assert.True(amy != null);
            Act("wait 0.2");
            Assert.True(amy == null);
            Assert.True(Logged("Client disconnected"));
            Act("wait 1.5");
            Assert.True(me != null);
            Assert.Equal(new[] { me }, Game.playerGOs);
        }

        [Fact]
        public void J18_UnlockTiersFollowGamesPlayed()
        {
            GameObject me = Arena("bob");
            WeaponSelect ws = me.GetComponent<WeaponSelect>();
            // Tables are read by index: games played maps to shield tiers and gun unlocks. For
            // example 0 gives 1 and 1, 3 gives 3 and 2, 6 gives 4 and 4, and 19 gives 9 and 4. The
            // last two entries test between thresholds: 4 gives 3 and 3, 5 gives 3 and 4.
            int[] games = { 0, 1, 2, 3, 6, 8, 10, 13, 16, 19, 4, 5 };
            int[] shields = { 1, 2, 2, 3, 4, 5, 6, 7, 8, 9, 3, 3 };
            int[] guns = { 1, 1, 2, 2, 4, 4, 4, 4, 4, 4, 3, 4 };
            for (int i = 0; i < games.Length; i++)
            {
                web.Accounts["bob"].GamesPlayed = games[i];
                // The backend record is changed first, then the update is requested. The 0.05 s
                // wait lets it arrive before the private unlock fields are read through Field.
                ws.UpdateShieldUnlocks();
                Act("wait 0.05");
                Assert.Equal(shields[i], Field(ws, "ShieldUnlocks"));
                Assert.Equal(guns[i], Field(ws, "GunUnlocks"));
            }
        }

        [Fact]
        public void J18_ALockedPickShowsItsLockAndTheServerRefusesIt()
        {
            GameObject me = Arena("bob");
            // Arena is called without a games count here, and the shotgun pick shows its lock.
            Act("click PurpleTeam", "wait 0.2", "click PistolButton", "click ShotgunButton");
            Assert.NotNull(Find("ShotLock"));
            // Commands for a locked gun and a locked shield are sent straight to the server. The
            // server keeps the pistol and leaves the shield name empty.
            me.GetComponent<WeaponSelect>().CmdWeaponSelected("lmg");
            me.GetComponent<WeaponSelect>().CmdShieldSelected("shield3", "place", "defensive");
            Act("wait 2");
            Assert.Null(Find("ShotLock"));
            Assert.Equal("pistol", Field(me.GetComponent<WeaponSelect>(), "spawnWeapon"));
            Assert.Equal(string.Empty, me.GetComponent<WeaponSelect>().CurrentShieldName);
        }

        [Fact]
        public void J19_DeployPutsThePlayerAtTheTeamSpawnWithItsLoadout()
        {
            GameObject me = Arena("bob", 19);
            // Pressing Space straight after picking leaves the select canvas up; the Deploy button
            // after a further 3.6 s closes it.
            Act("click PurpleTeam", "wait 0.2", "click PistolButton", "click SlowButton", "key Space");
            Assert.NotNull(Find("WeaponSelectCanvas"));
            Act("wait 3.6", "click DeployButton", "wait 0.1");
            Assert.Null(Find("WeaponSelectCanvas"));
            // Purple spawns at x = -40. Deploying shows the HUD, enables the pistol, fills the 200
            // shield, and adds one pick each to the backend's shield and gun counters.
            Assert.Equal(-40, me.transform.position.x, 2);
            Assert.Equal(1, me.GetComponent<PlayerStats>().PlayerHud.alpha);
            Assert.True(me.GetComponent<Pistol_Shoot>().enabled);
            Assert.Equal(200, me.GetComponent<PlayerStats>().currentShieldHealth);
            Assert.Equal("Slower", Shown("ShieldName"));
            Assert.Equal(1, web.ShieldPicks["slower"]);
            Assert.Equal(1, web.GunPicks["pistol"]);
            // Damage straight after deploy leaves health at 100. Two seconds later the same 30
            // takes it to 70, so a new player is immune for about 2 s.
            me.GetComponent<PlayerStats>().TakeDamage(30, "");
            Assert.Equal(100, me.GetComponent<PlayerStats>().currentHealth);
            Act("wait 2");
            me.GetComponent<PlayerStats>().TakeDamage(30, "");
            Assert.Equal(70, me.GetComponent<PlayerStats>().currentHealth);
        }

        [Fact]
        public void J19_DeployNeedsAShield()
        {
            Arena("bob", 19);
            // A gun with no shield is not enough: even 5 s later Space leaves the select canvas
            // up.
            Act("click PurpleTeam", "wait 0.2", "click PistolButton", "wait 5", "key Space", "wait 0.1");
            Assert.NotNull(Find("WeaponSelectCanvas"));
        }
    }
}
