/*
 * Handles one physical body part of a fighting character. Contact with another character's part
 * deals damage, knockback, sound and effects, and in grab mode fixes a joint onto the part that
 * was hit. Contact with a weapon damages this part's owner. Update releases grabs when the timer
 * and either input or stamina run out, and pushes forcefield impulses to the owner. FixedUpdate
 * applies queued forces, forcefield forces and a speed cap to the Rigidbody, and Forcefield
 * reaches this class through SendMessage calls that keep running sums.
 */
using UnityEngine;

public class CharacterPart : MonoBehaviour {

	float lastHitTime;
	float grabAnywayTimer;
	public bool grab;

	FixedJoint grabJoint;
	CharacterPart grabbedPart;
	public bool hasGrab
	{
		get
		{
			return grabJoint != null;
		}
	}

	float punchStartTime;
	public bool isPunching
	{
		get;
		set;
	}

	public void OnAttack()
	{
		isPunching = true;
		punchStartTime = Time.time;
	}

	[HideInInspector]
	public Character owner;
	Rigidbody body;

	public float hardness = 1f;
	float maximumHitForce = 5500f;
	float forcedGrabTime = 3.5f;

	public bool ignoreCollisionCallback;

	public float damageMultiplier = 1f;

	public bool kickOnCollision;

	public float kickForce = 300f;

	public Vector3 velocity
	{
		get
		{
			return body.velocity;
		}
	}

	/// <summary>
	/// Minimum seconds between damaging hits, shared by all parts as a static; contacts arriving
	/// sooner only add knockback and sound.
	/// </summary>
	static float hitCooldown = 0.5f;

	public void ForceGrab()
	{
		grabAnywayTimer = forcedGrabTime;
	}

	float maxVelocity = 12;
	float maxVelocitySqr;

	void OnCollisionEnter (Collision data) {
		// Parts flagged this way still end a punch and reset the hit timer, but deal nothing.
		if(ignoreCollisionCallback)
		{
			isPunching = false;
			lastHitTime = Time.time;
			return;
		}

		CharacterPart cp = data.collider.gameObject.GetComponent<CharacterPart>();
		Weapon weapon = data.collider.GetComponent<Weapon>();

		// Part-on-part contact needs different owners, a living attacker, and 25 ms since this
		// part's last collision.
		if(cp && cp.owner != owner && Time.time > lastHitTime + 0.025f && owner.stats.isAlive)
		{
			// Example: hardness 2 against 1, attackForce 100, deltaTime 0.02, full combat stamina
			// and multiplier 1 give 2·100·0.02 = 4. The hit force 4·5500 is then clamped to 5500
			// before the combo scales it.
			float damageAmount = hardness / cp.hardness * owner.attackForce * Time.deltaTime * owner.stats.combatStamina * cp.damageMultiplier;

			// Only the harder of the two parts deals damage, so equal hardness damages neither
			// owner.
			if(hardness > cp.hardness && Time.time > lastHitTime + hitCooldown)
			{
				if(grab || grabAnywayTimer > 0)
				{
					// A grab needs grab input or an active forced-grab timer, plus no existing
					// joint. The joint breaks under 28000 force or torque.
					if(false == hasGrab && owner.stats.isAlive && false == grabJoint)
					{
						grabJoint = gameObject.AddComponent<FixedJoint>();
						grabJoint.connectedBody = cp.GetComponent<Rigidbody>();
						grabJoint.breakForce = 28000;
						grabJoint.breakTorque = 28000;
						grabbedPart = cp;
					}
				}

				cp.owner.RegisterHit(new HitData() {position = transform.position, force = Mathf.Clamp(damageAmount * maximumHitForce, 0, maximumHitForce) * owner.stats.Combo}, 2);
				cp.owner.AddImpulse(body.velocity * 15 * owner.stats.Combo);
				
				AudioManager.Play("Punch", transform.position, damageAmount * 0.75f, 0);

				gardador.Pooling.PoolableObject hitEffect = gardador.Pooling.PoolingManager.Get("WeaponEffects");

				hitEffect.transform.position = transform.position;
				hitEffect.gameObject.SetActive(true);

				owner.stats.OnHitDelivered();

				AudioObject aud = AudioManager.Play("Grunt", cp.owner.head.transform.position, damageAmount, 0);

				if(null != aud)
				{
					cp.owner.face.MakeNoise(aud.clip.length, true);
				}

				if(cp.owner.stats.controllerType == CharacterInput.InputType.CPU && owner.stats.controllerType == CharacterInput.InputType.Human)
				{
					StatisticsManager.OnPlayerPunchLanded(owner.stats.playerIndex);
					owner.stats.OnPunchLanded();
				}

				// TakeDamage returns true only on the knockout blow, so OnKnockout fires once per
				// knockout.
				if(cp.owner.stats.TakeDamage(damageAmount * owner.stats.Combo))
				{
					GameManager.instance.OnKnockout(owner, cp.owner);

					if(cp.owner.stats.controllerType == CharacterInput.InputType.CPU && owner.stats.controllerType == CharacterInput.InputType.Human)
					{
						owner.stats.RefillStamina();
					}
				}

				AIBase.ApplyGlobalImpulse(transform.position, 100 * owner.stats.Combo, 3f);
			}

			if(false == cp.owner.isBalanced && owner.isBalanced && kickOnCollision)
			{
				cp.owner.RegisterHit(new HitData() {position = data.contacts[0].point, force = kickForce}, 2);
			}

			// Knockback applies on every part-on-part contact that passes the first check, even
			// when no damage was dealt.
			cp.owner.AddImpulse(GetComponent<Rigidbody>().velocity * hardness);
			
			AudioManager.Play("CharacterHit", transform.position, damageAmount * 0.33f, 0);
		}
		else if(weapon && weapon.owner != owner && Time.time > lastHitTime + hitCooldown)
		{
			lastHitTime = Time.time;
			// Weapon damage scales with the weapon's speed. Health is only reduced while the
			// weapon is attached, but the hit and knockback below happen either way.
			float damageAmount = weapon.GetComponent<Rigidbody>().velocity.magnitude * Time.deltaTime;
			if(owner != weapon.owner)
			{
				owner.RegisterHit(new HitData() {position = weapon.forcePoint.position, force = Mathf.Clamp(damageAmount * maximumHitForce, 0, maximumHitForce)}, 2);

				owner.AddImpulse(data.relativeVelocity * 3f);

				if(weapon.isAttached)
				{
					AudioManager.Play("WeaponHit", transform.position, damageAmount, 0);

					gardador.Pooling.PoolableObject hitEffect = gardador.Pooling.PoolingManager.Get("WeaponEffects");
					
					hitEffect.transform.position = data.contacts[0].point;
					hitEffect.gameObject.SetActive(true);

					if(owner.stats.TakeDamage(damageAmount))
					{
						GameManager.instance.OnKnockout(weapon.owner, owner);

						if(owner.stats.controllerType == CharacterInput.InputType.CPU)
						{
							StatisticsManager.OnEnemyKnockedOutWithWeapon();
						}
					}
				}
			}
		}
		else if(kickOnCollision)
		{
			Rigidbody otherBody = data.collider.GetComponent<Rigidbody>();
			if(otherBody)
			{
				otherBody.AddExplosionForce(kickForce, data.contacts[0].point, 1f);
			}
		}

		isPunching = false;
		lastHitTime = Time.time;
	}

