/*
 * Runs one frame of menu input and state handling against the shared GameLib state. It first
 * settles the soft-key layout and any delayed portrait load. It then either plays out the
 * menu_act_time countdown or dispatches on mnuFlg: using an inventory item on a party member,
 * using a skill from the menu, driving an open submenu through menu_exec, or handling the
 * top-level grid, where joyTrg and joyCnt pick one of twelve init delegates. Results travel
 * through app fields (selection indices, dialogFlg, mnuFlg bits, scr_hensu slots) rather than
 * return values. Apart from one early return, every frame ends by OR-ing mnuFlg into cptDrw.
 */
using System;

public partial class gameSystem
{
	/// <summary>
	/// Called once per frame with the whole game state. It returns early only from the warp-skill
	/// branch, which then skips the final cptDrw merge.
	/// </summary>
	private void menu_ctrl(gameSystem.GameLib app)
	{
		// Soft-key layout 3 applies only while mnuFlg bit 1048576 is clear and kakin_shop_flg is 0
		// or 2. It drops to 0 while menu 8 is showing an effect or the menu is still sliding
		// (menu_pos_spd_x nonzero). Later branches may overwrite sftKeyChg again in the same
		// frame.
		if ((app.mnuFlg & 1048576) == 0 && (app.kakin_shop_flg == 0 || app.kakin_shop_flg == 2))
		{
			app.sftKeyChg = 3;
			if ((app.selMnu == 8 && app.efe_draw_flg != 0) || app.menu_pos_spd_x != 0)
			{
				app.sftKeyChg = 0;
			}
		}
		if (this.menu_stat_img_set_flg != 0)
		{
			// menu_stat_img_set_flg packs a frame delay in bits 4-7 and a portrait index in bits
			// 0-3. Example: 0x21 is delay 2, index 1. The first frame stores 0x11, and the next
			// frame loads bup01_ptn and clears the flag.
			int delay = (this.menu_stat_img_set_flg >> 4 & 15);
			int bupIdx = (this.menu_stat_img_set_flg & 15);
			if (--delay == 0)
			{
				if (bupIdx == 0)
				{
					// Each index 0-3 loads its own bup pattern from "set1" with its own numeric
					// arguments. Any other index just clears the flag without loading anything.
					base.image_ptn_set_name_png(app, "set1", 4, gameSystem.bup00_ptn, 675, 0, 65535);
				}
				else if (bupIdx == 1)
				{
					base.image_ptn_set_name_png(app, "set1", 4, gameSystem.bup01_ptn, 722, 1, 65535);
				}
				else if (bupIdx == 2)
				{
					base.image_ptn_set_name_png(app, "set1", 4, gameSystem.bup02_ptn, 769, 2, 65535);
				}
				else if (bupIdx == 3)
				{
					base.image_ptn_set_name_png(app, "set1", 4, gameSystem.bup03_ptn, 816, 3, 65535);
				}
				this.menu_stat_img_set_flg = 0;
			}
			else
			{
				// Repacks the decremented delay with the unchanged index so the countdown resumes
				// next frame.
				this.menu_stat_img_set_flg = (sbyte)(((delay & 15) << 4) | (bupIdx & 15));
			}
		}
		// A nonzero menu_act_time means the menu is in a timed transition, and soft keys are
		// hidden for its whole length. Negative values only count up to zero. Positive values
		// count down, and the close work runs on the frame they reach zero.
		if (app.menu_act_time != 0)
		{
			app.sftKeyChg = 0;
			if (app.menu_act_time < 0)
			{
				app.menu_act_time++;
			}
			else if (app.menu_act_time > 0)
			{
				app.menu_act_time--;
				if (app.menu_act_time == 0)
				{
					// Close step: force a map redraw, clear every menu flag, show the key sprite
					// again, drop cptDrw bit 32, reset scr_hensu[7] and remove bit 256 from this
					// frame's triggers so later handlers do not see it.
					app.map_rewrite_flg = 1;
					app.mnuFlg = 0;
					this.shared_data.key_spr_not_draw = 0;
					app.cptDrw &= -33;
					app.scr_hensu[7] = 0;
					app.joyTrg &= -257L;
					app.sftKeyChg = 2;
					// On the field (gamPha 10), closing restores the field soft keys. sftKeyChg2
					// becomes 5 when world_flg_ride_map_get(app, 0) is nonzero, and player
					// movement waits 5 frames through ply_next_pos_wait.
					if (app.gamPha == 10)
					{
						this.kill_menu_ret_all(app);
						app.sftKeyChg2 = 0;
						if (this.world_flg_ride_map_get(app, 0) != 0)
						{
							app.sftKeyChg2 = 5;
						}
						app.ply_next_pos_wait = 5;
					}
					else if (app.btl_jump != 0)
					{
						this.kill_menu_ret_all(app);
						app.btl_jump = 0;
						app.sftKeyChg = 0;
						app.sftKeyChg2 = 0;
						this.sel_ctrl_sub_init(app, 0, app.selBtlBk, 4, 1, 1);
						app.ply_stat_draw_flg = 1;
						app.sync_time = 80;
						app.ply_stat_draw_flg = 2;
						this.shared_data.key_spr_not_draw = 1;
						this.shared_data.sys_window_flg |= 24;
						this.menu_bup_sub_img_del(app);
					}
				}
			}
		}
		else
		{
			// Mask 268435584 is the two item-use bits: 128 for ordinary item use and 268435456 for
			// the genFlg adjustment mode. Each bit is cleared on its own when that mode ends.
			if ((app.mnuFlg & 268435584) != 0)
			{
				// use_item_wait_cnt is set to 6 when the last copy of an item is used up. It
				// counts down to 1, then waits for any key in mask 34048. Example: from 6 it takes
				// five frames to reach 1, after which the next such key ends item use.
				if (app.use_item_wait_cnt != 0)
				{
					if (app.use_item_wait_cnt > 1)
					{
						app.use_item_wait_cnt--;
					}
					if (app.use_item_wait_cnt <= 1 && (app.joyTrg & 34048L) != 0L)
					{
						if ((app.joyTrg & 1L) != 0L)
						{
							this.snd_req_sub(app, 9u, 1u);
						}
						else
						{
							this.snd_req_sub(app, 9u, 1u);
						}
						// Leaving item use clears the item and target indices and the mode, drops
						// bit 128 and resets effects. It then puts the cursor back on selGrp with
						// sel_ctrl_init(app, 1, selGrp, 5).
						app.use_item_wait_cnt = 0;
						app.use_item_num = -1;
						app.use_item_chr = -1;
						app.item_use_mode = 0;
						app.mnuFlg &= -129;
						this.efe_all_reset(0, 0);
						// With an empty inventory list, the system cursor selSys is reset to 0.
						if (app.have_item_list_max <= 0)
						{
							app.selSys = 0;
						}
						this.sel_ctrl_init(app, 1, app.selGrp, 5);
						app.sub_cock_draw_cancel_flg = 0;
						app.sftKeyChg2 = 0;
					}
				}
				else if ((app.mnuFlg & 268435456) != 0 && app.genFlg != 0)
				{
					// The 9999 sentinel is excluded so the finished state is not counted down
					// again.
					if (app.selEqu != 9999 && app.selEqu > 0)
					{
						app.selEqu--;
					}
					// Example: selOpt -3 gives genCnt 0, -1, -2, -3 on successive frames once the
					// countdown is over, then selEqu switches to 9999.
					if (app.selEqu == 0)
					{
						if (app.genCnt != app.selOpt)
						{
							if (app.selOpt < 0)
							{
								app.genCnt--;
							}
							else if (app.selOpt > 0)
							{
								app.genCnt++;
							}
						}
						else
						{
							app.selEqu = 9999;
						}
					}
					else if (app.selEqu == 9999 && app.genCnt == app.selOpt && (app.joyTrg & 34048L) != 0L)
					{
						this.snd_req_sub(app, 9u, 1u);
						// genFlg holds the character id, so the trust at index 39 + chr - 1
						// is adjusted by genCnt and clamped to 0..100. For example 95 + 10 becomes
						// 100.
						app.scr_hensu[39 + app.genFlg - 1] += (short)app.genCnt;
						if (app.scr_hensu[39 + app.genFlg - 1] < 0)
						{
							app.scr_hensu[39 + app.genFlg - 1] = 0;
						}
						else if (app.scr_hensu[39 + app.genFlg - 1] > 100)
						{
							app.scr_hensu[39 + app.genFlg - 1] = 100;
						}
						// Clearing genFlg routes later frames into the general key handling while
						// mnuFlg bit 268435456 is still set.
						app.genFlg = 0;
						// When no copies of the item remain, the adjustment mode is closed
						// completely, as on cancel. Otherwise the mode stays open for another use.
						if (this.get_have_item_num(app, app.use_item_num, 0) == 0)
						{
							app.use_item_num = -1;
							app.use_item_chr = -1;
							app.item_use_mode = 0;
							app.mnuFlg &= -268435457;
							this.efe_all_reset(0, 0);
							app.sub_cock_draw_cancel_flg = 0;
							if (app.have_item_list_max <= 0)
							{
								app.selSys = 0;
							}
						}
					}
				}
				else
				{
					// keyAction 0 means no shortcut was pressed. 1 means a member was picked by
					// shortcut and acts like a confirm. 2 and 3 come from the keys in mask 3145728
					// and set max_use_mode to 0 and 1 further down.
					int keyAction = 0;
					// Shortcut keys in mask 4177920 count only when neither bit in 1280 is
					// triggered in the same frame.
					if ((app.joyTrg & 1280L) == 0L && (app.joyTrg & 4177920L) != 0L)
					{
						if ((app.joyTrg & 3145728L) != 0L)
						{
							keyAction = 2 + gameSystem.get_sc_key_idx(app.joyTrg & 3145728L) - 6;
						}
						else
						{
							int sc_key_idx = gameSystem.get_sc_key_idx(app.joyTrg & 1032192L);
							// A shortcut for a different member moves selUse there. Outside
							// item_use_mode 2 the member cursor is also reinitialised over
							// player_max slots. Whether or not the slot changed, keyAction becomes
							// 1, so the item is used on that member at once.
							if (app.selUse != sc_key_idx)
							{
								app.selUse = sc_key_idx;
								if (app.item_use_mode == 2)
								{
									keyAction = 1;
								}
								else
								{
									this.sel_ctrl_init(app, 1, app.selUse, app.player_max);
									keyAction = 1;
								}
							}
							else
							{
								keyAction = 1;
							}
						}
					}
					if ((app.joyTrg & 1280L) != 0L || keyAction != 0)
					{
						int noRedraw = 0;
						int maxUse = 0;
						int useCount = 1;
						int soundPlayed = 0;
						// The use path needs either joyTrg bit 2 (not while max_use_flg is 2) or a
						// member shortcut. It also needs a mode with a valid target: mode 1, or
						// mode 2 with a nonzero selUse.
						if ((((app.joyTrg & 2L) != 0L && app.max_use_flg != 2) || keyAction == 1) && (app.item_use_mode == 1 || (app.selUse != 0 && app.item_use_mode == 2)))
						{
							// Any nonzero max_use_flg drops back to 1 once a use is attempted.
							if (app.max_use_flg != 0)
							{
								app.max_use_flg = 1;
							}
							// With max_use_mode on, useCount is the held quantity, read from
							// scr_flg[660 + item id]. Each effect loop runs up to useCount times
							// and breaks at the first pass that changes nothing when useCount > 1.
							// Example: five potions on a member two heals short of full gives two
							// passes that apply and a third that breaks, so usedCount is 2.
							if (app.max_use_mode != 0)
							{
								maxUse = 1;
								useCount = app.scr_flg[660 + app.have_item_list[app.itemIdx]];
							}
							// consumed starts at 1 and any refusal sets it to 0. applied counts
							// targets changed in the current pass, and usedCount counts passes
							// that changed something. The item is removed at the end if any of the
							// three is positive. keepMenu blocks the empty-stock wait, and
							// effectSound records whether a success sound played.
							int consumed = 1;
							int applied = 0;
							int keepMenu = 0;
							int usedCount = 0;
							int effectSound = 0;
							app.joy_wait = 3L;
							// Bit 16 of the item attribute marks the item as usable from the menu.
							// Bits 4 and 32 below decide whether it may be removed.
							sbyte itemAttr = (sbyte)this.item_dat_tbl[app.have_item_list[app.itemIdx]][0];
							// Mode 4 runs no effect. With selUse 0 the item goes straight to the
							// removal step, and with any other selUse consumed becomes 0 and
							// nothing is removed.
							if (app.item_use_mode != 4)
							{
								if ((itemAttr & 16) != 0)
								{
									// Column 2 of the item row is the effect code. Codes up to 8
									// restore HP, 9-13 MP and 14-15 both, and the remaining codes
									// are tested one by one in the order written.
									int effect = this.item_dat_tbl[app.have_item_list[app.itemIdx]][2];
									short amount = 100;
									int statValue = 0;
									short targetCount = 1;
									// Party order is kept at scr_hensu[269 + slot], so chr is the
									// character id in the selected slot.
									int chr = app.scr_hensu[269 + app.selUse];
									if (effect <= 8)
									{
										// Codes 6-8 act on every party slot. Lower codes act only
										// on the selected slot. Slots holding a negative id are
										// skipped.
										if (effect >= 6)
										{
											targetCount = app.player_max;
										}
										for (int i = 0; i < useCount; i++)
										{
											applied = 0;
											for (int j = 0; j < targetCount; j++)
											{
												int slot;
												if (targetCount > 1)
												{
													slot = j;
												}
												else
												{
													slot = app.selUse;
												}
												chr = app.scr_hensu[269 + slot];
												if (chr < 0)
												{
													continue;
												}
												// HP is read and written as one value through
												// sint_get2, sint_add2 and sint_set2 over indices
												// 394+chr and 1115+chr, and its cap comes from
												// chr_para_get(..., 8). A member at 0 HP or already
												// at the cap refuses. Otherwise the heal from
												// item_heal_hp_add_tbl[effect - 1] is added and
												// clamped. Example: 950 of 1000 plus 100 gives 1050,
												// which is set back to 1000.
												int maxValue = base.chr_para_get(app, chr, 8);
												if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) < maxValue)
												{
													if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
													{
														short heal = gameSystem.item_heal_hp_add_tbl[effect - 1];
														base.sint_add2(app, app.scr_hensu, 394 + chr, 1115 + chr, heal);
														if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > maxValue)
														{
															base.sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, maxValue);
														}
														app.cptDrw |= 2;
														// soundPlayed makes sound 3 play once per use,
														// however many targets or passes succeed.
														if (soundPlayed == 0)
														{
															this.snd_req_sub(app, 3u, 1u);
															soundPlayed = 1;
														}
														effectSound = 1;
														applied++;
													}
													else
													{
														consumed = 0;
													}
												}
												else
												{
													consumed = 0;
												}
											}
											// With several targets, one full member zeroes
											// consumed even when another was healed. The item is
											// still removed because usedCount is checked as well.
											if (applied != 0)
											{
												usedCount++;
											}
											else if (useCount > 1)
											{
												break;
											}
										}
										// If no pass changed anything, the "already at max" dialog
										// opens with dialogFlg 2.
										if (usedCount == 0)
										{
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "すでに最大値なので使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used: already at max value!");
											}
										}
									}
									else if (effect <= 13)
									{
										// MP codes need a living target. The cap is the sum of
										// scr_hensu 418+chr, 554+chr and 730+chr, cut to short,
										// and current MP sits at 410+chr. The amount comes from
										// item_heal_mp_add_tbl[effect - 9], so code 9 uses entry
										// 0.
										if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
										{
											for (int k = 0; k < useCount; k++)
											{
												applied = 0;
												int maxValue = (short)(app.scr_hensu[418 + chr] + app.scr_hensu[554 + chr] + app.scr_hensu[730 + chr]);
												if (app.scr_hensu[410 + chr] < maxValue)
												{
													short heal = gameSystem.item_heal_mp_add_tbl[effect - 9];
													app.scr_hensu[410 + chr] += heal;
													if (app.scr_hensu[410 + chr] > maxValue)
													{
														app.scr_hensu[410 + chr] = (short)maxValue;
													}
													app.cptDrw |= 2;
													if (soundPlayed == 0)
													{
														this.snd_req_sub(app, 3u, 1u);
														soundPlayed = 1;
													}
													effectSound = 1;
													applied++;
												}
												else
												{
													consumed = 0;
												}
												if (applied != 0)
												{
													usedCount++;
												}
												else if (useCount > 1)
												{
													break;
												}
											}
											if (usedCount == 0)
											{
												app.dialogFlg = 2;
												if (gameSystem.japan)
												{
													base.dialog(app, "すでに最大値なので使用できません！");
												}
												else
												{
													base.dialog(app, "Can't be used: already at max value!");
												}
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect <= 15)
									{
										// Only codes 14 and 15 get here, and both pass this test,
										// so every code in this branch acts on all player_max
										// slots.
										if (effect >= 14)
										{
											targetCount = app.player_max;
										}
										for (int l = 0; l < useCount; l++)
										{
											applied = 0;
											for (int m = 0; m < targetCount; m++)
											{
												int slot;
												if (targetCount > 1)
												{
													slot = m;
												}
												else
												{
													slot = app.selUse;
												}
												chr = app.scr_hensu[269 + slot];
												if (chr >= 0)
												{
													if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
													{
														// consumed is set to 2 for each living member and
														// loses 1 for each of HP and MP already at its cap.
														// Example: full HP but low MP leaves 1, so the
														// member counts as applied. 0 means both were full.
														consumed = 2;
														int maxValue = base.chr_para_get(app, chr, 8);
														if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) < maxValue)
														{
															// item_heal_hmp_add_tbl holds HP amounts in row 0
															// and MP amounts in row 1, indexed by effect - 14.
															int hpHeal = gameSystem.item_heal_hmp_add_tbl[0][effect - 14];
															base.sint_add2(app, app.scr_hensu, 394 + chr, 1115 + chr, hpHeal);
															if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > maxValue)
															{
																base.sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, maxValue);
															}
														}
														else
														{
															consumed--;
														}
														maxValue = (short)(app.scr_hensu[418 + chr] + app.scr_hensu[554 + chr] + app.scr_hensu[730 + chr]);
														if (app.scr_hensu[410 + chr] < maxValue)
														{
															short mpHeal = (short)gameSystem.item_heal_hmp_add_tbl[1][effect - 14];
															app.scr_hensu[410 + chr] += mpHeal;
															if (app.scr_hensu[410 + chr] > maxValue)
															{
																app.scr_hensu[410 + chr] = (short)maxValue;
															}
														}
														else
														{
															consumed--;
														}
														if (consumed != 0)
														{
															consumed = 1;
															app.cptDrw |= 2;
															if (soundPlayed == 0)
															{
																this.snd_req_sub(app, 3u, 1u);
																soundPlayed = 1;
															}
															effectSound = 1;
															applied++;
														}
													}
												}
											}
											if (applied != 0)
											{
												usedCount++;
											}
											else if (useCount > 1)
											{
												break;
											}
										}
										if (usedCount == 0)
										{
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "すでに最大値なので使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used: already at max value!");
											}
										}
									}
									else if (effect == 23)
									{
										// Code 23 clears status bit 512 in scr_hensu[1040+chr] and
										// is refused when that bit is not set.
										if ((app.scr_hensu[1040 + chr] & 512) != 0)
										{
											app.scr_hensu[1040 + chr] &= -513;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 24)
									{
										// Code 24 does the same for status bit 1024.
										if ((app.scr_hensu[1040 + chr] & 1024) != 0)
										{
											app.scr_hensu[1040 + chr] &= -1025;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 22)
									{
										// Code 22 needs at least one of bits 512, 1024, 2048 or
										// 4096 set, then zeroes the whole status word.
										if ((app.scr_hensu[1040 + chr] & 7680) != 0)
										{
											app.scr_hensu[1040 + chr] &= 0;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												// The "used up" line is prepared only when one copy
												// or fewer remains, meaning this use takes the last
												// one.
												if (this.get_have_item_num(app, app.use_item_num, 0) <= 1)
												{
													app.diaSubStr = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
												}
												base.dialog(app, "状態異常が回復しました。");
											}
											else
											{
												if (this.get_have_item_num(app, app.use_item_num, 0) <= 1)
												{
													app.diaSubStr = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
												}
												base.dialog(app, "Abnormal states cleared.");
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 25)
									{
										// Code 25 has the same test as code 22 but keeps only bits
										// 8192 and 16384 (mask 24576).
										if ((app.scr_hensu[1040 + chr] & 7680) != 0)
										{
											app.scr_hensu[1040 + chr] &= 24576;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												if (this.get_have_item_num(app, app.use_item_num, 0) <= 1)
												{
													app.diaSubStr = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
												}
												base.dialog(app, "状態異常が回復しました。");
											}
											else
											{
												if (this.get_have_item_num(app, app.use_item_num, 0) <= 1)
												{
													app.diaSubStr = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
												}
												base.dialog(app, "Abnormal states cleared.");
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 72)
									{
										// Code 72 clears status bit 8192 and is refused when it is
										// not set.
										if ((app.scr_hensu[1040 + chr] & 8192) != 0)
										{
											app.scr_hensu[1040 + chr] &= -8193;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 61)
									{
										// Code 61 toggles bit 16384 on a living member. It sets
										// the bit and zeroes scr_hensu[1029+chr] when the bit is
										// clear. When the bit is set, it is cleared only if
										// fly_down_chk on the member's battle order index returns
										// nonzero; otherwise the "No effect" dialog is shown.
										if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
										{
											if ((app.scr_hensu[1040 + chr] & 16384) == 0)
											{
												app.scr_hensu[1040 + chr] |= 16384;
												app.scr_hensu[1029 + chr] = 0;
												app.cptDrw |= 2;
												this.snd_req_sub(app, 17u, 1u);
											}
											else if (this.fly_down_chk(app, this.btl_narabi_idx_get(app, chr)) != 0)
											{
												app.scr_hensu[1040 + chr] &= -16385;
												app.scr_hensu[1029 + chr] = 0;
												app.cptDrw |= 2;
												this.snd_req_sub(app, 17u, 1u);
											}
											else
											{
												consumed = 0;
												app.dialogFlg = 2;
												if (gameSystem.japan)
												{
													base.dialog(app, "効果がありませんでした!");
												}
												else
												{
													base.dialog(app, "No effect!");
												}
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません!");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 128)
									{
										// Code 128 zeroes scr_hensu[1095], sets scr_hensu[1094] to
										// 200 times cel_move_cnt, requests scene 135 through
										// scr_hensu[3] with scr_hensu[0] = 1, and closes the whole
										// menu at once. It also sends analytics index 28.
										app.scr_hensu[1095] = 0;
										app.scr_hensu[1094] = 200;
										app.scr_hensu[1094] *= gameSystem.cel_move_cnt;
										this.snd_req_sub(app, 17u, 1u);
										effectSound = 1;
										app.scr_hensu[3] = 135;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										app.encount_off_mode = 0;
										this.kill_menu_ret_all(app);
										this.menu_bup_img_delete(app);
										this.shared_data.key_spr_not_draw = 0;
										this.analytics_send_idx(app, 28u, 1L);
									}
									else if (effect == 76)
									{
										// Effect 76 teaches the skill in column 1 of the item
										// table. Flag bits at 602+chr*15 are 1-based (skillIdx+1).
										int skillIdx = this.item_dat_tbl[app.have_item_list[app.itemIdx]][1];
										// KEY_DIR_1 is used both as the per-character stride and
										// as the width, so character chr's skill bits start at 602
										// + chr * KEY_DIR_1.
										if (base.sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, skillIdx + 1) == 0)
										{
											// Before the new bit is set, members 0-3 are checked
											// for this skill. Only when none of them has it does
											// Update_Counter(app, 1048, 1) run.
											int member = 0;
											while (member < 4 && base.sint_bit_get(app, app.scr_hensu, 602 + member * KEY_DIR_1, KEY_DIR_1, skillIdx + 1) == 0)
											{
												member++;
											}
											if (member == 4)
											{
												this.Update_Counter(app, 1048, 1);
											}
											base.sint_bit_set(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, skillIdx + 1, 1);
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											if (gameSystem.japan)
											{
												base.dialog(app, skill_name_tbl[skillIdx] + "を習得した！");
											}
											else
											{
												base.dialog(app, e_skill_name_tbl[skillIdx] + " acquired!");
											}
										}
										else if (app.scr_hensu[3050 + chr * 68 + skillIdx] + 1 < 99)
										{
											app.scr_hensu[3050 + chr * 68 + skillIdx] += 10;
											if (app.scr_hensu[3050 + chr * 68 + skillIdx] + 1 >= 99)
											{
												app.scr_hensu[3050 + chr * 68 + skillIdx] = 98;
												app.scr_hensu[3322 + chr * 68 + skillIdx] = 0;
											}
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											if (gameSystem.japan)
											{
												base.dialog(app, "スキルレベルがアップしました");
											}
											else
											{
												base.dialog(app, "Skill level up!");
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "これ以上スキルレベルを上げられません");
											}
											else
											{
												base.dialog(app, "Skill level cannot be raised any higher!");
											}
										}
									}
									else if ((effect >= 17 && effect < 24) || effect == 71 || effect == 74 || effect == 75)
									{
										// The stat-boost codes need a living target. The cap is
										// 9999, or 99999 for code 17.
										if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
										{
											int maxValue = 9999;
											if (effect == 17)
											{
												maxValue = 99999;
											}
											else if (effect == 18)
											{
												maxValue = 9999;
											}
											int maxedCount = 0;
											// gains follows the stat order of the name arrays: 0
											// max HP, 1 max MP, 2-5 STR, VIT, INT and SPD. For
											// code 74, a zero in column 1 of the item row gives
											// 2000 per stat, otherwise 100.
											if (effect == 74 || effect == 75)
											{
												int[] gains = new int[6];
												bool[] picked = new bool[4];
												int totalGain = 0;
												int canRaise = 0;
												if (this.item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0)
												{
													amount = 2000;
												}
												else
												{
													amount = 100;
												}
												for (int n = 0; n < useCount; n++)
												{
													applied = 0;
													if (effect == 74)
													{
														canRaise = 0;
														int raiseCount = 0;
														for (int s = 0; s < 4; s++)
														{
															// A stat can be raised only while both its get_stat
															// mode 0 and mode 2 values are below the cap. A stat
															// whose mode 2 value is at the cap adds to
															// maxedCount, which keeps growing over all passes.
															if (base.get_stat(app, chr, 2 + s, 0) < maxValue && base.get_stat(app, chr, 2 + s, 2) < maxValue)
															{
																canRaise = 1;
																raiseCount++;
															}
															else if (base.get_stat(app, chr, 2 + s, 2) >= maxValue)
															{
																maxedCount++;
															}
															picked[s] = false;
														}
														if (canRaise != 0)
														{
															// Up to two different raisable stats are drawn with
															// srnd() % 4. pick-- repeats a draw that hits a
															// capped or already chosen stat. The loop ends
															// because raiseCount never exceeds the number of
															// raisable stats. Example: if only VIT and SPD are
															// raisable, draws repeat until both are picked.
															if (raiseCount > 2)
															{
																raiseCount = 2;
															}
															for (int pick = 0; pick < raiseCount; pick++)
															{
																int statIdx = (int)(base.srnd(app) % 4u);
																if (base.get_stat(app, chr, 2 + statIdx, 0) >= maxValue || base.get_stat(app, chr, 2 + statIdx, 2) >= maxValue || picked[statIdx])
																{
																	pick--;
																}
																else
																{
																	picked[statIdx] = true;
																}
															}
															for (int s = 0; s < 4; s++)
															{
																if (picked[s])
																{
																	statValue = base.get_stat(app, chr, 2 + s, 2);
																	if (statValue < maxValue)
																	{
																		base.stat_add_set(app, chr, 2 + s, amount, 1);
																		applied++;
																		gains[2 + s] += amount;
																	}
																}
															}
														}
													}
													else
													{
														// Code 75 raises 1000 or 2000 from column 1. On a
														// 50% roll it tries max HP; otherwise, or if HP
														// cannot rise, it tries max MP; when MP's mode 2
														// value is capped it falls back to HP. HP gets the
														// full amount and MP a fifth of it. Example: 1000
														// gives HP +1000 or MP +200.
														if (this.item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0)
														{
															amount = 1000;
														}
														else
														{
															amount = 2000;
														}
														canRaise = 0;
														picked[1] = false;
														picked[0] = false;
														if (base.srnd(app) % 100u < 50u)
														{
															if (base.get_stat(app, chr, 0, 0) < 99999 && base.get_stat(app, chr, 0, 2) < 99999)
															{
																canRaise = 1;
																picked[0] = true;
															}
															else if (base.get_stat(app, chr, 0, 2) >= 99999)
															{
																maxedCount++;
															}
														}
														if (!picked[0])
														{
															if (base.get_stat(app, chr, 1, 0) < 9999 && base.get_stat(app, chr, 1, 2) < 9999)
															{
																canRaise = 1;
																picked[1] = true;
															}
															else if (base.get_stat(app, chr, 1, 2) >= 9999)
															{
																if (base.get_stat(app, chr, 0, 0) < 99999 && base.get_stat(app, chr, 0, 2) < 99999)
																{
																	canRaise = 1;
																	picked[0] = true;
																}
																else if (base.get_stat(app, chr, 0, 2) >= 99999)
																{
																	maxedCount++;
																}
															}
														}
														if (canRaise != 0)
														{
															if (base.get_stat(app, chr, 0, 2) < 99999 && picked[0])
															{
																base.stat_add_set(app, chr, 0, amount, 1);
																applied++;
																gains[0] += amount;
															}
															if (base.get_stat(app, chr, 1, 2) < 9999 && picked[1])
															{
																base.stat_add_set(app, chr, 1, amount / 5, 1);
																applied++;
																gains[1] += amount / 5;
															}
														}
													}
													if (applied != 0)
													{
														usedCount++;
														totalGain += amount;
													}
													else if (useCount > 1)
													{
														break;
													}
												}
												// On failure, the two-line "base value at max"
												// message is shown only when enough stats are
												// capped: four for code 74, two for code 75.
												// Otherwise the single "already at max" line is
												// shown.
												app.dialogFlg = 2;
												if (usedCount == 0)
												{
													consumed = 0;
													if (gameSystem.japan)
													{
														if ((effect == 74 && maxedCount < 4) || (effect == 75 && maxedCount < 2))
														{
															base.dialog(app, "すでに最大値なので使用できません！");
														}
														else
														{
															app.diaSubStr = "使用できません！";
															if (effect == 74)
															{
																base.dialog(app, "全パラメータの基本値が最大値なので");
															}
															else
															{
																base.dialog(app, "ＨＰ、ＭＰの基本値が最大値なので");
															}
														}
													}
													else if ((effect == 74 && maxedCount < 4) || (effect == 75 && maxedCount < 2))
													{
														base.dialog(app, "Can't be used: already at max value!");
													}
													else
													{
														app.diaSubStr = "Can't be used!";
														if (effect == 74)
														{
															base.dialog(app, "Basic values for all parameters are at max value, so");
														}
														else
														{
															base.dialog(app, "Basic values for HP and MP are at max value, so");
														}
													}
												}
												else
												{
													string subText = string.Empty;
													this.snd_req_sub(app, 17u, 1u);
													effectSound = 1;
													app.cptDrw |= 2;
													string mainText = string.Empty;
													if (effect == 74)
													{
														string[] jpStatNames = new string[]
														{
															"ＳＴＲ",
															"ＶＩＴ",
															"ＩＮＴ",
															"ＳＰＤ"
														};
														string[] enStatNames = new string[]
														{
															"STR",
															"VIT",
															"INT",
															"SPD"
														};
														// The first two raised stats go into mainText and
														// any others into subText. The "increased" suffix
														// goes to mainText when at most two were shown,
														// otherwise to subText. Example: STR and INT at 2000
														// each give "STR 2000, INT 2000 increased."
														int shown = 0;
														for (int s = 0; s < 4; s++)
														{
															if (gains[2 + s] != 0)
															{
																if (shown < 2)
																{
																	if (gameSystem.japan)
																	{
																		if (mainText != string.Empty)
																		{
																			mainText += "、";
																		}
																		mainText = mainText + jpStatNames[s] + "が" + gains[2 + s];
																	}
																	else
																	{
																		if (mainText != string.Empty)
																		{
																			mainText += ", ";
																		}
																		mainText = mainText + enStatNames[s] + " " + gains[2 + s];
																	}
																}
																else if (gameSystem.japan)
																{
																	if (subText != string.Empty)
																	{
																		subText += "、";
																	}
																	subText = subText + jpStatNames[s] + "が" + gains[2 + s];
																}
																else
																{
																	if (subText != string.Empty)
																	{
																		subText += ", ";
																	}
																	subText = subText + enStatNames[s] + " " + gains[2 + s];
																}
																shown++;
															}
														}
														if (gameSystem.japan)
														{
															if (shown < 3)
															{
																mainText += "増加しました。";
															}
															else
															{
																subText += "増加しました。";
															}
														}
														else if (shown < 3)
														{
															mainText += " increased.";
														}
														else
														{
															subText += " increased.";
														}
													}
													else
													{
														string[] jpHpMpNames = new string[]
														{
															"最大ＨＰ",
															"最大ＭＰ"
														};
														string[] enHpMpNames = new string[]
														{
															"Max HP",
															"Max MP"
														};
														for (int s = 0; s < 2; s++)
														{
															if (gains[s] != 0)
															{
																if (gameSystem.japan)
																{
																	if (mainText != string.Empty)
																	{
																		mainText += "、";
																	}
																	mainText = mainText + jpHpMpNames[s] + "が" + gains[s];
																}
																else
																{
																	if (mainText != string.Empty)
																	{
																		mainText += ", ";
																	}
																	mainText = mainText + enHpMpNames[s] + " " + gains[s];
																}
															}
														}
														if (gameSystem.japan)
														{
															mainText += "増加しました。";
														}
														else
														{
															mainText += " increased.";
														}
													}
													app.diaSubStr = subText;
													// If this use takes the last copies, the "used up"
													// line goes to dia_sub_str[0] when subText is
													// already in use, otherwise to diaSubStr.
													if (this.get_have_item_num(app, app.use_item_num, 0) - usedCount <= 0)
													{
														if (gameSystem.japan)
														{
															if (subText != string.Empty)
															{
																app.dia_sub_str[0] = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
															}
															else
															{
																app.diaSubStr = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
															}
														}
														else if (subText != string.Empty)
														{
															app.dia_sub_str[0] = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
														}
														else
														{
															app.diaSubStr = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
														}
													}
													base.dialog(app, mainText);
												}
											}
											else if (effect == 23 || effect == 71)
											{
												// Codes 23 and 71 give fixed raises. Code 23 adds 5
												// or 10 to each of the four stats, and code 71 adds
												// 10 or 100 to max HP and to max MP. The smaller
												// value applies when column 1 is zero. totalGain
												// adds the amount once per pass, not once per stat.
												int totalGain = 0;
												int canRaise = 0;
												if (this.item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0)
												{
													amount = 5;
												}
												else
												{
													amount = 10;
												}
												for (int n = 0; n < useCount; n++)
												{
													applied = 0;
													if (effect == 23)
													{
														canRaise = 0;
														for (int s = 0; s < 4; s++)
														{
															if (base.get_stat(app, chr, 2 + s, 0) < maxValue && base.get_stat(app, chr, 2 + s, 2) < maxValue)
															{
																canRaise = 1;
															}
															else if (base.get_stat(app, chr, 2 + s, 2) >= maxValue)
															{
																maxedCount++;
															}
														}
														if (canRaise != 0)
														{
															for (int s = 0; s < 4; s++)
															{
																statValue = base.get_stat(app, chr, 2 + s, 2);
																if (statValue < maxValue)
																{
																	base.stat_add_set(app, chr, 2 + s, amount, 1);
																	applied++;
																}
															}
														}
													}
													else
													{
														if (this.item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0)
														{
															amount = 10;
														}
														else
														{
															amount = 100;
														}
														canRaise = 0;
														if (base.get_stat(app, chr, 0, 0) < 99999 && base.get_stat(app, chr, 0, 2) < 99999)
														{
															canRaise = 1;
														}
														else if (base.get_stat(app, chr, 0, 2) >= 99999)
														{
															maxedCount++;
														}
														if (base.get_stat(app, chr, 1, 0) < 9999 && base.get_stat(app, chr, 1, 2) < 9999)
														{
															canRaise = 1;
														}
														else if (base.get_stat(app, chr, 1, 2) >= 9999)
														{
															maxedCount++;
														}
														if (canRaise != 0)
														{
															if (base.get_stat(app, chr, 0, 2) < 99999)
															{
																base.stat_add_set(app, chr, 0, amount, 1);
																applied++;
															}
															if (base.get_stat(app, chr, 1, 2) < 9999)
															{
																base.stat_add_set(app, chr, 1, amount, 1);
																applied++;
															}
														}
													}
													if (applied != 0)
													{
														usedCount++;
														totalGain += amount;
													}
													else if (useCount > 1)
													{
														break;
													}
												}
												app.dialogFlg = 2;
												if (usedCount == 0)
												{
													consumed = 0;
													if (gameSystem.japan)
													{
														if ((effect == 23 && maxedCount < 4) || (effect == 71 && maxedCount < 2))
														{
															base.dialog(app, "すでに最大値なので使用できません！");
														}
														else
														{
															app.diaSubStr = "使用できません！";
															if (effect == 23)
															{
																base.dialog(app, "全ステータスの基本値が最大値なので");
															}
															else
															{
																base.dialog(app, "ＨＰ、ＭＰの基本値が最大値なので");
															}
														}
													}
													else if ((effect == 23 && maxedCount < 4) || (effect == 71 && maxedCount < 2))
													{
														base.dialog(app, "Can't be used: already at max value!");
													}
													else
													{
														app.diaSubStr = "Can't be used!";
														if (effect == 23)
														{
															base.dialog(app, "Basic values for all statuses are at max values.");
														}
														else
														{
															base.dialog(app, "Basic values for HP and MP are at max value, so");
														}
													}
												}
												else
												{
													this.snd_req_sub(app, 17u, 1u);
													effectSound = 1;
													app.cptDrw |= 2;
													string mainText;
													if (gameSystem.japan)
													{
														if (effect == 23)
														{
															mainText = string.Format("ＳＴＲ、ＶＩＴ、ＩＮＴ、ＳＰＤが{0}増加しました。", base.get_str_large_num(app, totalGain, 1));
														}
														else
														{
															mainText = string.Format("最大ＨＰ、ＭＰが{0}増加しました。", base.get_str_large_num(app, totalGain, 1));
														}
														if (this.get_have_item_num(app, app.use_item_num, 0) - usedCount <= 0)
														{
															app.diaSubStr = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
														}
													}
													else
													{
														if (effect == 23)
														{
															mainText = string.Format("STR, VIT, INT & SPD increased by {0}.", base.get_str_large_num(app, totalGain, 1));
														}
														else
														{
															mainText = string.Format("Max HP & MP increased by {0}.", base.get_str_large_num(app, totalGain, 1));
														}
														if (this.get_have_item_num(app, app.use_item_num, 0) - usedCount <= 0)
														{
															app.diaSubStr = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
														}
													}
													base.dialog(app, mainText);
												}
											}
											else
											{
												// The remaining codes 17-21 raise one stat, stat id
												// effect - 17. With column 1 zero the raise is
												// fixed: 10 for max HP, 5 for max MP, 1 otherwise.
												// Otherwise it is random: HP 10-13, MP 7-10, others
												// 2-6.
												string[] enParamNames = new string[]
												{
													"Max HP",
													"Max MP",
													"STR",
													"VIT",
													"INT",
													"SPD"
												};
												string[] jpParamNames = new string[]
												{
													"最大ＨＰ",
													"最大ＭＰ",
													"ＳＴＲ",
													"ＶＩＴ",
													"ＩＮＴ",
													"ＳＰＤ"
												};
												int totalGain = 0;
												for (int n = 0; n < useCount; n++)
												{
													applied = 0;
													int baseValue = base.get_stat(app, chr, 0 + effect - 17, 0);
													statValue = base.get_stat(app, chr, 0 + effect - 17, 2);
													if (baseValue < maxValue && statValue < maxValue)
													{
														if (this.item_dat_tbl[app.have_item_list[app.itemIdx]][1] == 0)
														{
															amount = 1;
															if (effect == 17)
															{
																amount = 10;
															}
															else if (effect == 18)
															{
																amount = 5;
															}
														}
														else
														{
															amount = (short)(base.srnd(app) % 5u + 2u);
															if (effect == 17)
															{
																amount = (short)(base.srnd(app) % 4u + 10u);
															}
															else if (effect == 18)
															{
																amount = (short)(base.srnd(app) % 4u + 7u);
															}
														}
														base.stat_add_set(app, chr, effect - 17, amount, 1);
														app.cptDrw |= 2;
														if (soundPlayed == 0)
														{
															this.snd_req_sub(app, 17u, 1u);
															soundPlayed = 1;
														}
														effectSound = 1;
														applied++;
														totalGain += amount;
													}
													else
													{
														consumed = 0;
														// maxedCount becomes 1 only when the mode 0 value is
														// still under the cap while the mode 2 value has
														// reached it. That case picks the two-line message
														// naming the stat.
														if (baseValue < maxValue && statValue >= maxValue)
														{
															maxedCount = 1;
														}
													}
													if (applied != 0)
													{
														usedCount++;
													}
													else if (useCount > 1)
													{
														break;
													}
												}
												app.dialogFlg = 2;
												if (usedCount == 0)
												{
													if (gameSystem.japan)
													{
														if (maxedCount == 0)
														{
															base.dialog(app, "すでに最大値なので使用できません！");
														}
														else
														{
															app.diaSubStr = "使用できません！";
															base.dialog(app, string.Format("{0}の基本値が最大値なので", jpParamNames[effect - 17]));
														}
													}
													else if (maxedCount == 0)
													{
														base.dialog(app, "Can't be used: already at max value!");
													}
													else
													{
														app.diaSubStr = "Can't be used!";
														base.dialog(app, string.Format("Basic value of {0} is at max value.", enParamNames[effect - 17]));
													}
												}
												else
												{
													string mainText;
													if (gameSystem.japan)
													{
														mainText = string.Format("{0}が{1}増加しました。", jpParamNames[effect - 17], base.get_str_large_num(app, totalGain, 1));
														if (this.get_have_item_num(app, app.use_item_num, 0) - usedCount <= 0)
														{
															app.diaSubStr = string.Format("{0}を使い切りました｡", this.item_nam_tbl[app.use_item_num]);
														}
													}
													else
													{
														mainText = string.Format("{0} increased by {1}.", enParamNames[effect - 17], base.get_str_large_num(app, totalGain, 1));
														if (this.get_have_item_num(app, app.use_item_num, 0) - usedCount <= 0)
														{
															app.diaSubStr = string.Format("{0}: used up.", this.e_item_nam_tbl[app.use_item_num]);
														}
													}
													base.dialog(app, mainText);
												}
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 26)
									{
										// Code 26 requests scene 127 and closes the menu. When
										// map_escape_tbl for the current map (scr_hensu[260]) has
										// a negative first entry, scr_hensu[264] becomes 2 if it
										// was 0 and the item is kept. Any nonzero scr_hensu[264]
										// also keeps the item; a zero one resets ply_atr_now_eve
										// and bk_talk_id to -1.
										app.scr_hensu[3] = 127;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										if (this.map_escape_tbl[app.scr_hensu[260]][0] < 0)
										{
											if (app.scr_hensu[264] == 0)
											{
												app.scr_hensu[264] = 2;
											}
											consumed = 0;
										}
										app.item_use_mode = 0;
										if (app.scr_hensu[264] == 0)
										{
											app.ply_atr_now_eve = -1;
											app.bk_talk_id = -1;
										}
										else
										{
											consumed = 0;
										}
										this.kill_menu_ret_all(app);
										this.menu_bup_img_delete(app);
										this.shared_data.key_spr_not_draw = 0;
									}
									else if (effect == 65)
									{
										// Effect 65 lowers the gauge at 800+chr to zero; at zero it
										// is refused.
										if (app.scr_hensu[800 + chr] > 0)
										{
											app.scr_hensu[800 + chr] = 0;
											app.cptDrw |= 2;
											this.snd_req_sub(app, 17u, 1u);
											effectSound = 1;
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "これ以上下げられません！");
											}
											else
											{
												base.dialog(app, "Can't be reduced any more!");
											}
										}
									}
									else if (effect >= 66 && effect <= 69)
									{
										if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
										{
											for (int s = 0; s < useCount; s++)
											{
												applied = 0;
												// Codes 66-69 fill that gauge by
												// item_skill_gage_add_tbl[effect - 66], clamped to
												// the cap at scr_hensu[792+chr], and need a living
												// target.
												int maxValue = app.scr_hensu[792 + chr];
												if (app.scr_hensu[800 + chr] < maxValue)
												{
													short gauge = gameSystem.item_skill_gage_add_tbl[effect - 66];
													app.scr_hensu[800 + chr] += gauge;
													if (app.scr_hensu[800 + chr] > maxValue)
													{
														app.scr_hensu[800 + chr] = (short)maxValue;
													}
													app.cptDrw |= 2;
													if (soundPlayed == 0)
													{
														this.snd_req_sub(app, 3u, 1u);
														soundPlayed = 1;
													}
													effectSound = 1;
													applied++;
												}
												else
												{
													consumed = 0;
												}
												if (applied != 0)
												{
													usedCount++;
												}
												else if (useCount > 1)
												{
													break;
												}
											}
											if (usedCount == 0)
											{
												app.dialogFlg = 2;
												if (gameSystem.japan)
												{
													base.dialog(app, "すでに最大値なので使用できません！");
												}
												else
												{
													base.dialog(app, "Can't be used: already at max value!");
												}
											}
										}
										else
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used!");
											}
										}
									}
									else if (effect == 27)
									{
										// Code 27 counts unopened chests on the current map.
										// map_item_max_get gives the total. Bits from
										// tbx_bit_data_get(scr_hensu[299]) mark opened chests
										// among the 16 tbox_map_idx_tbl entries that belong to
										// this map. scr_hensu[1093] records 10 for no chests, 5
										// for some left (count in code_put_work[0]) and 6 for all
										// opened. Example: 3 chests, 1 opened gives "2 unopened".
										int openedCount = 0;
										int chestMax = this.map_item_max_get(app, app.scr_hensu[260]);
										if (chestMax == 0)
										{
											app.scr_hensu[1093] = 10;
										}
										else
										{
											int openedBits = base.tbx_bit_data_get(app, app.scr_hensu[299]);
											for (int s = 0; s < 16; s++)
											{
												if (app.tbox_map_idx_tbl[s] == app.scr_hensu[260] && (openedBits & 1 << (s & 31)) != 0)
												{
													openedCount++;
												}
											}
											if (chestMax - openedCount > 0)
											{
												app.code_put_work[0] = chestMax - openedCount;
												app.scr_hensu[1093] = 5;
											}
											else
											{
												app.scr_hensu[1093] = 6;
											}
										}
										app.dialogFlg = 2;
										int chestMsg = 0;
										// A value of 26 is refused with "Can't be used here".
										// Every other value shows its chest message and sends
										// analytics index 25.
										if (app.scr_hensu[1093] == 26)
										{
											consumed = 0;
											if (gameSystem.japan)
											{
												base.dialog(app, "ここでは使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used here!");
											}
										}
										else
										{
											if (app.scr_hensu[1093] == 6)
											{
												chestMsg = 3;
											}
											else if (app.scr_hensu[1093] == 5)
											{
												chestMsg = 4;
											}
											if (gameSystem.japan)
											{
												if (chestMsg == 0)
												{
													base.dialog(app, "ここには､宝箱はありません･･");
												}
												else if (chestMsg == 3)
												{
													base.dialog(app, "ここの宝箱は全て収集済みです！");
												}
												else if (chestMsg == 4)
												{
													base.dialog(app, string.Format("ここには､開けていない宝箱が{0}個あります！", app.code_put_work[0]));
												}
											}
											else if (chestMsg == 0)
											{
												base.dialog(app, "No treasure chests here...");
											}
											else if (chestMsg == 3)
											{
												base.dialog(app, "There are no more unopened treasure chests here!");
											}
											else if (chestMsg == 4)
											{
												base.dialog(app, string.Format("There are {0} unopened treasure chest(s) here!", app.code_put_work[0]));
											}
											this.analytics_send_idx(app, 25u, 1L);
										}
									}
									else if (effect == 70)
									{
										// Effect 70 opens the trust adjustment (the
										// selEqu/genCnt animation above) for the chosen member.
										// Character 0 is refused. selOpt is the target change
										// taken from pre_item_para_chg_tbl for this item and
										// character.
										keepMenu = 1;
										if (chr == 0)
										{
											consumed = 0;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "主人公には使用できません！");
											}
											else
											{
												base.dialog(app, "Can't be used on the main character!");
											}
										}
										else
										{
											app.selEqu = 10;
											app.selOpt = 0;
											app.selOptSta = 0;
											app.genFlg = (sbyte)chr;
											app.genCnt = 0;
											// The row whose column 0 equals the item id gives the
											// target change for this character in column chr. If
											// no row matches, selOpt stays 0 and the animation
											// finishes right after the 10-frame countdown.
											for (int s = 0; s < gameSystem.pre_item_para_chg_tbl.GetLength(0); s++)
											{
												if (gameSystem.pre_item_para_chg_tbl[s, 0] == app.have_item_list[app.itemIdx])
												{
													app.selOpt = gameSystem.pre_item_para_chg_tbl[s, chr];
													app.selOptSta = s;
													break;
												}
											}
										}
									}
									else if (effect == 62)
									{
										// Code 62 works like code 128 but writes scr_hensu[1096],
										// requests scene 132 and sends analytics index 24.
										app.scr_hensu[1095] = 0;
										app.scr_hensu[1096] = 200;
										app.scr_hensu[1096] *= gameSystem.cel_move_cnt;
										this.snd_req_sub(app, 17u, 1u);
										effectSound = 1;
										app.scr_hensu[3] = 132;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										this.kill_menu_ret_all(app);
										this.menu_bup_img_delete(app);
										this.shared_data.key_spr_not_draw = 0;
										this.analytics_send_idx(app, 24u, 1L);
									}
								}
								else
								{
									// Items without attribute bit 16 cannot be used from the menu.
									consumed = 0;
									app.dialogFlg = 2;
									if (gameSystem.japan)
									{
										base.dialog(app, "使用できません！");
									}
									else
									{
										base.dialog(app, "Can't be used!");
									}
								}
							}
							else if (app.selUse != 0)
							{
								consumed = 0;
							}
							// If no effect played a success sound, the cancel-style sound 9 plays
							// instead.
							if (effectSound == 0)
							{
								this.snd_req_sub(app, 9u, 1u);
							}
							if (consumed != 0 || applied > 0 || usedCount > 0)
							{
								// Removal is allowed when attribute bit 4 is clear or bit 32 is
								// set; otherwise the "can't be discarded" dialog is shown. For a
								// multiple use, item_chk_cnt carries usedCount into item_chk, and
								// item_reset then rebuilds the list.
								if ((itemAttr & 4) == 0 || (itemAttr & 32) != 0)
								{
									if (usedCount > 0)
									{
										app.item_chk_cnt = usedCount;
									}
									this.item_chk(app, app.have_item_list[app.itemIdx], 0);
									this.item_reset(app, 4, 2, 1);
									// When the stock hits zero with the menu open, no dialog up
									// and no keepMenu, use_item_wait_cnt 6 starts the
									// wait-then-close sequence at the top of this branch.
									if (this.get_have_item_num(app, app.use_item_num, 0) == 0)
									{
										if (keepMenu == 0 && app.mnuFlg != 0 && app.dialogFlg == 0)
										{
											app.use_item_wait_cnt = 6;
										}
										app.sftKeyChg2 = 0;
									}
								}
								else
								{
									app.dialogFlg = 2;
									if (gameSystem.japan)
									{
										base.dialog(app, "捨てられません！");
									}
									else
									{
										base.dialog(app, "Can't be discarded!");
									}
								}
							}
							// While a dialog is showing, not_flip_cnt is set to 1.
							if (app.dialogFlg != 0)
							{
								app.not_flip_cnt = 1;
							}
						}
						else if (keyAction >= 2 || (app.max_use_flg == 2 && (app.joyTrg & 1L) == 0L))
						{
							if (keyAction == 2)
							{
								this.snd_req_sub(app, 9u, 1u);
								app.max_use_mode = 0;
							}
							else if (keyAction == 3)
							{
								this.snd_req_sub(app, 9u, 1u);
								app.max_use_mode = 1;
							}
						}
						else
						{
							// Any other key in 1280 cancels item use. It clears bit 128 (and
							// sftKeyChg2) when the genFlg mode bit is not set, otherwise it clears
							// bit 268435456. In both cases the cursor returns to selGrp.
							this.snd_req_sub(app, 9u, 1u);
							app.use_item_num = -1;
							app.use_item_chr = -1;
							app.item_use_mode = 0;
							if ((app.mnuFlg & 268435456) == 0)
							{
								app.mnuFlg &= -129;
								app.sftKeyChg2 = 0;
							}
							else
							{
								app.mnuFlg &= -268435457;
							}
							this.efe_all_reset(0, 0);
							this.sel_ctrl_init(app, 1, app.selGrp, 5);
							app.sub_cock_draw_cancel_flg = 0;
						}
						if (noRedraw == 0)
						{
							app.cptDrw |= 2;
						}
					}
					else if (app.max_use_flg == 2 && (app.joyTrg & 192L) != 0L)
					{
						this.snd_req_sub(app, 8u, 1u);
						app.max_use_mode = (sbyte)((app.max_use_mode + 1) & 1);
					}
					else
					{
						// The cursor moves through sel_ctrl unless max_use_flg is 2. Pressing a
						// key in mask 9 without moving it, while max_use_flg is at least 1,
						// toggles the flag through (~x) & 3: 1 becomes 2 and 2 becomes 1.
						int prevSel = app.selUse;
						if (app.max_use_flg != 2)
						{
							app.selUse = base.sel_ctrl(app);
						}
						if (prevSel == app.selUse && app.max_use_flg >= 1 && (app.joyTrg & 9L) != 0L)
						{
							this.snd_req_sub(app, 8u, 1u);
							app.max_use_flg = (sbyte)((~app.max_use_flg) & 3);
						}
					}
				}
			}
			else if ((app.mnuFlg & 8192) != 0)
			{
				if (app.use_item_wait_cnt != 0)
				{
					if (app.use_item_wait_cnt > 1)
					{
						app.use_item_wait_cnt--;
					}
					if (app.use_item_wait_cnt <= 1 && (app.joyTrg & 34048L) != 0L)
					{
						if ((app.joyTrg & 1L) != 0L)
						{
							this.snd_req_sub(app, 9u, 1u);
						}
						else
						{
							this.snd_req_sub(app, 9u, 1u);
						}
						app.use_item_wait_cnt = 0;
						app.use_item_chr = -1;
						app.use_item_num = -1;
						app.item_use_mode = 0;
						app.mnuFlg &= -8193;
						this.efe_all_reset(0, 0);
						this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
						if (app.selMnu != 2)
						{
							app.show_chr_sel = 1;
							app.sub_cock_draw_cancel_flg = 0;
						}
					}
				}
				else
				{
					int keyAction = 0;
					// Member shortcuts in mask 1032192 pick the target slot directly. In mode 5
					// the sub-cursor is reinitialised over player_max. keyAction 1 makes the skill
					// fire in the same frame.
					if ((app.joyTrg & 1280L) == 0L && (app.joyTrg & 1032192L) != 0L)
					{
						int sc_key_idx = gameSystem.get_sc_key_idx(app.joyTrg & 1032192L);
						if (app.selUse != sc_key_idx)
						{
							app.selUse = sc_key_idx;
							if (app.item_use_mode == 5)
							{
								this.sel_ctrl_sub_init(app, 1, app.selUse, app.player_max, 1, 1);
								keyAction = 1;
							}
							else
							{
								keyAction = 1;
							}
						}
						else
						{
							keyAction = 1;
						}
					}
					if ((app.joyTrg & 1280L) != 0L || keyAction != 0)
					{
						if ((app.joyTrg & 2L) != 0L || keyAction != 0)
						{
							// A target is valid in mode 5, or in mode 6 with a nonzero selUse.
							if (app.item_use_mode == 5 || (app.selUse != 0 && app.item_use_mode == 6))
							{
								int spCost = 0;
								int curedKind = 0;
								app.joy_wait = 3L;
								int keepOpen = 0;
								// In this mode have_item_list holds skill ids. Skill table columns
								// used here: 2 is the type, 8 and 9 are effect codes, 3 is the
								// target scope and 7 a percentage. spCost uses the caster's battle
								// order index, and healValue uses the sum of three of the caster's
								// scr_hensu entries.
								int skillId = app.have_item_list[app.itemIdx];
								int skillType = this.skill_data_tbl[skillId][2];
								int effect1 = this.skill_data_tbl[skillId][8];
								int effect2 = this.skill_data_tbl[skillId][9];
								spCost = ace_shouhi_sp_get(app, this.btl_narabi_idx_get(app, app.use_item_chr), this.skill_data_tbl[skillId][0], skillId);
								int healValue = heel_hp_damage_get(app, app.scr_hensu[498 + app.use_item_chr] + app.scr_hensu[586 + app.use_item_chr] + app.scr_hensu[960 + app.use_item_chr], skillId, this.btl_narabi_idx_get(app, app.use_item_chr));
								int first;
								int last;
								// Type 10, or effect 6 or 133, targets the selected slot when
								// column 3 is 0 and every party slot otherwise. Any other skill
								// runs once with slot 0.
								if (skillType == 10 || effect1 == 6 || effect2 == 6 || effect1 == 133 || effect2 == 133)
								{
									if (this.skill_data_tbl[skillId][3] == 0)
									{
										first = app.selUse;
										last = first + 1;
									}
									else
									{
										first = 0;
										last = app.player_max;
									}
								}
								else
								{
									first = 0;
									last = 1;
								}
								int hitCount = 0;
								int chr = 0;
								for (int idx = first; idx < last; idx++)
								{
									chr = app.scr_hensu[269 + idx];
									// Effect 6 cures one status per member, bit 1024 first and bit
									// 512 only if 1024 was clear.
									if (effect1 == 6 || effect2 == 6)
									{
										if ((app.scr_hensu[1040 + chr] & 1024) != 0)
										{
											app.scr_hensu[1040 + chr] &= -1025;
											hitCount++;
											curedKind = 0;
										}
										else if ((app.scr_hensu[1040 + chr] & 512) != 0)
										{
											app.scr_hensu[1040 + chr] &= -513;
											hitCount++;
											curedKind = 1;
										}
									}
									else if (effect1 == 5 || effect2 == 5)
									{
										// Effect 5 needs any bit in 15872 and then keeps only bit
										// 16384 of the status word.
										if ((app.scr_hensu[1040 + chr] & 15872) != 0)
										{
											app.scr_hensu[1040 + chr] &= 16384;
											hitCount++;
										}
									}
									else if (effect1 == 133)
									{
										// Effect 133 toggles bit 16384 under the same rule as item
										// code 61. The dialog is raised for each member it
										// toggles.
										if ((app.scr_hensu[1040 + chr] & 16384) == 0)
										{
											app.scr_hensu[1040 + chr] |= 16384;
											app.scr_hensu[1029 + chr] = 0;
											hitCount++;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "浮遊状態が切り替わりました！");
											}
											else
											{
												base.dialog(app, "Drifting state changed!");
											}
										}
										else if (this.fly_down_chk(app, this.btl_narabi_idx_get(app, chr)) != 0)
										{
											app.scr_hensu[1040 + chr] &= -16385;
											app.scr_hensu[1029 + chr] = 0;
											hitCount++;
											app.dialogFlg = 2;
											if (gameSystem.japan)
											{
												base.dialog(app, "浮遊状態が切り替わりました！");
											}
											else
											{
												base.dialog(app, "Drifting state changed!");
											}
										}
									}
									else if (effect1 == 250 || effect2 == 250)
									{
										// Effect 250 warps like item code 128 but sets
										// encount_off_mode to 1. It pays the SP, adds skill
										// experience, bumps counter 1101 and closes the menu, then
										// returns from the method at once.
										app.scr_hensu[1095] = 0;
										app.scr_hensu[1094] = 200;
										app.scr_hensu[1094] *= gameSystem.cel_move_cnt;
										this.snd_req_sub(app, 17u, 1u);
										app.scr_hensu[3] = 135;
										app.scr_hensu[0] = 1;
										app.map_rewrite_flg = 1;
										app.mnuFlg = 0;
										app.scr_hensu[7] = 0;
										app.sftKeyChg = 0;
										app.sftKeyChg2 = 0;
										app.not_flip_cnt = 2;
										app.encount_off_mode = 1;
										app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]] -= (short)spCost;
										this.bskill_exp_add(app, this.btl_narabi_idx_get(app, app.use_item_chr), skillId);
										this.Update_Counter(app, 1101, 1);
										this.kill_menu_ret_all(app);
										this.menu_bup_img_delete(app);
										this.shared_data.key_spr_not_draw = 0;
										return;
									}
									// Healing needs type 10, a positive healValue, no effect 5 and
									// a living target. The cap comes from chr_para_get(..., 8),
									// limited to 99999. Effect 59 in column 8 heals a percentage
									// of the cap from column 7. Example: cap 5000 and column 7 at
									// 30 give 1500.
									if (skillType == 10 && healValue > 0 && effect1 != 5 && effect2 != 5 && base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > 0)
									{
										int maxValue = base.chr_para_get(app, chr, 8);
										if (maxValue > 99999)
										{
											maxValue = 99999;
										}
										if (this.skill_data_tbl[skillId][8] == 59)
										{
											healValue = maxValue * this.skill_data_tbl[skillId][7] / 100;
										}
										if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) < maxValue)
										{
											base.sint_add2(app, app.scr_hensu, 394 + chr, 1115 + chr, healValue);
											if (base.sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr) > maxValue)
											{
												base.sint_set2(app, app.scr_hensu, 394 + chr, 1115 + chr, maxValue);
											}
											hitCount++;
										}
									}
								}
								app.cptDrw |= 2;
								// If no member was affected, a refusal dialog and sound 9 follow.
								// The "Can't be used" wording applies when effect1 is 133, 5 or 6
								// and healValue is 0.
								if (hitCount == 0)
								{
									app.dialogFlg = 2;
									if ((effect1 == 133 || effect1 == 5 || effect1 == 6) && healValue == 0)
									{
										if (gameSystem.japan)
										{
											base.dialog(app, "使用できません！");
										}
										else
										{
											base.dialog(app, "Can't be used!");
										}
									}
									else if (gameSystem.japan)
									{
										base.dialog(app, "すでに最大値なので使用できません！");
									}
									else
									{
										base.dialog(app, "Can't be used: already at max value!");
									}
									this.snd_req_sub(app, 9u, 1u);
								}
								else
								{
									this.snd_req_sub(app, 3u, 1u);
									this.Update_Counter(app, 1101, 1);
									app.use_item_wait_cnt = 0;
									// On success the SP cost is taken from MP at 410 plus the
									// character in party slot show_chr. If what remains is below
									// spCost and no dialog is up, the wait-then-close sequence
									// starts. Example: 12 MP with cost 10 leaves 2, so skill use
									// closes.
									app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]] -= (short)spCost;
									this.bskill_exp_add(app, this.btl_narabi_idx_get(app, app.use_item_chr), skillId);
									if (app.scr_hensu[410 + app.scr_hensu[269 + app.show_chr]] < spCost && keepOpen == 0 && app.mnuFlg != 0 && app.dialogFlg == 0)
									{
										app.use_item_wait_cnt = 6;
									}
								}
								if (app.dialogFlg != 0)
								{
									app.not_flip_cnt = 1;
								}
							}
						}
						// The cancel bit, or mode 6 with slot 0 selected, leaves skill mode and
						// returns the cursor to selGrp.
						if ((app.joyTrg & 1L) != 0L || (app.selUse == 0 && app.item_use_mode == 6))
						{
							this.snd_req_sub(app, 9u, 1u);
							app.mnuFlg &= -8193;
							app.item_use_mode = 0;
							this.efe_all_reset(0, 0);
							this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max);
							if (app.selMnu != 2)
							{
								app.show_chr_sel = 1;
								app.sub_cock_draw_cancel_flg = 0;
							}
						}
						app.cptDrw |= 2;
					}
					else
					{
						app.selUse = base.sel_ctrl(app);
					}
				}
			}
			else if ((app.mnuFlg & 2) != 0)
			{
				// mnuFlg bit 2 means a submenu is open, and menu_exec(app, 0) runs it each frame.
				// The cancel bit or menu_ret_req_flg asks it to step back through menu_exec(app,
				// 2). Going back is blocked by menu_ret_cancel_flg or while the menu is still
				// sliding.
				app.cptDrw |= 2;
				if (((app.joyTrg & 1L) != 0L || this.menu_ret_req_flg != 0) && this.menu_ret_cancel_flg == 0 && app.menu_pos_spd_x == 0)
				{
					this.menu_ret_req_flg = 0;
					// An open mnuFlg bit 64 layer is closed first, with nothing else done. In
					// gamPha 20 it also sets battle_flg.
					if ((app.mnuFlg & 64) != 0)
					{
						this.snd_req_sub(app, 9u, 1u);
						app.mnuFlg &= -65;
						if (app.gamPha == 20)
						{
							app.battle_flg = true;
						}
					}
					else
					{
						if (app.gamPha == 10)
						{
							app.cptDrw |= 8;
						}
						this.menu_exec(app, 2);
						// menu_ret_snd_cancel_flg suppresses one back sound and is cleared once
						// used.
						if (this.menu_ret_snd_cancel_flg == 0)
						{
							this.snd_req_sub(app, 9u, 1u);
						}
						else
						{
							this.menu_ret_snd_cancel_flg = 0;
						}
						// delegate_idx 0 means the submenu has returned to the top. In battle
						// (phase KEY_DIR_20) the menu closes straight back to the battle command cursor.
						if (gameSystem.delegate_idx == 0)
						{
							if (app.gamPha == KEY_DIR_20)
							{
								app.mnuFlg = 0;
								app.map_rewrite_flg = 1;
								app.scr_hensu[7] = 0;
								app.joyTrg &= -257L;
								app.not_flip_cnt = 2;
								app.btl_jump = 0;
								app.sftKeyChg = 0;
								app.sftKeyChg2 = 0;
								this.sel_ctrl_sub_init(app, 0, app.selBtlBk, 4, 1, 1);
								app.ply_stat_draw_flg = 1;
								app.sync_time = 80;
								app.ply_stat_draw_flg = 2;
								this.menu_bup_sub_img_del(app);
							}
							else if (app.kakin_jump_flg != 0 || app.review_flg != 0)
							{
								app.sftKeyChg = 3;
								app.sftKeyChg2 = 0;
								app.review_flg = 0;
								app.kakin_jump_flg = 0;
								app.map_rewrite_flg = 1;
								app.mnuFlg = 0;
								app.cptDrw &= -33;
								app.scr_hensu[7] = 0;
								app.joyTrg &= -257L;
								app.selSys = app.selEqu;
								app.selGrp = app.selUse;
								app.selAsk = app.selSubMnu;
								this.kakin_sel_ctrl_init(app, app.selGrp);
							}
							else if (app.scut_save_flg != 0)
							{
								app.scut_save_flg = 0;
								app.menu_act_time = 1;
								app.not_flip_cnt = 1;
							}
							else
							{
								// The usual case clears bits 2 and 16 (mask 18), the same bits set
								// when a submenu opens, so control returns to the top grid.
								app.mnuFlg &= -19;
								app.map_rewrite_flg = 1;
								app.sftKeyChg2 = 0;
							}
						}
					}
				}
				else
				{
					this.menu_exec(app, 0);
				}
			}
			else if ((app.joyTrg & 1L) != 0L)
			{
				this.snd_req_sub(app, 9u, 1u);
				// In character-select mode, cancel goes back to menu selection, a grid of 12
				// entries with 6 per row.
				if (app.show_chr_sel != 0)
				{
					app.show_chr_sel = 0;
					this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
					app.sftKeyChg2 = 0;
				}
				else
				{
					// Otherwise the menu starts to close: menu_act_time becomes 10 and
					// menu_move_time staggers the twelve entries. The loops give entries 0-11 the
					// values 1,3,5,5,3,1,5,3,1,1,3,5.
					app.menu_act_time = 10;
					for (int idx = 0; idx <= 2; idx++)
					{
						app.menu_move_time[idx] = 5 - (2 - idx) * 2;
					}
					for (int idx = 5; idx > 2; idx--)
					{
						app.menu_move_time[idx] = 5 - (idx - 2 - 1) * 2;
					}
					for (int idx = 8; idx > 5; idx--)
					{
						app.menu_move_time[idx] = 5 - (idx - 5 - 1) * 2;
					}
					for (int idx = 9; idx <= 11; idx++)
					{
						app.menu_move_time[idx] = 5 - (11 - idx) * 2;
					}
				}
			}
			else if ((app.joyTrg & 2L) != 0L || ((app.joyTrg & 52613332992L) != 0L && app.menu_act_time == 0))
			{
				int keyAction = 0;
				bool locked = false;
				// On the grid, keys in mask 201326592 give keyAction 2 (twitter_req) and keys in
				// 51539607552 give 3 (party rotation). Keys in 67092480 pick selMnu directly and
				// clear both extra-button focus flags.
				if (app.show_chr_sel == 0 && (app.joyTrg & 2L) == 0L)
				{
					if ((app.joyTrg & 201326592L) != 0L)
					{
						keyAction = 2;
					}
					else if ((app.joyTrg & 51539607552L) != 0L)
					{
						keyAction = 3;
					}
					else
					{
						int sc_key_idx = gameSystem.get_sc_key_idx(app.joyTrg & 67092480L);
						gameSystem.twitter_button_flg = 0;
						app.top_change_menu_flg = 0;
						if (app.selMnu != sc_key_idx)
						{
							app.selMnu = sc_key_idx;
							this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
						}
					}
				}
				else if (app.show_chr_sel != 0 && (app.joyTrg & 2L) == 0L)
				{
					// In character select, a member shortcut changes show_chr. Without touch_mode
					// it also plays the cursor sound and sets keyAction 1, which stops the submenu
					// opening this frame. A menu shortcut in mask 1072693248 moves selMnu, offset
					// by 6.
					if ((app.joyTrg & 1032192L) != 0L)
					{
						int sc_key_idx = gameSystem.get_sc_key_idx(app.joyTrg & 1032192L);
						if (app.show_chr != sc_key_idx)
						{
							app.show_chr = (sbyte)sc_key_idx;
							if (gameSystem.touch_mode == 0)
							{
								this.snd_req_sub(app, 8u, 1u);
								keyAction = 1;
							}
						}
					}
					else if ((app.joyTrg & 1072693248L) != 0L)
					{
						int sc_key_idx = gameSystem.get_sc_key_idx(app.joyTrg & 1072693248L) - 6;
						if (app.selMnu != sc_key_idx)
						{
							app.selMnu = sc_key_idx;
							this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 5, 1);
							app.show_chr_sel = 0;
							if (gameSystem.touch_mode == 0)
							{
								keyAction = 1;
								this.snd_req_sub(app, 8u, 1u);
							}
						}
						else
						{
							keyAction = 1;
						}
					}
				}
				if (keyAction == 0 || keyAction == 2 || keyAction == 3)
				{
					// initFuncs is indexed by selMnu, so selMnu must stay within 0-11.
					gameSystem.Delegate[] initFuncs = new gameSystem.Delegate[]
					{
						new gameSystem.Delegate(this.menu_item_init),
						new gameSystem.Delegate(this.menu_soubi_init),
						new gameSystem.Delegate(this.menu_stat_init),
						new gameSystem.Delegate(this.menu_memo_init),
						new gameSystem.Delegate(this.menu_nurture_init),
						new gameSystem.Delegate(this.menu_custom_init),
						new gameSystem.Delegate(this.menu_skill_init),
						new gameSystem.Delegate(this.menu_senryaku_init),
						new gameSystem.Delegate(this.menu_sys_init),
						new gameSystem.Delegate(this.menu_help_init),
						new gameSystem.Delegate(this.menu_farm_init),
						new gameSystem.Delegate(this.menu_kakin_init)
					};
					if (app.show_chr_sel == 0 && app.menu_act_time == 0)
					{
						if ((gameSystem.twitter_button_flg != 0 && keyAction == 0) || keyAction == 2)
						{
							this.snd_req_sub(app, 9u, 1u);
							this.twitter_req(app, 0);
						}
						else if ((app.top_change_menu_flg != 0 && keyAction == 0) || keyAction == 3)
						{
							// Rotation needs more than one member and no battle entry. The first
							// slot moves to the end: [A,B,C] becomes [B,C,A]. image_ptn[1] is then
							// refreshed from the new leader.
							if (app.player_max > 1 && app.btl_jump == 0)
							{
								this.snd_req_sub(app, 9u, 1u);
								int firstChr = app.scr_hensu[269];
								int idx;
								for (idx = 0; idx < (app.player_max - 1); idx++)
								{
									app.scr_hensu[269 + idx] = app.scr_hensu[269 + idx + 1];
								}
								app.scr_hensu[269 + idx] = (short)firstChr;
								app.image_ptn[1] = base.get_ply_ptn(app, app.scr_hensu[269]);
							}
						}
						else
						{
							// A menu is locked when it is entry 11 with crack_flg set, when
							// main_menu_lock_chk returns 0, or when it is entry 4 with
							// scr_flg[100] set.
							if ((app.selMnu == 11 && this.shared_data.crack_flg != 0) || (this.main_menu_lock_chk(app, app.selMnu) == 0 || (app.selMnu == 4 && app.scr_flg[100] != 0)))
							{
								locked = true;
							}
							if (!locked)
							{
								this.snd_req_sub(app, 9u, 1u);
								app.cptDrw &= -9;
								// Opening sets mnuFlg bits 2 and 16 and resets every cursor and
								// item-use field before the menu's init delegate runs.
								app.mnuFlg |= 18;
								app.itemIdxSta = 0;
								app.itemIdx = 0;
								app.show_stat_sel = 0;
								app.show_chr = 0;
								app.selGrp = 0;
								app.selSys = 0;
								app.selCurPos = -1;
								app.selCurSubPos = -1;
								app.item_use_mode = 0;
								app.use_item_num = -1;
								app.use_item_chr = -1;
								app.selEqu = 0;
								app.selUse = 0;
								app.selSubMnu = 0;
								app.sftKeyChg2 = 0;
								if (app.gamPha == 10)
								{
									app.cptDrw |= 2;
								}
								initFuncs[app.selMnu](app);
							}
						}
					}
					else if (app.show_chr_sel != 0)
					{
						// Opening from character select skips those resets, so the chosen show_chr
						// carries into the submenu.
						this.snd_req_sub(app, 9u, 1u);
						app.mnuFlg |= 18;
						initFuncs[app.selMnu](app);
					}
				}
			}
			else if (app.show_chr_sel == 0 && app.menu_act_time == 0)
			{
				// With no trigger, held keys (joyCnt) move focus among the grid and the two extra
				// buttons. From the twitter_button_flg button, bit 1 goes to entry 8 and bit 8 to
				// the top_change_menu_flg button.
				if (gameSystem.twitter_button_flg != 0)
				{
					if ((app.joyCnt & 1L) != 0L)
					{
						this.snd_req_sub(app, 8u, 1u);
						app.selMnu = 8;
						this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
						gameSystem.twitter_button_flg = 0;
					}
					else if ((app.joyCnt & 8L) != 0L)
					{
						this.snd_req_sub(app, 8u, 1u);
						gameSystem.twitter_button_flg = 0;
						app.top_change_menu_flg = 1;
					}
				}
				else if (app.top_change_menu_flg != 0)
				{
					// From the top_change_menu_flg button, bit 1 goes to the twitter_button_flg
					// button when sys_save[72] is set, or to entry 6 when it is not. Bit 8 goes to
					// entry 0.
					if ((app.joyCnt & 1L) != 0L)
					{
						this.snd_req_sub(app, 8u, 1u);
						if (app.sys_save[72] != 0)
						{
							gameSystem.twitter_button_flg = 1;
						}
						else
						{
							app.selMnu = 6;
							this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
						}
						app.top_change_menu_flg = 0;
					}
					else if ((app.joyCnt & 8L) != 0L)
					{
						this.snd_req_sub(app, 8u, 1u);
						app.selMnu = 0;
						this.sel_ctrl_sub_init(app, 2, app.selMnu, 12, 6, 1);
						app.top_change_menu_flg = 0;
					}
				}
				else
				{
					int prevMnu = app.selMnu;
					app.selMnu = base.sel_ctrl(app);
					// prevMnu / 6 is the grid row. Bit 1 from row 0 focuses the
					// top_change_menu_flg button. Bit 8 from row 1 focuses that button when
					// sys_save[72] is 0 and the twitter_button_flg button when it is set. Example:
					// prevMnu 7 is row 1.
					if ((prevMnu / 6 == 0 && (app.joyCnt & 1L) != 0L) || (app.sys_save[72] == 0 && prevMnu / 6 == 1 && (app.joyCnt & 8L) != 0L))
					{
						app.top_change_menu_flg = 1;
					}
					if (app.sys_save[72] != 0 && prevMnu / 6 == 1 && (app.joyCnt & 8L) != 0L)
					{
						gameSystem.twitter_button_flg = 1;
					}
				}
			}
			else if (app.show_chr_sel != 0 && (app.joyCnt & 192L) != 0L)
			{
				// In character select, keys in mask 192 move show_chr through sel_ctrl.
				app.show_chr = (sbyte)base.sel_ctrl(app);
			}
		}
		// On the field with only mnuFlg bit 2 set, cptDrw bit 1 is added as well.
		if (app.gamPha == 10 && app.mnuFlg == 2)
		{
			app.cptDrw |= 1;
		}
		// Every active mnuFlg bit is merged into cptDrw on each frame that reaches this point.
		app.cptDrw |= app.mnuFlg;
	}
}
