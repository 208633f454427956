using UnityEngine;

/// <summary>
/// The unit's state machine: idle, walk, hit and hide, starting in hide.
/// </summary>
public class CFSM_Unit : CFSM
{
	public CFSM_Unit()
	{
		AddState(new CState_Unit_Idle());
		AddState(new CState_Unit_Walk());
		AddState(new CState_Unit_Hit());
		AddState(new CState_Unit_Hide());

		// ownerObject is still null here; the stateStepID setter skips the owner while it is.
		SetState(FSM_STATE.FSM_STATE_ID_HIDE);
	}
}
