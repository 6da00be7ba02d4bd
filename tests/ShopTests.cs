using System.Reflection;
using UnityEngine;
using Xunit;

// The field shop: buy, sell, exchange coins; the drum roll's limits.
public class ShopTests
{
	static int gold(GameHost host)
	{
		return (host.app.scr_hensu[308] & 0xFFFF) | (host.app.scr_hensu[309] << 16);
	}

	// Field shop no opened as the field's script does it (the bag of example/save_items).
	static GameHost open(int no)
	{
		GameHost host = new GameHost();
		host.give_start_items();
		host.wait(25);
		typeof(gameSystem).GetMethod("shop_open", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app, no });
		host.wait(1);
		return host;
	}

	[Fact]
	public void BuyTwoFromTheShopkeeper()
	{
		GameHost host = new GameHost();
		host.wait(25);
		foreach (KeyCode k in new[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return, KeyCode.Return })
		{
			host.key(k);
		}
		Assert.Equal(0, host.app.shop_no);
		int g = gold(host);
		// Item 1 (10 G): the roll to 2, confirm, yes.
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		Assert.True(host.drew("Purchase how many?"));
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Purchased."));
		Assert.Equal(g - 20, gold(host));
		Assert.Equal(2, host.app.scr_flg[661]);
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);
		Assert.Equal(-1, host.app.shop_no);
	}

	// The roll stops at what the gold pays for and at 99 held; a weapon with a full bag, nothing.
	[Fact]
	public void DrumRollLimits()
	{
		GameHost host = open(0);
		host.app.scr_hensu[308] = 300;
		host.app.scr_flg[661] = 98;
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		Assert.Equal(1, host.app.shop_buy_num_list[0]);
		Assert.True(host.drew("Purchase 1?"));
		host.key(KeyCode.Escape);
		// Item 3, 150 G: up from 1 goes round and stops at 2.
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.UpArrow);
		Assert.Equal(2, host.app.shop_buy_num_list[2]);
		Assert.Equal(300, host.app.shop_all_price);
		host.key(KeyCode.Escape);
		for (int i = 0; i < 100; i++)
		{
			host.app.scr_hensu[1700 + i] = 0;
		}
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.shop_sel_flg);
	}

	// Selling gives half the price; coins buy at the dealer's; the smith buys marked weapons.
	[Fact]
	public void SellExchangeAndSellWeapons()
	{
		GameHost host = open(1);
		host.app.scr_flg[661] = 2;
		typeof(gameSystem).GetMethod("shop_menu_make", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app, 1, 0 });
		int g = gold(host);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Sold."));
		Assert.Equal(g + 5, gold(host));
		Assert.Equal(1, host.app.scr_flg[661]);

		host = open(2);
		host.app.scr_hensu[255] = 15;
		int have = host.app.scr_flg[663];
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Exchanged."));
		Assert.Equal(5, host.app.scr_hensu[255]);
		Assert.Equal(have + 1, host.app.scr_flg[663]);

		host = open(3);
		int n = host.app.mnuMax;
		int price = host.app.shop_price_list[0];
		g = gold(host);
		host.key(KeyCode.Return);
		host.tap(345, 590);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Sold."));
		Assert.Equal(g + price, gold(host));
		Assert.Equal(n - 1, host.app.mnuMax);
	}
}
