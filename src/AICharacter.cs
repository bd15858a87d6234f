/*
 * Drives a CPU fighter through three coroutines started in Start. Think picks a stance and a move
 * direction every thinkFrequency seconds. HandleAttacks turns a queued nextAttackIndex into
 * punches and grabs. AvoidObstacles raycasts ahead while fleeing and pushes obstacleAvoidDirection
 * away from level geometry. Think writes nextAttackIndex and attackTargetPosition, HandleAttacks
 * reads them and resets the index to -1, and stance gates both. Update decays the avoidance vector
 * and the hold timers before the base class turns moveDirection and attackHoldTimer into movement
 * and grabs.
 */
using UnityEngine;
using System.Collections;

public class AICharacter : CharacterInput
{
	/// <summary>
	/// -1 means no punch is queued; Think sets it to 0 or 1 and HandleAttacks consumes it.
	/// </summary>
	private int nextAttackIndex = -1;
	public enum AIStance { Neutral, Attack, Flee };
	public AIStance stance;
	float fleeTime = 0.0f;
	/// <summary>
	/// Stance changes other than Attack are refused until Time.time passes this value.
	/// </summary>
	float lastStanceSetTime = 0.0f;
	public float thinkFrequency = 0.2f;
	public float maxAttackFrequency = 0.5f;
	/// <summary>
	/// -1 marks the mask as not built yet; AvoidObstacles replaces it with the LevelGeometry layer
	/// bit.
	/// </summary>
	int levelMask = -1;
	Vector3 obstacleAvoidDirection = Vector3.zero;
    Vector3 obstaclePoint = Vector3.zero;
	
