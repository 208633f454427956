using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pool of effects per EffectType, loaded from "Effect/" + type name. An effect goes back to the
/// idle list when it hides.
/// </summary>
public class EffectObjectPool : MonoBehaviour
{
	private const int DEFAULT_EFFECT_COUNT = 10;

	private static EffectObjectPool s_instance = null;
	private Dictionary<EffectType, List<EffectObject>> m_allEffects = new Dictionary<EffectType, List<EffectObject>>();
	private Dictionary<EffectType, List<EffectObject>> m_idleEffects = new Dictionary<EffectType, List<EffectObject>>();

	//----------------------------------------------------- Properties -----------------------------------------------
	public static EffectObjectPool Instance
	{
		get
		{
			return s_instance;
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

	//----------------------------------------------------- Methods ---------------------------------------------------
	/// <summary>
	/// Tops the footprints up to DEFAULT_EFFECT_COUNT, so a later Loading adds none.
	/// </summary>
	public IEnumerator Init()
	{
		int createCnt = DEFAULT_EFFECT_COUNT - _GetList(m_allEffects, EffectType.Foot).Count;
		for (int i = 0; i < createCnt; ++i)
		{
			EffectObject effect = _CreateEffect(EffectType.Foot);
			if (effect != null)
			{
				_AddIdle(EffectType.Foot, effect);
			}
		}

		yield return null;
	}

	/// <summary>
	/// Shows an idle effect, or a new one when none is idle. Returns null if the prefab fails to
	/// load.
	/// </summary>
	public EffectObject ShowObject(EffectType effectType)
	{
		List<EffectObject> idleList = _GetList(m_idleEffects, effectType);
		EffectObject effect = null;
		if (idleList.Count > 0)
		{
			effect = idleList[0];
			idleList.RemoveAt(0);
		}
		else
		{
			effect = _CreateEffect(effectType);
		}

		if (effect != null)
		{
			effect.ShowObject(() => {
				_AddIdle(effectType, effect);
			});
		}
		return effect;
	}

	private EffectObject _CreateEffect(EffectType effectType)
	{
		GameObject prefab = ResourcesManager.LoadAsset<GameObject>("Effect/" + effectType.ToString());
		if (prefab == null)
		{
			return null;
		}

		GameObject go = Instantiate(prefab);
		go.transform.parent = transform;
		// Hidden directly: ParticleEffect.HideObject does nothing while it is not shown.
		go.SetActive(false);

		EffectObject effect = go.GetComponent<EffectObject>();
		if (effect != null)
		{
			_GetList(m_allEffects, effectType).Add(effect);
		}
		return effect;
	}

	private void _AddIdle(EffectType effectType, EffectObject effect)
	{
		List<EffectObject> idleList = _GetList(m_idleEffects, effectType);
		if (!idleList.Contains(effect))
		{
			idleList.Add(effect);
		}
	}

	private List<EffectObject> _GetList(Dictionary<EffectType, List<EffectObject>> effects, EffectType effectType)
	{
		if (!effects.ContainsKey(effectType))
		{
			effects.Add(effectType, new List<EffectObject>());
		}
		return effects[effectType];
	}
}
