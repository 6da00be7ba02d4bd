/*
 * Battle-ending logic for a partial gameSystem that works through the shared GameLib state
 * (scr_hensu script variables, the parallel btl_* per-character arrays, btl_pha and btlaniTime).
 * btl_escape_set either resolves an escape attempt or, while the acting character's KEY_DIR_10
 * flag bit is set, counts down btlaniTime and then moves the battle phase on.
 * btl_pha_result_ini_set scales and caps the experience, gold and skill point rewards, pays them
 * out, hands over drops and counter-driven rewards, and may feed a random gem to character 1. It
 * relies on btl_wep_get to roll weapon slots and on hiroigui_chk to test the gem. The remaining
 * helpers look up battle indices, effect and damage wait tables, and spread multi-hit damage.
 */
using System.Linq;
using UnityEngine;
using System.Text;

public partial class gameSystem
{
		/// <summary>
		/// Acts for the character at btl_act_que_tbl[0]. A nonzero mode forces success and skips
		/// the movement, the log message and the fade, and it sets btl_pha to KEY_DIR_2 at once.
		/// </summary>
		private void btl_escape_set (gameSystem.GameLib app, int mode)
		{
				if ((app.btl_chr_flg [app.btl_act_que_tbl [0]] & gameSystem.KEY_DIR_10) == 0) {
						// Success clears every reward counter, so the result holds no exp, gold or
						// items.
						if (app.btl_esc_flg || mode != 0) {
								app.btl_mst_max = 0;
								app.btl_get_exp = 0;
								app.btl_get_gold = 0;
								app.get_item_cnt = 0;
								app.btl_get_skill_point_bonus = 0;
								app.btl_get_gold_bonus = 0;
								app.btl_get_exp_bonus = 0;
								// Every battle character loses its flags and keeps only the masked
								// flg2 bits. Players (i < btl_ply_max) also copy the masked
								// btl_chr_stat bits and their counters into the scr_hensu slots of
								// the character number stored at scr_hensu[269 + i].
								for (int i = 0; i < app.btl_chr_max; i++) {
										app.btl_chr_flg [app.btl_act_que_tbl [i]] = 0;
										app.btl_chr_flg2 [app.btl_act_que_tbl [i]] &= 222299140;
										if (i < app.btl_ply_max) {
												int chr_no = app.scr_hensu [269 + i];
												app.scr_hensu [1040 + chr_no] = (short)(app.btl_chr_stat [i] & 26112);
												if ((app.btl_chr_stat [i] & gameSystem.SYS_KEY_BUTTON_OFF) != 0) {
														app.scr_hensu [832 + chr_no] = app.btl_chr_stat_counter [i] [1];
												}
												if ((app.btl_chr_stat [i] & gameSystem.SYS_KEY_BUTTON_MOVE_END) != 0) {
														app.scr_hensu [824 + chr_no] = app.btl_chr_stat_counter [i] [2];
												}
												if ((app.btl_chr_stat [i] & 16384) != 0) {
														app.scr_hensu [1029 + chr_no] = app.btl_chr_stat_counter [i] [gameSystem.KEY_DIR_17];
												}
												if ((app.btl_chr_stat [i] & 8192) != 0) {
														app.scr_hensu [1021 + chr_no] = app.btl_chr_stat_counter [i] [gameSystem.KEY_DIR_18];
												}
												// Only in mode 0, a living player whose object
												// exists is flipped once (btl_chr_vector 0 becomes 1
												// and x scale is negated) and sent 5 units toward
												// -x.
												if (app.btl_chr_hp [i] > 0 && GSYS.cobj_data_obj [0 + app.scr_hensu [269 + i]] != null && mode == 0) {
														UnityEngine.Vector3 start = GSYS.cobj_data_obj [0 + app.scr_hensu [269 + i]].transform.position;
														start.x -= 5f;
														if (app.btl_chr_hp [i] > 0 && app.btl_chr_vector [i] == 0) {
																app.btl_chr_vector [i] = 1;
																this.M_postScale (0 + app.scr_hensu [269 + i], app.btl_chr_scale [i, 0] * -1f, app.btl_chr_scale [i, 1], app.btl_chr_scale [i, 2]);
														}
														this.btl_chr_trans_req_set (app, i, start, 20f, 10, 0);
												}
										}
								}
								// Bit 8 marks a successful escape; the wait length and the fade
								// below depend on it.
								app.btl_chr_flg [app.btl_act_que_tbl [0]] |= 8;
								if (mode == 0) {
										string message;
										if (gameSystem.japan) {
												// With more than one player the acting character's
												// name gets a plural wording, so the log names only
												// one character.
												if (app.btl_ply_max != 1) {
														message = string.Format ("{0}たちは", this.get_chr_name (app, app.scr_hensu [269 + app.btl_act_que_tbl [0]]));
												} else {
														message = string.Format ("{0}は", this.get_chr_name (app, app.scr_hensu [269 + app.btl_act_que_tbl [0]]));
												}
												this.btl_msg_log_set (app, message, "逃げ出した", gameSystem.KEY_DIR_16);
										} else {
												if (app.btl_ply_max != 1) {
														message = string.Format ("{0} and others", this.get_chr_name (app, app.scr_hensu [269 + app.btl_act_que_tbl [0]]));
												} else {
														message = string.Format ("{0}", this.get_chr_name (app, app.scr_hensu [269 + app.btl_act_que_tbl [0]]));
												}
												this.btl_msg_log_set (app, message, " retreated!", gameSystem.KEY_DIR_16);
										}
								}
								// Clearing effects and shift keys and setting battle_flg false
								// ends the battle itself; the phase change comes later.
								this.efe_all_reset (0, 0);
								app.sftKeyChg = 0;
								app.sftKeyChg2 = 0;
								app.battle_flg = false;
						} else {
								// Failure sets bit KEY_DIR_2. When the countdown ends, that bit
								// selects phase 5 instead of KEY_DIR_2.
								app.btlaniTime = 0;
								app.btl_chr_flg [app.btl_act_que_tbl [0]] |= gameSystem.KEY_DIR_2;
								if (gameSystem.japan) {
										this.btl_msg_log_set (app, string.Empty, "まわりこまれた！", gameSystem.KEY_DIR_16);
								} else {
										this.btl_msg_log_set (app, string.Empty, " surrounded!", gameSystem.KEY_DIR_16);
								}
						}
						// The success wait is KEY_DIR_10 frames and the failure wait is moji_time
						// - 1. moji_time is then synced to the chosen wait.
						if (mode == 0) {
								if ((app.btl_chr_flg [app.btl_act_que_tbl [0]] & 8) != 0) {
										app.btlaniTime = gameSystem.KEY_DIR_10;
								} else {
										app.btlaniTime = (sbyte)(app.moji_time - 1);
								}
						} else {
								app.btl_pha = gameSystem.KEY_DIR_2;
						}
						app.moji_time = app.btlaniTime;
				} else {
						// At zero the phase moves on. A surrounded character goes to phase 5 and
						// has bits 16 and 4 cleared (-17 is ~16 and -5 is ~4).
						app.btlaniTime -= 1;
						if (app.btlaniTime <= 0) {
								app.btlaniTime = 0;
								app.btl_pha = gameSystem.KEY_DIR_2;
								if ((app.btl_chr_flg [app.btl_act_que_tbl [0]] & gameSystem.KEY_DIR_2) != 0) {
										app.btl_pha = 5;
										app.btl_chr_flg [app.btl_act_que_tbl [0]] &= -17;
										app.btl_chr_flg [app.btl_act_que_tbl [0]] &= -5;
								}
						}
						if ((app.btl_chr_flg [app.btl_act_que_tbl [0]] & 8) != 0 && mode == 0) {
								// alpha = 1 - (24 - t) * 2 / 24. For example t = 18 gives 0.5 and
								// t = 12 gives 0; smaller t is clamped at 0. The fade applies only
								// after a successful mode 0 escape.
								float alpha = 1f - 0.041666668f * ((24 - app.btlaniTime) * 2);
								if (alpha < 0f) {
										alpha = 0f;
								}
								for (int i = 0; i < app.btl_ply_max; i++) {
										this.g3d_col_set_chr (app, i, app.btl_chr_col [i, 0], app.btl_chr_col [i, 1], app.btl_chr_col [i, 2], alpha, 0);
								}
						}
				}
		}

