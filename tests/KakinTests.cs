using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The paid shop: the notice, buying with Alchemy Stones and its cancel, refining, the store.
public class KakinTests
{
	// The main menu's Shop entry (11) with stones Alchemy Stones.
	static GameHost open(int stones, int notice_read)
	{
		GameHost host = new GameHost();
		host.app.kakin_hensu[0] = (short)stones;
		host.app.sys_save[47] = (sbyte)notice_read;
		host.wait(25);
		// Story progress 88: weapon refining with stones is open.
		host.app.scr_hensu[20] = 88;
		host.key(KeyCode.Space);
		host.wait(15);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.Return);
		return host;
	}

	static void keys(GameHost host, params KeyCode[] k)
	{
		foreach (KeyCode c in k)
		{
			host.key(c);
		}
	}

	static int bag(GameHost host)
	{
		int n = 0;
		for (int i = 0; i < 100; i++)
		{
			n += host.app.scr_hensu[1700 + i] != -1 ? 1 : 0;
		}
		return n;
	}

	[Fact]
	public void NoticeBuyCancelAndRefine()
	{
		GameHost host = open(350, 0);
		Assert.True(host.drew("OK"));
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.sys_save[47]);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "data_00.dat")));
		// One Growth Potion Z (10 stones), finish, no to the save: the balance and stock come back.
		keys(host, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return);
		Assert.True(host.drew("Purchased."));
		Assert.Equal(340, host.app.kakin_hensu[0]);
		Assert.Equal(1, host.app.scr_flg[600 + 39]);
		keys(host, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
		Assert.True(host.drew("Item purchase"));
		Assert.Equal(350, host.app.kakin_hensu[0]);
		Assert.Equal(0, host.app.scr_flg[600 + 39]);
		// Refining: its save screen closed unsaved goes back to the list, nothing spent; saved, one
		// weapon for 30 stones.
		int n = bag(host);
		keys(host, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape);
		Assert.True(host.drew("Try Refining!"));
		keys(host, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Escape, KeyCode.Return, KeyCode.Return, KeyCode.Return);
		Assert.True(host.drew("gained!"));
		Assert.Equal(320, host.app.kakin_hensu[0]);
		Assert.Equal(n + 1, bag(host));
		Assert.NotEqual(-1, host.app.scr_hensu[1700 + host.app.selUse]);
	}

	// Too few stones and a full bag refuse refining; the store answers unpaid; 13000 stones lock
	// the purchase section.
	[Fact]
	public void Refusals()
	{
		GameHost host = open(20, 1);
		keys(host, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Escape, KeyCode.Return);
		Assert.True(host.drew("You don't have enough Alchemy Stones!"));
		host.key(KeyCode.Return);
		for (int i = 0; i < 100; i++)
		{
			host.app.scr_hensu[1700 + i] = 0;
		}
		host.app.kakin_hensu[0] = 400;
		host.key(KeyCode.Return);
		Assert.True(host.drew("You can't carry any more weapons!"));
		Assert.Equal(400, host.app.kakin_hensu[0]);
		host.key(KeyCode.Return);
		// Buy stones: yes, saved, the store's answer: nothing bought.
		keys(host, KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Escape);
		Assert.Contains("unpaid", Store.requests[Store.requests.Count - 1]);
		Assert.Equal(400, host.app.kakin_hensu[0]);
		host.app.kakin_hensu[0] = 13000;
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.selSys);
	}

	// The ten-pull: 300 stones, eleven weapons, eleven results, then the "try again?" prompt.
	[Fact]
	public void TenPull()
	{
		GameHost host = open(350, 1);
		keys(host, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
		int n = bag(host);
		host.key(KeyCode.Return);
		Assert.Equal(50, host.app.kakin_hensu[0]);
		Assert.Equal(n + 11, bag(host));
		for (int i = 0; i < 21; i++)
		{
			host.key(KeyCode.Return);
		}
		Assert.Equal(11, host.app.gatya_renzoku_idx);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Do you want to try again?"));
	}

	// The save screen the shop opens lists the saves (file 1 here); closed without saving it is as
	// answering no: the item bought is taken back, the store is not asked.
	[Fact]
	public void SaveScreenClosedUnsaved()
	{
		GameHost host = open(350, 1);
		typeof(gameSystem).GetMethod("save_data_write", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app, 0 });
		keys(host, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
		Assert.True(host.drew("Member 1  Lv 1"));
		host.key(KeyCode.Escape);
		Assert.Equal(350, host.app.kakin_hensu[0]);
		Assert.Equal(0, host.app.scr_flg[600 + 39]);
		int n = Store.requests.Count;
		keys(host, KeyCode.Return, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape);
		Assert.Equal(n, Store.requests.Count);
	}

	// Before story progress 88 refining has two pages: gems and meteorites for stones (its List
	// shows the accessories too), then the Pandora Ticket draw.
	[Fact]
	public void RefiningBeforeProgress88()
	{
		GameHost host = open(350, 1);
		host.app.scr_hensu[20] = 0;
		keys(host, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Escape, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.True(host.drew("Accessory 243"));
		keys(host, KeyCode.Escape, KeyCode.DownArrow, KeyCode.RightArrow);
		host.wait(20);
		host.key(KeyCode.Return);
		Assert.True(host.drew("You don't have enough Pandora Tickets!"));
		int n = bag(host);
		keys(host, KeyCode.Return, KeyCode.LeftArrow);
		host.wait(20);
		keys(host, KeyCode.Return, KeyCode.Return);
		Assert.Equal(320, host.app.kakin_hensu[0]);
		Assert.Equal(n, bag(host));
	}
}
