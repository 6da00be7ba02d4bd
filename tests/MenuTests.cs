using System.Reflection;
using UnityEngine;
using Xunit;

// Main menu: the grid, items and field skills used on the party, the refusals, taps.
public class MenuTests
{
	// A new game on the field with the main menu open; member 2 (character 1) at 1 HP of 60, 2 of
	// Item 1 (HP +50).
	static GameHost open()
	{
		GameHost host = new GameHost();
		host.wait(25);
		host.key(KeyCode.Space);
		host.app.scr_hensu[394 + 1] = 1;
		host.app.scr_hensu[1115 + 1] = 0;
		host.app.scr_flg[660 + 1] = 2;
		return host;
	}

	static int hp(GameHost host, int chr)
	{
		return host.game.sint_get2(host.app, host.app.scr_hensu, 394 + chr, 1115 + chr);
	}

	[Fact]
	public void ItemsAndSkillsOnTheParty()
	{
		GameHost host = open();
		Assert.Equal(32, host.app.mnuFlg);
		foreach (string s in new[] { "Items", "Equipment", "Status", "Memo", "Gems", "Custom", "Skills", "Strategy", "System", "Help", "Farm", "Shop" })
		{
			Assert.True(host.drew("\"" + s + "\""), s);
		}
		// Items: Item 1 on member 2, twice; the second is the last copy.
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(51, hp(host, 1));
		Assert.Equal(1, host.app.scr_flg[661]);
		host.wait(3);
		host.key(KeyCode.Return);
		Assert.Equal(60, hp(host, 1));
		Assert.Equal(0, host.app.scr_flg[661]);
		Assert.True(host.drew("Item 1: used up."));
		host.wait(8);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.mnuFlg & 128);
		// Back on the grid (the submenu bits 2 and 16 gone), then Skills: member 1 heals member 2.
		host.key(KeyCode.Escape);
		host.app.scr_hensu[394 + 1] = 30;
		Assert.Equal(32, host.app.mnuFlg);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Skill 0"));
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(42, hp(host, 1));
		Assert.Equal(16, host.app.scr_hensu[410 + 0]);
		// Back to the caster, the grid, and the menu closes onto the field.
		host.wait(3);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.key(KeyCode.Escape);
		host.wait(12);
		Assert.Equal(0, host.app.mnuFlg);
		Assert.False(host.drew("\"Items\""));
	}

	// An item on a member at full HP, a battle-only item and a skill with too little MP are refused.
	[Fact]
	public void Refusals()
	{
		GameHost host = open();
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Can't be used: already at max value!"));
		Assert.Equal(2, host.app.scr_flg[661]);
		host.key(KeyCode.Return);
		host.key(KeyCode.Escape);
		Assert.Equal(0, host.app.mnuFlg & 128);
		// Item 16 is for battles only: choosing it asks for no target.
		host.app.scr_flg[660 + 16] = 1;
		host.key(KeyCode.Escape);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(16, host.app.have_item_list[host.app.itemIdx]);
		Assert.Equal(0, host.app.mnuFlg & 128);
		// Skill 0 costs 4 MP; with 3 it is not cast.
		host.key(KeyCode.Escape);
		host.app.scr_hensu[410 + 0] = 3;
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.mnuFlg & 8192);
		Assert.Equal(3, host.app.scr_hensu[410 + 0]);
	}

	// A tap on an entry opens it; a tap on Change leader rotates the party.
	[Fact]
	public void Taps()
	{
		GameHost host = open();
		host.tap(540, 340);
		Assert.Equal(9, host.app.selMnu);
		Assert.True(host.drew("Arrow keys: move the cursor"));
		host.key(KeyCode.Escape);
		host.tap(100, 150);
		Assert.Equal(0, host.app.selMnu);
		Assert.True(host.drew("Restores 50 HP."));
		host.key(KeyCode.Escape);
		host.tap(820, 40);
		Assert.Equal(1, host.app.scr_hensu[269]);
		Assert.Equal(0, host.app.scr_hensu[271]);
		// The field's player sprite takes the new leader's pattern at once.
		Assert.Equal(host.game.get_ply_ptn(host.app, 1), host.app.image_ptn[host.app.gchr_image_num[host.app.plyIdx]]);
	}

	// Item menu: a present gives member 2 the trust the status page reads; Item 18 x3 used
	// all at once; the notice of its last copy closes onto the list.
	[Fact]
	public void PresentUseAllLastCopy()
	{
		GameHost host = open();
		host.app.scr_flg[660 + 18] = 3;
		host.app.scr_flg[660 + 95] = 2;
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.wait(20);
		host.key(KeyCode.Return);
		Assert.Equal(5, host.app.scr_hensu[39]);
		host.key(KeyCode.Escape);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Max MP increased by 15."));
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.mnuFlg & 128);
	}

	// UP moves the answer of a submenu's yes / no prompt (the paid shop's data refresh) to Yes.
	[Fact]
	public void UpInPrompts()
	{
		GameHost host = open();
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.LeftArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Choose a file to save to."));
	}

	// A skill book (Item 60, Skill 33) read by member 2: its description ends on a number, and
	// the skill is member 2's (character 1), not member 1's.
	[Fact]
	public void SkillBookOnMember2()
	{
		GameHost host = open();
		host.app.scr_flg[660 + 60] = 1;
		host.game.e_skill_setumei_tbl[33 * 2] = "Power &30&";
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("\"Power 30\""));
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Skill 33 acquired!"));
		Assert.Equal(1, host.game.sint_bit_get(host.app, host.app.scr_hensu, 602 + 1 * 15, 15, 33 + 1));
		Assert.Equal(0, host.app.scr_flg[660 + 60]);
	}

	// Item 55 (effect 65) lowers member 2's gauge; at zero it is refused and kept.
	[Fact]
	public void GaugeLowered()
	{
		GameHost host = open();
		host.app.scr_flg[660 + 55] = 2;
		host.app.scr_hensu[800 + 1] = 40;
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		Assert.Equal(0, host.app.scr_hensu[800 + 1]);
		Assert.Equal(1, host.app.scr_flg[660 + 55]);
		host.wait(3);
		host.key(KeyCode.Return);
		Assert.True(host.drew("Can't be reduced any more!"));
		Assert.Equal(1, host.app.scr_flg[660 + 55]);
	}

	// Member 1's slots 865 and 866 both hold attribute 0 (the base slot 864 attribute 1), each
	// capped at level 1: the field skills of attribute 0 stop at level 1 (Skill 0, not Skill 1)
	// though that attribute is at level 6.
	[Fact]
	public void RepeatedAttributeKeepsItsCap()
	{
		GameHost host = open();
		gameSystem.GameLib app = host.app;
		app.scr_hensu[864] = 1;
		app.scr_hensu[865] = 0;
		app.scr_hensu[866] = 0;
		app.scr_hensu[867] = -1;
		app.scr_hensu[840] = 1;
		app.scr_hensu[848] = 1;
		app.scr_hensu[896] = 5;
		host.game.sint_bit_set(app, app.scr_hensu, 602, 15, 1 + 1, 1);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		host.key(KeyCode.RightArrow);
		Assert.Equal(0, app.use_zoku_tbl[app.selGrp]);
		Assert.Equal(1, app.have_item_list_max);
		Assert.Equal(0, app.have_item_list[0]);
	}

	// The paid shop's save screen closed unsaved takes the bought item back and rebuilds the
	// owned-item list: of 258 kinds owned (items 1-99, equipment and gems 180-299, key items
	// 300-338) none is dropped.
	[Fact]
	public void OwnedListAfterTheShopSaveScreen()
	{
		GameHost host = open();
		gameSystem.GameLib app = host.app;
		app.kakin_hensu[0] = 350;
		app.sys_save[47] = 1;
		app.scr_hensu[20] = 88;
		app.scr_hensu[1237] = 0;
		for (int id = 1; id < 339; id++)
		{
			if (id < 100 || id >= 180)
			{
				app.scr_flg[id < 300 ? 660 + id : 600 + id - 300] = 1;
				app.scr_hensu[1238 + app.scr_hensu[1237]++] = (short)id;
			}
		}
		typeof(gameSystem).GetMethod("save_data_write", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { app, 0 });
		foreach (KeyCode k in new[] { KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return })
		{
			host.key(k);
		}
		Assert.True(host.drew("Member 1  Lv 1"));
		host.key(KeyCode.Escape);
		Assert.Equal(0, app.scr_flg[600 + 39]);
		Assert.Equal(258, app.scr_hensu[1237]);
		Assert.Equal(230, app.scr_hensu[1238 + 99 + 50]);
	}
}
