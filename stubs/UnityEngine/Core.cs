// Stand-in for the Unity engine: time, application, log, random, maths, vectors, camera, touch input and
// ray casts, written from what the game calls (shared/DESIGN.md, "The stand-in"); not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame counts exactly 1/60 s here, unlike Unity, where deltaTime is the measured
		/// time of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float time { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture)); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * (float)random.NextDouble();
	}

	public static class Mathf
	{
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		/// <summary>
		/// This stub uses a fixed tolerance of 1e-6, while Unity's Approximately scales its
		/// tolerance with the size of the larger value.
		/// </summary>
		public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public class Collider : Component
	{
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		internal static Touch touch;
		internal static string touchedName;
		public static int touchCount { get; internal set; }
		public static bool multiTouchEnabled;
		public static Vector3 mousePosition => new Vector3(0, 0);
		public static Touch GetTouch(int index) => touch;
		/// <summary>
		/// The mouse never presses in this stub. Only touches set up by Host.Tap reach the game.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;
	}

	// 光線はタッチされた名前の、自分のフラグがアクティブなオブジェクト全てに当たる
	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			List<GameObject> named = GameObject.scene.Where(go => go.name == Input.touchedName).ToList();
			if (named.Count == 0) named.Add(new GameObject(Input.touchedName, false));
			return named.Where(go => go.activeSelf).Select(go => new RaycastHit { collider = new Collider { gameObject = go } }).ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = RaycastAll(ray, maxDistance).FirstOrDefault();
			return hit.collider != null;
		}
	}
}
