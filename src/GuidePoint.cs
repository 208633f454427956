/*
 * Component that carries a movement speed for one point, defaulting to 1.
 */
using UnityEngine;

public class GuidePoint : MonoBehaviour
{
	public float moveSpeed = 1f;
}
