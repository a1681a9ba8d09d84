using System;
using UnityEngine;

/// <summary>
/// The health of the player or a creature; OnDeath is told when it dies.
/// </summary>
public abstract class HealthBase : MonoBehaviour {
	public CharacterMotor motor;
	public event Action OnDeath;

	protected virtual void Start() {
	}

	public abstract float GetHealth();
	public abstract float GetMaxHealth();
	public abstract bool IsDead();
	public abstract void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage);
	public abstract void AddjustCurrentHealth(float adj);
	protected abstract void ActivateDamageAction();

	protected void ActivateOnDeath() {
		if (OnDeath != null) {
			OnDeath();
		}
	}
}
