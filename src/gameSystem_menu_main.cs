// The main menu: its grid, the item and skill menus, memo and help.
//
// mnuFlg: 32 the main menu is up (its grid is drawn), 2 | 16 a submenu runs and draws (menu_exec),
// 128 / 8192 an item / a skill is being used on the party, 268435456 a present (menu_ctrl,
// cock_wrt). Touch keys of the grid: 14 + entry, 26 the share button, 34 the leader rotation; of
// the submenus: 14 + tab, 20 + list slot (item_list_draw2), 28 + party card.
public partial class gameSystem
{
	string[] menu_main_str_tbl = { "アイテム", "装備", "ステータス", "メモ", "ジェム", "カスタム", "スキル", "作戦", "システム", "ヘルプ", "農園", "ショップ" };
	string[] e_menu_main_str_tbl = { "Items", "Equipment", "Status", "Memo", "Gems", "Custom", "Skills", "Strategy", "System", "Help", "Farm", "Shop" };
	// The item groups of item_list_make.
	string[] menu_item_grp_str_tbl = { "道具", "武器", "防具", "ジェム", "大切な物" };
	string[] e_menu_item_grp_str_tbl = { "Items", "Weapons", "Armour", "Gems", "Key items" };
	string[] menu_memo_str_tbl = { "まだメモはありません。" };
	string[] e_menu_memo_str_tbl = { "No notes yet." };
	string[] menu_help_str_tbl = { "方向キー：カーソルの移動", "決定キー：決定", "戻るキー：戻る", "メニューキー：メニューを開く" };
	string[] e_menu_help_str_tbl = { "Arrow keys: move the cursor", "Confirm: choose", "Back: go back", "Menu key: open the menu" };

	// The field's menu key opens the main menu; menu_ctrl's close undoes this.
	void menu_open(GameLib app)
	{
		snd_req_sub(app, KEY_DIR_9, 1);
		app.mnuFlg = KEY_DIR_18;
		app.cptDrw |= KEY_DIR_18;
		app.scr_hensu[7] = 1;
		shared_data.key_spr_not_draw = 1;
		app.player_max = (sbyte)player_num_get(app);
		app.selMnu = 0;
		app.show_chr = 0;
		app.show_chr_sel = 0;
		app.top_change_menu_flg = 0;
		twitter_button_flg = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
	}

	// A new game: each member knows the magic its first rank of its attribute gives (magic_master_chk).
	void menu_start_skills(GameLib app)
	{
		for (int i = 0; i < app.player_max; i++)
		{
			magic_master_chk(app, i, app.scr_hensu[864 + app.scr_hensu[269 + i] * 4]);
		}
	}

