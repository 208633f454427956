using UnityEngine;

/// <summary>
/// In-game panel with the run's score.
/// </summary>
public class IngameUI : MonoBehaviour {

	public UILabel scoreLabel;

	public void ShowScore() {
		gameObject.SetActive(true);
	}
	public void HideScore() {
		gameObject.SetActive(false);
	}
	public void SetScore(long score) {
		scoreLabel.text = score.ToString();
	}
	public void Init() {
		SetScore(0);
	}
}
