// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): components on game objects, activation, and Instantiate's cloning.
// Awake, Start, Update, LateUpdate and coroutines are run by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Clones a game object (or a component's game object) with its children and components.
		/// Each component is a new instance; its public and [SerializeField] fields are copied, and
		/// references to objects inside the original point at their clones. Then Awake runs.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map)
			{
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
			}
			Engine.WakeTree(clone);
			return component != null ? (Object)map[component] : clone;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static void DontDestroyOnLoad(Object target)
		{
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject clone = new GameObject(source.name);
			clone.m_activeSelf = source.m_activeSelf;
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.m_parent = parent;
			if (parent != null)
				parent.m_children.Add(clone.transform);
			foreach (Component component in source.m_components)
			{
				if (!(component is Transform))
					map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
			}
			foreach (Transform child in source.transform.m_children)
				CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
		{
			for (; type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
					if (serialized && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(field.FieldType))
						field.SetValue(to, CloneValue(field.GetValue(from), field.FieldType, map, depth));
				}
			}
		}

		static bool IsSerializable(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			if (type.IsArray)
				return IsSerializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(type.GetGenericArguments()[0]);
			// Other [Serializable] types of the game or the stand-ins; the framework's collections and
			// delegates are not serialized by the engine.
			return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.FullName.StartsWith("System.");
		}

		static object CloneValue(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (value == null || type.IsPrimitive || type.IsEnum || value is string)
				return value;
			object mapped;
			if (value is Object)
				return map.TryGetValue(value, out mapped) ? mapped : value;
			if (type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue(CloneValue(source.GetValue(i), type.GetElementType(), map, depth), i);
				return array;
			}
			if (value is IList)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CloneValue(item, type.GetGenericArguments()[0], map, depth));
				return list;
			}
			if (type.IsValueType || depth > 7)
				return value;
			object copy = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, copy, value.GetType(), map, depth + 1);
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_transform = (Transform)Attach(new Transform());
			Engine.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }

		public bool activeSelf { get { return m_activeSelf; } }

		/// <summary>
		/// False for a prefab (an asset) and everything under it.
		/// </summary>
		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf)
					return false;
				Transform parent = m_transform.m_parent;
				return parent != null ? parent.gameObject.activeInHierarchy : !m_isAsset;
			}
		}

		/// <summary>
		/// Activating wakes the components that never had Awake; deactivating stops the coroutines of
		/// every behaviour that is no longer active.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			if (value)
				Engine.WakeTree(this);
			else
				Engine.StopInactiveCoroutines();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = Attach((Component)Activator.CreateInstance(type, true));
			Engine.WakeTree(this);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_components)
			{
				if (component is T)
					return (T)(object)component;
			}
			return default(T);
		}

		/// <summary>
		/// The first active game object with that name, or null.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.s_objects)
			{
				if (go.name == name && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		internal Component Attach(Component component)
		{
			component.m_gameObject = this;
			m_components.Add(component);
			if (component is MonoBehaviour)
				Engine.s_pending.Add((MonoBehaviour)component);
			return component;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;
		internal bool m_started;

		/// <summary>
		/// Runs the routine at once up to its first yield; Engine resumes it on later frames.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// Position only (no rotation or scale): the world position is the parent's plus the local one.
	/// </summary>
	public sealed class Transform : Component
	{
		[SerializeField]
		Vector3 m_localPosition;
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.position + m_localPosition : m_localPosition; }
			set { m_localPosition = m_parent != null ? value - m_parent.position : value; }
		}

		/// <summary>
		/// Setting the parent keeps the world position.
		/// </summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = world;
				if (value != null && gameObject.activeInHierarchy)
					Engine.WakeTree(gameObject);
			}
		}

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index)
		{
			return m_children[index];
		}
	}
}
