/*
 * Holds the player's bullet, movement and weapon values, along with the multipliers applied to
 * them. Power-up picks add to a few of these values, and NewWeapon overwrites the weapon fields
 * and derives the damage multiplier from the weapon level. The getters combine stored values with
 * the multipliers when read. Revert restores the bullet and movement defaults but leaves the
 * weapon fields untouched.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    [SerializeField] private float damageMultiplier = 1;
    [SerializeField] private float bulletSpeedMultiplier = 1;
    [SerializeField] private float sizeMultiplier = 1;
    [SerializeField] private float shootingSpeedMultiplier = 1;

    [SerializeField] private float currentBulletDamage = 20.0f;
    [SerializeField] private float currentBulletSpeed = 10.0f;
    [SerializeField] private float currentBulletSize = 1.0f;
    [SerializeField] private int currentPassthrough = 1;
    [SerializeField] private float currentPlayerMovementSpeed = 4.0f;

    [SerializeField] private string currentWeaponName;
    [SerializeField] private string currentWeaponDescription;
    [SerializeField] private Sprite currentWeaponSprite;
    [SerializeField] private int currentWeaponLevel; //weapon level reset na updated weapon
    [SerializeField] private int currentDamagePerBullet; //weapon level reset na updated weapon
    [SerializeField] private int currentBulletsPerFire; //weapon level reset na updated weapon
    [SerializeField] private float currentReloadTime; //weapon level reset na updated weapon

    /// <summary>
    /// These defaults match the field initializers. The weapon fields are kept here, so the next
    /// NewWeapon call is what replaces them.
    /// </summary>
    public void Revert()
    {
        damageMultiplier = 1;
        bulletSpeedMultiplier = 1;
        sizeMultiplier = 1;
        shootingSpeedMultiplier = 1;

        currentBulletDamage = 20.0f;
        currentBulletSpeed = 10.0f;
        currentBulletSize = 1.0f;
        currentPassthrough = 1;
        currentPlayerMovementSpeed = 4.0f;
    }

    public void NewAbility()
    {
    }

    /// <summary>
    /// Four effects change a value, each by exactly one per pick: movement speed, bullet size, the
    /// shooting speed multiplier and passthrough (for example, movement 4 becomes 5). Every other
    /// case writes a log line and changes nothing.
    /// </summary>
    public void NewPowerUp(PowerUpData powerUp)
    {
        switch (powerUp.effectType)
        {
            case PowerUpData.PowerUpEffect.IncreaseMovementSpeed:
                Debug.Log("player speed increased");
                currentPlayerMovementSpeed++;
                break;
            case PowerUpData.PowerUpEffect.BiggerBubbles:
                Debug.Log("bullet size increased");
                currentBulletSize++;
                break;
            case PowerUpData.PowerUpEffect.IncreaseShootingSpeed:
                Debug.Log("shooting speed increased");
                shootingSpeedMultiplier++;
                break;
            case PowerUpData.PowerUpEffect.LifeSteal:
                Debug.Log("lifesteal added --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.ImpactExplosiveBullets:
                Debug.Log("explosive bullets --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.MoreBubbleCapacity:
                Debug.Log("more health --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.SplitFire:
                Debug.Log("splitting bullets --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.BubbleChaining:
                Debug.Log("Chain bullet damage --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.FoamTrail:
                Debug.Log("Foam bullets --- STILL NEEDS IMPLEMENTATION");
                break;
           case PowerUpData.PowerUpEffect.PassThrough:
                Debug.Log("passthrough increased");
                currentPassthrough++;
                break;
            case PowerUpData.PowerUpEffect.StickyBubbles:
                Debug.Log("sticky bullets --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.BouncyBubbles:
                Debug.Log("bouncy bullets --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.BubbleMagnet:
                Debug.Log("bubble magnet --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.FollowerHelper:
                Debug.Log("follower helper --- STILL NEEDS IMPLEMENTATION");
                break;
            case PowerUpData.PowerUpEffect.BubblyFeet:
                Debug.Log("bubbly feet --- STILL NEEDS IMPLEMENTATION");
                break;
        }
    }

    /// <summary>
    /// Each weapon value overwrites the current one, so a weapon picked at a lower level replaces a
    /// higher one outright.
    /// </summary>
    public void NewWeapon(string newWeaponName, string newWeaponDescription, Sprite newWeaponSprite, int newDamagePerBullet, int newWeaponLevel, float newReloadTime, int newBulletsPerFire)
    {
       currentWeaponName = newWeaponName;
       currentWeaponDescription = newWeaponDescription;
       currentWeaponSprite = newWeaponSprite;
       currentWeaponLevel = newWeaponLevel;
       currentDamagePerBullet = newDamagePerBullet;
       currentReloadTime = newReloadTime;
       currentBulletsPerFire = newBulletsPerFire;

       // currentWeaponLevel / 2 is integer division, so the multiplier goes up every second level:
       // level 0 or 1 gives 1, 2 or 3 gives 2, and 5 gives 3.
       damageMultiplier = 1 + (currentWeaponLevel / 2);
    }

    public float GetCurrentBulletDamage()
    {
        // Recomputed from the stored per-bullet damage on each call; for example, 10 damage at
        // level 3 gives 10 × 2 = 20.
        currentBulletDamage = currentDamagePerBullet * damageMultiplier;
        return currentBulletDamage;
    }

    public float GetCurrentBulletSpeed()
    {
        // The stored value is multiplied in place, so repeated calls compound: with a multiplier
        // of 2, a speed of 10 reads 20 and then 40. At 1, the value stays the same.
        currentBulletSpeed *= bulletSpeedMultiplier;
        return currentBulletSpeed;
    }

    public float GetCurrentBulletSize()
    {
        // Compounds the same way as bullet speed. BiggerBubbles adds one to the stored size, so a
        // size of 1 becomes 2 before any multiplier is applied.
        currentBulletSize *= sizeMultiplier;
        return currentBulletSize;
    }

    public int GetCurrentPassthrough()
    {
        return currentPassthrough;
    }

    public float GetCurrentPlayerMovementSpeed()
    {
        return currentPlayerMovementSpeed;
    }

    public int GetBulletsPerFire() {
        return currentBulletsPerFire;
    }

    public string GetWeaponName()
    {
        return currentWeaponName;
    }
    public float GetReloadTime()
    {
        return currentReloadTime;
    }
    
}