	/// <summary>
	/// The main menu layer (cptDrw 32): the title, the grid of 12 entries with the leader
	/// rotation above and the share button below it while no submenu runs, and the party's cards
	/// unless the submenu draws its own (sub_cock_draw_cancel_flg).
	/// </summary>
	void menu_main_draw(GameLib app, int mode, int flg)
	{
		int i, x, y, col, t;
		bool sel;
		bool key_ok = app.menu_act_time == 0 && app.dialogFlg == 0 && app.show_chr_sel == 0;
		string[] str = japan ? menu_main_str_tbl : e_menu_main_str_tbl;
		draw_menu_back(app);
		setShadowColor(app, 0);
		__setColor(app, 0xFFFFFF);
		drawString_sub(app, app.menu_title, 24, 8, 8, KEY_DIR_18);
		if ((app.mnuFlg & 2) == 0)
		{
			for (i = 0; i < 12; i++)
			{
				x = 18 + i % 6 * 154;
				y = 96 + i / 6 * 176;
				// Closing, the panels slide out to both sides, each after its menu_move_time.
				if (app.menu_act_time > 0)
				{
					t = 10 - app.menu_act_time - app.menu_move_time[i];
					if (t > 0)
					{
						x += (i % 6 < 3 ? -t : t) * 96;
					}
				}
				sel = i == app.selMnu && twitter_button_flg == 0 && app.top_change_menu_flg == 0 && app.show_chr_sel == 0;
				col = 100;
				__setColor(app, sel ? 0xFFFF00 : 0xFFFFFF);
				if ((i == 11 && shared_data.crack_flg != 0) || main_menu_lock_chk(app, i) == 0 || (i == 4 && app.scr_flg[100] != 0))
				{
					col = KEY_DIR_ANA_ALL;
					__setColor(app, 9737364);
				}
				window_draw(app, x, y, 142, 160, KEY_DIR_2 | (sel ? 16384 : 0), sel ? 4 : 0, col);
				if (sel)
				{
					window_draw(app, x, y, 142, 160, SYS_KEY_BUTTON_ON, 11, 100);
				}
				draw_ptn_sub2(app, fld_menu_idx_tbl[i], x + 31, y + 16, 100, 100, 0, 100, col, 0, 0, 0, 0, 0, 0);
				drawString_sub(app, str[i], x + 71, y + 118, 9);
				if (key_ok)
				{
					sys_key_req(14 + i, x, y, 142, 160, 1, 2);
				}
			}
			// The leader rotation, above the first row.
			// From a battle (btl_jump) it is shut as the entries main_menu_lock_chk shuts.
			sel = app.top_change_menu_flg != 0;
			__setColor(app, app.btl_jump != 0 ? 9737364 : sel ? 0xFFFF00 : 0xFFFFFF);
			window_draw(app, 700, 16, 240, 64, KEY_DIR_2 | (sel ? 16384 : 0), sel ? 4 : 0, app.btl_jump != 0 ? KEY_DIR_ANA_ALL : 100);
			if (sel)
			{
				window_draw(app, 700, 16, 240, 64, SYS_KEY_BUTTON_ON, 11, 100);
			}
			drawString_sub(app, japan ? "先頭交代" : "Change leader", 820, 36, 9);
			if (key_ok)
			{
				sys_key_req(34, 700, 16, 240, 64, 1, 2);
			}
			// The share button, below the second row, while sharing is on in the options.
			if (app.sys_save[72] != 0)
			{
				sel = twitter_button_flg != 0;
				__setColor(app, sel ? 0xFFFF00 : 0xFFFFFF);
				window_draw(app, 700, 460, 240, 64, KEY_DIR_2 | (sel ? 16384 : 0), sel ? 4 : 0, 100);
				if (sel)
				{
					window_draw(app, 700, 460, 240, 64, SYS_KEY_BUTTON_ON, 11, 100);
				}
				drawString_sub(app, japan ? "シェア" : "Share", 820, 480, 9);
				if (key_ok)
				{
					sys_key_req(26, 700, 460, 240, 64, 1, 2);
				}
			}
		}
		if (app.sub_cock_draw_cancel_flg == 0)
		{
			for (i = 0; i < app.player_max; i++)
			{
				x = 380 - 100 * (app.player_max - 1) + i * 200;
				ply_stat_one_draw(app, x, 548, i, 0, 0);
				// In a submenu a tap on a card is key 28 + slot; the member being chosen (show_chr_sel)
				// is framed.
				if ((app.mnuFlg & 2) != 0)
				{
					if (app.show_chr_sel != 0 && i == app.show_chr)
					{
						window_draw(app, x, 548, 90, 66, SYS_KEY_BUTTON_ON, 11, 100);
					}
					if (app.dialogFlg == 0)
					{
						sys_key_req(KEY_DIR_14 + i, x, 548, 190, 66, 1, 2);
					}
				}
			}
		}
	}

	/// <summary>
	/// 1 when main menu entry sel may be opened. From a battle (btl_jump) only the strategy and
	/// system menus, whose returns go back to the battle, may.
	/// </summary>
	int main_menu_lock_chk(GameLib app, int sel)
	{
		if (app.btl_jump != 0 && sel != 7 && sel != 8)
		{
			return 0;
		}
		return 1;
	}

	// The Alchemy Stones held, icon and number from x, y (the share window's corner).
	void menu_ckpt_item_draw(GameLib app, int mode, int x, int y, int a, int b, int align)
	{
		draw_ptn(app, 293, x, y);
		__setColor(app, 0xFFFFFF);
		draw_kazu_str_sub(app, sint_get(app, app.kakin_hensu, 0), 1, x + 78, y + 4, 1, align, -1);
	}

	// Back from a submenu to the grid, the cursor on the entry that opened it.
	void menu_main_ret(GameLib app)
	{
		app.show_chr_sel = 0;
		app.sub_cock_draw_cancel_flg = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
		kill_menu();
	}

