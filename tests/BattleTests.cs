using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Battle: a battle won from the field's soldier; the defeat menu (revive refused without
// 50 stones, retry, revive, return); a skill refused without MP, an item, the retreat.
public class BattleTests
{
	// The battle against enemy group grp, started as the field's script starts it.
	static GameHost start(int grp)
	{
		GameHost host = new GameHost();
		host.wait(25);
		typeof(gameSystem).GetMethod("btl_start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app, grp });
		host.wait(10);
		return host;
	}

	// The battle of group 0, its monster of 999 HP; member 1 knows skill skl and has sp MP.
	static GameHost start_skill(int skl, int sp)
	{
		GameHost host = start(0);
		host.app.btl_chr_hp[3] = host.app.btl_chr_hp_write[3] = 999;
		host.game.sint_bit_set(host.app, host.app.scr_hensu, 602 + host.app.scr_hensu[269] * 15, 15, skl + 1, 1);
		host.app.btl_chr_sp[0] = host.app.btl_chr_sp_write[0] = (short)sp;
		return host;
	}

	// Attack (the top command), then the first enemy's cell.
	static void attack(GameHost host)
	{
		host.tap(900, 170);
		host.tap(880, 340);
	}

	// The party attacks whenever it chooses until btl_pha is pha.
	static void fight_until(GameHost host, int pha)
	{
		for (int n = 0; n < 1000 && host.app.btl_pha != pha; n++)
		{
			if (host.app.btl_pha == 2)
			{
				attack(host);
			}
			else
			{
				host.wait(1);
			}
		}
		host.wait(40);
	}

	// The others defend until member 1's next commands.
	static void defend_until_member_1(GameHost host)
	{
		for (int n = 0; n < 1000 && (host.app.btl_pha != 2 || host.app.btl_act_que_tbl[0] != 0); n++)
		{
			if (host.app.btl_pha == 2)
			{
				host.tap(900, 500);
			}
			host.wait(1);
		}
	}

	[Fact]
	public void WinFromTheField()
	{
		GameHost host = new GameHost();
		host.wait(25);
		int gold = host.game.sint_get(host.app, host.app.scr_hensu, 308);
		// The soldier at 7,8 of map 1: "btl 0", one monster of 30 HP.
		foreach (KeyCode k in new KeyCode[] { KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return })
		{
			host.key(k);
		}
		host.wait(10);
		Assert.Equal(34, host.app.gamPha);
		Assert.Equal(2, host.app.btl_pha);
		attack(host);
		host.wait(30);
		Assert.Equal(15, host.app.btl_chr_hp[3]);
		Assert.True(host.drew("attacks! Monster 0 takes 15 damage."));
		Assert.True(host.drew("\"15\" 807 174"));
		// A second won battle (scr_hensu[1077]), member 2's stats below members 1 and 3's: it eats
		// the smallest gem of a kind, which raises two stats.
		host.app.scr_hensu[1077] = 1;
		for (int s = 0; s < 6; s++)
		{
			host.game.stat_add_set(host.app, 0, s, 100, 1);
			host.game.stat_add_set(host.app, 2, s, 100, 1);
		}
		fight_until(host, 19);
		Assert.True(host.drew("Level Up!"));
		Assert.Contains((int)host.app.eat_gem_no, new int[] { 230, 233, 236, 239 });
		Assert.True(host.drew("Gem " + host.app.eat_gem_no));
		Assert.Equal(2, host.app.eat_gem_msg.Split('･').Length);
		for (int n = 0; n < 8 && host.app.gamPha != 10; n++)
		{
			host.key(KeyCode.Return);
			host.wait(10);
		}
		host.wait(30);
		Assert.Equal(10, host.app.gamPha);
		Assert.Equal(gold + 15, host.game.sint_get(host.app, host.app.scr_hensu, 308));
		Assert.Equal(1, host.app.scr_hensu[738]);
		Assert.Equal(25, host.game.sint_get(host.app, host.app.scr_hensu, 808));
		Assert.Equal(1, host.app.scr_flg[661]);
		// The counters of the battle: best damage, best combo, gold won; the battle's map.
		Assert.Equal(15, host.game.sint_get(host.app, host.app.scr_hensu, 1103));
		Assert.Equal(2, host.app.scr_hensu[1012]);
		Assert.Equal(15, host.game.sint_get(host.app, host.app.scr_hensu, 1097));
		Assert.Equal(1, host.app.scr_hensu[317]);
	}

	[Fact]
	public void DefeatReviveRetryReturn()
	{
		GameHost host = start(2);
		fight_until(host, 20);
		Assert.True(host.drew("Revive fully restored (50 Alchemy Stones)"));
		// No stones: revive is refused, the menu stays.
		host.key(KeyCode.Return);
		host.wait(30);
		Assert.Equal(20, host.app.btl_pha);
		Assert.Equal(0, host.app.q_active2);
		// Retry: the battle from its snapshot, everyone at full HP.
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.wait(40);
		Assert.Equal(2, host.app.btl_pha);
		Assert.Equal(host.app.btl_chr_hp_max[0], host.app.btl_chr_hp[0]);
		Assert.Equal(host.app.btl_chr_hp_max[3], host.app.btl_chr_hp[3]);
		// Revive with 60 stones: the battle goes on restored; 50 are spent when it ends.
		fight_until(host, 20);
		host.game.sint_set(host.app, host.app.kakin_hensu, 0, 60);
		host.key(KeyCode.Return);
		host.wait(30);
		Assert.Equal(34, host.app.gamPha);
		Assert.NotEqual(20, host.app.btl_pha);
		Assert.Equal(-50, host.app.btl_shouhi_agp_num);
		fight_until(host, 20);
		// 10 stones left: revive refused again; return to the map.
		host.key(KeyCode.Return);
		host.wait(30);
		Assert.Equal(20, host.app.btl_pha);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.DownArrow);
		host.key(KeyCode.Return);
		host.wait(45);
		Assert.Equal(10, host.app.gamPha);
		Assert.Equal(10, host.game.sint_get(host.app, host.app.kakin_hensu, 0));
		Assert.False(host.app.battle_flg);
	}