		/// <summary>
		/// Reads the first two stat ids of the nurture_add_tbl row for item_no (item_no must be at
		/// least 230, and the row needs indices 0 and 2). A stat counts as matched when character
		/// 1's value (get_stat mode 2) is at least that of two of characters 0, 2 and 3. The result
		/// is 0 when both stats match and 1 otherwise.
		/// </summary>
		private int hiroigui_chk (gameSystem.GameLib app, int item_no)
		{
				int result = 1;
				int matched = 0;
				for (int i = 0; i < 2; i++) {
						int count = 0;
						for (int j = 0; j < 4; j++) {
								if (j != 1 && this.get_stat (app, 1, this.nurture_add_tbl [item_no - 230] [i * 2], 2) >= this.get_stat (app, j, this.nurture_add_tbl [item_no - 230] [i * 2], 2)) {
										count++;
								}
								// The count only needs to reach 2 once, so the inner loop stops
								// early.
								if (count >= 2) {
										matched++;
										break;
								}
						}
						if (matched == 2) {
								result = 0;
								break;
						}
				}
				return result;
		}

		/// <summary>
		/// Works in long locals so the multiplications cannot overflow before the caps; the capped
		/// results are written back to the int fields near the end.
		/// </summary>
		private void btl_pha_result_ini_set (gameSystem.GameLib app)
		{
				long btl_get_exp = app.btl_get_exp;
				long exp_bonus = app.btl_get_exp_bonus;
				long btl_get_gold = app.btl_get_gold;
				long gold_bonus = app.btl_get_gold_bonus;
				long btl_get_skill_point = app.btl_get_skill_point;
				long skill_bonus = app.btl_get_skill_point_bonus;
				app.sftKeyChg = 0;
				app.sftKeyChg2 = 0;
				app.btl_pha = 19;
				this.btl_eve_work_init (app);
				// Rate multipliers combine as late + late2 - 1. For example rates 2 and 1 give 2x;
				// the debug flags then multiply by flag + 1.
				btl_get_exp *= (app.get_exp_late + app.get_exp_late2 - 1);
				btl_get_gold *= (app.get_gold_late + app.get_gold_late2 - 1);
				btl_get_exp *= (app.debExpFlg + 1);
				btl_get_skill_point *= (app.debSklExpFlg + 1);
				btl_get_gold *= (app.debGldNum + 1);
				if (btl_get_exp > 9999999L) {
						btl_get_exp = 9999999L;
				}
				if (btl_get_gold > 9999999L) {
						btl_get_gold = 9999999L;
				}
				if (btl_get_skill_point > 9999L) {
						btl_get_skill_point = 9999L;
				}
				// The up flags add one full extra copy of the base reward to the bonus.
				if (app.btl_exp_up_flg) {
						exp_bonus += btl_get_exp;
				}
				if (app.btl_gold_up_flg) {
						gold_bonus += btl_get_gold;
				}
				// Each living party member's weapon params 9, 10 and 11 add a percentage of the
				// base. For example exp 1000 with param 20 adds 200 to exp_bonus; -1 means the
				// weapon has no such param.
				for (int i = 0; i < app.btl_ply_max; i++) {
						if (app.btl_chr_hp [i] > 0) {
								long wep_param_chk = this.get_wep_param_chk (app, app.scr_hensu [1694 + app.scr_hensu [269 + i]], 9);
								if (wep_param_chk != -1L) {
										exp_bonus += btl_get_exp * wep_param_chk / 100L;
								}
								wep_param_chk = this.get_wep_param_chk (app, app.scr_hensu [1694 + app.scr_hensu [269 + i]], 10);
								if (wep_param_chk != -1L) {
										skill_bonus += btl_get_skill_point * wep_param_chk / 100L;
								}
								wep_param_chk = this.get_wep_param_chk (app, app.scr_hensu [1694 + app.scr_hensu [269 + i]], 11);
								if (wep_param_chk != -1L) {
										gold_bonus += btl_get_gold * wep_param_chk / 100L;
								}
								// Equipment effect 133 grants its value in bskill_exp_add calls
								// for each of 100 skill bits set in that character's 15-entry bit
								// block starting at 602 + chr_no * 15.
								wep_param_chk = this.soubi_kouka_chk (app, i, 133);
								if (wep_param_chk != 0L) {
										for (int j = 0; j < 100; j++) {
												if (this.sint_bit_get (app, app.scr_hensu, 602 + app.scr_hensu [269 + i] * 15, 15, j + 1) != 0) {
														for (int k = 0; k < (int)wep_param_chk; k++) {
																this.bskill_exp_add (app, i, j);
														}
												}
										}
								}
						}
				}
				if (btl_get_exp > 9999999L) {
						btl_get_exp = 9999999L;
				}
				if (btl_get_gold > 9999999L) {
						btl_get_gold = 9999999L;
				}
				if (exp_bonus > 9999999L) {
						exp_bonus = 9999999L;
				}
				if (skill_bonus > 9999L) {
						skill_bonus = 9999L;
				}
				if (gold_bonus > 9999999L) {
						gold_bonus = 9999999L;
				}
				// Party-wide equipment effects 42, 44 and 43 (character -1) add percentages after
				// the first caps, so the bonus caps are applied again below.
				long wep_param_chk2 = this.soubi_kouka_chk (app, -1, 42);
				if (wep_param_chk2 != 0L) {
						exp_bonus += btl_get_exp * wep_param_chk2 / 100L;
				}
				wep_param_chk2 = this.soubi_kouka_chk (app, -1, 44);
				if (wep_param_chk2 != -1L) {
						skill_bonus += btl_get_skill_point * wep_param_chk2 / 100L;
				}
				wep_param_chk2 = this.soubi_kouka_chk (app, -1, 43);
				if (wep_param_chk2 != -1L) {
						gold_bonus += btl_get_gold * wep_param_chk2 / 100L;
				}
				if (btl_get_exp > 9999999L) {
						btl_get_exp = 9999999L;
				}
				if (btl_get_gold > 9999999L) {
						btl_get_gold = 9999999L;
				}
				if (exp_bonus > 9999999L) {
						exp_bonus = 9999999L;
				}
				if (skill_bonus > 9999L) {
						skill_bonus = 9999L;
				}
				if (gold_bonus > 9999999L) {
						gold_bonus = 9999999L;
				}
				// Owning n of items 343, 344 or 345 makes bonus = bonus * (1 + n) + base * n. For
				// example exp 1000, bonus 200 and n = 1 give 400 + 1000 = 1400.
				if (this.get_have_item_num (app, 343, 1) > 0) {
						exp_bonus += exp_bonus * this.get_have_item_num (app, 343, 1);
						exp_bonus += btl_get_exp * this.get_have_item_num (app, 343, 1);
				}
				if (this.get_have_item_num (app, 344, 1) > 0) {
						skill_bonus += skill_bonus * this.get_have_item_num (app, 344, 1);
						skill_bonus += btl_get_skill_point * this.get_have_item_num (app, 344, 1);
				}
				if (this.get_have_item_num (app, 345, 1) > 0) {
						gold_bonus += gold_bonus * this.get_have_item_num (app, 345, 1);
						gold_bonus += btl_get_gold * this.get_have_item_num (app, 345, 1);
				}
				if (btl_get_exp > 9999999L) {
						btl_get_exp = 9999999L;
				}
				if (btl_get_gold > 9999999L) {
						btl_get_gold = 9999999L;
				}
				if (btl_get_skill_point >= 9999L) {
						btl_get_skill_point = 9999L;
				}
				if (exp_bonus > 9999999L) {
						exp_bonus = 9999999L;
				}
				if (skill_bonus >= 9999L) {
						skill_bonus = 9999L;
				}
				if (gold_bonus > 9999999L) {
						gold_bonus = 9999999L;
				}
				app.btl_get_exp = (int)btl_get_exp;
				app.btl_get_exp_bonus = (int)exp_bonus;
				app.btl_get_gold = (int)btl_get_gold;
				app.btl_get_gold_bonus = (int)gold_bonus;
				app.btl_get_skill_point = (int)btl_get_skill_point;
				app.btl_get_skill_point_bonus = (int)skill_bonus;
				// Counts how many times exp / (scale * 2) stays nonzero as scale grows by tens, at
				// most 4. For example exp 150 gives digits 1 and loop_exp_point 6, exp 0 also
				// gives 6, and digits 4 gives 8*3*4+6 = 102.
				int digits = 0;
				int scale = 10;
				while (digits < 4) {
						if (btl_get_exp / (scale * 2) == 0L) {
								break;
						}
						digits++;
						scale *= 10;
				}
				app.loop_exp_point = (short)(8 * (digits - 1) * digits + 6);
				// Scans all 6 party slots, skipping -1. Only battle participants copy status bits
				// back. For each filled slot, a negative value at 746 + chr_no * 2 is reset to 0
				// when the sint_get2 check is positive.
				for (int m = 0; m < 6; m++) {
						int chr_no = app.scr_hensu [269 + m];
						if (chr_no != -1) {
								if (m < app.btl_ply_max) {
										app.scr_hensu [1040 + chr_no] = (short)(app.btl_chr_stat [m] & 26112);
										if ((app.btl_chr_stat [m] & gameSystem.SYS_KEY_BUTTON_OFF) != 0) {
												app.scr_hensu [832 + chr_no] = app.btl_chr_stat_counter [m] [1];
										}
										if ((app.btl_chr_stat [m] & gameSystem.SYS_KEY_BUTTON_MOVE_END) != 0) {
												app.scr_hensu [824 + chr_no] = app.btl_chr_stat_counter [m] [2];
										}
										if ((app.btl_chr_stat [m] & 16384) != 0) {
												app.scr_hensu [1029 + chr_no] = app.btl_chr_stat_counter [m] [gameSystem.KEY_DIR_17];
										}
										if ((app.btl_chr_stat [m] & 8192) != 0) {
												app.scr_hensu [1021 + chr_no] = app.btl_chr_stat_counter [m] [gameSystem.KEY_DIR_18];
										}
								}
								if (this.sint_get2 (app, app.scr_hensu, 394 + chr_no, 1115 + chr_no) > 0) {
										if (this.sint_get (app, app.scr_hensu, 746 + chr_no * 2) < 0) {
												this.sint_set (app, app.scr_hensu, 746 + chr_no * 2, 0);
										}
								}
						}
				}
				// Item ids 100 to 179 are weapons. When there is room, one is built by btl_wep_get
				// and its index is stored in getWepSetIdx; otherwise the index is -1. Counter 1073
				// advances either way. Other items are added only while fewer than 99 are held.
				for (int i = 0; i < app.get_item_cnt; i++) {
						if (app.getItem [i] >= 0) {
								if (app.getItem [i] >= 100 && app.getItem [i] < 180) {
										if (this.get_have_wep_num (app) < this.get_now_wep_have_max (app)) {
												app.getWepSetIdx [i] = (short)this.btl_wep_get (app, app.getItem [i], app.getItemEmyLv [i], app.getItemRareLv [i]);
										} else {
												app.getWepSetIdx [i] = -1;
										}
										this.Update_Counter (app, 1073, 1);
								} else if (this.get_have_item_num (app, app.getItem [i], 0) < 99) {
										this.item_chk (app, app.getItem [i], 1);
								}
						}
				}
				// Base gold and bonus gold are paid in separate calls.
				this.hen_gold_add (app, app.btl_get_gold);
				this.hen_gold_add (app, app.btl_get_gold_bonus);
				app.eat_gem_no = 0;
				app.genCnt = 0;
				app.result_phase = 0;
				app.btl_result_flg = true;
				app.btlaniTime2 = 0;
				app.kakin_makechisiki_flg = false;
				// Every 6th result shows a random entry from the kakin tip tables, which hold two
				// entries per tip, hence Length / 2. Other results step through the normal tip
				// tables in order and wrap at half their length.
				app.sys_save [81]++;
				if (app.sys_save [81] == 6) {
						app.kakin_makechisiki_flg = true;
						app.sys_save [81] = 0;
						if (gameSystem.japan) {
								app.kakin_mamechisiki_idx = (sbyte)(this.srnd (app) % (result_kmame_chishiki.Length / 2));
						} else {
								app.kakin_mamechisiki_idx = (sbyte)(this.srnd (app) % (e_result_kmame_chishiki.Length / 2));
						}
				} else {
						app.mamechisiki_idx = app.sys_save [89];
						app.sys_save [89]++;
						if ((gameSystem.japan && app.sys_save [89] >= result_mame_chishiki.Length / 2) || (!gameSystem.japan && app.sys_save [89] >= e_result_mame_chishiki.Length / 2)) {
								app.sys_save [89] = 0;
						}
				}
				// Only battles with btl_short_cut_num below 16 advance these counters. Every 3rd
				// one raises kakin_hensu[0] (capped at 99999), saves it and lists item 342. Every
				// 6th one gives item 340.
				if (app.btl_short_cut_num < 16) {
						app.sys_save [52]++;
						if (app.sys_save [52] >= 3) {
								app.sys_save [52] = 0;
								this.sint_add (app, app.kakin_hensu, 0, 1);
								if (this.sint_get (app, app.kakin_hensu, 0) >= 99999) {
										this.sint_set (app, app.kakin_hensu, 0, 99999);
								}
								this.data_idx_save_short (app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
								this.kakin_point_update (app);
								app.getItem [app.get_item_cnt++] = 342;
						}
						app.sys_save [69]++;
						if (app.sys_save [69] >= 6) {
								// get_item_cnt is used as the new entry's index before it is
								// incremented, so the item lands right after the existing drops.
								app.getItem [app.get_item_cnt] = 340;
								app.sys_save [69] = 0;
								if (this.get_have_item_num (app, app.getItem [app.get_item_cnt], 0) < 99) {
										this.item_chk (app, app.getItem [app.get_item_cnt], 1);
								}
								app.get_item_cnt += 1;
						}
				}
				// Every 10th result gives a random item in the range 28 to 33.
				app.scr_hensu [1108] += 1;
				if (app.scr_hensu [1108] >= 10) {
						app.getItem [app.get_item_cnt] = (short)(28 + this.srnd (app) % 6);
						app.scr_hensu [1108] = 0;
						if (this.get_have_item_num (app, app.getItem [app.get_item_cnt], 0) < 99) {
								this.item_chk (app, app.getItem [app.get_item_cnt], 1);
						}
						app.get_item_cnt += 1;
				}
				// Runs only while character 1 is in the battle and alive, on every 2nd such
				// result.
				if (this.btl_narabi_idx_get2 (app, 1) != -1 && app.btl_chr_hp [this.btl_narabi_idx_get2 (app, 1)] > 0) {
						app.scr_hensu [1077] += 1;
						if (app.scr_hensu [1077] >= 2) {
								int roll = this.srnd (app) % 100;
								string[] stat_names = new string[]{
				"MAXHP",
				"MAXMP",
				"STR",
				"VIT",
				"INT",
				"SPD"
			};
								string[] e_stat_names = new string[]{
				"Max HP",
				"Max MP",
				"STR",
				"VIT",
				"INT",
				"SPD"
			};
								int[] stat_max = new int[]{
				99999,
				9999,
				9999,
				9999,
				9999,
				9999
			};
								// Gem tier by roll: under 50 gives 230, under 80 gives 233, under
								// 95 gives 236, otherwise 239, plus scr_hensu[1060]. For example
								// roll 85 with scr_hensu[1060] = 1 gives 237.
								if (roll < 50) {
										app.eat_gem_no = (short)(230 + app.scr_hensu [1060]);
								} else if (roll < 80) {
										app.eat_gem_no = (short)(233 + app.scr_hensu [1060]);
								} else if (roll < 95) {
										app.eat_gem_no = (short)(236 + app.scr_hensu [1060]);
								} else {
										app.eat_gem_no = (short)(239 + app.scr_hensu [1060]);
								}
								// Step 2 of the cycle always eats the gem; the other steps eat it
								// only when hiroigui_chk returns nonzero. A skipped gem sets
								// eat_gem_no to 0.
								if (app.scr_hensu [1060] == 2 || this.hiroigui_chk (app, app.eat_gem_no) != 0) {
										app.eat_gem_msg = string.Empty;
										// The row holds (stat id, amount) pairs. A stat is raised
										// only while both its mode 0 and mode 2 values are below
										// stat_max for that id. Stat 0 refreshes the battle max HP
										// and stat 1 refreshes the battle max SP.
										for (int i = 0; i < this.nurture_add_tbl [app.eat_gem_no - 230].Length; i += 2) {
												if (this.get_stat (app, 1, this.nurture_add_tbl [app.eat_gem_no - 230] [i], 0) < stat_max [this.nurture_add_tbl [app.eat_gem_no - 230] [i]] && this.get_stat (app, 1, this.nurture_add_tbl [app.eat_gem_no - 230] [i], 2) < stat_max [this.nurture_add_tbl [app.eat_gem_no - 230] [i]]) {
														this.stat_add_set (app, 1, this.nurture_add_tbl [app.eat_gem_no - 230] [i], this.nurture_add_tbl [app.eat_gem_no - 230] [i + 1], 1);
														if (this.nurture_add_tbl [app.eat_gem_no - 230] [i] == 0) {
																app.btl_chr_hp_max [this.btl_narabi_idx_get (app, 1)] = this.chr_para_get (app, 1, 8);
														} else if (this.nurture_add_tbl [app.eat_gem_no - 230] [i] == 1) {
																app.btl_chr_sp_max [this.btl_narabi_idx_get (app, 1)] = (app.scr_hensu [419] + app.scr_hensu [555] + app.scr_hensu [731]);
														}
														// The message joins name and amount pairs with "･".
														// When nothing is raised, it falls back to a fixed
														// line.
														if (app.eat_gem_msg != string.Empty) {
																app.eat_gem_msg += "･";
														}
														if (gameSystem.japan) {
																app.eat_gem_msg = app.eat_gem_msg + stat_names [this.nurture_add_tbl [app.eat_gem_no - 230] [i]] + this.nurture_add_tbl [app.eat_gem_no - 230] [i + 1];
														} else {
																app.eat_gem_msg = app.eat_gem_msg + e_stat_names [this.nurture_add_tbl [app.eat_gem_no - 230] [i]] + this.nurture_add_tbl [app.eat_gem_no - 230] [i + 1];
														}
												}
										}
										if (gameSystem.japan) {
												if (app.eat_gem_msg == string.Empty) {
														app.eat_gem_msg = "おいしかったです！";
												} else {
														app.eat_gem_msg += "増加";
												}
										} else if (app.eat_gem_msg == string.Empty) {
												app.eat_gem_msg = "Bad luck!";
										} else {
												app.eat_gem_msg += "increase";
										}
								} else {
										app.eat_gem_no = 0;
								}
								// scr_hensu[1060] cycles 0, 1, 2, 3 and then back to 0.
								app.scr_hensu [1060] += 1;
								if (app.scr_hensu [1060] > 3) {
										app.scr_hensu [1060] = 0;
								}
								app.scr_hensu [1077] = 0;
								this.Update_Counter (app, 1038, 1);
						}
				}
		}

		private void btl_rank_achivement_chk (gameSystem.GameLib app, int rank)
		{
		}

		/// <summary>
		/// Returns the index from add_have_wep_item for a weapon with a bonus value and slot mode
		/// and level pairs rolled from the enemy level and the rare value.
		/// </summary>
		private int btl_wep_get (gameSystem.GameLib app, int item_no, int emy_lv, int rare)
		{
				// The level range is half the enemy level, limited to 1..100 so it can be used as
				// a modulus.
				int lv_range = emy_lv / 2;
				int bonus = 0;
				int slot_lv = 10;
				int slot_num = 0;
				int empty_num = 0;
				int result = -1;
				// Slots start at mode 0 and level 0, and slots that are never filled stay that way
				// in the array passed on.
				for (int i = 0; i < 4; i++) {
						app.slot_param_mode [i] = 0;
						app.slot_param_lv [i] = 0;
				}
				int skip_idx = -1;
				if (lv_range > 100) {
						lv_range = 100;
				} else if (lv_range == 0) {
						lv_range = 1;
				}
				// 20% chance of a bonus. Each try draws 1..lv_range and keeps it only when srnd %
				// bonus is not positive, about a 1 in bonus chance, so larger draws are rarer.
				// Rejected draws reset and try again.
				if (this.srnd (app) % 100 < 20) {
						while (true) {
								bonus += this.srnd (app) % lv_range + 1;
								if (this.srnd (app) % bonus <= 0) {
										break;
								}
								bonus = 0;
						}
				}
				bonus += rare * 5;
				int tbl_num = this.slot_rnd_tbl.Length;
				// The first threshold the roll falls under picks j. A j of 0, or no match, leaves
				// all 4 slots empty; otherwise 4 - j slots are empty.
				for (int j = 0; j < tbl_num; j++) {
						if (this.srnd (app) % 100 < this.slot_rnd_tbl [j]) {
								slot_num = j;
								break;
						}
				}
				if (slot_num > 0) {
						empty_num = 4 - slot_num;
				} else {
						empty_num = 4;
				}
				slot_num = 4;
				// The filled count is raised to at least rare. For example j = 1 fills one slot,
				// but rare 2 makes it two.
				if (4 - empty_num < rare) {
						empty_num = 4 - rare;
				}
				// The mode table holds (threshold, used) pairs. Clearing the used flags lets each
				// mode appear at most once per weapon.
				tbl_num = this.slot_param_mode_rnd_tbl.Length / 2;
				for (int k = 0; k < tbl_num; k++) {
						this.slot_param_mode_rnd_tbl [k * 2 + 1] = 0;
				}
				skip_idx = -1;
				for (int j = 0; j < slot_num - empty_num; j++) {
						int roll = this.srnd (app) % 140;
						for (int k = 0; k < tbl_num; k++) {
								// The first threshold above a roll of 0..139 picks the mode. A -1
								// threshold or an already used mode makes j-- retry the same slot
								// with a new roll.
								if (roll < this.slot_param_mode_rnd_tbl [k * 2] || skip_idx == k) {
										skip_idx = -1;
										if (this.slot_param_mode_rnd_tbl [k * 2] != -1 && this.slot_param_mode_rnd_tbl [k * 2 + 1] == 0) {
												app.slot_param_mode [j] = (short)(1 + k);
												// The level is 10 + 1..lv_range + rare * 4 and is
												// kept with about a 1 in (level - 10) chance, so
												// small values are favoured. For example lv_range 1
												// and rare 0 always give 11. Mode KEY_DIR_8 quarters
												// the level and caps it at 25; others cap at 100.
												while (true) {
														slot_lv = 10;
														slot_lv += this.srnd (app) % lv_range + 1;
														slot_lv += rare * 4;
														if (app.slot_param_mode [j] == gameSystem.KEY_DIR_8) {
																slot_lv /= 4;
																if (this.srnd (app) % (slot_lv - 1) <= 0) {
																		break;
																}
														} else if (this.srnd (app) % (slot_lv - 10) <= 0) {
																break;
														}
												}
												if (app.slot_param_mode [j] == gameSystem.KEY_DIR_8) {
														if (slot_lv > 25) {
																slot_lv = 25;
														}
												} else if (slot_lv > 100) {
														slot_lv = 100;
												}
												app.slot_param_lv [j] = (short)slot_lv;
												this.slot_param_mode_rnd_tbl [k * 2 + 1] = 1;
										} else {
												j--;
										}
										break;
								}
						}
				}
				if (slot_num == 0) {
						result = this.add_have_wep_item (app, item_no, 0, new short[]{
				(short)bonus
			});
				} else if (slot_num == 1) {
						result = this.add_have_wep_item (app, item_no, 0, new short[]{
				(short)bonus,
				app.slot_param_mode [0],
				app.slot_param_lv [0]
			});
				} else if (slot_num == 2) {
						result = this.add_have_wep_item (app, item_no, 0, new short[]{
				(short)bonus,
				app.slot_param_mode [0],
				app.slot_param_lv [0],
				app.slot_param_mode [1],
				app.slot_param_lv [1]
			});
				} else if (slot_num == 3) {
						result = this.add_have_wep_item (app, item_no, 0, new short[]{
				(short)bonus,
				app.slot_param_mode [0],
				app.slot_param_lv [0],
				app.slot_param_mode [1],
				app.slot_param_lv [1],
				app.slot_param_mode [2],
				app.slot_param_lv [2]
			});
				} else if (slot_num == 4) {
						result = this.add_have_wep_item (app, item_no, 0, new short[]{
				(short)bonus,
				app.slot_param_mode [0],
				app.slot_param_lv [0],
				app.slot_param_mode [1],
				app.slot_param_lv [1],
				app.slot_param_mode [2],
				app.slot_param_lv [2],
				app.slot_param_mode [3],
				app.slot_param_lv [3]
			});
				}
				return result;
		}

		/// <summary>
		/// Clears the battle event work values through chained assignments and resets queue
		/// positions via btl_que_chr_pos_ini_init.
		/// </summary>
		private void btl_eve_work_init (gameSystem.GameLib app)
		{
				app.btl_tut_flg = ((app.btl_last_flg = 0));
				app.scr_btl_sakusen_lock = 0;
				app.unipar_tenmetu_cnt = ((app.unipar_tenmetu_flg = 0));
				app.gpst_disp_flg = 0;
				this.btl_que_chr_pos_ini_init (app);
				app.que_irekae_lock = (app.efe_tame_lock = 0);
		}

		/// <summary>
		/// Puts all 4 wait condition slots and the 12 per-skill selections back to their idle
		/// values: -1 for indices and labels, 0 for the rest.
		/// </summary>
		private void btl_wait_jyoken_reset (gameSystem.GameLib app)
		{
				app.scr_btl_wait_idx = -1;
				for (int i = 0; i < 4; i++) {
						app.scr_btl_wait [i] = 0;
						app.scr_btl_wait_chr [i] = 0;
						app.scr_btl_wait_dat [i] = 0;
						app.scr_btl_wait_label [i] = -1;
				}
				app.btl_skl_use_select = -1;
				app.btl_chr_no_death = 0;
				app.btl_chr_one_death = 0;
				app.btl_end_chr = -1;
				app.btl_eve_target = -1;
				app.btl_menu_sel_chr = 0;
				for (int i = 0; i < 12; i++) {
						app.toki_btl_skl_use_select [i] = -1;
				}
		}

		/// <summary>
		/// num 220 and above gives the first empty party slot among the first 4 plus num - 220. For
		/// example a 3-member party with num 221 gives 4. num 210..219 gives the slot holding
		/// character num - 210, or 0 when none does. Lower values give 0.
		/// </summary>
		private int btl_chr_idx_get (gameSystem.GameLib app, int num)
		{
				int idx = 0;
				if (num >= 220) {
						int j;
						for (j = 0; j < 4; j++) {
								if (app.scr_hensu [269 + j] < 0) {
										break;
								}
						}
						idx = j + (num - 220);
				} else if (num >= 210) {
						int chr_no = num - 210;
						for (int j = 0; j < 4; j++) {
								if (app.scr_hensu [269 + j] == chr_no) {
										idx = ((short)j);
										break;
								}
						}
						if (idx >= 4) {
								idx = 0;
						}
				}
				return idx;
		}

		/// <summary>
		/// Returns 1 only for an enemy index (at least btl_ply_max) whose enemy number appears in
		/// non_jaaku_mon_tbl.
		/// </summary>
		private int non_jaaku_mon_chk (gameSystem.GameLib app, int idx)
		{
				int result = 0;
				if (idx >= app.btl_ply_max) {
						int tbl_num = this.non_jaaku_mon_tbl.Length;
						for (int i = 0; i < tbl_num; i++) {
								if (this.non_jaaku_mon_tbl [i] == app.btl_emy_no [idx - app.btl_ply_max]) {
										result = 1;
										break;
								}
						}
				}
				return result;
		}

		/// <summary>
		/// Requests nothing in auto battle or unless sys_save[KEY_DIR_8] is 1. A table row holds
		/// skill, effect id, wait offset and a timing mode.
		/// </summary>
		private void skl_ran_efe_req (gameSystem.GameLib app, int wait, int tag, int atk_num, int max_atk_num)
		{
				if (!app.btl_auto_flg && app.sys_save [gameSystem.KEY_DIR_8] == 1) {
						app.effect_set_flg = true;
						this.efe_pos_set (app, tag, 0);
						int tbl_num = this.ran_efe_draw_tbl.Length;
						for (int i = 0; i < tbl_num; i++) {
								if (this.ran_efe_draw_tbl [i] [0] == app.skillIdxSta) {
										float size = 1f;
										// Skills 68 to 108 use size 1; all others size the effect
										// to the target.
										if (app.skillIdxSta < 68 || app.skillIdxSta >= 109) {
												size = this.btl_efe_size_get (app, tag);
										}
										// Timing mode 1 passes the wait as is. Otherwise the wait
										// is negated and scaled by 100/30; for example wait 40
										// with offset 10 passes -100.
										if (this.ran_efe_draw_tbl [i] [3] == 1) {
												app.battle_efe_idx = (short)this.effect_request (this.ran_efe_draw_tbl [i] [1], app.efe_pos [0], app.efe_pos [1], app.efe_pos [2], tag + 1, wait - this.ran_efe_draw_tbl [i] [2], size, this.tag_pos_vec_get (app, app.btl_act_que_tbl [0]), this.tag_pos_vec_get (app, tag));
										} else {
												app.battle_efe_idx = (short)this.effect_request (this.ran_efe_draw_tbl [i] [1], app.efe_pos [0], app.efe_pos [1], app.efe_pos [2], tag + 1, (wait - this.ran_efe_draw_tbl [i] [2]) * 100 / 30 * -1, size, this.tag_pos_vec_get (app, app.btl_act_que_tbl [0]), this.tag_pos_vec_get (app, tag));
										}
										break;
								}
						}
						// Only the last hit (atk_num == max_atk_num - 1) also requests the ending
						// effect, with its offset added to the wait.
						if (max_atk_num - 1 == atk_num) {
								tbl_num = this.ran_end_efe_draw_tbl.Length;
								for (int i = 0; i < tbl_num; i++) {
										if (this.ran_end_efe_draw_tbl [i] [0] == app.skillIdxSta) {
												if (this.ran_end_efe_draw_tbl [i] [3] == 1) {
														app.battle_efe_idx = (short)this.effect_request (this.ran_end_efe_draw_tbl [i] [1], app.efe_pos [0], app.efe_pos [1], app.efe_pos [2], tag + 1, wait + this.ran_end_efe_draw_tbl [i] [2], this.btl_efe_size_get (app, tag), this.tag_pos_vec_get (app, app.btl_act_que_tbl [0]), this.tag_pos_vec_get (app, tag));
												} else {
														app.battle_efe_idx = (short)this.effect_request (this.ran_end_efe_draw_tbl [i] [1], app.efe_pos [0], app.efe_pos [1], app.efe_pos [2], tag + 1, (wait + this.ran_end_efe_draw_tbl [i] [2]) * 100 / 30 * -1, this.btl_efe_size_get (app, tag), this.tag_pos_vec_get (app, app.btl_act_que_tbl [0]), this.tag_pos_vec_get (app, tag));
												}
												break;
										}
								}
						}
						// effect_set_flg is true only while these requests run. battle_efe_idx
						// keeps the last request's return value.
						app.effect_set_flg = false;
				}
		}

		/// <summary>
		/// A row whose second column is -1 is linear: [2] + [3] * wait_idx. For example 10, 4 and
		/// wait_idx 3 give 22. Other rows list a wait per hit and give 0 past the end. wait_ofs is
		/// added in both cases, and an unknown skill gives 0.
		/// </summary>
		private int skill_draw_dam_wait_get (gameSystem.GameLib app, int skl_idx, int wait_idx, int max)
		{
				int tbl_num = this.ran_dam_draw_wait.Length;
				for (int i = 0; i < tbl_num; i++) {
						if (this.ran_dam_draw_wait [i] [0] == skl_idx) {
								if (this.ran_dam_draw_wait [i] [1] == -1) {
										return (this.ran_dam_draw_wait [i] [2] + this.ran_dam_draw_wait [i] [3] * wait_idx + this.shared_data.wait_ofs);
								}
								if (this.ran_dam_draw_wait [i].Length <= 1 + wait_idx) {
										return 0;
								}
								return (this.ran_dam_draw_wait [i] [1 + wait_idx] + this.shared_data.wait_ofs);
						}
				}
				return 0;
		}

		/// <summary>
		/// Returns 1 when equipment effect 94 is active for idx.
		/// </summary>
		private int non_death_chk (gameSystem.GameLib app, int idx)
		{
				int result = 0;
				if (this.soubi_kouka_chk (app, idx, 94) != 0) {
						result = 1;
				}
				return result;
		}

		/// <summary>
		/// With flg 99 no damage is dealt; only keep_snd_wait is set. Otherwise all_damage_point is
		/// restarted and each of the max hits is drawn one wait step later than the last.
		/// </summary>
		private void plu_hit_dam_set (gameSystem.GameLib app, int idx, int dam, int wait, int max, int mode, int use_idx, int flg)
		{
				int base_dam = dam;
				if (flg != 99) {
						app.all_damage_point = 0;
				}
				int hit = 0;
				while (hit < max) {
						if (flg != 99) {
								dam = base_dam;
								// Unless base is 0 or dam_non_hendou is set, mode 0 halves each
								// hit and other modes split it by max, at least 1 per hit. For
								// example 100 over 3 hits gives 33 each.
								if (base_dam != 0 && !app.dam_non_hendou) {
										if (mode == 0) {
												dam >>= 1;
										} else {
												dam /= max;
										}
										if (dam <= 0) {
												dam = 1;
										}
								}
								// A target with btl_chr_def -1 has a 50% chance per hit of taking
								// 0, unless flg is 6 or equipment effect 112 applies.
								if (app.btl_chr_def [idx] == -1 && flg != 6 && this.soubi_kouka_chk (app, idx, 112) == 0 && this.srnd (app) % 100 < 50) {
										dam = 0;
								}
								// The damage is passed negated, and the value returned is
								// subtracted from all_damage_point.
								dam = this.dam_draw_req_sub (app, idx, dam * -1, wait + hit, flg);
								app.all_damage_point -= dam;
								if (dam != 0) {
										this.skl_combo_num_add (app, use_idx);
								}
								// The display position cycles 0..6 so successive hits are spread
								// out.
								app.dam_draw_position++;
								if (app.dam_draw_position >= 7) {
										app.dam_draw_position = 0;
								}
						}
						hit++;
				}
				if (flg != 99) {
						// (hit - 1) << 1 binds before the addition. For example wait 10 with 3
						// hits stores 14.
						app.keep_atk_wait = (sbyte)(wait + (hit - 1 << 1));
						return;
				}
				app.keep_snd_wait = (sbyte)(wait + (hit - 1 << 1));
		}

		private void chr_non_draw_req (gameSystem.GameLib app, int skl_no, int chr_no)
		{
		}

		private void dam_sound_req (gameSystem.GameLib app, int skl_idx, int num, int wait)
		{
		}

		/// <summary>
		/// Appends the localized monster name to the caller's builder rather than returning a
		/// string.
		/// </summary>
		private void one_btl_mon_name_get (gameSystem.GameLib app, int tbl_idx, StringBuilder name)
		{
				if (gameSystem.japan) {
						name.Append (gameSystem.monster_name_tbl [tbl_idx]);
						return;
				}
				name.Append (gameSystem.e_monster_name_tbl [tbl_idx]);
		}

}
