// Stand-in for the Unity engine's player loop, for the start (example/) and no one else: Awake and Start,
// frames of 1/60 s (Update, due Invokes and coroutines, LateUpdate), a tap on a named object,
// OnApplicationPause and the screen listing of `show` (shared/DESIGN.md); not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		internal const BindingFlags AnyAccess = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(float time, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		static int frames;

		// 名前で探したメソッドを、シーンの全ての MonoBehaviour で呼ぶ
		static void Call(string method, params object[] args)
		{
			foreach (MonoBehaviour b in GameObject.scene.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray())
			{
				if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.GetType().GetMethod(method, AnyAccess)?.Invoke(b, args);
			}
		}

		public static void Start()
		{
			// Awake and Start run once, only for objects already in the scene. Unity also calls
			// them for objects created later.
			Call("Awake");
			Call("Start");
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Call("Update");
			foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				invokes.Remove(due);
				if (!due.target.destroyed) due.target.GetType().GetMethod(due.method, AnyAccess).Invoke(due.target, null);
			}
			// Coroutines keep stepping after their MonoBehaviour is destroyed or deactivated,
			// unlike Unity, which stops them.
			foreach (Coroutine c in coroutines.ToArray()) Step(c);
			coroutines.RemoveAll(c => c.done);
			Call("LateUpdate");
			if (++frames == 1) RemoteSettings.Update();
		}

		// 指が触れるフレームと、離れるフレーム
		public static void Tap(string name)
		{
			Input.touchedName = name;
			Input.touch = new Touch { phase = TouchPhase.Began };
			Input.touchCount = 1;
			Frame();
			Input.touch.phase = TouchPhase.Ended;
			Frame();
			Input.touchCount = 0;
		}

		public static void Pause(bool pause) { Call("OnApplicationPause", pause); }

		internal static Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			if (c.routine.Current is Coroutine inner && !inner.done) return;
			c.done = !c.routine.MoveNext();
		}

		internal static void Invoke(MonoBehaviour target, string method, float time) { invokes.Add((Time.time + time, target, method)); }

		// 生成されたプレハブとステージの、自分のフラグがアクティブなオブジェクトを一行ずつ
		public static string Show()
		{
			StringBuilder screen = new StringBuilder();
			foreach (GameObject root in GameObject.scene.Where(go => go.clone && go.transform.parent == null).ToArray()) List(root.transform, screen);
			AudioSource bgm = GameObject.Find("AudioBGM")?.GetComponent<AudioSource>();
			screen.AppendLine(bgm != null && bgm.playing && bgm.clip != null
				? "bgm=" + bgm.clip.name + " volume=" + bgm.volume.ToString(CultureInfo.InvariantCulture) : "bgm=none");
			return screen.ToString();
		}

		static void List(Transform t, StringBuilder screen)
		{
			GameObject go = t.gameObject;
			if (go.activeSelf)
			{
				screen.Append(t.path);
				foreach (Component c in go.components)
				{
					string text = (c as TextMesh)?.text ?? (c as UI.Text)?.text;
					if (text != null) screen.Append(" text=\"" + text.Replace("\n", "\\n") + "\"");
					if (c is SpriteRenderer r && r.enabled && r.sprite != null) screen.Append(" sprite=" + r.sprite.name);
					if (c is Animation a && a.played != null) screen.Append(" anim=" + a.played);
					if (c is Camera cam && cam.enabled) screen.Append(" camera");
				}
				screen.AppendLine();
			}
			foreach (Transform child in t.children) List(child, screen);
		}
	}
}
