using UnityEngine;
using Xunit;

// Gems: main menu entry 4 gives gems to member 1: queue, Select All, favourites, the lock.
public class GemTests
{
	// A new game given the bag of example/save_items (5 of gem 230, max HP +50 and VIT +5, and 3 of
	// gem 232, max HP +200 and VIT +20), the gem screen open.
	static GameHost open()
	{
		// The menu stack is static: a menu another test left open is not this game's.
		gameSystem.delegate_idx = 0;
		GameHost host = new GameHost();
		host.give_start_items();
		host.wait(30);
		host.key(KeyCode.Space);
		host.wait(15);
		for (int i = 0; i < 4; i++)
		{
			host.key(KeyCode.RightArrow);
		}
		host.key(KeyCode.Return);
		return host;
	}

	[Fact]
	public void GiveTwoGems()
	{
		GameHost host = open();
		int hp = host.game.get_stat(host.app, 1, 0, 0);
		host.key(KeyCode.RightArrow);
		host.tap(710, 170);
		Assert.Equal(2, host.app.shop_all_price);
		host.tap(88, 536);
		Assert.True(host.drew("(Once given, this cannot be undone)"));
		host.key(KeyCode.Return);
		Assert.True(host.drew("Gem(s) given."));
		Assert.Equal(hp + 100, host.game.get_stat(host.app, 1, 0, 0));
		Assert.Equal(3, host.app.scr_flg[660 + 230]);
		Assert.Equal(2, host.app.scr_hensu[49]);
		Assert.Equal(0, host.app.shop_all_price);
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);
		Assert.False(host.drew("Choose the gems to give."));
	}

	// Select All is taken with the cursor on another command (Favorite): all but one of each gem queued.
	[Fact]
	public void SelectAllFromFavorite()
	{
		GameHost host = open();
		host.tap(294, 472);
		host.tap(294, 536);
		Assert.Equal(6, host.app.shop_all_price);
		Assert.True(host.drew("Clear All"));
	}

	// A favourite gem leaves the queue and cannot be queued; Select All stops where max HP and VIT,
	// the two stats gem 230 raises, reach their caps; the entry stays shut while scr_flg[100] is set.
	[Fact]
	public void CapFavouriteAndLock()
	{
		GameHost host = open();
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		Assert.Equal(1, host.app.shop_all_price);
		host.tap(294, 472);
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.scr_hensu[3622 + 2]);
		Assert.Equal(0, host.app.shop_all_price);
		host.tap(88, 472);
		host.key(KeyCode.RightArrow);
		Assert.Equal(0, host.app.shop_all_price);

		host.game.stat_add_set(host.app, 1, 0, 99879 - host.game.get_stat(host.app, 1, 0, 0), 1);
		host.game.stat_add_set(host.app, 1, 3, 9984 - host.game.get_stat(host.app, 1, 3, 0), 1);
		host.tap(294, 536);
		Assert.Equal(3, host.app.shop_price_list[0]);
		Assert.Equal(0, host.app.shop_price_list[1]);
		host.tap(88, 536);
		host.key(KeyCode.Return);
		Assert.Equal(99999, host.game.get_stat(host.app, 1, 0, 0));
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);

		host.app.scr_flg[100] = 1;
		host.key(KeyCode.Return);
		Assert.True(host.drew("Gems"));
		Assert.False(host.drew("Choose the gems to give."));
	}
}
