/*
 * Shows and hides the pause panel by activating its gameObject.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

	public void ShowUI() {
		gameObject.SetActive(true);
	}
	public void HideUI() {
		gameObject.SetActive(false);
	}
}
