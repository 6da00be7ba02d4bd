using System;
using UnityEngine;

// The start: gameSystem is the component Unity attaches. Start creates the game state and puts the
// game on the field of the first map; each Update reads the input, runs the control of the current
// phase and draws the frame.
public partial class gameSystem
{
	public GameLib app;

	void Start()
	{
		app = new GameLib();
		kill_menu_ret_all(app);	// the menu stack is static: no submenu of an earlier game stays open
		japan = Application.systemLanguage == SystemLanguage.Japanese;
		data_idx_load(app);
		char_font_set(app, 1);
		if (!data_download_start(app)) game_start(app);	// with a download source set, the data check starts it (gameSystem_download.cs)
	}

	void Update()
	{
		key_ctrl(app);
		if (coroutine_pha == 0)
		{
			phase_ctrl(app);
		}
		paint_scr(app);
		if (app.data_dl_pha != 0) data_download_ctrl(app);	// the data check and download (gameSystem_download.cs)
		dialog_draw(app);
	}

	void phase_ctrl(GameLib app)
	{
		if (twitter_req_stat != 0) twitter_ctrl(app);	// the share window takes the frame's input
		switch (app.gamPha)
		{
		case 5:
			// The system menu's quit leaves the menu flag up: the game starts again.
			if (app.mnuFlg != 0)
			{
				Start();
			}
			else
			{
				fld_reload(app);
			}
			break;
		case 10:
			if (shop_ctrl(app)) break;	// an open shop takes the frame (gameSystem_shop.cs)
			if (app.tougijyou_flg != 0) { tougijyou_main(app); break; }	// the open colosseum (gameSystem_tougijyou.cs)
			if (app.mnuFlg != 0)
			{
				menu_ctrl(app);
			}
			else
			{
				fld_ctrl(app);
			}
			break;
		// The battle: btl_start runs pha_btl_ini (which sets 49); each loading stage sets the
		// number of the next: 49 -> 33 -> 52 -> 75 (the models) -> 34 (the battle).
		case 49:
			pha_btl_retry_ini(app);
			break;
		case 33:
			pha_btl_ini_map(app);
			break;
		case 52:
			pha_btl_ini_map2(app);
			break;
		case 75:
		case 34:
			if (app.mnuFlg != 0)
			{
				menu_ctrl(app);	// the main menu opened from the command input
			}
			else
			{
				btl_ctrl(app);
			}
			break;
		}
	}

	// The first playable state, a new game: the party (members 0-2 at level 1, names, full HP and
	// MP, nothing worn, an empty weapon bag), some gold, and map 1 loading with the player at 3,5.
	void game_start(GameLib app)
	{
		int[] base_stat = { 60, 20, 10, 8, 8, 8 };
		for (int i = 0; i < 6; i++)
		{
			app.scr_hensu[269 + i] = (short)(i < 3 ? i : -1);
		}
		app.player_max = (sbyte)player_num_get(app);
		for (int c = 0; c < 8; c++)
		{
			app.scr_hensu[738 + c] = 0;
			sint_set(app, app.scr_hensu, 746 + c * 2, ply_next_lv[0]);
			for (int s = 0; s < 6; s++)
			{
				stat_part_set(app, c, s, 0, base_stat[s]);
			}
			sint_set2(app, app.scr_hensu, 394 + c, 1115 + c, get_stat(app, c, 0, 0));
			app.scr_hensu[410 + c] = (short)get_stat(app, c, 1, 0);
			app.scr_hensu[514 + c] = app.scr_hensu[522 + c] = -1;
			app.scr_hensu[530 + c] = app.scr_hensu[466 + c] = app.scr_hensu[594 + c] = -1;
			name_data_set(app, japan ? chr_name_tbl[c] : e_chr_name_tbl[c], c);
			name_str_set(app, c);
		}
		for (int i = 0; i < 100; i++)
		{
			app.scr_hensu[1700 + i] = -1;
		}
		menu_start_skills(app);
		have_item_list_init(app);
		sint_set(app, app.scr_hensu, 308, 1000);
		app.scr_hensu[299] = 1;
		app.scr_hensu[300] = 0;
		app.scr_hensu[FLD_X] = 3;
		app.scr_hensu[FLD_Y] = 5;
		app.scr_hensu[FLD_MUKI] = 2;
		app.fldNum = -1;
		msg_rireki_init(app);
		bup_init(app);
		fld_map_load(app);
		app.gamPha = 10;
	}

	// Back to the field with the map loaded again (after a battle, or the system menu's quit),
	// or on to a colosseum match's next round.
	void fld_reload(GameLib app)
	{
		if (tougijyou_btl_end(app))
		{
			return;
		}
		app.scr_flg[142] = 0;	// back on the field, a colosseum match is over
		// and a battle too, however it ended (btl_end, or the defeat's return in q_select)
		shared_data.sys_window_flg &= ~32;
		shared_data.key_spr_not_draw = 0;
		app.btl_result_flg = false;
		app.battle_flg = false;
		app.btl_auto_flg = app.btl_auto_flg_keep = false;
		app.fldNum = -1;
		fld_map_load(app);
		app.gamPha = 10;
	}

	// The field phase: a running script, else moving, talking, the menu key.
	void fld_ctrl(GameLib app)
	{
		if (Scr_lock_chk(app) || app.name_input_chr >= 0)
		{
			scr_ctrl(app);
		}
		else
		{
			fld_move_ctrl(app);
		}
		view_scrl_ctrl(app);
		for (int i = 0; i < app.eveChrCnt; i++)
		{
			gchr_cnt_ctrl(app, i);
		}
		fukidasi_ctrl(app, 100);
	}
}
