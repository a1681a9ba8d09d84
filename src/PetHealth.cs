using System;
using UnityEngine;

/// <summary>
/// A pet's health: at 0 it dies and is gone. OnDestroyed is told when it is.
/// </summary>
public class PetHealth : HealthBase {
	public float health = 20;
	public float maxHealth = 20;
	public event Action OnDestroyed;
	bool dead;

	public override float GetHealth() {
		return health;
	}

	public override float GetMaxHealth() {
		return maxHealth;
	}

	public override bool IsDead() {
		return dead;
	}

	public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage) {
		AddjustCurrentHealth(adj);
	}

	public override void AddjustCurrentHealth(float adj) {
		// Health stays between 0 and maxHealth; healing past the maximum is cut off.
		health = Mathf.Clamp(health + adj, 0, maxHealth);
		if (adj < 0) {
			ActivateDamageAction();
		}
		// dead keeps the death actions to a single run, even if health changes again before
		// Destroy takes effect at the end of the frame.
		if (health <= 0 && !dead) {
			dead = true;
			ActivateOnDeath();
			Destroy(gameObject);
		}
	}

	protected override void ActivateDamageAction() {
		BroadcastMessage("GetHit", SendMessageOptions.DontRequireReceiver);
	}

	void OnDestroy() {
		if (OnDestroyed != null) {
			OnDestroyed();
		}
	}
}
