// The status screen and the world map overlay.
//
// menu_stat_draw reads: selGrp the page (0 levels and stats, 1 trust and profile, 2 the Brave Art,
// shown once scr_hensu[20] reaches 120), show_chr the member, selOptSta the focus (0 the member
// row, else the skill button selSys and the page arrows).
public partial class gameSystem
{
	void menu_stat_init(GameLib app)
	{
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 1;
		app.selGrp = 0;
		app.selSys = 0;
		app.selOptSta = 1;
		app.genCnt = 0;
		app.genFlg = 0;
		app.sub_cock_draw_cancel_flg = 1;
		menu_stat_img_set(app, app.scr_hensu[269 + app.show_chr]);
		menu_flick_init(app);
		page_window_touch_init(app);
		sel_ctrl_init(app, 0, app.selSys, 1);
		if (japan)
		{
			app.menu_title = "ステータス";
		}
		else
		{
			app.menu_title = "Statuses";
		}
		add_menu(menu_stat_ctrl, menu_stat_draw, menu_stat_ret);
	}

	/// <summary>
	/// Left/right turn the page (the arrows, a flick or the page marks too) or, on the member row,
	/// switch the member (a tap on a card too); up/down move between the two; confirm or the button
	/// opens the magic and skill list.
	/// </summary>
	void menu_stat_ctrl(GameLib app)
	{
		int pages = app.scr_hensu[20] < 120 ? 2 : 3;
		int old = app.show_chr;
		int step = 0;
		int up = menu_flick_chk(app, app.selGrp, pages - 1);
		if (up == 2)
		{
			menu_flick_set(app, 0, app.selGrp, 1, 1);
		}
		else if (up == 3)
		{
			menu_flick_set(app, pages - 1, app.selGrp, 1, 1);
		}
		else if (up == 0)
		{
			up = page_window_touch_ctrl(app, 480, 18, 28, 36, pages, app.selGrp);
			if (up > 0 && up - 1 != app.selGrp)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				menu_flick_set(app, up - 1, app.selGrp, 1, 0);
			}
			else if (up > 0)
			{
				page_window_touch_init(app);
			}
			else if ((app.joyTrg & 0x1FL << KEY_DIR_3) != 0)
			{
				// A tap on a member's card (keys KEY_DIR_3 on).
				app.show_chr = (sbyte)(get_sc_key_idx(app.joyTrg & 0x1FL << KEY_DIR_3) - (KEY_DIR_3 - 14));
				app.selOptSta = 0;
			}
			else if ((app.joyTrg & 1L << KEY_DIR_8) != 0 || (app.selOptSta != 0 && (app.joyTrg & _KEY_DIR_SELECT) != 0))
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				menu_stat_skill_init(app);
				return;
			}
			else if ((app.joyCnt & 9) != 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selOptSta = app.selOptSta == 0 ? 1 : 0;
			}
			else if ((app.joyCnt & 192) != 0 && app.selOptSta == 0)
			{
				app.show_chr += (sbyte)((app.joyCnt & 64) != 0 ? 1 : -1);
				if (app.show_chr < 0)
				{
					app.show_chr += app.player_max;
				}
				else if (app.show_chr >= app.player_max)
				{
					app.show_chr = 0;
				}
			}
			else if ((app.joyCnt & 192) != 0 || (app.joyTrg & (_KEY_DIR_SC_UP | _KEY_DIR_SC_DN)) != 0)
			{
				step = (app.joyCnt & 64) != 0 || (app.joyTrg & _KEY_DIR_SC_DN) != 0 ? 1 : -1;
			}
		}
		if (step != 0)
		{
			// Past either end the page goes round (flick mode 1: the other way).
			int page = (app.selGrp + step + pages) % pages;
			snd_req_sub(app, KEY_DIR_8, 1);
			menu_flick_set(app, page, app.selGrp, 1, page != app.selGrp + step ? 1 : 0);
		}
		if (menu_flick_ctrl(app, ref app.selGrp, 1) != 0 && app.menu_flick_jump_idx >= 0)
		{
			app.selGrp = app.menu_flick_jump_idx;
			app.menu_flick_jump_idx = -1;
			app.menu_flick_jump_csr = -1;
		}
		if (old != app.show_chr)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			menu_stat_img_set(app, app.scr_hensu[269 + app.show_chr]);
		}
	}

	/// <summary>
	/// The world map over the screen while mnuFlg 0x100000 is up: the map world_map_show_init put
	/// in image 1, centred, and the leader's place on it at the map's scale (map_scale_f, f2).
	/// </summary>
	void world_map_show(GameLib app)
	{
		int x = 480 - img_w[1] / 2;
		int y = 320 - img_h[1] / 2;
		fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
		_drawImageNum(app, 1, x, y);
		fillRectRGB(x + (int)(app.gchr_x[app.plyIdx] * app.map_scale_f) - 4, y + (int)(app.gchr_y[app.plyIdx] * app.map_scale_f2) - 4, 8, 8, unchecked((int)0xFFFF0000), 0, 1);
	}
}
