/*
 * Base for every fighter controller: each frame it turns moveDirection and attackHoldTimer,
 * written by subclasses, into the Character's preferred velocity, fist grabs and turning. Static
 * lists split instances into human and CPU. ResolveTarget picks the nearest living opponent from
 * those lists. Attack, Block and ReportAttack pass fight events between the controllers of two
 * characters. Reset must run before any Start, because Start adds to the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterInput : MonoBehaviour {
	public enum InputType {Human, CPU};
	public InputType inputType;
	protected static List<CharacterInput> playerInstances {get; private set;}
	protected static List<CharacterInput> aiInstances {get; private set;}
	/// <summary>
	/// This also drops instances registered in earlier rounds.
	/// </summary>
	public static void Reset()
	{
		playerInstances = new List<CharacterInput>();
		aiInstances = new List<CharacterInput>();
	}
	public Character character;
	protected bool isValid {get; private set;}
	public Color characterColor;
	/// <summary>
	/// x and y map to world x and z in Update.
	/// </summary>
	protected Vector2 moveDirection;
	protected Character attackTarget;
	protected Vector3 attackTargetPosition;
	public float turnToAttackTargetForce = 5f;
	/// <summary>
	/// Seconds each hand has been held; at or above grabTimeThreshold, 0.05 s, that fist grabs.
	/// </summary>
	protected float[] attackHoldTimer;
	float grabTimeThreshold = 0.05f;

	protected virtual void Awake()
	{
		// Allocated in Awake so it exists before any subclass Start or coroutine writes to it.
		attackHoldTimer = new float[2];
	}

	protected virtual void Start()
	{
		character = GetComponent<Character>();
		character.stats.input = this;
		isValid = character;
		character.stats.controllerType = inputType;
		moveDirection = Vector2.zero;
		switch(inputType)
		{
			case InputType.CPU:
				aiInstances.Add(this);
				break;
			case InputType.Human:
				playerInstances.Add(this);
				break;
		}
	}
	protected virtual void Update()
	{
		// A reported attacker is dropped once the stats no longer allow a block.
		if(blockTarget != null && !character.stats.ValidateBlock()) blockTarget = null;
		// While human input is off, grabs, turning and velocity are not updated, so
		// preferredVelocity keeps its last value.
		if(inputType == InputType.Human && !GameServices.allowPlayerInput) return;
		if(character != null)
		{
			for(int i = 0; i < 2; i++)
			{
				character.fists[i].grab = attackHoldTimer[i] >= grabTimeThreshold;
			}
		}
		if(isValid)
		{
			// When nearly stationary the fighter turns toward its target: with the dot product of
			// hip up and the target direction at 0.5 and a force of 5, the turn is -2.5.
			if(attackTarget != null )
			if(moveDirection.magnitude < 0.1f)
			{
				if(attackTarget.stats.input.inputType == InputType.CPU)
					attackTarget.AddTarget(characterColor);
				Vector3 delta = (attackTarget.hip.transform.position - character.hip.transform.position).normalized;
				float turn = Vector3.Dot(character.hip.transform.up, delta) * -turnToAttackTargetForce;
				character.externalTurnForce = turn;
			}
			if(moveDirection.x != 0 || moveDirection.y != 0)
			{
				// Normalizing means only the direction of the input matters, not its magnitude.
				moveDirection.Normalize();
				character.preferredVelocity.x = moveDirection.x;
				character.preferredVelocity.z = moveDirection.y;
			}
			else
			{
				character.preferredVelocity = Vector3.zero;
			}
		}
	}
	protected virtual void FixedUpdate()
	{
		if(isValid && attackTarget != null)
		{
			character.TurnTowards(attackTarget.hip.transform.position);
		}
	}
	protected void Attack(int side, Vector3 worldPosition)
	{
		// Without stamina nothing happens. With a target, its controller is warned through
		// ReportAttack before the punch; without one, the punch goes 2 units ahead of the head.
		if(isValid && character.stats.HasStamina(character.stats.staminaNeededPerHit))
		if(attackTarget)
		{
			attackTarget.stats.input.ReportAttack(character);
			character.Attack(side, worldPosition);
			if(inputType == InputType.Human)
			{
				StatisticsManager.OnPlayerPunch(character.stats.playerIndex);
			}
		}
		else
		{
			character.Attack(side, character.head.transform.position + character.head.transform.forward * 2f);
			if(inputType == InputType.Human)
			{
				StatisticsManager.OnPlayerPunch(character.stats.playerIndex);
			}
		}
	}
	Character blockTarget;
	protected virtual void Block()
	{
		if(isValid && character.stats.HasStamina(character.stats.staminaNeededToBlock))
		{
		blockTarget = attackTarget;
		if(blockTarget)
		{
			Vector3 worldPosition = blockTarget.head.position;
			Vector3 velocity = Vector3.zero;
			// Picks the faster fist and aims at its position predicted five frames ahead: at
			// velocity 4 and deltaTime 0.02 that is 0.4 units.
			float fastestSpeedSqr = float.MinValue;
			for(int i = 0; i < 2; i++)
			{
				float speedSqr = blockTarget.fists[i].velocity.sqrMagnitude;
				if(speedSqr > fastestSpeedSqr)
				{
					fastestSpeedSqr = speedSqr;
					worldPosition = blockTarget.fists[i].transform.position + blockTarget.fists[i].velocity * Time.deltaTime * 5f;
					velocity = blockTarget.fists[i].velocity;
				}
			}
			character.Block(worldPosition, velocity, 0);
			character.Block(worldPosition, velocity, 1);
			blockTarget = null;
		}
		else
		{
			character.BlockNoTarget();
		}
	}
	}
	protected virtual void Jump()
	{
		character.Jump();
	}
	public void ReportAttack(Character attacker)
	{
		blockTarget = attacker;
	}
	/// <summary>
	/// fov is a dot-product threshold against the facing; -1 accepts any direction. If nothing
	/// qualifies, attackTarget keeps its previous value.
	/// </summary>
	protected virtual void ResolveTarget(float fov = -1)
	{
		float closestDist = float.MaxValue;
		List<CharacterInput> instanceList;
		// CPU fighters hunt humans; humans hunt CPUs, except in Versus, where they hunt other
		// players.
		instanceList = inputType == InputType.CPU || GameManager.gameMode == GameManager.GameMode.Versus ? playerInstances : aiInstances;
		foreach(CharacterInput c in instanceList)
		{
			if(c.character && character)
			{
				if(c.character.stats.isAlive && c.character != character)
				{
				Vector3 delta;
				float sqrDst;
				float isFacing;
				delta = c.character.head.position - character.head.position;
				delta.y = 0;
				delta.Normalize();
				sqrDst = Vector3.SqrMagnitude(character.head.position - c.character.head.position);
				isFacing = Vector3.Dot(delta, character.head.transform.forward);
				if(sqrDst < closestDist)
					if(isFacing > fov || fov == -1f)
					{
						attackTarget = c.character;
						closestDist = sqrDst;
					}
				}
			}
		}
	}
}
