/*
 * When run, adds health to the player, then calls the base Execute, which raises OnExecute.
 */
using UnityEngine;
using UnityEngine.Events;

public class BubbleRegenAction : AbilityAction
{
    public override void Execute()
    {
        Debug.Log("---------Regen bubbles-----------");
        Player.Instance.GenerateHealth();
        base.Execute();
    }
}
