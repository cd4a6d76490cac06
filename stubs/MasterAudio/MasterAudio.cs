// Stands in for the Master Audio sound kit: a plain stand-in written for this project, not the
// kit's code. It is a speaker that prints what it plays; buses keep their volumes, and a fade
// takes its target volume at once.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class MasterAudio
{
	static readonly Dictionary<string, float> busVolumes = new Dictionary<string, float>();

	static string BusOf(string group)
	{
		return group == "GameMusic" ? "MusicFX" : "SoundFX";
	}

	static float BusVolume(string bus)
	{
		float v;
		return busVolumes.TryGetValue(bus, out v) ? v : 1f;
	}

	static void Play(string group, string variation)
	{
		string line = "[sound] " + group + (variation == null ? "" : "/" + variation);
		if (BusVolume(BusOf(group)) <= 0f)
			line += " (muted)";
		EngineHost.Output(line);
	}

	public static void PlaySound(string group) { Play(group, null); }
	public static void PlaySound(string group, float volume) { Play(group, null); }
	public static void PlaySound(string group, string variation) { Play(group, variation); }
	public static void PlaySound(string group, string variation, float volume) { Play(group, variation); }

	public static void FadeBusToVolume(string bus, float volume, float seconds)
	{
		busVolumes[bus] = volume;
		EngineHost.Output("[bus] " + bus + " fades to " + volume.ToString(CultureInfo.InvariantCulture) + " in " + seconds.ToString(CultureInfo.InvariantCulture) + " s");
	}
}
