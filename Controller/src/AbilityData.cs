/*
 * An editor-created asset, made from the Ability menu, holding one ability's display name,
 * description, icon, level and reload time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAbility", menuName = "Ability")]
public class AbilityData : ScriptableObject 
{
    public string name;
    public string description;
    public Sprite icon;

    public float level;
    public float reloadTime;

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
