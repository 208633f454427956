/*
 * Empty MonoBehaviour: Start and Update have no body, so it does nothing.
 */
using UnityEngine;

public class ADManager : MonoBehaviour
{
	private void Start ()
	{
	}
	
	private void Update() {
	}
}
