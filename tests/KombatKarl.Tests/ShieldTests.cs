/*
 * Checks raising and turning the shield, shield damage, pickups, and each shield type's ability,
 * by reading health, shield health and charges after hits. Hits come either from real shots fired
 * with the local player's mouse input or from server commands called directly on a remote player's
 * gun. Target builds the green player most tests shoot at; Stats shortens the PlayerStats lookup.
 */
using UnityEngine;
using Xunit;

namespace KombatKarl.Tests
{
    public class ShieldTests : GameTest
    {
        /// <summary>A green remote player deployed with a shield, past its immunity, x metres along the
        /// purple spawn's aim (facing it), its shield raised in front when asked.</summary>
        GameObject Target(float x, string type = "shield1", string shield = "slower", string cls = "utility", bool front = false)
        {
            // The 2.1 s wait goes past the roughly 2 s spawn immunity, so hits land on health and
            // shield.
            GameObject p = Remote("amy", "green");
            RemoteDeploy(p, "pistol", type, shield, cls);
            Place(p, x, 0, -90, 1.8f);
            if (front) Call(p.GetComponent<SheildHandaler>(), "CmdShieldPos", 0);
            Act("wait 2.1");
            return p;
        }

        static PlayerStats Stats(GameObject p) { return p.GetComponent<PlayerStats>(); }

        [Fact]
        public void J25_ShieldGoesFrontLeftRightAndBack()
        {
            GameObject me = Deployed();
            SheildHandaler sh = me.GetComponent<SheildHandaler>();
            Transform shield = sh.shields[0].transform;
            // Raising the shield to the front hides the pistol. Turning it to a side brings the
            // pistol back with 0.03 deviation, and turning it to the back sets the deviation to 0.
            Act("key LeftShift");
            Assert.True(sh.shieldoutf);
            Assert.Equal(sh.forwardV, shield.localPosition);
            Assert.Null(Find("pistol"));
            Act("key Q");
            Assert.Equal(sh.leftV, shield.localPosition);
            Assert.NotNull(Find("pistol"));
            Assert.Equal(0.03f, me.GetComponent<Pistol_Shoot>().bulletDev);
            Act("key E");
            Assert.Equal(sh.rightV, shield.localPosition);
            Act("key E");
            Assert.Equal(sh.backV, shield.localPosition);
            Assert.Equal(0, me.GetComponent<Pistol_Shoot>().bulletDev);
            Place(me, -30, 0);
            me.GetComponent<PlayerFlag>().hasCarryFlag = true;
            // With a carried flag set, the next LeftShift leaves the shield down.
            Act("key LeftShift");
            Assert.False(sh.shieldoutf);
        }

        [Fact]
        public void J26_ShotsOnAShieldTakeShieldHealth()
        {
            Deployed();
            // One shot on amy's front shield takes it from 200 to 150 and leaves her health at
            // 100.
            GameObject amy = Target(-35, front: true);
            Act("mouse 0", "wait 0.2");
            Assert.Equal(150, Stats(amy).currentShieldHealth);
            Assert.Equal(100, Stats(amy).currentHealth);
        }

        [Fact]
        public void J26_AShieldAtZeroDropsAndTheGunComesBack()
        {
            GameObject me = Deployed();
            Act("key LeftShift");
            Pistol_Shoot gun = Remote("amy").GetComponent<Pistol_Shoot>();
            // Nine remote hits are more than the 200 shield can take, so it stops at 0. The shield
            // is dropped and destroyed, the pistol returns, and health is untouched.
            for (int i = 0; i < 9; i++) gun.CmdHitShield("@bob");
            Act("wait 0.1");
            Assert.Equal(0, Stats(me).currentShieldHealth);
            Assert.False(me.GetComponent<SheildHandaler>().hasShield);
            Assert.Null(Find("shield1"));
            Assert.NotNull(Find("pistol"));
            Assert.Equal(100, Stats(me).currentHealth);
        }

