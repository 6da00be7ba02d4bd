using System;
using System.IO;

// The system menu's screens: save, load, history, options. Save slot s is the save
// file data_0(s+1).dat: its summary (sav_tmp_dat[s], 128 words, and the members' names), the
// names, scr_hensu (the player's place with it) and scr_flg.
public partial class gameSystem
{
	// The options: the sys_save entry, its number of values and their labels.
	static int[] option_idx_tbl = { KEY_DIR_17, 65, 72, KEY_DIR_8 };
	static string[] option_str_tbl = { "カーソル表示", "ミニマップ", "シェアボタン", "戦闘アニメ" };
	static string[] e_option_str_tbl = { "Cursor highlight", "Mini map", "Share button", "Battle animation" };
	static string[][] option_val_tbl = { new[] { "オフ", "オン" }, new[] { "オフ", "オン", "全体" }, new[] { "オフ", "オン" }, new[] { "オフ", "オン" } };
	static string[][] e_option_val_tbl = { new[] { "Off", "On" }, new[] { "Off", "On", "Full" }, new[] { "Off", "On" }, new[] { "Off", "On" } };

	// Save (selMnu 12) and load (13) share one screen: the five slots, menu_csr the cursor. The
	// paid shop opens the save screen without the system menu: the slots are read here.
	void menu_save_init(GameLib app)
	{
		app.menu_title = japan ? "セーブ" : "Save";
		save_item_make(app);
		menu_file_init(app);
	}

	void menu_load_init(GameLib app)
	{
		app.menu_title = japan ? "ロード" : "Load";
		menu_file_init(app);
	}

	void menu_file_init(GameLib app)
	{
		app.menu_csr = 0;
		sel_ctrl_sub_init(app, 0, app.menu_csr, 5, 1, 1);
		add_menu(menu_file_ctrl, menu_file_draw, menu_sys_sub_ret);
	}

	// The history: rireki_draw shows it and closes it on back.
	void menu_rireki_init(GameLib app)
	{
		rireki_init(app);
		add_menu(menu_rireki_ctrl, menu_rireki_ctrl, menu_sys_sub_ret);
	}

	void menu_rireki_ctrl(GameLib app)
	{
	}

	void menu_option_init(GameLib app)
	{
		app.menu_csr = 0;
		app.menu_title = japan ? "オプション" : "Options";
		sel_ctrl_sub_init(app, 0, app.menu_csr, option_idx_tbl.Length, 1, 1);
		add_menu(menu_option_ctrl, menu_option_draw, menu_sys_sub_ret);
	}

	// Back to the system menu (selMnu 12-15), its cursor where it was, or to the paid shop that
	// opened the save screen (kakin_menu_save_init).
	void menu_sys_sub_ret(GameLib app)
	{
		if (app.selMnu >= 12)
		{
			app.selMnu = 8;
		}
		app.genCnt = 0;
		app.menu_title = japan ? "MENU" : "Menu";
		sel_ctrl_sub_init(app, 1, app.selSys, 5, 1, 1);
		kill_menu();
	}

	// The summaries of the five slots (sav_tmp_dat[s][0] 0: empty).
	void save_item_make(GameLib app)
	{
		for (int s = 0; s < 5; s++)
		{
			Array.Clear(app.sav_tmp_dat[s], 0, app.sav_tmp_dat[s].Length);
			if (!File.Exists(data_idx_file(1 + s)))
			{
				continue;
			}
			using (BinaryReader r = new BinaryReader(File.OpenRead(data_idx_file(1 + s))))
			{
				for (int i = 0; i < 128; i++)
				{
					app.sav_tmp_dat[s][i] = r.ReadInt16();
				}
				for (int i = 0; i < 8; i++)
				{
					app.sav_tmp_dat_name[s][i] = r.ReadString();
				}
			}
		}
	}

