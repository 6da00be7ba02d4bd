/*
 * Runs the battle turn queue and sets up each queued action. Each living combatant carries a
 * countdown in btl_act_que_time_cnt. que_tbl_move_chk drains it by a speed value,
 * act_que_time_cnt_zero_chk flags the first combatant to reach zero, and que_tbl_reset re-sorts
 * btl_act_que_tbl so slot 0 holds the next actor. btl_attack_dat_set, btl_skill_use_dat_set and
 * btl_item_use_dat_set configure that slot-0 actor's command and move btl_pha to 4.
 * que_tbl_move_draw paints the same queue as icons along a bar, each placed in proportion to its
 * countdown. btl_chr_img_init tears down per-battle images, objects and effects, including the
 * monster image slots handed out by btl_chr_img_set.
 */
using UnityEngine;
using System;

public partial class gameSystem {

    /// <summary>
    /// Releases what a battle set up for character display. The four monster image ids (KEY_DIR_9
    /// onward) are deleted and their mst_img_tbl entries set to -1, so btl_chr_img_set allocates
    /// from scratch afterwards.
    /// </summary>
    private void btl_chr_img_init(GameLib app) {
		
		int ii = 0;
		
		image_delete(app, KEY_DIR_3);
		image_delete(app, KEY_DIR_4);
		image_delete(app, KEY_DIR_18);
		image_delete(app, 7);
		image_delete(app, KEY_DIR_23);
		for (ii = 0; ii < 4; ii++) {
			image_delete(app, KEY_DIR_9 + ii);
		}
		for (ii = 0; ii < 4; ii++) {
			app.mst_img_tbl[ii] = -1;
		}
		
		// Party slots at or above the saved party count in sys_save[KEY_DIR_29] lose their base
		// record. For ii 0..4, the stride-3 per-slot records and texture 100+ii are removed every
		// time.
		for (ii = 0; ii < 6; ii++) {
			if (ii >= app.sys_save[KEY_DIR_29]) {
				deleteGameObjectRec(0 + ii);
			}
			if (ii < 5) {
				deleteGameObjectRec(KEY_DIR_1 + ii);
				deleteGameObjectRec(KEY_DIR_7 + ii * 3);
				deleteGameObjectRec(KEY_DIR_8 + ii * 3);
				deleteGameObjectRec(KEY_DIR_9 + ii * 3);
				// Shadow objects are removed only when shadows are off; with shadows on they stay.
				if (! app.shadow_use_flg) {
					deleteGameObjectRec(KEY_DIR_SHARP + ii);
				}
				deleteTexRec(100 + ii);
			}
		}
		deleteGameObjectRec(8);
		if (! app.shadow_use_flg) {
			deleteGameObjectRec(62);
			deleteGameObjectRec(63);
			deleteGameObjectRec(USER_KEY_BUTTON_MAX);
		}
		// Enemy records 9..12 and textures 108..111 are cleared only when btl_short_cut_num is
		// below KEY_DIR_2. With shadows on, the KEY_DIR_MAX records survive when scr_hensu[317] is
		// 163, 164 or 170.
		if(app.btl_short_cut_num < KEY_DIR_2){
			for (ii = 0; ii < 4; ii++) {
				deleteGameObjectRec(9 + ii);
				if (! app.shadow_use_flg) {
					deleteGameObjectRec(KEY_DIR_MAX + ii);
				} else if (app.scr_hensu[317] != 163 && app.scr_hensu[317] != 164 && 
				app.scr_hensu[317] != 170) {
					deleteGameObjectRec(KEY_DIR_MAX + ii);
				}
				deleteTexRec(108 + ii);
			}
		}
		deleteGameObjectRec(KEY_DIR_25);
		for (ii = 0; ii < KEY_DIR_8; ii++) {
			app.btl_obj_ani_req[ii] = null;
		}
		// Effect objects spawned during battle are destroyed and nulled, which stops a later
		// battle from reaching stale references; btl_skill_use_dat_set fills btl_efe_obj_id. Eight
		// slots are cleared per party-side array and four for enemies.
		for (ii = 0; ii < 8; ii++) {
			if (app.btl_efe_obj_id_tag[ii] != null) {
				UnityEngine.Object.Destroy(app.btl_efe_obj_id_tag[ii]);
				app.btl_efe_obj_id_tag[ii] = null;
			}
		}
		for (ii = 0; ii < 8; ii++) {
			if (app.btl_efe_obj_id[ii] != null) {
				UnityEngine.Object.Destroy(app.btl_efe_obj_id[ii]);
				app.btl_efe_obj_id[ii] = null;
			}
			if (app.btl_efe_obj_id_ijou[ii] != null) {
				UnityEngine.Object.Destroy(app.btl_efe_obj_id_ijou[ii]);
				app.btl_efe_obj_id_ijou[ii] = null;
			}
		}
		for (ii = 0; ii < 4; ii++) {
			if (app.btl_efe_obj_id_emy[ii] != null) {
				UnityEngine.Object.Destroy(app.btl_efe_obj_id_emy[ii]);
				app.btl_efe_obj_id_emy[ii] = null;
			}
		}
		keep_read_tex_name_reset();

		gobj2d_tbl[1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

    /// <summary>
    /// Maps a monster image number to one of four shared image ids, and a negative img_no returns
    /// KEY_DIR_3. With pal_flg 0, a slot already holding img_no is reused. On a miss, the first
    /// free slot (-1) is claimed, the four all_ptn words of pattern 437+slot are zeroed, and
    /// KEY_DIR_9+slot is returned; with all four taken the result is -1. Example: with mst_img_tbl
    /// {12,-1,-1,-1}, img_no 12 gives KEY_DIR_9, while img_no 30 fills slot 1 and gives
    /// KEY_DIR_9+1.
    /// </summary>
    private short btl_chr_img_set(GameLib app, int img_no, int pal_flg, int idx) {
		
		int ii; int num = 0; short img_id = -1;
		
		if (img_no < 0) {
			img_id = KEY_DIR_3;
		} else {
			ii = 0;
			if (pal_flg == 0) {
				while (ii < 4) {
					if (app.mst_img_tbl[ii] == img_no) {
						break;
					}
					ii++;
				}
			} else {
				// Setting ii to 4 makes the lookup miss, so a nonzero pal_flg always takes a fresh
				// slot.
				ii = 4;
			}
			num = 4;
			if (ii < num) {
				img_id = (short)(KEY_DIR_9 + ii + pal_flg * 4);
			} else {
				ii = 0;
				while (ii < 4) {
					if (app.mst_img_tbl[ii] < 0) {
						break;
					}
					ii++;
				}
				if (ii < 4) {
					app.mst_img_tbl[ii] = (short)img_no;
					app.all_ptn[(437 + ii * 1) * 4] = 0;
					app.all_ptn[(437 + ii * 1) * 4 + 1] = 0;
					app.all_ptn[(437 + ii * 1) * 4 + 2] = 0;
					app.all_ptn[(437 + ii * 1) * 4 + 3] = 0;
					img_id = (short)(KEY_DIR_9 + ii);
				}
			}
		}
		return img_id;
	}
    /// <summary>
    /// Prepares a plain attack for the actor in btl_act_que_tbl[0]: command 1, phase 4, and bit 2
    /// set in its btl_chr_flg.
    /// </summary>
    private void btl_attack_dat_set(GameLib app) {
		int s_idx = -1;
		int s_idx2;
		
		s_idx2 = s_idx = -1;
		// scr_hensu[269+slot] maps a battle slot to a party member id; the skill, draw and effect
		// code below use the same lookup.
		int tmp1 = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		if (app.scr_hensu[514 + app.scr_hensu[269 + app.btl_act_que_tbl[0]]] >= 100) {
			s_idx2 = item_dat_tbl[app.scr_hensu[514 + tmp1]][1];
		}
		app.skillIdxSta = 0;
		app.startbtlaniTime = app.btlaniTime = KEY_DIR_1;
		// The attack waits 5 ticks only when auto battle is off, btl_auto_flg_chg_chk_flg is clear
		// and sys_save[KEY_DIR_8] is 1. Otherwise the animation time drops to 3, the wait is 0,
		// and atk_auto_flg is raised.
		if (!app.btl_auto_flg_chg_chk_flg && 
			app.sys_save[KEY_DIR_8] == 1 && !app.btl_auto_flg) {
			app.atk_btl_wait = 5;
		} else {
			app.btlaniTime = 3;
			app.atk_btl_wait = 0;
			app.atk_auto_flg = true;
		}
		app.selBtl = 3;
		app.btl_com_dat = 1;
		app.btl_effect = KEY_DIR_SC_DN;
		app.btl_pha = 4;
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 2;
	}
    /// <summary>
    /// Prepares a skill for the head-of-queue actor. The skill id comes from have_item_list[s_idx],
    /// so that list must already be built, for example by btl_item_list_set. Bit 4 on the actor
    /// marks a queued skill, which que_tbl_move_draw shows with pattern 156.
    /// </summary>
    private void btl_skill_use_dat_set(GameLib app, int s_idx, int tag) {
		app.btl_com_dat = 2;
		app.k_skl_idx = app.have_item_list[s_idx];
		app.skillIdxSta = app.have_item_list[s_idx];
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 4;
		app.btl_chr_skill[app.btl_act_que_tbl[0]] = (short) app.k_skl_idx;
		app.btl_moji_flg |= 2048;
		app.btlaniTime = KEY_DIR_SC_UP;
		app.moji_time = 11;
		app.btl_chr_skill_tag[app.btl_act_que_tbl[0]] = (sbyte) tag;
		app.btl_effect = KEY_DIR_10;
		app.btl_pha = 4;
		int val = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		// Unless column 4 of the skill's row is 10, a waiting particle named efe_wait plus the
		// member id is spawned at the actor and kept in btl_efe_obj_id under that id.
		// btl_chr_img_init destroys slots 0..7 of that array.
		if (skill_data_tbl[app.skillIdxSta][4] - 10 != 0) {
			string str4 = "efe_wait" + val;
			efe_pos_set(app, app.btl_act_que_tbl[0], 1);
			efe_particle_set(0, (app.efe_pos[0] / 100.0f), (app.efe_pos[1] / 100.0f), (app.efe_pos[2] / 100.0f), 0, 
			1.0f, 1.0f, 0, new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0), str4);
			app.btl_efe_obj_id[val] = GameObject.Find(str4);
		} else {
			app.non_pos_reset_flg = true;
		}
	}
    /// <summary>
    /// Appends each held item to have_item_list if its id is below no_max and its item_dat_tbl
    /// column 2 lies in efe_min..efe_max inclusive. The held count is in scr_hensu[1237] and the
    /// ids start at scr_hensu[1238]. The list and have_item_list_max are not reset here. Example:
    /// held ids {3, 120, 7}, no_max 100, column 2 values 5 and 2 for ids 3 and 7, range 1..4: only
    /// 7 is added.
    /// </summary>
    private void btl_item_list_set(GameLib app, int no_max, int efe_min, int efe_max) {
		for (int ii = 0; ii < app.scr_hensu[1237]; ii++) {
			if (app.scr_hensu[1238 + ii] < no_max && 
				item_dat_tbl[app.scr_hensu[1238 + ii]][2] >= efe_min && 
				item_dat_tbl[app.scr_hensu[1238 + ii]][2] <= efe_max) {
				app.have_item_list[(app.have_item_list_max++)] = app.scr_hensu[1238 + ii];
			}
		}
	}
    /// <summary>
    /// Draws the turn-order bar. A living combatant's icon sits at x = W * counter / full_time,
    /// clamped to W, with W = 584 + screen_ofx - 10 - KEY_DIR_SHARP; counter 0 puts it at the left
    /// end. Example: W 500, full_time 1000, counter 250 gives offset 125, plus 5.
    /// </summary>
    private void que_tbl_move_draw(GameLib app) {
		int ii; int num = 0; int n = 0; int siz = 0;
		int x3 = 0; int x4 = 0; int y_ofs2 = 0; int wd = 0;
		int gauge_y = 0;
		int full_time = app.btl_start_mov_wait * 7;
		x3 = -screen_ofx;
		y_ofs2 = 554 + screen_ofy;
		// Below the KEY_ALL_WORK_IDX threshold, the bar moves down by KEY_DIR_6 and the gauge row
		// is skipped.
		if (app.scr_hensu[KEY_DIR_6] < KEY_ALL_WORK_IDX) {
			y_ofs2 += KEY_DIR_6;
		}
		x4 = x3; gauge_y = y_ofs2 + 61;
		Color req_col3;
		wd = 577 + screen_ofx;
		// req_col2 is saved before the half-transparent backing fill and restored after it, so
		// later draws see the earlier value.
		req_col3 = req_col2;
		setColor(0);
		fillRect_half(x3 + 4, y_ofs2 + 6, wd - 8, 94, KEY_DIR_ANA_ALL);
		req_col2 = req_col3;
		if (app.scr_hensu[KEY_DIR_6] >= KEY_ALL_WORK_IDX) {
			draw_ptn_sub(app, 279, x4 + 231 - 60, gauge_y, 100, 100, 0);
			draw_ptn_sub(app, 281, x4 + 232 + 333 - 61, gauge_y, 100, 100, 0);
			draw_ptn_sub(app, 280, x4 + 10, gauge_y, ((wd - KEY_DIR_6) * 100 / KEY_DIR_6), 100, 0);
		}
		draw_ptn_sub(app, 229, x3 + 10, y_ofs2, ((wd - KEY_DIR_6) * 100 / KEY_DIR_6), 100, 0);

		draw_ptn_sub(app, 228, x3, y_ofs2, 100, 100, 0);
		draw_ptn_sub(app, 230, x3 + 58 - 14, y_ofs2, 100, 100, 0);
		draw_ptn_sub(app, 229, x3 + KEY_DIR_ANA_ALL3, y_ofs2, 100, 100, 0);
		draw_ptn_sub(app, 230, x3 + wd - 10, y_ofs2, 100, 100, 0);
		if (app.scr_hensu[KEY_DIR_6] >= KEY_ALL_WORK_IDX) {
			draw_ptn_sub(app, 279, x4, gauge_y, 100, 100, 0);
			draw_ptn_sub(app, 281, x4 + wd - 10, gauge_y, 100, 100, 0);
			draw_ptn_sub(app, KEY_DIR_18, x4 + KEY_DIR_SC_UP, gauge_y + 7, 100, 100, 0);
			// The gauge fill is the percentage scr_hensu[393] / scr_hensu[762]. The text below
			// computes that ratio even when scr_hensu[393] is 0, so scr_hensu[762] needs to be
			// nonzero.
			if (app.scr_hensu[393] != 0) {
				draw_ptn_sub(app, 278, x4 + 231 - KEY_DIR_ALL, gauge_y + 5, (app.scr_hensu[393] * 100 / 
				app.scr_hensu[762]), 100, 0);
			}
		}
		setFont(0, KEY_DIR_4);
		__setColor(app, 0xffffff);
		drawString_sub(app, app.scr_hensu[393] * 100 / app.scr_hensu[762] + "%", 
		x4 + 538 + screen_ofx / 2, gauge_y + 4, 9);
		// This full_time, btl_act_stn_time * KEY_DIR_6, is the scale for all icon positions below
		// and the one act_time_ini lays counters out against.
		full_time = app.btl_act_stn_time * KEY_DIR_6;
		n = app.btl_chr_max - 1;
		// Walks the queue from last to first, so slot 0 is drawn last and sits on top where icons
		// overlap.
		while (n >= 0) {
			if (app.btl_chr_hp[app.btl_act_que_tbl[n]] > 0) {
				int num2 = 0;
				num2 = ((584 + screen_ofx - 10 - KEY_DIR_SHARP) * app.btl_act_que_time_cnt[app.btl_act_que_tbl[n]]) / full_time;
				if (num2 > 584 + screen_ofx - 10 - KEY_DIR_SHARP) {
					num2 = 584 + screen_ofx - 10 - KEY_DIR_SHARP;
				}
				// Party members use icon 148 plus member id on the upper row. Enemies sit
				// KEY_DIR_16 lower, with an element frame (152 + zoku - 1, or 154 when zoku is 0)
				// under a mon_icon_tbl icon.
				if (app.btl_act_que_tbl[n] < app.btl_ply_max) {
					draw_ptn(app, 148 + app.scr_hensu[269 + app.btl_act_que_tbl[n]], x3 + num2 + 5, 
					y_ofs2 + 4);
					// Marker 156 flags a queued skill (bit 4), except on slot 0.
					if ((app.btl_chr_flg[app.btl_act_que_tbl[n]] & 4) != 0 && n != 0) {
						draw_ptn(app, 156, x3 + num2 + 4, y_ofs2 + 3);
					}
				} else {
					siz = 100;
					if (app.btl_mst_zoku[app.btl_act_que_tbl[n] - app.btl_ply_max] != 0) {
						draw_ptn(app, 152 + app.btl_mst_zoku[app.btl_act_que_tbl[n] - app.btl_ply_max] - 
							1, x3 + num2 + 5, y_ofs2 + 4 + KEY_DIR_16);
					} else {
						draw_ptn(app, 154, x3 + num2 + 5, y_ofs2 + 4 + KEY_DIR_16);
					}
					// Enemy numbers 230..235 with nonzero btl_chr_agl use the next mon_icon_tbl
					// entry; monster_dat_tbl flag 8 substitutes fixed icon 168.
					if (app.btl_emy_no[app.btl_act_que_tbl[n] - app.btl_ply_max] >= 230 && 
						app.btl_emy_no[app.btl_act_que_tbl[n] - app.btl_ply_max] < 236 && app.btl_chr_agl[
						app.btl_act_que_tbl[n]] != 0) {
						draw_ptn_sub(app, mon_icon_tbl[app.btl_chr_img_no[
						app.btl_act_que_tbl[n]]] + 1, x3 + num2 + 5 + 6, y_ofs2 + 5 + 
						KEY_DIR_16 + 2, siz, siz, 0);
					} else if ((app.monster_dat_tbl[app.btl_act_que_tbl[n] - app.btl_ply_max][
						KEY_DIR_7] & 8) != 0) {
						draw_ptn_sub(app, 168, x3 + num2 + 5 + 10, y_ofs2 + 4 + KEY_DIR_16 + 
						2, siz, siz, 0);
					} else {
						draw_ptn_sub(app, mon_icon_tbl[app.btl_chr_img_no[
						app.btl_act_que_tbl[n]]], x3 + num2 + 5 + 6, y_ofs2 + 5 + KEY_DIR_16 + 
						2, siz, siz, 0);
					}
					if ((app.btl_chr_flg[app.btl_act_que_tbl[n]] & 4) != 0 && n != 0) {
						draw_ptn(app, 156, x3 + num2 + 4, y_ofs2 + 3 + KEY_DIR_16);
					}
				}
			}
			n--;
		}
		// During command choice (phase 2), an enemy picked in com_set_selUse is redrawn with
		// blinking marker 157, as long as the actor has no skill queued. The marker shows while
		// sysTim % KEY_DIR_SC_UP is below 6. com_set_selUse indexes enemy arrays directly and adds
		// btl_ply_max for combatant arrays.
		if (app.btl_pha == 2 && app.com_set_selUse != -1 && (app.btl_chr_flg[
			app.btl_act_que_tbl[0]] & 4) == 0) {
			n = ((584 + screen_ofx - 10 - KEY_DIR_SHARP) * 
				app.btl_act_que_time_cnt[app.com_set_selUse + app.btl_ply_max]) / full_time;
			if (n > 584 + screen_ofx - 10 - KEY_DIR_SHARP) {
				n = 584 + screen_ofx - 10 - KEY_DIR_SHARP;
			}
			siz = 100;
			if (app.btl_mst_zoku[app.com_set_selUse] != 0) {
				draw_ptn(app, 152 + app.btl_mst_zoku[app.com_set_selUse] - 1, x3 + n + 5, 
				y_ofs2 + 4 + KEY_DIR_16);
			} else {
				draw_ptn(app, 154, x3 + n + 5, y_ofs2 + 4 + KEY_DIR_16);
			}
			if (app.btl_emy_no[app.com_set_selUse] >= 230 && app.btl_emy_no[app.com_set_selUse]
				 < 236 && app.btl_chr_agl[app.com_set_selUse + app.btl_ply_max] != 0) {
				draw_ptn_sub(app, mon_icon_tbl[app.btl_chr_img_no[app.com_set_selUse + 
					app.btl_ply_max]] + 1, x3 + n + 5 + 6, y_ofs2 + 5 + KEY_DIR_16 + 2, siz, siz, 0);
			} else {
				draw_ptn_sub(app, mon_icon_tbl[app.btl_chr_img_no[app.com_set_selUse + 
					app.btl_ply_max]], x3 + n + 5 + 6, y_ofs2 + 5 + KEY_DIR_16 + 2, siz, siz, 0);
			}
			if (app.sysTim % KEY_DIR_SC_UP < 6) {
				draw_ptn(app, 157, x3 + n + 4, y_ofs2 + 3 + KEY_DIR_16);
			}
		} else if (app.btl_pha == 7 || app.btl_pha == 6 || app.btl_pha == 4) {
			if (app.Attack_Target != -1) {
				n = app.btl_chr_max - app.btl_chr_death - 1;
				while (n >= 0) {
					ii = 0;
					while (ii < 4000) {
						if (app.btl_act_que_tbl[n] == app.btl_tag_set_tbl[ii]) {
							break;
						}
						ii++;
					}
					if (ii < 4000) {
						num = ((584 + screen_ofx - 10 - KEY_DIR_SHARP) * 
							app.btl_act_que_time_cnt[app.btl_act_que_tbl[n]]) / full_time;
						if (num > 584 + screen_ofx - 10 - KEY_DIR_SHARP) {
							num = 584 + screen_ofx - 10 - KEY_DIR_SHARP;
						}
						if (app.btl_act_que_tbl[n] < app.btl_ply_max) {
							draw_ptn(app, 148 + app.scr_hensu[269 + app.btl_act_que_tbl[n]], x3 + num 
							+ 5, y_ofs2 + 4);
							if ((app.sysTim % KEY_DIR_SC_UP) < 6) {
								draw_ptn(app, 157, x3 + num + 4, y_ofs2 + 3);
							}
						} else {
							siz = 100;
							if (app.btl_mst_zoku[app.btl_act_que_tbl[n] - app.btl_ply_max] != 0) {
								draw_ptn(app, 152 + app.btl_mst_zoku[app.btl_act_que_tbl[n] - 
									app.btl_ply_max] - 1, x3 + num + 5, y_ofs2 + 4 + KEY_DIR_16);
							} else {
								draw_ptn(app, 154, x3 + num + 5, y_ofs2 + 4 + KEY_DIR_16);
							}
							if (app.btl_emy_no[app.btl_act_que_tbl[n] - app.btl_ply_max] >= 230 && 
								app.btl_emy_no[app.btl_act_que_tbl[n] - app.btl_ply_max] < 236 && 
								app.btl_chr_agl[app.btl_act_que_tbl[n]] != 0) {
								draw_ptn_sub(app, mon_icon_tbl[
								app.btl_chr_img_no[app.btl_act_que_tbl[n]]] + 1, x3 + num + 5 + 
								6, y_ofs2 + 5 + KEY_DIR_16 + 2, siz, siz, 0);
							} else if ((app.monster_dat_tbl[app.btl_act_que_tbl[n] - 
								app.btl_ply_max][KEY_DIR_7] & 8) != 0) {
								draw_ptn_sub(app, 168, x3 + num + 5 + 10, y_ofs2 + 4 + 
								KEY_DIR_16 + 2, siz, siz, 0);
							} else {
								draw_ptn_sub(app, mon_icon_tbl[app.btl_chr_img_no[
								app.btl_act_que_tbl[n]]], x3 + num + 5 + 6, y_ofs2 + 5 + 
								KEY_DIR_16 + 2, siz, siz, 0);
							}
							if ((app.sysTim % KEY_DIR_SC_UP) < 6) {
								draw_ptn(app, 157, x3 + num + 4, y_ofs2 + 3 + KEY_DIR_16);
							}
						}
					}
					n--;
				}
			}
		}
	}
    /// <summary>
    /// Advances countdowns until someone may act, and does nothing while act_chr_flg or
    /// kakure_end_flg is set. Outside auto battle, each call takes one tick. In auto battle it
    /// repeats until a counter reaches zero, and after 201 passes it forces act_chr_flg.
    /// </summary>
    private void que_tbl_move_chk(GameLib app) {
		int ii; int n = 0; int n2 = 0;
		bool flg = false;
		if (! app.act_chr_flg && ! app.kakure_end_flg) {
			n2 = 0;
			while (true) {
				flg = act_que_time_cnt_zero_chk(app);
				if (! flg) {
					for (ii = 0; ii < app.btl_chr_max; ii++) {
						// Combatants flagged 0x1000000 keep their counter still.
						if (app.btl_chr_hp[ii] > 0 && (app.btl_chr_flg[ii] & 0x1000000) == 0) {
							// Speed is the sum of base agility, bonus agility, a percent boost of
							// base agility, and hinshi_param_get. Example: agl 50, agl2 0, boosts
							// 20 and 0, hinshi 0 gives 60. Flag 0x20000000 then makes it 60 + 36 =
							// 96, and flag 0x8000000 instead makes it 120.
							n = (app.btl_chr_agl[ii] + app.btl_chr_agl2[ii] + app.btl_chr_agl[ii] * (
								app.btl_chr_add_agl[ii] + app.btl_chr_add_agl2[ii]) / 100 + 
								hinshi_param_get(app, ii, app.btl_chr_agl[ii]));
							if ((app.btl_chr_flg[ii] & 0x20000000) != 0) {
								n += n * 6 / 10;
							} else if ((app.btl_chr_flg[ii] & 0x8000000) != 0) {
								n += n;
							}
							// With leader_kouka 8, enemies (index at or above btl_ply_max) gain
							// KEY_DIR_1 percent. The sign bit of btl_chr_flg2 doubles speed after
							// every other boost.
							if (app.leader_kouka == 8 && ii >= app.btl_ply_max) {
								n += n * KEY_DIR_1 / 100;
							}
							if ((app.btl_chr_flg2[ii] & int.MinValue) != 0) {
								n += n;
							}
							// Counters clamp at 0, so several can reach zero in one tick; the zero
							// check then picks the lowest index among them.
							app.btl_act_que_time_cnt[ii] -= n;
							if (app.btl_act_que_time_cnt[ii] <= 0) {
								app.btl_act_que_time_cnt[ii] = 0;
							}
						}
					}
					act_que_time_cnt_zero_chk(app);
				}
				que_tbl_reset(app);
				// que_tbl_reset has already run, so the bar reflects the new counters whether the
				// loop stops or continues.
				if (app.act_chr_flg || flg || ! app.btl_auto_flg) {
					break;
				}
				n2++;
				if (n2 > 200) {
					app.act_chr_flg = true;
					break;
				}
			}
		}
	}
    /// <summary>
    /// Finds the lowest-index living combatant with a counter of 0 or less, snaps it to 0, re-sorts
    /// the queue, raises act_chr_flg and returns true. If none qualifies, it returns false with
    /// nothing changed.
    /// </summary>
    private bool act_que_time_cnt_zero_chk(GameLib app) {
		int ii;
		bool flg = false;

		for (ii = 0; ii < app.btl_chr_max; ii++) {
			if (app.btl_chr_hp[ii] > 0 && app.btl_act_que_time_cnt[ii] <= 0) {
				app.btl_act_que_time_cnt[ii] = 0;
				que_tbl_reset(app);
				app.act_chr_flg = true;
				flg = true;
				break;
			}
		}
		return flg;
	}
    /// <summary>
    /// Rebuilds btl_act_que_tbl as the living combatants in ascending counter order by insertion
    /// sort. Equal counters keep index order, because the shift stops at an equal entry. Example:
    /// counters 30, 10, 30 for combatants 0, 1, 2 build [0], then [1,0], then [1,0,2]. Slots past
    /// the living count keep old contents, and with nobody alive slot 0 is -1.
    /// </summary>
    private void que_tbl_reset(GameLib app) {
		// While a tutorial battle sits in a scripted wait, the order is frozen.
		if (app.scr_btl_wait_idx != -1 && app.btl_tut_flg != 0) {
			return;
		}
		int ii; int i2; int num = 1;

		app.btl_act_que_tbl[0] = -1;
		for (ii = 0; ii < app.btl_chr_max; ii++) {
			if (app.btl_chr_hp[ii] > 0) {
				if (app.btl_act_que_tbl[0] == -1) {
					app.btl_act_que_tbl[0] = (short) ii;
				} else {
					i2 = num - 1;
					while (i2 >= 0) {
						if (app.btl_act_que_time_cnt[app.btl_act_que_tbl[i2]] == 
							app.btl_act_que_time_cnt[ii]) {
							break;
						}
						if (app.btl_act_que_time_cnt[app.btl_act_que_tbl[i2]] > 
							app.btl_act_que_time_cnt[ii]) {
							app.btl_act_que_tbl[i2 + 1] = app.btl_act_que_tbl[i2];
						} else {
							break;
						}
						i2--;
					}
					app.btl_act_que_tbl[i2 + 1] = (short) ii;
					num++;
				}
			}
		}
	}
    /// <summary>
    /// Spreads starting counters so icons don't stack, using W from que_tbl_move_draw and spacing
    /// KEY_DIR_SC_DN. Scaling multiplies a counter by (W - KEY_DIR_SC_DN * n) * 100 / W percent,
    /// with n counting down in queue order, so earlier entries move nearer zero. A counter equal to
    /// full_time lands about KEY_DIR_SC_DN * n pixels short of the end. Mode 0 scales party members
    /// and mode 1 enemies. Mode 2 sets party members at about 0, 1, 2... spacings and scales
    /// enemies, and mode 3 reverses that. Other modes change nothing.
    /// </summary>
    private void act_time_ini(GameLib app, int mode) {
		int ii; int n = 0;
		
		n = app.btl_ply_max;
		if (app.btl_ply_max < app.btl_emy_max) {
			n = app.btl_emy_max;
		}
		n--;
		if (mode == 0) {
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] < app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_que_time_cnt[
						app.btl_act_que_tbl[ii]] * (((584 + screen_ofx - 10 - KEY_DIR_SHARP - 
						KEY_DIR_SC_DN * n) * 100) / (584 + screen_ofx - 10 - KEY_DIR_SHARP)) / 100;
					n--;
				}
			}
			return;
		} else if (mode == 1) {
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] >= app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_que_time_cnt[
						app.btl_act_que_tbl[ii]] * (((584 + screen_ofx - 10 - KEY_DIR_SHARP - 
						KEY_DIR_SC_DN * n) * 100) / (584 + screen_ofx - 10 - KEY_DIR_SHARP)) / 100;
					n--;
				}
			}
			return;
		} else if (mode == 2) {
			n = 0;
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] < app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_stn_time * 
						KEY_DIR_6 * (KEY_DIR_SC_DN * n) / (584 + screen_ofx - 10 - KEY_DIR_SHARP);
					n++;
				}
			}
			n = app.btl_emy_max - 1;
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] >= app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_que_time_cnt[
						app.btl_act_que_tbl[ii]] * (((584 + screen_ofx - 10 - KEY_DIR_SHARP - 
						KEY_DIR_SC_DN * n) * 100) / (584 + screen_ofx - 10 - KEY_DIR_SHARP)) / 100;
					n--;
				}
			}
			return;
		} else if (mode == 3) {
			n = 0;
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] >= app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_stn_time * 
						KEY_DIR_6 * (KEY_DIR_SC_DN * n) / (584 + screen_ofx - 10 - KEY_DIR_SHARP);
					n++;
				}
			}
			n = app.btl_ply_max - 1;
			for (ii = 0; ii < app.btl_chr_max; ii++) {
				if (app.btl_act_que_tbl[ii] < app.btl_ply_max) {
					app.btl_act_que_time_cnt[app.btl_act_que_tbl[ii]] = app.btl_act_que_time_cnt[
						app.btl_act_que_tbl[ii]] * (((584 + screen_ofx - 10 - KEY_DIR_SHARP - 
						KEY_DIR_SC_DN * n) * 100) / (584 + screen_ofx - 10 - KEY_DIR_SHARP)) / 100;
					n--;
				}
			}
		}
	}
    /// <summary>
    /// Applies an item used by the head-of-queue actor: command 3, effect 14, phase 4, and one unit
    /// taken from the stock in scr_flg[660 + item]. btl_item_use_cnt is capped at 4.
    /// </summary>
    private void btl_item_use_dat_set(GameLib app, int i_idx, int mode, int tag) {
		app.btl_com_dat = 3;
		app.btl_effect = 14;
		app.btl_pha = 4;
		app.btl_item_use_cnt++;
		if (app.btl_item_use_cnt > 4) {
			app.btl_item_use_cnt = 4;
		}
		app.scr_flg[660 + app.have_item_list[i_idx]]--;
		// When the stock reaches zero for an item id below 100, have_item_list_reset rebuilds the
		// list.
		if (app.scr_flg[660 + app.have_item_list[i_idx]] == 0 && app.have_item_list[i_idx] < 100) {
			have_item_list_reset(app);
		}
		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 0x10000000;
		app.moji_time = KEY_DIR_6;
		// Mode 0 restores the actor's full alpha and stored colour, then takes the skill from
		// column 4 of item_effect_no_tbl. Other modes leave skillIdxSta as it was.
		if (mode == 0) {
			app.btl_chr_alpha[app.btl_act_que_tbl[0]] = 100;
			g3d_col_set_chr(app, app.btl_act_que_tbl[0], app.btl_chr_col[
				app.btl_act_que_tbl[0], 0], app.btl_chr_col[app.btl_act_que_tbl[0], 1], 
			app.btl_chr_col[app.btl_act_que_tbl[0], 2], 1.0f, 0);
			app.skillIdxSta = item_effect_no_tbl[app.have_item_list[i_idx]][4];
		} else {
			// The recovery amount follows the effect bits. Bits 1 and 2 together index the HP/MP
			// table at the column-2 value minus 14. Bit 1 alone uses the HP table at minus 1, bit
			// 2 alone the MP table at minus 9, and bit 0x20000000 the skill gauge table at minus
			// 66; with none of these it stays -1.
			app.btl_damage_point = -1;
			if ((item_effect_no_tbl[app.have_item_list[i_idx]][2] & 1) != 0) {
				if ((item_effect_no_tbl[app.have_item_list[i_idx]][2] & 2) != 0) {
					app.btl_damage_point = item_heal_hmp_add_tbl[1][item_dat_tbl[
						app.have_item_list[i_idx]][2] - 14];
				} else {
					app.btl_damage_point = item_heal_hp_add_tbl[item_dat_tbl[
						app.have_item_list[i_idx]][2] - 1];
				}
			} else if ((item_effect_no_tbl[app.have_item_list[i_idx]][2] & 2) != 0) {
				app.btl_damage_point = item_heal_mp_add_tbl[item_dat_tbl[
					app.have_item_list[i_idx]][2] - 9];
			} else if ((item_effect_no_tbl[app.have_item_list[i_idx]][2] & 0x20000000) != 0) {
				app.btl_damage_point = item_skill_gage_add_tbl[item_dat_tbl[
					app.have_item_list[i_idx]][2] - 66];
			}
		}
		// Targets are rebuilt from the item's column 1, and Attack_Target is then taken from the
		// first entry of btl_tag_set_tbl.
		btl_target_reset(app);
		skl_target_set(app, tag, item_effect_no_tbl[app.have_item_list[i_idx]][1]);
		tag_req_wait_set(app, tag);
		app.Attack_Target = (sbyte) app.btl_tag_set_tbl[0];
		int ii; int n;
		if (!app.btl_auto_flg && app.sys_save[KEY_DIR_8] == 1) {
			app.btl_acm_mov_wait = KEY_DIR_18;
		}
		// When column 2 of the current skill is 1 or 2, the item hits Attack_Target
		// skl_atk_num_get times. Each hit may request an effect, then queues damage -1 with delay
		// KEY_DIR_21 + 5 per hit, replacing any recovery amount chosen above. dam_draw_position
		// cycles 0..6.
		if (skill_data_tbl[app.skillIdxSta][2] == 2 || skill_data_tbl[app.skillIdxSta][2] == 1) {
				n = skl_atk_num_get(app, app.skillIdxSta, app.btl_chr_hp_write[
					app.btl_act_que_tbl[0]], app.btl_chr_sp_write[app.btl_act_que_tbl[0]], 
				0, app.btl_act_que_tbl[0]);
			efe_pos_set(app, app.Attack_Target, 0);
			for (ii = 0; ii < n; ii++) {
				if (!app.btl_auto_flg && app.sys_save[KEY_DIR_8] == 1) {
					app.battle_efe_idx = (short) effect_request(item_effect_no_tbl[
						app.have_item_list[i_idx]][0], app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], 
					app.btl_tag_set_tbl[ii] + 1, KEY_DIR_20 + ii * 5, btl_efe_size_get(app, 
						app.btl_tag_set_tbl[ii]), tag_pos_vec_get(app, app.btl_act_que_tbl[0]), 
					tag_pos_vec_get(app, app.Attack_Target));
				}
				app.btl_damage_point = 1;
				app.btl_damage_point = dam_draw_req_sub(app, app.Attack_Target, 
					app.btl_damage_point * -1, KEY_DIR_21 + ii * 5, KEY_DIR_12);
				if (!app.btl_auto_flg && app.sys_save[KEY_DIR_8] == 1) {
					app.skl_effect_on = true;
					app.ambient_light_chg_tim = 10;
				}
				app.dam_draw_position++;
				if (app.dam_draw_position >= 7) {
					app.dam_draw_position = 0;
				}
			}

		} else if (app.sys_save[KEY_DIR_8] == 1 && !app.btl_auto_flg) {
			// Otherwise, on the non-auto path with sys_save[KEY_DIR_8] at 1, each valid target
			// gets one effect delayed by its btl_req_wait_time. A -1 result leaves battle_efe_idx
			// unchanged.
			for (ii = 0; ii < app.tag_set_idx_max; ii++) {
				if (app.btl_tag_set_tbl[ii] != -1) {
					app.efe_pos[1] = app.efe_pos[0] = app.efe_pos[2] = 0;
					efe_pos_set(app, app.btl_tag_set_tbl[ii], 0);
					n = effect_request(item_effect_no_tbl[app.have_item_list[i_idx]][0], 
						app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], app.btl_tag_set_tbl[ii] + 
						1, KEY_DIR_20 + app.btl_req_wait_time[app.btl_tag_set_tbl[ii]], 
						btl_efe_size_get(app, app.btl_tag_set_tbl[ii]), tag_pos_vec_get(app, 
						app.btl_act_que_tbl[0]), tag_pos_vec_get(app, app.btl_tag_set_tbl[ii]));
					if (n != -1) {
						app.battle_efe_idx = (short) n;
					}
					app.skl_effect_on = true;
					app.ambient_light_chg_tim = 10;
				}
			}
			app.not_flip_cnt = 3;
		}
		// The log uses the Japanese or English item name table, chosen by the japan flag.
		if (japan) {
			btl_msg_log_set(app, item_nam_tbl[app.have_item_list[i_idx]], "", -1);
		} else {
			btl_msg_log_set(app, e_item_nam_tbl[app.have_item_list[i_idx]], "", -1);
		}
	}
    /// <summary>
    /// Returns casting effect id 122 plus member id for party slots, and -1 for enemy slots.
    /// </summary>
    private int get_eishou_efe(GameLib app, int chr_idx) {
		int val = -1;
		if (chr_idx < app.btl_ply_max) {
			val = 122 + app.scr_hensu[269 + chr_idx];
		}

		return val;
	}
}