	// MENU at the commands: the main menu, its leader rotation and Strategy's formation shut;
	// Strategy sets everyone "Defense first!" and returns to the commands; Auto then defends only;
	// System's quit settles a revive's pending 50 stones.
	[Fact]
	public void MenuTacticsAutoQuit()
	{
		GameHost host = start(0);
		host.key(KeyCode.Space);
		Assert.Equal(1, host.app.btl_jump);
		// Change leader and Formation stay shut: the battle keeps HP and MP by the party's order.
		int leader = host.app.scr_hensu[269];
		host.key(KeyCode.UpArrow);
		host.key(KeyCode.Return);
		Assert.Equal(leader, host.app.scr_hensu[269]);
		host.key(KeyCode.DownArrow);
		host.app.selMnu = host.app.sel_ctrl_idx = 7;
		host.key(KeyCode.Return);
		host.key(KeyCode.Return);
		Assert.False(host.drew("Choose two characters to swap."));
		foreach (KeyCode k in new KeyCode[] { KeyCode.RightArrow, KeyCode.Return, KeyCode.Return, KeyCode.UpArrow, KeyCode.Return, KeyCode.Escape, KeyCode.Escape })
		{
			host.key(k);
		}
		Assert.Equal(4, host.app.scr_hensu[1013 + host.app.scr_hensu[270]]);
		Assert.Equal(0, host.app.mnuFlg);
		Assert.Equal(2, host.app.btl_pha);
		host.tap(40, 410);
		host.wait(200);
		Assert.True(host.drew("Member 2 defends."));
		Assert.Equal(30, host.app.btl_chr_hp[3]);
		host.tap(40, 410);
		fight_until(host, 2);
		host.game.sint_set(host.app, host.app.kakin_hensu, 0, 60);
		host.app.btl_shouhi_agp_num = -50;
		host.key(KeyCode.Space);
		host.app.selMnu = host.app.sel_ctrl_idx = 8;
		foreach (KeyCode k in new KeyCode[] { KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.Return })
		{
			host.key(k);
		}
		host.wait(60);
		Assert.Equal(10, host.game.sint_get(host.app, host.app.kakin_hensu, 0));
	}