        [Theory]
        [InlineData("Slow", "Slower", 200)]
        [InlineData("Capture", "Capturer", 200)]
        [InlineData("Knock", "Knock Back", 250)]
        [InlineData("Place", "Placeable", 300)]
        [InlineData("Speed", "Speedster", 200)]
        [InlineData("Absorb", "Absorber", 300)]
        [InlineData("Reflect", "Reflector", 250)]
        [InlineData("Life", "Life Link", 200)]
        [InlineData("Clone", "Cloner", 250)]
        public void J27_EachShieldHasItsHealth(string button, string name, int health)
        {
            // The button name is the one clicked on the select screen. The table gives each type's
            // full shield health and the name shown on the HUD.
            GameObject me = Deployed(shield: button);
            Assert.Equal(health, Stats(me).currentShieldHealth);
            Assert.Equal(name, Shown("ShieldName"));
        }

        [Fact]
        public void J27_Slower_SlowsWhoShootsItsFront()
        {
            // Here the local player is the shooter, and the target carries the default Slower
            // shield. Hitting its front cuts the shooter's speed to 10 and narrows the view below
            // 80. The speed is back to 14 two seconds later.
            GameObject me = Deployed(shield: "Life");
            Target(-35, front: true);
            Act("mouse 0", "wait 0.3");
            Assert.Equal(10, me.GetComponent<NickController>().movementSpeed);
            Assert.True(me.GetComponent<NickController>().playerCam.fieldOfView < 80);
            Act("wait 2");
            Assert.Equal(14, me.GetComponent<NickController>().movementSpeed);
        }

        [Fact]
        public void J27_Speedster_ChargesFromHitsAndBoostsOnRightClick()
        {
            // Three shots 0.45 s apart on the unshielded target give 2 charges. Right click spends
            // one and sets speed to 21.
            GameObject me = Deployed(shield: "Speed");
            NickController nick = me.GetComponent<NickController>();
            Target(-35);
            for (int i = 0; i < 3; i++) Act("mouse 0", "wait 0.45");
            Assert.Equal(2, nick.speedCharges);
            Act("mouse 1");
            Assert.Equal(1, nick.speedCharges);
            Assert.Equal(21, nick.movementSpeed);
        }

        [Fact]
        public void J27_KnockBack_HitsAPlayerInItsHitBox()
        {
            GameObject me = Deployed(shield: "Knock");
            // x = -38 puts the target inside the hit box raised in front of the player. The box is
            // disabled again after the button is released.
            Target(-38);
            Act("key LeftShift", "hold Mouse1", "wait 0.1", "release Mouse1");
            Assert.True(Logged("Knock Back Received!"));
            Assert.False(me.GetComponent<SheildHandaler>().knockHitBox.enabled);
        }

        [Fact]
        public void J27_Placeable_DropsAWallThatTakes300Damage()
        {
            GameObject me = Deployed(shield: "Place");
            // The wall is named after the owner with "place" appended. Eleven hits leave 25 of 300
            // (300 - 11 x 25), and a twelfth destroys it.
            Act("key LeftShift", "mouse 1", "wait 0.1");
            GameObject wall = Find("@bobplace");
            Assert.Equal("placedShield", wall.tag);
            Assert.Equal("Mini", Stats(me).trueName);
            Pistol_Shoot gun = Remote("amy").GetComponent<Pistol_Shoot>();
            for (int i = 0; i < 11; i++) gun.CmdHitPlaceAble("@bobplace");
            Act("wait 0.1");
            Assert.Equal(25, Stats(me).placeAbleHealth);
            gun.CmdHitPlaceAble("@bobplace");
            Act("wait 0.1");
            Assert.Null(Find("@bobplace"));
        }

        [Fact]
        public void J27_Absorber_TurnsAtMostSixChargesIntoBonusDamage()
        {
            GameObject me = Deployed(shield: "Absorb");
            GameObject amy = Target(-35);
            Act("key LeftShift");
            // Seven charges are added but the count stops at six. Right click spends them all on
            // the next shot, leaving amy at 100 - 55 - 25 = 20.
            for (int i = 0; i < 7; i++) Call(amy.GetComponent<Pistol_Shoot>(), "CmdAddAbsorbCharge", "@bob");
            Act("wait 0.1");
            Assert.Equal(6, me.GetComponent<SheildHandaler>().absorbCharge);
            Act("mouse 1", "key LeftShift", "mouse 0", "wait 0.2");
            Assert.Equal(0, me.GetComponent<SheildHandaler>().absorbCharge);
            Assert.Equal(100 - 55 - 25, Stats(amy).currentHealth);
        }

