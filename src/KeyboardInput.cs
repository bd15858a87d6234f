/*
 * Reads per-player input axes each frame, named with playerIndex + 1, into moveDirection, punches,
 * jumps and hold timers, then lets the base Update apply them. A coroutine re-resolves the target
 * every 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class KeyboardInput : CharacterInput {
	public int playerIndex = 0;
	float[] lastAttackAxes;
	float attackLeft;
	float attackRight;
	float jump = 0f;
	float lastJump = 0f;
	float lastBlock = 0f;
	
	protected override void Start ()
	{
		inputType = InputType.Human;
		base.Start();
		lastAttackAxes = new float[2];
		moveDirection = Vector2.zero;
		// Replaces the array allocated in Awake.
		attackHoldTimer = new float[2];
		StartCoroutine(TickTargetResolve());
	}
	protected override void Update ()
	{
		if(attackTarget)
		{
			attackTargetPosition = attackTarget.head.position;
		}
		moveDirection.x = -Input.GetAxis("Player " + (playerIndex + 1) + " Horizontal");
		moveDirection.y = -Input.GetAxis("Player " + (playerIndex + 1) + " Vertical");
		jump = Input.GetAxis("Player " + (playerIndex + 1) + " Jump");
		attackLeft = Input.GetAxis("Player " + (playerIndex + 1) + " Attack Left");
		attackRight = Input.GetAxis("Player " + (playerIndex + 1) + " Attack Right");
		// Punches are edge-triggered and fire only when an axis crosses its threshold: 0.33 for
		// the left hand, 0.1 for the right.
		if(lastAttackAxes[0] <= 0.33f && attackLeft > 0.33f)
		{
			Attack(0, attackTargetPosition);
		}
		if(lastAttackAxes[1] <= 0.1f && attackRight > 0.1f)
		{
			Attack(1, attackTargetPosition);
		}
		if(lastJump <= 0 && jump > 0) Jump();
		lastJump = jump;
		lastAttackAxes[0] = attackLeft;
		lastAttackAxes[1] = attackRight;
		// The base Update turns these held seconds into a grab after 0.05 s.
		if(attackLeft > 0.1f)
		{
			attackHoldTimer[0] += Time.deltaTime;
		}
		else
		{
			attackHoldTimer[0] = 0f;
		}
		if(attackRight > 0.1f)
		{
			attackHoldTimer[1] += Time.deltaTime;
		}
		else
		{
			attackHoldTimer[1] = 0f;
		}
		base.Update ();
	}
	protected override void ResolveTarget (float fov = -1)
	{
		base.ResolveTarget();
	}
	IEnumerator TickTargetResolve()
	{
		for(;;)
		{
			ResolveTarget();
			yield return new WaitForSeconds(0.2f);
		}
	}
}
