using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Message-driven state machine. Messages are queued by SendFSMMessage and handled at the start of
/// the next Update, before the current state runs its step.
/// </summary>
public class CFSM
{
	private TObject m_ownerObject = null;
	private Dictionary<FSM_STATE, CState> m_states = new Dictionary<FSM_STATE, CState>();
	private CState m_currState = null;
	private List<CFSMMsg> m_msgQueue = new List<CFSMMsg>();

	//----------------------------------------------------- Properties -----------------------------------------------
	public TObject ownerObject
	{
		get
		{
			return m_ownerObject;
		}
		set
		{
			m_ownerObject = value;
		}
	}

	public FSM_STATE currStateID
	{
		get
		{
			return m_currState.stateID;
		}
	}

	//----------------------------------------------------- Methods ---------------------------------------------------
	/// <summary>
	/// Fills a new message and hands it to the object, which queues it on its FSM.
	/// </summary>
	public static void SendFSMMessage(TObject obj, FSM_INPUT input, float stateTotalTime = 0, object param = null)
	{
		if (obj == null)
		{
			return;
		}

		CFSMMsg msg = new CFSMMsg();
		msg.Init();
		msg.m_nInputID = input;
		msg.m_stateTotalTime = stateTotalTime;
		msg.m_param = param;

		obj.PushFSMMsg(msg);
	}

	/// <summary>
	/// ownerFSM is set first, because the stateStepID setter reads it.
	/// </summary>
	protected void AddState(CState state)
	{
		state.ownerFSM = this;
		m_states[state.stateID] = state;
	}

	protected void SetState(FSM_STATE stateID)
	{
		m_currState = m_states[stateID];
		m_currState.SetStateStep(STATE_STEP.STATE_STEP_ENTER);
	}

	public void AddFSMMsg(CFSMMsg msg)
	{
		m_msgQueue.Add(msg);
	}

	public void Update()
	{
		// Only the messages queued before this Update are handled; one sent while the state runs
		// below waits for the next Update.
		if (m_msgQueue.Count > 0)
		{
			CFSMMsg[] msgs = m_msgQueue.ToArray();
			m_msgQueue.Clear();

			for (int i = 0; i < msgs.Length; ++i)
			{
				FSM_STATE nextStateID;
				if (m_currState.Transition(msgs[i], out nextStateID))
				{
					if (m_ownerObject != null)
					{
						m_ownerObject.currFSMMsg = msgs[i];
					}
					SetState(nextStateID);
				}
			}
		}

		m_currState.Update();
	}

	/// <summary>
	/// Drops the queued messages and goes back to HIDE at its ENTER step.
	/// </summary>
	public void Reset()
	{
		m_msgQueue.Clear();
		SetState(FSM_STATE.FSM_STATE_ID_HIDE);
	}
}
