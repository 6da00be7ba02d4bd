using System;
using System.IO;
using UnityEngine;
using Xunit;

// The farm, main menu entry 10: plant, ripen, harvest, hurry with Growth Potion Z, buy a pot.
public class FarmTests
{
	// A new game with 2 of seed 28 (1 hour) and 1 of seed 36 (24 hours), the farm open on pot 0.
	public static GameHost open(Action<gameSystem.GameLib> set = null)
	{
		GameHost host = new GameHost();
		host.app.scr_flg[660 + 28] = 2;
		host.app.scr_flg[660 + 36] = 1;
		if (set != null)
		{
			set(host.app);
		}
		host.wait(25);
		host.key(KeyCode.Space);
		host.wait(15);
		host.app.selMnu = 10;
		host.app.sel_ctrl_idx = 10;
		host.key(KeyCode.Return);
		return host;
	}

	// On the pot under the cursor: the seed list, the seed idx of it, Yes (then input waits 5 frames).
	static void plant(GameHost host, int idx)
	{
		host.key(KeyCode.Return);
		for (int i = 0; i < idx; i++)
		{
			host.key(KeyCode.RightArrow);
		}
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.wait(5);
	}

	[Fact]
	public void PlantRipenHarvest()
	{
		GameHost host = open();
		plant(host, 0);
		Assert.Equal(1, host.app.scr_flg[660 + 28]);
		Assert.True(host.drew("00:59:59"));
		host.app.farm_clock_ofs = TimeSpan.FromHours(1);
		host.wait(1);
		Assert.True(host.drew("00:00:00"));
		int yield = host.app.scr_hensu[3600];
		host.key(KeyCode.Return);
		Assert.True(host.drew("Harvesting..."));
		host.wait(40);
		Assert.True(host.drew("Crop 1 (x" + yield + ") harvested!"));
		Assert.Equal(yield, host.app.scr_flg[660 + 38]);
		Assert.Equal(0, host.app.scr_hensu[3594]);
	}

	// Potions by the hours left, the 99 limit, a full weapon bag, the pot's price, and a clock
	// turned back.
	[Fact]
	public void RefusalsAndCosts()
	{
		GameHost host = open(app =>
		{
			app.scr_flg[600 + 339 - 300] = 23;
			app.sys_save[132] = 1;
			app.kakin_hensu[0] = 49;
			// Pot 1: a ripe weapon; the bag full.
			app.scr_hensu[3595] = 28;
			app.scr_hensu[3598] = 157;
			app.scr_hensu[3601] = 1;
		});
		for (int i = 0; i < 100; i++)
		{
			host.app.scr_hensu[1700 + i] = 0;
		}
		// 24 hours need 24 potions.
		plant(host, 1);
		Assert.True(host.drew("23:59:59"));
		host.key(KeyCode.Return);
		Assert.True(host.drew("You don't have enough Growth Potion Z!"));
		host.key(KeyCode.Return);
		host.app.scr_flg[600 + 339 - 300] = 24;
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.scr_flg[600 + 339 - 300]);
		host.key(KeyCode.Return);
		Assert.True(host.drew("00:00:00"));
		// The stock plus the yield would reach 99.
		host.app.scr_flg[660 + 46] = (sbyte)(99 - host.app.scr_hensu[3600]);
		host.key(KeyCode.Return);
		Assert.True(host.drew(": you can't harvest any more!"));
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("You can't carry any more weapons!"));
		host.key(KeyCode.Return);
		// Pot 2: 49 stones are too few, 50 buy it, saved.
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("You don't have enough Alchemy Stones!"));
		host.key(KeyCode.Return);
		host.app.kakin_hensu[0] = 50;
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Plant pot purchased!"));
		Assert.Equal(0, host.app.kakin_hensu[0]);
		Assert.Equal(0, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data_00.dat"))[132]);
		Assert.Equal(0, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "data_06.dat"))[1]);
		host.key(KeyCode.Return);
		// A seed planted 5 hours ahead of the clock grows again from now when the farm opens.
		host.app.farm_clock_ofs = TimeSpan.FromHours(5);
		plant(host, 0);
		host.app.farm_clock_ofs = TimeSpan.Zero;
		host.key(KeyCode.Escape);
		host.key(KeyCode.Return);
		host.wait(1);
		Assert.True(host.drew("00:59:59"));
	}
}
