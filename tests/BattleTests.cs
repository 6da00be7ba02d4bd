using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class BattleTests
{
	ITestOutputHelper o;
	public BattleTests(ITestOutputHelper o) { this.o = o; }

	static GameHost start(int grp)
	{
		GameHost host = new GameHost();
		host.wait(25);
		typeof(gameSystem).GetMethod("btl_start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app, grp });
		host.wait(10);
		return host;
	}

	void dump(GameHost h, string tag)
	{
		o.WriteLine("== " + tag + " gamPha " + h.app.gamPha + " btl_pha " + h.app.btl_pha + " hp " + string.Join(",", h.app.btl_chr_hp) + " cnt " + string.Join(",", h.app.btl_act_que_time_cnt) + " que " + string.Join(",", h.app.btl_act_que_tbl) + " act " + h.app.act_chr_flg + " stn " + h.app.btl_act_stn_time);
		foreach (string s in h.drawn) if (s.StartsWith("text")) o.WriteLine(s);
	}

	[Fact]
	public void Explore()
	{
		GameHost host = start(2);
		dump(host, "start");
		for (int n = 0; n < 400 && host.app.btl_pha != 20; n++)
		{
			if (host.app.btl_pha == 2) { host.tap(900, 170); host.tap(880, 340); dump(host, "atk"); }
			else host.wait(1);
			if (n % 20 == 0) dump(host, "n" + n);
		}
		host.wait(40);
		dump(host, "lost");
		host.key(KeyCode.Return);
		dump(host, "revive refused");
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.wait(30);
		dump(host, "retry");
	}
}
