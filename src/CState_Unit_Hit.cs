/*
 * State that plays the hit animation once without looping and, when the animation ends, asks the
 * FSM to hide the unit.
 */
using UnityEngine;


public class CState_Unit_Hit : CState_Unit_Base
{

	public CState_Unit_Hit() {

	}

    public override void OnEnd()
    {
		// The HIDE input is the one this state's Transition maps to the hide state.
		CFSM.SendFSMMessage(ownerFSM.ownerObject, FSM_INPUT.FSM_INPUT_ID_HIDE);
    }

    public override void OnEnter()
    {
    	// The step moves to UPDATE before the animation starts, so OnEnter runs once. The waiting
    	// happens in the end callback, not in OnUpdate.
    	stateStepID = STATE_STEP.STATE_STEP_UPDATE;
		
		modelAnimationManager.CrossFadeAuto("hit", false, 1f);
		modelAnimationManager.EndEventTrigger = () => {
			// The trigger clears itself, so a later animation end does not put this state into END
			// again.
			modelAnimationManager.EndEventTrigger = null;
			SetStateStep(STATE_STEP.STATE_STEP_END);
		};
    }

    public override void OnUpdate()
    {
    }

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_HIT;
	}

    public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nNextStateID)
    {
        nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;

        FSM_INPUT fsmInputID = FSMMsg.m_nInputID;
        switch (fsmInputID)
        {
	        case FSM_INPUT.FSM_INPUT_ID_IDLE:
	            nNextStateID = FSM_STATE.FSM_STATE_ID_IDLE;
	            return true;
	        case FSM_INPUT.FSM_INPUT_ID_HIDE:
	            nNextStateID = FSM_STATE.FSM_STATE_ID_HIDE;
	            return true;
	        default:
	            return false;
	    }
    }
}
