using System;
using UnityEngine;

// The battle: its start, the btl_pha stages, the command input, the actions, the
// result and the defeat. The loading stages run 49 pha_btl_retry_ini, 33 pha_btl_ini_map,
// 52 pha_btl_ini_map2, 75 the models, 34 the battle (the phase the party bar is drawn in).
//
// btl_pha: 0 start, 1 the timeline runs, 2 commands, 3 the skill or item list, 4 acting,
// 5 next turn, 6 ally target, 7 enemy target, 16 escaped, 18 won, 19 result, 20 lost (q_select),
// 38 help chart, 49 retreat prompt. btl_com_dat: 0 defend, 1 attack, 2/9 skill, 3 item, 4 escape.
public partial class gameSystem
{
	public partial class GameLib
	{
		// The enemy group of the battle (btl_emy_grp_tbl), kept over a retry.
		public int btl_grp;
		// Frames the current stage waits, and whether the action has been worked out.
		public int btl_wait;
		public int btl_act_step;
		// The list of btl_pha 3: 0 skills, 1 items; the stage the target panels go back to.
		public int btl_list_mode;
		public int btl_tag_ret_pha;
		// The target under the cursor of the panels.
		public int btl_tag_csr;
		// Enemies whose rewards are counted.
		public bool[] btl_emy_get_flg = new bool[8];
		// The battle log: its lines and the frames each stays.
		public string[] btl_log_str = new string[4];
		public int[] btl_log_tim = new int[4];
	}

	const int BTL_PHA_WIN = 18;
	const int BTL_PHA_LOSE = 20;
	const int BTL_LIST_ROWS = 8;
	const int BTL_LOG_TIME = 90;

	//---------------------------------------------------------------- start and set-up

	// A battle started from the field's script or the colosseum against enemy group grp.
	void btl_start(GameLib app, int grp)
	{
		app.btl_grp = grp;
		app.btl_retry_flg = 0;
		app.scr_hensu[317] = app.scr_hensu[299];	// the battle's map (analytics event 46)
		pha_btl_ini(app);
	}

