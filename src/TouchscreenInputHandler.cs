/*
 * Each public method invokes its matching delegate only when one is assigned, so a button with no
 * listener does nothing. playerIndex and joystick are exposed for code that reads this player's
 * touch input.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchscreenInputHandler : MonoBehaviour {
	public delegate void OnTouchscreenInputPunch();

	public int playerIndex;

	public OnTouchscreenInputPunch onPunchLeft;
	public OnTouchscreenInputPunch onPunchRight;
	public OnTouchscreenInputPunch onJump;
	public OnTouchscreenInputPunch onBlock;

	public OnScreenJoystick joystick;

	public void PunchLeft() {
		if (onPunchLeft != null) {
			onPunchLeft();
		}
	}

	public void PunchRight() {
		if (onPunchRight != null) {
			onPunchRight();
		}
	}

	public void Jump() {
		if (onJump != null) {
			onJump();
		}
	}

	public void Block() {
		if (onBlock != null) {
			onBlock();
		}
	}
}
