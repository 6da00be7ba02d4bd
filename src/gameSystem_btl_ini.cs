/*
 * Runs a battle's set-up phases, the choice menu shown when a battle ends in defeat, and the
 * progress bookkeeping that runs between battles. pha_btl_ini, pha_btl_retry_ini, pha_btl_ini_map
 * and pha_btl_ini_map2 each finish by writing another value into app.gamPha, so they run as
 * successive steps driven by that field. pha_btl_ini snapshots scr_flg and scr_hensu through
 * btl_retry_data_init. btl_retry restores that snapshot when the retry option is picked in
 * q_select, and sets btl_retry_flg so the later steps skip btl_chr_img_init, btl_voi_all_release
 * and btl_map_png_set. The experience, skill and magic helpers update counters in scr_hensu and
 * queue newly learned skill numbers into btl_get_skill, one row per party slot.
 */
using System;
using UnityEngine;

public partial class gameSystem  {

	/// <summary>
	/// Called each frame while the three-option menu is up. While efe_draw_flg is 0 it reads input
	/// and draws the options. Once bit 128 of efe_draw_flg is set, it acts on selAsk: 0 revives, 1
	/// retries and any other value leaves to phase 5. Option 0 needs kakin_hensu[0] plus the
	/// pending btl_shouhi_agp_num to reach 50, with llboss_death_flg false.
	/// </summary>
	private void q_select(GameLib app) {
		int a = 0;
		int b;
		int c;
		int d = 0;
		int e;
		if(app.efe_draw_flg == 0) {
		// A newly pressed key from the 114688 mask, with no 1225 bits held, selects that key's
		// row. Pressing the row already selected confirms it (d = 1). A new row only moves the
		// cursor and plays a sound outside touch mode (d = 2), but confirms at once in touch mode.
		if((app.joyCnt & 1225L) == 0 && (app.joyTrg & 114688L) != 0) {
			b = app.selAsk;
			app.selAsk = get_sc_key_idx(app.joyTrg & 114688L);
			if(b == app.selAsk) {
				d = 1;
			} else if(touch_mode == 0) {
				snd_req_sub(app, 22, 1);
				d = 2;
			} else {
				d = 1;
			}
		}
		// d == 2 skips both confirming and cursor movement for this frame, so a press that only
		// moved the cursor is not also taken as a confirmation.
		if(d != 2) {
			if((app.joyTrg & _KEY_DIR_SELECT) != 0 || d != 0) {
			e = 0;
			// Rows 1 and 2 are accepted as they are; row 0 is accepted only under the same points
			// test that greys it out when drawn, so a greyed row cannot be confirmed.
			if(app.selAsk != 0) {
				e = 1;
			}
			if(e == 0) {
			if(sint_get(app, app.kakin_hensu, 0)+app.btl_shouhi_agp_num >= 50 && app.llboss_death_flg == false) {
				e = 1;
			}
			}
			if(e == 1) {
				snd_req_sub(app, 23, 1);
				// q_active2 becomes 1 to 3 here, and the drawing block below runs only while
				// q_active2 is 0.
				app.q_active2 = (short)(1+app.selAsk);
				app.q_selAsk = 1;
				// Clears bits 10, 14 and 15 of joyTrg so the confirming press is consumed.
				app.joyTrg &= ~(0L | (1L << 10) | (1L << 14) | (1L << 15));
				app.not_flip_cnt = 2;
			}
			} else if((app.joyCnt & 1L) != 0) {
			snd_req_sub(app, 22, 1);
			// Moving back from row 0 wraps to row 2; moving forward from row 2 wraps to row 0.
			app.selAsk--;
			if(app.selAsk < 0) {
				app.selAsk = 2;
			}
			} else if((app.joyCnt & 8L) != 0) {
			snd_req_sub(app, 22, 1);
			app.selAsk++;
			if(app.selAsk > 2) {
				app.selAsk = 0;
			}
			}
		}
		} else if((app.efe_draw_flg & 128) != 0) {
			if(app.selAsk == 1) {
			btl_end_fbx_mov_reset(app);
			// The pending spend is applied to kakin_hensu[0], saved and zeroed before the retry.
			// After one revive it holds -50, so sint_add is passed -50.
			if(app.btl_shouhi_agp_num != 0) {
				sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
				data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
				kakin_point_update(app);
				app.btl_shouhi_agp_num = 0;
			}
			btl_retry(app);
			} else if(app.selAsk == 0) {
			// The points test is repeated because the decision can arrive after the menu state
			// changed. A revive returns to phase 34 with btl_pha 5 and sets bit 128 in
			// btl_chr_flg3 for each party member.
			if(sint_get(app, app.kakin_hensu, 0)+app.btl_shouhi_agp_num >= 50 && app.llboss_death_flg == false) {
				app.gamPha = 34;
				app.btl_pha = 5;
				btl_end_fbx_mov_reset(app);
				for(a = 0; a < app.btl_ply_max; a++) {
					app.btl_chr_flg3[a] |= 128;
				}
				tr_gauge_add(app, app.scr_hensu[762], 0);
				app.zenmetu_flg = false;
				app.battle_flg = true;
				app.battle_end_flg = false;
				app.scr_flg[38] = 0;
				if(japan) {
				btl_msg_log_set(app, "全回復で復活！！", string.Empty, 30);
				} else {
				btl_msg_log_set(app, "Completely restored and revived!", string.Empty, 30);
				}
				app.btl_auto_flg = app.btl_auto_flg_keep = false;
				// The 50 points are held in btl_shouhi_agp_num and written to kakin_hensu only on
				// retry or leave. For example, with 70 stored and 0 pending, one revive leaves -50
				// pending, so 70 - 50 = 20 is below 50 and row 0 is greyed next time.
				app.btl_shouhi_agp_num += -50;
				bgm_stop(app);
				bgm_req(app, app.keep_bgm_no);
				analytics_send_idx_label_num(app, 46, 1, app.scr_hensu[317]);//----ANA_DUNGEON_HUKKATUWATER----
				analytics_send_idx(app, 41, 1);
			}
			} else {
			app.gamPha = 5;
			app.fade_cnt = 5;
			// map_op_del_flg is set when pha_btl_ini frees the map images, so leaving the battle
			// reloads them here once.
			if(app.map_op_del_flg == true) {
				image_ptn_set_name_png(app, "set1", 39, null, -1, 25, 120);
				image_ptn_set_name_png(app, "set", 44, sys01_ptn, 308, 5, 120);
				menu_bup_img_reset(app);
				app_image_load();
				app.map_op_del_flg = false;
			}
			if(app.btl_shouhi_agp_num != 0) {
				sint_add(app, app.kakin_hensu, 0, app.btl_shouhi_agp_num);
				data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
				kakin_point_update(app);
				app.btl_shouhi_agp_num = 0;
			}
			}
			// Retry and leave clear combo, reward and item counters and destroy enemy effect
			// objects; a revive keeps them because the battle goes on. Slot a maps to
			// btl_efe_obj_id_emy[a - btl_ply_max], so only slots from btl_ply_max upward are
			// touched.
			if(app.selAsk != 0) {
			app.skl_combo_draw_num_sub = app.skl_combo_draw_num = app.skl_combo_num = 0;
			app.btl_get_exp_bonus = app.btl_get_gold_bonus = app.btl_get_skill_point_bonus = 0;
			app.btl_get_exp = 0;
			app.btl_get_gold = 0;
			app.get_item_cnt = 0;
			for(a = 0; a < app.btl_chr_max; a++) {
				if(a >= app.btl_ply_max) {
					if(app.btl_efe_obj_id_emy[a-app.btl_ply_max] != null) {
						GameObject.Destroy(app.btl_efe_obj_id_emy[a-app.btl_ply_max]);
						app.btl_efe_obj_id_emy[a-app.btl_ply_max] = null;
						GSYS.res_unload_req_flg = 1;
					}
				}
			}
			efe_all_reset(0, 0);
			}
			app.efe_draw_flg = 0;
		}
		if(app.q_active2 == 0) {
		setFont(0, 26);
		// Rows are laid out 82 pixels apart, with text at y = 252, 334 and 416.
		for(a = 0; a < 3; a++) {
			b = 0;
			e = 8;
			c = 1;
			__setColor(app, 0xffffff);
			if(a == app.selAsk) {
				b = 4;
				e |= 0x4000;
				__setColor(app, 0xffff00);
				setHutiColor(app, 0);
				c |= 4;
			}
			if(a == 0) {
			// An unavailable revive row is drawn grey and drops bit 4 from c even when it is
			// selected.
			if(sint_get(app, app.kakin_hensu, 0)+app.btl_shouhi_agp_num < 50 || app.llboss_death_flg == true) {
				if(a == app.selAsk) {
					c &= ~4;
				}
				__setColor(app, 0x808080);
			}
			}
			app.sys_key_req_hosei_flg = 0;
			window_draw(app, 80, 250+a*82-7, 800, 45, e, b, 100);
			// Each row's touch area is registered as key 14 + a and is slightly taller than its
			// window.
			sys_key_req(14+a, 80, 250+a*82-9, 800, 49, 1, 2);
			app.sys_key_req_hosei_flg = 1;
			if(japan) {
			drawString_sub(app, retry_str[a], 480, 252+a*82, c);
			} else {
			drawString_sub(app, e_retry_str[a], 480, 252+a*82, c);
			}
		}
		setFont(0, 24);
		}
	}
	/// <summary>
	/// Takes the snapshot that btl_retry restores: 2000 flags, 4000 variables and the forced battle
	/// field. btl_retry_flg is reset to 0 so that a fresh battle loads its images and voices.
	/// </summary>
	private void btl_retry_data_init(GameLib app) {
		int a;
		for(a = 0; a < 2000; a++) {
			app.mem_flg_btl[a] = app.scr_flg[a];
		}
		for(a = 0; a < 4000; a++) {
			app.mem_hensu_btl[a] = app.scr_hensu[a];
		}
		app.mem_scr_btl_field = app.scr_btl_field;
		app.btl_retry_flg = 0;
	}
	/// <summary>
	/// Restores the snapshot and returns to phase 49, the same value pha_btl_ini sets.
	/// btl_retry_flg = 1 makes pha_btl_retry_ini and pha_btl_ini_map keep the already loaded
	/// images, voices and map. Records 9–12 and textures 108–111 are removed, and records 56–59
	/// depend on the shadow setting and the map number.
	/// </summary>
	private void btl_retry(GameLib app) {
		int a;
		for(a = 0; a < 2000; a++) {
			app.scr_flg[a] = app.mem_flg_btl[a];
		}
		for(a = 0; a < 4000; a++) {
			app.scr_hensu[a] = app.mem_hensu_btl[a];
		}
		app.gamPha = 49;
		app.scr_btl_field = app.mem_scr_btl_field;
		bgm_stop(app);
		app.btl_retry_flg = 1;
		for(a = 0; a < 4; a++) {
			deleteGameObjectRec(9+a);
			if(app.shadow_use_flg == false) {
				deleteGameObjectRec(56+a);
			} else {
			if(app.scr_hensu[317] != 163 && app.scr_hensu[317] != 164 && app.scr_hensu[317] != 170) {	//++雪原洞窟は地面がないため影を有効に
				deleteGameObjectRec(56+a);
			}
			}
			deleteTexRec(108+a);
		}
		gobj2d_tbl[1].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	/// <summary>
	/// Linear scan of all 4000 entries; returns 1 on the first match, else 0.
	/// </summary>
	private int tag_sel_chk(GameLib app, int tag) {
		int a;
		int ret = 0;
		for(a = 0; a < 4000; a++) {
			if(app.btl_tag_set_tbl[a] == tag) {
				ret = 1;
				break;
			}
		}
		return ret;
	}
	/// <summary>
	/// With time == -1, returns 1 if any party member has a positive lvup_ani or lvup_cnt in any of
	/// the four rows. Otherwise it returns 1 only if some member's row-0 lvup_ani equals time.
	/// </summary>
	private int party_lvup_ani_end_chk(GameLib app, int time) {
		int a;
		int ret = 0;
		for(a = 0; a < app.btl_ply_max; a++) {
			if(time == -1) {
			if(app.lvup_ani[0][a] > 0 || app.lvup_cnt[0][a] > 0
			 || app.lvup_ani[1][a] > 0 || app.lvup_cnt[1][a] > 0
			 || app.lvup_ani[2][a] > 0 || app.lvup_cnt[2][a] > 0
			 || app.lvup_ani[3][a] > 0 || app.lvup_cnt[3][a] > 0
			 ) {
				ret = 1;
				break;
			}
			} else if(app.lvup_ani[0][a] == time) {
				ret = 1;
				break;
			}
		}
		return ret;
	}
	/// <summary>
	/// Mode 0 returns 1 if any member has queued skills. Other modes count the members whose
	/// get_skill_tbl_idx has reached their queued count; for example, three members with two caught
	/// up gives 2.
	/// </summary>
	private int party_skill_get_chk(GameLib app, int mode) {
		int a;
		int ret = 0;
		if(mode == 0) {
		for(a = 0; a < app.btl_ply_max; a++) {
			if(now_get_skill_max(app, a) != 0) {
				ret = 1;
				break;
			}
		}
		} else {
		for(a = 0; a < app.btl_ply_max; a++) {
			if(app.get_skill_tbl_idx[a] >= now_get_skill_max(app, a)) {
				ret++;
			}
		}
		}
		return ret;
	}
	/// <summary>
	/// Marks all 30 slots as having no pending move or rotate request (-1) and clears their vector
	/// and rotation parameters.
	/// </summary>
	private void mov_rol_req_reset(GameLib app) {
		int a = 0;
		int b;
		for(a = 0; a < 30; a++) {
		for(b = 0; b < 6; b++) {
			app.btl_chr_trans_req[a,b] = -1;
		}
		for(b = 0; b < 2; b++) {
			app.btl_chr_trans_reqf[a,b].x = 0;
			app.btl_chr_trans_reqf[a,b].y = 0;
			app.btl_chr_trans_reqf[a,b].z = 0;
		}
		}
		for(a = 0; a < 30; a++) {
		for(b = 0; b < 4; b++) {
			app.btl_chr_rotate_req[a,b] = -1;
		}
		for(b = 0; b < 2; b++) {
			app.btl_chr_rotate_reqf[a,b] = Quaternion.identity;
		}
		}
	}

	private void act_tbl_copy(GameLib app) {
		for(int a = 0; a < 12; a++) {
			app.keep_act_que_tbl[a,0] = app.btl_act_que_tbl[a];
			app.keep_act_que_tbl[a,1] = 0;
		}
	}
	/// <summary>
	/// In auto battle, the copy is kept in sync and no change is ever reported. Otherwise it
	/// returns 1 if any of the 12 entries differs from its copy. In mode 1, each differing entry
	/// counts calls and adopts the new value on the sixth, after which that entry no longer counts
	/// as changed.
	/// </summary>
	private int keep_act_tbl_chk(GameLib app, int mode) {
		int a;
		int ret = 0;
		if(app.btl_auto_flg == true) {
			act_tbl_copy(app);
			return 0;
		}
		for(a = 0; a < 12; a++) {
			if(app.keep_act_que_tbl[a,0] != app.btl_act_que_tbl[a]) {
				ret = 1;
				if(mode == 1) {
					app.keep_act_que_tbl[a,1]++;
					if(app.keep_act_que_tbl[a,1] >= 6) {
						app.keep_act_que_tbl[a,0] = app.btl_act_que_tbl[a];
						app.keep_act_que_tbl[a,1] = 0;
					}
				}
			}
		}
		return ret;
	}
	/// <summary>
	/// Returns the index of the first entry whose copy equals dat, or 12 when none matches.
	/// </summary>
	private int keep_act_tbl_idx_get(GameLib app, int dat) {
		int a = 0;
		for(a = 0; a < 12; a++) {
			if(app.keep_act_que_tbl[a,0] == dat) {
				break;
			}
		}
		return a;
	}
	/// <summary>
	/// Returns 1 when lv has hit a cap. Mode 0 uses the fixed 99. Mode m compares against
	/// scr_hensu[840 + chr + (m - 1) * 8]; for example, chr 2 with mode 3 reads index 858.
	/// </summary>
	private int lv_up_cap_chk(GameLib app, int chr, int lv, int mode) {
		int ret = 0;
		if(mode != 0) {
			if(app.scr_hensu[840+chr+(mode-1)*8] <= lv) {
				ret = 1;
			}
		} else {
			if(lv >= 99) {
				ret = 1;
			}
		}
		return ret;
	}
	/// <summary>
	/// Skill numbers 68 and above use a shared level at 1155 onward; lower ones use a per-character
	/// block of 68 levels from 3050. During a battle with blvup_efe_req_flg set, one level is taken
	/// off. With pow 200 and lv 10, modes 0 to 3 give 300, 205, 201 and 180. Mode 3 yields 0 once
	/// lv + 1 reaches 99.
	/// </summary>
	private int bskill_pw_get(GameLib app, int chr, int skl_idx, int pow, int mode) {
		int lv;
		if(skl_idx >= 68) {
			lv = app.scr_hensu[1155+(skl_idx-68)];
		} else {
			lv = app.scr_hensu[3050+chr*68+skl_idx];
		}
		if(app.battle_flg == true && app.blvup_efe_req_flg == true) {
			lv--;
		}
		if(mode == 0) {
			pow += pow*lv/20;
		} else if(mode == 1) {
			pow += lv/2;
		} else if(mode == 2) {
			pow += lv/6;
		} else if(mode == 3) {
			pow -= pow*lv/100;
			if(lv+1 >= 99) {
				pow = 0;
			};
		}
		return pow;
	}
	/// <summary>
	/// idx is a party slot, mapped to a character through scr_hensu[269 + idx]. The gain is 1,
	/// raised to 1 + 2n when n of item 347 are held, then multiplied by debBSklExpFlg + 1; n = 2
	/// gives 5.
	/// </summary>
	private void bskill_exp_add(GameLib app, int idx, int skl_idx) {
		int a = app.scr_hensu[269+idx];
		int lv;
		int exp;
		short add_exp = 1;
		if(skl_idx >= 68) {
			lv = 1155+(skl_idx-68);
			exp = 1187+(skl_idx-68);
		} else {
			lv = 3050+a*68+skl_idx;
			exp = 3322+a*68+skl_idx;
		}
		app.blvup_efe_req_flg = false;
		if((app.scr_hensu[lv]+1) < 99) {
			if(get_have_item_num(app, 347, 1) > 0) {
				add_exp += (short)(add_exp*(get_have_item_num(app, 347, 1)*2));
			}
			app.scr_hensu[exp] += (short)(add_exp*(app.debBSklExpFlg+1));
			// Excess experience carries over, so one call can add several levels. Only the first
			// level-up shows an effect, in 3D during battle phase 4 and in 2D otherwise. At the
			// cap, experience is zeroed and the loop ends.
			while(skl_next_exp_tbl[skl_idx] <= app.scr_hensu[exp]) {
				app.scr_hensu[exp] -= skl_next_exp_tbl[skl_idx];
				app.scr_hensu[lv]++;
				if(app.blvup_efe_req_flg == false) {
					app.blvup_efe_req_flg = true;
					if(app.battle_flg == true && app.btl_pha == 4) {
						efe_pos_set(app, idx, 0);
						effect_request2(197, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], 0, 0, 1.0f, new Vector3(0f, 0f, 0f), new Vector3(0.0f, 0f, 0f));
					} else {
						draw_2d_req_init(app);
						draw_2d_req(app, 87, 500+screen_ofx, 490+screen_ofy);
					}
				}
				if(app.scr_hensu[lv]+1 >= 99) {
					app.scr_hensu[exp] = 0;
					break;
				}
			}
		}
	}
	/// <summary>
	/// In mode 2, idx is already a character number; otherwise it is a party slot. Skills in the
	/// weapon-type range unlock when scr_hensu[738 + chr] + 1 reaches the requirement in column 6.
	/// Only mode 0 queues them, into the next free btl_get_skill slot, and never past 30 entries.
	/// </summary>
	private void bskill_master_chk(GameLib app, int idx, int mode) {
		int a;
		int b;
		int chr;
		if(mode == 2) {
			chr = idx;
		} else {
			chr = app.scr_hensu[269+idx];
		}
		if(chr != 1) {
		int tp = 0;
		tp = get_wep_type(app, chr, 0);
		for(a = skl_start_tbl[4+tp]; a < skl_start_tbl[4+tp]+skl_max_tbl[4+tp]; a++) {
			if(app.scr_hensu[738+chr]+1 >= skill_data_tbl[a][6]) {
				if(sint_bit_get(app, app.scr_hensu, 602+chr*KEY_DIR_1, KEY_DIR_1, a+1) == 0) {
					sint_bit_set(app, app.scr_hensu, 602+chr*KEY_DIR_1, KEY_DIR_1, a+1, 1);
					if(mode == 0) {
						b = now_get_skill_max(app, idx);
						if(b < 30) {
							app.btl_get_skill[idx][b] = (short)(a+1);
						}
					}
				}
			}
		}
		}
	}
	/// <summary>
	/// Checks the 33 skills stored at bits 1–33 and the eight at bits 77–84, using table rows 0–40.
	/// A skill is learned only when all six listed parameters of character 1 meet its thresholds.
	/// It is queued for the party slot that btl_narabi_idx_get returns.
	/// </summary>
	private void runa_master_chk(GameLib app) {
		int a;
		int b;
		int cnt;
		int h_num;
		int idx = btl_narabi_idx_get(app, 1);
		int[] use_base = {8,9,2,3,4,5};
		for(a = 0; a < 33; a++) {
			if(sint_bit_get(app, app.scr_hensu, 617, KEY_DIR_1, a+1) == 0) {
				cnt = 0;
				for(b = 0; b < 6; b++) {
					if(runa_skill_get_param_tbl[a][b] <= chr_para_get(app, 1, use_base[b])) {
						cnt++;
					}
				}
				if(cnt == 6) {
					sint_bit_set(app, app.scr_hensu, 617, KEY_DIR_1, a+1, 1);
					h_num = now_get_skill_max(app, idx);
					if(h_num < 30) {
						app.btl_get_skill[idx][h_num] = (short)(a+1);
					}
				}
			}
		}
		for(a = 0; a < 8; a++) {
			if(sint_bit_get(app, app.scr_hensu, 617, KEY_DIR_1, 76+a+1) == 0) {
				cnt = 0;
				for(b = 0; b < 6; b++) {
					if(runa_skill_get_param_tbl[33+a][b] <= chr_para_get(app, 1, use_base[b])) {
						cnt++;
					}
				}
				if(cnt == 6) {
					sint_bit_set(app, app.scr_hensu, 617, KEY_DIR_1, 76+a+1, 1);
					h_num = now_get_skill_max(app, idx);
					if(h_num < 30) {
						app.btl_get_skill[idx][h_num] = (short)(76+a+1);
					}
				}
			}
		}
	}
	/// <summary>
	/// cnt is the number of level-ups already counted but not yet applied; stored level + cnt
	/// selects the next requirement. Experience at 426 + chr + h_zoku * 8 is used up while it
	/// covers that requirement, and the new cnt is returned. At level 99 or a lv_up_cap_chk cap,
	/// the leftover is zeroed. Both checks run before and after each step, so nothing accumulates
	/// once the cap is reached.
	/// </summary>
	private int magic_lv_up_chk(GameLib app, int chr, int h_zoku, int cnt, int mode) {
		while(app.scr_hensu[426+chr+h_zoku*8] >= ply_next_skill_lv[app.scr_hensu[896+chr+h_zoku*8]+cnt]) {
			if(app.scr_hensu[896+chr+h_zoku*8]+cnt+1 >= 99) {
				app.scr_hensu[426+chr+h_zoku*8] = 0;
				break;
			} else if(lv_up_cap_chk(app, chr, app.scr_hensu[896+chr+h_zoku*8]+cnt+1, mode) == 1) {
				app.scr_hensu[426+chr+h_zoku*8] = 0;
				break;
			}
			app.scr_hensu[426+chr+h_zoku*8] -= ply_next_skill_lv[app.scr_hensu[896+chr+h_zoku*8]+cnt];
			cnt++;
			if(app.scr_hensu[896+chr+h_zoku*8]+cnt+1 >= 99) {
				app.scr_hensu[426+chr+h_zoku*8] = 0;
				break;
			} else if(lv_up_cap_chk(app, chr, app.scr_hensu[896+chr+h_zoku*8]+cnt+1, mode) == 1) {
				app.scr_hensu[426+chr+h_zoku*8] = 0;
				break;
			}
		}
		return cnt;
	}
	/// <summary>
	/// Runs under the same character condition as exp_dat_set. The character's entries at 864 + chr
	/// * 4 to 867 + chr * 4 that are not -1 are packed into tmp_h, with their original position
	/// kept in tmp_h2. Each of num points adds 1 to every uncapped entry, and any new levels are
	/// added to that position's lvup_cnt row.
	/// </summary>
	private void skl_point_dat_set(GameLib app, int idx, int num) {
		int a;
		int chr;
		int h_cnt;
		int h_cnt3;
		int h_cnt4;
		int tmp;
		int[] tmp_h = new int[4];
		int[] tmp_h2 = new int[4];
		int[] skl_id = new int[]{864,865,866,867};
		chr = app.scr_hensu[269+idx];
		if(sint_get2(app, app.scr_hensu, 394+chr, 1115+chr) > 0 && (app.btl_chr_flg[idx] & 524288) == 0) {
		if(chr != 1) {
			h_cnt3 = 0;
			for(a = 0; a < 4; a++) {
				tmp_h[a] = -1;
				if(app.scr_hensu[skl_id[a]+chr*4] != -1) {
					tmp_h2[h_cnt3] = a;
					tmp_h[h_cnt3++] = app.scr_hensu[skl_id[a]+chr*4];
				}
			}
			for(a = 0; a < num; a++) {
				h_cnt4 = 0;
				for(h_cnt = 0; h_cnt < h_cnt3; h_cnt++) {
					if(tmp_h[h_cnt] != -1) {
						tmp = app.lvup_cnt[tmp_h2[h_cnt]][idx];
						if(lv_up_cap_chk(app, chr, app.scr_hensu[896+chr+tmp_h[h_cnt]*8]+1+tmp, tmp_h2[h_cnt]) == 0) {
							app.scr_hensu[426+chr+tmp_h[h_cnt]*8]++;
							app.lvup_cnt[tmp_h2[h_cnt]][idx] += (sbyte)(magic_lv_up_chk(app, chr, tmp_h[h_cnt], tmp, tmp_h2[h_cnt])-tmp);
						}
						h_cnt4++;
					}
				}
			}
		}
		}
	}
	private int exp_dat_set(GameLib app, int i, int num) {
		int b_cnt;
		int chr;
		b_cnt = 0;
		chr = app.scr_hensu[269+i];
		// 746 + chr * 2 holds the experience still needed for the next level. num is subtracted
		// from it, and each time it drops to 0 or below, one level is counted and the next
		// requirement is added back. The return value is the number of levels gained.
		if(sint_get2(app, app.scr_hensu, 394+chr, 1115+chr) > 0 && (app.btl_chr_flg[i] & 524288) == 0) {
		sint_add(app, app.scr_hensu, 746+chr*2, -num);
		while(sint_get(app, app.scr_hensu, 746+chr*2) <= 0) {
			if((app.scr_hensu[738+chr]+app.lvup_cnt[0][i]) >= 998) {
				sint_set(app, app.scr_hensu, 746+chr*2, 0);
				break;
			}
			app.lvup_cnt[0][i]++;
			//++99以上の場合の必要経験値取得処理
			if((app.scr_hensu[738+chr]+app.lvup_cnt[0][i]) < 98) {
				sint_add(app, app.scr_hensu, 746+chr*2, ply_next_lv[app.scr_hensu[738+chr]+app.lvup_cnt[0][i]]);
			} else {
				int exp_idx = (app.scr_hensu[738+chr]+app.lvup_cnt[0][i])-99;
				exp_idx /= 100;
				if(exp_idx < 0) {
					exp_idx = 0;
				} else if(exp_idx >= ply_next_lv2.Length) {
					exp_idx = ply_next_lv2.Length-1;
				}
				sint_add(app, app.scr_hensu, 746+chr*2, ply_next_lv2[exp_idx]);
			}
			b_cnt++;
		}
		// The running total at 808 + chr * 2 is capped at 999999999.
		sint_add(app, app.scr_hensu, 808+chr*2, num);
		//++経験値累積の最大値を設定
		if(sint_get(app, app.scr_hensu, 808+chr*2) > 999999999) {
			sint_set(app, app.scr_hensu, 808+chr*2, 999999999);
		}
		}
		return b_cnt;
	}
	private void magic_master_chk(GameLib app, int idx, int h_zoku) {
		int a;
		int h_cnt;
		int chr;
		chr = app.scr_hensu[269+idx];
		// A skill of element h_zoku is learned when its requirement is non-negative and at most
		// the stored level + 1. It is queued only when idx is a party slot below btl_ply_max.
		for(a = skl_start_tbl[h_zoku]; a < skl_start_tbl[h_zoku]+skl_max_tbl[h_zoku]; a++) {
			if(skill_data_tbl[a][6] >= 0 && skill_data_tbl[a][6] <= (app.scr_hensu[896+chr+h_zoku*8]+1)) {
				if(sint_bit_get(app, app.scr_hensu, 602+chr*KEY_DIR_1, KEY_DIR_1, a+1) == 0) {
					sint_bit_set(app, app.scr_hensu, 602+chr*KEY_DIR_1, KEY_DIR_1, a+1, 1);
					if(idx < app.btl_ply_max) {
						h_cnt = now_get_skill_max(app, idx);
						if(h_cnt < 30) {
							app.btl_get_skill[idx][h_cnt] = (short)(a+1);
						}
					}
				}
			}
		}
	}
	private void get_skill_tbl_clear(GameLib app) {
		for(int a = 0; a < 4; a++) {
			app.get_skill_tbl_idx[a] = 0;
			for(int b = 0; b < 30; b++) {
				app.btl_get_skill[a][b] = 0;
			}
		}
	}
	/// <summary>
	/// Frees map-side images and sets map_op_del_flg so that q_select's leave path reloads them. A
	/// layer_zoom[1] other than 1 is saved in bk_layer_zoom. The collect, wait for finalizers,
	/// collect sequence lets objects freed by finalizers be reclaimed in the second pass.
	/// </summary>
	private void pha_btl_ini(GameLib app) {
		btl_chr_obj_layer_reset();
		GSYS.route_ctrl_init(1);
		ply_next_pos_init(app);
		shared_data.sys_window_flg |= 32;
		shared_data.key_spr_not_draw = 1;
		btl_retry_data_init(app);
		ctl_img_free(app);//----戦闘終了後にcontrolpanelのリソースを解放)----
		map_chr_img_free(app);//----マップチップのリソースを解放----
		keep_read_tex_name_reset();
		image_delete(app, 11);
		image_delete(app, 49);
		image_delete(app, 39);
		image_delete(app, 44);
		menu_bup_sub_img_del(app);
		app_image_delate(app);
		app.map_op_del_flg = true;
		GSYS.res_unload_req_flg = 1;
		if(layer_zoom[1] != 1.0f) {
			app.bk_layer_zoom = layer_zoom[1];
			layer_zoom[1] = 1.0f;
		}
		draw_now_loading(app, app.sysTim, icade_col_par_get());
		app.gamPha = 49;
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		int a;
		// Brings the loaded character models in line with sys_save[43], deleting extra records or
		// loading missing ones as "cha/cha0" + a; a = 3 loads "cha/cha03".
		if(app.def_chr_obj_num > app.sys_save[43]) {
			for(a = app.sys_save[43]; a < app.def_chr_obj_num; a++) {
				deleteGameObjectRec(0+a);
			}
		} else if(app.def_chr_obj_num < app.sys_save[43]) {
			for(a = app.def_chr_obj_num; a < app.sys_save[43]; a++) {
				GSYS.fbx_data_read(0+a, "cha/cha0"+a);
				btl_animation_gobj_set(a);
			}
		}
		app.def_chr_obj_num = app.sys_save[43];
	}
	private void pha_btl_retry_ini(GameLib app) {
		app.jidou_muki = -1;
		// A zero in scr_hensu[261] is replaced with 2.
		if(app.scr_hensu[261] == 0) {
			app.scr_hensu[261] = 2;
		}
		app.scr_flg[59] = 0;
		app.snow_btl_map_flg = false;
		app.btl_pause_flg = 0;
		app.gamPha = 33;
		app.sftKeyChg = 0;
		app.ply_stat_draw_flg = 1;
		if(app.btl_retry_flg == 0) {
			btl_chr_img_init(app);
			btl_voi_all_release();
		}
		draw_now_loading(app, app.sysTim, icade_col_par_get());
		// Only records below sys_save[43] that hold an object are stopped, moved to the origin
		// with identity rotation and passed to g3d_del_req.
		for(int a = 0; a < 6; a++) {//----全モンスターのアニメ中止----
			if(a < app.sys_save[43] && GSYS.cobj_data_obj[0+a] != null) {//----必要な数だけCobj結果オブジェクト確保はする
				chr_btl_animation_all_stop(app, a, -1);
				GSYS.cobj_data_obj[0+a].transform.rotation = Quaternion.identity;
				GSYS.cobj_data_obj[0+a].transform.position = new Vector3(0.0f, 0.0f, 0.0f);
				g3d_del_req(GSYS.cobj_data_obj[0+a]);
				GSYS.cobj_data_obj[0+a].animation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
		}
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}
	private void pha_btl_ini_map(GameLib app) {
		app.sftKeyChg2 = 0;
		if(app.btl_retry_flg != 0) {
			app.sftKeyChg2 = 0;
		}
		int field = 1;
		int b;
		int i1;
		int i2;
		// A non-negative scr_btl_field forces that field, is consumed by setting it to -1, and
		// uses the field's first layout. Otherwise, with scr_hensu[299] below 1, the tile under
		// the player (coordinate / 60) is looked up by its low 16 bits in the range table. For
		// example, tile 1234 in a range [1200, 1300] gives that row's field, and no match gives
		// field 1.
		if(app.scr_btl_field < 0) {
		if(app.scr_hensu[299] < 1) {
			int i3 = app.gchr_x[app.plyIdx]/60;
			int i4 = app.gchr_y[app.plyIdx]/60;
			i1 = app.map_data_put[i3][i4]&0xffff;
			if(app.scr_flg[37] == 1) {
				field = 9;
			} else {
			i2 = world_ptn_btl_btbg_tbl.Length;
			for(b = 0; b < i2; b++) {
				if(i1 >= world_ptn_btl_btbg_tbl[b][0] && i1 <= world_ptn_btl_btbg_tbl[b][1]) {
					field = world_ptn_btl_btbg_tbl[b][2];
					break;
				}
			}
			if(b == i2) {
				field = 1;
			}
			}
			app.btbg_kousei_tbl_idx = bt_map_kousei_dat_sub[field][srnd(app)%bt_map_kousei_dat_sub[field].Length];
		} else {
			field = btl_map_num_set(app, app.scr_hensu[299]-1);
			// When btl_map_num_set returns the table default for this map, the layout comes from
			// the map's own list; otherwise it comes from the field's list.
			if(field != btl_btbg_tbl[app.scr_hensu[299]-1]) {
				app.btbg_kousei_tbl_idx = bt_map_kousei_dat_sub[field][srnd(app)%bt_map_kousei_dat_sub[field].Length];
			} else {
				app.btbg_kousei_tbl_idx = bt_map_kousei_dat_sub2[app.scr_hensu[299]-1][srnd(app)%bt_map_kousei_dat_sub2[app.scr_hensu[299]-1].Length];
			}
		}
		} else {
			field = 0+app.scr_btl_field;
			app.scr_btl_field = -1;
			app.btbg_kousei_tbl_idx = bt_map_kousei_dat_sub[field][0];
		}
		app.keep_btl_field = (short)field;
		if(app.btl_retry_flg == 0) {
			btl_chr_img_init(app);
			btl_voi_all_release();
			btl_map_png_set(app, field);
		}
		app.gamPha = 52;
		draw_now_loading(app, app.sysTim, icade_col_par_get());
	}
	private void pha_btl_ini_map2(GameLib app) {
		req_efe_idx = 0;
		req_efe_idx2 = 0;
		req_efe_speed = 1.0f;
		req_efe_delay = 0.0f;
		req_efe_size = 1.0f;
		cam_shake_flg = false;
		app.now_def_cam_type = 0;
		app.mnuFlg = 0;
		app.selMnu = 0;
		app.selBtl = 0;
		app.map_rewrite_flg = 1;
		app.gamPha = 34;
		app.btl_pha = 0;
		app.joy_wait = 2;
		app.btl_mst_max = 0;
		app.efe_draw_flg = 0;
		app.worpWalk = 0;
		app.player_max = (sbyte)player_num_get(app);
		app.btl_jinkei_type = 0;
		btl_init(app);
		app.btl_esc_flg = false;
		if(app.scr_hensu[276] == 0//----背後から1
		 || (app.scr_hensu[277] != 0 && app.scr_hensu[277] != 2)) {//----戦闘前に挟み撃ちになった
			app.btl_esc_flg = true;
		}
		// Position data is taken from the table row for the current party size, and only for slots
		// whose character number is non-negative.
		for(int a = 0; a < app.player_max; a++) {
			if(app.scr_hensu[269+a] >= 0) {
			for(int tmp_i = 0; tmp_i < 6; tmp_i++) {
				app.btl_chr_pos_dat[a, tmp_i] = btl_chr_pos_dat_sub[app.player_max-1][a][tmp_i];
			}
			}
		}
		app.btl_short_cut_num = 0;
		app.btl_chr_lv_ave = 0;
		app.btl_emy_max_lv = 0;
		app.emy_iwa_num = 0;
		app.emy_takara_num = 0;
		// gamPha ends this step at 75, and ply_fbx_load_idx starts at 0 for the model loading that
		// follows.
		app.gamPha = 75;
		app.ply_fbx_load_idx = 0;
		draw_now_loading(app, app.sysTim, icade_col_par_get());
	}
}
