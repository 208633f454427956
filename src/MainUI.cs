using UnityEngine;

/// <summary>
/// Main screen. The sound button shows its on or its off look after the music setting.
/// </summary>
public class MainUI : MonoBehaviour {

	public GameObject soundOn;
	public GameObject soundOff;

	public void ShowUI() {
		gameObject.SetActive(true);
		Refresh();
	}
	public void HideUI() {
		gameObject.SetActive(false);
	}
	public void Refresh() {
		bool isOnMusic = PlayerPrefsManager.IsOnMusic();
		soundOn.SetActive(isOnMusic);
		soundOff.SetActive(!isOnMusic);
	}
}
