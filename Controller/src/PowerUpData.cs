/*
 * An editor-created asset, made from the PowerUp menu, describing one power-up: its display text,
 * icon, level and the effect it applies.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewPowerUp", menuName = "PowerUp")]
public class PowerUpData : ScriptableObject 
{
    public string name;
    public string description;
    public Sprite icon;

    public float level;

    // Add effect-specific fields
    public enum PowerUpEffect
    {
        /// <summary>
        /// Unity saves enum fields by their numeric value, so inserting or reordering members
        /// changes which effect existing assets point to.
        /// </summary>
        IncreaseMovementSpeed,
        BiggerBubbles,
        IncreaseShootingSpeed,
        LifeSteal,
        ImpactExplosiveBullets,
        MoreBubbleCapacity,
        SplitFire,
        BubbleChaining,
        FoamTrail,
        PassThrough,
        StickyBubbles,
        BouncyBubbles,
        BubbleMagnet,
        FollowerHelper,
        BubblyFeet
    }
    /// <summary>
    /// PlayerStats.NewPowerUp switches on this value to decide what a pick changes.
    /// </summary>
    public PowerUpEffect effectType;

    public string GetName()
    {
        return name;
    }

    public string GetDescription()
    {
        return description;
    }

    public Sprite GetImage()
    {
        return icon;
    }
}