	// The party from scr_hensu, the group's enemies from mon_para_tbl, the timeline.
	void btl_init(GameLib app)
	{
		short[] grp = btl_emy_grp_tbl[app.btl_grp];
		int a;
		app.battle_flg = true;
		app.battle_end_flg = app.zenmetu_flg = app.btl_result_flg = app.btl_end_flg = false;
		app.btl_jump = 0;
		app.btl_auto_flg = app.btl_auto_flg_keep = false;
		app.btl_ply_max = (sbyte)Math.Min((int)app.player_max, 4);
		app.btl_emy_max = (sbyte)grp.Length;
		app.btl_chr_max = (sbyte)(app.btl_ply_max + app.btl_emy_max);
		for (a = 0; a < 9; a++)
		{
			app.area_emy_idx_tbl[a] = -1;
		}
		int agl = 0;
		for (a = 0; a < app.btl_chr_max; a++)
		{
			app.btl_chr_flg[a] = app.btl_chr_flg3[a] = 0;
			app.btl_chr_flg2[a] = 0;
			app.btl_chr_add_agl[a] = app.btl_chr_add_str[a] = app.btl_chr_add_def[a] = app.btl_chr_add_mnd[a] = app.btl_chr_add_mdef[a] = 0;
			app.btl_chr_add_agl2[a] = app.btl_chr_add_str2[a] = app.btl_chr_add_def2[a] = app.btl_chr_add_mnd2[a] = app.btl_chr_add_mdef2[a] = 0;
			app.btl_chr_agl2[a] = app.btl_chr_def[a] = app.btl_up_damage[a] = 0;
			app.btl_chr_pos[a] = app.btl_chr_vector[a] = 0;
			app.btl_chr_pos_ofsz[a] = 0f;
			app.btl_chr_size[a] = 1;
			app.btl_chr_alpha[a] = 100;
			app.btl_chr_alpha_now[a] = 1f;
			for (int c = 0; c < 3; c++)
			{
				app.btl_chr_col[a, c] = 1f;
				app.btl_chr_scale[a, c] = 1f;
			}
			if (a < app.btl_ply_max)
			{
				int chr = app.scr_hensu[269 + a];
				app.btl_chr_hp[a] = sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr);
				app.btl_chr_hp_max[a] = chr_para_get(app, chr, 8);
				app.btl_chr_sp[a] = app.scr_hensu[410 + chr];
				app.btl_chr_sp_max[a] = get_stat(app, chr, 1, 0);
				app.btl_chr_agl[a] = get_stat(app, chr, 5, 0);
				app.btl_chr_stat[a] = app.scr_hensu[1040 + chr];
				app.btl_chr_area[a] = a;
			}
			else
			{
				int e = a - app.btl_ply_max;
				int[] dat = mon_para_tbl[grp[e]];
				dat.CopyTo(app.monster_dat_tbl[e], 0);
				app.btl_emy_no[e] = grp[e];
				app.btl_emy_get_flg[e] = false;
				app.btl_mst_zoku[e] = dat[10];
				app.btl_chr_img_no[a] = (short)dat[11];
				app.btl_chr_hp[a] = app.btl_chr_hp_max[a] = dat[1];
				app.btl_chr_sp[a] = app.btl_chr_sp_max[a] = dat[2];
				app.btl_chr_agl[a] = dat[6];
				app.btl_chr_stat[a] = 0;
				app.btl_chr_area[a] = b_chk_area[e];
				area_emy_idx_set(app, b_chk_area[e], a, 1);
				// The screen rectangle the HP bar is placed by: columns 230 apart, rows 130.
				int area = b_chk_area[e] - 4;
				app.btl_chr_down_x[a] = 700 - area % 3 * 230;
				app.btl_chr_down_y[a] = 300 + area / 3 * 130;
				app.btl_chr_width[a] = 160;
				app.btl_chr_height[a] = 140;
			}
			app.btl_chr_hp_write[a] = app.btl_chr_hp[a];
			app.btl_chr_sp_write[a] = (short)app.btl_chr_sp[a];
			for (int c = 0; c < 36; c++)
			{
				app.btl_chr_stat_counter[a][c] = app.btl_stat_chk_start_cnt[a][c] = app.btl_stat_chk_max_cnt[a][c] = 0;
			}
			agl += app.btl_chr_agl[a];
		}
		// A turn at the average speed takes about 40 frames of the timeline.
		app.btl_act_stn_time = Math.Max(1, agl * 2 / app.btl_chr_max);
		for (a = 0; a < app.btl_chr_max; a++)
		{
			app.btl_act_que_time_cnt[a] = app.btl_act_stn_time * KEY_DIR_6;
		}
		que_tbl_reset(app);
		act_time_ini(app, 2);
		que_tbl_reset(app);
		app.act_chr_flg = app.kakure_end_flg = false;
		// The top of the skill gauge, which the timeline divides by.
		if (app.scr_hensu[762] == 0)
		{
			app.scr_hensu[762] = 100;
		}
		app.btl_get_exp = app.btl_get_gold = app.btl_get_skill_point = 0;
		app.btl_get_exp_bonus = app.btl_get_gold_bonus = app.btl_get_skill_point_bonus = 0;
		app.get_item_cnt = 0;
		app.skl_combo_num = app.skl_combo_draw_num = app.skl_combo_draw_num_max = 0;
		app.btl_high_total_dam2 = 0;
		app.btl_item_use_cnt = 0;
		app.dam_req_idx_max = 0;
		app.com_set_selUse = -1;
		app.Attack_Target = -1;
		app.btl_com_dat = app.btl_act_step = 0;
		app.skillIdxSta = 0;
		app.btl_moji_flg = app.moji_time = 0;
		app.command_ini_wait_time = 0;
		app.result_phase = 0;
		for (a = 0; a < 4; a++)
		{
			app.btl_log_tim[a] = 0;
			for (int j = 0; j < 8; j++)
			{
				app.lvup_cnt[a][j] = app.lvup_ani[a][j] = 0;
			}
		}
		for (a = 0; a < 30; a++)
		{
			app.btl_chr_color_req[a, 0] = app.btl_chr_alpha_req[a, 0] = app.btl_chr_scale_req[a, 0] = -1;
		}
		mov_rol_req_reset(app);
		btl_target_reset(app);
		btl_wait_jyoken_reset(app);
		get_skill_tbl_clear(app);
		app.keep_bgm_no = shared_data.bgm_no;
	}

	int btl_map_num_set(GameLib app, int map)
	{
		return btl_btbg_tbl[map];
	}

	// The background of field field: its model in slot KEY_DIR_25 (39).
	void btl_map_png_set(GameLib app, int field)
	{
		GSYS.fbx_data_read(KEY_DIR_25, "btbg/btbg" + field + "_" + app.btbg_kousei_tbl_idx);
	}

	// The model of enemy chr in its area: scaled, at its place, in its looping motion.
	void btl_emy_model_set(GameLib app, int chr, int area, int flg)
	{
		int obj = 9 + chr - app.btl_ply_max;
		GSYS.fbx_data_read(obj, "mon/mon" + app.btl_chr_img_no[chr].ToString("D3"));
		M_postTranslate2(obj, emy_pos_get(app, chr, area - 4, 0), emy_pos_get(app, chr, area - 4, 1), emy_pos_get(app, chr, area - 4, 2));
		M_postScale(obj, app.btl_chr_scale[chr, 0], app.btl_chr_scale[chr, 1], app.btl_chr_scale[chr, 2]);
		btl_obj_animation_req(obj, emy_anime_name_tbl[0], 0f, 2);
	}

	// The timeline: every counter at the start of the track.
	void btl_que_chr_pos_ini_init(GameLib app)
	{
		for (int a = 0; a < app.btl_chr_max; a++)
		{
			app.btl_act_que_time_cnt[a] = app.btl_act_stn_time * KEY_DIR_6;
		}
		app.act_chr_flg = false;
	}

	// The party bar drops in from the top when the wait is set: none.
	void cock_half_wait_init(GameLib app)
	{
		app.command_ini_wait_time = 0;
	}

	// The models stop where they are moving to.
	void btl_end_fbx_mov_reset(GameLib app)
	{
		mov_rol_req_reset(app);
		app.chr_move_flg = false;
	}

	//---------------------------------------------------------------- the stages

	// The battle once loaded: 75 the models, one party member a frame; 34 the btl_pha stages.
	void btl_ctrl(GameLib app)
	{
		app.sysTim++;
		if (app.gamPha == 75)
		{
			if (app.ply_fbx_load_idx < app.btl_ply_max)
			{
				btl_chr_fbx_road_idx(app, 0, app.ply_fbx_load_idx++, 2);
				return;
			}
			for (int a = app.btl_ply_max; a < app.btl_chr_max; a++)
			{
				btl_emy_model_set(app, a, app.btl_chr_area[a], app.monster_dat_tbl[a - app.btl_ply_max][KEY_DIR_7]);
			}
			app.gamPha = KEY_DIR_20;
			return;
		}
		dam_draw_req_ctrl(app);
		btl_chr_color_req_chk(app);
		btl_chr_alpha_req_chk(app);
		btl_chr_trans_req_chk(app);
		btl_chr_rotate_req_chk(app);
		ran_critical_flash_chk(app);
		if ((app.joyTrg & (1L << 18)) != 0 && app.btl_auto_flg)
		{
			app.btl_auto_flg = app.btl_auto_flg_keep = false;
		}
		switch (app.btl_pha)
		{
		case 0:
			btl_msg_log_set(app, btl_chr_name(app, app.btl_ply_max), japan ? "が現れた！" : " appeared!", 0);
			btl_chart_draw_chk(app, 0);
			if (app.btl_pha == 0)
			{
				app.btl_pha = 1;
			}
			break;
		case 1:
			if (!app.act_chr_flg)
			{
				que_tbl_move_chk(app);
			}
			if (app.act_chr_flg)
			{
				btl_turn_start(app);
			}
			break;
		case 2:
			btl_com_ctrl(app);
			break;
		case 3:
			btl_list_ctrl(app);
			break;
		case 4:
			btl_act_ctrl(app);
			break;
		case 5:
			btl_next_turn(app);
			break;
		case 6:
		case 7:
			btl_tag_ctrl(app);
			break;
		case 16:
			btl_end(app);
			break;
		case BTL_PHA_WIN:
			if (--app.btl_wait <= 0)
			{
				btl_result_init(app);
			}
			break;
		case 19:
			btl_result_ctrl(app);
			break;
		case BTL_PHA_LOSE:
			if (app.btl_wait > 0)
			{
				app.btl_wait--;
				break;
			}
			q_select(app);
			// The choice acts once its screen effect has run.
			if (app.btl_pha == BTL_PHA_LOSE && app.gamPha == KEY_DIR_20 && app.q_active2 != 0 && app.efe_draw_flg == 0)
			{
				efe_set(app, 14, 2, 480, 320, 0);
			}
			break;
		case KEY_DIR_24:
			btl_chart_draw(app);
			break;
		case 49:
			btl_esc_ask_ctrl(app);
			break;
		}
	}

	// The one at the head of the timeline acts: the party chooses, enemies attack.
	void btl_turn_start(GameLib app)
	{
		int a = app.btl_act_que_tbl[0];
		app.btl_chr_flg3[a] &= ~USER_KEY_BUTTON_MAX;
		// The fire flag's counter (kyoutuu_stat_set's flg 11 starts it) runs a turn.
		if ((app.btl_chr_flg[a] & 0x40000) != 0)
		{
			stat_counter_reset(app, a, 4, 0x40000, 1);
		}
		if (a >= app.btl_ply_max)
		{
			btl_emy_act_set(app, a);
		}
		else if (app.btl_auto_flg)
		{
			btl_auto_atk(app);
		}
		else
		{
			semi_auto_msg_get(app, a);
			app.btl_pha = 2;
			app.btl_com_pha = 0;
			app.selBtlBk = 0;
		}
	}

	// An enemy attacks one of the living party at random; the party's combo ends.
	void btl_emy_act_set(GameLib app, int a)
	{
		int n = living_chr_get(app, 0);
		int tag = 0;
		for (int r = srnd(app) % n; tag < app.btl_ply_max; tag++)
		{
			if (btl_atk_chk(app, tag) != 0 && r-- == 0)
			{
				break;
			}
		}
		app.skl_combo_num = app.skl_combo_draw_num = 0;
		app.Attack_Target = (sbyte)tag;
		app.skillIdxSta = 0;
		app.btl_com_dat = 1;
		app.atk_btl_wait = 5;
		app.btlaniTime = KEY_DIR_1;
		app.btl_pha = 4;
	}

	// The action rates of the tactics (scr_hensu[1013 + chr]) as their third line on the
	// strategy screen gives them: attack, skill, item; ◎ 3, ○ 2, △ 1, × 0.
	static int[,] btl_auto_rate_tbl = { { 2, 3, 0 }, { 2, 2, 1 }, { 3, 0, 0 }, { 1, 2, 2 }, { 0, 2, 2 } };

	// Auto: the member acts as its tactic says, an attack, a skill or an item picked at its
	// rates. Skills and items heal the weakest member when one is at half HP or less; otherwise
	// a skill hits the first enemy (not with "No attacks"); no item with "No items". With nothing
	// to do, it defends.
	void btl_auto_atk(GameLib app)
	{
		int a = app.btl_act_que_tbl[0];
		int t = app.scr_hensu[1013 + app.scr_hensu[269 + a]];
		int heal = -1;
		int k, sum = 0;
		for (k = 0; k < app.btl_ply_max; k++)
		{
			if (btl_atk_chk(app, k) != 0 && app.btl_chr_hp[k] * 2 <= app.btl_chr_hp_max[k] && (heal < 0 || app.btl_chr_hp[k] < app.btl_chr_hp[heal]))
			{
				heal = k;
			}
		}
		int[] w = new int[3];
		for (k = 0; k < 3; k++)
		{
			w[k] = k > 0 && (btl_auto_row_get(app, k - 1, heal, btl_auto_rate_tbl[t, 0]) < 0 || (k == 2 && app.scr_flg[142] != 0 && app.scr_hensu[18] * 3 + app.scr_hensu[19] == 5)) ? 0 : btl_auto_rate_tbl[t, k];
			sum += w[k];
		}
		int r = srnd(app) % Math.Max(sum, 1);
		for (k = 0; k < 3 && (w[k] == 0 || r >= w[k]); k++)
		{
			r -= w[k];
		}
		int tag = get_fast_chr_idx(app, 1, 0);
		if (k == 0)
		{
			app.Attack_Target = (sbyte)tag;
			btl_attack_dat_set(app);
		}
		else if (k == 1)
		{
			int row = btl_auto_row_get(app, 0, heal, btl_auto_rate_tbl[t, 0]);
			app.itemIdx = row;
			app.skillIdxSta = app.have_item_list[row];
			app.btl_com_dat = btl_com_dat_get(app, app.skillIdxSta);
			btl_tag_csr_set(app, skill_data_tbl[app.skillIdxSta][2] == 10 ? heal : tag);
			app.btl_moji_flg = 0;
			btl_skill_use_dat_set(app, row, app.btl_tag_csr);
		}
		else if (k == 2)
		{
			app.itemIdx = btl_auto_row_get(app, 1, heal, 0);
			btl_item_use_dat_set(app, app.itemIdx, 1, heal);
		}
		else
		{
			app.btl_com_dat = 0;
			app.btl_pha = 4;
		}
	}

	// The first row of the member's skill (mode 0) or item (1) list it can use now that fits:
	// a heal when heal (the member to heal) is set, else a skill on the enemies if atk; -1 none.
	int btl_auto_row_get(GameLib app, int mode, int heal, int atk)
	{
		btl_list_open(app, mode);
		for (int row = 0; row < app.have_item_list_max; row++)
		{
			int no = app.have_item_list[row];
			bool cure = mode == 0 ? skill_data_tbl[no][2] == 10 : (item_effect_no_tbl[no][2] & 1) != 0;
			if (btl_list_use_chk(app, row) == 0 && (heal >= 0 ? cure : mode == 0 && !cure && atk != 0))
			{
				return row;
			}
		}
		return -1;
	}

	// The command buttons: taps act at once; up/down move in a column, left/right change
	// columns, SELECT acts.
	void btl_com_ctrl(GameLib app)
	{
		int col = -1;
		int i = 0;
		long trg = app.joyTrg;
		if ((trg & (0xFL << 14)) != 0)
		{
			col = 0;
			i = get_sc_key_idx(trg & (0xFL << 14));
		}
		else if ((trg & (7L << 19)) != 0)
		{
			col = 1;
			i = get_sc_key_idx(trg & (7L << 19)) - 5;
		}
		else if ((trg & _KEY_DIR_SELECT) != 0)
		{
			col = app.btl_com_pha;
			i = app.selBtlBk;
		}
		else if ((trg & _KEY_DIR_SOFT2) != 0)
		{
			// The main menu as on the field; from a battle (btl_jump) its close, strategy and
			// system return to these commands (menu_ctrl, menu_senryaku_ret, menu_sys_ret).
			menu_open(app);
			app.btl_jump = 1;
		}
		else if ((app.joyCnt & (1 | 8)) != 0)
		{
			int max = app.btl_com_pha == 0 ? 4 : 3;
			int top = app.btl_com_pha == 1 && !app.btl_esc_flg ? 1 : 0;
			app.selBtlBk += (app.joyCnt & 1) != 0 ? -1 : 1;
			app.selBtlBk = app.selBtlBk < top ? max - 1 : app.selBtlBk >= max ? top : app.selBtlBk;
			snd_req_sub(app, KEY_DIR_8, 1);
		}
		else if ((app.joyCnt & (64 | 128)) != 0)
		{
			app.btl_com_pha = (app.joyCnt & 128) != 0 ? 1 : 0;
			app.selBtlBk = Math.Min(app.selBtlBk, app.btl_com_pha == 0 ? 3 : 2);
			if (app.btl_com_pha == 1 && !app.btl_esc_flg && app.selBtlBk == 0)
			{
				app.selBtlBk = 1;
			}
			snd_req_sub(app, KEY_DIR_8, 1);
		}
		if (col < 0)
		{
			return;
		}
		int a = app.btl_act_que_tbl[0];
		int chr = app.scr_hensu[269 + a];
		int btn = col * 4 + i;
		if (btn == 6)
		{
			// The member's last command (semi_auto_dat_set, shown by semi_auto_msg_get): attack,
			// defend, retreat, or the skill or item it used again, else its list.
			int k = app.scr_hensu[984 + chr];
			col = k == 4 ? 1 : 0;
			i = k == 3 || k == 4 ? 0 : k == 1 ? 2 : k == 2 || k == 99 ? 1 : 3;
		}
		// Buttons drawn dimmed (btl_cock_draw), and the semi-auto button on their command, do nothing.
		bool seal = (app.btl_chr_flg2[a] & 1073741824) != 0;
		if (col == 0 && i != 3 && (seal || (i == 2 && app.scr_flg[142] != 0 && app.scr_hensu[18] * 3 + app.scr_hensu[19] == 5)))
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.btl_com_pha = btn / 4;
		app.selBtlBk = btn % 4;
		if (btn == 6 && col == 0 && (i == 1 || i == 2))
		{
			if (i == 1)
			{
				skl_pos_dat_set(app, a, app.scr_hensu[992 + chr], 0);
			}
			btl_com_list_open(app, i - 1);
			btl_list_sel(app, have_item_list_idx_get(app, app.scr_hensu[992 + chr]));
			return;
		}
		if (col == 1 && i == 0)
		{
			if (app.btl_esc_flg)
			{
				app.genFlg = 0;
				app.btl_pha = 49;
			}
		}
		else if (col == 1)
		{
			app.btl_auto_flg = app.btl_auto_flg_keep = true;
			btl_auto_atk(app);
		}
		else if (i == 0)
		{
			app.btl_com_dat = 1;
			app.skillIdxSta = 0;
			btl_tag_open(app, 7, 2);
		}
		else if (i == 3)
		{
			semi_auto_dat_set(app, a, 0, 0);
			app.btl_com_dat = 0;
			app.btl_pha = 4;
		}
		else
		{
			btl_com_list_open(app, i - 1);
		}
	}

	// The list a command opens: the skills in chr_skill_draw's window, a tab
	// an attribute of the member, on its last skill (skl_pos_dat_get); selSys 1 the list.
	void btl_com_list_open(GameLib app, int mode)
	{
		int a = app.btl_act_que_tbl[0];
		btl_list_open(app, mode);
		if (mode == 0)
		{
			app.show_chr = (sbyte)a;
			use_zoku_set(app, app.scr_hensu[269 + a], 0);
			btl_skill_grp_set(app, 0);
			skl_pos_dat_get(app, a, 0);
			app.selSys = app.have_item_list_max > 0 ? 1 : 0;
		}
	}

	// Tab grp of the skills, built as skl_pos_dat_get builds it: an attribute's magic, then
	// (use_zoku_max) the physical skills. The tab after it (member 0's from story 120) gets no
	// list.
	void btl_skill_grp_set(GameLib app, int grp)
	{
		int chr = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		app.selGrp = grp;
		app.itemIdx = app.itemIdxSta = app.have_item_list_max = 0;
		if (grp < app.use_zoku_max)
		{
			use_skill_list_set(app, 1 << app.use_zoku_tbl[grp], chr, 1);
			app.item_show_mode = 2;
		}
		else if (grp == app.use_zoku_max)
		{
			use_skill_list_set(app, -1, chr, 5);
			app.item_show_mode = 3;
		}
		sel_ctrl_init(app, 1, grp, app.selMax);
	}

	// The skill (mode 0, all its tabs in one, as Auto picks) or item (mode 1) list of the member
	// acting.
	void btl_list_open(GameLib app, int mode)
	{
		int a = app.btl_act_que_tbl[0];
		int chr = app.scr_hensu[269 + a];
		short[] list = new short[app.have_item_list.Length];
		int n = 0;
		if (mode == 0)
		{
			use_skill_list_set(app, 15, chr, 1);
			Array.Copy(app.have_item_list, list, n = app.have_item_list_max);
			use_skill_list_set(app, 0, chr, 5);
			Array.Copy(app.have_item_list, 0, list, n, app.have_item_list_max);
			n += app.have_item_list_max;
		}
		else
		{
			// The bag (have_item_list_init), the kinds of item_dat_tbl usable in battle: HP and
			// MP, cures, the revive, the skill gauge, the cure of 8192.
			have_item_list_init(app);
			app.have_item_list_max = 0;
			btl_item_list_set(app, 100, 1, 15);
			btl_item_list_set(app, 100, 22, 25);
			btl_item_list_set(app, 100, KEY_DIR_14, KEY_DIR_14);
			btl_item_list_set(app, 100, 66, 69);
			btl_item_list_set(app, 100, 72, 72);
			Array.Copy(app.have_item_list, list, n = app.have_item_list_max);
		}
		Array.Copy(list, app.have_item_list, n);
		app.have_item_list_max = (short)n;
		app.btl_list_mode = mode;
		app.itemIdx = app.itemIdxSta = 0;
		app.btl_pha = 3;
	}

	// The list: taps choose a row at once; up/down, SELECT, BACK back to the commands. The
	// skills' tabs (keys 14 on, selSys 0) by tap or LEFT/RIGHT, their two columns (keys 20 on,
	// selSys 1) as the field's skill list.
	void btl_list_ctrl(GameLib app)
	{
		int row = -1;
		int skl = app.btl_list_mode == 0 ? 1 : 0;
		long rows = 0xFFL << (14 + skl * 6);
		if (skl != 0 && (app.joyTrg & (0x3FL << 14)) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			btl_skill_grp_set(app, get_sc_key_idx(app.joyTrg & (0x3FL << 14)));
			app.selSys = 0;
			return;
		}
		if ((app.joyTrg & rows) != 0)
		{
			row = app.itemIdxSta + get_sc_key_idx(app.joyTrg & rows) - skl * 6;
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.btl_pha = 2;
			return;
		}
		else if (skl != 0 && app.selSys == 0)
		{
			int grp = sel_ctrl(app);
			if (grp != app.selGrp)
			{
				btl_skill_grp_set(app, grp);
			}
			else if ((app.joyCnt & 8) != 0 && app.have_item_list_max > 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selSys = 1;
			}
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			row = app.itemIdx;
		}
		else if (skl != 0)
		{
			menu_list_csr_ctrl(app);
		}
		else
		{
			item_csr_ctrl(app, BTL_LIST_ROWS, app.have_item_list_max, 1);
		}
		btl_list_sel(app, row);
	}

	// Row row of the list chosen: its targets next.
	void btl_list_sel(GameLib app, int row)
	{
		if (row < 0 || row >= app.have_item_list_max || btl_list_use_chk(app, row) != 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.itemIdx = row;
		int no = app.have_item_list[row];
		if (app.btl_list_mode == 0)
		{
			app.btl_com_dat = btl_com_dat_get(app, no);
			app.skillIdxSta = no;
			skl_pos_dat_set(app, app.btl_act_que_tbl[0], no, 0);
		}
		else
		{
			app.btl_com_dat = 3;
			app.skillIdxSta = item_effect_no_tbl[no][4];
		}
		// Heals go to the party, attacks to the enemies.
		btl_tag_open(app, skill_data_tbl[app.skillIdxSta][2] == 10 ? 6 : 7, 3);
	}

	// 0 when row of the list may be used now: a skill the member can pay for.
	int btl_list_use_chk(GameLib app, int row)
	{
		int a = app.btl_act_que_tbl[0];
		if (app.btl_list_mode != 0)
		{
			return 0;
		}
		return skill_use_chk(app, app.scr_hensu[269 + a], app.have_item_list[row], app.btl_chr_sp_write[a], 1);
	}

	// Opens target panel pha (6 the party, 7 the enemies) on the first target it takes.
	void btl_tag_open(GameLib app, int pha, int ret)
	{
		int tag = -1;
		int a = app.btl_act_que_tbl[0];
		if (pha == 7)
		{
			tag = get_fast_chr_idx(app, 1, 0);
		}
		else
		{
			for (int i = 0; i < app.btl_ply_max && tag < 0; i++)
			{
				int t = (a + i) % app.btl_ply_max;
				if (btl_ally_tag_chk(app, t) != 0)
				{
					tag = t;
				}
			}
		}
		if (tag < 0)
		{
			return;
		}
		app.btl_tag_ret_pha = ret;
		app.btl_pha = pha;
		btl_tag_csr_set(app, tag);
	}

	// 1 when ally t may be taken: a fallen one by a revive item (effect KEY_DIR_14, a revival
	// kind as in the item menu), else as zen_tag_chk says.
	int btl_ally_tag_chk(GameLib app, int t)
	{
		if (app.btl_com_dat == 3 && item_dat_tbl[app.have_item_list[app.itemIdx]][2] == KEY_DIR_14)
		{
			return app.btl_chr_hp[t] <= 0 ? 1 : 0;
		}
		return zen_tag_chk(app, t);
	}

	void btl_tag_csr_set(GameLib app, int tag)
	{
		app.btl_tag_csr = tag;
		btl_target_reset(app);
		skl_target_set(app, tag, btl_tag_type_get(app));
		app.Attack_Target = (sbyte)tag;
		app.btl_moji_flg |= 512;
		app.moji_time = 2;
	}

	// The target kind of the command: one, or all (1) as the skill or item says.
	int btl_tag_type_get(GameLib app)
	{
		if (app.btl_com_dat == 1)
		{
			return 0;
		}
		if (app.btl_com_dat == 3)
		{
			return item_effect_no_tbl[app.have_item_list[app.itemIdx]][1];
		}
		return skill_data_tbl[app.skillIdxSta][3];
	}

	// The target panels: a tap on a target chooses it, the arrows move to the next one,
	// SELECT chooses, BACK goes back.
	void btl_tag_ctrl(GameLib app)
	{
		app.btl_moji_flg |= 512;
		app.moji_time = 2;
		int tag = -1;
		if (app.btl_pha == 7 && (app.joyTrg & (0x1FFL << 19)) != 0)
		{
			tag = area_emy_idx_get(app, get_sc_key_idx(app.joyTrg & (0x1FFL << 19)) - 5 + 4);
		}
		else if (app.btl_pha == 6 && (app.joyTrg & (0xFL << 14)) != 0)
		{
			tag = get_sc_key_idx(app.joyTrg & (0xFL << 14));
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			tag = app.btl_tag_csr;
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			btl_target_reset(app);
			app.btl_moji_flg = 0;
			app.btl_pha = app.btl_tag_ret_pha;
			return;
		}
		else if ((app.joyCnt & DEF_KEY_MOVE) != 0)
		{
			int step = (app.joyCnt & (1 | 128)) != 0 ? -1 : 1;
			int top = app.btl_pha == 7 ? app.btl_ply_max : 0;
			int max = app.btl_pha == 7 ? app.btl_chr_max - top : app.btl_ply_max;
			for (int i = 1; i < max; i++)
			{
				int t = top + ((app.btl_tag_csr - top + step * i) % max + max) % max;
				if (app.btl_pha == 7 ? btl_atk_chk(app, t) != 0 : btl_ally_tag_chk(app, t) != 0)
				{
					snd_req_sub(app, KEY_DIR_8, 1);
					btl_tag_csr_set(app, t);
					break;
				}
			}
			return;
		}
		if (tag < 0 || (app.btl_pha == 7 ? btl_atk_chk(app, tag) == 0 : btl_ally_tag_chk(app, tag) == 0))
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		btl_tag_csr_set(app, tag);
		app.btl_moji_flg = 0;
		// The command the semi-auto button repeats: 3 attack, 1 item, 2 skill, with its number.
		semi_auto_dat_set(app, app.btl_act_que_tbl[0], app.btl_com_dat == 1 ? 3 : app.btl_com_dat == 3 ? 1 : 2, app.have_item_list[app.itemIdx]);
		if (app.btl_com_dat == 1)
		{
			btl_attack_dat_set(app);
		}
		else if (app.btl_com_dat == 3)
		{
			int no = app.have_item_list[app.itemIdx];
			btl_item_use_dat_set(app, app.itemIdx, item_effect_no_tbl[no][2] != 0 ? 1 : 0, tag);
		}
		else
		{
			btl_skill_use_dat_set(app, app.itemIdx, tag);
		}
	}

	// The retreat prompt (genFlg bit 0: 0 No, 1 Yes; keys 18 No, 19 Yes).
	void btl_esc_ask_ctrl(GameLib app)
	{
		int sel = -1;
		if ((app.joyTrg & (3L << 18)) != 0)
		{
			sel = get_sc_key_idx(app.joyTrg & (3L << 18)) - 4;
		}
		else if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			sel = app.genFlg & 1;
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			sel = 0;
		}
		else if ((app.joyCnt & (64 | 128)) != 0)
		{
			app.genFlg ^= 1;
			snd_req_sub(app, KEY_DIR_8, 1);
		}
		if (sel < 0)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		if (sel == 0)
		{
			app.btl_pha = 2;
		}
		else
		{
			semi_auto_dat_set(app, app.btl_act_que_tbl[0], 4, 0);
			app.btl_com_dat = 4;
			app.btl_pha = 4;
		}
	}

	//---------------------------------------------------------------- the actions

	// Acting: the action is worked out on its first frame, then its frames and damage run.
	void btl_act_ctrl(GameLib app)
	{
		int a = app.btl_act_que_tbl[0];
		if (app.btl_com_dat == 4)
		{
			btl_escape_set(app, 0);
			return;
		}
		if (app.btl_act_step == 0)
		{
			app.btl_act_step = 1;
			app.btl_wait = Math.Max((int)app.btlaniTime, 20);
			string name = btl_chr_name(app, a);
			if (app.btl_com_dat == 0)
			{
				app.btl_chr_flg3[a] |= USER_KEY_BUTTON_MAX;
				btl_msg_log_set(app, name, japan ? "は身を守っている" : " defends.", 0);
			}
			else if (app.btl_com_dat == 1)
			{
				int tag = app.Attack_Target;
				int dam = btl_dam_get(app, a, tag, 100, 0);
				btl_msg_log_set(app, name, string.Format(japan ? "の攻撃！ {0}に{1}のダメージ" : " attacks! {0} takes {1} damage.", btl_chr_name(app, tag), dam), 0);
				btl_hit(app, a, tag, dam, app.atk_btl_wait);
			}
			else if (app.btl_com_dat == 3)
			{
				btl_item_act(app, a);
			}
			else
			{
				btl_skill_act(app, a);
			}
			return;
		}
		if (app.btl_wait > 0)
		{
			app.btl_wait--;
		}
		else if (app.dam_req_idx_max == 0)
		{
			app.btl_pha = 5;
		}
	}

	// Damage of a hit by a on tag at pow percent: mode 0 physical (STR against VIT), 1 magic
	// (INT against INT), through add_para_hosei_dam_get.
	int btl_dam_get(GameLib app, int a, int tag, int pow, int mode)
	{
		int dam = mode == 0 ? btl_para_get(app, a, 2) * 2 - btl_para_get(app, tag, 3) : btl_para_get(app, a, 4) * 2 - btl_para_get(app, tag, 4) / 2;
		dam = Math.Max(1, dam * pow / 100);
		return Math.Max(1, add_para_hosei_dam_get(app, a, tag, dam, mode));
	}

	// Stat stat (2 STR, 3 VIT, 4 INT) of battle character idx.
	int btl_para_get(GameLib app, int idx, int stat)
	{
		if (idx < app.btl_ply_max)
		{
			return get_stat(app, app.scr_hensu[269 + idx], stat, 0);
		}
		return app.monster_dat_tbl[idx - app.btl_ply_max][stat + 1];
	}

	// A hit of dam by a on tag after wait frames; the party's hits (plu_hit_dam_set) count in the
	// combo and the best damage.
	void btl_hit(GameLib app, int a, int tag, int dam, int wait)
	{
		if (a >= app.btl_ply_max)
		{
			dam_draw_req_sub(app, tag, -dam, wait, 0);
			return;
		}
		plu_hit_dam_set(app, tag, dam, wait, 1, 1, a, 0);
		if (app.all_damage_point > app.btl_high_total_dam2)
		{
			app.btl_high_total_dam2 = app.all_damage_point;
		}
	}

	// A skill: its MP paid, then its effect (btl_skill_efe_set) on its targets.
	void btl_skill_act(GameLib app, int a)
	{
		int s = app.skillIdxSta;
		app.btl_chr_sp[a] = Math.Max(0, app.btl_chr_sp[a] - ace_shouhi_sp_get(app, a, skill_data_tbl[s][0], s));
		app.btl_chr_sp_write[a] = (short)app.btl_chr_sp[a];
		btl_msg_log_set(app, btl_chr_name(app, a), ": " + (japan ? skill_name_tbl[s] : e_skill_name_tbl[s]), 0);
		// A chanted skill (chant column [4] not 10): the chant's effect on the one acting.
		if (skill_data_tbl[s][4] != 10)
		{
			efe_pos_set(app, a, 0);
			effect_request(get_eishou_efe(app, a), app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], a + 1, 0, 1f, Vector3.zero, Vector3.zero);
		}
		btl_skill_efe_set(app, a, s);
		if (a < app.btl_ply_max)
		{
			bskill_exp_add(app, a, s);
		}
	}

	// Skill s of a on its targets: heal (kind 10, heel_hp_damage_get as on the field) or damage
	// (1 physical, 2 magic), then the statuses of its effect columns [8]/[9] (kyoutuu_stat_set's
	// status kinds, above its area kinds 4-7) at its rate [12].
	void btl_skill_efe_set(GameLib app, int a, int s)
	{
		short[] dat = skill_data_tbl[s];
		int pow = skl_pw_data_get(app, s, a, 0);
		for (int i = 0; i < app.tag_set_idx_max; i++)
		{
			int tag = app.btl_tag_set_tbl[i];
			int wait = 5 + app.btl_req_wait_time[tag] + skill_draw_dam_wait_get(app, s, 0, 1);
			if (dat[2] == 10)
			{
				kyoutuu_stat_set(app, tag, 5, heel_hp_damage_get(app, btl_para_get(app, a, 4), s, a), 100, wait, 0);
			}
			else
			{
				skl_ran_efe_req(app, wait, tag, 0, 1);
				btl_hit(app, a, tag, btl_dam_get(app, a, tag, pow, dat[2] == 1 ? 0 : 1), wait);
			}
			for (int c = 8; c <= 9; c++)
			{
				if (dat[c] > 7)
				{
					kyoutuu_stat_set(app, tag, dat[c], 0, dat[12], wait, 0);
				}
			}
		}
	}

	// An item (btl_item_use_dat_set has taken it from the stock): the HP (1) and MP (2) it
	// restores on its targets, the skill gauge it fills (0x20000000); the revive (item_dat_tbl
	// effect KEY_DIR_14) plays the skill it carries on a fallen member; the cures clear statuses
	// as on the field (effects 22-25: every status, 512, 1024, all but 8192 and 16384).
	void btl_item_act(GameLib app, int a)
	{
		int no = app.have_item_list[app.itemIdx];
		int kind = item_effect_no_tbl[no][2];
		int efe = item_dat_tbl[no][2];
		if ((kind & 0x20000000) != 0)
		{
			tr_gauge_add(app, app.btl_damage_point, 0);
		}
		else if (efe == KEY_DIR_14)
		{
			btl_skill_efe_set(app, a, app.skillIdxSta);
		}
		for (int i = 0; i < app.tag_set_idx_max; i++)
		{
			int tag = app.btl_tag_set_tbl[i];
			if ((kind & 1) != 0)
			{
				kyoutuu_stat_set(app, tag, 5, app.btl_damage_point, 100, 5 + app.btl_req_wait_time[tag], 0);
			}
			if ((kind & 2) != 0)
			{
				app.btl_chr_sp[tag] = Math.Min(app.btl_chr_sp_max[tag], app.btl_chr_sp[tag] + app.btl_damage_point);
				app.btl_chr_sp_write[tag] = (short)app.btl_chr_sp[tag];
			}
			if (efe >= 22 && efe <= 25)
			{
				btl_statu_reset(app, tag, new int[] { -1, 512, 1024, ~24576 }[efe - 22]);
			}
		}
	}

	// The end of a turn: the one who acted goes back to the start of the timeline, fallen
	// enemies give their rewards, then the battle is won, lost or goes on.
	void btl_next_turn(GameLib app)
	{
		int a = app.btl_act_que_tbl[0];
		if (a >= 0)
		{
			app.btl_act_que_time_cnt[a] = app.btl_act_stn_time * KEY_DIR_6;
			app.btl_chr_flg[a] &= ~(2 | 4 | 0x10000000);
		}
		app.act_chr_flg = false;
		app.btl_act_step = 0;
		for (int i = 0; i < app.btl_chr_max; i++)
		{
			// Revived by q_select: fully restored.
			if ((app.btl_chr_flg3[i] & 128) != 0)
			{
				app.btl_chr_flg3[i] &= ~128;
				app.btl_chr_hp[i] = app.btl_chr_hp_max[i];
				app.btl_chr_sp[i] = app.btl_chr_sp_max[i];
				app.btl_chr_stat[i] = 0;
			}
			app.btl_chr_hp_write[i] = app.btl_chr_hp[i];
			app.btl_chr_sp_write[i] = (short)app.btl_chr_sp[i];
			int e = i - app.btl_ply_max;
			if (e >= 0 && app.btl_chr_hp[i] <= 0 && !app.btl_emy_get_flg[e])
			{
				int[] dat = app.monster_dat_tbl[e];
				app.btl_emy_get_flg[e] = true;
				area_data_del(app, i);
				app.btl_get_exp += dat[7];
				app.btl_get_gold += dat[8];
				app.btl_get_skill_point += dat[9];
				if (app.get_item_cnt < 8 && srnd(app) % 100 < dat[13])
				{
					app.getItemEmyLv[app.get_item_cnt] = (short)dat[0];
					app.getItemRareLv[app.get_item_cnt] = 0;
					app.getItem[app.get_item_cnt++] = (short)dat[12];
				}
				btl_msg_log_set(app, btl_chr_name(app, i), japan ? "を倒した！" : " is defeated!", 0);
			}
		}
		emy_zenmetu_chk(app);
		btl_cam_alpha_tra_reset(app, 0);
		que_tbl_reset(app);
		app.btl_wait = 30;
		if (living_emy_chk(app, 0) == 0)
		{
			app.battle_end_flg = true;
			btl_msg_log_set(app, japan ? "戦闘に勝利した！" : "Victory!", string.Empty, 0);
			app.btl_pha = BTL_PHA_WIN;
		}
		else if (living_chr_get(app, 0) == 0)
		{
			app.battle_end_flg = app.zenmetu_flg = true;
			btl_msg_log_set(app, japan ? "全滅した…" : "The party has fallen...", string.Empty, 0);
			app.q_active2 = 0;
			app.selAsk = 0;
			app.btl_pha = BTL_PHA_LOSE;
		}
		else
		{
			app.btl_pha = 1;
		}
	}

	//---------------------------------------------------------------- the result and the end

	// The party's HP and MP back into scr_hensu.
	void btl_chr_para_save(GameLib app)
	{
		for (int j = 0; j < app.btl_ply_max; j++)
		{
			int chr = app.scr_hensu[269 + j];
			sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, app.btl_chr_hp[j]);
			app.scr_hensu[410 + chr] = (short)app.btl_chr_sp[j];
		}
	}

	// The rewards (btl_pha_result_ini_set), the play counters of the battle (best damage, best
	// combo, gold won) and the experience, which counts the levels gained.
	void btl_result_init(GameLib app)
	{
		btl_chr_para_save(app);
		for (int j = 0; j < app.btl_ply_max; j++)
		{
			app.btl_chr_flg[j] &= ~(USER_KEY_BUTTON_MAX | 128 | SYS_KEY_BUTTON_ON | SYS_KEY_BUTTON_OFF | SYS_KEY_BUTTON_MOVE_END | 4096);
		}
		btl_pha_result_ini_set(app);
		Update_Counter(app, 1103, app.btl_high_total_dam2);
		Update_Counter(app, 1012, app.skl_combo_draw_num_max);
		Update_Counter(app, 1097, app.btl_get_gold + app.btl_get_gold_bonus);
		for (int j = 0; j < app.btl_ply_max; j++)
		{
			exp_dat_set(app, j, app.btl_get_exp + app.btl_get_exp_bonus);
		}
	}

	// The result: level-ups (result_phase 0), rank-ups (1), skills learned (4), items (2); a tap
	// or SELECT moves on once each has run, the last one back to the field.
	void btl_result_ctrl(GameLib app)
	{
		// The level and rank banners run before a press counts (the skill banners hold theirs).
		if ((app.joyTrg & (1L << 14 | _KEY_DIR_SELECT)) == 0 || ((app.result_phase & 4) == 0 && party_lvup_ani_end_chk(app, -1) != 0))
		{
			return;
		}
		int j;
		if (app.result_phase == 0)
		{
			for (j = 0; j < app.btl_ply_max; j++)
			{
				skl_point_dat_set(app, j, app.btl_get_skill_point + app.btl_get_skill_point_bonus);
			}
			app.result_phase = 1;
			return;
		}
		if ((app.result_phase & 6) == 0 && party_skill_get_chk(app, 0) != 0)
		{
			for (j = 0; j < app.btl_ply_max; j++)
			{
				app.lvup_ani[0][j] = 0;
			}
			app.result_phase |= 4;
			return;
		}
		if ((app.result_phase & 6) == 4)
		{
			for (j = 0; j < app.btl_ply_max; j++)
			{
				if (app.btl_chr_hp[j] > 0 && app.get_skill_tbl_idx[j] < now_get_skill_max(app, j) && app.lvup_ani[0][j] < 8)
				{
					return;
				}
			}
			for (j = 0; j < app.btl_ply_max; j++)
			{
				if (app.get_skill_tbl_idx[j] < now_get_skill_max(app, j))
				{
					app.get_skill_tbl_idx[j]++;
					app.lvup_ani[0][j] = 0;
				}
			}
			if (party_skill_get_chk(app, 1) < app.btl_ply_max)
			{
				return;
			}
		}
		if ((app.result_phase & 2) == 0 && app.get_item_cnt > 0)
		{
			app.result_phase |= 2;
			app.btlaniTime = 0;
			return;
		}
		btl_end(app);
	}

	// Back to the field (gamPha 5, where fld_reload leaves the battle): HP and MP kept, the stones
	// spent saved, the map's images.
	void btl_end(GameLib app)
	{
		btl_chr_para_save(app);
		if (app.btl_shouhi_agp_num != 0)
		{
			sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
			data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
			kakin_point_update(app);
			app.btl_shouhi_agp_num = 0;
		}
		if (app.map_op_del_flg)
		{
			image_ptn_set_name_png(app, "set1", 39, null, -1, 25, 120);
			image_ptn_set_name_png(app, "set", 44, sys01_ptn, 308, 5, 120);
			menu_bup_img_reset(app);
			app_image_load();
			app.map_op_del_flg = false;
		}
		efe_all_reset(0, 0);
		btl_fbx_tex_release(app);
		app.gamPha = 5;
		app.fade_cnt = 5;
	}

	//---------------------------------------------------------------- targets and areas

	int btl_atk_chk(GameLib app, int chr)
	{
		return app.btl_chr_hp[chr] > 0 && (app.btl_chr_flg[chr] & 524288) == 0 ? 1 : 0;
	}

	// 9 for a physical skill, 2 for magic.
	int btl_com_dat_get(GameLib app, int skl_no)
	{
		return skill_data_tbl[skl_no][2] == 1 ? 9 : 2;
	}

	void btl_target_reset(GameLib app)
	{
		for (int i = 0; i < app.btl_tag_set_tbl.Length; i++)
		{
			app.btl_tag_set_tbl[i] = -1;
		}
		for (int i = 0; i < 16; i++)
		{
			app.btl_req_wait_time[i] = 0;
		}
		app.tag_set_idx_max = 0;
	}

	// The targets of an action on tag: tag alone (type 0) or all its side can take.
	void skl_target_set(GameLib app, int tag, int type)
	{
		int top = tag < app.btl_ply_max ? 0 : app.btl_ply_max;
		int end = tag < app.btl_ply_max ? app.btl_ply_max : app.btl_chr_max;
		app.tag_set_idx_max = 0;
		for (int i = top; i < end; i++)
		{
			if (i == tag || (type != 0 && (tag < app.btl_ply_max ? zen_tag_chk(app, i) : btl_atk_chk(app, i)) != 0))
			{
				app.btl_tag_set_tbl[app.tag_set_idx_max++] = (short)i;
			}
		}
	}

	// The targets are hit one after the other, 4 frames apart.
	void tag_req_wait_set(GameLib app, int tag)
	{
		for (int i = 0; i < app.tag_set_idx_max; i++)
		{
			app.btl_req_wait_time[app.btl_tag_set_tbl[i]] = i * 4;
		}
	}

	int target_set_chk(GameLib app, int chr)
	{
		return tag_sel_chk(app, chr);
	}

	int skl_atk_num_get(GameLib app, int skl_no, int hp, int sp, int mode, int chr)
	{
		return 1;
	}

	void skl_combo_num_add(GameLib app, int idx)
	{
		app.skl_combo_draw_num = ++app.skl_combo_num;
		if (app.skl_combo_num > app.skl_combo_draw_num_max)
		{
			app.skl_combo_draw_num_max = app.skl_combo_num;
		}
	}

	// Living enemies: all (mode 0), or those whose monster flags have bit mode.
	int living_emy_chk(GameLib app, int mode)
	{
		int n = 0;
		for (int i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_hp[i] > 0 && (mode == 0 || (app.monster_dat_tbl[i - app.btl_ply_max][KEY_DIR_7] & (1 << mode)) != 0))
			{
				n++;
			}
		}
		return n;
	}

	// 1 when a character stands in area (mode 1: one living).
	int area_chr_chk(GameLib app, int area, int mode)
	{
		for (int i = 0; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_area[i] == area && (mode != 1 || app.btl_chr_hp[i] > 0))
			{
				return 1;
			}
		}
		return 0;
	}

	int area_chr_idx_get(GameLib app, int area)
	{
		for (int i = 0; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_area[i] == area && app.btl_chr_hp[i] > 0)
			{
				return i;
			}
		}
		return -1;
	}

	int area_emy_idx_get(GameLib app, int area)
	{
		return area >= 4 && area < 13 ? app.area_emy_idx_tbl[area - 4] : -1;
	}

	// The place of enemy area 0-8 (three to a row) on axis 0 x, 1 y, 2 z.
	float emy_pos_get(GameLib app, int chr, int area, int axis)
	{
		float[] pos = { 2.5f - area % 3 * 2.5f, 0f, 4f + area / 3 * 2.5f };
		return pos[axis];
	}

	int emy_draw_rate_get(GameLib app, int idx)
	{
		return 100;
	}

	// The place of battle character chr's model.
	Vector3 tag_pos_vec_get(GameLib app, int chr)
	{
		GameObject obj = GSYS.cobj_data_obj[btl_chr_obj_no(app, chr)];
		return obj != null ? obj.transform.position : Vector3.zero;
	}

	// The model slot of battle character chr: the member's character number, enemies from 9.
	int btl_chr_obj_no(GameLib app, int chr)
	{
		return chr < app.btl_ply_max ? app.scr_hensu[269 + chr] : 9 + chr - app.btl_ply_max;
	}

	string btl_chr_name(GameLib app, int idx)
	{
		if (idx < app.btl_ply_max)
		{
			return get_chr_name(app, app.scr_hensu[269 + idx]);
		}
		System.Text.StringBuilder name = new System.Text.StringBuilder();
		one_btl_mon_name_get(app, app.btl_emy_no[idx - app.btl_ply_max], name);
		return name.ToString();
	}

	//---------------------------------------------------------------- status and numbers

	// The hit of a status attack lands one time in rnd out of 100.
	void btl_status_set(GameLib app, int tag, int flg, int rnd)
	{
		app.attack_hit_flg = app.btl_chr_hp[tag] > 0 && srnd(app) % 100 < rnd;
	}

	void btl_statu_reset(GameLib app, int idx, int stat_flg)
	{
		app.btl_chr_stat[idx] &= ~stat_flg;
	}

	// A change of num to tag's HP after wait frames (kyoutuu_stat_set's area kinds).
	void para_chg_dat_set(GameLib app, int tag, int num, int wait, int flg, int a, int b, int c, int off_num, int miss_flg)
	{
		dam_draw_req_sub(app, tag, num, wait, flg);
	}

	// Damage stops at 99999 either way.
	long long_damage_counter_stop(GameLib app, long num)
	{
		return Math.Max(-99999L, Math.Min(99999L, num));
	}

	// The skill gauge (scr_hensu 393) up to its top (762).
	void tr_gauge_add(GameLib app, int num, int mode)
	{
		app.scr_hensu[393] = (short)Math.Max(0, Math.Min(app.scr_hensu[762], app.scr_hensu[393] + num));
	}
}
