/*
 * Tracks one touch, or a mouse standing in for it, across frames. Set and DebugSet copy the
 * current phase and position each frame, record start position and time on Began, and afterwards
 * update a per-frame delta. The visited flag marks that a Began was seen; until then later phases
 * only refresh the end position and time. Reset clears everything for the next touch, and the
 * Nullable base lets an instance be tested as a bool.
 */
using UnityEngine;

[System.Serializable]
public class CustomTouchInfo : Nullable
{
  public int            fingerId;       // 터치 id
  public TouchPhase     phase;          // 터치의 현재 상태
  public Vector2        startPos;       // 터치 시작 위치
  public Vector2        endPos;         // 터치 끝나는 위치
  public Vector2        deltaPos;       // 이전 위치와의 차이
  public Vector2        prevPos;        // 이전 위치
  public float          startTime;      // 터치 시작 시간
  public float          endTime;        // 터치 끝나는 시간
  public bool           visited;        // update의 포인터를 얻었는지 여부
  public GameObject     pickObject;     // 터치중일 때 선택된 UI 오브젝트

  public CustomTouchInfo()
  {
    fingerId = -1;
    phase = TouchPhase.Canceled;
    startPos = new Vector2();
    endPos = new Vector2();
    deltaPos = new Vector2();
    prevPos = new Vector2();
    startTime = 0f;
    endTime = 0f;
    visited = false;
    pickObject = null;
  }

  /// <summary>
  /// visited stays false here, so a later non-Began Set leaves deltaPos at zero.
  /// </summary>
  public CustomTouchInfo(Vector2 position)
  {
    fingerId = 0;
    phase = TouchPhase.Began;
    startPos = position;
    endPos = position;
    deltaPos = new Vector2();
    prevPos = new Vector2();
    startTime = 0f;
    endTime = 0f;
    visited = false;
  }
  public CustomTouchInfo(Touch touch)
  {
    Set(touch);
  }

  public void Set(Touch touch)
  {
    phase = touch.phase;
    if (phase == TouchPhase.Began)
    {
      startPos = touch.position;
      prevPos = touch.position;

      startTime = Time.time;

      deltaPos.Set(0f, 0f);
      visited = true;
    }
    else if (visited)
    {
      // Delta is previous minus current, so it points against the finger: endPos (100,50) and a
      // touch at (110,50) give (-10,0).
      deltaPos = endPos - touch.position;
      prevPos = endPos;
    }

    endPos = touch.position;
    endTime = Time.time;
    fingerId = touch.fingerId;
  }

  // 에디터 디버그
  public void DebugSet(TouchPhase touchPhase, Vector2 mousePosition)
  {
    phase = touchPhase;

    if (phase == TouchPhase.Began)
    {
      startPos = mousePosition;
      startTime = Time.time;

      deltaPos.Set(0f, 0f);

      visited = true;
    }
    else if (visited)
    {
      deltaPos = endPos - mousePosition;
    }

    endPos = mousePosition;
    endTime = Time.time;

    fingerId = 99999;
  }

  public void Reset()
  {
    fingerId = -1;
    phase = TouchPhase.Ended;

    startPos.Set(0f, 0f);
    endPos.Set(0f, 0f);

    deltaPos.Set(0f, 0f);

    startTime = 0f;
    endTime = 0f;

    pickObject = null;

    visited = false;
  }

  /// <summary>
  /// False after Ended or Canceled, which includes the state left by Reset and by the parameterless
  /// constructor.
  /// </summary>
  public bool Active
  {
    get
    {
      return (phase == TouchPhase.Began) || (phase == TouchPhase.Moved) || (phase == TouchPhase.Stationary) ;
    }
  }
}
