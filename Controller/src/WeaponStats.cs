/*
 * A serializable plain class describing one weapon for inspector lists: display text, icon, level
 * and firing values, plus getters and a level-up method.
 */
using UnityEngine;

[System.Serializable]
public class WeaponStats
{
    public string weaponName;
    public string description;
    public Sprite icon;

    public int level;

    public int damagePerBullet;
    public int bulletsPerFire;
    public float reloadTime;

     public string GetName()
    {
        return weaponName;
    }

    public string GetDescription()
    {
        return description;
    }

    public Sprite GetImage()
    {
        return icon;
    }


    /// <summary>
    /// Adds to the level in place and returns the new total; as a class instance held in
    /// GameManager's list, the raised level stays with that entry.
    /// </summary>
    public int LevelUpWeapon(int amountOfLevels)
    {
        level += amountOfLevels;
        return level;
    }

    public int GetWeaponLevel()
    {
        return level;
    }
}
