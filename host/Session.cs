// The start: plays the engine's part for the game. It registers the build list, builds each scene
// and prefab in code (Unity would load them from scene files), runs frames of 1/60 s and turns typed
// commands into touches, keys and NGUI events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GameHost
{
	public class Session
	{
		/// <summary>
		/// Only these names are accepted as the first scene on the command line, and the
		/// constructor registers a builder for each.
		/// </summary>
		public static readonly string[] BuildList = { "SceneMain", "SceneLevel1", "GameMenu", "StoryMode", "EndlessMode" };

		/// <summary>
		/// Press sets the position and clears the distance, each drag adds its length, and Release
		/// counts as a click only while the total stays under 10.
		/// </summary>
		Vector2 pressPosition;
		float dragDistance;

		/// <summary>A fresh start of the program: nothing of an earlier run stays but the saved data.</summary>
		public Session(string firstScene, string dataDirectory, int seed, TextWriter writer)
		{
			// Statics are restored before anything else, so no singleton or event from an earlier
			// session survives into the scenes built below.
			Statics.Restore();
			EngineHost.Reset();
			EngineHost.Writer = writer;
			EngineHost.DataDirectory = dataDirectory;
			EngineHost.PlayerPrefsPath = Path.Combine(dataDirectory, "playerprefs.txt");
			Directory.CreateDirectory(Path.Combine(dataDirectory, "screenshots"));
			UnityEngine.Random.seed = seed;
			EngineHost.ClearScenes();
			EngineHost.RegisterScene("SceneMain", FrameworkScenes.BuildSceneMain);
			EngineHost.RegisterScene("SceneLevel1", FrameworkScenes.BuildSceneLevel1);
			EngineHost.RegisterScene("GameMenu", MenuScene.Build);
			EngineHost.RegisterScene("StoryMode", ShooterScenes.BuildStoryMode);
			EngineHost.RegisterScene("EndlessMode", ShooterScenes.BuildEndlessMode);
			// The first scene is loaded and one frame run, so it has started before any command
			// arrives.
			EngineHost.LoadScene(firstScene);
			EngineHost.Frame();
		}

		public bool Quit
		{
			get { return EngineHost.quitRequested; }
		}

		public static GameObject FindActive(string name)
		{
			// Inactive objects with the same name are passed over; null means none is active.
			return EngineHost.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		/// <summary>Where an NGUI object sits on the screen, seen by the camera that draws its layer.</summary>
		static Vector2 ScreenPosition(GameObject go)
		{
			Camera cam = NGUITools.FindCameraForLayer(go.layer);
			if (cam == null)
				return new Vector2(Screen.width / 2f, Screen.height / 2f);
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			return new Vector2(p.x, p.y);
		}

		static void Wait(float seconds)
		{
			// Seconds become frames at 60 a second, rounded, at least one: 0.5 gives 30 frames and
			// 0.001 gives 1.
			EngineHost.Frames(Mathf.Max(1, Mathf.RoundToInt(seconds * 60f)));
		}

		void Press(GameObject go, Vector2 at)
		{
			pressPosition = at;
			dragDistance = 0f;
			UICamera.Press(go, at, 0);
			InputHost.FingerDown(0, at);
			EngineHost.Frame();
		}

		void Release(GameObject go)
		{
			// Releases where NGUI last saw the touch, or at the press position when it has no
			// current touch.
			Vector2 at = UICamera.currentTouch != null ? UICamera.currentTouch.pos : pressPosition;
			UICamera.Release(go, dragDistance < 10f);
			InputHost.FingerUp(0, at);
			EngineHost.Frame();
		}

		static float Number(string text)
		{
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>Runs one typed command; what it prints goes to the engine's writer and transcript.</summary>
		public void Run(string line)
		{
			// Splits on any whitespace; blank lines and lines starting with # are skipped.
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				return;
			try
			{
				Execute(w);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				EngineHost.Output("? usage: " + Usage);
			}
		}

		public const string Usage = "click NAME | press NAME [X Y] | release NAME | drag NAME DX DY | doubleclick NAME | tap X Y | down F X Y | move F X Y | up F | key NAME | wait SECONDS | show | quit";

		void Execute(string[] w)
		{
			string command = w[0].ToLowerInvariant();
			if (command == "tap")
			{
				// A tap is finger 0 down and up with a frame after each, so the game sees two
				// separate changes.
				Vector2 at = new Vector2(Number(w[1]), Number(w[2]));
				InputHost.FingerDown(0, at);
				EngineHost.Frame();
				InputHost.FingerUp(0, at);
				EngineHost.Frame();
			}
			else if (command == "down" || command == "move")
			{
				Vector2 at = new Vector2(Number(w[2]), Number(w[3]));
				if (command == "down")
					InputHost.FingerDown(int.Parse(w[1]), at);
				else
					InputHost.FingerMove(int.Parse(w[1]), at);
				EngineHost.Frame();
			}
			else if (command == "up")
			{
				int finger = int.Parse(w[1]);
				// The finger is lifted where its touch last was; if no touch has that id, the
				// mouse position is used.
				Vector2 at = Input.mousePosition;
				for (int i = 0; i < Input.touchCount; i++)
					if (Input.GetTouch(i).fingerId == finger)
						at = Input.GetTouch(i).position;
				InputHost.FingerUp(finger, at);
				EngineHost.Frame();
			}
			else if (command == "key")
			{
				InputHost.Key(w[1]);
				EngineHost.Frame();
			}
			else if (command == "wait")
				Wait(Number(w[1]));
			else if (command == "show")
				Screenshot.Show();
			else if (command == "quit")
				UnityEngine.Application.Quit();
			else if (command == "click" || command == "press" || command == "release" || command == "drag" || command == "doubleclick")
				Ui(command, w);
			else
				EngineHost.Output("? unknown command " + w[0] + "; commands: " + Usage);
		}

		void Ui(string command, string[] w)
		{
			string name = w[1];
			if (command == "click" && NativePopup.isOpen)
			{
				// While a popup is open, every word after click is joined with spaces and matched
				// against the button labels, so labels of several words work; with no match the
				// command goes on to look for an object.
				int answer = Array.IndexOf(NativePopup.buttons, string.Join(" ", w.Skip(1)));
				if (answer >= 0)
				{
					NativePopup.Answer(answer);
					EngineHost.Frame();
					return;
				}
			}
			GameObject go = FindActive(name);
			if (go == null)
			{
				EngineHost.Output("? no active object named " + name);
				return;
			}
			// NGUI only reaches objects whose collider is on.
			Collider hit = go.GetComponent<Collider>();
			if (hit != null && !hit.enabled)
			{
				EngineHost.Output("? " + name + " cannot be touched now");
				return;
			}
			if (command == "click")
			{
				Press(go, ScreenPosition(go));
				Release(go);
			}
			else if (command == "doubleclick")
			{
				Press(go, ScreenPosition(go));
				Release(go);
				Press(go, ScreenPosition(go));
				Release(go);
				// A double click is two full clicks, then NGUI's double-click event and one more
				// frame.
				UICamera.DoubleClick(go);
				EngineHost.Frame();
			}
			else if (command == "press")
				Press(go, w.Length > 3 ? new Vector2(Number(w[2]), Number(w[3])) : ScreenPosition(go));
			else if (command == "release")
				Release(go);
			else
			{
				// The drag length adds to dragDistance, so drag NAME 6 8 adds 10 and a later
				// release is no longer a click; finger 0 then follows NGUI's last touch position.
				Vector2 delta = new Vector2(Number(w[2]), Number(w[3]));
				dragDistance += delta.magnitude;
				UICamera.Drag(go, delta);
				InputHost.FingerMove(0, UICamera.lastTouchPosition);
				EngineHost.Frame();
			}
		}
	}

	/// <summary>
	/// Puts the game's static fields (singletons, events, caches) back to their values at program
	/// start, so a new Session in the same process starts as a new program would.
	/// </summary>
	static class Statics
	{
		/// <summary>
		/// Each static field with its value, taken once per process on the first Restore.
		/// </summary>
		static List<(FieldInfo field, object value)> initial;

		static IEnumerable<FieldInfo> Fields()
		{
			// Static non-constant fields of every non-generic type in the assemblies of GameState
			// and MasterAudio, except types in the UnityEngine namespace.
			Assembly[] assemblies = { typeof(GameState).Assembly, typeof(MasterAudio).Assembly };
			foreach (Assembly a in assemblies)
				foreach (Type t in a.GetTypes())
					if (!t.IsGenericTypeDefinition && t.Namespace != "UnityEngine")
						foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsLiteral)
								yield return f;
		}

		/// <summary>Fields get their first values back; fixed collections are emptied.</summary>
		internal static void Restore()
		{
			if (initial == null)
			{
				initial = new List<(FieldInfo, object)>();
				foreach (FieldInfo f in Fields())
				{
					// The static constructor runs first, so the snapshot holds initialised values
					// rather than defaults.
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(f.DeclaringType.TypeHandle);
					initial.Add((f, f.GetValue(null)));
				}
			}
			foreach (var s in initial)
				if (!s.field.IsInitOnly)
					s.field.SetValue(null, s.value);
				else if (s.value is System.Collections.IDictionary || s.value is System.Collections.IList && !(s.value is Array))
					s.value.GetType().GetMethod("Clear").Invoke(s.value, null);
		}
	}
}
