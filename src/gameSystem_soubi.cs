// The equipment screen: leaving it, the list of what a slot can take, the stat panel.
public partial class gameSystem
{
	void menu_soubi_ret(GameLib app)
	{
		// Back first closes an open confirm or result window.
		if ((app.mnuFlg & 655360) != 0)
		{
			app.mnuFlg &= -655361;
			return;
		}
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 0;
		sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 6, 1);
		image_delete(app, 4);
		app.sub_cock_draw_cancel_flg = 0;
		if (japan)
		{
			app.menu_title = "MENU";
		}
		else
		{
			app.menu_title = "Menu";
		}
		kill_menu();
	}

	/// <summary>
	/// Opens the list of what slot selEqu of the shown member can take (soubi_list_set: 9999 first,
	/// to take off what is worn; weapons as bag slots), six a page.
	/// </summary>
	void menu_soubi_sub_init(GameLib app)
	{
		soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		menu_flick_init(app);
		page_window_touch_init(app);
		add_menu(menu_soubi_sub_ctrl, menu_soubi_sub_draw, menu_soubi_sub_ret);
	}

	// Confirm (or a second tap) equips the entry: what was worn goes back to the bag.
	void menu_soubi_sub_ctrl(GameLib app)
	{
		int chr = app.scr_hensu[269 + app.show_chr];
		int old = app.itemIdx;
		int hit = custom_list_ctrl(app, ref app.itemIdx, ref app.itemIdxSta, app.have_item_list_max);
		if (hit >= 0 && hit != old)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			return;
		}
		if ((hit < 0 && (app.joyTrg & _KEY_DIR_SELECT) == 0) || app.have_item_list_max == 0 || app.menu_pos_add_x != 0)
		{
			return;
		}
		int id = app.have_item_list[app.itemIdx];
		int idx = -1;
		// The entries the list dims (item_list_draw2 type 5) cannot be chosen.
		if (id != 9999 && app.selEqu >= 2 && ((item_dat_tbl[id][2] == 0 && chr_soubi_chk(app, app.show_chr, id) != 0 && app.scr_hensu[soubi_idx_tbl[app.selEqu] + chr] != id) || (((id >= 270 && id <= 277) || id == 242 || id == 293) && ring_soubi_ok_chk(app, app.show_chr, app.selEqu - 2, id) == 0)))
		{
			return;
		}
		if (app.selEqu == 0 && id != 9999)
		{
			idx = id;
			id = (((app.scr_hensu[1700 + idx] >> 8) & 0xFF) << 16) | ((app.scr_hensu[1700 + idx] & 0xFF) + 100);
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		item_soubi(app, app.selEqu, id, chr, idx, 0);
		kill_menu();
	}

	void menu_soubi_sub_draw(GameLib app)
	{
		int chr = app.scr_hensu[269 + app.show_chr];
		int id = app.have_item_list_max > 0 ? app.have_item_list[app.itemIdx] : 9999;
		int item = id;
		if (app.selEqu == 0 && id != 9999)
		{
			item = (app.scr_hensu[1700 + id] & 0xFF) + 100;
		}
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		window_draw(app, 6, 88, 948, 110, 4, 4, 100);
		__setColor(app, 16777215);
		setShadowColor(app, 0);
		drawString_sub(app, get_chr_name(app, chr), 30, 100, 8);
		if (id != 9999)
		{
			for (int i = 0; i < 2; i++)
			{
				if (japan)
				{
					drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(item << 1) + i]), 960 / 2, KEY_DIR_2 + i * KEY_DIR_16, 9);
				}
				else
				{
					drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(item << 1) + i]), 960 / 2, KEY_DIR_2 + i * KEY_DIR_16, 9);
				}
			}
			// What wearing the entry would change.
			soubi_para_draw(app, chr, item, 250, 100, app.selEqu == 0 ? 150 + id : app.selEqu);
		}
		if (app.menu_flick_jump_idx >= 0)
		{
			page_window_draw(app, 480, 204, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 5) / 6, app.menu_flick_jump_idx / 6, 0, 960);
		}
		else
		{
			page_window_draw(app, 480, 204, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max + 5) / 6, app.itemIdxSta / 6, app.menu_pos_add_x, 960);
		}
		item_list_draw2(app, KEY_DIR_25, 241, 430, 102, 451, 111, app.have_item_list, japan ? item_nam_tbl : e_item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 5, 0, 14);
		if (app.have_item_list_max > 6)
		{
			draw_ptn_sub2(app, 265, 10 - app.sysTim / 4 % 4, 318, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_UP, 10, 320, KEY_DIR_ANA_ALL, 60, 1, 2);
			draw_ptn_sub2(app, 266, 900 + app.sysTim / 4 % 4, 318, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_DN, 895, 320, KEY_DIR_ANA_ALL, 60, 1, 2);
		}
	}

	void menu_soubi_sub_ret(GameLib app)
	{
		kill_menu();
	}

	/// <summary>
	/// The stat panel of character chr on the equipment screen: ATK, STR, VIT over DEF, INT, SPD,
	/// summed as the status screen sums them.
	/// </summary>
	void soubi_param_draw(GameLib app, int x, int y, int chr)
	{
		string[] str = japan ? new string[] { "ＡＴＫ", "ＳＴＲ", "ＶＩＴ", "ＤＥＦ", "ＩＮＴ", "ＳＰＤ" } : new string[] { "ATK", "STR", "VIT", "DEF", "INT", "SPD" };
		int def = chr_para_get(app, chr, 3);
		if (app.scr_hensu[522 + chr] >= 180)
		{
			def += amr_def_tbl[app.scr_hensu[522 + chr] - 180];
		}
		int[] num = { get_equ_wep_atk(app, chr, 0), chr_para_get(app, chr, 2), chr_para_get(app, chr, 3), def, chr_para_get(app, chr, 4), chr_para_get(app, chr, 5) };
		__setColor(app, 16777215);
		setShadowColor(app, 0);
		drawString_sub(app, get_chr_name(app, chr), x + 24, y + 23, 8);
		for (int i = 0; i < 6; i++)
		{
			drawString_sub(app, str[i], x + 244 + i % 3 * 230, y + 23 + i / 3 * 40, 8);
			draw_kazu_str_sub(app, num[i], 1, x + 420 + i % 3 * 230, y + 23 + i / 3 * 40, 1, 8, KEY_DIR_8);
		}
	}
}
