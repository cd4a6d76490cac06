// Stand-ins for Unity's animation types (WrapMode, AnimationEvent, AnimationClip, the legacy
// Animation component and Animator), written for this project; not Unity's code. Nothing is posed:
// a playing clip only keeps its time and sends its events to the component's game object.
// Animator has no state machine; the host maps parameter values to clips with Animator.Map.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationEvent
	{
		public float time;
		public string functionName = string.Empty;
		public float floatParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		/// <summary>The clip's events in time order.</summary>
		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
		}

		public void AddEvent(AnimationEvent evt)
		{
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > evt.time)
				i--;
			eventList.Insert(i, evt);
		}
	}

	/// <summary>Plays one clip for a component: keeps its time and sends the events it passes.</summary>
	internal sealed class ClipPlayer
	{
		static readonly List<ClipPlayer> players = new List<ClipPlayer>();
		readonly Behaviour owner;
		internal AnimationClip clip;
		internal string name;
		internal bool playing;
		float time;
		bool fresh;
		int version;

		internal ClipPlayer(Behaviour owner)
		{
			this.owner = owner;
		}

		internal void Start(AnimationClip value, string clipName)
		{
			clip = value;
			name = clipName;
			time = 0f;
			fresh = true;
			playing = value != null;
			version++;
			if (playing && !players.Contains(this))
				players.Add(this);
		}

		/// <summary>Once a frame: every playing clip of an enabled component on a live object moves on.</summary>
		internal static void AdvanceAll()
		{
			players.RemoveAll(p => !p.playing || p.owner.destroyed);
			foreach (ClipPlayer p in players.ToArray())
				if (p.playing && Simulation.IsOn(p.owner))
					p.Advance(Time.deltaTime);
		}

		internal static void Reset()
		{
			players.Clear();
		}

		void Advance(float dt)
		{
			if (dt <= 0f)
				return;
			int started = version;
			float length = Math.Max(0f, clip.length);
			bool loop = clip.wrapMode == WrapMode.Loop && length > 0f;
			float to = time + dt;
			while (true)
			{
				float end = Math.Min(to, length);
				foreach (AnimationEvent e in clip.events)
				{
					if (version != started || !Simulation.IsOn(owner))
						return;
					if ((e.time > time || fresh && e.time >= time) && e.time <= end)
						owner.gameObject.SendMessage(e.functionName, e.floatParameter, SendMessageOptions.RequireReceiver);
				}
				if (version != started)
					return;
				fresh = false;
				if (to < length)
				{
					time = to;
					return;
				}
				if (loop)
				{
					to -= length;
					time = 0f;
					fresh = true;
					continue;
				}
				time = length;
				playing = false;
				return;
			}
		}
	}

	/// <summary>The legacy Animation component: named clips, one playing at a time.</summary>
	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip[] m_Clips = new AnimationClip[0];
		[SerializeField] string[] m_ClipNames = new string[0];
		ClipPlayer player;

		ClipPlayer Player
		{
			get { return player ?? (player = new ClipPlayer(this)); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = Array.IndexOf(m_ClipNames, newName);
			if (i < 0)
			{
				i = m_Clips.Length;
				Array.Resize(ref m_Clips, i + 1);
				Array.Resize(ref m_ClipNames, i + 1);
				m_ClipNames[i] = newName;
			}
			m_Clips[i] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			int i = Array.IndexOf(m_ClipNames, name);
			return i < 0 ? null : m_Clips[i];
		}

		/// <summary>Starts the named clip from its beginning, in place of the one playing.</summary>
		public bool Play(string animation)
		{
			AnimationClip clip = GetClip(animation);
			if (clip == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found on " + name);
				return false;
			}
			Player.Start(clip, animation);
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public bool IsPlaying(string name)
		{
			return Player.playing && Player.name == name;
		}
	}

	/// <summary>One host mapping: when the parameter takes the value, the clip plays.</summary>
	[Serializable]
	internal sealed class AnimatorClipMapping
	{
		public string parameter = string.Empty;
		public int value;
		public AnimationClip clip;
	}

	/// <summary>Integer parameters; the host maps parameter values to clips (there is no state machine).</summary>
	public class Animator : Behaviour
	{
		[SerializeField] List<AnimatorClipMapping> m_Mappings = new List<AnimatorClipMapping>();
		readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		ClipPlayer player;

		/// <summary>FNV-1a over the name's characters: the same name always gives the same id.</summary>
		public static int StringToHash(string name)
		{
			uint hash = 2166136261u;
			foreach (char ch in name ?? string.Empty)
				hash = (hash ^ ch) * 16777619u;
			return (int)hash;
		}

		public void SetInteger(string name, int value)
		{
			SetInteger(StringToHash(name), value);
		}

		public void SetInteger(int id, int value)
		{
			int old;
			integers.TryGetValue(id, out old);
			integers[id] = value;
			if (old == value)
				return;
			foreach (AnimatorClipMapping m in m_Mappings)
				if (m.value == value && m.clip != null && StringToHash(m.parameter) == id)
				{
					(player ?? (player = new ClipPlayer(this))).Start(m.clip, m.clip.name);
					return;
				}
		}

		public int GetInteger(string name)
		{
			int value;
			return integers.TryGetValue(StringToHash(name), out value) ? value : 0;
		}

		/// <summary>For the host: when the parameter changes to the value, the clip starts from its beginning.</summary>
		public void Map(string parameter, int value, AnimationClip clip)
		{
			foreach (AnimatorClipMapping m in m_Mappings)
				if (m.parameter == parameter && m.value == value)
				{
					m.clip = clip;
					return;
				}
			m_Mappings.Add(new AnimatorClipMapping { parameter = parameter, value = value, clip = clip });
		}
	}
}
