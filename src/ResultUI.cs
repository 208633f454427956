using UnityEngine;

/// <summary>
/// Result screen: the run's score, the best score, and how the run ended.
/// </summary>
public class ResultUI : MonoBehaviour {

	public UILabel scoreLabel;
	public UILabel bestLabel;
	public GameObject missObject;		// a carpenter was shot
	public GameObject runAwayObject;	// a thief got away

	/// <summary>
	/// The run's best is kept here; SetHighScore ignores a score that is not higher.
	/// </summary>
	public void ShowUI(bool miss) {
		long score = GameManager.Instance.score;
		PlayerPrefsManager.SetHighScore(score);

		scoreLabel.text = score.ToString();
		bestLabel.text = PlayerPrefsManager.GetHighScore().ToString();

		missObject.SetActive(miss);
		runAwayObject.SetActive(!miss);

		gameObject.SetActive(true);
	}
	public void HideUI() {
		gameObject.SetActive(false);
	}
}
