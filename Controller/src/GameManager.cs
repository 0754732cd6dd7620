/*
 * Central singleton that starts the game paused. StartFirstGame begins play by resuming time and
 * giving the player the first listed weapon, and EndGame resets the other managers. For level-up
 * choices, each GetRandom method stores its pick for its category, and SelectOption later applies
 * the stored pick for the chosen category, so the two must be called in that order.
 */
using TelviLin;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public List<PowerUpData> powerUps;
    public List<AbilityData> abilities;
    public List<WeaponStats> weaponsList;

    private PowerUpData selectedPowerUp;
    private AbilityData selectedAbility;
    private WeaponStats selectedWeapon;
    private PlayerStats selectedPlayerStats;

    [SerializeField] private GameObject pickupObject;

    [SerializeField] private UI_Manager UIManager;

    public float playerMovementSpeed = 5.0f;
    public float reloadTime = 0.5f;
    
    private bool gamePaused;

    // Make the GameManager a singleton to access it from other scripts
    public static GameManager Instance { get; private set; }

    // Awake is called before Start
    private void Awake()
    {
        // The first instance is kept; any later copy destroys its own object. PlayerStats is
        // looked up once, in this object's children.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject); // Keep the GameManager alive between scenes
            selectedPlayerStats = Instance.GetComponentInChildren<PlayerStats>();
        }
        else
        {
            Destroy(gameObject); // Ensure only one instance exists
        }

        // This runs for duplicates too, so a scene that brings another GameManager pauses time
        // again.
        Time.timeScale = 0;
    }

    public void StartFirstGame()
    {
        Debug.Log("Game started");
        Time.timeScale = 1;

        Player.Instance.GetComponent<StarterAssets.ThirdPersonController>().ChangeMovementSpeed();
        
        // The first list entry is the starting weapon; an empty weaponsList throws here. Its
        // values are copied into PlayerStats field by field.
        selectedWeapon = weaponsList[0];
        selectedPlayerStats.NewWeapon(selectedWeapon.weaponName, selectedWeapon.description, selectedWeapon.icon, selectedWeapon.damagePerBullet, selectedWeapon.level, selectedWeapon.reloadTime, selectedWeapon.bulletsPerFire);
        pickupObject.GetComponent<PickupableObject>().UpdateGunIcon();
    }

    public void BackToMenu()
    {
        Debug.Log("back to menu");
        Time.timeScale = 0;
    }

    public void EndGame()
    {
        Time.timeScale = 1;
        SpawnManager.Instance.Revert();
        WaveManager.Instance.Revert();
        PlayerAbilityController.Instance.Revert();
        selectedPlayerStats.Revert();
        Player.Instance.Revert();
        UIManager.OnButtonClick("back to menu");
    }

    public void TogglePauseGame()
    {
        // Each call flips the flag, so successive calls alternate between freezing time and
        // running it at normal speed; the movement controller is then told to update.
        gamePaused = !gamePaused;

        if (gamePaused)
        {
            Time.timeScale = 0;
        }
        else if (!gamePaused)
        {
            Time.timeScale = 1;
        }

        Player.Instance.GetComponent<StarterAssets.ThirdPersonController>().ChangeMovementSpeed();
    }

    // Return selected stats (used for UI etc.)
    public PlayerStats GetPlayerStats()
    {
        return selectedPlayerStats;
    }

    /// <summary>
    /// option 1 applies the stored power-up, 2 the stored ability and 3 the stored weapon; 0 and
    /// any other value do nothing. A selection that was never set is null and throws when its name
    /// is read.
    /// </summary>
    public void SelectOption(int option = 0)
    {
        switch (option)
        {
            case 1: //powerup
                Debug.Log("You selected: " + selectedPowerUp.GetName());
                selectedPlayerStats.NewPowerUp(selectedPowerUp);
                break;
            case 2: //ability
                Debug.Log("You selected: " + selectedAbility.GetName());
                PlayerAbilityController.Instance.SetAbility(selectedAbility);
                break;
            case 3: //weapon
                Debug.Log("You selected: " + selectedWeapon.GetName());
                // WeaponStats is a class, so leveling changes the shared entry in weaponsList and
                // the raised level carries into later picks of that weapon. All of its stats are
                // then copied into PlayerStats.
                Debug.Log(selectedWeapon.LevelUpWeapon(1));
                selectedPlayerStats.NewWeapon(selectedWeapon.weaponName, selectedWeapon.description, selectedWeapon.icon, selectedWeapon.damagePerBullet, selectedWeapon.level, selectedWeapon.reloadTime, selectedWeapon.bulletsPerFire);
                break;
        }
    }

    // Generate a random power-up
    public PowerUpData GetRandomPowerUp()
    {
        // An empty list returns null and keeps the previous selection. Unity's integer
        // Random.Range excludes its upper bound, so every index from 0 to Count-1 can be picked.
        if (powerUps.Count == 0) return null;

        selectedPowerUp = powerUps[Random.Range(0, powerUps.Count)];
        return selectedPowerUp;
    }

    // Generate a random ability
    public AbilityData GetRandomAbility()
    {
        if (abilities.Count == 0) return null;

        selectedAbility = abilities[Random.Range(0, abilities.Count)];
        return selectedAbility;
    }

    // Generate a weapon
    public WeaponStats GetRandomWeapon()
    {
        if (weaponsList.Count == 0) return null;

        selectedWeapon = weaponsList[Random.Range(0, weaponsList.Count)];
        return selectedWeapon;
    }

    public WeaponStats GetSelectedWeapon()
    {
        return selectedWeapon;
    }

}
