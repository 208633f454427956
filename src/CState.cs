/*
 * Abstract base for one state of a finite state machine. Each state holds a step value, and Update
 * sends it to OnEnter, OnUpdate, OnEnd or the optional second-phase hooks. Subclasses move
 * themselves from step to step by setting stateStepID, whose setter copies the step onto the
 * owning FSM's object. The constructor calls Init and the subclass's SetStateID, so stateID is
 * fixed before ownerFSM is assigned.
 */
using UnityEngine;

public abstract class CState
{
	private CFSM m_OwnerFSM;
	private FSM_STATE m_nStateID = FSM_STATE.FSM_STATE_ID_IDLE;
	private STATE_STEP m_nStateStepID = STATE_STEP.STATE_STEP_ENTER;
	protected float m_stateTimer;
	protected float m_stateTime;

    public CState()
	{
		Init();
		SetStateID();
	}

	public FSM_STATE stateID {
		get { return m_nStateID; }
		set { m_nStateID = value; }
    }

	public STATE_STEP stateStepID {
		get { return m_nStateStepID; }
		set {
			m_nStateStepID = value;
			// ownerFSM must be set before this setter runs, because m_OwnerFSM is read here with
			// no null check.
			if (m_OwnerFSM.ownerObject != null)
				m_OwnerFSM.ownerObject.currentStateStep = value;
		}
    }

	public CFSM ownerFSM {
		get { return m_OwnerFSM; }
		set { m_OwnerFSM = value; }
	}

	public void Init()
	{
		m_nStateStepID = STATE_STEP.STATE_STEP_ENTER;
	}
	
	public virtual void OnEnter2() { }
	public virtual void OnUpdate2() { }
	public abstract void OnEnd();
	public abstract void OnEnter();
	public abstract void OnUpdate();
	public abstract void SetStateID();
	public abstract bool Transition(CFSMMsg FSMMsg, out FSM_STATE nNextStateID);


	public void Update()
	{
		// Only one hook runs per call, so a hook that changes the step takes effect on the next
		// Update.
		switch (m_nStateStepID)
		{
			case STATE_STEP.STATE_STEP_ENTER:
				OnEnter();
				break;
			case STATE_STEP.STATE_STEP_UPDATE:
				OnUpdate();
				break;
			case STATE_STEP.STATE_STEP_END:
				OnEnd();
				break;
			case STATE_STEP.STATE_STEP_ENTER2:
				OnEnter2();
				break;
			case STATE_STEP.STATE_STEP_UPDATE2:
				OnUpdate2();
				break;
		}
	}

	// 상태를 강제로 변환한다.
	public void SetStateStep(STATE_STEP stateStep)
	{
		stateStepID = stateStep;
	}
}
