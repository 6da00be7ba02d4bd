using UnityEngine;
using Xunit;

// Weapon customisation: main menu entry 5; strengthening, transplanting, favourites.
public class CustomTests
{
	// A new game with the bag holding weapons {id, level, effect, value, ...}, slot i record i + 1,
	// no item 341; the customisation screen open.
	static GameHost open(params int[][] weps)
	{
		// The menu stack is static: a menu another test left open is not this game's.
		gameSystem.delegate_idx = 0;
		GameHost host = new GameHost();
		gameSystem.GameLib app = host.app;
		for (int i = 0; i < weps.Length; i++)
		{
			int top = 1800 + (i + 1) * 11;
			app.scr_hensu[1700 + i] = (short)((i + 1) << 8 | (weps[i][0] - 100));
			for (int k = 0; k < 11; k++)
			{
				app.scr_hensu[top + k] = 0;
			}
			app.scr_hensu[top + 1] = (short)weps[i][1];
			for (int k = 0; 2 + k * 2 < weps[i].Length; k++)
			{
				app.scr_hensu[top + 6 + k] = (short)weps[i][2 + k * 2];
				app.scr_hensu[top + 2 + k] = (short)weps[i][3 + k * 2];
			}
		}
		host.wait(30);
		host.key(KeyCode.Space);
		host.wait(15);
		for (int i = 0; i < 5; i++)
		{
			host.key(KeyCode.RightArrow);
		}
		host.key(KeyCode.Return);
		return host;
	}

	// The parameter idx of the weapon in bag slot i (0 experience, 1 level, 10-13 effects, 14 lock).
	static int prm(GameHost host, int i, int idx)
	{
		int[] ofs = { 0, 1, 2, 3, 4, 5, -1, -1, -1, -1, 6, 7, 8, 9, 10 };
		return host.app.scr_hensu[1800 + ((host.app.scr_hensu[1700 + i] >> 8) & 0xFF) * 11 + ofs[idx]];
	}

	[Fact]
	public void StrengthenWithTwoMaterials()
	{
		GameHost host = open(new[] { 100, 0 }, new[] { 101, 0 }, new[] { 102, 1 });
		Assert.True(host.drew("Weapon strengthening"));
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Please select the material weapon(s)."));
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		// 20 + 31 experience: level 0 to 2 (10 + 20), 21 of the next 30 left.
		Assert.Equal(2, host.app.custom_add_lv);
		host.tap(95, 590);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Amalgamated."));
		Assert.Equal(2, prm(host, 0, 1));
		Assert.Equal(21, prm(host, 0, 0));
		host.key(KeyCode.Return);
		Assert.Equal(-1, host.app.scr_hensu[1701]);
		Assert.Equal(-1, host.app.scr_hensu[1702]);
		Assert.True(host.drew("Weapon 100+2"));
	}

	// A transplant fills the base's free slots; one that does not fit is refused; a favourite is
	// never a material, not even through Select All.
	[Fact]
	public void TransplantNoSlotAndFavourite()
	{
		GameHost host = open(new[] { 100, 0 }, new[] { 103, 0, 2, 30, 3, 40 }, new[] { 120, 2, 1, 10, 2, 10, 3, 10, 4, 10 }, new[] { 101, 0 });
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Transplant the effect?"));
		host.key(KeyCode.Return);
		Assert.True(host.drew("Transplanted."));
		Assert.Equal(2, prm(host, 0, 10));
		Assert.Equal(3, prm(host, 0, 11));
		host.key(KeyCode.Return);
		Assert.Equal(-1, host.app.scr_hensu[1701]);
		host.key(KeyCode.Return);
		Assert.True(host.drew("No free slots."));
		Assert.Equal(0, prm(host, 0, 12));
		host.key(KeyCode.Return);

		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(1, prm(host, 2, 14));

		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.tap(95, 590);
		Assert.Equal(1, host.app.shop_all_price);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(1, host.app.shop_all_price);
	}
}
