/*
 * Draws each frame of the play screen and loads the image sets it needs. paint_scr is the entry
 * point: it clears the screen when there are no event characters, otherwise it draws the battle or
 * map scene, then the overlay pass (cock_disp) and the effect flush in an order that depends on
 * the menu flag. The character helpers split characters into separate draw passes, and
 * chk_scr_area decides which ones are near enough to the view to draw. window_draw builds framed
 * panels from patterns, and the name, message and selection windows are built on top of it.
 */
using System;

public partial class gameSystem
{
	private void paint_scr(GameLib app)
	{
		// Pass order for the loop below. The default {1, 0} flushes effects first and then draws
		// cock_disp over them. When mnuFlg is set, the order flips so the effect flush is drawn
		// last, on top.
		int[]	loop_flg = { 1, 0 };
		
		// With no event characters there is nothing to draw, so only the 960x640 clear runs. It is
		// white when scr_flg[101] is 2 and black otherwise.
		if (app.eveChrCnt == 0)
		{
			if (app.scr_flg[101] == 2)
			{
				__setColor(app, 0xffffff);
			}
			else
			{
				__setColor(app, 0);
			}
			_fillRect(0, 0, 960, 640);
		}
		else
		{
			if (btl_scene_chk(app))
			{
				btl_draw(app);
			}
			else
			{
				gctrl_v2_ctrl_draw(app);
			}
			
			// The two-pass ordering is used only when msg_game_ctrl returns nonzero; otherwise
			// just the cock_disp overlay is drawn.
			if (msg_game_ctrl(app) != 0)
			{
				if (app.mnuFlg != 0)
				{
					loop_flg[0] = 0;
					loop_flg[1] = 1;
				}
				for (int loop = 0; loop < 2; loop++)
				{
					if (loop_flg[loop] == 0)
					{
						cock_disp(app);
					}
					else
					{
						efe_control();
						// Clears the 3D flag before queuing effect layers 0 and 3, and resets
						// draw_counter only after i3d_flush has consumed the queue.
						shared_data.draw_3d_flg = 0;
						draw_req_effect(0, 500);
						draw_req_effect(3, 500);
						i3d_flush(app);
						shared_data.draw_counter = 0;
					}
				}
			}
			else
			{
				cock_disp(app);
			}
		}
	}
	/// <summary>
	/// Draws the ordinary characters. Characters with image 91, characters of type KEY_DIR_1, and
	/// the player while scr_flg[KEY_DIR_23] is 2 are skipped here; char_disp_sub and char_disp_sub2
	/// draw those. Characters 60 to 119 wide, except types 2, KEY_DIR_SC_UP, 11 and 14, are
	/// depth-sorted by y. All other visible characters are drawn at once, in descending index
	/// order.
	/// </summary>
	private void char_disp(GameLib app)
	{
		int i, j;
		// Holds at most 180 entries, so no more than 180 characters may qualify for sorting in one
		// frame.
		short[] sort_tbl = new short[180];
		int tbl_idx;
		
		tbl_idx = 0;
		i = app.eveChrCnt - 1;
		while (i >= 0)
		{
			if (gchr_chk_life(app, i) != false && chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0) != false)
			{
				if (app.gchr_image_num[i] != 91)
				{
					if (app.gchr_char_type[i] != gameSystem.KEY_DIR_1)
					{
						if (i != app.plyIdx || app.scr_flg[gameSystem.KEY_DIR_23] != 2)
						{
							// Integer division makes this true for widths 60 through 119.
							if (app.gchr_atr_size_x[i] / 60 == 1 && app.gchr_char_type[i] != 2 &&
								app.gchr_char_type[i] != gameSystem.KEY_DIR_SC_UP && app.gchr_char_type[i] != 11 &&
								app.gchr_char_type[i] != 14)
							{
								sort_tbl[tbl_idx] = (short)i;
								tbl_idx++;
							}
							else
							{
								gchr_disp(app, i);
							}
						}
					}
				}
			}
			i--;
		}

