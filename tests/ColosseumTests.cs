using UnityEngine;
using Xunit;

// The colosseum (#18): the guard opens it; cup, level, Yes; the fee and the match.
public class ColosseumTests
{
	// A new game (1000 G) with the colosseum open: the guard at 3,7.
	static GameHost open()
	{
		GameHost host = new GameHost();
		host.wait(25);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		return host;
	}

	static int gold(GameHost host)
	{
		return host.app.scr_hensu[308] & 0xFFFF | host.app.scr_hensu[309] << 16;
	}

	[Fact]
	public void CupLevelYesStartsTheMatch()
	{
		GameHost host = open();
		Assert.True(host.drew("Bronze Cup"));
		host.key(KeyCode.Return);
		Assert.True(host.drew("Team 1"));
		Assert.True(host.drew("text \"100\""));
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(900, gold(host));
		Assert.Equal(1, host.app.scr_flg[142]);
		Assert.Equal(16, host.app.btl_grp);
		Assert.Equal(0, host.app.tougijyou_flg);
		Assert.NotEqual(10, host.app.gamPha);
	}

	// Locked cups and levels refuse; too little gold refuses; an unlocked cup and level pick their team.
	[Fact]
	public void LocksGoldAndTeams()
	{
		GameHost host = open();
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.selGrp);
		host.app.scr_flg[122] = 1;
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.selGrp);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.selGrp);
		host.app.scr_flg[124] = 1;
		host.key(KeyCode.Return);
		Assert.Equal(2, host.app.selGrp);

		host.app.scr_hensu[308] = 599;
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("You don't have enough Gold!"));
		Assert.Equal(599, gold(host));
		Assert.Equal(0, host.app.scr_flg[142]);
		host.key(KeyCode.Return);
		host.app.scr_hensu[308] = 600;
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(0, gold(host));
		Assert.Equal(16 + 12 + 2 * 4, host.app.btl_grp);
	}

	[Fact]
	public void BackLeavesAndMaidCupIsListed()
	{
		GameHost host = open();
		Assert.False(host.drew("Maid Cup"));
		host.key(KeyCode.Escape);
		Assert.Equal(99, host.app.scr_hensu[18]);
		Assert.Equal(0, host.app.tougijyou_flg);
		host.key(KeyCode.UpArrow);
		Assert.Equal(6, host.app.scr_hensu[297]);

		host.app.scr_flg[128] = 1;
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Maid Cup"));
		host.key(KeyCode.UpArrow);
		Assert.Equal(3, host.app.selEqu);
	}
}
