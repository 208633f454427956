/*
 * Holds an FSM input id, total state time and parameter; Init resets them to idle defaults.
 */
using UnityEngine;

public class CFSMMsg
{
  public FSM_INPUT m_nInputID;
  public float m_stateTotalTime;
  public object m_param;

  public void Init()
  {
    m_nInputID = FSM_INPUT.FSM_INPUT_ID_IDLE;
    m_stateTotalTime = 0.0f;
    m_param = null;
  }
}