		// Bubble sort by ascending y. Each inner pass carries the smallest y toward the front, so
		// characters higher on screen are drawn first and the ones lower down overlap them. For
		// example, y values 300, 120, 200 are drawn as 120, 200, 300. Swapping only on strictly
		// smaller y keeps equal-y entries in their collected order.
		for (i = 0; i < tbl_idx - 1; i++)
		{
			for (j = tbl_idx - 1; j > i; j--)
			{
				int y_prev, y_next;
				y_prev = app.gchr_y[sort_tbl[j]];
				y_next = app.gchr_y[sort_tbl[j - 1]];
				if (y_prev < y_next || app.gchr_image_num[sort_tbl[j - 1]] == 91)
				{
					int work;
					work = sort_tbl[j];
					sort_tbl[j] = sort_tbl[j - 1];
					sort_tbl[j - 1] = (short)work;
				}
			}
		}
		for (i = 0; i < tbl_idx; i++)
		{
			gchr_disp(app, sort_tbl[i]);
		}
	}
	/// <summary>
	/// Draws, in descending index order, the characters char_disp skips: any visible character with
	/// image 91, and the player when scr_flg[KEY_DIR_23] is 2.
	/// </summary>
	private void char_disp_sub(GameLib app)
	{
		int i;
		
		i = app.eveChrCnt - 1;
		while (i >= 0)
		{
			if (app.gchr_image_num[i] == 91)
			{
				if (gchr_chk_life(app, i) != false && chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0) != false)
				{
					gchr_disp(app, i);
				}
			}
			else
			{
				if (i == app.plyIdx && app.scr_flg[gameSystem.KEY_DIR_23] == 2)
				{
					if (gchr_chk_life(app, i) != false && chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0) != false)
					{
						gchr_disp(app, i);
					}
				}
			}
			i--;
		}
	}
	/// <summary>
	/// Draws the visible, living characters of type KEY_DIR_1, which char_disp leaves out.
	/// </summary>
	private void char_disp_sub2(GameLib app)
	{
		int i;
		
		i = app.eveChrCnt - 1;
		while (i >= 0)
		{
			if (app.gchr_char_type[i] == gameSystem.KEY_DIR_1 && gchr_chk_life(app, i) != false && chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0) != false)
			{
				gchr_disp(app, i);
			}
			i--;
		}
	}
	/// <summary>
	/// Moves the player to a chip position and facing. While efe_wait_pha is 1, the target is only
	/// stored in the efe_wait_worp fields and the move is deferred. q_save_flg is still set
	/// beforehand whenever scr_hensu[261] is 0.
	/// </summary>
	private void chara_worp(GameLib app, short chipx, short chipy, sbyte muki)
	{
		if (app.scr_hensu[261] == 0)
		{
			app.q_save_flg = true;
		}
		if (app.efe_wait_pha == 1)
		{
			app.efe_wait_worp_x = chipx;
			app.efe_wait_worp_y = chipy;
			app.efe_wait_worp_muki = muki;
			return;
		}
		// The warp happens first, then ply_next_pos_init re-initialises the next-position state
		// from the new location, then scr_flg[KEY_DIR_14] is set.
		gctrl_chara_worp(app, app.plyIdx, chipx, chipy, muki);
		ply_next_pos_init(app);
		app.scr_flg[gameSystem.KEY_DIR_14] = KEY_DIR_2;

	}
	/// <summary>
	/// Loads the player's make x, y and facing into makParDat[0..2] and sets makParCnt to 3 to
	/// match.
	/// </summary>
	private void worp_pos_para_set(GameLib app)
	{
		app.makParCnt = 3;
		app.makParDat[0] = app.gchr_make_x[app.plyIdx];
		app.makParDat[1] = app.gchr_make_y[app.plyIdx];
		app.makParDat[2] = app.gchr_make_muki[app.plyIdx];
	}
	/// <summary>
	/// Returns true when the character's box at (x, y) overlaps any scroll viewport 0 through
	/// scr_hensu[290] inclusive, widened by ofs plus 60 pixels on every side. For example, with sx
	/// 0, sw 960, ofs 0 and width 60, x passes when it lies between -120 and 1020 exclusive.
	/// </summary>
	private bool chk_scr_area(GameLib app, int num, int x, int y, int ofs)
	{
		int i;
		int ss_max;
		int sx;
		int sy;
		int sw;
		int sh;
		
		int		work;

		work = app.gchr_atr_size_x[num];
		
		int hsize = app.gchr_atr_size_y[num];
		// A non-positive width means no size is set, so both width and height fall back to a 60x60
		// box, even if the height had a value.
		if (work <= 0)
		{
			work = hsize = 60;
		}
		ss_max = app.scr_hensu[290];
		for (i = 0; i <= ss_max; i++)
		{
			sx = app.v2_scr_x[i];
			sy = app.v2_scr_y[i];
			sw = app.v2_scr_put_dot_size_x[i];
			sh = app.v2_scr_put_dot_size_y[i];
			
			// When zoomed or zoom_normal_flg is set, the test area grows by half a screen width to
			// the left, 380 up, a full screen width to the right and 640 down. It is then clamped
			// to the scroll limits, so characters just off a zoomed view are still counted as
			// visible.
			if (layer_zoom[1] != 1f || zoom_normal_flg != 0x00)
			{
				sx = app.v2_scr_x[i] - screen_width / 2;
				sy = app.v2_scr_y[i] - 380;
				sw = app.v2_scr_put_dot_size_x[i] + screen_width;
				sh = app.v2_scr_put_dot_size_y[i] + 640 * 30 / 30;
				if (sx < app.scr_min_x)
					sx = app.scr_min_x;
				if (sy < app.scr_min_y)
					sy = app.scr_min_y;
				if (sx + sw > app.scr_max_x)
					sw = app.scr_max_x - sx;
				if (sy + sh > app.scr_max_y)
					sh = app.scr_max_y - sy;
			}
			
			if (x + work > sx - ofs - 60 && x < sx + ofs + sw + 60 &&
				y + hsize > sy - ofs - 60 && y < sy + ofs + sh + 60)
			{
				return true;
			}
		}
		
		// If no viewport matched and scr_flg[KEY_DIR_SC_DN] is set, the box is also tested against
		// the main scroll area with the same margins.
		if (app.scr_flg[gameSystem.KEY_DIR_SC_DN] != 0)
		{
			if (x + work > app.scr_x - ofs - 60 && x < app.view_x + ofs + app.scr_put_dot_size_x + 60 &&
				y + hsize > app.scr_y - ofs - 60 && y < app.scr_y + ofs + app.scr_put_dot_size_y + 60)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// Maps bonus kinds 0 to 5 onto stat_add_set argument pairs. Kinds 3 and 5 pass 2 as the fourth
	/// argument where the others pass 1. Any other up_no does nothing.
	/// </summary>
	private void bonus_status_up(GameLib app, int up_no, int idx)
	{
		switch (up_no)
		{
		case 0:		//atk
			stat_add_set(app, idx, 2,1, 1);
			break;
		case 1:		//ski
			stat_add_set(app, idx, 3,1, 1);
			break;
		case 2:		//agl
			stat_add_set(app, idx, 5,1, 1);
			break;
		case 3:		//sp
			stat_add_set(app, idx, 0,2, 1);
			break;
		case 4:		//lk
			stat_add_set(app, idx, 4,1, 1);
			break;
		case 5:		//hp
			stat_add_set(app, idx, 1,2, 1);
			break;
		}
	}
	/// <summary>
	/// Each flag bit selects an independent load step. The steps are checked in this fixed order,
	/// so one call can run several of them.
	/// </summary>
	private void char_font_set(GameLib app, int flg)
	{
		if ((flg & 0x00000001) != 0)
		{
			image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_ANA_ALL3, sys00_ptn, 0, 6, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_30, sys01_ptn, 308, 5, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_17, sys05_ptn, 349, gameSystem.KEY_DIR_5, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_SHARP, sys03_ptn, 341, gameSystem.KEY_DIR_6, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set", 58, sys04_ptn, 344, gameSystem.KEY_DIR_12, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_25, null, -1, gameSystem.KEY_DIR_11, gameSystem.KEY_ALL_WORK_IDX);
		}
		if ((flg & 0x00000080) != 0)
		{
			// The cell counts round up so that partial 60-pixel cells at the edge are still
			// covered. For example, a width of 960 gives (960 + 59) / 60 = 16.
			app.map_put_size_x = (short)((screen_width + 59) / 60);
			app.map_put_size_y = (short)((screen_height + 59) / 60);
			app.map_cel_size = 60;
			app.map_cel_line_x = (short)((screen_width + 59) / 60);
			mov_yuka_chk_init(app);
			app_image_load();
			menu_bup_img_set(app);
		}
		if ((flg & gameSystem.KEY_DIR_2) != 0)
		{
			shared_data.cut_cen_idx = 0;
			// cut_cen_data_flg is true only for the duration of the load call and is cleared right
			// after it.
			app.cut_cen_data_flg = true;
			// Load mode 2 is used when this party slot's scr_hensu entry is not -1 and is at least
			// sys_save[KEY_DIR_29]; otherwise mode 1 is used.
			if (app.scr_hensu[269 + app.ply_fbx_load_idx] != -1 && 
				app.scr_hensu[269 + app.ply_fbx_load_idx] >= app.sys_save[gameSystem.KEY_DIR_29])
			{
				btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 2);
			
			}
			else
			{
				btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx, 1);
			}
			app.cut_cen_data_flg = false;
		}
		if ((flg & 0x00000002) != 0)
		{
			int num = chr_ptn_idx_tbl.Length;
			// Copies the first entry of each chr_ptn_idx_tbl row, from row 1 on, into image_ptn.
			// Index 0 is left unchanged, and index 1 is then overwritten with KEY_DIR_ALL.
			for (int i = 1; i < num; i++)
			{
				app.image_ptn[i] = chr_ptn_idx_tbl[i][0];
			}
			app.image_ptn[1] = gameSystem.KEY_DIR_ALL;
		}
		if ((flg & gameSystem.KEY_DIR_18) != 0)
		{
			image_ptn_set_name_png(app, "set1", 11, null, -1, gameSystem.KEY_DIR_7, gameSystem.KEY_ALL_WORK_IDX);
			image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, kumo01_ptn, 351, gameSystem.KEY_DIR_10, gameSystem.KEY_ALL_WORK_IDX);
			// When map_op_del_flg is set, the set1/KEY_DIR_25 and sys01 patterns are reloaded as
			// in bit 1, and the bust images are reset before app_image_load.
			if (app.map_op_del_flg)
			{
				image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_25, null, -1, gameSystem.KEY_DIR_11, gameSystem.KEY_ALL_WORK_IDX);
				image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_30, sys01_ptn, 308, 5, gameSystem.KEY_ALL_WORK_IDX);
				menu_bup_img_reset(app);
				app_image_load();
			}
		}
		if ((flg & gameSystem.USER_KEY_BUTTON_MAX) != 0)
		{
			image_ptn_set_name_png(app, "set1", 11, null, -1, gameSystem.KEY_DIR_5, gameSystem.KEY_ALL_WORK_IDX);
			// scr_hensu[299] is used as a 1-based row index, so it must be at least 1. A first
			// column of 2 selects kumo02_ptn; anything else selects kumo00_ptn.
			if (top_obj_make_area_tbl[app.scr_hensu[299] - 1][0] == 2)
			{
				image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, kumo02_ptn, 354, gameSystem.KEY_DIR_12, gameSystem.KEY_ALL_WORK_IDX);
			}
			else
			{
				image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_MOVE, kumo00_ptn, 351, gameSystem.KEY_DIR_9, gameSystem.KEY_ALL_WORK_IDX);
			}
			
			if (app.map_op_del_flg)
			{
				image_ptn_set_name_png(app, "set1", gameSystem.KEY_DIR_25, null, -1, gameSystem.KEY_DIR_11, gameSystem.KEY_ALL_WORK_IDX);
				image_ptn_set_name_png(app, "set", gameSystem.KEY_DIR_30, sys01_ptn, 308, 5, gameSystem.KEY_ALL_WORK_IDX);
				menu_bup_img_reset(app);
				app_image_load();
			}
		}
	}
	
	/// <summary>
	/// Draws a panel whose style is set by mode bits. The first matching branch of the else-if
	/// chain wins, in the order 0x81, 0x04, 0x08, 0x10, 0x220, SYS_KEY_BUTTON_ON and then
	/// USER_KEY_BUTTON_MAX. The alpha a scales only the fill; the frame pieces use rgb_alpha
	/// directly.
	/// </summary>
	private void window_draw(GameLib app, int x, int y, int wh, int ht, int mode, int col_num, int rgb_alpha)
	{
		int		a = 100;
		int		col1 = 0;
		int		col2 = 0;
		int		cur;
		int		ox, oy;
		int		pos_wh;
		int		pos_ht;
		int		cur_idx = 0;

		if ((mode & 0x00100000) != 0)
		{
			// Alternates between 50 and 100 as bit 1 of sysTim flips, so the fill blinks every two
			// ticks.
			a = 50 + ((app.sysTim / 2) & 1) * 50;
		}
		else if ((mode & 0x00004000) != 0)
		{
			a = icade_col_par_get();
		}
		// Checked after the blink and 0x4000 cases, so 0x8000 forces 30 whichever of them applied.
		if ((mode & 0x8000) != 0)
		{
			a = 30;
		}
		
		cur = 0;
		if ((mode & 0x00000081) != 0 )
		{
			if ((mode & 0x00000080) == 0)
			{
				col1 = win_col_tbl[col_num][cur];
				col2 = win_col_tbl[col_num][cur + 1];
				a = a * rgb_alpha / 100;
				// Scales each 8-bit channel by the combined percentage. For example, a = 50 and
				// rgb_alpha = 100 turn a channel of 200 into 100, which darkens the colour rather
				// than making it transparent.
				col1 = (col1 & 0xff) * a / 100 | (((col1 >> 8) & 0xff) * a / 100) << 8 | (((col1 >> 16) & 0xff) * a / 100) << 16;
				col2 = (col2 & 0xff) * a / 100 | (((col2 >> 8) & 0xff) * a / 100) << 8 | (((col2 >> 16) & 0xff) * a / 100) << 16;
				fillRectGradationRGB(x + 2, y + 2, wh-4, ht-4, col1, col2, 75, 75, 0);
			}
			else if (col_num != 11)
			{
				// Converts a pixel span to a percent stretch in 16.16 fixed point. Adding 58982,
				// about 0.9 of 65535, rounds up unless the fraction is under 0.1. For example, wh
				// 366 gives 358 / 22 = 16.27 times, so ox = 1628. pos_wh * 100 must fit in an int.
				pos_wh = (wh - 8) * 65535 / 10;
				pos_ht = (ht - 8) * 65535 / 62;
				ox = (pos_wh * 100 + 58982) / 65535;
				oy = (pos_ht * 100 + 58982) / 65535;
				draw_ptn_sub2(app, win_col_ptn_tbl[col_num], x + 4, y + 4, ox, oy, 0, 100, a * rgb_alpha / 100,
					0, 0, 0, 0, 0, 0);
			}
			// Frame pieces are 22 pixels. The edges start 4 pixels in and are stretched over wh -
			// 8 and ht - 8, while the four corners are drawn unscaled at the panel's extremes.
			pos_wh = (wh - 8) * 65535 / 22;
			pos_ht = (ht - 8) * 65535 / 22;
			ox = (pos_wh * 100 + 58982) / 65535;
			oy = (pos_ht * 100 + 58982) / 65535;

			draw_ptn_sub2(app, 184, x + 4, y, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 190, x + 4, y + ht - 22, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 186, x, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 188, x + wh - 22, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 197, x, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 198, x + wh - 22, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 183, x, y, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 194, x + wh - 22, y, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 196, x + wh - 22, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 195, x, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
		}
		else if ((mode & 0x00000004) != 0)
		{
			// This style uses columns 2 and 3 of the colour row and fills the whole rectangle with
			// no inset.
			col1 = win_col_tbl[col_num][cur + 2];
			col2 = win_col_tbl[col_num][cur + 3];
			fillRectGradationRGB(x, y, wh, ht, col1, col2, 75, 75, 0);
			
			// Stretches a strip pattern to the panel width against a 948-pixel base. Pattern 209
			// is used for col_num 1 and 210 for every other colour, drawn at the top and 4 pixels
			// above the bottom.
			pos_wh = (wh * 65535) / 948;
			ox = (pos_wh * 100 + 58982) / 65535;
			
			if (col_num != 1)
			{
				cur_idx = 1;
			}
			else
			{
				cur_idx = 0;
			}
			draw_ptn_sub(app, 209 + cur_idx, x, y, ox, 100, 0);
			draw_ptn_sub(app, 209 + cur_idx, x, y + ht-4, ox, 100, 0);	
		}
		else if ((mode & 0x00000008) != 0)
		{
			if (col_num != 11)
			{
				// For colour 6 the fill stretch is measured against pattern 211's own size instead
				// of the 10x62 base used for the other colours.
				if (col_num == 6)
				{
					pos_wh = (wh - 8) * 65535 / get_ptn_width(app, 211);
					pos_ht = (ht - 8) * 65535 / get_ptn_height(app, 211);
					ox = (pos_wh * 100 + 58982) / 65535;
					oy = (pos_ht * 100 + 58982) / 65535;
				}
				else
				{
					pos_wh = (wh - 8) * 65535 / 10;
					pos_ht = (ht - 8) * 65535 / 62;
					ox = (pos_wh * 100 + 58982) / 65535;
					oy = (pos_ht * 100 + 58982) / 65535;
				}
				draw_ptn_sub2(app, win_col_ptn_tbl[col_num], x + 4, y + 4, ox, oy, 0, 100, a * rgb_alpha / 100,
					0, 0, 0, 0, 0, 0);
			}
			
			pos_wh = (wh - 8) * 65535 / 22;
			pos_ht = (ht - 8) * 65535 / 22;
			ox = (pos_wh * 100 + 58982) / 65535;
			oy = (pos_ht * 100 + 58982) / 65535;
			draw_ptn_sub2(app, 184, x + 4, y, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 190, x + 4, y + ht - 22, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 186, x, y + 4, 100, oy, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			draw_ptn_sub2(app, 188, x + wh - 22, y + 4, 100, oy, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			draw_ptn_sub2(app, 197, x, y + 4, 100, oy, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			
			draw_ptn_sub2(app, 183, x, y, 100, 100, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			draw_ptn_sub2(app, 185, x + wh - 22, y, 100, 100, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			draw_ptn_sub2(app, 191, x + wh - 22, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
			draw_ptn_sub2(app, 195, x, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0, 0,0,0,0,0);
		}
		else if ((mode & 0x00000010) != 0)
		{
			if (col_num != 11)
			{
				if (col_num == 6)
				{
					pos_wh = (wh - 8) * 65535 / get_ptn_width(app, 211);
					pos_ht = (ht - 8) * 65535 / get_ptn_height(app, 211);
					ox = (pos_wh * 100 + 58982) / 65535;
					oy = (pos_ht * 100 + 58982) / 65535;
				}
				else
				{
					pos_wh = (wh - 8) * 65535 / 10;
					pos_ht = (ht - 8) * 65535 / 62;
					ox = (pos_wh * 100 + 58982) / 65535;
					oy = (pos_ht * 100 + 58982) / 65535;
				}
				draw_ptn_sub2(app, win_col_ptn_tbl[col_num], x + 4, y + 4, ox, oy, 0, 100, a * rgb_alpha / 100,
					0, 0, 0, 0, 0, 0);
			}
			
			pos_wh = (wh - 8) * 65535 / 22;
			pos_ht = (ht - 8) * 65535 / 22;
			ox = (pos_wh * 100 + 58982) / 65535;
			oy = (pos_ht * 100 + 58982) / 65535;

			draw_ptn_sub2(app, 184, x + 4, y, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 190, x + 4, y + ht - 22, ox, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 186, x, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 188, x + wh - 22, y + 4, 100, oy, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			
			draw_ptn_sub2(app, 192, x, y, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 185, x + wh - 22, y, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 191, x + wh - 22, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 189, x, y + ht - 22, 100, 100, 0, 100, rgb_alpha, 0,0,0,0,0,0);
		}
		else if ((mode & 0x00000220) != 0)
		{
			if ((mode & 0x00000200) == 0)
			{
				fillRectGradationRGB(x, y, wh, ht, 0x36007F, 0, 80, 80, 0);
			}
			pos_wh = (wh - 8) * 65535 / 22;
			pos_ht = (ht - 8) * 65535 / 22;
			ox = (pos_wh * 100 + 58982) / 65535;
			oy = (pos_ht * 100 + 58982) / 65535;

			draw_ptn_sub2(app, 184, x + 4, y, ox, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 190, x + 4, y + ht - 22, ox, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 186, x, y + 4, 100, oy, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 188, x + wh - 22, y + 4, 100, oy, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 192, x, y, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 185, x + wh - 22, y, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 191, x + wh - 22, y + ht - 22, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 189, x, y + ht - 22, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
		}
		else if ((mode & gameSystem.SYS_KEY_BUTTON_ON) != 0)
		{
			// Uses 35-pixel corners with edges inset 31 pixels on a 4-pixel base. A size of 62 or
			// less gives a scale of 0, so the edges are skipped. For example, wh 63 gives ox 25.
			pos_wh = (wh - 62) * 65535 / 4;
			pos_ht = (ht - 62) * 65535 / 4;
			ox = (pos_wh * 100 + 58982) / 65535;
			oy = (pos_ht * 100 + 58982) / 65535;
			if (ox > 0)
			{
				draw_ptn_sub2(app, 271, x + 31, y, ox, 100, 0, 100, 100, 0,0,0,0,0,0);
				draw_ptn_sub2(app, 273, x + 31, y + ht - 35, ox, 100, 0, 100, 100, 0,0,0,0,0,0);
			}
			if (oy > 0)
			{
				draw_ptn_sub2(app, 272, x, y + 31, 100, oy, 0, 100, 100, 0,0,0,0,0,0);
				draw_ptn_sub2(app, 274, x + wh - 35, y + 31, 100, oy, 0, 100, 100, 0,0,0,0,0,0);
			}
			draw_ptn_sub2(app, 267, x, y, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 268, x + wh - 35, y, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 270, x + wh - 35, y + ht - 35, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
			draw_ptn_sub2(app, 269, x, y + ht - 35, 100, 100, 0, 100, 100, 0,0,0,0,0,0);
		}
		else if ((mode & gameSystem.USER_KEY_BUTTON_MAX) != 0)
		{
			// The fill colour is scaled by a only when the blink or 0x4000 bit is present;
			// otherwise it is a fixed colour. In both cases 127 is packed into the top byte.
			if ((mode & 0x00104000) != 0)
			{
				fillRectRGB(x, y, wh, ht, (255 * a / 100 & 0xff) | ((124 * a / 100 & 0xff) << 8) | ((93 * a / 100 & 0xff) << 16) | (127 << 24), 0, 1);
			}
			else
			{
				fillRectRGB(x, y, wh, ht, (127 << 24) | (0 << 16) | (0 << 8) | 0, 0, 1);
			}
		}
	}
	/// <summary>
	/// Always draws a 366x52 mode-1 panel (gradient plus frame) using colour row 1 at full alpha.
	/// </summary>
	private void name_window_draw(GameLib app, int x, int y, int wh, int ht)
	{
		window_draw(app, x, y, 366, 52, 1, 1, 100);
	}
	/// <summary>
	/// Draws a full-width, 160-tall gradient band with pattern 209 stretched across its top and
	/// bottom edges. For example, a width of 960 gives a stretch of 102 percent.
	/// </summary>
	private void msg_window_draw(GameLib app, int x, int y, int mode)
	{
		int		pos_wh;
		int		ox;
		
		fillRectGradationRGB(x, y, screen_width, 160, 0x385A46, 0x1E332A, 70, 70, 0);
		
		pos_wh = screen_width * 65535 / 948;
		ox = (pos_wh * 100 + 58982) / 65535;
		draw_ptn_sub(app, 209, x, y, ox, 100, 0);
		draw_ptn_sub(app, 209, x, y + 160-4, ox, 100, 0);
		

	}
	/// <summary>
	/// Same as msg_window_draw, but the band height is given by the caller.
	/// </summary>
	private void msg_window_draw2(GameLib app, int x, int y, int mode, int heigth)
	{
		int		pos_wh;
		int		ox;
		
		fillRectGradationRGB(x, y, screen_width, heigth, 0x385A46, 0x1E332A, 70, 70, 0);
		
		pos_wh = screen_width * 65535 / 948;
		ox = (pos_wh * 100 + 58982) / 65535;
		draw_ptn_sub(app, 209, x, y, ox, 100, 0);
		draw_ptn_sub(app, 209, x, y + heigth-4, ox, 100, 0);
	}
	/// <summary>
	/// Text-button selection with every button enabled, no forced cursor highlight and portrait
	/// icons.
	/// </summary>
	private void sel_window_draw(GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int sel_max, int sel, int key_start, int key_add)
	{
		sel_window_draw_sub(app, x, y, str_tbl, btn_str_tbl, null, sel_max, sel, key_start, key_add, 0, 0);
	}
	/// <summary>
	/// Draws a 944x230 prompt with its text lines, then a row of buttons laid out from the
	/// sel_btn_pos_tbl row selected by the button count. Unless key_start is -1, each enabled
	/// button is registered as a touch key numbered key_start plus or minus its index.
	/// </summary>
	private void sel_window_draw_sub(GameLib app, int x, int y, string[] str_tbl, string[] btn_str_tbl, int[] btn_enable_tbl, int sel_max, int sel, int key_start, int key_add, int cur_use, int ico_mode)
	{
		int		i;
		int		a;
		int		mode;
		int		num;
		int		pos_wh;
		
		// Rows 0 to 4 of sel_btn_pos_tbl serve 1 to 5 text buttons; icon layouts use the row 5
		// further on. For example, sel_max 3 uses row 2, or row 7 for icons.
		int		sel_idx = sel_max - 1;
		
		// The icon labels are replaced with this five-slot table, so at most five icons can be
		// shown.
		string[]	work_tbl = new string[5];
		if (btn_str_tbl[0] == "%P" || btn_str_tbl[0] == "%P2")
		{
			if (ico_mode == 0)
			{
				num = player_num_get(app);
			}
			else
			{
				num = sel_max;
			}
			for (i = 0; i < num; i++)
			{
				// With "%P2", a party slot whose scr_hensu[269 + i] is 0 becomes "%P0", which is
				// drawn dimmed.
				if (btn_str_tbl[0] == "%P2" && app.scr_hensu[269 + i] == 0)
				{
					work_tbl[i] = "%P0";
				}
				else
				{
					work_tbl[i] = "%P";
				}
			}
			btn_str_tbl = work_tbl;
			sel_idx += 5;
		}
		window_draw(app, x, y, 944, 230, 1, 5, 100);
		
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		for (i = 0; i < str_tbl.Length; i++)
		{
			drawString_sub(app, str_tbl[i], 480, y + 22 + i * 32, 9);
		}
		
		for (i = 0; i < sel_max; i++)
		{
			__setColor(app, 0xffffff);
			a = 0;
			mode = 0x00000010;
			pos_wh = 100;
			if (i == sel)
			{
				// The selected button gets the animated 0x4000 alpha and yellow text only when
				// sys_save[KEY_DIR_17] is set or cur_use is nonzero.
				if (app.sys_save[gameSystem.KEY_DIR_17] != 0 || cur_use != 0)
				{
					a = 4;
					mode |= 0x00004000;
					__setColor(app, 0xffff00);
				}
			}
			// A disabled button is drawn at 50 percent in grey and later gets no key.
			if (btn_enable_tbl != null && btn_enable_tbl[i] != 0)
			{
				pos_wh = 50;
				__setColor(app, 0x949494);
			}
			if (btn_str_tbl[i].IndexOf("%P") >= 0)
			{
				if (btn_str_tbl[i] == "%P0")
				{
					pos_wh = 50;
					__setColor(app, 0x949494);
				}
				// For icons, pos_wh is reused as a state code: 0 is normal, 1 dimmed, 2
				// highlighted and 3 highlighted and dimmed. a carries the alpha instead.
				if ((mode & 0x00004000) != 0)
				{
					a = icade_col_par_get();
					if (pos_wh == 100)
					{
						pos_wh = 2;
					}
					else
					{
						pos_wh = 3;
					}
				}
				else
				{
					a = pos_wh;
					if (pos_wh == 100)
					{
						pos_wh = 0;
					}
					else
					{
						pos_wh = 1;
					}
				}
				if (ico_mode == 0)
				{
					menu_bup_draw_sub(app, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 124, app.scr_hensu[269 + i], 7, 0, pos_wh, 0, -1);
				}
				else
				{
					draw_ptn_sub2(app, gameSystem.KEY_SENSOR_INIT + i, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2] + 5, y + 124, 133, 133, 0, 100, a, 0,0,0,0,0,0);
				}
				// From here on, mode is reused to record the kind of button: 1 for icons, which
				// get a 90-pixel-tall key, and 0 for text windows, which get 70.
				mode = 1;
			}
			else
			{
				// a is passed as the colour row, so a highlighted button uses row 4 and an
				// ordinary one row 0. pos_wh becomes rgb_alpha, which is 50 for a disabled button.
				window_draw(app, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 123, sel_btn_pos_tbl[sel_idx, 1], 70, mode, a, pos_wh);
				drawString_sub(app, btn_str_tbl[i], x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2] + sel_btn_pos_tbl[sel_idx, 1] / 2, y + 123 + 24, 9);
				mode = 0;
			}
			if (key_start != -1)
			{
				if (btn_enable_tbl == null || btn_enable_tbl[i] == 0)
				{
					if (mode == 0)
					{
						if (key_add == 0)
						{
							sys_key_req(key_start + i, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 123, sel_btn_pos_tbl[sel_idx, 1], 70, 1, 2);
						}
						else
						{
							sys_key_req(key_start - i, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 123, sel_btn_pos_tbl[sel_idx, 1], 70, 1, 2);
						}
					}
					else
					{
						if (key_add == 0)
						{
							sys_key_req(key_start + i, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 123, sel_btn_pos_tbl[sel_idx, 1], 90, 1, 2);
						}
						else
						{
							sys_key_req(key_start - i, x + sel_btn_pos_tbl[sel_idx, 0] + i * sel_btn_pos_tbl[sel_idx, 2], y + 123, sel_btn_pos_tbl[sel_idx, 1], 90, 1, 2);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Draws the overlay layers after the scene in a fixed order: fade fill, effects, frame, map
	/// name, top messages, history and twitter_draw. Each later layer covers the earlier ones.
	/// </summary>
	private void	cock_disp(GameLib app)
	{
		int		chr_pri_flg = 0;
		int		name_disp_flg;

		if (app.map_rewrite_flg != 0)
		{
			app.map_rewrite_flg = 0;
		}
		
		// cptDrw is cleared before cock_wrt. Afterwards, the old bits that cock_wrt did not return
		// are ORed back in, alongside any bits set during the call. For example, old bits 110 with
		// a result of 010 add back 100.
		chr_pri_flg = app.cptDrw;
		app.cptDrw = 0;
		
		name_disp_flg = cock_wrt(app, chr_pri_flg);
		app.cptDrw |= chr_pri_flg & (~name_disp_flg);

		// Values 1 and 5 fill the screen black, and 3 and 6 fill it white. Values 5 and 6 cover
		// only the top 480 + screen_ofy rows, while 1 and 3 cover the full 960x640. Other nonzero
		// values fill nothing.
		if (app.scr_flg[59] != 0)
		{
			__setColor(app, 0);
			if (app.scr_flg[59] == 1 || app.scr_flg[59] == 5)
			{
				if (app.scr_flg[59] == 5)
				{
					_fillRect(0, 0, 960, 480 + screen_ofy);
				}
				else
				{
					_fillRect(0, 0, 960, 640);
				}
			}
			else if (app.scr_flg[59] == 3 || app.scr_flg[59] == 6)
			{
				__setColor(app, 0xffffff);
				if (app.scr_flg[59] == 6)
				{
					_fillRect(0, 0, 960, 480 + screen_ofy);
				}
				else
				{
					_fillRect(0, 0, 960, 640);
				}
			}
		}
		if (app.btl_pha == gameSystem.KEY_DIR_3)
		{
			str_canvas_flush();
		}
		if (app.efe_draw_flg != 0)
		{
			// Effects are drawn only when efe_draw_flg is nonzero and its 0x80 bit is clear.
			if ((app.efe_draw_flg & 0x80) == 0)
			{
				efe_draw(app);
			}
		}
		// The frame is left out during game phase KEY_DIR_20 and while the history view is shown.
		if (app.gamPha != gameSystem.KEY_DIR_20 && app.rireki_disp_flg == 0)
		{
			cock_waku_draw(app, 0);
		}
		map_name_ctrl(app);
		if (app.top_msg_tbl_cnt > 0)
		{
			top_msg_draw(app);
		}
		
		if (app.rireki_disp_flg != 0)
		{
			rireki_draw(app);
		}
		if (twitter_req_stat != 0)
		{
			twitter_draw(app);
		}
	}
}
