// Stand-ins for Unity's Time, Application (scene loading by a host-registered build list), Debug,
// Screen, SystemInfo, LayerMask, AndroidJNI and PlayerPrefs (kept in a file), and EngineHost, the
// door through which the host program drives the engine. Written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float frameDuration = 1f / 60f;
		static float accumulator;
		static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = frameDuration;
		public static int frameCount { get; private set; }
		internal static bool inEndOfFrame;

		public static float timeScale
		{
			get { return scale; }
			set { scale = Mathf.Max(0f, value); }
		}

		/// <summary>
		/// Each frame advances by the fixed frameDuration whatever real time has passed, so
		/// realtimeSinceStartup counts frames rather than the clock, unlike Unity, which measures
		/// the real time between frames.
		/// </summary>
		internal static void Advance()
		{
			frameCount++;
			realtimeSinceStartup += frameDuration;
			deltaTime = frameDuration * scale;
			time += deltaTime;
			accumulator += deltaTime;
		}

		internal static bool ConsumeFixedStep()
		{
			if (accumulator < fixedDeltaTime - 1e-6f)
				return false;
			accumulator -= fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			accumulator = 0f;
			scale = 1f;
		}
	}

	internal static class Scenes
	{
		internal static readonly List<string> buildList = new List<string>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<(AsyncOperation op, int index, bool additive)> pending = new List<(AsyncOperation, int, bool)>();
		internal static string loadedName = string.Empty;

		internal static AsyncOperation Request(int index, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			if (index < 0 || index >= buildList.Count)
			{
				Debug.LogError("Level " + index + " is not in the build list");
				return op;
			}
			pending.Add((op, index, additive));
			return op;
		}

		internal static void Load(int index, bool additive)
		{
			string name = buildList[index];
			if (!additive)
			{
				Engine.UnloadScene();
				loadedName = name;
			}
			EngineHost.Output("[scene] " + (additive ? "added " : "loaded ") + name);
			Engine.BuildThenWake(builders[name]);
		}

		internal static void ProcessLoads()
		{
			var due = pending.ToArray();
			pending.Clear();
			foreach (var p in due)
			{
				Load(p.index, p.additive);
				p.op.isDone = true;
			}
		}

		internal static void Reset()
		{
			pending.Clear();
			loadedName = string.Empty;
		}
	}

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string loadedLevelName { get { return Scenes.loadedName; } }

		/// <summary>The game's data folder; the host points it at its data directory.</summary>
		public static string dataPath
		{
			get { return Path.Combine(EngineHost.DataDirectory, "Data"); }
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Scenes.Request(Scenes.buildList.IndexOf(name), false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(int index)
		{
			return Scenes.Request(index, true);
		}

		/// <summary>Every level is on the device, so it is always fully streamed.</summary>
		public static float GetStreamProgressForLevel(int levelIndex)
		{
			return levelIndex >= 0 && levelIndex < Scenes.buildList.Count ? 1f : 0f;
		}

		public static void Quit()
		{
			EngineHost.Output("[app] quit");
			Engine.Quit();
			EngineHost.quitRequested = true;
		}

		/// <summary>Writes a blank PNG the size of the screen (there is no renderer).</summary>
		public static void CaptureScreenshot(string filename)
		{
			// The file is written at once, during the call, unlike Unity, which saves the shot
			// only after the frame has been rendered.
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(EngineHost.DataDirectory, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
			EngineHost.Output("[screenshot] " + path);
		}

	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.Output("[log] " + message);
		}

		public static void LogWarning(object message)
		{
			EngineHost.Output("[warning] " + message);
		}

		public static void LogError(object message)
		{
			EngineHost.Output("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			EngineHost.Output("[exception] " + exception);
			EngineHost.exceptions.Add(exception);
		}

		/// <summary>
		/// Draws nothing, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}

	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 in this stub, unlike Unity, which reports the device's real
		/// resolution.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string in this stub, unlike Unity, which describes the system it is running on.
		/// </summary>
		public static string operatingSystem { get { return "Android OS 4.0.4 API-15 (IMM76D/stand-in)"; } }
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Attaches nothing and reports success, unlike Unity, which attaches the calling thread to
		/// the Java VM.
		/// </summary>
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}

	public struct LayerMask
	{
		/// <summary>
		/// A fixed table of layer names, unlike Unity, which reads the layers set up in the
		/// project.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "NGUI2D", "GlobalNGUI2D", "RaycastSelectable", "Obstacle" };

		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(names, layerName);
			return string.IsNullOrEmpty(layerName) ? -1 : i;
		}
	}

	/// <summary>Kept in a text file (one "type, key, value" line each) so it outlives the program.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, (char type, string value)> store;
		static string loadedFrom;

		static Dictionary<string, (char type, string value)> Store
		{
			get
			{
				if (store == null || loadedFrom != EngineHost.PlayerPrefsPath)
				{
					store = new Dictionary<string, (char, string)>();
					loadedFrom = EngineHost.PlayerPrefsPath;
					if (File.Exists(loadedFrom))
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
								store[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
						}
				}
				return store;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n);
				}
				else
					b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Set(string key, char type, string value)
		{
			Store[key] = (type, value);
			// Every set rewrites the whole file at once, unlike Unity, which keeps changes in
			// memory until Save is called or the application quits.
			Save();
		}

		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(EngineHost.PlayerPrefsPath));
			Directory.CreateDirectory(dir);
			StringBuilder b = new StringBuilder();
			foreach (var kv in Store)
				b.Append(kv.Value.type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
			File.WriteAllText(EngineHost.PlayerPrefsPath, b.ToString());
		}

		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value ?? string.Empty); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			(char type, string value) v;
			return Store.TryGetValue(key, out v) && v.type == 'i' ? int.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			(char type, string value) v;
			return Store.TryGetValue(key, out v) && v.type == 'f' ? float.Parse(v.value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			(char type, string value) v;
			return Store.TryGetValue(key, out v) && v.type == 's' ? v.value : defaultValue;
		}

		internal static void Forget()
		{
			store = null;
		}
	}

	/// <summary>
	/// The host program's controls over the engine stand-in: the build list, frames, templates
	/// (prefabs that never wake), the data folder and what the engine prints.
	/// </summary>
	public static class EngineHost
	{
		public static string DataDirectory = Path.Combine(Directory.GetCurrentDirectory(), "savedata");
		public static string PlayerPrefsPath = Path.Combine(DataDirectory, "playerprefs.txt");
		public static bool quitRequested;
		public static TextWriter Writer = Console.Out;
		public static readonly List<string> transcript = new List<string>();
		public static readonly List<Exception> exceptions = new List<Exception>();

		public static void Output(string line)
		{
			transcript.Add(line);
			if (Writer != null)
				Writer.WriteLine(line);
		}

		public static void RegisterScene(string name, Action build)
		{
			Scenes.buildList.Add(name);
			Scenes.builders[name] = build;
		}

		public static void ClearScenes()
		{
			Scenes.buildList.Clear();
			Scenes.builders.Clear();
		}

		/// <summary>Loads a scene at once, as the player does for the first scene.</summary>
		public static void LoadScene(string name)
		{
			Scenes.Load(Scenes.buildList.IndexOf(name), false);
		}

		/// <summary>Makes a prefab: a template object that never wakes and is only cloned.</summary>
		public static GameObject CreateTemplate(string name)
		{
			GameObject go = new GameObject(name);
			go.isTemplate = true;
			Engine.objects.Remove(go);
			return go;
		}

		/// <summary>Marks an object (and its children) as a template that never wakes.</summary>
		public static void MakeTemplate(GameObject go)
		{
			go.isTemplate = true;
			foreach (Transform t in go.transform.children)
				MakeTemplate(t.gameObject);
			Engine.objects.Remove(go);
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !quitRequested; i++)
				Engine.Frame();
		}

		/// <summary>Every live object, for the host's screen listing and lookups.</summary>
		public static IEnumerable<GameObject> Objects()
		{
			return Engine.LiveObjects();
		}

		/// <summary>Forgets every object, time, input and pending load, as a fresh program start.</summary>
		public static void Reset()
		{
			Engine.Reset();
			PlayerPrefs.Forget();
			quitRequested = false;
			transcript.Clear();
			exceptions.Clear();
		}
	}
}
