using UnityEngine;

// Party and stats, items.
//
// The six stats, by the numbers the callers pass (0 max HP, 1 max MP, 2 STR, 3 VIT, 4 INT,
// 5 SPD), are each kept in scr_hensu in three parts, one word a character (chr 0-7):
//   part 0  the level part        lvup_dat_set adds to it at each level
//   part 1  the bought part       items and gems add to it (stat_add_set mode 1)
//   part 2  the worn part         what the worn gems lend (item_soubi_sub)
// The screens add the three up (gameSystem_stat_draw.cs bar_tbl, gameSystem_ply_stat_draw.cs). Max HP runs to 99999, so each
// of its parts is two words (sint_get2): 402/1123, 482/1131, 538/1139 + chr. Current HP is
// 394/1115 + chr, current MP 410 + chr.
public partial class gameBase
{
	public static readonly int[][] stat_idx_tbl =
	{
		new int[] { 402, 482, 538 },
		new int[] { 418, 554, 730 },
		new int[] { 474, 562, 936 },
		new int[] { 490, 570, 944 },
		new int[] { 498, 586, 960 },
		new int[] { 506, 578, 952 },
	};
	public static readonly int[] stat_hp_hi_tbl = { 1123, 1131, 1139 };
	public static readonly int[] stat_max_tbl = { 99999, 9999, 9999, 9999, 9999, 9999 };

	public int stat_part_get(gameSystem.GameLib app, int chr, int stat, int part)
	{
		if (stat == 0)
		{
			return sint_get2(app, app.scr_hensu, stat_idx_tbl[0][part] + chr, stat_hp_hi_tbl[part] + chr);
		}
		return app.scr_hensu[stat_idx_tbl[stat][part] + chr];
	}

	public void stat_part_set(gameSystem.GameLib app, int chr, int stat, int part, int num)
	{
		if (stat == 0)
		{
			sint_set2(app, app.scr_hensu, stat_idx_tbl[0][part] + chr, stat_hp_hi_tbl[part] + chr, num);
		}
		else
		{
			app.scr_hensu[stat_idx_tbl[stat][part] + chr] = (short)num;
		}
	}

	/// <summary>
	/// Stat stat of character chr: mode 0 all three parts, mode 2 the base value (level and
	/// bought parts, without what is worn).
	/// </summary>
	public int get_stat(gameSystem.GameLib app, int chr, int stat, int mode)
	{
		int num = stat_part_get(app, chr, stat, 0) + stat_part_get(app, chr, stat, 1);
		if (mode == 0)
		{
			num += stat_part_get(app, chr, stat, 2);
		}
		return num;
	}

	/// <summary>
	/// Adds add to part mode of stat stat of character chr. The base value stops at the stat's
	/// cap (99999 max HP, 9999 the others).
	/// </summary>
	public void stat_add_set(gameSystem.GameLib app, int chr, int stat, int add, int mode)
	{
		int num = stat_part_get(app, chr, stat, mode) + add;
		int max = stat_max_tbl[stat] - get_stat(app, chr, stat, 2) + stat_part_get(app, chr, stat, mode);
		if (num > max)
		{
			num = max;
		}
		stat_part_set(app, chr, stat, mode, num);
	}

	/// <summary>
	/// Parameter para of character chr: 2-5 STR, VIT, INT, SPD, 6 current HP, 8 max HP, 9 max MP.
	/// </summary>
	public int chr_para_get(gameSystem.GameLib app, int chr, int para)
	{
		if (para >= 2 && para <= 5)
		{
			return get_stat(app, chr, para, 0);
		}
		if (para == 6)
		{
			return sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr);
		}
		if (para == 8)
		{
			return get_stat(app, chr, 0, 0);
		}
		if (para == 9)
		{
			return get_stat(app, chr, 1, 0);
		}
		return 0;
	}

	/// <summary>
	/// The walking pattern set of the player when chr leads: the sets of the members follow
	/// KEY_DIR_ALL (55), the leader 0's, which gchr_disp tests for.
	/// </summary>
	public int get_ply_ptn(gameSystem.GameLib app, int chr)
	{
		return gameSystem.KEY_DIR_ALL + chr;
	}
}

public partial class gameSystem
{
	// Growth of the level part at each level: max HP, max MP, STR, VIT, INT, SPD.
	int[] lvup_add_tbl = { 12, 3, 2, 2, 2, 2 };

