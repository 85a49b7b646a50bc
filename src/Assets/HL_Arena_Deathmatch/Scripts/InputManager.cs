/*
 * Opens and closes an options menu with Escape and gates player actions by writing shoot, reload
 * and control flags on the weapon, shield, movement and weapon-select components. ControlInput
 * serves the menu and does nothing while the round lock is set. RoundControlInput sets or clears
 * that lock and always applies its flags, so a round-level lockout cannot be undone by opening or
 * closing the menu. AbsorbCharge raises the bonus damage of the named weapon.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class InputManager : MonoBehaviour {

    public NickController nickController;
    public SheildHandaler shieldHand;
    public Pistol_Shoot pistolShoot;
    public Shotgun_Shoot shotgunShoot;
    public WeaponSelect weaponSelect;
    public LMG_Shoot lmgShoot;
    public SMG_Shoot smgShoot;

    public GameObject OptionsMenu;

    /// <summary>
    /// Set to true when RoundControlInput disables control, and cleared when it enables control
    /// again. While true, every ControlInput call is ignored.
    /// </summary>
    bool roundControl = false;

	private void Update()
	{
        // Escape toggles the menu based on whether it is currently active, so each press flips the
        // state.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(OptionsMenu.activeInHierarchy == true)
            {
                MenuAway();
            }
            else
            {
                MenuHi();
            }
        }
	}

    public void MenuAway()
    {
        OptionsMenu.SetActive(false);
        // Re-enables every group that MenuHi disabled, then hides and locks the cursor for
        // mouse-look.
        ControlInput(true, true, true, true, true);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void MenuHi()
    {
        OptionsMenu.SetActive(true);
        // Passing false disables weapons, shield, movement and weapon select together. The cursor
        // is freed so the menu can be clicked.
        ControlInput(false, true, true, true, true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void QuitTheGame()
    {

        Application.Quit();


    }

    public void MainMenu()
    {
        // The account object is looked up by name on each call. KeepLoginNetworkMan runs before
        // the client stops and the scene loads, and Reconnect runs after them.
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().KeepLoginNetworkMan();
        NetworkManager.singleton.StopClient();
        SceneManager.LoadScene("MainMenu");
        GameObject.Find("_AccountDetails").GetComponent<AccountDetails>().Reconnect();
      
    }



    public void ControlInput(bool canTheyControl, bool weapon, bool shield, bool movement, bool selectWeapon)
    {
        if (roundControl == false)
        {

            //if weapon selection is open you cant disable movement but you can control your weapon selection
            if (weaponSelect.WeaponSelectCanvas.activeInHierarchy == true)
            {
                // In this branch the weapon, shield and movement flags keep their current values.
                if (selectWeapon)
                {
                    weaponSelect.canControl = canTheyControl;
                }
            }
            else
            {
                // One flag covers shooting and reloading for all four guns together.
                if (weapon)
                {
                    pistolShoot.canReload = canTheyControl;
                    pistolShoot.canShoot = canTheyControl;

                    shotgunShoot.canShoot = canTheyControl;
                    shotgunShoot.canReload = canTheyControl;

                    lmgShoot.canReload = canTheyControl;
                    lmgShoot.canShoot = canTheyControl;

                    smgShoot.canReload = canTheyControl;
                    smgShoot.canShoot = canTheyControl;
                }
                if (shield)
                {
                    shieldHand.canControl = canTheyControl;
                }
                if (movement)
                {
                    nickController.canControl = canTheyControl;
                }
                if (selectWeapon)
                {
                    weaponSelect.canControl = canTheyControl;
                }
            }
        }
    }


    public void RoundControlInput(bool canTheyControl, bool weapon, bool shield, bool movement, bool selectWeapon)
    {

        // Unlike ControlInput, this method ignores whether the weapon-select canvas is open.
        if (!canTheyControl)
        {
            roundControl = true;
        }
        else
        {
            roundControl = false;
        }

        if (weapon)
        {

            pistolShoot.canReload = canTheyControl;
            pistolShoot.canShoot = canTheyControl;

            shotgunShoot.canShoot = canTheyControl;
            shotgunShoot.canReload = canTheyControl;

            lmgShoot.canReload = canTheyControl;
            lmgShoot.canShoot = canTheyControl;

            smgShoot.canReload = canTheyControl;
            smgShoot.canShoot = canTheyControl;
        }
        if (shield)
        {
            shieldHand.canControl = canTheyControl;
        }
        if (movement)
        {
            nickController.canControl = canTheyControl;
        }
        if (selectWeapon)
        {
            weaponSelect.canControl = canTheyControl;
        }

    }

    public void AbsorbCharge(string currentWeapon, int chargeNum)
    {
        // Each charge is worth 5 bonus damage, so chargeNum 3 gives 15. A weapon's bonus only ever
        // increases here: absorbing 2 charges (10) after a bonus of 15 leaves 15. Any weapon
        // string other than the four exact names changes nothing.
        int damageBonus = 5 * chargeNum;

        if(currentWeapon == "pistol" && pistolShoot.bonusDamage < damageBonus)
        {
            pistolShoot.bonusDamage = damageBonus;
        }

        if (currentWeapon == "shotgun" && shotgunShoot.bonusDamage < damageBonus)
        {
            shotgunShoot.bonusDamage = damageBonus;
        }

        if (currentWeapon == "lmg" && lmgShoot.bonusDamage < damageBonus)
        {
            lmgShoot.bonusDamage = damageBonus;
        }

        if (currentWeapon == "smg" && smgShoot.bonusDamage < damageBonus)
        {
            smgShoot.bonusDamage = damageBonus;
        }
    }

}
