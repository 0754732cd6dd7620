/*
 * A pickup that, when the player walks into it, fills a three-slot choice panel with a random
 * power-up, ability and weapon from GameManager, shows the panel and toggles the game's pause. The
 * button callback OnSelection passes the chosen slot number back to GameManager, hides the panel,
 * toggles pause again and deactivates the pickup. WaveManager activates it and places it over an
 * enemy through SpawnOnEnemy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PickupableObject : MonoBehaviour
{
    [SerializeField] private GameObject selectionPanel;

    [SerializeField] TextMeshProUGUI title01;

    [SerializeField] TextMeshProUGUI title02;

    [SerializeField] TextMeshProUGUI title03;

    [SerializeField] TextMeshProUGUI text01;

    [SerializeField] TextMeshProUGUI text02;

    [SerializeField] TextMeshProUGUI text03;

    [SerializeField] GameObject image01;

    [SerializeField] GameObject image02;

    [SerializeField] GameObject image03;

    [SerializeField] GameObject currentGunImage;

    [SerializeField] GameObject currentGunText;

    [SerializeField] GameObject currentGunLVLText;

    /// <summary>
    /// Only colliders carrying a Player component react. The choices are generated before the panel
    /// opens, so it appears already filled for this pickup.
    /// </summary>
    private void OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.TryGetComponent(out Player player))
        {
            Debug.Log("triggered pickup");
            GenerateChoise();
            ItemSelection();
        }
    }

    private void ItemSelection()
    {
        selectionPanel.SetActive(true);
        // Pause is a toggle, so each opening must be matched by exactly one toggle in OnSelection
        // to leave the game running again.
        GameManager.Instance.TogglePauseGame();
    }

    public void SpawnOnEnemy(Enemy enemy)
    {
        Vector3 position = enemy.transform.position;
        // Lifts the pickup one unit above the enemy's pivot. For example, an enemy at (4, 0, 7)
        // puts it at (4, 1, 7).
        position.y += 1;
        transform.position = position;
    }
    private void GenerateChoise()
    {
        // Each slot has a fixed kind: 1 is a power-up, 2 an ability and 3 a weapon. OnSelection
        // uses the same numbering when it calls SelectOption.
        PowerUpData powerUp = GameManager.Instance.GetRandomPowerUp();
        AbilityData ability = GameManager.Instance.GetRandomAbility();
        WeaponStats weapon = GameManager.Instance.GetRandomWeapon();


        title01.text = powerUp.GetName();
        text01.text = powerUp.GetDescription();
        image01.GetComponent<Image>().sprite = powerUp.GetImage();

        title02.text = ability.GetName();
        text02.text = ability.GetDescription();
        image02.GetComponent<Image>().sprite = ability.GetImage();

        title03.text = weapon.GetName();
        text03.text = weapon.GetDescription();
        image03.GetComponent<Image>().sprite = weapon.GetImage();
    }

    /// <summary>
    /// A value other than 1, 2 or 3 selects nothing, but it still closes the panel, toggles pause
    /// and hides the pickup.
    /// </summary>
    public void OnSelection(int selection)
    {
        if (selection == 1)
        {
            Debug.Log("select option 1, pasiive, powerUp");
            GameManager.Instance.SelectOption(1);
        }
        else if (selection == 2)
        {
            Debug.Log("select option 2, active, ability");
            GameManager.Instance.SelectOption(2);
        }
        else if (selection == 3)
        {
            Debug.Log("select option 3, weapon");
            GameManager.Instance.SelectOption(3);

            // Only a weapon choice changes the current-gun display. It is refreshed here, after
            // GameManager has applied the selection.
            UpdateGunIcon();
        }


        selectionPanel.SetActive(false);
        GameManager.Instance.TogglePauseGame();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Reads the selected weapon from GameManager for each of the three fields, so it must run
    /// after SelectOption(3) to show the new gun.
    /// </summary>
    public void UpdateGunIcon()
    {
        Debug.Log("Update gun image");
        currentGunText.GetComponent<TMP_Text>().text = GameManager.Instance.GetSelectedWeapon().GetName();
        currentGunLVLText.GetComponent<TMP_Text>().text = "Level: " + GameManager.Instance.GetSelectedWeapon().GetWeaponLevel().ToString();
        currentGunImage.GetComponent<Image>().sprite = GameManager.Instance.GetSelectedWeapon().GetImage();
    }
}
