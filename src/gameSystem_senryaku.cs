using System;

// Strategy (main menu entry 7): the screen offering formation and tactics, and the formation.
// The tactics screen is menu_tactics_* in gameSystem_stat_draw.cs and gameSystem_tactics_soubi.cs.
public partial class gameSystem
{
	static string[] senryaku_str_tbl = { "隊\u3000列", "作\u3000戦" };
	static string[] e_senryaku_str_tbl = { "Formation", "Tactics" };

	// The strategy screen: two buttons side by side, selSys 0 formation, 1 tactics. Its return is
	// menu_senryaku_ret (gameSystem_menu_sys.cs), back to the main menu.
	void menu_senryaku_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.selSys = 0;
		app.genCnt = 0;
		app.player_max = (sbyte)player_num_get(app);
		sel_ctrl_sub_init(app, 1, app.selSys, 2, 1, 1);
		if (japan)
		{
			app.menu_title = "作\u3000戦";
		}
		else
		{
			app.menu_title = "Strategy";
		}
		add_menu(menu_senryaku_ctrl, menu_senryaku_draw, menu_senryaku_ret);
	}

	void menu_senryaku_ctrl(GameLib app)
	{
		int key = 0;
		if ((app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0xC000L) != 0)
		{
			int idx = get_sc_key_idx(app.joyTrg & 0xC000L);
			if (app.selSys != idx)
			{
				app.selSys = idx;
				sel_ctrl_sub_init(app, 1, app.selSys, 2, 1, 1);
				snd_req_sub(app, KEY_DIR_8, 1);
			}
			else
			{
				key = 1;
			}
		}
		// From a battle (btl_jump) the formation does not open: the battle keeps each member's HP,
		// MP and statuses by its place in the party.
		if (((app.joyTrg & _KEY_DIR_SELECT) != 0 || key != 0) && (app.selSys != 0 || app.btl_jump == 0))
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			// selEqu tells menu_senryaku_ret which screen was opened last.
			app.selEqu = app.selSys;
			if (app.selSys == 0)
			{
				menu_narabi_init(app);
			}
			else
			{
				menu_tactics_init(app);
				app.selOptSta = 1;
				add_menu(menu_tactics_ctrl, menu_tactics_draw, menu_tactics_ret);
			}
		}
		else
		{
			app.selSys = sel_ctrl(app);
		}
	}

	void menu_senryaku_draw(GameLib app)
	{
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		if (japan)
		{
			drawString_sub(app, "隊列か作戦を選んでください。", 960 / 2, KEY_DIR_2, 9);
		}
		else
		{
			drawString_sub(app, "Choose the formation or the tactics.", 960 / 2, KEY_DIR_2, 9);
		}
		for (int i = 0; i < 2; i++)
		{
			int mode = KEY_DIR_2;
			int col = 0;
			__setColor(app, 0xFFFFFF);
			if (i == app.selSys)
			{
				mode |= 0x4000;
				col = 4;
				__setColor(app, 0xFFFF00);
			}
			if (i == 0 && app.btl_jump != 0)
			{
				__setColor(app, 9737364);
			}
			draw_win_cur_area(app, 220 + i * 280, 240, 240, 86, mode, col, 100, 14 + i);
			drawString_sub(app, japan ? senryaku_str_tbl[i] : e_senryaku_str_tbl[i], 340 + i * 280, 270, 9);
		}
	}

	// The formation: the party in order, selSys the cursor, selGrp the member picked first plus
	// one (0 none). Picking a second member swaps the two in scr_hensu[269 + slot].
	void menu_narabi_init(GameLib app)
	{
		app.selSys = 0;
		app.selGrp = 0;
		app.sub_cock_draw_cancel_flg = 1;
		sel_ctrl_sub_init(app, 0, app.selSys, app.player_max, 1, 1);
		add_menu(menu_narabi_ctrl, menu_narabi_draw, menu_narabi_ret);
	}

	void menu_narabi_ctrl(GameLib app)
	{
		int key = 0;
		if ((app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0xFC000L) != 0)
		{
			app.selSys = get_sc_key_idx(app.joyTrg & 0xFC000L);
			sel_ctrl_sub_init(app, 0, app.selSys, app.player_max, 1, 1);
			key = 1;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || key != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			if (app.selGrp == 0)
			{
				app.selGrp = app.selSys + 1;
			}
			else
			{
				int a = 269 + app.selGrp - 1;
				int b = 269 + app.selSys;
				short chr = app.scr_hensu[a];
				app.scr_hensu[a] = app.scr_hensu[b];
				app.scr_hensu[b] = chr;
				app.selGrp = 0;
			}
		}
		else
		{
			app.selSys = sel_ctrl(app);
		}
	}

	void menu_narabi_draw(GameLib app)
	{
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		if (japan)
		{
			drawString_sub(app, "入れ替えるキャラを２人選んでください。", 960 / 2, KEY_DIR_2, 9);
		}
		else
		{
			drawString_sub(app, "Choose two characters to swap.", 960 / 2, KEY_DIR_2, 9);
		}
		for (int i = 0; i < app.player_max; i++)
		{
			int y = 87 + i * 92;
			int mode = KEY_DIR_2;
			int col = 0;
			if (i == app.selSys)
			{
				mode |= 0x4000;
				col = 4;
			}
			draw_win_cur_area(app, 200, y, 560, 86, mode, col, 100, 14 + i);
			if (i == app.selGrp - 1)
			{
				window_draw(app, 200, y, 560, 86, SYS_KEY_BUTTON_ON, 11, 100);
			}
			ply_stat_one_draw(app, 210, y + 10, i, 0, i == app.selSys ? 1 : 0);
			__setColor(app, i == app.selGrp - 1 ? 0xFFFF00 : 0xFFFFFF);
			setShadowColor(app, 0);
			drawString_sub(app, get_chr_name(app, app.scr_hensu[269 + i]), 480, y + 28, 8);
		}
	}

	// Back from the formation: drops the member picked first, else closes the screen with the
	// strategy screen's cursor on the formation. From the strategy screen (menu_senryaku_ret) it
	// closes that one.
	void menu_narabi_ret(GameLib app)
	{
		if (app.selGrp != 0)
		{
			app.selGrp = 0;
			return;
		}
		app.selSys = 0;
		app.sub_cock_draw_cancel_flg = 0;
		sel_ctrl_sub_init(app, 1, app.selSys, 2, 1, 1);
		kill_menu();
	}
}
