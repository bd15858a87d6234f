using UnityEngine;
using System.Collections;

/// <summary>
/// Keyboard or gamepad fighter reading the "Player N ..." input axes, with N being playerIndex plus
/// one.
/// </summary>
public class KeyboardInput : CharacterInput {
	public int playerIndex = 0;
	float[] attackAxes;
	float att_0;
	float att_1;
	float jump = 0f;
	float _jump = 0f;
	float _block = 0f;
	
	protected override void Start ()
	{
		inputType = InputType.Human;
		base.Start();
		attackAxes = new float[2];
		moveDirection = Vector2.zero;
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
		att_0 = Input.GetAxis("Player " + (playerIndex + 1) + " Attack Left");
		att_1 = Input.GetAxis("Player " + (playerIndex + 1) + " Attack Right");
		// Punches fire on the rising edge of an axis; left needs over 0.33, right over 0.1.
		if(attackAxes[0] <= 0.33f && att_0 > 0 && att_0 > 0.33f)
		{
			Attack(0, attackTargetPosition);
		}
		if(attackAxes[1] <= 0.1f && att_1 > 0.1f)
		{
			Attack(1, attackTargetPosition);
		}
		// Jump also fires only when the axis rises from zero or below.
		if(_jump <= 0 && jump > 0) Jump();
		_jump = jump;
		attackAxes[0] = att_0;
		attackAxes[1] = att_1;
		// Hold time grows while an attack axis stays over 0.1 and resets when released, driving
		// grabs in base.Update.
		if(att_0 > 0.1f)
		{
			attackHoldTimer[0] += Time.deltaTime;
		}
		else
		{
			attackHoldTimer[0] = 0f;
		}
		if(att_1 > 0.1f)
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
