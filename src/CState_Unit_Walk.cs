/*
 * Movement state. It starts the run animation and a looping walk sound, and moves the unit every
 * frame while the unit is alive and not running away. When the walk ends it stops the sound and
 * sends HIDE if the unit ran away, or HIT otherwise.
 */
using UnityEngine;


public class CState_Unit_Walk : CState_Unit_Base
{
	public CState_Unit_Walk() {
	}

	public override void OnEnd()
	{
		if (ownerUnit.soundObject != null)
		{
			ownerUnit.soundObject.StopSound();
		}
		// A unit that ran away is hidden. A unit whose walk ended for another reason, such as
		// dying, gets the hit state.
		if (ownerUnit.isRunAway)
		{
			CFSM.SendFSMMessage(ownerFSM.ownerObject, FSM_INPUT.FSM_INPUT_ID_HIDE);
		}
		else
		{
			CFSM.SendFSMMessage(ownerFSM.ownerObject, FSM_INPUT.FSM_INPUT_ID_HIT);			
		}

	}

	public override void OnEnter()
	{
		// Playback speed scales with the respawn pattern speed. For example, a pattern speed of
		// 1.5 gives 1.2 × 1.5 = 1.8.
		modelAnimationManager.CrossFadeAuto("run",true, 1.2f*RespawnManager.instance.patternSpeed);
		// Any sound still held from an earlier walk is stopped before the reference is replaced,
		// so looping sounds don't pile up.
		if (ownerUnit.soundObject != null)
		{
			ownerUnit.soundObject.StopSound();
		}
		ownerUnit.soundObject = SoundManager.instance.PlayUISound( SoundManager.SoundType.effect, SoundManager.effectSoundName.walk.ToString(), true);
		stateStepID = STATE_STEP.STATE_STEP_UPDATE;
	}

	public override void OnUpdate()
	{
		// Dying and running away both end the walk, and OnEnd then picks the next input from
		// isRunAway.
		if (!ownerUnit.isDie && !ownerUnit.isRunAway)
		{
			ownerUnit.Move();
		}
		else
		{
			SetStateStep( STATE_STEP.STATE_STEP_END );
		}
	}

	public override void SetStateID()
	{
		stateID = FSM_STATE.FSM_STATE_ID_MOVE;
	}

	public override bool Transition(CFSMMsg FSMMsg, out FSM_STATE nNextStateID)
	{
		// This value is left in the out parameter when Transition returns false.
		nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;

		FSM_INPUT fsmInputID = FSMMsg.m_nInputID;
		switch (fsmInputID) {
			case FSM_INPUT.FSM_INPUT_ID_IDLE:
				nNextStateID = FSM_STATE.FSM_STATE_ID_IDLE;
				return true;
			case FSM_INPUT.FSM_INPUT_ID_HIT:
				nNextStateID = FSM_STATE.FSM_STATE_ID_HIT;
				return true;
			case FSM_INPUT.FSM_INPUT_ID_HIDE:
				nNextStateID = FSM_STATE.FSM_STATE_ID_HIDE;
				return true;
			default:
				return false;
		}
	}
}
