/*
 * State that returns its unit to the object pool on entry and then waits in the update step. Only
 * a move or idle input leads out of it.
 */
using UnityEngine;


public class CState_Unit_Hide : CState_Unit_Base
{

	public CState_Unit_Hide() {

	}

    public override void OnEnd()
    {
    }

    public override void OnEnter()
    {
    	ObjectPools.Instance.DeactiveObject(ownerUnit);
        // Moving to UPDATE keeps OnEnter from deactivating the unit again on the next frame.
        stateStepID = STATE_STEP.STATE_STEP_UPDATE;
    }

    public override void OnUpdate()
    {
    }

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_HIDE;
	}

    public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nNextStateID)
    {
        // This value is left in the out parameter when Transition returns false.
        nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;

        FSM_INPUT fsmInputID = FSMMsg.m_nInputID;
        switch (fsmInputID)
        {
            case FSM_INPUT.FSM_INPUT_ID_MOVE:
                nNextStateID = FSM_STATE.FSM_STATE_ID_MOVE;
                return true;
            case FSM_INPUT.FSM_INPUT_ID_IDLE:
                nNextStateID = FSM_STATE.FSM_STATE_ID_IDLE;
                return true;
            default:
                return false;
        }
    }
}
