/*
 * Tracks a card ability through three states: Inactive, then Active once triggered, then Used once
 * End runs. Subclasses override the hooks and read the state through the two flags.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public abstract class BaseCardAbility : MonoBehaviour {

    public enum AbilityState { Inactive, Active, Used }

    private AbilityState _abilityState;

    protected virtual void Initialize() {
        _abilityState = AbilityState.Inactive;
    }

    /// <summary>
    /// The callback runs whether or not the ability became active.
    /// </summary>
    public virtual void Trigger(Action onEnd) {
        if (this.CanBeUsed()) {
            _abilityState = AbilityState.Active;
        }

        onEnd();
    }

    protected virtual void End() {
        _abilityState = AbilityState.Used;
    }

    public virtual bool CanBeUsed() {
        return true;
    }

    public bool CanActivateAbility { get { return _abilityState == AbilityState.Inactive; } }

    public bool IsAbilityActive { get { return _abilityState == AbilityState.Active; } }
}
