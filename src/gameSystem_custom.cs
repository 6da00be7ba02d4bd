// Weapon customisation, drawn by menu_custom_draw (gameSystem_custom_draw.cs).
//
// selEqu 0 the three-way choice (selGrp 0 strengthen, 1 transplant an effect, 2 favourites) and,
// with selOptSta set, the picker (show_chr: a party member, or a weapon type for favourites);
// selEqu 1 the base weapons in have_item_list (bag slots, 150 + chr the one chr wears); selEqu 2
// the materials in shop_item_list (mnuMax, menu_csr, menu_idx_start; 9999 deletes an effect for
// one item 341), selOpt the button beside them. selSys 1 asks (selAsk), 3 done, 4 no free slot,
// 5 no slot to delete, 6 picks the slot to delete (selItm of selPos).
// Strengthening: every material gives its whole attack as experience to the base, whose level (the
// "+" of its attack) rises while the experience reaches wep_next_exp_get, up to 999. Transplant:
// every effect of the material goes into the base's free slots. Materials leave the bag when the
// result is closed; favourite (locked) weapons are never materials.
public partial class gameSystem
{
	void menu_custom_init(GameLib app)
	{
		app.selOptSta = 0;
		app.selOpt = 0;
		app.sub_cock_draw_cancel_flg = 1;
		menu_flick_init(app);
		add_menu(menu_custom_ctrl, menu_custom_draw, menu_custom_ret);
	}

