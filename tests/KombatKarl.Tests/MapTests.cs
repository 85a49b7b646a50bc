using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

namespace KombatKarl.Tests
{
    public class MapTests : GameTest
    {
        [Fact]
        public void J35_ShootingABridgeButtonMovesItsBridgeThenLocksItTenSeconds()
        {
            GameObject me = Deployed();
            Place(me, -20, -25, 180, 1.15f);
            BridgeMover bridge = Get<BridgeMover>("PurpleBridge");
            Act("mouse 0", "wait 2.2");
            Assert.Equal(0, bridge.MiddlePieces.transform.localScale.x);
            Assert.True(bridge.MiddlePieces.transform.localPosition.x >= 18);
            Assert.Equal(35, bridge.EndPieces.transform.localPosition.x);
            Assert.True(bridge.EndCap.activeSelf);
            Assert.Equal(1, bridge.buttonSource.plays);
            Act("mouse 0", "wait 8");
            Assert.Equal(1, bridge.buttonSource.plays);
            Act("mouse 0", "wait 2.2");
            Assert.Equal(1, bridge.MiddlePieces.transform.localScale.x);
            Assert.Equal(0, bridge.EndPieces.transform.localPosition.x);
            Assert.False(bridge.EndCap.activeSelf);
        }

        [Fact]
        public void J36_ADoorOpensForAPlayerInItsTriggerAndClosesAfterItLeft()
        {
            Arena("bob");
            GameObject amy = Remote("amy");
            Animator door = Get<Animator>("Door1");
            Place(amy, 0, 40);
            Act("wait 3.5");
            Assert.True(door.GetBool("isOpen"));
            Place(amy, 0, 20);
            Act("wait 0.1");
            Assert.True(door.GetBool("isOpen"));
            Act("wait 3");
            Assert.False(door.GetBool("isOpen"));
        }

        [Fact]
        public void J37_MovementLookJumpJumpPadAndKnockBack()
        {
            GameObject me = Deployed();
            Place(me, -30, 0, 90);
            Act("hold W", "wait 0.5", "release W");
            Assert.InRange(me.transform.position.x, -22, -20);
            Act("hold A", "wait 0.5", "release A");
            Assert.InRange(me.transform.position.z, 6, 8);
            Act("axis Mouse X 1", "axis Mouse X 0");
            Assert.Equal(95, me.transform.eulerAngles.y, 1);
            Act("key Space", "wait 0.2");
            Assert.True(me.transform.position.y > 2);
            Act("wait 1");
            Place(me, 0, -40);
            Act("wait 0.3");
            Assert.True(me.transform.position.y > 4);
            Assert.Equal("bounce", me.GetComponent<FootstepsSync>().aS.clip.name);
            Act("wait 2");
            GameObject amy = Remote("amy", "green");
            RemoteDeploy(amy, "pistol", "shield3", "knock", "offensive");
            Place(me, -30, 0, 90);
            Place(amy, -28, 0, -90);
            Call(amy.GetComponent<SheildHandaler>(), "CmdShieldPos", 0);
            amy.GetComponent<PlayerStats>().CmdSendKnockBack("@bob", amy.GetComponent<SheildHandaler>().knockHitBox.transform.rotation.eulerAngles);
            Act("wait 0.3");
            Assert.True(me.transform.position.x < -32);
            Assert.True(me.transform.position.y > 2);
        }

        [Fact]
        public void J38_EscapeMenuTakesTheInputAndFreesTheCursor()
        {
            GameObject me = Deployed();
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.Equal("Fps: 60 (16.7 ms)", Shown("Fps"));
            Act("key Escape");
            Assert.NotNull(Find("OptionsMenu"));
            Assert.False(me.GetComponent<Pistol_Shoot>().canShoot);
            Assert.False(me.GetComponent<SheildHandaler>().canControl);
            Assert.False(me.GetComponent<NickController>().canControl);
            Assert.True(Cursor.visible);
            Act("key Escape");
            Assert.Null(Find("OptionsMenu"));
            Assert.True(me.GetComponent<NickController>().canControl);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Act("key Escape", "click Quit");
            Assert.True(Engine.quit);
        }

        [Fact]
        public void J39_SpectatorFliesFollowsPlayersAndHasItsMenus()
        {
            Arena("bob");
            Act("click SpectateTeam", "wait 0.2");
            GameObject me = Find("~bob");
            Act("hold W", "hold Space", "wait 0.5", "release W", "release Space");
            Assert.InRange(me.transform.position.z, 4, 6);
            Assert.InRange(me.transform.position.y, 2, 3);
            Act("hold W", "hold LeftShift", "hold LeftControl", "wait 0.5", "release W", "release LeftShift", "release LeftControl");
            Assert.InRange(me.transform.position.z, 15, 17);
            Assert.InRange(me.transform.position.y, 0.9f, 1.1f);
            Assert.Equal("Ping: 0 (ms)", Shown("LatencyText"));
            GameObject amy = Remote("amy", "green");
            Place(amy, 10, 10);
            Act("wait 1.1", "hold Tab", "wait 0.1");
            Assert.StartsWith("amy ", Shown("GreenSlot1"));
            Act("release Tab", "key Alpha1");
            Assert.True(Find("@amy").GetComponentInChildren<SpecCam>().GetComponent<Camera>().enabled);
            Assert.Equal(new Vector3(10, 1.7f, 10), me.transform.position);
            Act("key Space");
            Assert.True(me.GetComponent<SpecMan>().specCam.enabled);
            Assert.False(amy.GetComponentInChildren<SpecCam>().GetComponent<Camera>().enabled);
            Act("key Alpha1");
            amy.GetComponent<NetworkIdentity>().connectionToClient.Disconnect();
            Act("wait 0.1");
            Assert.True(me.GetComponent<SpecMan>().specCam.enabled);
            Act("key Escape");
            Assert.False(me.GetComponent<SpecController>().canControl);
            Act("click MainMenu", "wait 1.2");
            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void J40_AnotherPlayersShotDrawsALaserWithItsSound()
        {
            Arena("bob");
            GameObject amy = Remote("amy");
            Call(amy.GetComponent<Pistol_Shoot>(), "CmdGunShot", new Vector3(5, 1, 5));
            LaserMan laser = amy.GetComponent<LaserMan>();
            Assert.True(laser.laser.enabled);
            Assert.Equal(new Vector3(5, 1, 5), laser.laser.GetPosition(1));
            Assert.Equal("pistolShot", laser.aS.clip.name);
            Act("wait 0.25");
            Assert.False(laser.laser.enabled);
        }

        [Fact]
        public void J40_PlacedThingsSettlePickupsGetAColliderNameTagsFaceTheCamera()
        {
            Deployed(shield: "Place");
            Act("key LeftShift", "mouse 1", "wait 0.1");
            Assert.Equal(2.11f, Find("@bobplace").transform.parent.position.y, 3);
            Assert.NotNull(Find("p1").GetComponentInChildren<Rotate>().GetComponent<BoxCollider>());
            GameObject amy = Remote("amy");
            Place(amy, -30, 5);
            Act("wait 0.1");
            Transform tag = amy.GetComponent<PlayerSetup>().NameTag.transform;
            Vector3 away = (tag.position - Camera.main.transform.position).normalized;
            Assert.True(Vector3.Dot(tag.forward, away) > 0.999f);
        }
    }
}
