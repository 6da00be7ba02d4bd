using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The field: the map, its characters, the script and its messages.
//
// Map data: data/map_NNN.txt (NNN = scr_hensu[299]), one item a line ("#" first: a comment):
//   tile C NO STOP HEIGHT   grid character C is map part NO (pattern NO of the map image), a stop
//                           when STOP is 1, raised HEIGHT steps
//   map                     the grid follows, one row a line, until "end"
//   chr IMAGE X Y MUKI LABEL [FUK]  a character: image, cell, facing, the script label its talk
//                           runs, the balloon icon over it (0 none)
//   warp X Y W H MAP TX TY MUKI     cells X,Y (W x H) take the player to map MAP, cell TX,TY
// Cells are 60 dots; facing (muki) 0 right, 1 up, 2 down, 3 left.
//
// Script: data/mstr_000 (common) + mstr_NNN (NNN = map + 1); English emstr_. One command a line,
// "#" starts a comment; ":LABEL" starts a talk block, which runs until "end":
//   name TEXT        the speaker of the messages that follow ("-" none); %P0-%P3 party names
//   msg TEXT         a line of the message; up to 3 lines make a page, shown with the advance
//                    arrow until SELECT (or a tap), then copied into the log
//   bup CODE POS     portrait CODE (1-10) in slot POS (0-2); bup 0 3 clears them all
//   fuk CHR ICON     balloon ICON (1-16, 0 none) over character CHR (its chr line, 1 the first)
//   notice TEXT      a notice at the top of the screen
//   warp MAP X Y MUKI  the player to cell X,Y of map MAP (another map: its data and script load)
//   name_input N     name entry for party member N
//   shop N / kakin_shop / tougijyou / btl GROUP   open the field shop N, the paid shop, the
//                    colosseum, a battle with enemy group GROUP
//   set N V          game word scr_hensu[N] becomes V (20: the story's progress)
//   view LOOP X Y SPD WAIT JMP [X Y SPD WAIT JMP ...]  the view glides to centre cell X,Y, SPD dots a
//                    frame (JMP 1: there at once), stays WAIT frames, then on to the next point;
//                    LOOP 1 goes round the points again and again. The talk goes on when the
//                    move ends (with LOOP 1 it never does)
//   end              the end of the block
public partial class gameSystem
{
	public partial class GameLib
	{
		// The map file read (-1 none) and its lines.
		public int map_file_no = -1;
		public string[] map_lines = new string[0];
		// Per cell: a stop, its height, a character standing on it.
		public sbyte[,] map_stop = new sbyte[256, 256];
		public sbyte[,] map_height = new sbyte[256, 256];
		public sbyte[,] map_hit = new sbyte[256, 256];
		// Where each warp leads: map, cell x, y, facing.
		public int[][] worp_dst = jagged<int>(64, 4);
		// Scroll limits of each view.
		public int[][] v2_scr_stop = jagged<int>(16, 4);
		// The talk label of each character (null: nothing to say).
		public string[] gchr_label = new string[180];
		// The script: its lines, its labels, the line running (-1 none), the character talked to.
		public string[] scr_line = new string[0];
		public Dictionary<string, int> scr_label = new Dictionary<string, int>();
		public int scr_pc = -1;
		public int scr_talk_chr = -1;
		// The page being written: speaker and lines.
		public string scr_page_name = "";
		public List<string> scr_page = new List<string>();
		// Name entry: the member (-1 closed), the name so far, the cursor on the letter grid.
		public int name_input_chr = -1;
		public string name_input_str = "";
		public int name_input_csr;
		// The place name shown after a map load: its index and the frames left.
		public int map_name_idx;
		public int map_name_tim;
	}

	// The player's cell x, y and facing on the field: scr_hensu words, so a save keeps them.
	const int FLD_X = 296;
	const int FLD_Y = 297;
	const int FLD_MUKI = 298;
	static readonly int[] muki_dx = { 1, 0, 0, -1 };
	static readonly int[] muki_dy = { 0, -1, 1, 0 };
	// Name entry: the letters offered (the one-slot part of name_str_tbl), 13 a row, then Del, End.
	const int NAME_LETTERS = 67;
	const int NAME_COLS = 13;
	const int NAME_MAX = 8;

