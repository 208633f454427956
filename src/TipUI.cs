using UnityEngine;

/// <summary>
/// The tip. Shown by a run start (isOpen true, counted) or by the info button (isOpen false).
/// </summary>
public class TipUI : MonoBehaviour {

	public void ShowUI(bool isOpen) {
		gameObject.SetActive(true);
		PlayerPrefsManager.SetOpenedTip(isOpen);
	}
	// The player's close.
	public void HideUI() {
		gameObject.SetActive(false);
	}
	// The plain hide when screens switch.
	public void Hide() {
		gameObject.SetActive(false);
	}
}
