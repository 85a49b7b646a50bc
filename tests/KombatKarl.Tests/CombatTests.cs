using UnityEngine;
using Xunit;

namespace KombatKarl.Tests
{
    public class CombatTests : GameTest
    {
        /// <summary>A green remote player deployed and past its immunity, standing x metres along the purple
        /// spawn's aim, its hit box at eye height.</summary>
        GameObject Target(float x, string name = "amy")
        {
            GameObject p = Remote(name, "green");
            RemoteDeploy(p, "pistol", "shield1", "slower", "utility");
            // The fifth argument puts the hit box at eye height, as the summary says.
            Place(p, x, 0, -90, 1.8f);
            // 2.1 s outlasts the immunity the summary mentions, so the first shot counts.
            Act("wait 2.1");
            return p;
        }

        static int Health(GameObject p) { return p.GetComponent<PlayerStats>().currentHealth; }

        [Fact]
        public void J20_PistolFiresATwoShotBurstWithRecoilAndReloadsOnR()
        {
            GameObject me = Deployed();
            GameObject amy = Target(-35);
            // One click fires a two-shot burst of 25 each, 100 down to 50, yet the counter drops
            // by only one, 12 to 11.
            Act("mouse 0");
            Assert.NotNull(Find("HitInd"));
            Act("wait 0.2");
            Assert.Equal(50, Health(amy));
            Assert.Equal("11", Shown("AmmoText"));
            Assert.Equal(5, me.GetComponent<NickController>().verticalRecoilAmount);
            // The hit indicator has to be gone within 0.2 s of the burst.
            Assert.Null(Find("HitInd"));
            // The reload must finish inside 1.6 s.
            Act("key R", "wait 1.6");
            Assert.Equal("12", Shown("AmmoText"));
        }

        [Fact]
        public void J20_AnEmptyPistolReloadsByItself()
        {
            Deployed();
            // Every click uses one round, so twelve clicks 0.45 s apart empty the magazine shown
            // as 12.
            for (int i = 0; i < 12; i++) Act("mouse 0", "wait 0.45");
            Assert.Equal("0", Shown("AmmoText"));
            Act("wait 1.6");
            Assert.Equal("12", Shown("AmmoText"));
        }

        [Theory]
        [InlineData(-37, 60)]
        [InlineData(-15, 30)]
        public void J21_ShotgunPelletsHitHarderWithinTwenty(float x, int damage)
        {
            GameObject me = Deployed("Purple", "Shotgun");
            GameObject amy = Target(x);
            me.GetComponent<Shotgun_Shoot>().bulletDev = -0.11f;
            Act("mouse 0", "wait 0.1");
            Assert.Equal(100 - damage, Health(amy));
        }

        [Theory]
        [InlineData("LMG", 10)]
        [InlineData("SMG", 6)]
        public void J22_AutomaticGunsFireWhileHeldWithRecoilPerShotAndReload(string gun, int damage)
        {
            GameObject me = Deployed("Purple", gun);
            GameObject amy = Target(-37);
            // A single click fires exactly one shot, so health drops by one shot's damage.
            Act("mouse 0");
            Assert.Equal(100 - damage, Health(amy));
            Act("hold Mouse0", "wait 0.5", "release Mouse0");
            // The shot count includes that first click. For example, seven LMG shots leave health
            // 30 and the counter at 43.
            int shots = (100 - Health(amy)) / damage;
            Assert.InRange(shots, 5, 10);
            Assert.Equal((gun == "LMG" ? 50 : 30) - shots, int.Parse(Shown("AmmoText")));
            // Recoil must lift the view by more than 0.01 per shot.
            Assert.True(me.GetComponent<NickController>().verticalRotation < -shots * 0.01f);
            AudioSource reload = Find("PlayerCam").GetComponent<AudioSource>();
            Act("key R", "wait 3.1");
            // The reload sound plays once per reload.
            Assert.Equal(1, reload.plays);
            Assert.Equal(gun == "LMG" ? "50" : "30", Shown("AmmoText"));
        }

        [Fact]
        public void J23_AKillCountsForTheShooterAndTheScoreboard()
        {
            GameObject me = Deployed();
            GameObject amy = Target(-35);
            // Two bursts of 2 x 25 take exactly 100. The 0.45 s gap lets the second burst fire.
            Act("mouse 0", "wait 0.45", "mouse 0", "wait 0.2");
            Assert.Equal(1, amy.GetComponent<PlayerStats>().deaths);
            // The victim is back to full health after dying.
            Assert.Equal(100, Health(amy));
            Assert.Equal(1, me.GetComponent<PlayerStats>().kills);
            Assert.True(me.GetComponent<PlayerStats>().KillText.enabled);
            GameManager game = Get<GameManager>("_GameManager");
            Assert.StartsWith("bob           Kills: 1", game.PurpleSlot1.text);
            Assert.EndsWith("Deaths: 1", game.GreenSlot1.text);
            Act("wait 1.5");
            // The kill text hides again within 1.5 s.
            Assert.False(me.GetComponent<PlayerStats>().KillText.enabled);
        }

        [Fact]
        public void J23_AnAssistGoesToA75DamageDealerAndTheDeadGoBackToWeaponSelect()
        {
            GameObject me = Deployed();
            GameObject amy = Remote("amy", "green"), cara = Remote("cara", "green");
            // Three hits from cara deal 75, leaving the 25 shown. Amy's fourth hit kills, and cara
            // is credited with a kill as well.
            for (int i = 0; i < 3; i++) cara.GetComponent<Pistol_Shoot>().CmdHitPlayer("@bob");
            Act("wait 0.1");
            Assert.Equal("25", Shown("HealthText"));
            amy.GetComponent<Pistol_Shoot>().CmdHitPlayer("@bob");
            Act("wait 0.1");
            Assert.Equal(1, me.GetComponent<PlayerStats>().deaths);
            Assert.Equal(1, amy.GetComponent<PlayerStats>().kills);
            Assert.Equal(1, cara.GetComponent<PlayerStats>().kills);
            // A dead player respawns at x 0, z -70.
            Assert.Equal(new Vector3(0, 1, -70).x, me.transform.position.x);
            Assert.Equal(-70, me.transform.position.z, 1);
            Assert.NotNull(Find("WeaponSelectCanvas"));
            Assert.Equal(0, me.GetComponent<PlayerStats>().PlayerHud.alpha);
        }

        [Fact]
        public void J23_HealthRegeneratesFourSecondsAfterTheLastHit()
        {
            GameObject me = Deployed();
            Remote("amy", "green").GetComponent<Pistol_Shoot>().CmdHitPlayer("@bob");
            // At 3.9 s after the single 25-point hit, health is still 75. By 4.5 s it has regained
            // 1 to 3 points.
            Act("wait 3.9");
            Assert.Equal(75, Health(me));
            Act("wait 0.6");
            Assert.InRange(Health(me), 76, 78);
        }

        [Fact]
        public void J24_TouchingDieKills()
        {
            GameObject me = Deployed();
            // Dropped to a height of -8 at x 60, where the pit tests also die. The respawn z of
            // -70 shows the death.
            Place(me, 60, 0, 0, -8);
            Act("wait 0.5");
            Assert.Equal(1, me.GetComponent<PlayerStats>().deaths);
            Assert.Equal(-70, me.transform.position.z, 1);
        }
    }
}
