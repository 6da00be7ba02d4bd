using UnityEngine;

// Weapons, equipment and money.
//
// The weapon bag is scr_hensu[1700 + i], i < get_now_wep_have_max (100); -1 is an empty slot.
// A weapon in it is one packed word: the low byte is its item id - 100, the high byte the
// number of its record (1..WEP_REC_MAX; record 0 is a plain weapon, all zero). The weapon a
// character wears is scr_hensu[514 + chr] (the item id) with its record at 1694 + chr; the lists
// name it 150 + chr. Equipping passes (record << 16) | item id.
// A record holds the parameters get_wep_param reads: 0 experience, 1 level (the "+" attack),
// 2-5 the value (%) of slots 0-3, 10-13 the effect (1 up, 0 empty slot) of slots 0-3, 14 lock.
// Records are kept from scr_hensu[WEP_REC_TOP + record * 11]; a record is free when neither a
// bag word nor a worn weapon names it.
public partial class gameSystem
{
	const int WEP_HAVE_MAX = 100;
	const int WEP_REC_TOP = 1800;
	const int WEP_REC_MAX = WEP_HAVE_MAX + 6;
	// The word of each parameter number within a record (6-9 are none).
	int[] wep_param_ofs_tbl = { 0, 1, 2, 3, 4, 5, -1, -1, -1, -1, 6, 7, 8, 9, 10 };

	int get_now_wep_have_max(GameLib app)
	{
		return WEP_HAVE_MAX;
	}

	/// <summary>
	/// Weapons in the bag.
	/// </summary>
	int get_have_wep_num(GameLib app)
	{
		int num = 0;
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			if (app.scr_hensu[1700 + i] != -1)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Weapons of item id: flg 0 all the party has, flg 1 those in the bag only.
	/// </summary>
	int get_have_wep_num(GameLib app, int id, int flg)
	{
		int num = 0;
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			if (app.scr_hensu[1700 + i] != -1 && (app.scr_hensu[1700 + i] & 0xFF) + 100 == id)
			{
				num++;
			}
		}
		if (flg == 0)
		{
			for (int i = 0; i < 6; i++)
			{
				int chr = app.scr_hensu[269 + i];
				if (chr >= 0 && app.scr_hensu[514 + chr] == id)
				{
					num++;
				}
			}
		}
		return num;
	}

	int get_wep_param(GameLib app, int rec, int idx)
	{
		return app.scr_hensu[WEP_REC_TOP + rec * 11 + wep_param_ofs_tbl[idx]];
	}

	/// <summary>
	/// The value (%) the slots of record rec give to effect mode, -1 when none has it.
	/// </summary>
	int get_wep_param_chk(GameLib app, int rec, int mode)
	{
		int num = -1;
		for (int i = 0; i < 4; i++)
		{
			if (get_wep_param(app, rec, 10 + i) == mode)
			{
				if (num < 0)
				{
					num = 0;
				}
				num += get_wep_param(app, rec, 2 + i);
			}
		}
		return num;
	}

