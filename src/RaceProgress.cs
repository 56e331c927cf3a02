/*
 * Draws race progress as a percentage label and as a bar scaled against the width of the
 * background image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceProgress : MonoBehaviour
{
	[SerializeField]
	private Image progress;
	[SerializeField]
	private Image back;
	[SerializeField]
	private Text progressText;

	private float width;

	void Awake()
	{
		
		width = back.rectTransform.sizeDelta.x;
		GameLogic.RaceProgressUpdate = SetProgress;
	}

	public void SetProgress(float _progress, float distance_progress)
	{
		// _progress is a fraction and distance_progress is added as percentage points, so 0.25 and
		// 3.4 give 28.4, which rounds to 28 and sets the bar to 28% of the width.
		int intProgress = Mathf.RoundToInt(_progress * 100 + (distance_progress));
		progressText.text = intProgress + "%";
		progress.rectTransform.sizeDelta = new Vector2(intProgress / 100f * width, progress.rectTransform.sizeDelta.y);
	}
}
