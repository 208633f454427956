/*
 * Keeps reusable TObject instances in two nested maps, keyed first by object type and then by
 * member id. One map holds hidden objects that are ready for reuse, and the other holds objects in
 * use. Init empties both maps and pre-builds a batch of Unit objects. Later requests take the
 * first hidden object of the matching bucket, or build one when that bucket is empty. ActiveObject
 * and DeactiveObject move an object between the maps and show or hide it, so showing through
 * ShowObject or ActiveObject and returning through DeactiveObject keeps each object listed in one
 * place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using ObjectPoolDic = System.Collections.Generic.Dictionary<ObjectType, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<TObject>>>;

public class ObjectPools : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so Instance is null before this component wakes
	/// and after it is destroyed.
	/// </summary>
	private static ObjectPools	s_instance = null;
	/// <summary>
	/// Hidden objects ready for reuse. The inner key is the data id, or 0 when no data is given.
	/// </summary>
	private ObjectPoolDic		m_objectPools = new ObjectPoolDic();
	/// <summary>
	/// Entries are appended without a duplicate check, so activating the same object twice lists it
	/// twice here.
	/// </summary>
	private ObjectPoolDic		m_activeObjects = new ObjectPoolDic();	//Active Objects

	//----------------------------------------------------- Properties -----------------------------------------------
	public static ObjectPools Instance
    {
		get
		{
			return s_instance;
		}
	}

	public ObjectPoolDic objectPools
	{
		get
		{
			return m_objectPools;
		}
	}

	public ObjectPoolDic activeObjects
	{
		get
		{
			return m_activeObjects;
		}
	}

	//----------------------------------------------------- Events ---------------------------------------------------
	private void Awake()
    {
		s_instance = this;
	}

	private void OnDestroy()
    {
        s_instance = null;
    }

	/// <summary>
	/// Drops only the bookkeeping. The pooled GameObjects stay parented under this transform and
	/// are not destroyed.
	/// </summary>
	public void Claer()
	{
		m_objectPools.Clear();
		m_activeObjects.Clear();
	}

	//----------------------------------------------------- Methods ---------------------------------------------------
	public IEnumerator Init()
	{
		Claer();

		// Fills the Unit bucket for member id 0 up to 24 hidden objects. Because Claer has just
		// emptied the maps, all 24 are built here.
		_CreateObject(ObjectType.Unit, null, 24);

		yield return null;
	}

	/// <summary>
	/// 创建物体
	/// </summary>
	private TObject _CreateObject(ObjectType objectType, TObjectData objectData = null, int createCnt = 1)
    {
		TObject tObject = null;
		int memberID = objectData != null ? objectData.id : 0;
		if(m_objectPools.ContainsKey(objectType) && m_objectPools[objectType].ContainsKey(memberID))
        {
			// createCnt is a target total, not an extra count. With 24 requested and 10 already
			// pooled, only 14 are built. If the bucket already holds enough, the loop does not run
			// and null is returned.
			createCnt -= m_objectPools[objectType][memberID].Count;
        }

		for (int i = 0; i < createCnt; ++i)
        {
            // A null result, as for any type without a prefab case, is skipped, so fewer objects
            // than asked for may be built.
            tObject = TObject.CreateObject(objectType, memberID);
			if (tObject != null)
            {
                if (!m_objectPools.ContainsKey(objectType))
                {
                    m_objectPools.Add(objectType, new Dictionary<int, List<TObject>>());
                }

                if (!m_objectPools[objectType].ContainsKey(memberID))
                {
                    m_objectPools[objectType].Add(memberID, new List<TObject>());
                }

                // Parents the new object under the pool, then _AddPool hides it and files it in
                // its bucket.
                tObject.transform.parent = transform;
                _AddPool(objectType, memberID, tObject);
			}
		}

		// Only the last object built is returned, which is the one GetDeactiveTObject hands back
		// when it asks for a single object.
		return tObject;
    }

	private void _AddPool(ObjectType objectType, int subType, TObject tObject)
	{		
		if (tObject != null)
		{
			// Hiding happens before filing, so every pooled object is parked off-screen and
			// disabled.
			tObject.HideObject();
            
            if (!m_objectPools.ContainsKey(objectType))
            {
                m_objectPools.Add(objectType, new Dictionary<int, List<TObject>>());
            }

            if (!m_objectPools[objectType].ContainsKey(subType))
			{
				m_objectPools[objectType].Add(subType, new List<TObject>());
			}

            // Stops the same object from being listed twice when it is given back more than once.
            if (!m_objectPools[objectType][subType].Contains(tObject))
			{
				m_objectPools[objectType][subType].Add(tObject);
			}
		}
	}
	#region GetObject

	/// <summary>
	/// 获取显示物体
	/// </summary>
	public TObject ShowObject(ObjectType objectType, TObjectData objectData = null)
	{
		// Takes a hidden object, or builds one, and then moves it into the active map and shows
		// it.
		TObject tObject = GetDeactiveTObject(objectType, objectData);
		ActiveObject(tObject);
		return tObject;
	}

    /// <summary>
    /// 获取隐藏的物体
    /// </summary>
    public TObject GetDeactiveTObject(ObjectType objectType, TObjectData objectData)
	{
		int memberID = objectData != null ? objectData.id : 0;
        if (!m_objectPools.ContainsKey(objectType))
        {
            m_objectPools.Add(objectType, new Dictionary<int, List<TObject>>());
        }

        if (!m_objectPools[objectType].ContainsKey(memberID))
        {
            m_objectPools[objectType].Add(memberID, new List<TObject>());
        }
        List<TObject> listObject = m_objectPools[objectType][memberID];
        if (listObject.Count > 0)
		{
			// Returns the head without removing it. The object leaves the pool only in
			// ActiveObject, so two calls without activating in between hand back the same object.
			return listObject[0];
		}

		// Reached only on an empty bucket and with a count of 1, so exactly one object is built.
		// It is returned while still sitting in the pool.
		return _CreateObject(objectType, objectData);
	}
    #endregion

    #region Active and Deactive
    /// <summary>
    /// 活动物体
    /// </summary>
    public void ActiveObject(TObject tObject)
	{
        // Buckets come from the object's own objType and subType, which CreateObject stamped with
        // the type and member id used at creation.
        ObjectType tObjectType = tObject.objType;
        int memberID = tObject.subType;
        
        if(!m_activeObjects.ContainsKey(tObjectType))
        {
            m_activeObjects.Add(tObjectType, new Dictionary<int, List<TObject>>());
        }

        if (!m_activeObjects[tObjectType].ContainsKey(memberID))
        {
            m_activeObjects[tObjectType].Add(memberID, new List<TObject>());
        }

        m_activeObjects[tObjectType][memberID].Add(tObject);

        if (m_objectPools.ContainsKey(tObjectType) && m_objectPools[tObjectType].ContainsKey(memberID))
		{
			// Removing the object from the hidden list is what stops GetDeactiveTObject from
			// handing it out again.
			m_objectPools[tObjectType][memberID].Remove(tObject);
		}

        tObject.ShowObject();
	}

    /// <summary>
    /// 隐藏物体
    /// </summary>
    public void DeactiveObject(TObject tObject)
	{
		ObjectType tObjectType = tObject.objType;
        int memberID = tObject.subType;
		if(m_activeObjects.ContainsKey(tObjectType) && m_activeObjects[tObjectType].ContainsKey(memberID))
		{
            m_activeObjects[tObjectType][memberID].Remove(tObject);
        }

		// Hides and files the object even if it was not listed as active.
		_AddPool(tObjectType, memberID, tObject);
    }

    /// <summary>
    /// 重置ObjectManager 把当前还显示的物体放到对象池中
    /// </summary>
    public void ResetObjectManager()
    {
		// Active objects are copied first because DeactiveObject removes each one from the very
		// lists being walked, and changing a List during foreach throws.
		List<TObject> listDeactive = new List<TObject>();
		foreach (Dictionary<int, List<TObject>> activeObject in m_activeObjects.Values)
		{
			foreach (List<TObject> listObject in activeObject.Values)
			{
				foreach(TObject obj in listObject)
				{
					listDeactive.Add(obj);
				}
			}
		}
		foreach(TObject tObject in listDeactive)
		{
			DeactiveObject(tObject);
		}
		// Also drops the now-empty inner maps, so active buckets start fresh.
		m_activeObjects.Clear();
	}
	#endregion
}
