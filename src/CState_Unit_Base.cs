/*
 * Base for unit states that reaches the owning Unit and its Spine animation manager through the
 * FSM's owner object.
 */
using UnityEngine;

public abstract class CState_Unit_Base : CState {
    private Unit m_ownerUnit;

    protected CState_Unit_Base() {
    }

    protected Unit ownerUnit {
        get {
            // The cast happens on first use and is then cached, so the owner object must be a Unit
            // by then or the cast throws.
            if (m_ownerUnit == null)
                m_ownerUnit = (Unit)ownerFSM.ownerObject;

            return m_ownerUnit;
        }
    }

    protected SpineAnimationManager modelAnimationManager {
        get { return ownerFSM.ownerObject.modelAnimationManager; }
    }
}
