using UnityEngine;


#region CEventMessage
/// <summary>
/// 메세지 타입을 가진 상속받는 다른 메세지 클래스들이 있음.
/// </summary>
public class CEventMessage
{
  /// <summary>
  /// Subclasses add payloads; this id tells receivers which kind arrived.
  /// </summary>
  public EventMessageID messageID;
}
#endregion
