using System;
using System.IO;
using UnityEngine;
using Xunit;

// Equipment: main menu entry 1, the weapon list, strongest equipment, the fourth slot.
public class SoubiTests
{
	// A new game given the bag of example/save_items, main menu entry 1 (weapons 100, 101, 102+1,
	// 103, 120+2; nothing worn).
	static GameHost open()
	{
		GameHost host = new GameHost();
		host.give_start_items();
		host.wait(30);
		host.key(KeyCode.Space);
		host.wait(15);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		return host;
	}

	static byte[] save_file(int no)
	{
		return File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("GAME_SAVE_DIR"), "data_0" + no + ".dat"));
	}

	[Fact]
	public void EquipStrongestAndUnlock()
	{
		GameHost host = open();
		gameSystem.GameLib app = host.app;
		int depth = gameSystem.delegate_idx;
		Assert.True(host.drew("Equipment") && host.drew("Not equipped"));

		// Weapon 103 from the list (second row, right): ATK 10 + 40; it leaves the bag.
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(103, app.scr_hensu[514]);
		Assert.True(host.drew("Weapon 103") && host.drew("text \"50\" 404 111"));
		Assert.DoesNotContain(bag(app), w => (w & 0xFF) == 3);

		// Weapon 100 after "Remove equipment": 103 goes back to the bag.
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(100, app.scr_hensu[514]);
		Assert.Contains(bag(app), w => (w & 0xFF) == 3);

		// Strongest for Member 1, then for all: 103, 102+1, 101.
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Strongest equipment set."));
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(new[] { 103, 102, 101 }, new int[] { app.scr_hensu[514], app.scr_hensu[515], app.scr_hensu[516] });
		host.key(KeyCode.Return);

		// The fourth slot with 150 stones: 50 left, both saved.
		app.kakin_hensu[0] = 150;
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Unlock this slot for 100 Alchemy Stones?"));
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(50, app.kakin_hensu[0]);
		Assert.Equal(1, app.sys_save[133]);
		Assert.Equal(1, save_file(0)[133]);
		Assert.Equal(50, save_file(6)[1]);

		// Back: the confirm window closes first, then the screen.
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		Assert.Equal(depth - 1, gameSystem.delegate_idx);
	}

	[Fact]
	public void Refusals()
	{
		GameHost host = open();
		gameSystem.GameLib app = host.app;
		int depth = gameSystem.delegate_idx;
		app.kakin_hensu[0] = 99;
		app.scr_flg[660 + 243] = 2;

		// 99 stones: the slot stays locked, nothing is spent or saved.
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("You don't have enough Alchemy Stones!"));
		Assert.Equal(99, app.kakin_hensu[0]);
		Assert.Equal(0, app.sys_save[133]);
		host.key(KeyCode.Return);

		// A plain accessory worn in one slot is dimmed in the next slot's list and refused there.
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(243, app.scr_hensu[530]);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(-1, app.scr_hensu[466]);
		Assert.Equal(1, app.scr_flg[660 + 243]);
		Assert.Equal(depth + 1, gameSystem.delegate_idx);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
	}

	static short[] bag(gameSystem.GameLib app)
	{
		short[] b = new short[100];
		Array.Copy(app.scr_hensu, 1700, b, 0, 100);
		return b;
	}
}
