using System.Linq;
using System.IO;
using GameHost;
using UnityEngine;
using Xunit;

public class Scratch : GameTest
{
	static StreamWriter o;
	static void P(string s) { o.WriteLine(s); o.Flush(); }
	static NPC[] Npcs() { return EngineHost.Objects().Select(g => g.GetComponent<NPC>()).Where(n => n != null).ToArray(); }

	[Fact]
	public void Explore()
	{
		o = new StreamWriter("/tmp/scratch/out.txt");
		Start("SceneMain", 3);
		Run("click LoadLevel1", "wait 0.1");
		Player p = ObjectFactory.instance.player;
		P("player " + p.transform.position + " hp " + p.GetStat(kStat.StatHealthPoints));
		for (int i = 0; i < 40; i++)
		{
			Run("wait 0.5");
			P("t=" + Time.time + " php " + p.GetStat(kStat.StatHealthPoints) + " alive " + p.isAlive + " cam " + Camera.main.transform.position + " unused " + ObjectFactory.instance.unusedNPC.Count);
			foreach (NPC n in Npcs())
				P("   npc " + n.GetInstanceID() + " " + n.transform.position + " hp " + n.GetStat(kStat.StatHealthPoints) + " act " + n.gameObject.activeSelf + " fwd " + n.transform.forward);
		}
		foreach (string l in EngineHost.transcript.Where(l => !l.Contains("stat[")))
			P("T " + l);
		o.Close();
	}
}
