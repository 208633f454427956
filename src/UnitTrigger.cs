/*
 * Kills the linked unit when shot, unless it is already dead.
 */
using UnityEngine;

public class UnitTrigger : MonoBehaviour {

	public Unit unit;

	public void Shoot()
	{
		if (!unit.isDie) 
		{
			unit.Die ();
		}
	}
}
