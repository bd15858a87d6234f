/*
 * Slides in from the right and fills a progress bar through each leveling step queued on
 * PlayerLevel.instance, from leftProgress to rightProgress. When the queue is empty it waits out a
 * timer, then shows the level-up text and sets isDone. Show dequeues the first step, so a step
 * must be queued before it is called. Setting goAway slides the panel off to the left.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpUI : MonoBehaviour {
	private PlayerLevel.LevelingInfo levelingInfo;

	public Image progressBar;
	public Text levelText;


	private float progress;
	private float targetProgress = 1f;

	public bool isLevelUp;

	void Start () {
		transform.localPosition = new Vector3(2000f, 0f, 0f);
	}

	public bool isDone {
		get;
		set;
	}

	private float timer = 10f;
	public bool goAway;
	void Update () {
		progressBar.fillAmount = progress;

		// The bar advances only once the panel is nearly in place, at 0.75 of a full bar per
		// unscaled second.
		if (transform.localPosition.x < 10f) {
			progress = Mathf.MoveTowards(progress, targetProgress, Time.unscaledDeltaTime * 0.75f);
			if (Mathf.Abs(progress - targetProgress) < 0.01f) {
				if (PlayerLevel.instance.levelingInfo.Count > 0) {
					levelingInfo = PlayerLevel.instance.levelingInfo.Dequeue();
					progress = levelingInfo.leftProgress;
					targetProgress = levelingInfo.rightProgress;
					progressBar.fillAmount = 0f;
					levelText.text = "PROGRESS TO LEVEL " + levelingInfo.nextLevel;
				} else {
					timer -= Time.unscaledDeltaTime;
					if (timer <= 0f) {
						levelText.text = "LEVEL UP!";
						isDone = true;
					}
				}
			}
		}

		if (goAway) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(-2000f, 0f, 0f), Time.unscaledDeltaTime * 4f);
		} else {
			transform.localPosition = Vector3.Lerp(transform.localPosition, Vector3.zero, Time.unscaledDeltaTime * 4f);
		}
	}

	public void Show() {
		levelingInfo = PlayerLevel.instance.levelingInfo.Dequeue();
		isDone = false;
		gameObject.SetActive(true);
		progress = levelingInfo.leftProgress;
		targetProgress = levelingInfo.rightProgress;
		timer = 3f;
		levelText.text = "PROGRESS TO LEVEL " + levelingInfo.nextLevel;
	}
}
