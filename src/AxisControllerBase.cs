using UnityEngine;

public class AxisControllerBase : MonoBehaviour
{
  public Camera TouchCamera;

  /// <summary>
  /// 입력 체크 함수(Update vs Late Update)
  /// </summary>
  public bool useLateUpdate = false;

  protected CustomTouchInfo touchInfo;

  public delegate void AxisMoveHandler(Vector2 axisMove);
  public delegate void SwipeHandler(Vector2 swipeDir);

  public event AxisMoveHandler OnAxisMove;
  public event SwipeHandler OnSwipe;

  /// <summary>
  /// 스와이프 체크 시간
  /// </summary>
  public float SwipeCheckTime = 0.2f;
  /// <summary>
  /// Axis 민감도
  /// </summary>
  public float AxisSensitivity = 1.0f;

  /// <summary>
  /// 최대 Axis 이동 범위
  /// </summary>
  public float MaxinumAxisDistance = 1.0f;

  /// <summary>
  /// 최소 스와이프 인식 거리
  /// </summary>
  public float MinimumSwipeDistance = 0.025f;

  /// <summary>
  /// Axis 최소 범위(Deadzone)
  /// </summary>
  public Vector2 rangeMin = new Vector2(0.2f, 0.2f);
  /// <summary>
  /// Axis 최대 범위
  /// </summary>
  public Vector2 rangeMax = new Vector2(1.0f, 1.0f);

  protected float scaleFactor = 1f;
  protected Vector2 axisDir = Vector2.zero;

  [HideInInspector]
  public string debugStr = string.Empty;

  public float AxisX { get; protected set; }
  public float AxisY { get; protected set; }

  private void Awake()
  {
    _Init();
  }

  protected virtual void _Init()
  {
    touchInfo = new CustomTouchInfo();

    axisDir = Vector2.zero;

    scaleFactor = Mathf.Min(Mathf.Min(Screen.width / 800f, Screen.height / 480f), 1.0f);
  }

  protected virtual void LateUpdate()
  {
    if (useLateUpdate)
    {
      _ComputeInput();
    }
  }

  protected virtual void Update()
  {
    _CheckInput();
    if (!useLateUpdate)
    {
      _ComputeInput();
    }
  }

#if UNITY_EDITOR
  private void _CheckInput_UnityEditor()
  {
    bool mouseButton = Input.GetMouseButton(0);
    Vector2 mousePosition = Input.mousePosition;

    if (!touchInfo.visited)
    {
      if (mouseButton)
      {
        if (_AvailableTouch(mousePosition))
        {
          touchInfo.DebugSet(TouchPhase.Began, mousePosition);
        }
      }
    }
    else
    {
      touchInfo.DebugSet((mouseButton ? TouchPhase.Moved : TouchPhase.Ended), mousePosition);
    }
  }
#endif

  private void _CheckInput()
  {
    if (!touchInfo.visited)
    {
      for (int i = 0; i < Input.touchCount; ++i)
      {
        if (Input.touches[i].phase == TouchPhase.Began && _AvailableTouch(Input.touches[i].position))
        {
          touchInfo.Set(Input.touches[i]);
          break;
        }
      }
    }
    else
    {
      for (int i = 0; i < Input.touchCount; ++i)
      {
        if (touchInfo.fingerId == Input.touches[i].fingerId)
        {
          touchInfo.Set(Input.touches[i]);
          break;
        }
      }
    }
  }

  protected virtual void _ComputeInput()
  {
    if (!touchInfo.visited)
    {
      return;
    }

    if (touchInfo.phase == TouchPhase.Ended || touchInfo.phase == TouchPhase.Canceled)
    {
      CheckSwipe();
      axisDir.Set(0f, 0f);
      AxisX = 0f;
      AxisY = 0f;
      touchInfo.Reset();
    }
    else
    {
      axisDir = Vector2.ClampMagnitude(axisDir + touchInfo.deltaPos * Time.deltaTime * AxisSensitivity * scaleFactor, MaxinumAxisDistance);
      {
        AxisX = RangeAdjust(axisDir.x / MaxinumAxisDistance, rangeMin.x, rangeMax.x);
        AxisY = RangeAdjust(axisDir.y / MaxinumAxisDistance, rangeMin.y, rangeMax.y);
      }

      CheckMove();
    }
  }


  // 터치를 받을수 있는지 테스트, overriding 하면 다른 터치 위치 기준으로 조작 가능
  protected virtual bool _AvailableTouch(Vector2 touchPosition)
  {
    return true;
  }

  protected void CheckSwipe()
  {
    if (touchInfo.endTime - touchInfo.startTime < SwipeCheckTime)
    {
      Vector2 swipeDir = AnalyzeSwipe();

      if (swipeDir != Vector2.zero)
      {
        if (OnSwipe != null)
        {
          OnSwipe(swipeDir);
        }

        debugStr = "Swipe Input Dir swipeDir : " + swipeDir;
      }
    }
  }

  protected void CheckMove()
  {
    if (OnAxisMove != null)
    {
      OnAxisMove(axisDir);
    }

    debugStr = "Move AxisValue : " + axisDir;
  }

  protected float RangeAdjust(float val, float min, float max)
  {
    float range = max - min;

    float tmp = Mathf.Abs(val);
    if (tmp < min)
    {
      return 0f;
    }
    else if (tmp > max)
    {
      return 1f * GetSign(val);
    }

    return ((tmp - min) / range * GetSign(val));
  }

  protected float GetSign(float val)
  {
    return (val < 0f) ? -1f : 1f;
  }

  protected Vector2 AnalyzeSwipe()
  {
    Vector3 prevPos = TouchCamera.ScreenToWorldPoint(new Vector3(touchInfo.startPos.x, touchInfo.startPos.y, 2));
    Vector3 curPos = TouchCamera.ScreenToWorldPoint(new Vector3(touchInfo.endPos.x, touchInfo.endPos.y, 2));

    float dist = Vector3.Distance(curPos, prevPos);
    if (dist < MinimumSwipeDistance)
    {
      return Vector2.zero;
    }

    Vector3 swipeDir = touchInfo.endPos - touchInfo.startPos;

    Vector2 result = Vector2.zero;
    float maxVal = 0f;

    float tmp = Vector3.Dot(swipeDir, Vector3.up);
    if (tmp > maxVal)
    {
      maxVal = tmp;
      result.Set(0f, 1f);
    }

    tmp = Vector3.Dot(swipeDir, Vector3.down);
    if (tmp > maxVal)
    {
      maxVal = tmp;
      result.Set(0f, -1f);
    }

    tmp = Vector3.Dot(swipeDir, Vector3.left);
    if (tmp > maxVal)
    {
      maxVal = tmp;
      result.Set(-1f, 0f);
    }

    tmp = Vector3.Dot(swipeDir, Vector3.right);
    if (tmp > maxVal)
    {
      maxVal = tmp;
      result.Set(1f, 0f);
    }

    return result;
  }
}
