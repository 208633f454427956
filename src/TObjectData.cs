using UnityEngine;

/// <summary>
/// 设定OBJ
/// </summary>
public class TObjectData
{
    public TObjectData()
    {
    }

    /// <summary>
    /// Empty hook for subclasses to reset their own values.
    /// </summary>
    public virtual void ResetData()
    {
    }

    //attack
    public void SetAttack(int attack)
    {
    }
}
