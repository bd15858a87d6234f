using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusIndicator : MonoBehaviour {

	public Image healthBar;
	public Image staminaBar;
	public Text scoreView;

	public CharacterStats stats;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Assumes health and clampedStamina are already in the 0 to 1 range used by fillAmount.
		healthBar.fillAmount = stats.health;
		staminaBar.fillAmount = stats.clampedStamina;
		scoreView.text = GameManager.instance.GetScoreString(stats.playerIndex);
	}
}
