/*
 * Lets any subclass instance be used as a bool, true when non-null.
 */
using UnityEngine;

[System.Serializable]
public class Nullable
{
  public static implicit operator bool(Nullable o)
  {
    return o != null;
  }
}
