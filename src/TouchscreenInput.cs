/*
 * Hooks up on-screen controls found through the Hud, lazily in Update, since they may not exist at
 * Start. The joystick direction becomes moveDirection, and handler events call punch, block and
 * jump.
 */
using UnityEngine;
using System.Collections;

public class TouchscreenInput : CharacterInput
{
	private TouchscreenInputHandler handler;
	public int playerIndex = 0;
	int attackIndex = 0;
	
	protected override void Start ()
	{
		inputType = InputType.Human;
		StartCoroutine(TickTargetResolve());
		base.Start();
	}
	protected override void Update ()
	{
		if(!handler)
		{
			Hud h = FindObjectOfType<Hud>();
			if(h)
			{
				// With fewer than two player instances the playerIndex slot is used; otherwise the
				// slot is playerIndex + 1.
				handler = h.touchscreenInputs[GameManager.instance.playerInstances.Count < 2 ? playerIndex : playerIndex + 1].GetComponent<TouchscreenInputHandler>();
				if(handler)
				{
					handler.gameObject.SetActive(true);
					handler.onPunchLeft += PunchLeft;
					handler.onPunchRight += PunchRight;
					handler.onBlock += Block;
					handler.onJump += Jump;
				}
			}
		}
		// Until a handler is found, the base Update does not run.
		if(!handler) return;
		moveDirection = handler.joystick.direction;
		if(attackTarget)
		{
			attackTargetPosition = attackTarget.head.position;
		}
		base.Update();
	}
	void PunchLeft()
	{
		// Both buttons alternate hands through attackIndex, so the first press uses hand 0 and the
		// next hand 1, whichever button is pressed.
		character.fists[attackIndex % 2].grab = true;
		Attack(attackIndex % 2, attackTargetPosition);
		attackIndex ++;
	}
	void PunchRight()
	{
		character.fists[attackIndex % 2].grab = true;
		Attack(attackIndex % 2, attackTargetPosition);
		attackIndex ++;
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
