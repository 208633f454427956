/*
 * Timed wait state. It reads its duration from the owner's current FSM message, adds up frame
 * time, and then sends a move input.
 */
using UnityEngine;


public class CState_Unit_Idle : CState_Unit_Base
{
	public CState_Unit_Idle() {
	}

	public override void OnEnd()
	{
		CFSM.SendFSMMessage(ownerFSM.ownerObject, FSM_INPUT.FSM_INPUT_ID_MOVE);
	}

	public override void OnEnter()
	{
		m_stateTimer  = 0;
		// The duration comes from the message held by the owner on entry. For example, an
		// m_stateTotalTime of 2 gives about two seconds of idle.
		m_stateTime = ownerFSM.ownerObject.currFSMMsg.m_stateTotalTime;
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		m_stateTimer += Time.deltaTime;
		// The comparison is strictly greater. With a duration of 2 and frames of 0.5 seconds, the
		// timer reads 2.0 on the fourth frame and END is reached on the fifth, at 2.5.
		if (m_stateTimer > m_stateTime) {
			stateStepID = STATE_STEP.STATE_STEP_END;
		}
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_IDLE;
	}

	public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nNextStateID)
	{
		// This value is left in the out parameter when Transition returns false.
		nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;

		FSM_INPUT fsmInputID = FSMMsg.m_nInputID;
		switch (fsmInputID)
		{
			case FSM_INPUT.FSM_INPUT_ID_HIT:
				nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;
				return true;
			case FSM_INPUT.FSM_INPUT_ID_MOVE:
				nNextStateID = FSM_STATE.FSM_STATE_ID_MOVE;
				return true;
			case FSM_INPUT.FSM_INPUT_ID_HIDE:
				nNextStateID = FSM_STATE.FSM_STATE_ID_HIDE;
				return true;
			default:
				return false;
		}
	}
}
