/*
 * Keeps the one AnimController in a static field from Awake to OnDestroy and switches the
 * cameraman between the looping idle and shot animations at normal speed.
 */
using UnityEngine;

/// <summary>
/// The cameraman: idle between runs, shooting during a run.
/// </summary>
public class AnimController : MonoBehaviour {

	public SpineAnimationManager cameraman;

	private static AnimController s_instance = null;
	public static AnimController Instance {
		get {
			return s_instance;
		}
	}

	void Awake() {
		s_instance = this;
	}
	void OnDestroy() {
		s_instance = null;
	}

	public void init() {
		cameraman.CrossFadeAuto("idle", true, 1f);
	}
	public void StartCameraman() {
		cameraman.CrossFadeAuto("shot", true, 1f);
	}
	public void EndCameraman() {
		cameraman.CrossFadeAuto("idle", true, 1f);
	}
}
