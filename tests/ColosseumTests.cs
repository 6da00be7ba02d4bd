using UnityEngine;
using Xunit;

// The colosseum: the guard opens it; cup, level, Yes; the fee and the match.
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

	// Cup cup, level level, Yes: the match, with members 1 and 3 strong enough to win it.
	static GameHost match(int cup, int level)
	{
		GameHost host = open();
		host.app.scr_hensu[270] = 2;
		host.app.scr_hensu[271] = -1;
		for (int c = 0; c < 3; c++)
		{
			host.app.scr_hensu[402 + c] = host.app.scr_hensu[394 + c] = 9999;
			host.app.scr_hensu[474 + c] = 500;
			host.app.scr_hensu[506 + c] = 200;
		}
		host.app.scr_flg[122] = host.app.scr_flg[124] = 1;
		host.app.scr_hensu[308] = 3000;
		for (int i = 0; i < cup; i++)
		{
			host.key(KeyCode.DownArrow);
		}
		host.key(KeyCode.Return);
		for (int i = 0; i < level; i++)
		{
			host.key(KeyCode.RightArrow);
		}
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		return host;
	}

	// Attacks at each command and SELECT through the result, until the round moves on or the field.
	static void win(GameHost host)
	{
		int round = host.app.scr_hensu[28];
		for (int f = 0; f < 2000 && host.app.gamPha != 10 && host.app.scr_hensu[28] == round; f++)
		{
			if (host.app.gamPha == 34 && host.app.btl_pha == 2)
			{
				host.tap(900, 170);
				host.key(KeyCode.Return);
			}
			else if (host.app.btl_pha == 19)
			{
				host.key(KeyCode.Return);
			}
			else
			{
				host.wait(1);
			}
		}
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

	// Won rounds go on to the next team; the Final gives the prize as the screen shows it
	// (10 coins x (item 346 held + 1)) and the cleared flag; a lost round ends the match.
	[Fact]
	public void RoundsPrizeClearedFlagAndDefeat()
	{
		GameHost host = match(0, 0);
		host.app.scr_flg[600 + 346 - 300] = 1;
		for (int r = 1; r < 4; r++)
		{
			win(host);
			Assert.Equal(r, host.app.scr_hensu[28]);
			Assert.Equal(16 + r, host.app.btl_grp);
		}
		win(host);
		Assert.Equal(10, host.app.gamPha);
		Assert.Equal(20, host.app.scr_hensu[255]);
		Assert.Equal(1, host.app.scr_flg[120]);
		Assert.Equal(0, host.app.scr_flg[142]);

		host.wait(25);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		win(host);
		Assert.Equal(16 + 4 + 1, host.app.btl_grp);
		for (int f = 0; f < 500 && host.app.btl_pha != 2; f++)
		{
			host.wait(1);
		}
		host.app.btl_chr_hp[0] = host.app.btl_chr_hp[1] = 0;
		host.tap(900, 500);
		host.wait(120);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.wait(60);
		Assert.Equal(10, host.app.gamPha);
		Assert.Equal(0, host.app.scr_flg[142]);
		Assert.Equal(0, host.app.scr_flg[121]);
		Assert.Equal(20, host.app.scr_hensu[255]);
	}

	// Silver Hard, "No items": the semi-auto button on an item command, and Auto, use none.
	[Fact]
	public void SilverHardUsesNoItem()
	{
		GameHost host = match(1, 2);
		host.app.scr_flg[660 + 1] = 5;
		for (int f = 0; f < 500 && host.app.btl_pha != 2; f++)
		{
			host.wait(1);
		}
		int a = host.app.btl_act_que_tbl[0];
		host.app.scr_hensu[984 + host.app.scr_hensu[269 + a]] = 1;
		host.app.scr_hensu[992 + host.app.scr_hensu[269 + a]] = 1;
		host.tap(40, 500);
		Assert.Equal(2, host.app.btl_pha);

		host.app.scr_hensu[1013 + host.app.scr_hensu[269 + a]] = 4;
		host.app.btl_chr_sp_write[a] = 0;
		host.app.btl_chr_hp[a] = 1;
		host.tap(40, 410);
		Assert.Equal(0, host.app.btl_com_dat);
		Assert.Equal(5, host.app.scr_flg[660 + 1]);
	}
}
