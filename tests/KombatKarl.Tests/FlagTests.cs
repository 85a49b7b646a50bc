using UnityEngine;
using Xunit;

namespace KombatKarl.Tests
{
    public class FlagTests : GameTest
    {
        /// <summary>
        /// Looked up again on every read, so asserts see the current flag.
        /// </summary>
        static FlagManager Blue { get { return Get<FlagManager>("Blue Flag"); } }

        /// <summary>The local purple player takes the blue flag away from its own base.</summary>
        GameObject Carrier(float x, float z)
        {
            GameObject me = Deployed();
            Place(me, x, z);
            // Calls the pickup command directly instead of walking onto the base.
            Call(me.GetComponent<PlayerFlag>(), "CmdPickUpBaseFlag");
            Act("wait 0.1");
            return me;
        }

        static void Kill(GameObject shooter, string victim)
        {
            // Four 25-point hits take a full 100 health.
            for (int i = 0; i < 4; i++) shooter.GetComponent<Pistol_Shoot>().CmdHitPlayer(victim);
        }

        [Fact]
        public void J29_TakeTheEnemyFlagAndScoreAtYourBase()
        {
            GameObject me = Deployed();
            Place(me, 38, 10, 90);
            // Walking forward for 0.2 s from (38, 10) while facing 90 reaches the blue base, so
            // the flag is picked up by touch.
            Act("hold W", "wait 0.2", "release W");
            Assert.True(me.GetComponent<PlayerFlag>().hasCarryFlag);
            Assert.False(Blue.hasBaseFlag);
            Assert.Null(Find("Blue Flag Base"));
            Assert.NotNull(Find("BlueCarryFlagFP"));
            Assert.True(Get<UnityEngine.UI.Image>("PlayerGreenFlag").enabled);
            Place(me, -40, 0, 0, 1.15f);
            Act("wait 0.1");
            Assert.False(me.GetComponent<PlayerFlag>().hasCarryFlag);
            Assert.True(Blue.hasBaseFlag);
            Assert.NotNull(Find("Blue Flag Base"));
            // Scoring at the purple base at x -40 raises redScore, which is the value PurpleScore
            // shows.
            Assert.Equal(1, Get<Score>("Score").redScore);
            Assert.Equal("1", Shown("PurpleScore"));
        }

        [Fact]
        public void J29_AFlagDroppedAboveGroundIsTakenByAnEnemyAndReturnedByItsTeam()
        {
            Carrier(0, -10);
            GameObject amy = Remote("amy", "green"), cara = Remote("cara", "purple");
            RemoteDeploy(cara, "pistol", "shield1", "slower", "utility");
            Place(cara, 0, -10);
            Kill(amy, "@bob");
            // The 0.6 s wait lets the dropped flag appear and settle above ground.
            Act("wait 0.6");
            Assert.Equal(0, Find("Blue Flag(Clone)").transform.position.x);
            Assert.True(Get<UnityEngine.UI.Image>("GroundGreenFlag").enabled);
            Assert.False(Blue.hasBaseFlag);
            Call(cara.GetComponent<PlayerFlag>(), "CmdPickupDroppedFlag", true);
            Act("wait 0.1");
            Assert.True(cara.GetComponent<PlayerFlag>().hasCarryFlag);
            Assert.Null(Find("Blue Flag(Clone)"));
            Act("wait 1.5");
            Kill(amy, "@cara");
            Act("wait 0.6");
            Assert.NotNull(Find("Blue Flag(Clone)"));
            // Amy is on the flag's own team, so picking it up sends it home.
            Call(amy.GetComponent<PlayerFlag>(), "CmdPickupDroppedFlag", true);
            Act("wait 0.1");
            Assert.True(Blue.hasBaseFlag);
            Assert.Null(Find("Blue Flag(Clone)"));
        }

        [Fact]
        public void J29_ACarrierDyingBelowTheGroundSendsTheFlagHome()
        {
            GameObject me = Carrier(60, 0);
            Act("wait 1");
            Assert.Equal(1, me.GetComponent<PlayerStats>().deaths);
            Assert.True(Blue.hasBaseFlag);
            Assert.Null(Find("Blue Flag(Clone)"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void J29_ADroppedFlagFallingIntoThePitGoesHome(bool dropperLeaves)
        {
            Carrier(60, -20);
            GameObject amy = Remote("amy", "green");
            Kill(amy, "@bob");
            Act("wait 0.6");
            Assert.False(Blue.hasBaseFlag);
            // The bridge button lets the dropped flag fall into the pit. With dropperLeaves, the
            // dropper is kicked mid-fall and the flag must still go home.
            Call(amy.GetComponent<Pistol_Shoot>(), "CmdPurpleBridgeButton");
            Act("wait 1");
            if (dropperLeaves) Get<GameManager>("_GameManager").kickPlayer("bob");
            Act("wait 1.7");
            Assert.True(Blue.hasBaseFlag);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void J29_ADroppedFlagGoesHomeAfterThirtySeconds(bool dropperLeaves)
        {
            Carrier(0, -10);
            Kill(Remote("amy", "green"), "@bob");
            // Counted from the death, the flag is still out at 29.8 s and home by 30.2 s.
            Act("wait 29.8");
            Assert.False(Blue.hasBaseFlag);
            if (dropperLeaves) Get<GameManager>("_GameManager").kickPlayer("bob");
            Act("wait 0.4");
            Assert.True(Blue.hasBaseFlag);
        }

        [Fact]
        public void J30_FivePointsEndTheRound()
        {
            GameObject me = Carrier(-30, 0);
            // One more capture makes five, which ends the round and sets the score back to 0.
            Get<Score>("Score").redScore = 4;
            Place(me, -40, 0, 0, 1.15f);
            Act("wait 0.1");
            Assert.Equal(20, web.Accounts["bob"].GamesPlayed);
            Assert.Equal(0, Get<Score>("Score").redScore);
            Assert.NotNull(Find("TeamSelectCanvas"));
        }
    }
}