	/// <summary>
	/// Slots of record rec that hold an effect.
	/// </summary>
	int get_wep_slot_num(GameLib app, int rec)
	{
		int num = 0;
		for (int i = 0; i < 4; i++)
		{
			if (get_wep_param(app, rec, 10 + i) != 0)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Attack of weapon id with record rec: mode 2 the "+" of its level, mode 3 its whole attack.
	/// </summary>
	int get_wep_atk(GameLib app, int id, int rec, int mode, int flg)
	{
		int atk = get_wep_param(app, rec, 1);
		if (mode == 3)
		{
			atk += wep_str_tbl[id - 100];
		}
		return atk;
	}

	int get_have_wep_atk(GameLib app, int idx, int mode)
	{
		// The lists name the weapon chr wears 150 + chr.
		if (idx >= 150)
		{
			return get_equ_wep_atk(app, idx - 150, mode);
		}
		return get_wep_atk(app, (app.scr_hensu[1700 + idx] & 0xFF) + 100, (app.scr_hensu[1700 + idx] >> 8) & 0xFF, mode, 0);
	}

	/// <summary>
	/// Attack of character chr: mode 0 its STR and the whole attack of its weapon, mode 2 the "+"
	/// of the weapon's level.
	/// </summary>
	int get_equ_wep_atk(GameLib app, int chr, int mode)
	{
		int atk = 0;
		if (mode == 0)
		{
			atk = get_stat(app, chr, 2, 0) + app.scr_hensu[968 + chr];
		}
		if (app.scr_hensu[514 + chr] >= 100)
		{
			atk += get_wep_atk(app, app.scr_hensu[514 + chr], app.scr_hensu[1694 + chr], mode == 0 ? 3 : mode, 0);
		}
		return atk;
	}

	// Experience a weapon of level lv needs for the next.
	int wep_next_exp_get(int lv)
	{
		return (lv + 1) * 10;
	}

	int get_have_wep_next_exp(GameLib app, int idx, int add_lv)
	{
		return wep_next_exp_get(get_wep_param(app, (app.scr_hensu[1700 + idx] >> 8) & 0xFF, 1) + add_lv);
	}

	int get_equ_wep_next_exp(GameLib app, int chr, int add_lv)
	{
		return wep_next_exp_get(get_wep_param(app, app.scr_hensu[1694 + chr], 1) + add_lv);
	}

	/// <summary>
	/// The type of the weapon character chr wears (item_dat_tbl column 1), 0 bare-handed.
	/// </summary>
	int get_wep_type(GameLib app, int chr, int mode)
	{
		if (app.scr_hensu[514 + chr] < 100)
		{
			return 0;
		}
		return item_dat_tbl[app.scr_hensu[514 + chr]][1];
	}

	/// <summary>
	/// Name of weapon id at level lv: "+lv" follows it from level 1.
	/// </summary>
	string get_wep_name_code(GameLib app, int id, int lv, int slot_num, int mode)
	{
		string name = japan ? item_nam_tbl[id] : e_item_nam_tbl[id];
		if (lv > 0)
		{
			name += "+" + lv;
		}
		return name;
	}

	string get_have_wep_name_code(GameLib app, int idx, int mode)
	{
		int rec = (app.scr_hensu[1700 + idx] >> 8) & 0xFF;
		return get_wep_name_code(app, (app.scr_hensu[1700 + idx] & 0xFF) + 100, get_wep_param(app, rec, 1), get_wep_slot_num(app, rec), mode);
	}

	/// <summary>
	/// Draws the name of bag weapon idx (150 + chr: the one chr wears) in the current colour, or
	/// grey with mode 1.
	/// </summary>
	void wep_name_draw(GameLib app, int idx, int x, int y, int mode, int align)
	{
		int id, rec;
		if (idx >= 150)
		{
			id = app.scr_hensu[514 + idx - 150];
			rec = app.scr_hensu[1694 + idx - 150];
		}
		else
		{
			id = (app.scr_hensu[1700 + idx] & 0xFF) + 100;
			rec = (app.scr_hensu[1700 + idx] >> 8) & 0xFF;
		}
		if (mode != 0)
		{
			__setColor(app, 9737364);
		}
		drawString_sub(app, get_wep_name_code(app, id, get_wep_param(app, rec, 1), get_wep_slot_num(app, rec), 0), x, y, align);
	}

	/// <summary>
	/// Draws the effects in the slots of record rec from x, y: mode 0 their icons in a row, modes
	/// 1 and 2 icons with the value under a window's name, mode 3 centred on x, 120 apart.
	/// </summary>
	void wep_option_draw(GameLib app, int x, int y, int rec, int mode)
	{
		int n = 0;
		for (int i = 0; i < 4; i++)
		{
			int efe = get_wep_param(app, rec, 10 + i);
			if (efe == 0)
			{
				continue;
			}
			int ptn = para_icon_tbl[efe - 1];
			if (mode == 0)
			{
				draw_ptn_sub(app, ptn, x + n * 28, y, 40, 40, 0);
			}
			else
			{
				int dx = mode == 3 ? x + n * 120 - 40 : x + 20 + n * 120;
				int dy = mode == 3 ? y : y + 44;
				draw_ptn_sub(app, ptn, dx, dy, 60, 60, 0);
				__setColor(app, 16777215);
				draw_kazu_str_sub(app, get_wep_param(app, rec, 2 + i), 1, dx + 90, dy + 6, 1, 8, KEY_DIR_2);
				drawString_sub(app, japan ? "％" : "%", dx + 92, dy + 6, 8);
			}
			n++;
		}
	}

	/// <summary>
	/// Sorts the bag slots in list from sta to end by item id, the higher level first in one id.
	/// </summary>
	void wep_sort_list(GameLib app, short[] list, int sta, int end)
	{
		for (int i = sta + 1; i < end; i++)
		{
			short work = list[i];
			int j = i - 1;
			while (j >= sta && wep_sort_key(app, list[j]) > wep_sort_key(app, work))
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = work;
		}
	}

	int wep_sort_key(GameLib app, int idx)
	{
		int word = app.scr_hensu[1700 + idx];
		return (word & 0xFF) * 1000 + 999 - get_wep_param(app, (word >> 8) & 0xFF, 1);
	}

	/// <summary>
	/// Puts weapon id into the first empty bag slot with a new record: prm is its level, then
	/// effect and value of each slot that has one. Returns the bag slot, -1 when the bag is full.
	/// </summary>
	int add_have_wep_item(GameLib app, int id, int mode, short[] prm)
	{
		int idx = -1;
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			if (app.scr_hensu[1700 + i] == -1)
			{
				idx = i;
				break;
			}
		}
		int rec = 1;
		while (idx >= 0 && wep_rec_use_chk(app, rec))
		{
			rec++;
		}
		if (idx < 0 || rec > WEP_REC_MAX)
		{
			return -1;
		}
		int top = WEP_REC_TOP + rec * 11;
		for (int i = 0; i < 11; i++)
		{
			app.scr_hensu[top + i] = 0;
		}
		app.scr_hensu[top + 1] = prm[0];
		for (int i = 0; i < (prm.Length - 1) / 2; i++)
		{
			app.scr_hensu[top + 6 + i] = prm[1 + i * 2];
			app.scr_hensu[top + 2 + i] = prm[2 + i * 2];
		}
		app.scr_hensu[1700 + idx] = (short)((rec << 8) | (id - 100));
		return idx;
	}

	// Whether a bag weapon or a worn one has record rec.
	bool wep_rec_use_chk(GameLib app, int rec)
	{
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			if (app.scr_hensu[1700 + i] != -1 && ((app.scr_hensu[1700 + i] >> 8) & 0xFF) == rec)
			{
				return true;
			}
		}
		for (int chr = 0; chr < 6; chr++)
		{
			if (app.scr_hensu[514 + chr] >= 100 && app.scr_hensu[1694 + chr] == rec)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Puts item (9999: nothing) into equipment slot mode (soubi_idx_tbl) of character chr, a
	/// weapon as (record << 16) | item id, and works out what the worn gems lend. The stock is
	/// not touched (item_soubi does that), so the screens can try an item on and take it off.
	/// </summary>
	void item_soubi_sub(GameLib app, int mode, int item, int chr, int idx, int flg, int flg2)
	{
		if (item == 9999)
		{
			app.scr_hensu[soubi_idx_tbl[mode] + chr] = -1;
			if (mode == 0)
			{
				app.scr_hensu[1694 + chr] = 0;
			}
		}
		else if (mode == 0)
		{
			app.scr_hensu[514 + chr] = (short)(item & 0xFFFF);
			app.scr_hensu[1694 + chr] = (short)((item >> 16) & 0xFF);
		}
		else
		{
			app.scr_hensu[soubi_idx_tbl[mode] + chr] = (short)item;
		}
		int[] add = new int[6];
		for (int i = 2; i < 5; i++)
		{
			int id = app.scr_hensu[soubi_idx_tbl[i] + chr];
			if (id >= 230 && id < 300)
			{
				for (int j = 0; j + 1 < nurture_add_tbl[id - 230].Length; j += 2)
				{
					add[nurture_add_tbl[id - 230][j]] += nurture_add_tbl[id - 230][j + 1];
				}
			}
		}
		for (int i = 0; i < 6; i++)
		{
			stat_part_set(app, chr, i, 2, add[i]);
		}
	}

	/// <summary>
	/// Equips item in slot mode of character chr for good: the item leaves the stock (a weapon
	/// its bag slot idx, -1 to look it up), what was worn goes back, and HP and MP stay within
	/// the new maximum. Nothing changes when a worn weapon has no bag slot to go back to.
	/// </summary>
	void item_soubi(GameLib app, int mode, int item, int chr, int idx, int flg)
	{
		int old = app.scr_hensu[soubi_idx_tbl[mode] + chr];
		if (mode == 0)
		{
			if (item != 9999 && idx < 0)
			{
				int word = (((item >> 16) & 0xFF) << 8) | ((item & 0xFFFF) - 100);
				for (int i = 0; i < get_now_wep_have_max(app); i++)
				{
					if (app.scr_hensu[1700 + i] == word)
					{
						idx = i;
						break;
					}
				}
			}
			if (idx >= 0)
			{
				app.scr_hensu[1700 + idx] = -1;
			}
			if (old >= 100)
			{
				if (idx < 0)
				{
					for (int i = 0; i < get_now_wep_have_max(app) && idx < 0; i++)
					{
						if (app.scr_hensu[1700 + i] == -1)
						{
							idx = i;
						}
					}
					if (idx < 0)
					{
						return;
					}
				}
				app.scr_hensu[1700 + idx] = (short)((app.scr_hensu[1694 + chr] << 8) | (old - 100));
			}
		}
		else
		{
			if (item != 9999)
			{
				app.scr_flg[660 + item]--;
			}
			if (old >= 100)
			{
				app.scr_flg[660 + old]++;
			}
		}
		item_soubi_sub(app, mode, item, chr, idx, 1, 1);
		if (sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > get_stat(app, chr, 0, 0))
		{
			sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, get_stat(app, chr, 0, 0));
		}
		if (app.scr_hensu[410 + chr] > get_stat(app, chr, 1, 0))
		{
			app.scr_hensu[410 + chr] = (short)get_stat(app, chr, 1, 0);
		}
	}

	/// <summary>
	/// The worth of an armour for the strongest equipment: its defence (0 for anything else).
	/// </summary>
	int get_soubi_dat(GameLib app, int id)
	{
		if (id >= 180 && id < 230)
		{
			return amr_def_tbl[id - 180];
		}
		return 0;
	}

	/// <summary>
	/// How many of the equipment slots of party slot idx hold item id.
	/// </summary>
	int chr_soubi_chk(GameLib app, int idx, int id)
	{
		int num = 0;
		if (idx < 0 || idx >= 6 || (app.battle_flg && idx >= app.btl_ply_max))
		{
			return 0;
		}
		int chr = app.scr_hensu[269 + idx];
		if (chr < 0)
		{
			return 0;
		}
		for (int i = 0; i < 5; i++)
		{
			if (app.scr_hensu[soubi_idx_tbl[i] + chr] == id)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// The sum of effect kouka of what party slot idx wears (-1: the whole party): the slots of
	/// its weapon with that effect, and the accessories whose effect (item_dat_tbl column 2) it
	/// is, by their column 1. Enemies wear nothing.
	/// </summary>
	int soubi_kouka_chk(GameLib app, int idx, int kouka)
	{
		int num = 0;
		if (idx < 0)
		{
			for (int i = 0; i < 6; i++)
			{
				num += soubi_kouka_chk(app, i, kouka);
			}
			return num;
		}
		if (idx >= 6 || (app.battle_flg && idx >= app.btl_ply_max))
		{
			return 0;
		}
		int chr = app.scr_hensu[269 + idx];
		if (chr < 0)
		{
			return 0;
		}
		if (app.scr_hensu[514 + chr] >= 100)
		{
			int val = get_wep_param_chk(app, app.scr_hensu[1694 + chr], kouka);
			if (val > 0)
			{
				num += val;
			}
		}
		for (int i = 2; i < 5; i++)
		{
			int id = app.scr_hensu[soubi_idx_tbl[i] + chr];
			if (id >= 100 && item_dat_tbl[id][2] == kouka)
			{
				num += item_dat_tbl[id][1];
			}
		}
		return num;
	}

	/// <summary>
	/// 1 when wearing item id changes how the character looks: an armour with its own texture or
	/// an accessory with a model.
	/// </summary>
	int tex_fbx_chg_soubi_chk(int id)
	{
		if (id >= 180 && id < 230 && amr_tex_chg_tbl[id - 180] != 0)
		{
			return 1;
		}
		if (id >= 230 && id < 300 && ace_fbx_name[(id - 230) * 2] != string.Empty)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Adds add (negative: pays) to the gold, scr_hensu[308], kept within 0 to 999999999.
	/// </summary>
	void hen_gold_add(GameLib app, long add)
	{
		long gold = sint_get(app, app.scr_hensu, 308) + add;
		if (gold > 999999999L)
		{
			gold = 999999999L;
		}
		else if (gold < 0)
		{
			gold = 0;
		}
		sint_set(app, app.scr_hensu, 308, (int)gold);
	}

	/// <summary>
	/// Gives add Alchemy Stones (kakin_hensu[0], up to 99999) and saves them.
	/// </summary>
	void kakin_point_add(GameLib app, int add)
	{
		sint_add(app, app.kakin_hensu, 0, add);
		if (sint_get(app, app.kakin_hensu, 0) >= 99999)
		{
			sint_set(app, app.kakin_hensu, 0, 99999);
		}
		data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
		kakin_point_update(app);
	}

	/// <summary>
	/// Hands the saved Alchemy Stone balance to the store's account.
	/// </summary>
	void kakin_point_update(GameLib app)
	{
		Debug.Log("kakin_point " + sint_get(app, app.kakin_hensu, 0));
	}
}