	// Writes the game to slot s. The summary fields are where ply_stat_one_draw's save mode reads
	// them: [16] level, [24]/[89] HP, [32] MP, [40] status, [48]/[97] max HP, [56] max MP,
	// [65] palette, [105] gauge, [113] its max, 8 members wide; [8] the member, [1] the count,
	// [2] the map, [3] the gold.
	void save_data_write(GameLib app, int s)
	{
		short[] rec = new short[128];
		int num = player_num_get(app);
		rec[0] = 1;
		rec[1] = (short)num;
		rec[2] = app.scr_hensu[299];
		sint_set(app, rec, 3, sint_get(app, app.scr_hensu, 308));
		for (int i = 0; i < num; i++)
		{
			int chr = app.scr_hensu[269 + i];
			rec[8 + i] = (short)chr;
			rec[16 + i] = app.scr_hensu[738 + chr];
			sint_set2(app, rec, 24 + i, 89 + i, sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr));
			rec[32 + i] = app.scr_hensu[410 + chr];
			rec[40 + i] = app.scr_hensu[1040 + chr];
			sint_set2(app, rec, 48 + i, 97 + i, chr_para_get(app, chr, 8));
			rec[56 + i] = (short)(app.scr_hensu[418 + chr] + app.scr_hensu[554 + chr] + app.scr_hensu[730 + chr]);
			rec[65 + i] = -1;
			rec[105 + i] = app.scr_hensu[800 + chr];
			rec[113 + i] = 100;
		}
		using (BinaryWriter w = new BinaryWriter(File.Create(data_idx_file(1 + s))))
		{
			foreach (short d in rec)
			{
				w.Write(d);
			}
			for (int i = 0; i < 8; i++)
			{
				w.Write(i < num ? get_chr_name(app, app.scr_hensu[269 + i]) : "");
			}
			for (int i = 0; i < 8; i++)
			{
				w.Write(app.ply_name_tbl[i] ?? "");
			}
			foreach (short d in app.scr_hensu)
			{
				w.Write(d);
			}
			foreach (sbyte d in app.scr_flg)
			{
				w.Write(d);
			}
		}
	}

	// Reads slot s back into the game.
	void load_data_read(GameLib app, int s)
	{
		using (BinaryReader r = new BinaryReader(File.OpenRead(data_idx_file(1 + s))))
		{
			r.ReadBytes(256);
			for (int i = 0; i < 8; i++)
			{
				r.ReadString();
			}
			for (int i = 0; i < 8; i++)
			{
				app.ply_name_tbl[i] = r.ReadString();
			}
			for (int i = 0; i < app.scr_hensu.Length; i++)
			{
				app.scr_hensu[i] = r.ReadInt16();
			}
			for (int i = 0; i < app.scr_flg.Length; i++)
			{
				app.scr_flg[i] = r.ReadSByte();
			}
		}
	}

	void menu_file_ctrl(GameLib app)
	{
		int key = 0;
		// A tap on a slot moves the cursor there; a tap on the slot under the cursor confirms.
		if ((app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0x7C000L) != 0)
		{
			int idx = get_sc_key_idx(app.joyTrg & 0x7C000L);
			if (app.menu_csr != idx)
			{
				app.menu_csr = idx;
				sel_ctrl_sub_init(app, 0, app.menu_csr, 5, 1, 1);
				snd_req_sub(app, KEY_DIR_8, 1);
			}
			else
			{
				key = 1;
			}
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) == 0 && key == 0)
		{
			app.menu_csr = sel_ctrl(app);
			return;
		}
		if (app.selMnu != 13)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			save_data_write(app, app.menu_csr);
			save_item_make(app);
			app.ttlDsp = 1;
			dialog(app, japan ? "セーブしました。" : "The game was saved.");
		}
		else if (app.sav_tmp_dat[app.menu_csr][0] != 0)
		{
			// Loading closes the menu and puts the field up again from the state read.
			snd_req_sub(app, KEY_DIR_9, 1);
			load_data_read(app, app.menu_csr);
			kill_menu_ret_all(app);
			app.mnuFlg = 0;
			app.cptDrw &= -33;
			app.scr_hensu[7] = 0;
			app.map_rewrite_flg = 1;
			shared_data.key_spr_not_draw = 0;
			app.sftKeyChg = 2;
			app.sftKeyChg2 = 0;
			app.btl_jump = 0;
			app.continue_flg = 1;
			app.gamPha = 5;
		}
	}

	void menu_file_draw(GameLib app)
	{
		int s = app.menu_csr;
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		if (japan)
		{
			drawString_sub(app, app.selMnu != 13 ? "セーブするファイルを選んでください。" : "ロードするファイルを選んでください。", 960 / 2, KEY_DIR_2, 9);
		}
		else
		{
			drawString_sub(app, app.selMnu != 13 ? "Choose a file to save to." : "Choose a file to load.", 960 / 2, KEY_DIR_2, 9);
		}
		for (int i = 0; i < 5; i++)
		{
			int mode = KEY_DIR_2;
			int col = 0;
			__setColor(app, 0xFFFFFF);
			if (i == s)
			{
				mode |= 0x4000;
				col = 4;
				__setColor(app, 0xFFFF00);
			}
			draw_win_cur_area(app, KEY_DIR_11, 87 + i * 92, 280, 86, mode, col, 100, 14 + i);
			drawString_sub(app, (japan ? "ファイル" : "File ") + (i + 1), KEY_DIR_31, 101 + i * 92, 8);
			if (app.sav_tmp_dat[i][0] == 0)
			{
				drawString_sub(app, japan ? "データなし" : "No data", KEY_DIR_31, 137 + i * 92, 8);
			}
			else
			{
				drawString_sub(app, app.sav_tmp_dat_name[i][0] + "  Lv " + (app.sav_tmp_dat[i][16] + 1), KEY_DIR_31, 137 + i * 92, 8);
			}
		}
		// The party of the slot under the cursor, as it was saved.
		if (app.sav_tmp_dat[s][0] != 0)
		{
			for (int i = 0; i < app.sav_tmp_dat[s][1]; i++)
			{
				app.save_item_chr_idx = i;
				ply_stat_one_draw(app, 335, 87 + i * 92, app.sav_tmp_dat[s][8 + i], KEY_DIR_10, 0);
				__setColor(app, 0xFFFFFF);
				drawString_sub(app, app.sav_tmp_dat_name[s][i] + "  Lv " + (app.sav_tmp_dat[s][16 + i] + 1), 560, 101 + i * 92, 8);
			}
			__setColor(app, 0xFFFFFF);
			drawStringRight_sub(app, get_str_large_num(app, sint_get(app, app.sav_tmp_dat[s], 3), 0) + " G", 935, 547, 8);
		}
	}

	// The options: up and down choose, left, right, confirm or a tap change the value (saved at once).
	void menu_option_ctrl(GameLib app)
	{
		int add = 0;
		if ((app.joyCnt & 0x4C9L) == 0 && (app.joyTrg & 0x3C000L) != 0)
		{
			app.menu_csr = get_sc_key_idx(app.joyTrg & 0x3C000L);
			sel_ctrl_sub_init(app, 0, app.menu_csr, option_idx_tbl.Length, 1, 1);
			add = 1;
		}
		else if ((app.joyCnt & 64) != 0 || (app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			add = 1;
		}
		else if ((app.joyCnt & 128) != 0)
		{
			add = -1;
		}
		if (add == 0)
		{
			app.menu_csr = sel_ctrl(app);
			return;
		}
		int idx = option_idx_tbl[app.menu_csr];
		int n = option_val_tbl[app.menu_csr].Length;
		app.sys_save[idx] = (sbyte)((app.sys_save[idx] + add + n) % n);
		snd_req_sub(app, KEY_DIR_8, 1);
		data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
	}

	void menu_option_draw(GameLib app)
	{
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		if (japan)
		{
			drawString_sub(app, "左右か決定で切り替えます。", 960 / 2, KEY_DIR_2, 9);
		}
		else
		{
			drawString_sub(app, "Left, right or confirm changes a setting.", 960 / 2, KEY_DIR_2, 9);
		}
		for (int i = 0; i < option_idx_tbl.Length; i++)
		{
			int y = 120 + i * 92;
			int mode = KEY_DIR_2;
			int col = 0;
			__setColor(app, 0xFFFFFF);
			if (i == app.menu_csr)
			{
				mode |= 0x4000;
				col = 4;
				__setColor(app, 0xFFFF00);
			}
			draw_win_cur_area(app, 130, y, 700, 86, mode, col, 100, 14 + i);
			drawString_sub(app, japan ? option_str_tbl[i] : e_option_str_tbl[i], 160, y + 28, 8);
			int v = app.sys_save[option_idx_tbl[i]];
			drawString_sub(app, japan ? option_val_tbl[i][v] : e_option_val_tbl[i][v], 700, y + 28, 9);
		}
	}
}
