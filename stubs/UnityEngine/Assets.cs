// Stand-in for the Unity engine: animation, audio, sprites, texts, Resources, PlayerPrefs, WWW, Analytics and
// RemoteSettings, written from what the game calls (shared/DESIGN.md, "The stand-in"); not Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AnimationState
	{
		public float speed = 1, time, normalizedTime;
		public bool enabled;
	}

	// 空のクリップには長さがないので、再生中にはならない
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string played;

		public AnimationState this[string clip] => states.TryGetValue(clip, out AnimationState s) ? s : states[clip] = new AnimationState();
		public bool Play(string clip) { played = clip; return true; }
		/// <summary>
		/// Stop does nothing in this stub, unlike Unity, which stops every animation playing on the
		/// object.
		/// </summary>
		public void Stop() { }
		public bool IsPlaying(string clip) => false;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		internal bool playing;

		public void Play()
		{
			playing = true;
			Debug.Log(gameObject.name + " play " + clip?.name + " volume=" + volume.ToString(CultureInfo.InvariantCulture));
		}
		public void Stop() { playing = false; }
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Resources フォルダのファイルは TextAsset、それ以外は最後の名前の空のプレハブ
		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type type)
		{
			string name = Path.GetFileName(path);
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file != null) return new TextAsset { name = name, text = File.ReadAllText(file) };
			return new GameObject(name, false);
		}

		public static void UnloadAsset(Object asset) { }
	}

	// 作業ディレクトリのファイルに保存するので、二度目の起動は続きから
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists("PlayerPrefs.json")
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText("PlayerPrefs.json"))
			: new Dictionary<string, string>();

		static string Get(string key, char type) => Prefs.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;

		static void Set(string key, char type, string value)
		{
			Prefs[key] = type + value;
			// Every Set rewrites the whole file at once. Unity instead writes preferences to disk
			// on quit or on PlayerPrefs.Save.
			File.WriteAllText("PlayerPrefs.json", JsonSerializer.Serialize(prefs));
		}

		public static int GetInt(string key) => int.Parse(Get(key, 'i') ?? "0");
		public static float GetFloat(string key) => float.Parse(Get(key, 'f') ?? "0", CultureInfo.InvariantCulture);
		public static string GetString(string key) => Get(key, 's') ?? "";
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
	}

	public class WWW : IDisposable
	{
		static HttpClient client = new HttpClient();
		Task<string> request;

		public WWW(string url) { request = client.GetStringAsync(url); }
		public bool isDone => request.IsCompleted;
		/// <summary>
		/// Progress jumps from 0 straight to 1, unlike Unity, which reports fractions while the
		/// download runs.
		/// </summary>
		public float progress => isDone ? 1 : 0;
		public string text => request.IsCompletedSuccessfully ? request.Result : "";
		public string error => request.IsFaulted ? request.Exception.InnerException.Message : null;
		public void Dispose() { }
	}

	// 作業ディレクトリの RemoteSettings.json の値。Updated は最初のフレームの後に一度
	public static class RemoteSettings
	{
		static Dictionary<string, JsonElement> values;
		public static event Action Updated;

		internal static void Update()
		{
			values = File.Exists("RemoteSettings.json")
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText("RemoteSettings.json"))
				: new Dictionary<string, JsonElement>();
			Updated?.Invoke();
		}

		/// <summary>
		/// Before the first Update, values is null, so this throws NullReferenceException, unlike
		/// Unity, which returns the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out JsonElement v) ? v.GetInt32() : defaultValue;
		public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out JsonElement v) ? v.GetSingle() : defaultValue;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("Analytics.CustomEvent " + customEventName + " " + string.Join(",", eventData.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