	[Fact]
	public void SkillItemRetreat()
	{
		GameHost host = start(0);
		int gold = host.game.sint_get(host.app, host.app.scr_hensu, 308);
		// Member 1 knows skills 0 and 68 (3 MP) but has 2 MP: the row of 68 is refused.
		host.game.sint_bit_set(host.app, host.app.scr_hensu, 602 + host.app.scr_hensu[269] * 15, 15, 68 + 1, 1);
		host.app.scr_flg[661] = 1;
		host.app.btl_chr_sp[0] = host.app.btl_chr_sp_write[0] = 2;
		host.tap(900, 280);
		host.tap(576, 590);
		Assert.True(host.drew("Skill 68"));
		host.tap(270, 258);
		Assert.Equal(3, host.app.btl_pha);
		host.app.btl_chr_sp[0] = host.app.btl_chr_sp_write[0] = 10;
		host.tap(270, 258);
		host.tap(880, 340);
		host.wait(30);
		Assert.Equal(7, host.app.btl_chr_sp[0]);
		Assert.True(host.drew("Member 1: Skill 68"));
		Assert.True(host.app.btl_chr_hp[3] < 30);
		// Member 2: the item on itself; the last one is gone.
		host.tap(900, 390);
		host.tap(400, 170);
		// Member 2 targets itself: member 1 is no target.
		Assert.Equal(-1, System.Array.IndexOf(host.app.btl_tag_set_tbl, (short)0));
		host.key(KeyCode.Return);
		host.wait(30);
		Assert.Equal(0, host.app.scr_flg[661]);
		// Member 3 retreats: the field, no rewards.
		host.tap(40, 210);
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.wait(10);
		Assert.True(host.drew("retreated!"));
		host.wait(40);
		Assert.Equal(10, host.app.gamPha);
		Assert.Equal(gold, host.game.sint_get(host.app, host.app.scr_hensu, 308));
		Assert.Equal(0, host.app.scr_hensu[738]);
	}

	[Fact]
	public void SemiAutoRepeatsTheLastCommand()
	{
		GameHost host = start_skill(68, 10);
		// Member 1 uses skill 68 on the monster; the others defend until its next turn.
		host.tap(900, 280);
		host.tap(576, 590);
		host.tap(270, 258);
		host.tap(880, 340);
		defend_until_member_1(host);
		host.wait(2);
		// The semi-auto button names skill 68 and takes it to the monster's panel again.
		Assert.True(host.drew("text \"Skill 68\" 82"));
		host.tap(40, 500);
		Assert.Equal(7, host.app.btl_pha);
		Assert.Equal(68, host.app.skillIdxSta);
	}

	// The skill list in tabs: member 1 takes skill 33 from its second tab (UP to the tabs,
	// RIGHT, DOWN, SELECT); on its next turn the list opens on that tab, the cursor on skill 33.
	[Fact]
	public void SkillListReopensOnTheLastSkill()
	{
		GameHost host = start_skill(33, 30);
		host.tap(900, 280);
		foreach (KeyCode k in new KeyCode[] { KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return })
		{
			host.key(k);
		}
		defend_until_member_1(host);
		host.tap(900, 280);
		Assert.Equal(1, host.app.selGrp);
		Assert.Equal(33, host.app.have_item_list[host.app.itemIdx]);
		Assert.True(host.drew("text \"Skill 33\""));
	}

	// Skill 0 heals as on the field (150% of INT 8: 12); the revive item (16) raises a fallen
	// member; Bronze Hard names its rule.
	[Fact]
	public void HealReviveRules()
	{
		GameHost host = start(0);
		host.app.scr_flg[676] = 1;
		host.app.btl_chr_hp[0] = host.app.btl_chr_hp_write[0] = 20;
		host.app.btl_chr_hp[1] = host.app.btl_chr_hp_write[1] = 0;
		host.tap(900, 280);
		host.tap(270, 258);
		host.key(KeyCode.Return);
		host.wait(10);
		Assert.Equal(32, host.app.btl_chr_hp[0]);
		while (host.app.btl_pha != 2)
		{
			host.wait(1);
		}
		// The revive by a tap on the fallen member's row.
		host.tap(900, 390);
		host.tap(400, 170);
		host.tap(890, 420);
		host.wait(10);
		Assert.True(host.app.btl_chr_hp[1] > 0);
		Assert.Equal(0, host.app.scr_flg[676]);

		host = new GameHost();
		host.wait(25);
		foreach (KeyCode k in new KeyCode[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.RightArrow })
		{
			host.key(k);
		}
		Assert.True(host.drew("Damage to the party doubled"));
	}

