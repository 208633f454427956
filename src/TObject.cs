/*
 * Base behaviour for the objects that ObjectPools builds, shows and hides. CreateObject
 * instantiates a prefab by type, takes its Unit component, and stamps the type and member id that
 * the pool later uses to file the object. Showing and hiding toggle isActive together with the
 * component's enabled flag, and hiding also parks the object at (9999, 9999, 0). While the object
 * is active and not paused, each frame copies the state machine's current state into currentState
 * and then steps the state machine.
 */
using UnityEngine;

public class TObject : MonoBehaviour
{
    #region Variable Definition
    //Base properity
    private bool m_inited                       = false;
    protected bool m_isActive                   = false;
    protected bool m_isPause                    = false;
    protected ObjectType m_objType;
    /// <summary>
    /// Member id set by CreateObject. ObjectPools reads it through subType to find this object's
    /// bucket.
    /// </summary>
    protected int m_subType                     = 0;

    //Constant properity
    protected CircleCollider2D m_cachedCircleCollider2D = null;    
    protected Transform m_cachedTransform = null;
    /// <summary>
    /// _Update reads this directly without a null check, so it must be set before the object is
    /// both active and unpaused.
    /// </summary>
    protected CFSM m_fsm = null;

    //Data
    protected TObjectData m_objectData          = null;
    #endregion

    #region Properities

    /// <summary>
    /// Starts as the hide state in _Init and afterwards mirrors m_fsm.currStateID on each running
    /// frame.
    /// </summary>
    public FSM_STATE currentState;
    public STATE_STEP currentStateStep;
    private float m_timeScale = 1.0f;
    protected CFSMMsg m_currFSMMsg = new CFSMMsg();

    //Sate
    public bool isActive
    {
        get
        {
            return m_isActive;
        }
    }

    public bool isPause
    {
        get
        {
            return m_isPause;
        }
    }

    public float timeScale
    {
        get
        {
            return m_timeScale;
        }
    }

    /// <summary>
    /// Returns the same stored value as timeScale.
    /// </summary>
    public float currentTimeScale
    {
        get
        {
            return m_timeScale;
        }
    }

    public virtual void SetTimeScale(float time)
    {
        m_timeScale = time;
    }

    //Constant data
    public ObjectType objType
    {
        get
        {
            return m_objType;
        }
    }

    public int subType
    {
        get
        {
            return m_subType;
        }
    }

    public Transform modelTransform
    {
        get; protected set;
    }

    public SkeletonAnimation modelSkeleton
    {
        get; protected set;
    }

    public SpineAnimationManager modelAnimationManager
    {
        get; protected set;
    }

    public CircleCollider2D cachedCircleCollider2D
    {
        get
        {
            // Looks up the collider on modelTransform once, adds one if none exists, and caches
            // it. While modelTransform is null, this returns null and tries again on the next
            // read.
            if (m_cachedCircleCollider2D == null && modelTransform != null)
            {
                m_cachedCircleCollider2D = modelTransform.GetComponent<CircleCollider2D>();
                if (m_cachedCircleCollider2D == null)
                {
                    m_cachedCircleCollider2D = modelTransform.gameObject.AddComponent<CircleCollider2D>();
                }
            }
            return m_cachedCircleCollider2D;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if(m_cachedTransform == null)
            {
                m_cachedTransform = transform;
            }
            return m_cachedTransform;
        }
    }

    public CFSM fsm
    {
        get
        {
            return m_fsm;
        }
    }

    public CFSMMsg currFSMMsg
    {
        get
        {
            return m_currFSMMsg;
        }

        set
        {
            m_currFSMMsg = value;
        }
    }

    public TObjectData objectData
    {
        get
        {
            return m_objectData;
        }
    }
    #endregion


    #region Constant methods
    public static TObject CreateObject(ObjectType objectType, int subType)
    {
        TObject tObject = null;
        switch (objectType)
        {
            case ObjectType.Unit:
                // For Unit, the path formats to "Unit/Unit". Types other than Unit fall through
                // the switch and return null, which _CreateObject skips.
                GameObject go = Instantiate(ResourcesManager.LoadAsset<GameObject>(string.Format("Unit/{0}", objectType.ToString())));
                tObject = go.GetComponent<Unit>();
                break;
        }
        if (tObject != null)
        {
            tObject.m_objType = objectType;
            tObject.m_subType = subType;
        }
        return tObject;
    }
    #endregion

    #region Events
    private void Awake()
    {
        _Init();
    }
    #endregion

    #region API Methods

    public virtual void SetActive(bool active)
    {
        m_isActive = active;
        // Disabling the component stops Unity from calling Update, so a hidden or inactive object
        // does no per-frame work.
        enabled = active;
    }

    public virtual void SetPause(bool pause)
    {
        if(m_isPause != pause)
        {
            m_isPause = pause;
        }
    }

    public virtual void ShowObject()
    {
        SetActive(true);
    }

    public virtual void ShowObject(Vector3 position)
    {
        cachedTransform.position = position;
        SetActive(true);
    }

    public virtual void HideObject()
    {
        // Parks the object far from the play area rather than deactivating its GameObject.
        cachedTransform.position = new Vector3(9999, 9999, 0);
        SetActive(false);
    }

    protected virtual void _Init()
    {
        // The guard means the hide state is set only on the first call.
        if(!m_inited)
        {
            m_inited = true;
            currentState = FSM_STATE.FSM_STATE_ID_HIDE;
        }
    }

    public virtual void ResetData()
    {

    }

    /// <summary>
    /// 此函数最好在可以设置物体数值，如生命值等之前调用
    /// </summary>
    public virtual void SetObjectData(TObjectData objectData)
    {
        m_objectData = objectData;
    }

    public virtual void PushFSMMsg(CFSMMsg msg)
    {
        if(fsm != null)
        {
           fsm.AddFSMMsg(msg);
        }
    }

    public void Release()
    {
        m_objectData = null;
        // After Release, currFSMMsg stays null until a new message is assigned.
        m_currFSMMsg = null;
    }
    #endregion

    //----------------------------------------------------- Update ---------------------------------------------------
    public virtual void Update()
    {
        _Update();
    }

    protected virtual bool _Update()
    {
        // Returns false when the frame is skipped, so an override that calls this can tell whether
        // the state machine ran.
        if (!m_isActive || m_isPause)
        {
            return false;
        }
       
        //fsm
        currentState = m_fsm.currStateID;
        m_fsm.Update();
        
        return true;
    }
}
