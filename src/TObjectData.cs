using UnityEngine;

/// <summary>
/// 设定OBJ
/// </summary>
public class TObjectData
{
    // Member id; ObjectPools keys its buckets by it, and 0 stands for no data.
    public int id;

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
