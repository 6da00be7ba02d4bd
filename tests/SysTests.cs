using UnityEngine;
using Xunit;

// System menu: save, load, history, options, quit; the dimmed Save and Load.
public class SysTests
{
	// Opens the main menu's entry 8, the system menu, with its cursor on icon sel.
	static GameHost open(int sel)
	{
		// The menu stack is static: drop what an earlier game left open.
		gameSystem.delegate_idx = 0;
		GameHost host = new GameHost();
		host.wait(25);
		host.key(KeyCode.Space);
		host.wait(15);
		host.app.selMnu = 8;
		host.app.sel_ctrl_idx = 8;
		host.key(KeyCode.Return);
		for (int i = 0; i < sel; i++)
		{
			host.key(KeyCode.RightArrow);
		}
		return host;
	}

	[Fact]
	public void SaveLoadOptionQuit()
	{
		GameHost host = open(0);
		// Save to file 1, change the gold and the order, load file 1 back.
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("The game was saved."));
		host.key(KeyCode.Return);
		int gold = host.app.scr_hensu[308];
		short leader = host.app.scr_hensu[269];
		host.app.scr_hensu[308] += 100;
		host.app.scr_hensu[269] = host.app.scr_hensu[270];
		host.key(KeyCode.Escape);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Choose a file to load."));
		host.key(KeyCode.Return);
		host.wait(30);
		Assert.Equal(gold, host.app.scr_hensu[308]);
		Assert.Equal(leader, host.app.scr_hensu[269]);
		Assert.Equal(0, host.app.mnuFlg);

		// Options: the mini map on, saved with sys_save.
		host = open(3);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		Assert.Equal(1, host.app.sys_save[65]);
		Assert.True(host.drew("Mini map"));
		host.key(KeyCode.Escape);

		// Quit: yes, then the game is at its start again.
		gameSystem.GameLib old = host.app;
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.Return);
		host.wait(120);
		Assert.NotSame(old, host.app);
		Assert.Equal(0, host.app.mnuFlg);
		Assert.Equal(1, host.app.sys_save[65]);
	}

	// Load with no save and Save while scr_hensu[261] is set do nothing; loading an empty file
	// does nothing either.
	[Fact]
	public void DimmedEntriesAndEmptyFile()
	{
		GameHost host = open(1);
		host.key(KeyCode.Return);
		Assert.Equal(8, host.app.selMnu);
		host.key(KeyCode.LeftArrow);
		host.app.scr_hensu[261] = 1;
		host.key(KeyCode.Return);
		Assert.Equal(8, host.app.selMnu);
		host.app.scr_hensu[261] = 0;
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(13, host.app.selMnu);
		Assert.NotEqual(0, host.app.mnuFlg);
	}
}