	void Start()
	{
		body = GetComponent<Rigidbody>();

		maxVelocitySqr = maxVelocity * maxVelocity;
		body.maxAngularVelocity = maxVelocity;
	}

	// Update is called once per frame
	void Update () {
		// The forced-grab timer counts down to zero, and grabs are never released here while it is
		// positive.
		grabAnywayTimer = Mathf.Max(0, grabAnywayTimer - Time.deltaTime);

		if(grabAnywayTimer <= 0)
		{
			// HasStamina deducts stamina whenever it succeeds, so holding a grab costs
			// staminaNeededToBlock per second. The check runs only when grab is held and a joint
			// exists, and failing it releases the grab.
			if(false == grab || (grabJoint && !owner.stats.HasStamina(owner.stats.staminaNeededToBlock * Time.deltaTime)))
			{
				if(grabJoint)
				{
					Destroy(grabJoint);
					if(grabbedPart)
					{
						// Letting go gives the grabbed character a small hit of force 150.
						grabbedPart.owner.RegisterHit(new HitData() {force = 150, position = transform.position}, 2);
					}
					grabbedPart = null;
				}
			}
		}

		// The net forcefield impulse is resent every frame until matching Remove calls cancel it.
		owner.AddImpulseRemote(currentForcefieldImpulse);

		if(comboParticles)
		{
			// Emission grows with the combo above 1: combo 1.3 gives 300 particles per second, and
			// the base combo gives 0.
			comboParticles.emissionRate = (owner.stats.Combo - 1) * 1000;
		}
	}

	public ParticleSystem comboParticles;

	void FixedUpdate()
	{
		if(grabJoint)
		{
			// While grabbing, both bodies get upward acceleration; the grabbed body's lift scales
			// with this owner's stamina fraction, from 1.5 at full to 0 at empty.
			body.AddForce(0,1,0, ForceMode.Acceleration);
			grabJoint.connectedBody.AddForce(new Vector3(0,1.5f * owner.stats.clampedStamina,0), ForceMode.Acceleration);
		}

		// Forces queued through AddForce are applied once and cleared, so each call affects only
		// the next physics step.
		body.AddForce(accumulatedForce, ForceMode.Acceleration);
		accumulatedForce = Vector3.zero;

		body.AddForce(currentForceFieldForce);

		// Caps linear speed at maxVelocity by comparing squared lengths, using the square prepared
		// in Start.
		if(body.velocity.sqrMagnitude > maxVelocitySqr)
		{
			body.velocity = body.velocity.normalized * maxVelocity;
		}
	}

	public class HitData
	{
		public Vector3 position;
		public float force;
	}

	Vector3 accumulatedForce = Vector3.zero;

	public void AddForce(Vector3 force)
	{
		accumulatedForce += force;
	}

	Vector3 ClampVec(Vector3 v, float min, float max)
	{
		float currentMag = Mathf.Clamp(v.magnitude, min, max);
		return v.normalized * currentMag;
	}

	Vector3 currentForcefieldImpulse = Vector3.zero;

	/// <summary>
	/// Takes object because Forcefield delivers the value through SendMessage, and anything but a
	/// boxed Vector3 throws on the cast. Each Add must be matched by a Remove with the same vector
	/// for the sum to return to zero.
	/// </summary>
	public void AddImpulse(object impulse)
	{
		currentForcefieldImpulse += (Vector3)impulse;
	}

	public void RemoveImpulse(object impulse)
	{
		currentForcefieldImpulse -= (Vector3)impulse;
	}

	Vector3 currentForceFieldForce = Vector3.zero;

	public void AddForceExt(object force)
	{
		currentForceFieldForce += (Vector3)force;
	}
	
	public void RemoveForceExt(object force)
	{
		currentForceFieldForce -= (Vector3)force;
	}
}
