using UnityEngine;

/// <summary>
/// Used for the promo popup and for the quit prompt.
/// </summary>
public class PopupUI : MonoBehaviour {

	/// <summary>
	/// Set once any popup has been shown; GameManager reads it on Ready so the promo shows once.
	/// </summary>
	public static bool isOpened = false;

	public void ShowUI() {
		gameObject.SetActive(true);
		isOpened = true;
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
