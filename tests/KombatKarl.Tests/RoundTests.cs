/*
 * Checks round control, the scoreboard, chat and the dev console on a running arena. Tests deploy
 * a local player, add remote players, change game state directly (scores, kills, flags, bridges),
 * then send chat commands through Say and assert which state each command resets. Commands are
 * sent as the account "devone"; the same text sent by "bob" is expected to change nothing and post
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace KombatKarl.Tests
{
    public class RoundTests : GameTest
    {
        /// <summary>
        /// Both properties look their object up by name on every use.
        /// </summary>
        static GameManager Game { get { return Get<GameManager>("_GameManager"); } }
        static Score Score { get { return Get<Score>("Score"); } }
        /// <summary>
        /// Opens chat with T, types, and sends with Return; a message starting with "/" is taken as
        /// a console command.
        /// </summary>
        static void Say(string message) { Act("key T", "type " + message, "key Return"); }

        [Fact]
        public void J31_StartRoundResetsEverythingAndCountsDownWithMovementLocked()
        {
            // Standing at x = -30 is where CmdPickUpBaseFlag takes the base flag; the same spot is
            // used before every pickup here.
            GameObject me = Deployed(name: "devone");
            Place(me, -30, 0);
            Call(me.GetComponent<PlayerFlag>(), "CmdPickUpBaseFlag");
            Score.redScore = 2;
            me.GetComponent<PlayerStats>().kills = 3;
            me.GetComponent<PlayerStats>().ShieldTakeDamage(50);
            // The bridge is started and given 2.1 s, so the round start has a moved bridge to put
            // back.
            Game.PurpleBridge();
            Act("wait 2.1");
            Say("/startround");
            Act("wait 1");
            // One second after /startround, scores, kills and deaths are zero, the shield is back
            // at 200 after the 50 damage, the flag is home, and the player has no team, so the
            // purple count is 0.
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Score.redScore, me.GetComponent<PlayerStats>().kills, me.GetComponent<PlayerStats>().deaths });
            Assert.Equal(200, me.GetComponent<PlayerStats>().currentShieldHealth);
            Assert.False(me.GetComponent<PlayerFlag>().hasCarryFlag);
            Assert.False(me.GetComponent<PlayerFlag>().isRed);
            Assert.True(Get<FlagManager>("Blue Flag").hasBaseFlag);
            Assert.Equal(0, Game.purplePlayers);
            Assert.NotNull(Find("TeamSelectCanvas"));
            // The countdown reads 28 or 29 one second in, which allows for rounding either way on
            // the tick.
            Assert.InRange(int.Parse(Shown("CountDown")), 28, 29);
            Assert.False(me.GetComponent<NickController>().canControlMovement);
            // After 29.1 s more the bridge middle is back at scale 1, the countdown text is blank,
            // and movement is unlocked.
            Act("wait 29.1");
            Assert.Equal(1, Find("MiddlePieces").transform.localScale.x);
            Assert.Equal("", Shown("CountDown"));
            Assert.True(me.GetComponent<NickController>().canControlMovement);
        }

        [Fact]
        public void J32_TabShowsTheScoreboardWhileHeld()
        {
            Arena("bob");
            // bob joins purple and amy green; the 1.1 s wait lets both appear before Tab is held.
            Act("click PurpleTeam");
            Remote("amy", "green");
            Act("wait 1.1", "hold Tab", "wait 0.1");
            Assert.NotNull(Find("ScoreboardCanvas"));
            // The slot text format is exact: name, padding, kills and deaths. An unused slot shows
            // an empty string.
            Assert.Equal("bob           Kills: 0           Deaths: 0", Shown("PurpleSlot1"));
            Assert.StartsWith("amy ", Shown("GreenSlot1"));
            Assert.Equal("", Shown("PurpleSlot2"));
            Act("release Tab");
            Assert.Null(Find("ScoreboardCanvas"));
        }

        [Fact]
        public void J33_ChatDeliversNameAndMessageToEveryoneThenFades()
        {
            // T focuses ChatInput and takes control away from the player until Return sends the
            // message.
            GameObject me = Deployed();
            Act("key T");
            Assert.Equal("ChatInput", UnityEngine.UI.InputField.Focused.name);
            Assert.False(me.GetComponent<NickController>().canControl);
            Act("type hello", "key Return");
            Assert.True(me.GetComponent<NickController>().canControl);
            // amy's message goes through the server command directly, as if she had sent it.
            Call(Remote("amy").GetComponent<Chat>(), "CmdReceiveMessage", "hi");
            Act("key T", "key Return");
            // Sending an empty line reopens the log. Each message appears as "name: message" after
            // a newline, in arrival order.
            Assert.Equal("\nbob: hello\namy: hi", Shown("ChatText"));
            Assert.Equal(1, Get<CanvasGroup>("ChatLog").alpha);
            // Escape closes the input without sending and clears focus. By 6.2 s later both the
            // log and the input have faded to alpha 0.
            Act("key T", "key Escape");
            Assert.Null(UnityEngine.UI.InputField.Focused);
            Act("wait 6.2");
            Assert.Equal(0, Get<CanvasGroup>("ChatLog").alpha);
            Assert.Equal(0, Get<CanvasGroup>("ChatInput").alpha);
        }

        [Fact]
        public void J34_DevConsoleCommandsDoTheirWork()
        {
            GameObject me = Deployed(name: "devone");
            // devone is deployed on purple here, so moving amy from green gives 2 purple and 1
            // green.
            GameObject amy = Remote("amy", "green"), cara = Remote("cara", "green");
            Act("wait 1.1");
            Say("/team amy");
            Assert.True(amy.GetComponent<PlayerFlag>().isRed);
            Assert.Equal(new[] { 2, 1 }, new[] { Game.purplePlayers, Game.greenPlayers });
            Say("/kick cara");
            // The comparison uses Unity's overloaded equality, which is true once the kicked
            // player's object is destroyed.
            Assert.True(cara == null);
            Score.redScore = 3;
            Score.blueScore = 2;
            // Only the named team's score is reset: red goes from 3 to 0 while blue keeps 2.
            Say("/resetscore red");
            Assert.Equal(new[] { 0, 2 }, new[] { Score.redScore, Score.blueScore });
            Place(me, -30, 0);
            Call(me.GetComponent<PlayerFlag>(), "CmdPickUpBaseFlag");
            Say("/resetflags blue");
            Assert.True(Get<FlagManager>("Blue Flag").hasBaseFlag);
            Assert.False(me.GetComponent<PlayerFlag>().hasCarryFlag);
            me.GetComponent<PlayerStats>().kills = 2;
            Say("/resetstats");
            Assert.Equal(0, me.GetComponent<PlayerStats>().kills);
            // Resetting players counts as a death, so deaths go from 0 to 1.
            Say("/resetplayers");
            Assert.Equal(1, me.GetComponent<PlayerStats>().deaths);
            Game.GreenBridge();
            Act("wait 2.1");
            // After the green bridge has moved for 2.1 s, /resetbridges returns its middle to
            // scale 1 within another 2.1 s.
            Say("/resetbridges");
            Act("wait 2.1");
            Assert.Equal(1, Find("GreenBridge").GetComponent<BridgeMover>().MiddlePieces.transform.localScale.x);
        }

        [Fact]
        public void J34_ShutdownServerTakesEveryoneOfflineAndTheServerOffTheList()
        {
            Arena("devone");
            // Shutting down must, within 0.6 s, set devone offline, empty the server list, stop
            // port 8888 accepting connections (ConnectRemote throws), and leave the client on the
            // disconnected text.
            Say("/shutdownserver");
            Act("wait 0.6");
            Assert.Equal("offline", web.Accounts["devone"].Activity);
            Assert.Empty(web.Servers);
            Assert.ThrowsAny<System.Exception>(() => UnityEngine.Networking.NetworkServer.ConnectRemote(8888));
            Assert.NotNull(Find("DisconnectedText"));
        }

        [Fact]
        public void J34_OtherAccountsCommandsDoNothing()
        {
            Arena("bob");
            // bob is not devone, so the reset is refused silently: red keeps 3 and the chat log
            // stays empty.
            Score.redScore = 3;
            Say("/resetscore both");
            Assert.Equal(3, Score.redScore);
            Assert.Equal("", Shown("ChatText"));
        }
    }
}
