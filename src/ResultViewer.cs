/*
 * Cycles result text on an opened ribbon. The labels rotate as a ring: the current one slides to
 * the centre, and the previous one slides off to the left and waits at the right to be reused. A
 * swap happens every changeRate unscaled seconds, or as soon as levelUpUI reports done while still
 * on screen. When PlayerLevel asks for the leveling UI, the next swap shows levelUpUI with an
 * empty label. The swap after that sends levelUpUI away and shows a level-up label if a level was
 * gained, or new statistics otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultViewer : MonoBehaviour {
	public MenuRibbon ribbon;
	public Text[] labels;

	int currentLabelIndex;
	int previousLabelIndex = -1;

	public float changeRate = 4f;
	private float changeTimer;

	public float fontScaleMultiplier = 0.5f;
	public int minFontSize = 16;
	public int maxFontSize = 32;

	private bool showLevelupUI;
	public LevelUpUI levelUpUI;

	private bool showLevelupLabel;

	private bool isInitialized;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (ribbon.state == MenuRibbon.RibbonState.Opened) {
			if (PlayerLevel.instance.showLevelingUI) {
				showLevelupUI = true;
			}

			if (!isInitialized) {
				Init();
			}

			changeTimer += Time.unscaledDeltaTime;
			if (changeTimer > changeRate || (levelUpUI.isDone && !levelUpUI.goAway)) {
				// MoveLabels only moves a previous label whose x is at most zero, so nudging x
				// just below zero makes this label slide out after the swap.
				labels[currentLabelIndex].transform.localPosition = new Vector3(-0.01f, 0f, 0f);
				changeTimer = 0f;
				SwapLabels();
			}

			MoveLabels();
		}
	}

	void Init() {
		if (!isInitialized) {
			labels[currentLabelIndex].text = StatisticsManager.instance.GetStatisticsInfo();
		}

		isInitialized = true;
	}

	void SwapLabels() {
		if (showLevelupUI) {
			levelUpUI.Show();
			showLevelupLabel = PlayerLevel.instance.levelUpEncountered;
			showLevelupUI = false;

			previousLabelIndex = currentLabelIndex;
			currentLabelIndex++;
			if (currentLabelIndex > labels.Length-1) {
				currentLabelIndex = 0;
			}

			labels[currentLabelIndex].text = string.Empty;
		} else if ((! showLevelupUI) || (levelUpUI.isDone)) {
			levelUpUI.goAway = true;

			previousLabelIndex = currentLabelIndex;
			currentLabelIndex++;
			if (currentLabelIndex > labels.Length-1) {
				currentLabelIndex = 0;
			}

			if (showLevelupLabel) {
				labels[currentLabelIndex].text = "LEVEL UP!";
				// Longer text gets a smaller font: with 32, 0.5 and 16, a 20-character text gets
				// size 22, and text of 32 or more characters gets 16.
				labels[currentLabelIndex].fontSize = (int) Mathf.Clamp(maxFontSize - labels[currentLabelIndex].text.Length * fontScaleMultiplier, minFontSize, maxFontSize);
				showLevelupLabel = false;
			} else {
				labels[currentLabelIndex].text = StatisticsManager.instance.GetStatisticsInfo();
				labels[currentLabelIndex].fontSize = (int) Mathf.Clamp(maxFontSize - labels[currentLabelIndex].text.Length * fontScaleMultiplier, minFontSize, maxFontSize);
			}
		}
	}

	void MoveLabels() {
		for (int i = 0; i < labels.Length; i++) {
			if (i == currentLabelIndex) {
				labels[i].transform.localPosition = Vector3.Lerp(labels[i].transform.localPosition, Vector3.zero, Time.unscaledDeltaTime * 4f);
			} else if (i == previousLabelIndex) {
				if (labels[i].transform.localPosition.x <= 0f) {
					labels[i].transform.localPosition = Vector3.Lerp(labels[i].transform.localPosition, new Vector3(-2000f, 0f, 0f), Time.unscaledDeltaTime * 4f);
					if (labels[i].transform.localPosition.x < -1990f) {
						labels[i].transform.localPosition = new Vector3(2000f, 0f, 0f);
					}
				}
			}
		}
	}
}