	// A hit that would fell a member whose weapon has effect 94 (non_death_chk) leaves it 1 HP.
	[Fact]
	public void NonDeathKeepsOne()
	{
		GameHost host = start(2);
		int chr = host.app.scr_hensu[269];
		host.app.scr_hensu[514 + chr] = 100;
		host.app.scr_hensu[1694 + chr] = 1;
		host.app.scr_hensu[1800 + 11 + 6] = 94;
		host.app.scr_hensu[1800 + 11 + 2] = 1;
		for (int n = 0; n < 3000 && (host.app.btl_chr_hp[1] > 0 || host.app.btl_chr_hp[2] > 0 || host.app.btl_pha != 2); n++)
		{
			if (host.app.btl_pha == 2)
			{
				attack(host);
			}
			host.wait(1);
		}
		Assert.Equal(1, host.app.btl_chr_hp[0]);
	}

	// The colosseum's cup list left with BACK: the soldier's battle still offers Retreat,
	// and a match after it still does not.
	[Fact]
	public void RetreatAfterTheColosseum()
	{
		GameHost host = new GameHost();
		host.wait(25);
		foreach (KeyCode k in new KeyCode[] { KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Escape,
			KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return })
		{
			host.key(k);
		}
		host.wait(10);
		host.tap(40, 210);
		Assert.True(host.drew("Retreat from battle?"));
		host.key(KeyCode.RightArrow);
		host.key(KeyCode.Return);
		host.wait(50);
		Assert.Equal(10, host.app.gamPha);
		foreach (KeyCode k in new KeyCode[] { KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.DownArrow,
			KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return })
		{
			host.key(k);
		}
		host.wait(10);
		Assert.Equal(16, host.app.btl_grp);
		Assert.False(host.app.btl_esc_flg);
	}

	// Equipment effect 80: a hit in a combo of 100 gets its combo bonus (+20%) and +100%
	// once, 15 -> 18 -> 36, however long the combo.
	[Fact]
	public void ComboEffectAppliedOnce()
	{
		GameHost host = start(0);
		int chr = host.app.scr_hensu[269];
		host.app.btl_chr_hp[3] = host.app.btl_chr_hp_write[3] = host.app.btl_chr_hp_max[3] = 999;
		host.app.scr_hensu[514 + chr] = 100;
		host.app.scr_hensu[1694 + chr] = 1;
		host.app.scr_hensu[1800 + 11 + 6] = 80;
		host.app.scr_hensu[1800 + 11 + 2] = 1;
		host.app.skl_combo_num = 100;
		attack(host);
		host.wait(30);
		Assert.Equal(999 - 36, host.app.btl_chr_hp[3]);
	}

	// Models reset while a member picks an ally (btl_pha 6, as after the app resumes): every
	// visible member gets its own colour back, not only the acting one; loading the
	// models (mode 0) reads each motion's own layer whatever the character number.
	[Fact]
	public void ModelsResetForEveryMember()
	{
		GameHost host = start(0);
		host.tap(900, 280);
		host.tap(270, 258);
		Assert.Equal(6, host.app.btl_pha);
		host.app.btl_chr_alpha_now[1] = host.app.btl_chr_alpha_now[2] = 0.5f;
		typeof(gameSystem).GetMethod("btl_alpha_pos_rreset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, new object[] { host.app });
		Assert.Equal(new float[] { 1f, 1f, 1f }, host.app.btl_chr_alpha_now[0..3]);
		typeof(gameSystem).GetMethod("btl_chr_fbx_road", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host.game, BindingFlags.DoNotWrapExceptions, null, new object[] { host.app, 0 }, null);
	}
}