	// Effects (item_dat_tbl[id][2]) of the items that raise the battle's experience and gold.
	const int ITEM_EFE_EXP_UP = 40;
	const int ITEM_EFE_GOLD_UP = 41;

	/// <summary>
	/// Party members in battle who are alive and not left out (btl_chr_flg 524288).
	/// </summary>
	int living_chr_get(GameLib app, int mode)
	{
		int num = 0;
		for (int i = 0; i < app.btl_ply_max; i++)
		{
			if (app.btl_chr_hp[i] > 0 && (app.btl_chr_flg[i] & 524288) == 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Party members in battle who are left out (btl_chr_flg 524288).
	/// </summary>
	int jyogai_chk(GameLib app, int mode)
	{
		int num = 0;
		for (int i = 0; i < app.btl_ply_max; i++)
		{
			if ((app.btl_chr_flg[i] & 524288) != 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// The party slot of character chr, -1 when it is not in the party.
	/// </summary>
	int get_party_idx(GameLib app, int chr)
	{
		for (int i = 0; i < 6; i++)
		{
			if (app.scr_hensu[269 + i] == chr)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Loads the new level of character chr into its level part; mode 1 then fills HP and MP.
	/// </summary>
	void lvup_dat_set(GameLib app, int chr, int mode)
	{
		for (int i = 0; i < 6; i++)
		{
			int num = stat_part_get(app, chr, i, 0) + lvup_add_tbl[i];
			if (num > stat_max_tbl[i])
			{
				num = stat_max_tbl[i];
			}
			stat_part_set(app, chr, i, 0, num);
		}
		if (mode == 1)
		{
			sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, get_stat(app, chr, 0, 0));
			app.scr_hensu[410 + chr] = (short)get_stat(app, chr, 1, 0);
		}
	}

	/// <summary>
	/// How many skills party slot idx learned in this battle (the filled head of btl_get_skill).
	/// </summary>
	int now_get_skill_max(GameLib app, int idx)
	{
		int i = 0;
		while (i < 30 && app.btl_get_skill[idx][i] != 0)
		{
			i++;
		}
		return i;
	}

	/// <summary>
	/// MP the skill costs party slot idx: its cost sp less what the skill's level takes off
	/// (bskill_pw_get mode 3). Enemies pay the cost as it is.
	/// </summary>
	int ace_shouhi_sp_get(GameLib app, int idx, int sp, int skill_no)
	{
		if (app.battle_flg && idx >= app.btl_ply_max)
		{
			return sp;
		}
		return bskill_pw_get(app, app.scr_hensu[269 + idx], skill_no, sp, 3);
	}

	/// <summary>
	/// Power of skill skl_no (skill_data_tbl column 7) as party slot chr_idx uses it, raised by
	/// the skill's level the way pow_mode of bskill_pw_get says.
	/// </summary>
	int skl_pw_data_get(GameLib app, int skl_no, int chr_idx, int pow_mode)
	{
		int pow = skill_data_tbl[skl_no][7];
		if (!app.battle_flg || chr_idx < app.btl_ply_max)
		{
			pow = bskill_pw_get(app, app.scr_hensu[269 + chr_idx], skl_no, pow, pow_mode);
		}
		return pow;
	}

	/// <summary>
	/// The attribute of a skill: the group of skl_start_tbl / skl_max_tbl it lies in, -1 none.
	/// </summary>
	int skill_zoku_get(int skill_no)
	{
		for (int i = 0; i < skl_start_tbl.Length; i++)
		{
			if (skill_no >= skl_start_tbl[i] && skill_no < skl_start_tbl[i] + skl_max_tbl[i])
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// What a party member in a pinch (HP under a fifth of max, the red HP of the screens) adds
	/// to param: half of it. Enemies and members in good health add nothing.
	/// </summary>
	int hinshi_param_get(GameLib app, int idx, int param)
	{
		if (idx < app.btl_ply_max && app.btl_chr_hp[idx] > 0 && app.btl_chr_hp_max[idx] / 5 > app.btl_chr_hp[idx])
		{
			return param / 2;
		}
		return 0;
	}

	/// <summary>
	/// Moves item_chk_cnt (one when not set) of item id into (mode 1) or out of (mode 0) the
	/// stock, which holds 0 to 99; then item_chk_cnt is one again.
	/// </summary>
	void item_chk(GameLib app, int id, int mode)
	{
		int idx = 660 + id;
		if (id >= 300)
		{
			idx = 600 + id - 300;
		}
		int num = app.item_chk_cnt;
		if (num <= 0)
		{
			num = 1;
		}
		if (mode == 0)
		{
			num = -num;
		}
		num += app.scr_flg[idx];
		if (num > 99)
		{
			num = 99;
		}
		else if (num < 0)
		{
			num = 0;
		}
		app.scr_flg[idx] = (sbyte)num;
		app.item_chk_cnt = 1;
		// An item got goes on the owned-item list once (have_item_list_reset takes it off).
		if (mode != 0 && have_item_list_chk(app, id) == 0)
		{
			have_item_list_add(app, id);
		}
	}

	/// <summary>
	/// Whether num draws of refining kind (gatya_seed_item_tbl row) could take an item it gives
	/// past 99: 0 when none can, else (how many items << 16) | the first such item.
	/// </summary>
	int get_have_seed_max(GameLib app, int kind, int num)
	{
		int cnt = 0;
		int first = 0;
		foreach (short[][] band in gatya_seed_item_tbl[kind])
		{
			foreach (short[] entry in band)
			{
				foreach (short id in entry)
				{
					if (id >= 0 && get_have_item_num(app, id, 0) + num > 99)
					{
						if (cnt == 0)
						{
							first = id;
						}
						cnt++;
					}
				}
			}
		}
		if (cnt == 0)
		{
			return 0;
		}
		return (cnt << 16) | first;
	}

	/// <summary>
	/// Chests on map map: the sum of the map's positive entries in map_item_max_tbl.
	/// </summary>
	int map_item_max_get(GameLib app, int map)
	{
		int num = 0;
		for (int i = 0; i < map_item_max_tbl[map].Length; i++)
		{
			if (map_item_max_tbl[map][i] > 0)
			{
				num += map_item_max_tbl[map][i];
			}
		}
		return num;
	}

	/// <summary>
	/// 0 when item id raises the battle's experience or gold and that is already raised.
	/// </summary>
	int exp_up_item_use_chk(GameLib app, int id)
	{
		if (item_dat_tbl[id][2] == ITEM_EFE_EXP_UP && app.btl_exp_up_flg)
		{
			return 0;
		}
		if (item_dat_tbl[id][2] == ITEM_EFE_GOLD_UP && app.btl_gold_up_flg)
		{
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// 1 when party slot idx may come down from flight; 0 while a worn accessory of the flight
	/// effect (61, the item effect that lifts) holds it up.
	/// </summary>
	int fly_down_chk(GameLib app, int idx)
	{
		int chr = app.scr_hensu[269 + idx];
		int[] ace = { 530, 466, 594 };
		for (int i = 0; i < 3; i++)
		{
			int id = app.scr_hensu[ace[i] + chr];
			if (id >= 100 && item_dat_tbl[id][2] == 61)
			{
				return 0;
			}
		}
		return 1;
	}

	/// <summary>
	/// The vehicle the player rides on the world map (scr_flg[23]: 1 ship, 2 airship), 0 none.
	/// </summary>
	int world_flg_ride_map_get(GameLib app, int mode)
	{
		if (app.scr_hensu[299] > 0)
		{
			return 0;
		}
		return app.scr_flg[KEY_DIR_23];
	}

	/// <summary>
	/// The story step the world map marks: the story progress scr_hensu[KEY_DIR_6].
	/// </summary>
	short get_now_quest(GameLib app, sbyte[] flg, int mode)
	{
		return app.scr_hensu[KEY_DIR_6];
	}

	/// <summary>
	/// The world the story is in: 1 once the story progress reaches 120, 0 before.
	/// </summary>
	int get_now_world(GameLib app)
	{
		if (app.scr_hensu[KEY_DIR_6] >= KEY_ALL_WORK_IDX)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The icon pattern of item id: seeds 328 on (as the farm draws them), weapons the icon of
	/// their type (KEY_SENSOR_INIT 54 on, as the skill icons of the types), armour 58,
	/// accessories 59 (the icons of the empty slots), other items 60.
	/// </summary>
	int get_item_icon(int id)
	{
		if (id >= KEY_DIR_14 && id < KEY_DIR_14 + 10)
		{
			return 328 + id - KEY_DIR_14;
		}
		if (id >= 100 && id < 180)
		{
			return KEY_SENSOR_INIT + item_dat_tbl[id][1];
		}
		if (id >= 180 && id < 230)
		{
			return 58;
		}
		if (id >= 230 && id < 300)
		{
			return 59;
		}
		return 60;
	}
}
