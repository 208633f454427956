/// <summary>
/// States of a CFSM. A unit starts and waits in HIDE while it sits in the pool.
/// </summary>
public enum FSM_STATE
{
	FSM_STATE_ID_IDLE,
	FSM_STATE_ID_MOVE,
	FSM_STATE_ID_HIT,
	FSM_STATE_ID_HIDE
}

/// <summary>
/// Inputs carried by a CFSMMsg. Each state's Transition decides which of them it accepts.
/// </summary>
public enum FSM_INPUT
{
	FSM_INPUT_ID_IDLE,
	FSM_INPUT_ID_MOVE,
	FSM_INPUT_ID_HIT,
	FSM_INPUT_ID_HIDE
}

/// <summary>
/// Step of the current state; CState.Update runs the handler of this step.
/// </summary>
public enum STATE_STEP
{
	STATE_STEP_ENTER,
	STATE_STEP_UPDATE,
	STATE_STEP_END,
	STATE_STEP_ENTER2,
	STATE_STEP_UPDATE2
}