	//---------------------------------------------------------------- items

	// selGrp: the group tab (0-4), selSys: 0 the tabs, 1 the list (itemIdx).
	void menu_item_init(GameLib app)
	{
		app.menu_title = japan ? "アイテム" : "Items";
		menu_item_grp_set(app, 0);
		if (app.have_item_list_max > 0)
		{
			app.selSys = 1;
		}
		add_menu(menu_item_ctrl, menu_item_draw, menu_main_ret);
	}

	void menu_item_grp_set(GameLib app, int grp)
	{
		app.selGrp = grp;
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		item_list_make(app, grp);
		sel_ctrl_init(app, 1, grp, 5);
	}

	void menu_item_ctrl(GameLib app)
	{
		int a;
		int hit = 0;
		if ((app.joyCnt & 0x4C9L) == 0)
		{
			if ((app.joyTrg & 0x7C000L) != 0)
			{
				a = get_sc_key_idx(app.joyTrg & 0x7C000L);
				snd_req_sub(app, KEY_DIR_8, 1);
				if (a != app.selGrp)
				{
					menu_item_grp_set(app, a);
				}
				app.selSys = 0;
				return;
			}
			if ((app.joyTrg & 0xFF00000L) != 0)
			{
				// A tap on the slot under the cursor uses it.
				a = get_sc_key_idx(app.joyTrg & 0xFF00000L) - 6 + app.itemIdxSta;
				if (a == app.itemIdx && app.selSys == 1)
				{
					hit = 1;
				}
				else
				{
					snd_req_sub(app, KEY_DIR_8, 1);
					app.itemIdx = a;
					app.selSys = 1;
					return;
				}
			}
		}
		if (app.selSys == 0)
		{
			a = sel_ctrl(app);
			if (a != app.selGrp)
			{
				menu_item_grp_set(app, a);
			}
			else if ((app.joyCnt & 8) != 0 && app.have_item_list_max > 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selSys = 1;
			}
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || hit != 0)
		{
			menu_item_use_set(app);
		}
		else
		{
			menu_list_csr_ctrl(app);
		}
	}

