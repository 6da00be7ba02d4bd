using UnityEngine;
using Xunit;

// Strategy: main menu entry 7, the tactics of one member and of all, the formation.
public class SenryakuTests
{
	// Opens the main menu and its entry no.
	static GameHost open(int no)
	{
		// The menu stack is static: drop what an earlier game left open.
		gameSystem.delegate_idx = 0;
		GameHost host = new GameHost();
		host.wait(25);
		host.key(KeyCode.Space);
		host.wait(15);
		host.app.selMnu = no;
		host.app.sel_ctrl_idx = no;
		host.key(KeyCode.Return);
		return host;
	}

	[Fact]
	public void TacticsAndFormation()
	{
		GameHost host = open(7);
		Assert.True(host.drew("Formation") && host.drew("Tactics"));
		int a = host.app.scr_hensu[269], b = host.app.scr_hensu[270];

		// Tactics: the first member's, then all members' ("Bulk settings").
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.scr_hensu[1013 + a]);
		Assert.Equal(0, host.app.scr_hensu[1013 + b]);
		Assert.True(host.drew("Prioritize balance!"));
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		for (int i = 0; i < 3; i++)
		{
			host.key(KeyCode.DownArrow);
		}
		host.key(KeyCode.Return);
		for (int i = 0; i < host.app.player_max; i++)
		{
			Assert.Equal(3, host.app.scr_hensu[1013 + host.app.scr_hensu[269 + i]]);
		}

		// Formation: swap the first two members; back out to the main menu.
		host.key(KeyCode.Escape);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.Equal(b, host.app.scr_hensu[269]);
		Assert.Equal(a, host.app.scr_hensu[270]);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		Assert.Equal(0, gameSystem.delegate_idx);
	}

	// Back with a member picked only drops the pick; picking the same member twice changes nothing.
	[Fact]
	public void FormationBackAndSameMember()
	{
		GameHost host = open(7);
		host.key(KeyCode.Return);
		int a = host.app.scr_hensu[269], b = host.app.scr_hensu[270];
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);
		Assert.Equal(0, host.app.selGrp);
		Assert.True(host.drew("Choose two characters to swap."));
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(a, host.app.scr_hensu[269]);
		Assert.Equal(b, host.app.scr_hensu[270]);
	}
}
