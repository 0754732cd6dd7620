/*
 * When run, raises the base OnExecute event and then writes a log line.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelfCleanAction : AbilityAction
{
    public override void Execute()
    {
        base.Execute();
        Debug.Log("Self clean");
    }
}
