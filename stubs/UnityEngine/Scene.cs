// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
// A plain scene of objects written from what the game calls (shared/DESIGN.md, "The stand-in"); not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// 破棄されたオブジェクトは null と等しい
		static Object Live(Object o) => o is null || o.destroyed ? null : o;
		public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object b && this == b;
		public override int GetHashCode() => base.GetHashCode();

		public static Object Instantiate(Object original) => original.Clone();
		internal virtual Object Clone() => (Object)MemberwiseClone();

		public static void Destroy(Object obj)
		{
			// Destruction takes effect at once, unlike Unity, which delays it until the end of the
			// current frame.
			if (obj is not null) obj.OnDestroy();
		}
		internal virtual void OnDestroy() { destroyed = true; }
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Type> blankParts = new List<Type> { typeof(Animation), typeof(SpriteRenderer), typeof(TextMesh), typeof(UI.Text), typeof(Camera) };

		internal List<Component> components = new List<Component>();
		internal bool inScene, clone, active = true;
		public Transform transform;

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			transform = AddComponent<Transform>();
			if (inScene) scene.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) { active = value; }

		public Component GetComponent(Type type)
		{
			Component found = components.FirstOrDefault(type.IsInstanceOfType);
			// A missing Animation, SpriteRenderer, TextMesh, Text or Camera is added on request,
			// where Unity would return null.
			return found == null && blankParts.Contains(type) ? AddComponent(type) : found;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		// パスは root から、名前だけならどこでも。アクティブなものだけ
		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(go => go.activeInHierarchy && (name.Contains('/') ? go.transform.path : go.name) == name);
		}

		public void SendMessage(string methodName) { Send(methodName, new object[0]); }
		public void SendMessage(string methodName, object value) { Send(methodName, new[] { value }); }

		void Send(string methodName, object[] args)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethods(Host.AnyAccess).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
				if (m == null) continue;
				m.Invoke(c, args);
				received = true;
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		internal override Object Clone()
		{
			GameObject go = Copy(null);
			go.name = name + "(Clone)";
			go.clone = true;
			return go;
		}

		GameObject Copy(Transform parent)
		{
			GameObject go = new GameObject(name) { active = active };
			go.transform.parent = parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => c is not Transform))
			{
				Component copy = (Component)c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
			}
			foreach (Transform child in transform.children) child.gameObject.Copy(go.transform);
			return go;
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroy();
			transform.parent = null;
			scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(routine);
		public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal bool done;
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 position
		{
			// World position here only adds parent offsets. Unity also applies the parents' scale
			// and rotation.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		internal string path => parent == null ? gameObject.name : parent.path + "/" + gameObject.name;

		// 足りない子は空のプレースホルダーとして作る (プレハブ・アートは同梱されない)
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (next == null)
				{
					next = new GameObject(part, t.gameObject.inScene).transform;
					next.parent = t;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) => Find(path);
	}
}