	void menu_custom_ctrl(GameLib app)
	{
		if (app.selSys != 0)
		{
			custom_ask_ctrl(app);
		}
		else if (app.selEqu == 0)
		{
			custom_top_ctrl(app);
		}
		else if (app.selEqu == 1)
		{
			if (custom_list_ctrl(app, ref app.itemIdx, ref app.itemIdxSta, app.have_item_list_max) >= 0 || ((app.joyTrg & _KEY_DIR_SELECT) != 0 && app.have_item_list_max > 0))
			{
				snd_req_sub(app, 23, 1);
				if (app.selGrp == 2)
				{
					int rec = custom_rec_new(app, app.have_item_list[app.itemIdx]);
					custom_param_set(app, rec, 14, (get_wep_param(app, rec, 14) + 1) & 1);
					app.lock_ani_wep_idx = (short)rec;
					app.lock_ani_time = 4;
				}
				else
				{
					app.selEqu = 2;
					app.selOpt = 0;
					app.selUse = 0;
					custom_mat_list_make(app);
				}
			}
		}
		else if (app.selOpt != 0)
		{
			// The button: Select All / Confirm, or the transplant filter.
			if ((app.joyCnt & (app.selGrp == 0 ? 1 : 8)) != 0)
			{
				snd_req_sub(app, 22, 1);
				app.selOpt = 0;
			}
			else if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << KEY_DIR_6)) != 0)
			{
				custom_button(app);
			}
		}
		else if ((app.joyTrg & 1L << KEY_DIR_6) != 0)
		{
			custom_button(app);
		}
		else
		{
			int idx = app.menu_csr;
			if (custom_list_ctrl(app, ref app.menu_csr, ref app.menu_idx_start, app.mnuMax) >= 0 || ((app.joyTrg & _KEY_DIR_SELECT) != 0 && app.mnuMax > 0))
			{
				custom_mat_sel(app);
			}
			else if (idx == app.menu_csr && (app.joyCnt & (app.selGrp == 0 ? 8 : 1)) != 0 && app.menu_pos_spd_x == 0)
			{
				snd_req_sub(app, 22, 1);
				app.selOpt = 1;
			}
		}
	}

	void menu_custom_ret(GameLib app)
	{
		if (app.selSys >= 3 && app.selSys <= 5)
		{
			custom_result_end(app);
		}
		else if (app.selSys != 0)
		{
			app.selSys = 0;
		}
		else if (app.selEqu != 0)
		{
			app.selEqu--;
			app.selOpt = 0;
			app.selUse = 0;
			menu_flick_init(app);
		}
		else if (app.selOptSta != 0)
		{
			app.selOptSta = 0;
		}
		else
		{
			app.sub_cock_draw_cancel_flg = 0;
			kill_menu();
		}
	}

	// The three-way choice and the picker under it.
	void custom_top_ctrl(GameLib app)
	{
		int num = app.selGrp == 2 ? 4 : app.player_max;
		int sel = -1;
		if ((app.joyTrg & 7L << 14) != 0)
		{
			snd_req_sub(app, 23, 1);
			app.selGrp = get_sc_key_idx(app.joyTrg & 7L << 14);
			app.selOptSta = 1;
			app.show_chr = 0;
			return;
		}
		if (app.selOptSta == 0)
		{
			if ((app.joyCnt & 0xC0L) != 0)
			{
				snd_req_sub(app, 22, 1);
				app.selGrp = (app.selGrp + ((app.joyCnt & 64) != 0 ? 1 : 2)) % 3;
			}
			else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
			{
				snd_req_sub(app, 23, 1);
				app.selOptSta = 1;
				app.show_chr = 0;
			}
			return;
		}
		if ((app.joyTrg & 0x3FL << KEY_DIR_3) != 0)
		{
			sel = get_sc_key_idx(app.joyTrg & 0x3FL << KEY_DIR_3) - 3;
		}
		else if ((app.joyCnt & 0xC0L) != 0)
		{
			snd_req_sub(app, 22, 1);
			app.show_chr = (sbyte)((app.show_chr + ((app.joyCnt & 64) != 0 ? 1 : num - 1)) % num);
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			sel = app.show_chr;
		}
		if (sel >= 0 && sel < num)
		{
			app.show_chr = (sbyte)sel;
			custom_base_list_make(app);
			if (app.have_item_list_max > 0)
			{
				snd_req_sub(app, 23, 1);
				app.selEqu = 1;
				app.itemIdx = 0;
				app.itemIdxSta = 0;
				menu_flick_init(app);
			}
		}
	}

	// The prompts: yes/no, the slot to delete, the results.
	void custom_ask_ctrl(GameLib app)
	{
		if (app.selSys >= 3 && app.selSys <= 5)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << 14)) != 0)
			{
				snd_req_sub(app, 23, 1);
				custom_result_end(app);
			}
			return;
		}
		int num = app.selSys == 6 ? app.selPos : 2;
		int sel = app.selSys == 6 ? app.selItm : app.selAsk;
		if ((app.joyTrg & 0x1FL << 14) != 0 && get_sc_key_idx(app.joyTrg & 0x1FL << 14) < num)
		{
			sel = get_sc_key_idx(app.joyTrg & 0x1FL << 14);
		}
		else if ((app.joyCnt & 0xC0L) != 0)
		{
			snd_req_sub(app, 22, 1);
			sel = (sel + ((app.joyCnt & 64) != 0 ? 1 : num - 1)) % num;
			if (app.selSys == 6) app.selItm = sel;
			else app.selAsk = sel;
			return;
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) == 0)
		{
			return;
		}
		snd_req_sub(app, 23, 1);
		if (app.selSys == 6)
		{
			// The slot chosen is the one the prompt shows.
			app.selItm = sel;
			app.slot_param_lv[0] = (short)sel;
			for (int i = 1; i < 4; i++) app.slot_param_lv[i] = -1;
			app.shop_all_price = sel;
			app.selSys = 1;
			app.selAsk = 1;
		}
		else if (sel == 1)
		{
			custom_apply(app);
		}
		else
		{
			app.selSys = 0;
		}
	}

	// The button beside the materials: Select All, then Confirm (strengthen); the filter (transplant).
	void custom_button(GameLib app)
	{
		snd_req_sub(app, 23, 1);
		if (app.selGrp != 0)
		{
			app.selUse = (app.selUse + 1) % (wep_para_use_tbl.Length + 1);
			custom_mat_list_make(app);
		}
		else if (app.shop_all_price > 0)
		{
			app.selSys = 1;
			app.selAsk = 1;
		}
		else
		{
			for (int i = 0; i < app.mnuMax; i++)
			{
				if (get_wep_param(app, custom_rec(app, app.shop_item_list[i]), 14) == 0)
				{
					app.shop_buy_num_list[i] = 1;
					app.shop_all_price++;
				}
			}
			custom_exp_calc(app);
		}
	}

	// A material chosen: strengthening marks it, a transplant asks (or tells why it cannot).
	void custom_mat_sel(GameLib app)
	{
		int mat = app.shop_item_list[app.menu_csr];
		int rec = custom_rec(app, app.have_item_list[app.itemIdx]);
		int n = get_wep_slot_num(app, rec);
		if (mat != 9999 && get_wep_param(app, custom_rec(app, mat), 14) != 0)
		{
			return;
		}
		snd_req_sub(app, 23, 1);
		if (app.selGrp == 0)
		{
			app.shop_buy_num_list[app.menu_csr] ^= 1;
			app.shop_all_price += app.shop_buy_num_list[app.menu_csr] * 2 - 1;
			custom_exp_calc(app);
			return;
		}
		if (mat == 9999)
		{
			// Every slot of the base is shown while one is picked.
			app.selSys = 5;
			if (n > 0)
			{
				app.selSys = 6;
				app.selPos = n;
				app.selItm = 0;
				app.shop_all_price = 0;
				for (int i = 0; i < 4; i++) app.slot_param_lv[i] = (short)(i < n ? i : -1);
			}
			return;
		}
		int cnt = 0;
		for (int i = 0; i < 4; i++)
		{
			app.slot_param_lv[i] = -1;
			if (get_wep_param(app, custom_rec(app, mat), 10 + i) != 0)
			{
				app.slot_param_lv[cnt++] = (short)i;
			}
		}
		app.shop_all_price = n;
		app.selSys = 4;
		if (n + cnt <= 4)
		{
			app.selSys = 1;
			app.selAsk = 1;
		}
	}

	// Yes: the base weapon takes the levels, the effects, or loses the chosen slot.
	void custom_apply(GameLib app)
	{
		int rec = custom_rec_new(app, app.have_item_list[app.itemIdx]);
		int mat = app.shop_item_list[app.menu_csr];
		app.selSys = 3;
		if (app.selGrp == 0)
		{
			int lv = get_wep_param(app, rec, 1) + app.custom_add_lv;
			custom_param_set(app, rec, 1, lv);
			custom_param_set(app, rec, 0, lv >= 999 ? 0 : app.custom_base_exp + app.custom_add_exp - app.custom_sub_exp);
			app.custom_base_exp = get_wep_param(app, rec, 0);
			app.custom_add_exp = 0;
			app.custom_sub_exp = 0;
			app.custom_add_lv = 0;
		}
		else if (mat == 9999)
		{
			for (int i = app.slot_param_lv[0]; i < 4; i++)
			{
				custom_param_set(app, rec, 10 + i, i < 3 ? get_wep_param(app, rec, 11 + i) : 0);
				custom_param_set(app, rec, 2 + i, i < 3 ? get_wep_param(app, rec, 3 + i) : 0);
			}
			item_chk(app, 341, 0);
		}
		else
		{
			for (int i = 0; i < 4 && app.slot_param_lv[i] >= 0; i++)
			{
				custom_param_set(app, rec, 10 + app.shop_all_price + i, get_wep_param(app, custom_rec(app, mat), 10 + app.slot_param_lv[i]));
				custom_param_set(app, rec, 2 + app.shop_all_price + i, get_wep_param(app, custom_rec(app, mat), 2 + app.slot_param_lv[i]));
			}
		}
	}

	// A result closed: the materials used leave the bag and the lists are made again.
	void custom_result_end(GameLib app)
	{
		if (app.selSys == 3)
		{
			for (int i = 0; i < app.mnuMax; i++)
			{
				if (app.selGrp == 0 ? app.shop_buy_num_list[i] != 0 : i == app.menu_csr && app.shop_item_list[i] != 9999)
				{
					app.scr_hensu[1700 + app.shop_item_list[i]] = -1;
				}
			}
		}
		app.selSys = 0;
		int base_idx = app.have_item_list[app.itemIdx];
		custom_base_list_make(app);
		for (int i = 0; i < app.have_item_list_max; i++)
		{
			if (app.have_item_list[i] == base_idx)
			{
				app.itemIdx = i;
				app.itemIdxSta = i / 6 * 6;
			}
		}
		custom_mat_list_make(app);
	}

	// The base weapons: the one the member wears and the bag (favourites: the bag's weapons of one type).
	void custom_base_list_make(GameLib app)
	{
		int chr = app.scr_hensu[269 + app.show_chr];
		int n = 0;
		if (app.selGrp != 2 && app.scr_hensu[514 + chr] >= 100)
		{
			app.have_item_list[n++] = (short)(150 + chr);
		}
		int sta = n;
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			if (app.scr_hensu[1700 + i] != -1 && (app.selGrp != 2 || item_dat_tbl[(app.scr_hensu[1700 + i] & 0xFF) + 100][1] == app.show_chr))
			{
				app.have_item_list[n++] = (short)i;
			}
		}
		wep_sort_list(app, app.have_item_list, sta, n);
		app.have_item_list_max = (short)n;
	}

	// The materials of the base: every other weapon of the bag (transplant: those with an effect,
	// the filter's one if set, after the delete entry while an item 341 is left).
	void custom_mat_list_make(GameLib app)
	{
		int base_idx = app.have_item_list[app.itemIdx];
		int n = 0;
		if (app.selGrp == 1 && get_have_item_num(app, 341, 1) > 0)
		{
			app.shop_item_list[n++] = 9999;
		}
		int sta = n;
		for (int i = 0; i < get_now_wep_have_max(app); i++)
		{
			int rec = (app.scr_hensu[1700 + i] >> 8) & 0xFF;
			if (app.scr_hensu[1700 + i] == -1 || i == base_idx)
			{
				continue;
			}
			if (app.selGrp == 0 || (app.selUse == 0 ? get_wep_slot_num(app, rec) > 0 : get_wep_param_chk(app, rec, wep_para_use_tbl[app.selUse - 1]) >= 0))
			{
				app.shop_item_list[n++] = (short)i;
			}
		}
		wep_sort_list(app, app.shop_item_list, sta, n);
		app.mnuMax = n;
		for (int i = 0; i < n; i++)
		{
			app.shop_buy_num_list[i] = 0;
		}
		app.shop_all_price = 0;
		app.menu_csr = 0;
		app.menu_idx_start = 0;
		menu_flick_init(app);
		custom_exp_calc(app);
	}

	// The strengthening preview: experience the marked materials give and the levels it makes.
	void custom_exp_calc(GameLib app)
	{
		int rec = custom_rec(app, app.have_item_list[app.itemIdx]);
		int lv = get_wep_param(app, rec, 1);
		app.custom_base_exp = get_wep_param(app, rec, 0);
		app.custom_add_exp = 0;
		app.custom_sub_exp = 0;
		app.custom_add_lv = 0;
		for (int i = 0; i < app.mnuMax; i++)
		{
			if (app.shop_buy_num_list[i] != 0)
			{
				app.custom_add_exp += get_have_wep_atk(app, app.shop_item_list[i], 3);
			}
		}
		while (lv + app.custom_add_lv < 999 && app.custom_base_exp + app.custom_add_exp - app.custom_sub_exp >= wep_next_exp_get(lv + app.custom_add_lv))
		{
			app.custom_sub_exp += wep_next_exp_get(lv + app.custom_add_lv);
			app.custom_add_lv++;
		}
	}

	/// <summary>
	/// Cursor idx of a list of max entries shown six a page (three rows of two) from sta: keys, the
	/// page arrows and flicks. Returns the entry tapped (it becomes idx), else -1.
	/// </summary>
	int custom_list_ctrl(GameLib app, ref int idx, ref int sta, int max)
	{
		int ret = -1;
		int ed = max > 0 ? (max - 1) / 6 * 6 : 0;
		int up = menu_flick_chk(app, sta, ed);
		if (up == 2)
		{
			menu_flick_set(app, 0, sta, 6, 1);
		}
		else if (up == 3)
		{
			menu_flick_set(app, ed / 6, sta, 6, 1);
		}
		else if (up == 0 && max > 6 && (app.joyTrg & (_KEY_DIR_SC_UP | _KEY_DIR_SC_DN)) != 0)
		{
			int p = sta / 6 + ((app.joyTrg & _KEY_DIR_SC_DN) != 0 ? 1 : -1);
			snd_req_sub(app, 22, 1);
			menu_flick_set(app, (p + ed / 6 + 1) % (ed / 6 + 1), sta, 6, p < 0 || p > ed / 6 ? 1 : 0);
		}
		else if (up == 0 && (app.joyTrg & 0x3FL << 14) != 0)
		{
			ret = idx = sta + get_sc_key_idx(app.joyTrg & 0x3FL << 14);
		}
		else if (up == 0)
		{
			item_csr_ctrl3(app, 3, max, 2, ref idx, ref sta);
		}
		int old = sta;
		if (menu_flick_ctrl(app, ref sta, 6) != 0)
		{
			if (app.menu_flick_jump_idx >= 0)
			{
				idx = sta = app.menu_flick_jump_idx;
				if (app.menu_flick_jump_csr >= 0)
				{
					idx = app.menu_flick_jump_csr;
				}
				app.menu_flick_jump_idx = -1;
				app.menu_flick_jump_csr = -1;
			}
			else
			{
				idx += sta - old;
			}
			if (idx >= max)
			{
				idx = max - 1;
			}
		}
		return ret;
	}

	// The record of list entry idx (a bag slot, or 150 + chr the worn weapon).
	int custom_rec(GameLib app, int idx)
	{
		return idx >= 150 ? app.scr_hensu[1694 + idx - 150] : (app.scr_hensu[1700 + idx] >> 8) & 0xFF;
	}

	// The record of entry idx to write: record 0 is every plain weapon's, so it gets its own.
	int custom_rec_new(GameLib app, int idx)
	{
		int rec = custom_rec(app, idx);
		if (rec == 0)
		{
			rec = 1;
			while (wep_rec_use_chk(app, rec))
			{
				rec++;
			}
			for (int i = 0; i < 11; i++)
			{
				app.scr_hensu[WEP_REC_TOP + rec * 11 + i] = 0;
			}
			if (idx >= 150)
			{
				app.scr_hensu[1694 + idx - 150] = (short)rec;
			}
			else
			{
				app.scr_hensu[1700 + idx] = (short)((rec << 8) | (app.scr_hensu[1700 + idx] & 0xFF));
			}
		}
		return rec;
	}

	void custom_param_set(GameLib app, int rec, int idx, int val)
	{
		app.scr_hensu[WEP_REC_TOP + rec * 11 + wep_param_ofs_tbl[idx]] = (short)val;
	}
}