        [Fact]
        public void J27_Reflector_SendsHalfTheDamageBackAlongTheOwnersAim()
        {
            GameObject me = Deployed(shield: "Reflect");
            GameObject amy = Target(-35);
            Act("key LeftShift");
            // The reflected hit takes amy from 100 to 88.
            Call(amy.GetComponent<Pistol_Shoot>(), "CmdReflectHit", "@bob", me.transform.position + new Vector3(1, 0.8f, 0));
            Assert.Equal(88, Stats(amy).currentHealth);
        }

        [Fact]
        public void J27_LifeLink_HealsByAThird()
        {
            Deployed();
            // amy carries the life link shield in front. The shot costs her shield 50 and heals
            // her 8 + 8 = 16, about a third of 50.
            GameObject amy = Target(-35, "shield2", "life", "defensive", true);
            Act("mouse 0", "wait 0.2");
            Assert.Equal(100 + 8 + 8, Stats(amy).currentHealth);
            Assert.Equal(150, Stats(amy).currentShieldHealth);
        }

        [Fact]
        public void J27_Capturer_GainsTwoChargesAFlagAndSpendsOneForAHundredThatDecays()
        {
            GameObject me = Deployed(shield: "Capture");
            // Taking the flag gives 2 charges. One spent raises the shield from 200 to 300, which
            // then decays to 296 after 1 s.
            Call(me.GetComponent<PlayerFlag>(), "CmdPickUpBaseFlag");
            Assert.Equal(2, Stats(me).charges);
            Act("mouse 1", "wait 0.1");
            Assert.Equal(1, Stats(me).charges);
            Assert.Equal(300, Stats(me).currentShieldHealth);
            Act("wait 1");
            Assert.Equal(296, Stats(me).currentShieldHealth);
        }

        [Fact]
        public void J27_Cloner_SpendsAChargeForADecoyThatRunsAndCanBeShot()
        {
            GameObject me = Deployed(shield: "Clone");
            // The decoy is named "/bob", records "@bob" as owner, and runs forward from the spawn
            // at x = -40 past -37. The one cloner charge is then spent, and a shot destroys the
            // decoy.
            Act("key LeftShift", "mouse 1", "wait 0.5");
            GameObject clone = Find("/bob");
            Assert.Equal("@bob", clone.GetComponent<CloneMovement>().owner);
            Assert.Equal("bob", clone.GetComponent<CloneMovement>().nameTag.text);
            Assert.True(clone.transform.position.x > -37);
            Assert.Equal(0, Stats(me).clonerCharges);
            Act("key LeftShift", "mouse 0", "wait 0.1");
            Assert.True(clone == null);
        }

        [Fact]
        public void J27_Cloner_DecoyIsGoneAfterTwentySeconds()
        {
            Deployed(shield: "Clone");
            // The decoy still exists at 19.8 s and is gone by 20.2 s.
            Act("key LeftShift", "mouse 1", "wait 19.8");
            Assert.NotNull(Find("/bob"));
            Act("wait 0.4");
            Assert.Null(Find("/bob"));
        }

        [Fact]
        public void J28_PickupsGiveHalfTheShieldUpToItsMaximumAndComeBackAfter45Seconds()
        {
            GameObject me = Deployed();
            Pistol_Shoot gun = Remote("amy").GetComponent<Pistol_Shoot>();
            // Six hits leave the shield at 50. The pickup at z = -20 adds half of the 200 maximum,
            // giving 150, and disappears. The one at z = 20 is capped at 200. Both return after 45
            // s.
            for (int i = 0; i < 6; i++) gun.CmdHitShield("@bob");
            Place(me, -35, -20);
            Act("wait 0.1");
            Assert.Equal(150, Stats(me).currentShieldHealth);
            Assert.Null(Find("p1"));
            Place(me, -35, 20);
            Act("wait 0.1");
            Assert.Equal(200, Stats(me).currentShieldHealth);
            Act("wait 45");
            Assert.NotNull(Find("p1"));
            Assert.NotNull(Find("p2"));
        }
    }
}