	//---------------------------------------------------------------- the map

	// The lines of the current map's file, read again when the map changes.
	string[] map_file_get(GameLib app)
	{
		int map = app.scr_hensu[299];
		if (app.map_file_no != map)
		{
			byte[] buf = new byte[65536];
			int len = file_read(string.Format("map_{0:D3}.txt", map), buf, 0, buf.Length);
			app.map_lines = Encoding.UTF8.GetString(buf, 0, len).Replace("\r", "").Split('\n');
			app.map_file_no = map;
		}
		return app.map_lines;
	}

	// The words of each map line starting with key.
	List<string[]> map_items(GameLib app, string key)
	{
		List<string[]> list = new List<string[]>();
		foreach (string line in map_file_get(app))
		{
			string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length > 0 && w[0] == key)
			{
				list.Add(w);
			}
		}
		return list;
	}

	// The grid rows between "map" and "end".
	List<string> map_rows(GameLib app)
	{
		List<string> rows = new List<string>();
		bool on = false;
		foreach (string line in map_file_get(app))
		{
			if (line.Trim() == "map" || line.Trim() == "end")
			{
				on = line.Trim() == "map";
			}
			else if (on)
			{
				rows.Add(line);
			}
		}
		return rows;
	}

	// The tile line (no, stop, height) of grid character c.
	int[] map_tile_get(GameLib app, char c)
	{
		foreach (string[] w in map_items(app, "tile"))
		{
			if (w[1][0] == c)
			{
				return new int[] { int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]) };
			}
		}
		return new int[] { 0, 1, 0 };
	}

	// Draws the map's cells under the view, then the characters and their balloons.
	void gctrl_v2_ctrl_draw(GameLib app)
	{
		gctrl_v2_scr_follow(app);
		int x0 = app.scr_x / app.map_cel_size;
		int y0 = app.scr_y / app.map_cel_size;
		for (int y = y0; y <= y0 + app.map_put_size_y && y < app.map_size_y; y++)
		{
			for (int x = x0; x <= x0 + app.map_put_size_x && x < app.map_size_x; x++)
			{
				int no = app.map_data_put[x][y] & 0xFFFF;
				SprReqSub(shared_data.all_img[KEY_DIR_ANA_ALL], x * 60 - app.scr_x + app.map_write_ofx - screen_ofx, y * 60 - app.scr_y + app.map_write_ofy - screen_ofy, no * 60, 0, 60, 60, 0, 0, 100, 100, 0, -1, 0, 100, 100);
			}
		}
		top_draw_chr_init(app);
		char_disp_sub2(app);
		char_disp(app);
		char_disp_sub(app);
		top_draw_chr_disp(app);
		fukidasi_draw(app);
		if (app.mnuFlg == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0 && app.scr_hensu[301] == 0)
		{
			mini_map_draw(app);
		}
	}

	// The view follows the character v2_scr_chr, inside its scroll limits.
	void gctrl_v2_scr_follow(GameLib app)
	{
		if (move_char_chk(app, 201))
		{
			// A script's camera move (view_scrl_ctrl) places the view.
			app.scr_x = app.v2_scr_x[0] = app.view_x;
			app.scr_y = app.v2_scr_y[0] = app.view_y;
			return;
		}
		for (int i = 0; i <= app.scr_hensu[290]; i++)
		{
			int[] s = app.v2_scr_stop[i];
			int x = app.gchr_x[app.v2_scr_chr] + 30 - app.v2_scr_put_dot_size_x[i] / 2;
			int y = app.gchr_y[app.v2_scr_chr] + 30 - app.v2_scr_put_dot_size_y[i] / 2;
			app.v2_scr_x[i] = Math.Max(s[0], Math.Min(x, s[2] - app.v2_scr_put_dot_size_x[i]));
			app.v2_scr_y[i] = Math.Max(s[1], Math.Min(y, s[3] - app.v2_scr_put_dot_size_y[i]));
		}
		app.scr_x = app.v2_scr_x[0];
		app.scr_y = app.v2_scr_y[0];
		app.view_x = app.scr_x;
		app.view_y = app.scr_y;
	}

	// View no shows image img at x, y of the screen, w x h cells, scr_w x scr_h dots.
	void gctrl_v2_scr_data_set(GameLib app, int no, int img, int x, int y, short w, short h, int scr_w, int scr_h)
	{
		app.v2_scr_put_dot_size_x[no] = scr_w;
		app.v2_scr_put_dot_size_y[no] = scr_h;
		app.v2_scr_x[no] = 0;
		app.v2_scr_y[no] = 0;
	}

	// View no becomes the one the map is drawn through; it follows the player.
	void gctrl_v2_scr_push(GameLib app, int no)
	{
		app.scr_put_dot_size_x = (short)app.v2_scr_put_dot_size_x[no];
		app.scr_put_dot_size_y = (short)app.v2_scr_put_dot_size_y[no];
		app.v2_scr_chr = app.plyIdx;
	}

	void gctrl_v2_scr_stop_set(GameLib app, int no, int min_x, int min_y, int max_x, int max_y)
	{
		app.v2_scr_stop[no] = new int[] { min_x, min_y, max_x, max_y };
	}

	// Views besides the first.
	void v2_scr_cnt_set(GameLib app, int cnt)
	{
		app.scr_hensu[290] = (short)cnt;
	}

	// Loads the map's parts (set/<map>) into slot 50 and its mini map (set/<map + 100>) into 57.
	void gctrl_map_png_set(GameLib app, int map, int pal)
	{
		image_ptn_set_name_png(app, "set", KEY_DIR_ANA_ALL, null, -1, map, KEY_ALL_WORK_IDX);
		image_ptn_set_name_png(app, "set", 57, null, -1, map + 100, KEY_ALL_WORK_IDX);
		// The map characters are cut from their image (draw_chr's type 1).
		app.img_type_tbl[11] = 1;
	}

	// The map's cells (map_data_put) and its size; the place is the map.
	void gctrl_map_ptn_tbl_get(GameLib app, int map, int idx)
	{
		List<string> rows = map_rows(app);
		app.map_size_y = rows.Count;
		app.map_size_x = rows.Count > 0 ? rows[0].Length : 0;
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < app.map_size_x; x++)
			{
				app.map_data_put[x][y] = map_tile_get(app, rows[y][x])[0];
			}
		}
		app.scr_hensu[260] = (short)map;
	}

	void gctrl_map_height_get(GameLib app, int map, int idx)
	{
		map_cell_set(app, app.map_height, 2);
	}

	void gctrl_map_stop_get(GameLib app, int map, int idx)
	{
		map_cell_set(app, app.map_stop, 1);
	}

	// Fills tbl with column col of each cell's tile line.
	void map_cell_set(GameLib app, sbyte[,] tbl, int col)
	{
		Array.Clear(tbl, 0, tbl.Length);
		List<string> rows = map_rows(app);
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Length; x++)
			{
				tbl[x, y] = (sbyte)map_tile_get(app, rows[y][x])[col];
			}
		}
	}

	// The map's warps: their area (worp_x/y, worp_atr_size in dots) and where they lead.
	void gctrl_map_worp_get(GameLib app, int map, int idx)
	{
		app.worp_chr_cnt = 0;
		foreach (string[] w in map_items(app, "warp"))
		{
			int i = app.worp_chr_cnt++;
			app.worp_flg[i] = 1;
			app.worp_x[i] = int.Parse(w[1]) * 60;
			app.worp_y[i] = int.Parse(w[2]) * 60;
			app.worp_atr_size_x[i] = int.Parse(w[3]) * 60;
			app.worp_atr_size_y[i] = int.Parse(w[4]) * 60;
			for (int j = 0; j < 4; j++)
			{
				app.worp_dst[i][j] = int.Parse(w[5 + j]);
			}
		}
	}

	// Puts character chr on cell chipx, chipy facing muki.
	void gctrl_chara_worp(GameLib app, int chr, int chipx, int chipy, int muki)
	{
		app.gchr_make_x[chr] = (short)(chipx * 60);
		app.gchr_make_y[chr] = (short)(chipy * 60);
		app.gchr_make_muki[chr] = (sbyte)muki;
		gchr_Reset(app, chr);
		if (chr == app.plyIdx)
		{
			app.scr_hensu[FLD_X] = (short)chipx;
			app.scr_hensu[FLD_Y] = (short)chipy;
			app.scr_hensu[FLD_MUKI] = (short)muki;
			app.gchr_z[chr] = app.map_height[chipx, chipy] * 12 * 4096;
		}
		else
		{
			set_hit_atr(app, app.gchr_x[chr], app.gchr_y[chr], app.gchr_atr_size_x[chr], app.gchr_atr_size_y[chr], true);
		}
	}

	// Empties every character slot.
	void gctrl_gchr_init(GameLib app)
	{
		for (int i = 0; i < 180; i++)
		{
			app.gchr_flg[i] = 0;
			app.gchr_image_num[i] = 0;
			app.gchr_fuk[i] = -1;
			app.gchr_fuk_mode[i] = 0;
			app.gchr_talk_flg[i] = -1;
			app.gchr_label[i] = null;
			app.gchr_eve[i] = 0;
			app.gchr_z[i] = 0;
		}
		Array.Clear(app.map_hit, 0, app.map_hit.Length);
		app.eveChrCnt = 0;
	}

	// The player (character 0) at its cell, then the map's characters (1 on). The player is
	// image 1, whose pattern image_ptn[1] is the leader's (the menu refreshes it on a new leader).
	void gchr_init(GameLib app)
	{
		app.plyIdx = 0;
		app.image_ptn[1] = get_ply_ptn(app, app.scr_hensu[269]);
		gchr_make(app, 0, 1, app.scr_hensu[FLD_X], app.scr_hensu[FLD_Y], app.scr_hensu[FLD_MUKI], null);
		foreach (string[] w in map_items(app, "chr"))
		{
			int i = app.eveChrCnt;
			gchr_make(app, i, int.Parse(w[1]), int.Parse(w[2]), int.Parse(w[3]), int.Parse(w[4]), w[5]);
			if (w.Length > 6 && w[6] != "0")
			{
				// Mode 254: the balloon stays (fukidasi_ctrl does not count it down).
				app.gchr_fuk[i] = short.Parse(w[6]);
				app.gchr_fuk_mode[i] = unchecked((sbyte)254);
			}
		}
	}

	void gchr_make(GameLib app, int i, int img, int x, int y, int muki, string label)
	{
		app.gchr_flg[i] = 1;
		app.gchr_image_num[i] = (short)img;
		app.gchr_alpha[i] = 100;
		app.gchr_atr_size_x[i] = 60;
		app.gchr_atr_size_y[i] = 60;
		// Drawn from the middle of the cell's foot.
		app.gchr_ofs_x[i] = 30;
		app.gchr_ofs_y[i] = 58;
		app.gchr_label[i] = label;
		app.gchr_fuk_move_cnt[i] = 0;
		app.eveChrCnt = (short)Math.Max(app.eveChrCnt, i + 1);
		gctrl_chara_worp(app, i, x, y, muki);
	}

	// Characters not removed.
	bool gchr_chk_life(GameLib app, int num)
	{
		return (app.gchr_flg[num] & 1) != 0;
	}

	// Marks (flg) or frees the cells of the x, y, w x h dots a character stands on.
	void set_hit_atr(GameLib app, int x, int y, int w, int h, bool flg)
	{
		for (int cy = y / 60; cy < (y + h + 59) / 60 && cy < 256; cy++)
		{
			for (int cx = x / 60; cx < (x + w + 59) / 60 && cx < 256; cx++)
			{
				if (cx >= 0 && cy >= 0)
				{
					app.map_hit[cx, cy] = (sbyte)(flg ? 1 : 0);
				}
			}
		}
	}

	// The airship is drawn over the other characters while it flies.
	bool airship_top_chk(GameLib app, int num)
	{
		return app.air_ship_ofy > 0;
	}

	// The vehicle a sortie takes out: the airship (scr_flg[23] 2).
	int airship_typ_get(GameLib app)
	{
		return 2;
	}

	// The map's enemies: these maps have no random encounters.
	void map_emy_tbl_get(GameLib app, int map, int pal)
	{
		for (int i = 0; i < app.area_emy_idx_tbl.Length; i++)
		{
			app.area_emy_idx_tbl[i] = -1;
		}
	}

	// Extra map parts: these maps have none.
	void map_ex_ptn_tbl_get(GameLib app, int map, int idx)
	{
	}

	// Lets go of the monster images the map shows (slots 14-16).
	void map_chr_img_free(GameLib app)
	{
		for (int i = 0; i < 3; i++)
		{
			image_delete(app, 14 + i);
			app.map_mon_use_img[i] = 9999;
		}
	}

	void map_top_obj_init(GameLib app)
	{
		top_draw_chr_init(app);
	}

	// Shows the place name after a map load, unless a continue asked not to.
	void map_name_chk(GameLib app, int area)
	{
		if (app.map_name_cancel != 0)
		{
			app.map_name_cancel = 0;
			return;
		}
		app.map_name_idx = area;
		app.map_name_tim = 90;
	}

	void map_name_ctrl(GameLib app)
	{
		if (app.map_name_tim <= 0 || app.gamPha != 10)
		{
			return;
		}
		app.map_name_tim--;
		window_draw(app, 330, 20, 300, 50, 8, 5, 100);
		__setColor(app, 0xFFFFFF);
		drawString_sub(app, japan ? map_str[app.map_name_idx] : e_map_str[app.map_name_idx], 480, 32, 9);
	}

	// Moving floors: these maps have none.
	void mov_yuka_chk_init(GameLib app)
	{
	}

	// The player stands where it is: no step under way.
	void ply_next_pos_init(GameLib app)
	{
		app.ply_next_pos_wait = 0;
		app.gchr_object_x[app.plyIdx] = app.gchr_x[app.plyIdx];
		app.gchr_object_y[app.plyIdx] = app.gchr_y[app.plyIdx];
	}

	// A new game's event characters: none waiting.
	void sp_chr_init(GameLib app)
	{
		app.npc_eve_req = -1;
	}

	// Monster images on the map are 120 dots a side.
	int get_mon_image_size(int no, int wh)
	{
		return 120;
	}

	//---------------------------------------------------------------- the field's control

	// Walking (one cell a press, repeated while held), talking with SELECT, the menu key.
	void fld_move_ctrl(GameLib app)
	{
		for (int m = 0; m < 4; m++)
		{
			if ((app.joyCnt & new long[] { 64, 1, 8, 128 }[m]) != 0)
			{
				fld_step(app, m);
				return;
			}
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			fld_talk(app);
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT2) != 0)
		{
			menu_open(app);
		}
	}

	// Turns the player to muki and steps on unless a stop or a character is there.
	void fld_step(GameLib app, int muki)
	{
		int x = app.scr_hensu[FLD_X] + muki_dx[muki];
		int y = app.scr_hensu[FLD_Y] + muki_dy[muki];
		if (x < 0 || y < 0 || x >= app.map_size_x || y >= app.map_size_y || app.map_stop[x, y] != 0 || app.map_hit[x, y] != 0)
		{
			app.scr_hensu[FLD_MUKI] = (short)muki;
			app.gchr_muki[app.plyIdx] = (sbyte)muki;
			return;
		}
		gctrl_chara_worp(app, app.plyIdx, x, y, muki);
		gchr_ptn_add(app, app.plyIdx, 6);
		for (int i = 0; i < app.worp_chr_cnt; i++)
		{
			if (app.worp_flg[i] != 0 && x * 60 >= app.worp_x[i] && x * 60 < app.worp_x[i] + app.worp_atr_size_x[i] && y * 60 >= app.worp_y[i] && y * 60 < app.worp_y[i] + app.worp_atr_size_y[i])
			{
				fld_warp(app, app.worp_dst[i][0], app.worp_dst[i][1], app.worp_dst[i][2], app.worp_dst[i][3]);
				return;
			}
		}
	}

	// The character on the cell in front of the player, turned to it, runs its talk.
	void fld_talk(GameLib app)
	{
		int x = (app.scr_hensu[FLD_X] + muki_dx[app.scr_hensu[FLD_MUKI]]) * 60;
		int y = (app.scr_hensu[FLD_Y] + muki_dy[app.scr_hensu[FLD_MUKI]]) * 60;
		for (int i = 1; i < app.eveChrCnt; i++)
		{
			if (gchr_chk_life(app, i) && app.gchr_x[i] == x && app.gchr_y[i] == y && app.gchr_label[i] != null)
			{
				app.gchr_talk_flg[i] = (short)(3 - app.scr_hensu[FLD_MUKI]);
				app.scr_talk_chr = i;
				scr_run(app, app.gchr_label[i]);
				return;
			}
		}
	}

	// To cell x, y of map (the same map: at once; another: it loads, with its script).
	void fld_warp(GameLib app, int map, int x, int y, int muki)
	{
		if (map == app.scr_hensu[299])
		{
			chara_worp(app, (short)x, (short)y, (sbyte)muki);
			return;
		}
		app.scr_hensu[299] = (short)map;
		app.scr_hensu[FLD_X] = (short)x;
		app.scr_hensu[FLD_Y] = (short)y;
		app.scr_hensu[FLD_MUKI] = (short)muki;
		app.scr_pc = -1;
		fld_map_load(app);
	}

	// Starts reading the map scr_hensu[299]: its images, data and script.
	void fld_map_load(GameLib app)
	{
		coroutine_pha = 1;
		StartCoroutine(coroutine_map_res_read(app));
	}

	//---------------------------------------------------------------- the script

	// The script files read into scr_data: their lines and labels; nothing runs.
	void scr_init(GameLib app, int mode, int size)
	{
		app.scr_line = Encoding.UTF8.GetString(app.scr_data, 0, size).Replace("\r", "").Split('\n');
		app.scr_label.Clear();
		for (int i = 0; i < app.scr_line.Length; i++)
		{
			string s = app.scr_line[i].Trim();
			if (s.StartsWith(":"))
			{
				app.scr_label[s.Substring(1)] = i + 1;
			}
		}
		app.scr_pc = -1;
		app.scr_msg_wait = 0;
		app.scr_page.Clear();
		app.name_input_chr = -1;
		move_chr_init(app);
	}

	// Runs the block of label.
	void scr_run(GameLib app, string label)
	{
		if (!app.scr_label.ContainsKey(label))
		{
			return;
		}
		app.scr_pc = app.scr_label[label];
		app.scr_page_name = "";
		scr_exec(app);
	}

	// Runs commands until one waits (a page, the name entry, a screen opened) or the block ends.
	void scr_exec(GameLib app)
	{
		while (app.scr_pc >= 0 && app.scr_pc < app.scr_line.Length)
		{
			string line = app.scr_line[app.scr_pc].Trim();
			app.scr_pc++;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			string[] a = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (cmd != "msg" && app.scr_page.Count > 0)
			{
				app.scr_pc--;
				scr_page_show(app);
				return;
			}
			switch (cmd)
			{
			case "name":
				app.scr_page_name = arg == "-" ? "" : arg;
				break;
			case "msg":
				if (app.scr_page.Count == 3)
				{
					app.scr_pc--;
					scr_page_show(app);
					return;
				}
				app.scr_page.Add(arg);
				break;
			case "bup":
				bup_set(app, int.Parse(a[0]), int.Parse(a[1]));
				break;
			case "fuk":
				// Shown for 99 frames (fukidasi_ctrl counts it down), opening over 12.
				int chr = int.Parse(a[0]);
				app.gchr_fuk[chr] = (short)(a[1] == "0" ? -1 : int.Parse(a[1]));
				app.gchr_fuk_mode[chr] = 99;
				app.gchr_fuk_move_cnt[chr] = 12;
				break;
			case "notice":
				top_msg_set(app, arg);
				break;
			case "warp":
				scr_end(app);
				fld_warp(app, int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2]), int.Parse(a[3]));
				return;
			case "name_input":
				app.name_input_chr = int.Parse(a[0]);
				app.name_input_str = "";
				app.name_input_csr = 0;
				return;
			case "shop":
				scr_end(app);
				shop_open(app, int.Parse(a[0]));
				return;
			case "kakin_shop":
				scr_end(app);
				kakin_shop_open(app);
				return;
			case "tougijyou":
				scr_end(app);
				tougijyou_init(app);
				return;
			case "btl":
				scr_end(app);
				app.scr_hensu[276] = app.scr_hensu[277] = 0;	// an ordinary battle: not from behind (the colosseum's 1 would shut Retreat)
				btl_start(app, int.Parse(a[0]));
				return;
			case "set":
				app.scr_hensu[int.Parse(a[0])] = short.Parse(a[1]);
				break;
			case "view":
				// A camera move: entry 201 of the move registry, run by view_scrl_ctrl.
				int m = move_chr_make_idx_get(app, 201);
				app.move_lop_flg[m] = int.Parse(a[0]);
				app.move_pos_cnt[m] = (a.Length - 1) / 5;
				for (int p = 0; p < app.move_pos_cnt[m]; p++)
				{
					app.move_pos_x[m][p] = int.Parse(a[1 + p * 5]);
					app.move_pos_y[m][p] = int.Parse(a[2 + p * 5]);
					app.move_spd[m][p] = int.Parse(a[3 + p * 5]);
					app.move_wait[m][p] = int.Parse(a[4 + p * 5]);
					app.move_jmp[m][p] = int.Parse(a[5 + p * 5]);
				}
				app.view_object_x = app.view_x;
				app.view_object_y = app.view_y;
				app.move_act_flg = 1;
				app.scr_msg_wait = 3;
				return;
			case "end":
				scr_end(app);
				return;
			}
		}
	}

	// The page written so far goes on screen and waits for SELECT.
	void scr_page_show(GameLib app)
	{
		app.now_scr_msg[0] = app.scr_page_name;
		for (int i = 0; i < 3; i++)
		{
			app.now_scr_msg[i + 1] = i < app.scr_page.Count ? app.scr_page[i] : "";
		}
		app.scr_page.Clear();
		app.scr_msg_wait = 1;
		app.kaiwa_flg = true;
	}

	// The block is over: portraits go, the character talked to looks its own way again.
	void scr_end(GameLib app)
	{
		app.scr_pc = -1;
		app.scr_msg_wait = 0;
		app.kaiwa_flg = false;
		bup_set(app, 0, 3);
		if (app.scr_talk_chr >= 0)
		{
			app.gchr_talk_flg[app.scr_talk_chr] = -1;
			app.scr_talk_chr = -1;
		}
	}

	// While a script runs: SELECT (or a tap) turns the page, which goes into the log.
	void scr_ctrl(GameLib app)
	{
		if (app.name_input_chr >= 0)
		{
			name_input_ctrl(app);
		}
		else if (app.scr_msg_wait == 3)
		{
			// A camera move: the talk goes on when it ends.
			if (!move_char_chk(app, 201))
			{
				app.scr_msg_wait = 0;
				scr_exec(app);
			}
		}
		else if (app.scr_msg_wait != 0)
		{
			if ((app.joyTrg & (_KEY_DIR_SELECT | 1L << KEY_DIR_1)) != 0)
			{
				for (int i = 0; i < 4; i++)
				{
					app.save_now_scr_msg[i] = get_pname_chg(app, app.now_scr_msg[i]);
				}
				msg_rireki_set(app);
				app.scr_msg_wait = 0;
				scr_exec(app);
			}
		}
		else
		{
			scr_exec(app);
		}
	}

	// The layers of the script for this frame: message window and text, portraits, name entry.
	int msg_game_ctrl(GameLib app)
	{
		if (app.scr_msg_wait == 1)
		{
			app.cptDrw |= 8 | SYS_KEY_BUTTON_MOVE_END;
		}
		if (bup_disp_chk(app) != 0)
		{
			app.cptDrw |= SYS_KEY_BUTTON_OFF;
		}
		if (app.name_input_chr >= 0)
		{
			app.cptDrw |= 65536;
		}
		return 1;
	}

	// The page's lines with the party names put in.
	void scr_msg_code_set(GameLib app)
	{
		for (int i = 0; i < 4; i++)
		{
			app.code_put_work_str[i] = get_pname_chg(app, app.now_scr_msg[i] ?? "");
		}
	}

	// The page's lines and the advance arrow; a tap anywhere turns the page.
	void scr_msg_draw(GameLib app)
	{
		__setColor(app, 0xFFFFFF);
		setShadowColor(app, 0);
		for (int i = 1; i < 4; i++)
		{
			if (app.code_put_work_str[i] != "")
			{
				drawString_sub(app, app.code_put_work_str[i], 64 - screen_ofx, 480 + screen_ofy + 10 + i * 36, 8);
			}
		}
		if (app.scr_msg_wait != 0)
		{
			draw_ptn(app, 225, 894 + screen_ofx, 480 + screen_ofy + 104 + app.sysTim / 4 % 5);
			sys_key_req(KEY_DIR_1, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		}
	}

	// The speaker's name in its window over the page.
	void scr_name_draw(GameLib app)
	{
		if (app.code_put_work_str[0] != "")
		{
			name_window_draw(app, 24 - screen_ofx, 480 + screen_ofy - 52, 0, 0);
			__setColor(app, 0xFFFF00);
			drawString_sub(app, app.code_put_work_str[0], 48 - screen_ofx, 480 + screen_ofy - 38, 8);
			app.draw_name_flg = true;
		}
	}

	// Portrait pattern num at x, y; alpha is its brightness (the speakers not talking are dim).
	void msg_bup_draw(GameLib app, int x, int y, int chr, int num, int face, int mouth, int tere, int cnt, int alpha)
	{
		draw_ptn_sub2(app, num, x, y, 100, 100, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
	}

	// A script is running.
	bool Scr_lock_chk(GameLib app)
	{
		return app.scr_pc >= 0;
	}

	// A notice at the top for 90 frames.
	void top_msg_set(GameLib app, string str)
	{
		for (int i = 0; i < KEY_DIR_16; i++)
		{
			if (app.top_msg_tbl[i][0] == 9999)
			{
				app.top_msg_tbl[i] = new int[] { 480, 90 + i * 48, i, 0, 1, 0, 90, 90 };
				app.top_msg[i] = str;
				app.top_msg_tbl_cnt++;
				return;
			}
		}
	}

	//---------------------------------------------------------------- name entry

	// The letter grid, then Del and End: direction keys move, SELECT picks, BACK deletes.
	void name_input_ctrl(GameLib app)
	{
		int max = NAME_LETTERS + 2;
		int c = app.name_input_csr;
		if ((app.joyCnt & 64) != 0) c = (c + 1) % max;
		if ((app.joyCnt & 128) != 0) c = (c + max - 1) % max;
		if ((app.joyCnt & 8) != 0) c = Math.Min(c + NAME_COLS, max - 1);
		if ((app.joyCnt & 1) != 0) c = Math.Max(c - NAME_COLS, 0);
		app.name_input_csr = c;
		if ((app.joyTrg & _KEY_DIR_SOFT1) != 0 || ((app.joyTrg & _KEY_DIR_SELECT) != 0 && c == NAME_LETTERS))
		{
			if (app.name_input_str.Length > 0)
			{
				app.name_input_str = app.name_input_str.Substring(0, app.name_input_str.Length - 1);
			}
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			if (c == NAME_LETTERS + 1)
			{
				if (app.name_input_str.Trim() != "")
				{
					int chr = app.scr_hensu[269 + app.name_input_chr];
					name_data_set(app, app.name_input_str, chr);
					name_str_set(app, chr);
					app.name_input_chr = -1;
					scr_exec(app);
				}
			}
			else if (app.name_input_str.Length < NAME_MAX)
			{
				app.name_input_str += name_str_tbl[c];
			}
		}
	}

	void name_input_draw(GameLib app, int mode)
	{
		fillRectRGB(-screen_ofx, -screen_ofy, screen_width, screen_height, 0x7F000000, 0, 1);
		window_draw(app, 80, 40, 800, 560, 8, 5, 100);
		__setColor(app, 0xFFFFFF);
		drawString_sub(app, japan ? "名前を入力してください" : "Enter a name", 480, 60, 9);
		drawString_sub(app, app.name_input_str + "_", 480, 110, 9);
		for (int i = 0; i < NAME_LETTERS + 2; i++)
		{
			string s = i < NAME_LETTERS ? name_str_tbl.Substring(i, 1) : i == NAME_LETTERS ? (japan ? "削除" : "Del") : (japan ? "決定" : "End");
			__setColor(app, i == app.name_input_csr ? 0xFFFF00 : 0xFFFFFF);
			drawString_sub(app, i == app.name_input_csr ? "[" + s + "]" : s, 140 + i % NAME_COLS * 56, 180 + i / NAME_COLS * 56, 9);
		}
	}
}
