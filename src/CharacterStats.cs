/*
 * Holds a character's health, stamina and combo multiplier and applies their per-frame rules.
 * Stamina is spent through HasStamina and CanBlock, and regenerates after a short pause.
 * Human-controlled characters also build a combo through OnHitDelivered; it decays back to 1 and
 * speeds up stamina regeneration. They regain health only while they keep landing punches.
 * TakeDamage reduces health and tells callers when the knockout happens.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour {

	public float health = 1;
	[SerializeField]
	float maxHealth = 1;
	[SerializeField]
	float stamina = 5;
	[SerializeField]
	float maxStamina = 5;

	[SerializeField]
	float staminaRegainPerSecond = 1.0f;
	[SerializeField]
	float staminaRegainCooldown = 0.5f;

	float lastBlockTime;
	float lastStaminaUseTime;

	[SerializeField]
	float healthRegainCooldown = 1.0f;
	[SerializeField]
	float healthRegainPerSecond = 0.25f;

	Character owner;

	public float staminaNeededPerHit = 0.5f;
	public float staminaNeededToBlock = 0.1f;
	public float staminaNeededToJump = 0.2f;
	public float blockTime = 0.5f;
	public float blockCooldown = 0.5f;
	public float toughness = 3f;

	[SerializeField]
	float punchToRegenerateTime = 2f;

	public float comboMultiplier = 1;

	public float comboBonus = 0.1f;
	public float comboDrain = 2;

	public void OnPunchLanded()
	{
		lastPunchLandedTime = Time.time;
	}

	float lastPunchLandedTime;

	// Use this for initialization
	void Start () {
		owner = GetComponent<Character>();
		ResetValues();
	}

	// Update is called once per frame
	void Update () {

		// Regeneration waits staminaRegainCooldown after the last spend and is scaled by the
		// combo; combo 1.5 refills 1.5 stamina per second.
		if(Time.time > lastStaminaUseTime + staminaRegainCooldown)
		{
			stamina = Mathf.Clamp(stamina + Time.deltaTime * staminaRegainPerSecond * comboMultiplier, 0, maxStamina);
		}

		if(isAlive)
		{
			if(controllerType == CharacterInput.InputType.Human)
			{
				comboMultiplier = Mathf.MoveTowards(comboMultiplier, 1, Time.deltaTime * comboDrain);
				// Health regenerates only with at least half stamina, a punch landed within
				// punchToRegenerateTime, and no damage taken for healthRegainCooldown seconds.
				if(clampedStamina >= 0.5f)
				{
					if(Time.time <= lastPunchLandedTime + punchToRegenerateTime)
					{
						if(Time.time > lastTakeDamageTime + healthRegainCooldown)
						{
							health = Mathf.Clamp(health + (Time.deltaTime * healthRegainPerSecond), 0, maxHealth);
						}
					}
				}
			}
			else
			{
				comboMultiplier = 1;
			}
		}
		else
		{
			comboMultiplier = 1;
		}
	}

	public void ResetValues()
	{
		health = maxHealth;
		stamina = maxStamina;
	}

	public void RefillStamina()
	{
		stamina = maxStamina;
	}

	public float clampedStamina
	{
		get
		{
			return Mathf.Clamp(stamina / maxStamina, 0, 1);
		}
	}

	public float combatStamina
	{
		get
		{
			return stamina > 0.25f ? 1.0f : 0.5f;
		}
	}

	public void OnHitDelivered()
	{
		if(controllerType == CharacterInput.InputType.Human)
		{
			comboMultiplier += comboBonus;
		}
	}

	public float Combo
	{
		get
		{
			return comboMultiplier;
		}
	}

	public bool CanBlock()
	{
		// A successful check both spends stamina and opens the block window that ValidateBlock
		// tests for blockTime seconds.
		if(Time.time > lastBlockTime + blockCooldown && HasStamina(staminaNeededToBlock))
		{
			lastBlockTime = Time.time;
			return true;
		}

		return false;
	}

	public bool ValidateBlock()
	{
		return Time.time < lastBlockTime + blockTime;
	}

	public bool HasStamina(float need)
	{
		// Stamina is spent only on success, which also restarts the regeneration pause; a failed
		// request leaves stamina untouched.
		if(stamina >= need)
		{
			stamina -= need;
			lastStaminaUseTime = Time.time;
			return true;

		}
		return false;
	}

	float lastTakeDamageTime;
	[HideInInspector]
	public float lastKnockoutTime;

	public bool TakeDamage(float damage)
	{
		if(false == isAlive)
		{
			return false;
		}

		lastTakeDamageTime = Time.time;

		// Example: damage 0.9 with toughness 3 removes 0.3 health, or 0.45 when stamina is 0.25 or
		// less.
		health -= (damage / toughness) * (stamina <= 0.25f ? 1.5f : 1f);
		owner.face.noseBleed += damage * 50f;

		if(onTakingDamage != null)
		{
			onTakingDamage(damage);
		}

		// Returns true only for the blow that takes health to zero; later calls return false
		// because isAlive is then false.
		if(health <= 0)
		{
			lastKnockoutTime = Time.time;
			health = 0;
			return true;
		}

		return false;
	}

	public bool isAlive
	{
		get
		{
			return health > 0;
		}
	}

	internal CharacterInput input
	{
		get;
		set;
	}

	public CharacterInput.InputType controllerType
	{
		get;
		internal set;
	}

	public OnCharacterTakingDamage onTakingDamage
	{
		get;
		set;
	}

	public int playerIndex
	{
		get;
		set;
	}

	public delegate void OnCharacterTakingDamage(float damageAmount);
}