	protected override void Start ()
	{
		// This must be set before base.Start, which uses inputType to register the instance in
		// aiInstances.
		inputType = CharacterInput.InputType.CPU;
		base.Start ();
		character.stats.onTakingDamage += OnTakingDamage;
		StartCoroutine(Think());
		StartCoroutine(HandleAttacks());
		StartCoroutine(AvoidObstacles());
	}
	protected override void ResolveTarget (float fov = -1)
	{
		if(!character) return;
		base.ResolveTarget ();
	}
	void OnTakingDamage(float damage)
	{
		// A single hit larger than half the remaining health triggers Flee, with a cooldown of
		// five times the damage: 10 damage at 15 health gives fleeTime 50.
		if(damage > character.stats.health * 0.5f)
			SetStance(AIStance.Flee, damage * 5f);
	}
	IEnumerator Think()
	{
		for(;;)
		{
			// A knocked-out fighter only waits for the next frame.
			if(!character.stats.isAlive)
			{
				yield return null;
				continue;
			}
			ResolveTarget();
			if(attackTarget)
			{
				// SetStance always accepts Attack, so an armed fighter is forced back into Attack
				// on every tick, even during a cooldown.
				if(null != character.leftHandWeapon || null != character.rightHandWeapon)
				{
					SetStance(AIStance.Attack, 5f);
				}
				if(attackTarget.stats.isAlive)
				{
					// This is a squared distance, so the thresholds 1.8 and 3.3 below are about
					// 1.34 and 1.82 units.
					float distanceToTarget = Vector3.SqrMagnitude(character.head.position - attackTarget.head.position);
					Vector3 delta = Vector3.zero;
					Vector3 targetPos = attackTarget.head.position;
					switch(stance)
					{
						case AIStance.Attack:
							// Values 76 to 99 give a 24% chance per tick of dropping to Neutral.
							if(Random.Range(0, 100) > 75)
							{
								SetStance(AIStance.Neutral, 2f);
							}
							turnToAttackTargetForce = 10f;
							// In low gravity a punch is queued at any range instead of closing or
							// opening the distance.
							if(Level.Current.gravityMultiplier <= 0.75f)
							{
								nextAttackIndex = Random.Range(0, 100) % 2 == 0 ? 0 : 1;
								attackTargetPosition = attackTarget.head.position;
							}
							else if(distanceToTarget < 1.8f)
							{
								// Too close: delta points from the target to this fighter, so
								// moving along it backs away.
								delta = character.head.position - attackTarget.head.position;
								moveDirection.x = delta.x + obstacleAvoidDirection.x;
								moveDirection.y = delta.z + obstacleAvoidDirection.z;
							}
							else if(distanceToTarget >= 1.8f && distanceToTarget < 3.3f)
							{
								// In the middle band, queue a random hand aimed at the target's
								// head.
								nextAttackIndex = Random.Range(0, 100) % 2 == 0 ? 0 : 1;
								attackTargetPosition = attackTarget.head.position;
							}
							else
							{
								// Too far: the negated delta moves toward the target.
								delta = character.head.position - attackTarget.head.position;
								moveDirection.x = -delta.x + obstacleAvoidDirection.x;
								moveDirection.y = -delta.z + obstacleAvoidDirection.z;
							}
							break;
						case AIStance.Flee:
							turnToAttackTargetForce = 0.0f;
							delta = character.head.position - attackTarget.head.position;
							moveDirection.x = delta.x + obstacleAvoidDirection.x;
							moveDirection.y = delta.z + obstacleAvoidDirection.z;
							// One think tick takes thinkFrequency seconds.
							fleeTime -= thinkFrequency;
							// fleeTime starts at the cooldown given to SetStance; there is also a
							// 4% chance per tick of stopping early.
							if(fleeTime <= 0.0f || Random.Range(0, 100) > 95)
							{
								SetStance(AIStance.Neutral, 2f);
							}
							break;
						case AIStance.Neutral:
							turnToAttackTargetForce = 5f;
							// Against an armed target, an unarmed fighter in Neutral flees with a
							// 64% chance per tick.
							if(attackTarget.leftHandWeapon != null || attackTarget.rightHandWeapon != null)
							{
								if(Random.Range(0, 100) > 35)
								{
									SetStance(AIStance.Flee, 2f);
								}
							}
							else if(Random.Range(0, 100) > 95)
							{
								// A 4% chance per tick to attack, using the default 1-second
								// cooldown.
								SetStance(AIStance.Attack);
							}
							// A wander point within 8 units of the target; inside about 2.83 units
							// (squared distance 8) the fighter moves away from it, otherwise
							// toward it.
							targetPos = attackTarget.head.position + Random.insideUnitSphere * 8f;
							delta = targetPos - character.head.position;
							moveDirection.x = delta.x + obstacleAvoidDirection.x;
							moveDirection.y = delta.z + obstacleAvoidDirection.z;
							if(distanceToTarget < 8f)
							{
								moveDirection.x = -delta.x;
								moveDirection.y = -delta.z;
							}
							else
							{
								moveDirection.x = delta.x;
								moveDirection.y = delta.z;
							}
							break;
					}
				}
				else
				{
					// A dead target stops all movement.
					moveDirection = Vector3.zero;
				}
			}
			yield return new WaitForSeconds(thinkFrequency);
		}	
	}
	IEnumerator HandleAttacks()
	{
		for(;;)
		{
			// Once a punch is queued, the coroutine waits maxAttackFrequency afterwards, which
			// caps attacks at one batch per that interval.
			if(stance == AIStance.Attack && nextAttackIndex > -1)
			{
				// A 20% chance to punch with both hands; each hand then has a 49% chance of its
				// hold timer being set to 1, which the base turns into a grab.
				if(Random.Range(0, 100) < 20)
				{
					for(int i = 0; i < 2; i++)
					{
						Attack(i, attackTargetPosition);
						if(Random.Range(0, 100) > 50)
						{
							attackHoldTimer[i] = 1f;
						}
					}
					nextAttackIndex = -1;
				}
				else
				{
					Attack(nextAttackIndex, attackTargetPosition);
					// A hand already held past 0.15 s is released with a 9% chance.
					if(attackHoldTimer[nextAttackIndex] > 0.15f)
					{
						if(Random.Range(0, 100) > 90)
						{
							attackHoldTimer[nextAttackIndex] = 0f;
						}
					}
					else
					{
						// Otherwise the hand starts a hold on a coin flip if the other hand's
						// timer is below 0.5, or with a 9% chance regardless.
						if((Random.Range(0, 100) > 50 && 
						(attackHoldTimer[nextAttackIndex == 0 ? 1 : 0] < 0.5f)) ||
						Random.Range(0, 100) > 90)
						{
							attackHoldTimer[nextAttackIndex] = 1f;
						}
					}
					nextAttackIndex = -1;
				}
				yield return new WaitForSeconds(maxAttackFrequency);
			}
			yield return null;
		}
	}
	IEnumerator AvoidObstacles()
	{
		if(levelMask == -1)
		{
			levelMask = 1 << LayerMask.NameToLayer("LevelGeometry");
		}
		for(;;)
		{
			// This probes only while balanced and fleeing, casting a 2-unit horizontal ray along
			// the head's facing every 0.05 s.
			if(character.isBalanced && stance == AIStance.Flee)
			{
				Vector3 rayDir = character.head.transform.forward;
				rayDir.y = 0f;
				Ray ray = new Ray(character.head.transform.position, rayDir);
				Debug.DrawLine(ray.origin, ray.origin + ray.direction * 2f, Color.red);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, 2f, levelMask))
				{
					obstaclePoint = hit.point;
					float turnSide = Random.Range(0, 100) > 50 ? -1 : 1;
					// Adds the vector from the hit point to the head, pushing away from the wall;
					// Update decays it, and a random turn of plus or minus 5 is applied.
					obstacleAvoidDirection += character.head.transform.position - hit.point;
					character.externalTurnForce = turnSide * 5f;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	public void SetStance(AIStance nextStance, float cooldown = 1f)
	{
		// fleeTime is set to the same cooldown, so the cooldown also serves as the flee duration.
		if(Time.time > lastStanceSetTime || nextStance == AIStance.Attack)
		{
			stance = nextStance;
			lastStanceSetTime = Time.time + cooldown;
			fleeTime = cooldown;
		}
	}
	protected override void Update ()
	{
		// The blend factor is deltaTime times 0.25, roughly 0.4% decay per frame at 60 fps.
		obstacleAvoidDirection = Vector3.Lerp(obstacleAvoidDirection, Vector3.zero, Time.deltaTime * 0.25f);
		for(int i = 0; i < 2; i++)
		{
			// Hold timers fall by 0.2 per second, and each hand has a 9% chance per frame of being
			// cleared outright.
			attackHoldTimer[i] = Mathf.MoveTowards(attackHoldTimer[i], 0f, Time.deltaTime * 0.2f);
			if(Random.Range(0, 100) > 90)
			{
				attackHoldTimer[i] = 0f;
			}
		}
		base.Update ();
	}
	void OnDrawGizmos()
	{
		Gizmos.DrawSphere(obstaclePoint, 0.25f);
	}
}
