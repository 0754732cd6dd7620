/*
 * Runs the current ability on a repeating timer. Once reloadTime seconds have built up, the
 * ability's name picks a prefab from a fixed table, and a copy is made at this object's position.
 * That copy's AbilityAction.Execute is then called. SetAbility swaps the ability and destroys the
 * last spawned action object; Revert clears the ability.
 */
using System.Collections.Generic;
using TelviLin;
using UnityEngine;

public class PlayerAbilityController : Singleton<PlayerAbilityController>
{
    [SerializeField] private AbilityData _currentAbility;
 
    // Map ability names to their respective GameObjects for action logic
    private Dictionary<string, GameObject> _abilityActions;
 
    [SerializeField] private GameObject _landmine;
    [SerializeField] private GameObject _ringOfBubbles;
    [SerializeField] private GameObject _bubbleRegen;
    [SerializeField] private GameObject _selfClean;

    private StarterAssets.StarterAssetsInputs starterAssetsInputs; // References the player input script from starter assets
    private float _abilityAwaitTimer = 0;
    private AbilityAction _currentAction;

    public AbilityData Ability { get => _currentAbility; }

    /// <summary>
    /// Dictionary keys must match AbilityData names exactly, because the default string comparer is
    /// case-sensitive; a name not in the table only logs an error when used.
    /// </summary>
    void Start()
    {
        // Instantiate dictionary linking ability data scriptable objects to their corresponding gameobjects (as ablilityactions)
        _abilityActions = new Dictionary<string, GameObject>
        {
            { "Landmine", _landmine },
            { "Ring of Bubbles", _ringOfBubbles },
            { "Bubble Regen", _bubbleRegen },
            { "Self Clean", _selfClean }
        };
        starterAssetsInputs = GetComponent<StarterAssets.StarterAssetsInputs>();
    }

    void Update()
    {
        // The timer also runs when no ability is set and is reset only when an ability fires.
        // After ten seconds with none, a newly set ability with reloadTime 3 therefore fires on
        // the next frame.
        _abilityAwaitTimer += Time.deltaTime;
        if (_currentAbility != null && _abilityAwaitTimer >= _currentAbility.reloadTime)
        {
            _abilityAwaitTimer = 0;
            ExecuteAbility();
        }
    }

    public void SetAbility(AbilityData newAbility)
    {
        Debug.Log("setting ability");
        if (_currentAction != null)
        {
            // Only the most recently spawned action is tracked, so copies from earlier uses are
            // not destroyed here. Unity's null check also treats an already destroyed action as
            // null.
            Destroy(_currentAction.gameObject);
        }
        _currentAbility = newAbility;
    }

    public void ExecuteAbility()
    {
        if (_currentAbility == null)
        {
            Debug.LogError("No ability is currently set!");
            return;
        }

        // Find the GameObject associated with the current ability
        if (_abilityActions.TryGetValue(_currentAbility.GetName(), out GameObject abilityAction))
        { // Instantiate the ability action GameObject
           // The prefab copy gets no rotation, and the AbilityAction is looked for on the copy's
           // root object only.
           if (Instantiate(abilityAction, transform.position, Quaternion.identity).TryGetComponent(out AbilityAction actionLogic))
        {
            _currentAction = actionLogic;
            actionLogic.Execute(); // Trigger the ability action logic
        }
        else
        {
            Debug.LogError($"Ability '{_currentAbility.GetName()}' does not have an abilityaction on the GO."); 
        }
        }
        else
        {
            Debug.LogError($"Ability '{_currentAbility.GetName()}' is not recognized or not implemented.");
        }
    }

    public void Revert()
    {
        SetAbility(null);
    }

    
}