	/// <summary>
	/// The cursor of the two-column item or skill list: up from the first row goes to the tabs.
	/// </summary>
	void menu_list_csr_ctrl(GameLib app)
	{
		if ((app.joyCnt & 1) != 0 && app.itemIdx < 2)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.selSys = 0;
		}
		else if ((app.joyCnt & 128) != 0 && app.itemIdx % 2 == 1)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.itemIdx--;
		}
		else if ((app.joyCnt & 64) != 0 && app.itemIdx % 2 == 0 && app.itemIdx + 1 < app.have_item_list_max)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.itemIdx++;
		}
		else
		{
			item_csr_ctrl(app, 4, app.have_item_list_max, 2);
		}
	}

	/// <summary>
	/// Chooses the item under the cursor: a field item (group 0, bit 16) asks for its target,
	/// one member (item_use_mode 1) or, for the party's items and those with none, yes / no
	/// (mode 2); menu_ctrl then uses it (mnuFlg 128, a present 268435456). The items whose
	/// effect menu_ctrl repeats for "use all" get the Single / All toggle (max_use_flg 1).
	/// Any other does nothing.
	/// </summary>
	void menu_item_use_set(GameLib app)
	{
		int id = app.have_item_list[app.itemIdx];
		int effect = item_dat_tbl[id][2];
		if (app.selGrp != 0 || (item_dat_tbl[id][0] & KEY_DIR_2) == 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.use_item_num = (short)id;
		app.item_use_mode = 1;
		if ((effect >= 6 && effect <= 8) || effect == 14 || effect == 15 || effect == 26 || effect == 27 || effect == 62 || effect == 128)
		{
			app.item_use_mode = 2;
		}
		app.selUse = 0;
		app.max_use_flg = (sbyte)(effect <= 15 || (effect >= 17 && effect <= 21) || (effect >= 66 && effect <= 69) || effect == 71 || effect == 74 || effect == 75 ? 1 : 0);
		app.max_use_mode = 0;
		app.use_item_wait_cnt = 0;
		sel_ctrl_init(app, 1, app.selUse, app.item_use_mode == 2 ? 2 : app.player_max);
		app.sub_cock_draw_cancel_flg = 1;
		app.mnuFlg |= effect == 70 ? 268435456 : 128;
	}

	void menu_item_draw(GameLib app)
	{
		int i, id;
		string[] grp = japan ? menu_item_grp_str_tbl : e_menu_item_grp_str_tbl;
		string[] setumei = japan ? item_setumei_tbl : e_item_setumei_tbl;
		bool key_ok = (app.mnuFlg & 268443776) == 0 && app.dialogFlg == 0;
		setShadowColor(app, 0);
		// The chosen item's description.
		window_draw(app, 6, 44, 948, 74, 4, 1, 100);
		if (app.selSys == 1 && app.itemIdx < app.have_item_list_max)
		{
			id = app.have_item_list[app.itemIdx];
			__setColor(app, 0xFFFFFF);
			for (i = 0; i < 2; i++)
			{
				drawString_sub(app, get_quest_setumei_chg(app, setumei[(id << 1) + i]), 480, 52 + i * 30, 9);
			}
		}
		for (i = 0; i < 5; i++)
		{
			__setColor(app, i == app.selGrp ? 0xFFFF00 : 0xFFFFFF);
			draw_win_cur_area(app, 30 + i * 182, 126, 170, 52, KEY_DIR_2 | (i == app.selGrp && app.selSys == 0 ? 16384 : 0), i == app.selGrp ? 4 : 0, 100, key_ok ? 14 + i : 0);
			if (i == app.selGrp)
			{
				window_draw(app, 30 + i * 182, 126, 170, 52, SYS_KEY_BUTTON_ON, 11, 100);
			}
			drawString_sub(app, grp[i], 115 + i * 182, 138, 9);
		}
		item_list_draw2(app, 69, 190, 400, 76, 421, 82, app.have_item_list, japan ? item_nam_tbl : e_item_nam_tbl, app.itemIdxSta, 8, app.have_item_list_max, 2, app.itemIdx, app.selSys == 1 ? 0 : 1, 0, 0, KEY_DIR_6);
	}

	//---------------------------------------------------------------- skills

	// show_chr: the caster; show_chr_sel 1 while the caster is chosen; selGrp: the attribute tab,
	// selSys: 0 the tabs, 1 the list of the caster's field skills (itemIdx).
	void menu_skill_init(GameLib app)
	{
		app.menu_title = japan ? "スキル" : "Skills";
		app.show_chr_sel = 1;
		menu_skill_list_set(app);
		add_menu(menu_skill_ctrl, menu_skill_draw, menu_skill_ret);
	}

	// The tabs of the caster's attributes and the field skills of tab selGrp.
	void menu_skill_list_set(GameLib app)
	{
		int chr = app.scr_hensu[269 + app.show_chr];
		use_zoku_set(app, chr, 0);
		if (app.selGrp >= app.use_zoku_max)
		{
			app.selGrp = 0;
		}
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		use_skill_list_set(app, 1 << app.use_zoku_tbl[app.selGrp], chr, 0);
		sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
	}

	void menu_skill_ctrl(GameLib app)
	{
		int a;
		int hit = 0;
		if ((app.joyCnt & 0x4C9L) == 0)
		{
			if ((app.joyTrg & 8321499136L) != 0)
			{
				a = get_sc_key_idx(app.joyTrg & 8321499136L) - 14;
				snd_req_sub(app, KEY_DIR_8, 1);
				if (a != app.show_chr)
				{
					app.show_chr = (sbyte)a;
					app.selGrp = 0;
					menu_skill_list_set(app);
				}
				app.show_chr_sel = 1;
				return;
			}
			if ((app.joyTrg & 0x7C000L) != 0)
			{
				a = get_sc_key_idx(app.joyTrg & 0x7C000L);
				snd_req_sub(app, KEY_DIR_8, 1);
				if (a != app.selGrp)
				{
					app.selGrp = a;
					menu_skill_list_set(app);
				}
				app.show_chr_sel = 0;
				app.selSys = 0;
				return;
			}
			if ((app.joyTrg & 0xFF00000L) != 0)
			{
				a = get_sc_key_idx(app.joyTrg & 0xFF00000L) - 6 + app.itemIdxSta;
				if (a == app.itemIdx && app.selSys == 1 && app.show_chr_sel == 0)
				{
					hit = 1;
				}
				else
				{
					snd_req_sub(app, KEY_DIR_8, 1);
					app.itemIdx = a;
					app.selSys = 1;
					app.show_chr_sel = 0;
					return;
				}
			}
		}
		if (app.show_chr_sel != 0)
		{
			// The caster: left and right go round the party, confirm or down go to the skills.
			a = app.show_chr;
			if ((app.joyCnt & 128) != 0)
			{
				a = (a + app.player_max - 1) % app.player_max;
			}
			else if ((app.joyCnt & 64) != 0)
			{
				a = (a + 1) % app.player_max;
			}
			else if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || (app.joyCnt & 8) != 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.show_chr_sel = 0;
				app.selSys = app.have_item_list_max > 0 ? 1 : 0;
			}
			if (a != app.show_chr)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.show_chr = (sbyte)a;
				app.selGrp = 0;
				menu_skill_list_set(app);
			}
		}
		else if (app.selSys == 0)
		{
			a = sel_ctrl(app);
			if (a != app.selGrp)
			{
				app.selGrp = a;
				menu_skill_list_set(app);
			}
			else if ((app.joyCnt & 8) != 0 && app.have_item_list_max > 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selSys = 1;
			}
			else if ((app.joyCnt & 1) != 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.show_chr_sel = 1;
			}
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || hit != 0)
		{
			menu_skill_use_set(app);
		}
		else
		{
			menu_list_csr_ctrl(app);
		}
	}

	/// <summary>
	/// Chooses the skill under the cursor when skill_use_chk lets the caster use it now (a field
	/// skill, enough MP): its target, one member (item_use_mode 5) or the party, yes / no (6);
	/// menu_ctrl then casts it (mnuFlg 8192). A skill the list shows dimmed does nothing.
	/// </summary>
	void menu_skill_use_set(GameLib app)
	{
		int chr = app.scr_hensu[269 + app.show_chr];
		int skl = app.have_item_list[app.itemIdx];
		if (skill_use_chk(app, chr, skl, app.scr_hensu[410 + chr], 0) != 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.use_item_num = (short)skl;
		app.use_item_chr = (short)chr;
		app.item_use_mode = skill_data_tbl[skl][3] == 0 ? 5 : 6;
		app.selUse = 0;
		app.use_item_wait_cnt = 0;
		sel_ctrl_init(app, 1, app.selUse, app.item_use_mode == 6 ? 2 : app.player_max);
		app.sub_cock_draw_cancel_flg = 1;
		app.mnuFlg |= 8192;
	}

	void menu_skill_draw(GameLib app)
	{
		chr_skill_draw(app, 0);
	}

	// Back: from the tabs or the list to the caster, from the caster to the grid.
	void menu_skill_ret(GameLib app)
	{
		if (app.show_chr_sel == 0)
		{
			app.show_chr_sel = 1;
			return;
		}
		menu_main_ret(app);
	}

	//---------------------------------------------------------------- memo and help

	void menu_memo_init(GameLib app)
	{
		app.menu_title = japan ? "メモ" : "Memo";
		app.sub_cock_draw_cancel_flg = 1;
		add_menu(menu_text_ctrl, menu_memo_draw, menu_main_ret);
	}

	void menu_help_init(GameLib app)
	{
		app.menu_title = japan ? "ヘルプ" : "Help";
		app.sub_cock_draw_cancel_flg = 1;
		add_menu(menu_text_ctrl, menu_help_draw, menu_main_ret);
	}

	// Memo and help only wait for back (menu_ctrl).
	void menu_text_ctrl(GameLib app)
	{
	}

	void menu_memo_draw(GameLib app)
	{
		menu_text_draw(app, japan ? menu_memo_str_tbl : e_menu_memo_str_tbl);
	}

	void menu_help_draw(GameLib app)
	{
		menu_text_draw(app, japan ? menu_help_str_tbl : e_menu_help_str_tbl);
	}

	void menu_text_draw(GameLib app, string[] str)
	{
		window_draw(app, 6, 60, 948, 560, 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		for (int i = 0; i < str.Length; i++)
		{
			drawString_sub(app, str[i], 40, 90 + i * 40, 8);
		}
	}
}
