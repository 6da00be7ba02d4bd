/*
 * Draws the overlay layers for one frame of the game screen and returns a mask of the layers it
 * drew. cock_wrt reads the requested layers as bits of flg and, for each set bit, calls the
 * matching drawer: the battle status strip, script messages and names, full-screen tints, the
 * paid-item menu, the main menu, the item and skill use panel, battle results, name input, the
 * shop and character portraits. A layer can clear bits in flg to hold back a layer drawn later.
 * The script-message layer can add bits from app.cptDrw. The result also picks up whatever the
 * callees left in app.clrDrw.
 */
using System;

    public partial class gameSystem
	{
		/// <summary>
		/// flg is the request mask and is changed locally as layers suppress or enable later ones.
		/// The return value holds one bit for each layer handled plus app.clrDrw. Because layers
		/// are drawn in the order of the code, overlays handled further down paint over those above
		/// them.
		/// </summary>
		private int cock_wrt(GameLib app, int flg)
		{
			// Result mask. Each handled section ORs its own bit or bits in here.
			int ax = 0;
			int b;
			int c;
			int d;
			int e;
			int f;
			// g and h hold the party card position in the item-use panel and start at 0 only so
			// they are definitely assigned.
			int g = 0;
			int h = 0;
			// clrDrw is cleared on entry, so that only bits set by callees during this call are
			// merged into the result at the end.
			app.clrDrw = 0;
			app.draw_name_flg = false;
			if ((flg & 1) != 0)
			{
				ax |= 1;
			}
			// Bit 2 draws the battle status strip, but only in the three game phases tested here
			// and only while no result screen, jump or battle end is active.
			if ((flg & 2) != 0)
			{
				if (app.gamPha == KEY_DIR_20 || app.gamPha == KEY_DIR_ALL || app.gamPha == KEY_DIR_MAX)
				{
					if (!(app.btl_result_flg || app.btl_jump == 1 || app.btl_end_flg))
					{
						// In battle phases 8 and 9 a backdrop window covering the whole screen is
						// drawn first. It is widened by screen_ofy on both sides so it still fills
						// the screen when there is a vertical offset.
						if (app.btl_pha == 9 || app.btl_pha == 8)
						{
							window_draw(app, 0, -5 - this.screen_ofy, 960, 650 + this.screen_ofy * 2, KEY_DIR_18, 11, 100);
						}
						// The x position centres the party: with btl_ply_max 3 it is 375 - 2*105 =
						// 165. The y position moves up by 70 for each count left in
						// command_ini_wait_time, so the strip slides into view as that counter
						// falls.
						ply_stat_one_draw_sub(app, 375 - (app.btl_ply_max - 1) * 105, -this.screen_ofy - app.command_ini_wait_time * 70, 1);
						// Count-down timer used by the status drawer. It stops at zero and is
						// never decremented below it.
						if (app.draw_stat_str_chg_tim != 0)
						{
							app.draw_stat_str_chg_tim--;
						}
					}
				}
				// When the menu bit KEY_DIR_2 is also requested, the message window bit 8 is
				// cleared from flg so the window further down is skipped. Bit 8 is still reported
				// in ax as handled.
				if ((flg & KEY_DIR_2) != 0)
				{
					flg &= -9;
					ax |= 8;
				}
				ax |= 2;
			}
			// Script-message request. scr_msg_code_set runs here, before the tint and menus are
			// drawn. The text itself is drawn much later, by scr_msg_draw, so that it sits above
			// those layers.
			if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
			{
				scr_msg_code_set(app);
				// Only the low 7 bits of efe_draw_flg are compared, so a value with bit 128 set
				// still matches. For any of the listed effect codes the message window (bit 8) is
				// hidden, unless mov_next_flg is set.
				if ((app.efe_draw_flg & 127) == 2 || (app.efe_draw_flg & 127) == 3 || (app.efe_draw_flg & 127) == 1 || (app.efe_draw_flg & 127) == 14 || (app.efe_draw_flg & 127) == KEY_DIR_SC_DN || (app.efe_draw_flg & 127) == KEY_DIR_2 || (app.efe_draw_flg & 127) == KEY_DIR_1)
				{
					if (!app.mov_next_flg)
					{
						flg &= -9;
					}
				}
				ax |= SYS_KEY_BUTTON_MOVE_END;
			}
			// A nonzero scr_flg[KEY_DIR_MAX] turns on a full-screen colour tint in field phases.
			// The value minus one is used as shared_data.alpha_mode while the tint is filled, and
			// the mode is reset to 0 right after.
			if (app.scr_flg[KEY_DIR_MAX] != 0)
			{
				if (app.gamPha == KEY_DIR_SC_DN || app.gamPha == KEY_DIR_26)
				{
					// Bit 4096 of app.cptDrw holds back the tint, the fade step and the mini map
					// for this frame.
					if ((app.cptDrw & 4096) == 0)
					{
						shared_data.alpha_mode = (sbyte)(0 + (app.scr_flg[KEY_DIR_MAX] - 1));
						// The tint colour comes from the packed value at scr_hensu index 262. Its
						// bytes are masked out and placed back into the colour word, with the
						// opacity byte added from the percentage in scr_flg[USER_KEY_BUTTON_MAX].
						b = sint_get(app, app.scr_hensu, 262);
						// The opacity is scaled from percent to 0..255 and then masked to one
						// byte. For example, 50 gives 50*255/100 = 127, and 100 gives 255.
						fillRectRGB(0, 0, 960, 640, ((b & 255) & 255) | (((b >> 8) & 255) & 255) << 8 | (((b >> KEY_DIR_2) & 255) & 255) << KEY_DIR_2 | (app.scr_flg[USER_KEY_BUTTON_MAX] * 255 / 100 & 255) << KEY_DIR_10, 0, 1);
						// A fade in progress: data_FlgHalfDrawAlphaWait counts the frames left.
						// The fill above has already used the old level, so each new level shows
						// on the next frame.
						if (app.data_FlgHalfDrawAlphaWait > 0)
						{
							// On the last frame the level is set exactly to the target
							// data_FlgHalfDrawAlphaObj, so rounding in the steps cannot leave it
							// off target. A target of 0 also turns the tint off.
							if (app.data_FlgHalfDrawAlphaWait == 1)
							{
								app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)app.data_FlgHalfDrawAlphaObj;
								if (app.scr_flg[USER_KEY_BUTTON_MAX] == 0)
								{
									app.scr_flg[KEY_DIR_MAX] = 0;
								}
							}
							else
							{
								// The work value is fixed point with 4096 per percent. For
								// example, with Add 40960 the level rises by 10 each frame. The
								// cast to sbyte limits the stored level to -128..127.
								app.data_FlgHalfDrawAlphaWork += app.data_FlgHalfDrawAlphaAdd;
								app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)(app.data_FlgHalfDrawAlphaWork / 4096f);
							}
							app.data_FlgHalfDrawAlphaWait--;
						}
						shared_data.alpha_mode = 0;
						i3d_flush(app);
						// The mini map is drawn over the tint only when no menu is open, the
						// script is not locked, no message wait is pending and scr_hensu[301] is
						// 0.
						if (app.mnuFlg == 0 && !Scr_lock_chk(app) && app.scr_msg_wait == 0 && app.scr_hensu[301] == 0)
						{
							mini_map_draw(app);
						}
					}
				}
			}
			// A scr_flg[59] of 2 fills the screen with colour 0, and 4 fills it with 16777215
			// (0xFFFFFF). This happens only in field phases and when no menu is open.
			if (app.scr_flg[59] == 2 || app.scr_flg[59] == 4)
			{
				if (app.gamPha == KEY_DIR_SC_DN || app.gamPha == KEY_DIR_26)
				{
					if (app.mnuFlg == 0)
					{
						if (app.scr_flg[59] == 2)
						{
							__setColor(app, 0);
						}
						else
						{
							__setColor(app, 16777215);
						}
						this._fillRect(0, 0, 960, 640);
					}
				}
			}
			// 67108864 is bit 26. The mask -1065 is ~1064, which clears bits 8, 32 and 1024 of
			// flg. The message window is therefore skipped, and kakin_menu_draw receives the
			// reduced mask.
			if ((flg & 67108864) != 0)
			{
				flg &= -1065;
				kakin_menu_draw(app, flg);
				ax |= 67108864;
			}
			// The main menu is skipped while kakin_shop_flg is set. When KEY_DIR_2 is also
			// requested its bit is left out of ax, because the KEY_DIR_2 block below reports it
			// instead.
			if ((flg & KEY_DIR_18) != 0 && app.kakin_shop_flg == 0)
			{
				menu_main_draw(app, 0, flg);
				if ((flg & KEY_DIR_2) == 0)
				{
					ax |= KEY_DIR_18;
				}
			}
			if ((flg & KEY_DIR_2) != 0)
			{
				menu_exec(app, 1);
				ax |= KEY_DIR_2;
			}
			// 268443776 combines bits 128, 8192 and 268435456 (bit 28). Any one of them opens the
			// item and skill use panel. Bit 28 alone later chooses the alternate prompt branch,
			// and all three bits are reported together at the end.
			if ((flg & 268443776) != 0)
			{
				int l = 1245165;
				// With l equal to 19*65535, this works out to exactly 1900: 124516500 is
				// 1900*65535, and the added 58982 is less than 65535, so integer division drops
				// it.
				int p = (l * 100 + 58982) / 65535;
				c = 0;
				while (c < app.player_max)
				{
					// The party cards are 200 apart and centred on 480. With player_max 3 they
					// start at x = 180, 380 and 580, all on row 569.
					g = 380 - 100 * (app.player_max - 1) + c * 200;
					h = 569;
					d = 4096;
					e = 0;
					// A card is highlighted (e = 1) when it is the selected target, or when the
					// mode targets the whole party (modes 6 and 2). In both cases
					// sys_save[KEY_DIR_17] must be nonzero.
					if (app.selUse == c || app.item_use_mode == 6 || app.item_use_mode == 2)
					{
						if (app.sys_save[KEY_DIR_17] != 0)
						{
							e = 1;
						}
					}
					draw_ptn_sub2(app, 127, g, h, p, 71, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					// In modes 6 and 2 every card is drawn highlighted, whatever the sys_save
					// setting. The other modes use the e computed above.
					if (app.item_use_mode == 6 || app.item_use_mode == 2)
					{
						ply_stat_one_draw(app, g, h, c, 6, 1);
					}
					else
					{
						ply_stat_one_draw(app, g, h, c, 6, e);
					}
					// In modes 5 and 6 a frame is drawn around the card of app.show_chr as well.
					if (app.item_use_mode == 5 || app.item_use_mode == 6)
					{
						if (c == app.show_chr)
						{
							window_draw(app, g, h, 90, 66, SYS_KEY_BUTTON_ON, 11, 100);
						}
					}
					c++;
				}
				// While use_item_wait_cnt is nonzero the panel shows only an "exhausted" notice in
				// place of the selection. Modes 1 and 2 name the used-up item, and any other mode
				// reports a lack of MP.
				if (app.use_item_wait_cnt != 0)
				{
					fillRectRGB(0, 0, 960, 544, 2130706432, 0, 1);
					window_draw(app, 8, 205, 944, 230, 8, 5, 100);
					setFont(0, KEY_DIR_18);
					__setColor(app, 16711680);
					setShadowColor(app, 0);
					if (japan)
					{
						if (app.item_use_mode == 1 || app.item_use_mode == 2)
						{
							string i = string.Format("{0}を使い切りました｡", item_nam_tbl[app.use_item_num]);
							drawString_sub(app, i, 480, 307, 9);
						}
						else
						{
							drawString_sub(app, "ＭＰが足りなくなりました。", 480, 307, 9);
						}
					}
					else if (app.item_use_mode == 1 || app.item_use_mode == 2)
					{
						string i = string.Format("{0}: used up.", e_item_nam_tbl[app.use_item_num]);
						drawString_sub(app, i, 480, 307, 9);
					}
					else
					{
						drawString_sub(app, "No longer enough MP.", 480, 307, 9);
					}
					// The advance marker bobs down by 0..4 pixels, one step every 4 ticks of
					// sysTim. The sys_key_req call then makes the whole screen one tap area for
					// key KEY_DIR_1.
					draw_ptn(app, 225, 860, 355 + app.sysTim / 4 % 5);
					sys_key_req(KEY_DIR_1, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
					setFont(0, KEY_DIR_10);
				}
				else
				{
					// The selection widgets are drawn only while no dialog is open. The summary
					// card at the bottom is drawn in both cases.
					if (app.dialogFlg == 0)
					{
						fillRectRGB(0, 0, 960, 534, 2130706432, 0, 1);
						if (app.item_use_mode == 6 || app.item_use_mode == 2)
						{
							// In modes 6 and 2 the yes/no prompt is shown. When max_use_flg is 2
							// the cursor index becomes -1, so no option is marked as selected.
							c = app.selUse;
							if (app.max_use_flg == 2)
							{
								c = -1;
							}
							if (japan)
							{
								// Mode 2 with an item whose category (item_dat_tbl column 2)
								// equals KEY_DIR_27 uses prompt table KEY_DIR_SC_UP. Otherwise
								// table 11 is used.
								if (app.item_use_mode == 2 && item_dat_tbl[app.use_item_num][2] == KEY_DIR_27)
								{
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_SC_UP], menu_sel_ans_str_tbl[KEY_DIR_SC_UP], 2, c, 14, 0);
								}
								else
								{
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[11], menu_sel_ans_str_tbl[11], 2, c, 14, 0);
								}
							}
							else if (app.item_use_mode == 2 && item_dat_tbl[app.use_item_num][2] == KEY_DIR_27)
							{
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_SC_UP], e_menu_sel_ans_str_tbl[KEY_DIR_SC_UP], 2, c, 14, 0);
							}
							else
							{
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[11], e_menu_sel_ans_str_tbl[11], 2, c, 14, 0);
							}
						}
						else if ((flg & 268435456) != 0)
						{
							// A nonzero genFlg is a 1-based character index. This branch shows
							// that character's portrait, name and two response lines in place of a
							// plain target list.
							if (app.genFlg != 0)
							{
								window_draw(app, 8, 205, 944, 230, 8, 5, 100);
								f = 0;
								// The portrait variant comes from the sign of selOpt: 3 when it is
								// positive, 1 when it is negative, 0 when it is zero.
								if (app.selOpt > 0)
								{
									f = 3;
								}
								else if (app.selOpt < 0)
								{
									f = 1;
								}
								menu_bup_draw_sub(app, 14, 211, app.genFlg, 5, f, 0, 0, -1);
								__setColor(app, 16777215);
								setShadowColor(app, 0);
								drawString_sub(app, get_chr_name(app, app.genFlg), 281, 250, 8);
								if (japan)
								{
									c = 0;
									while (c < 2)
									{
										// The response lines come in pairs. Row genFlg-1, columns
										// selOptSta*2 and selOptSta*2+1, so selOptSta 2 reads
										// columns 4 and 5.
										drawString_sub(app, get_pname_chg(app, pre_response_tbl[app.genFlg - 1][(app.selOptSta << 1) + c]), 281, 284 + c * KEY_DIR_20, 8);
										c++;
									}
								}
								else
								{
									c = 0;
									while (c < 2)
									{
										drawString_sub(app, get_pname_chg(app, e_pre_response_tbl[app.genFlg - 1][(app.selOptSta << 1) + c]), 281, 284 + c * KEY_DIR_20, 8);
										c++;
									}
								}
								draw_ptn(app, 212, 282, 356);
								draw_ptn(app, 213, 468, 356);
								// The gauge shows the stored value for the character plus the
								// pending change genCnt, clamped to 0..100. For example, 95 + 10
								// shows 100, and 3 - 5 shows 0.
								f = app.scr_hensu[KEY_DIR_25 + app.genFlg - 1] + app.genCnt;
								if (f < 0)
								{
									f = 0;
								}
								else if (f > 100)
								{
									f = 100;
								}
								stat_gage_draw(app, f, 100L, 326, 363, 4);
								draw_kazu_str_sub(app, f, 1, 548, 362, 1, 8, KEY_DIR_8);
								// The advance marker and a tap area 640 high covering the full
								// width appear only when selEqu is 9999 and the pending change has
								// reached selOpt.
								if (app.selEqu == 9999 && app.genCnt == app.selOpt)
								{
									draw_ptn(app, 225, 860, 355 + app.sysTim / 4 % 5);
									sys_key_req(KEY_DIR_1, -this.screen_ofx, 0, this.screen_width, 640, 1, 2);
								}
							}
							else if (japan)
							{
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_24], menu_sel_ans_str_tbl[KEY_DIR_24], app.player_max, app.selUse, 14, 0);
							}
							else
							{
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_24], e_menu_sel_ans_str_tbl[KEY_DIR_24], app.player_max, app.selUse, 14, 0);
							}
						}
						else
						{
							// Default case: choose which party member uses the item. The cursor is
							// hidden (-1) when max_use_flg is 2, as in the prompt above.
							c = app.selUse;
							if (app.max_use_flg == 2)
							{
								c = -1;
							}
							if (japan)
							{
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[10], menu_sel_ans_str_tbl[10], app.player_max, c, 14, 0);
							}
							else
							{
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[10], e_menu_sel_ans_str_tbl[10], app.player_max, c, 14, 0);
							}
							// For items of category 76 a mark is drawn over each member's button.
							// Pattern KEY_DIR_22 is used when the bit for that item's skill
							// (column 1, plus one) is clear in the member's bit field in
							// scr_hensu. Pattern KEY_DIR_20 is used when the bit is set.
							if (item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 76)
							{
								c = 0;
								while (c < app.player_max)
								{
									if (sint_bit_get(app, app.scr_hensu, 602 + app.scr_hensu[269 + c] * KEY_DIR_1, KEY_DIR_1, item_dat_tbl[app.have_item_list[app.itemIdx]][1] + 1) == 0)
									{
										// The button x positions come from row 5 + player_max - 1
										// of sel_btn_pos_tbl: column 0 is the first button's
										// offset and column 2 is the step between buttons.
										draw_ptn(app, KEY_DIR_22, 8 + sel_btn_pos_tbl[5 + (app.player_max - 1), 0] + c * sel_btn_pos_tbl[5 + (app.player_max - 1), 2] + KEY_DIR_23, 302);
									}
									else
									{
										draw_ptn(app, KEY_DIR_20, 8 + sel_btn_pos_tbl[5 + (app.player_max - 1), 0] + c * sel_btn_pos_tbl[5 + (app.player_max - 1), 2] + KEY_DIR_23, 302);
									}
									c++;
								}
								// The skill taught by the item is named at the top, followed by
								// two description lines. These are entries id*2 and id*2+1 of the
								// description table, passed through skl_setumei_chk.
								window_draw(app, 8, 96, 944, 104, 4, 1, 100);
								__setColor(app, 16776960);
								if (japan)
								{
									drawString_sub(app, skill_name_tbl[item_dat_tbl[app.have_item_list[app.itemIdx]][1]], 480, 109, 9);
								}
								else
								{
									drawString_sub(app, e_skill_name_tbl[item_dat_tbl[app.have_item_list[app.itemIdx]][1]], 480, 109, 9);
								}
								__setColor(app, 16777215);
								d = 0;
								while (d < 2)
								{
									if (japan)
									{
										drawString_sub(app, skl_setumei_chk(app, -1, skill_setumei_tbl[item_dat_tbl[app.have_item_list[app.itemIdx]][1] * 2 + d], item_dat_tbl[app.have_item_list[app.itemIdx]][1]), 480, 134 + d * KEY_DIR_16, 9);
									}
									else
									{
										drawString_sub(app, skl_setumei_chk(app, -1, e_skill_setumei_tbl[item_dat_tbl[app.have_item_list[app.itemIdx]][1] * 2 + d], item_dat_tbl[app.have_item_list[app.itemIdx]][1]), 480, 134 + d * KEY_DIR_16, 9);
									}
									d++;
								}
							}
						}
						// When max_use_flg is nonzero, modes 1 and 2 offer a switch between single
						// use and using all. Both icons are drawn. The current mode's icon gets
						// the frame and the mode label, and the other icon gets the tap area that
						// switches to it.
						if (app.max_use_flg != 0)
						{
							if (app.item_use_mode == 1 || app.item_use_mode == 2)
							{
								if (app.max_use_mode == 0)
								{
									draw_ptn_sub(app, 70, 833, 217, 100, 100, 0);
									sys_key_req(KEY_DIR_7, 833, 217, get_ptn_width(app, 70), this.get_ptn_height(app, 70), 1, 2);
									__setColor(app, 16777215);
									setShadowColor(app, 0);
									if (japan)
									{
										drawString_sub(app, "単品使用モード", 733, 293, 8);
									}
									else
									{
										drawString_sub(app, "Single use mode", 733, 293, 8);
									}
									c = 100;
									// With max_use_flg 2 and sys_save[KEY_DIR_17] set, the current
									// mode's icon takes its colour parameter from
									// icade_col_par_get in place of 100.
									if (app.max_use_flg == 2 && app.sys_save[KEY_DIR_17] != 0)
									{
										c = icade_col_par_get();
									}
									draw_ptn_sub2(app, 60, 733, 217, 100, 100, 0, 100, c, 0, 0, 0, 0, 0, 0);
									window_draw(app, 727, 211, 80, 80, SYS_KEY_BUTTON_ON, 11, 100);
								}
								else
								{
									draw_ptn_sub(app, 60, 733, 217, 100, 100, 0);
									sys_key_req(KEY_DIR_6, 733, 217, get_ptn_width(app, 60), this.get_ptn_height(app, 60), 1, 2);
									__setColor(app, 16777215);
									setShadowColor(app, 0);
									if (japan)
									{
										drawString_sub(app, "全品使用モード", 733, 293, 8);
									}
									else
									{
										drawString_sub(app, "All use mode", 733, 293, 8);
									}
									c = 100;
									if (app.max_use_flg == 2 && app.sys_save[KEY_DIR_17] != 0)
									{
										c = icade_col_par_get();
									}
									draw_ptn_sub2(app, 70, 833, 217, 100, 100, 0, 100, c, 0, 0, 0, 0, 0, 0);
									window_draw(app, 827, 211, 80, 80, SYS_KEY_BUTTON_ON, 11, 100);
								}
							}
						}
					}
					// The summary card at (299, 437) is drawn whether or not a dialog is open.
					d = 299;
					e = 437;
					window_draw(app, d, e, 389, 74, 8, 0, 100);
					__setColor(app, 16777215);
					setShadowColor(app, 0);
					if (app.item_use_mode == 1 || app.item_use_mode == 2)
					{
						draw_ptn_sub2(app, get_item_icon(app.use_item_num), d + KEY_DIR_7, e + KEY_DIR_3, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						// Item counts are stored in two ranges of scr_flg. Ids below 300 map to
						// 660+id, so id 5 reads scr_flg[665]. Ids of 300 and above map to
						// 600+id-300, so id 310 reads scr_flg[610].
						if (app.use_item_num < 300)
						{
							c = app.scr_flg[660 + app.use_item_num];
						}
						else
						{
							c = app.scr_flg[600 + app.use_item_num - 300];
						}
						draw_kazu_str_sub(app, c, 1, d + 358, e + KEY_DIR_11, 1, 8, KEY_DIR_3);
						if (japan)
						{
							drawString_sub(app, item_nam_tbl[app.use_item_num], d + 68, e + KEY_DIR_11, 8);
						}
						else
						{
							drawString_sub(app, e_item_nam_tbl[app.use_item_num], d + 68, e + KEY_DIR_11, 8);
						}
					}
					else
					{
						// In other modes use_item_num is passed as a skill id for the card of
						// show_chr.
						skill_data_draw(app, d + 8, e, app.show_chr, app.use_item_num, 100);
					}
				}
				ax |= 268443776;
			}
			// Battle results. Clearing bit 16384 here (mask -16385) hides any later use of that
			// bit in this call.
			if ((flg & 2048) != 0)
			{
				btl_draw_result(app);
				flg &= -16385;
				ax |= 2048;
			}
			if ((flg & 4) != 0)
			{
				btl_skill_item_menu(app);
				ax |= 4;
			}
			// Arena screen and name input both clear bits 8 and 1024 (mask -1033 is ~1032), so the
			// message window is not drawn over them.
			if ((flg & 262144) != 0)
			{
				flg &= -1033;
				tougijyou_draw(app);
				ax |= 262144;
			}
			if ((flg & 65536) != 0)
			{
				flg &= -1033;
				name_input_draw(app, 0);
				ax |= 65536;
			}
			// Shop screen. r and u hold the action verbs indexed by shop_mode 0..5. t and v hold
			// the two sell buttons, and w is the number of items per page.
			if ((flg & 4096) != 0)
			{
				string[] r = new string[] { "購入", "売却", "強化", "生成", "交換", string.Empty };
				string[] t = new string[] { "全選択", "売却" };
				string[] u = new string[] { "Purchase", "Sell", "Strengthen", "Create", "Exchange", string.Empty };
				string[] v = new string[] { "Select All", "Sell" };
				int w = 6;
				int y = 0;
				string z = string.Empty;
				int ah;
				int card_y;
				int aw;
				int bg;
				int by;
				int ch = 0;
				int cw;
				int cx;
				int cy = KEY_DIR_14;
				int tab_pitch = KEY_DIR_22;
				// Selling by a type other than 0 uses a different tab size and tab pitch for the
				// page tabs.
				if (app.shop_mode == 1 && app.shop_sell_type != 0)
				{
					cy = KEY_DIR_7;
					tab_pitch = KEY_DIR_12;
				}
				draw_menu_back(app);
				window_draw(app, 6, 102, 948, 74, 4, 1, 100);
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				// Modes 0 and 1 show the gold held, read from scr_hensu through sint_get at 308.
				// Mode 4 shows coins from scr_hensu[255]. Mode 8 shows the balance in kakin_hensu
				// with icon pattern 293.
				if (app.shop_mode == 0 || app.shop_mode == 1)
				{
					__setColor(app, 16759296);
					if (japan)
					{
						drawString_sub(app, "所持金", 582, 577, 8);
						__setColor(app, 16777215);
						draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 786, 577, 1, 8, KEY_DIR_2);
						__setColor(app, 16759296);
						drawString_sub(app, "Ｇ", 807, 577, 8);
					}
					else
					{
						__setColor(app, 16759296);
						drawString_sub(app, "Money", 582, 577, 8);
						__setColor(app, 16777215);
						draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 786, 577, 1, 8, KEY_DIR_2);
						__setColor(app, 16759296);
						drawString_sub(app, "G", 807, 577, 8);
					}
				}
				else if (app.shop_mode == 4)
				{
					if (japan)
					{
						__setColor(app, 16759296);
						drawString_sub(app, "所持コイン", 582, 577, 8);
						__setColor(app, 16777215);
						draw_kazu_str_sub(app, app.scr_hensu[255], 1, 786, 577, 1, 8, KEY_DIR_2);
						__setColor(app, 16759296);
						drawString_sub(app, "枚", 809, 577, 8);
					}
					else
					{
						__setColor(app, 16759296);
						drawString_sub(app, "Coins", 582, 577, 8);
						__setColor(app, 16777215);
						draw_kazu_str_sub(app, app.scr_hensu[255], 1, 786, 577, 1, 8, KEY_DIR_2);
						__setColor(app, 16759296);
						drawString_sub(app, " ", 809, 577, 8);
					}
				}
				else if (app.shop_mode == 8)
				{
					__setColor(app, 16759296);
					window_draw(app, 627, 581, 194, KEY_DIR_ALL, 1, 4, 100);
					draw_ptn(app, 293, 655, 593);
					__setColor(app, 16777215);
					draw_kazu_str_sub(app, sint_get(app, app.kakin_hensu, 0), 1, 770, 597, 1, 8, KEY_DIR_5);
				}
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				// Selling with type 0 adds the Select All and Sell buttons. The Sell button is
				// dimmed and drawn in colour 8323072 while shop_all_price is 0 or less.
				if (app.shop_mode == 1 && app.shop_sell_type == 0)
				{
					c = 0;
					while (c < 2)
					{
						if (c == 0)
						{
							__setColor(app, 16777215);
						}
						else
						{
							__setColor(app, 16711680);
						}
						bg = KEY_DIR_2;
						d = 0;
						aw = 100;
						// The highlight bit 16384 and offset 4 mark the button of selGrp when
						// selOdr is set and sys_save[KEY_DIR_17] is nonzero. The bit is removed
						// again while a confirmation (shop_sel_flg) is open.
						if (app.selOdr != 0 && c == app.selGrp && app.sys_save[KEY_DIR_17] != 0)
						{
							bg |= 16384;
							d = 4;
							__setColor(app, 16776960);
							if (app.shop_sel_flg != 0)
							{
								bg &= -16385;
							}
						}
						if (c == 1 && app.shop_all_price <= 0)
						{
							aw = KEY_DIR_ANA_ALL;
							__setColor(app, 8323072);
						}
						y = 0;
						// The buttons get tap keys KEY_DIR_10 and KEY_DIR_10+1 only while no
						// confirmation or dialog is open. Otherwise 0 is passed.
						if (app.shop_sel_flg == 0 && app.dialogFlg == 0)
						{
							y = KEY_DIR_10 + c;
						}
						draw_win_cur_area(app, KEY_DIR_25 + c * 230, 555, 200, 70, bg, d, aw, y);
						if (japan)
						{
							drawString_sub(app, t[c], 139 + c * 230, 577, 9);
						}
						else
						{
							drawString_sub(app, v[c], 139 + c * 230, 577, 9);
						}
						c++;
					}
				}
				// Page count is the ceiling of mnuMax / w. For example, 13 items give (13+5)/6 = 3
				// pages, and 0 items give 0.
				y = (app.mnuMax + w - 1) / w;
				// During a flick jump the tab shown follows menu_flick_jump_idx without a scroll
				// offset. Otherwise it follows menu_idx_start together with the current
				// menu_pos_add_x.
				if (app.menu_flick_jump_idx >= 0)
				{
					page_window_draw(app, 480, 184, cy, tab_pitch, y, app.menu_flick_jump_idx / w, 0, 960);
				}
				else
				{
					page_window_draw(app, 480, 184, cy, tab_pitch, y, app.menu_idx_start / w, app.menu_pos_add_x, 960);
				}
				if (app.mnuMax > 0)
				{
					drag_area_set(0, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
				}
				c = 0;
				// While a confirmation is open the item list is drawn with state 2 in place of 0.
				if (app.shop_sel_flg != 0)
				{
					c = 2;
				}
				item_list_draw2(app, KEY_DIR_25, 221, 430, 102, 451, 111, app.shop_item_list, app.menu_one_page_data, app.menu_idx_start, w, app.mnuMax, 2, app.menu_csr, c, 6, 0, 14);
				// The page arrows appear only when there is more than one page and no confirmation
				// is open. They sway by 0..3 pixels, in opposite directions on the two sides.
				if (app.mnuMax > w && app.shop_sel_flg == 0)
				{
					draw_ptn_sub2(app, 265, 10 - app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					draw_ptn_sub2(app, 266, 900 + app.sysTim / 4 % 4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
					sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
				}
				// The description or warning for the item under the cursor is shown only while the
				// list is not scrolling (menu_pos_spd_x is 0).
				if (app.mnuMax > 0 && app.menu_pos_spd_x == 0)
				{
					// In mode 8, owning at least the limit in column 4 of kakin_item_para replaces
					// the description with a limit notice. The second line of the notice appears
					// only for items whose item_price_tbl entry is not negative.
					if (app.shop_mode == 8 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) >= kakin_item_para[app.menu_csr, 4])
					{
						__setColor(app, 16711680);
						if (app.shop_item_list[app.menu_csr] < 356)
						{
							if (japan)
							{
								drawString_sub(app, "所持限界数を超えるため購入する事が出来ません。", 480, 110, 9);
								if (item_price_tbl[app.shop_item_list[app.menu_csr]] >= 0)
								{
									drawString_sub(app, "再度購入するには一定個数を売却または消費する必要があります。", 480, 140, 9);
								}
							}
							else
							{
								drawString_sub(app, "You cannot make this purchase: you would go over the limit for owned items.", 480, 110, 9);
								if (item_price_tbl[app.shop_item_list[app.menu_csr]] >= 0)
								{
									drawString_sub(app, "To make purchases again, you need to sell or use items.", 480, 140, 9);
								}
							}
						}
					}
					else
					{
						__setColor(app, 16777215);
						if (app.shop_item_list[app.menu_csr] < 356 && app.menu_pos_spd_x == 0)
						{
							d = 0;
							while (d < 2)
							{
								if (japan)
								{
									// Each item has two description lines, at entries id*2 and
									// id*2+1 of the table.
									drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(app.shop_item_list[app.menu_csr] << 1) + d]), 480, 110 + d * KEY_DIR_16, 9);
								}
								else
								{
									drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(app.shop_item_list[app.menu_csr] << 1) + d]), 480, 110 + d * KEY_DIR_16, 9);
								}
								d++;
							}
						}
					}
				}
				// A nonzero shop_sel_flg opens an overlay. Values below KEY_DIR_7 mean a
				// confirmation or quantity step is in progress. Other values show the completion
				// message.
				if (app.shop_sel_flg != 0)
				{
					if (app.shop_sel_flg < KEY_DIR_7)
					{
						// Selling with type 0 confirms the whole selection at once: the total
						// shop_all_price is shown with two answer buttons placed from row 1 of
						// sel_btn_pos_tbl.
						if (app.shop_mode == 1 && app.shop_sell_type == 0)
						{
							fillRectRGB(0, 176, 960, 464, 2130706432, 0, 1);
							window_draw(app, 8, 205, 940, 230, 1, 5, 100);
							__setColor(app, 16777215);
							if (japan)
							{
								drawString_sub(app, "本当に売却しますか？", 480, 227, 9);
								__setColor(app, 16776960);
								drawString_sub(app, "合計金額", 480, 257, 9);
								__setColor(app, 16777215);
								draw_kazu_str_sub(app, app.shop_all_price, 1, 520, 289, 1, 8, KEY_DIR_2);
								__setColor(app, 16759296);
								if (app.shop_mode == 8 || app.shop_mode == 4)
								{
								}
								else
								{
									drawString_sub(app, "Ｇ", 541, 289, 8);
								}
							}
							else
							{
								drawString_sub(app, "Really sell?", 480, 227, 9);
								__setColor(app, 16776960);
								drawString_sub(app, "Total cost:", 480, 257, 9);
								__setColor(app, 16777215);
								draw_kazu_str_sub(app, app.shop_all_price, 1, 520, 289, 1, 8, KEY_DIR_2);
								__setColor(app, 16759296);
								if (app.shop_mode == 8 || app.shop_mode == 4)
								{
								}
								else
								{
									drawString_sub(app, "G", 541, 289, 8);
								}
							}
							c = 0;
							while (c < 2)
							{
								__setColor(app, 16777215);
								bg = KEY_DIR_2;
								d = 0;
								if (c == app.selAsk && app.sys_save[KEY_DIR_17] != 0)
								{
									bg |= 16384;
									d = 4;
									__setColor(app, 16776960);
								}
								draw_win_cur_area(app, sel_btn_pos_tbl[1, 0] + c * sel_btn_pos_tbl[1, 2], 335, sel_btn_pos_tbl[1, 1], 70, bg, d, 100, 14 + c);
								if (japan)
								{
									drawString_sub(app, menu_sel_ans_str_tbl[KEY_DIR_5][c], sel_btn_pos_tbl[1, 0] + c * sel_btn_pos_tbl[1, 2] + sel_btn_pos_tbl[1, 1] / 2, 359, 9);
								}
								else
								{
									drawString_sub(app, e_menu_sel_ans_str_tbl[KEY_DIR_5][c], sel_btn_pos_tbl[1, 0] + c * sel_btn_pos_tbl[1, 2] + sel_btn_pos_tbl[1, 1] / 2, 359, 9);
								}
								c++;
							}
						}
						else
						{
							// The quantity dialog. In mode 8 the dimmed area is shorter (368 in
							// place of 464), and the item card is drawn at the top of the screen
							// in place of the bottom.
							if (app.shop_mode == 8)
							{
								fillRectRGB(0, 176, 960, 368, 2130706432, 0, 1);
							}
							else
							{
								fillRectRGB(0, 176, 960, 464, 2130706432, 0, 1);
							}
							window_draw(app, 10, 176, 940, 350, 1, 5, 100);
							__setColor(app, 16759552);
							setShadowColor(app, 0);
							if (app.shop_mode == 8)
							{
							}
							else if (app.shop_mode == 4)
							{
								if (japan)
								{
									drawString_sub(app, "所持コイン", 682, 494, 9);
									drawString_sub(app, "枚", 898, 494, 8, KEY_DIR_4);
									__setColor(app, 16777215);
									draw_kazu_str_sub(app, app.scr_hensu[255], 1, 875, 494, 1, 8, KEY_DIR_2);
								}
								else
								{
									drawString_sub(app, "Coins", 682, 494, 9);
									drawString_sub(app, " ", 898, 494, 8, KEY_DIR_4);
									__setColor(app, 16777215);
									draw_kazu_str_sub(app, app.scr_hensu[255], 1, 875, 494, 1, 8, KEY_DIR_2);
								}
							}
							else if (japan)
							{
								drawString_sub(app, "所持金", 682, 494, 9);
								drawString_sub(app, "Ｇ", 896, 494, 8);
								__setColor(app, 16777215);
								draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 875, 494, 1, 8, KEY_DIR_2);
							}
							else
							{
								drawString_sub(app, "Money", 682, 494, 9);
								drawString_sub(app, "G", 896, 494, 8);
								__setColor(app, 16777215);
								draw_kazu_str_sub(app, sint_get(app, app.scr_hensu, 308), 1, 875, 494, 1, 8, KEY_DIR_2);
							}
							__setColor(app, 16776960);
							setShadowColor(app, 0);
							if (japan)
							{
								if (app.shop_mode == 8)
								{
									drawString_sub(app, "合計個数", 780, 294, 9);
								}
								else if (app.shop_mode == 4)
								{
									drawString_sub(app, "合計枚数", 780, 294, 9);
								}
								else
								{
									drawString_sub(app, "合計金額", 780, 294, 9);
								}
							}
							else if (app.shop_mode == 8)
							{
								drawString_sub(app, "Total", 780, 294, 9);
							}
							else if (app.shop_mode == 4)
							{
								drawString_sub(app, "Total", 780, 294, 9);
							}
							else
							{
								drawString_sub(app, "Total cost:", 780, 294, 9);
							}
							if (app.shop_mode == 8)
							{
								// In mode 8 the currency icon sits left of the total. It is offset
								// by half the width worked out from the digit count of
								// kazu_keta_get, so icon and number stay centred on 780 as the
								// total grows.
								if (this.drag_button_stat_chk(2) == 0)
								{
									draw_ptn(app, 293, 780 - (this.kazu_keta_get(app, app.shop_all_price) * KEY_DIR_2 + KEY_DIR_16) / 2 - 3, 324);
								}
							}
							else if (app.shop_mode == 4)
							{
								if (japan)
								{
									__setColor(app, 16759296);
									drawString_sub(app, "枚", 827, 326, 8);
								}
								else
								{
									__setColor(app, 16759296);
									drawString_sub(app, " ", 827, 326, 8);
								}
							}
							else
							{
								__setColor(app, 16759296);
								if (japan)
								{
									drawString_sub(app, "Ｇ", 825, 326, 8);
								}
								else
								{
									drawString_sub(app, "G", 825, 326, 8);
								}
							}
							__setColor(app, 16777215);
							if (app.shop_sel_flg >= 11 || this.drag_button_stat_chk(2) == 0)
							{
								if (app.shop_mode == 8)
								{
									draw_kazu_str_sub(app, app.shop_all_price, 1, 780 + ((this.kazu_keta_get(app, app.shop_all_price) * KEY_DIR_2 + KEY_DIR_16) / 2 - KEY_DIR_2) - 3, 326, 1, 8, KEY_DIR_2);
								}
								else
								{
									draw_kazu_str_sub(app, app.shop_all_price, 1, 804, 326, 1, 8, KEY_DIR_2);
								}
							}
							if (app.shop_sel_flg < KEY_DIR_7)
							{
								// y is the quantity added by one step and by is the ownership cap.
								// Both are 1 and 99 except in mode 8, where y is the set size in
								// column 3 of kakin_item_para and by is y plus column 4, minus 1.
								y = 1;
								by = 99;
								if (app.shop_mode == 8)
								{
									y = kakin_item_para[app.menu_csr, 3];
									by = (y + kakin_item_para[app.menu_csr, 4]) - 1;
								}
								// e becomes 1 when one more step fits. Mode 0 needs money for the
								// queued total plus y more, and room for them: 99 for items, or
								// get_now_wep_have_max for weapons (bit 0 of column 0). Mode 1
								// needs enough owned to sell. Mode 4 needs coins and room under
								// 99.
								e = 0;
								if (app.shop_mode == 0)
								{
									// Example: with 500 gold, a queued total of 300 and a price of
									// 100, one more step needs 300 + 100*1 = 400. Since 400 is no
									// more than 500, the step passes and only the stock limit
									// remains to be checked.
									if (sint_cmp(app, app.scr_hensu, 308, app.shop_all_price + app.shop_price_list[app.menu_csr] * y) >= 0)
									{
										if (((item_dat_tbl[app.shop_item_list[app.menu_csr]][0] & 1) == 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + y) <= 99) || ((item_dat_tbl[app.shop_item_list[app.menu_csr]][0] & 1) != 0 && get_have_wep_num(app) + (app.shop_buy_num_list[app.menu_csr] + y) <= get_now_wep_have_max(app)))
										{
											e = 1;
										}
									}
								}
								else if (app.shop_mode == 1)
								{
									if (get_have_item_num(app, app.shop_item_list[app.menu_csr], 1) - (app.shop_buy_num_list[app.menu_csr] + y) >= 0)
									{
										e = 1;
									}
								}
								else if (app.shop_mode == 4)
								{
									if (app.scr_hensu[255] >= app.shop_all_price + app.shop_price_list[app.menu_csr] * y && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + y) <= 99)
									{
										e = 1;
									}
								}
								else if (app.shop_mode == 8 && sint_get(app, app.kakin_hensu, 0) >= app.shop_all_price + app.shop_price_list[app.menu_csr] && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0) + (app.shop_buy_num_list[app.menu_csr] + y) <= by)
								{
									if (app.scr_hensu[90] != 0 || app.menu_csr < kakin_item_para.GetLength(0))
									{
										e = 1;
									}
								}
								// ch ends up as y only when no further step fits and no more than
								// y is already queued. It then chooses a fixed-quantity prompt in
								// place of "how many?".
								if (e != 0)
								{
								}
								else
								{
									ch = y;
								}
								if (app.shop_buy_num_list[app.menu_csr] > y)
								{
									ch = 0;
								}
								// The quantity drum is set up at (321, 235). itemIdxSta is passed
								// by reference, so the drum draw can write its position back into
								// app.
								dram_area_set(2, 321, 235, 271, 185, 400, 362);
								dram_roll_item_draw(app, 2, 321, 235, ref app.itemIdxSta, 1, 4);
								__setColor(app, 16777215);
								if (ch == 0)
								{
									if (japan)
									{
										if (app.shop_mode == 8)
										{
											z = "いくつ購入しますか？";
										}
										else
										{
											z = string.Format("いくつ{0}しますか？", r[app.shop_mode]);
										}
									}
									else if (app.shop_mode == 8)
									{
										z = "Purchase how many?";
									}
									else
									{
										z = string.Format("{0} how many?", u[app.shop_mode]);
									}
								}
								else if (y == 1)
								{
									if (japan)
									{
										if (app.shop_mode == 8)
										{
											z = "１つ購入しますか？";
										}
										else
										{
											z = string.Format("１つ{0}しますか？", r[app.shop_mode]);
										}
									}
									else if (app.shop_mode == 8)
									{
										z = "Purchase 1?";
									}
									else
									{
										z = string.Format("{0} 1?", u[app.shop_mode]);
									}
								}
								else if (japan)
								{
									if (app.shop_mode == 8)
									{
										z = string.Format("{0}個購入しますか？", get_str_large_num(app, y, 1));
									}
									else
									{
										z = string.Format("１つ{0}しますか？", r[app.shop_mode]);
									}
								}
								else if (app.shop_mode == 8)
								{
									z = string.Format("Purchase {0}?", get_str_large_num(app, y, 1));
								}
								else
								{
									z = string.Format("{0} 1?", u[app.shop_mode]);
								}
								drawString_sub(app, z, 480, 188, 9);
								c = 0;
								// This loop body runs once (c is 0), drawing the Cancel button
								// with tap key 14 at x 73.
								while (c < 1)
								{
									bg = KEY_DIR_2;
									d = 0;
									__setColor(app, 16777215);
									if (c == app.selMnu && app.sys_save[KEY_DIR_17] != 0)
									{
										bg |= 16384;
										d = 4;
										__setColor(app, 16776960);
									}
									window_draw(app, 73 + c * 600, 330, 200, 70, bg, d, 100);
									sys_key_req(14 + c, 73 + c * 600, 330, 200, 70, 1, 2);
									if (japan)
									{
										z = "キャンセル";
									}
									else
									{
										z = "Cancel";
									}
									drawString_sub(app, z, 173 + c * 600, 354, 9);
									c++;
								}
								__setColor(app, 16777215);
								// The item card uses x 265 and sits at y 528, or at the top (y 0)
								// in mode 8 so it does not overlap the shorter dimmed area.
								ah = 265;
								card_y = 528;
								if (app.shop_mode == 8)
								{
									card_y = 0;
								}
								c = app.shop_item_list[app.menu_csr];
								window_draw(app, ah - 10, card_y, 450, 102, 128, 0, 100);
								draw_ptn_sub2(app, get_item_icon(c), ah + KEY_DIR_5, card_y + KEY_DIR_17, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
								if (app.shop_mode == 8 && kakin_item_para[app.menu_csr, 3] > 1)
								{
									drawString_sub(app, app.menu_one_page_data[app.menu_csr], ah + 60, card_y + 14, 8);
								}
								else
								{
									drawString_sub(app, app.menu_one_page_data[app.menu_csr], ah + 60, card_y + KEY_DIR_9, 8);
								}
								// Bits 0 or 1 in column 0 of item_dat_tbl mark equipment. Weapons
								// (bit 0) show ATK from wep_str_tbl at id-100 and take both counts
								// from get_have_wep_num. Other equipment shows DEF from
								// amr_def_tbl at id-180 and takes its counts from
								// get_have_item_num.
								if ((item_dat_tbl[c][0] & 3) != 0)
								{
									if ((item_dat_tbl[c][0] & 1) != 0)
									{
										cw = get_have_wep_num(app, c, 0);
										cx = get_have_wep_num(app, c, 1);
										if (japan)
										{
											drawString_sub(app, "ＡＴＫ", ah + 265, card_y + 60, 8, KEY_DIR_6);
										}
										else
										{
											drawString_sub(app, "ATK", ah + 265, card_y + 60, 8, KEY_DIR_6);
										}
										draw_kazu_str_sub(app, wep_str_tbl[c - 100], 1, ah + 367, card_y + 60, 1, 8, KEY_DIR_2);
									}
									else
									{
										if (japan)
										{
											drawString_sub(app, "ＤＥＦ", ah + 265, card_y + 60, 8, KEY_DIR_6);
											draw_kazu_str_sub(app, amr_def_tbl[c - 180], 1, ah + 367, card_y + 60, 1, 8, KEY_DIR_2);
										}
										else
										{
											drawString_sub(app, "DEF", ah + 265, card_y + 60, 8, KEY_DIR_6);
											draw_kazu_str_sub(app, amr_def_tbl[c - 180], 1, ah + 367, card_y + 60, 1, 8, KEY_DIR_2);
										}
										cw = get_have_item_num(app, c, 0);
										cx = get_have_item_num(app, c, 1);
									}
									if (japan)
									{
										// The count from argument 0 is drawn right of the slash,
										// and the count from argument 1 is drawn to its left.
										draw_kazu_str_sub(app, cw, 1, ah + 240, card_y + 60, 1, 8, KEY_DIR_2);
										drawString_sub(app, "／", ah + 240 - KEY_DIR_18 - 4, card_y + 60, 8);
										draw_kazu_str_sub(app, cx, 1, ah + 240 - KEY_DIR_SHARP - 8, card_y + 60, 1, 8, KEY_DIR_2);
										drawString_sub(app, "所持数", ah + 84, card_y + 60, 8);
									}
									else
									{
										draw_kazu_str_sub(app, cw, 1, ah + 240, card_y + 60, 1, 8, KEY_DIR_2);
										drawString_sub(app, "/", ah + 240 - KEY_DIR_18 - 4, card_y + 60, 8);
										draw_kazu_str_sub(app, cx, 1, ah + 240 - KEY_DIR_SHARP - 8, card_y + 60, 1, 8, KEY_DIR_2);
										drawString_sub(app, "Owned", ah + 84, card_y + 60, 8);
									}
								}
								else
								{
									if (japan)
									{
										draw_kazu_str_sub(app, get_have_item_num(app, c, 0), 1, ah + 240, card_y + 60, 1, 8, KEY_DIR_2);
										// Non-equipment shows the second count only when column 0
										// has bit 4 or bit 256 set (mask 260). Otherwise, in mode
										// 8, a set of more than one is labelled with its size.
										if ((item_dat_tbl[c][0] & 260) != 0)
										{
											drawString_sub(app, "／", ah + 240 - KEY_DIR_18 - 4, card_y + 60, 8);
											draw_kazu_str_sub(app, get_have_item_num(app, c, 1), 1, ah + 240 - KEY_DIR_SHARP - 8, card_y + 60, 1, 8, KEY_DIR_2);
										}
										else if (app.shop_mode == 8 && kakin_item_para[app.menu_csr, 3] > 1)
										{
											drawString_sub(app, kakin_item_para[app.menu_csr, 3] + "個セット", ah + 84, card_y + KEY_DIR_23, 8);
										}
									}
									else
									{
										draw_kazu_str_sub(app, get_have_item_num(app, c, 0), 1, ah + 240, card_y + 60, 1, 8, KEY_DIR_2);
										if ((item_dat_tbl[c][0] & 260) != 0)
										{
											drawString_sub(app, "/", ah + 240 - KEY_DIR_18 - 4, card_y + 60, 8);
											draw_kazu_str_sub(app, get_have_item_num(app, c, 1), 1, ah + 240 - KEY_DIR_SHARP - 8, card_y + 60, 1, 8, KEY_DIR_2);
										}
										else if (app.shop_mode == 8 && kakin_item_para[app.menu_csr, 3] > 1)
										{
											drawString_sub(app, kakin_item_para[app.menu_csr, 3] + " set", ah + 84, card_y + KEY_DIR_23, 8);
										}
									}
									if (japan)
									{
										drawString_sub(app, "所持数", ah + 84, card_y + 60, 8);
									}
									else
									{
										drawString_sub(app, "Owned", ah + 84, card_y + 60, 8);
									}
								}
								if (app.shop_mode == 8)
								{
									draw_kazu_str_sub(app, app.shop_price_list[app.menu_csr], 1, ah + 367 + KEY_DIR_2, card_y + KEY_DIR_13, 1, 8, KEY_DIR_2);
								}
								else
								{
									draw_kazu_str_sub(app, app.shop_price_list[app.menu_csr], 1, ah + 367, card_y + KEY_DIR_13, 1, 8, KEY_DIR_2);
								}
								if (app.shop_mode == 8)
								{
									__setColor(app, 16759296);
									draw_ptn(app, 293, ah + 367 - KEY_DIR_MENU, card_y + KEY_DIR_9);
								}
								else if (app.shop_mode == 4)
								{
									__setColor(app, 16759296);
									if (japan)
									{
										drawString_sub(app, "枚", ah + 367 + KEY_DIR_2 + 7, card_y + KEY_DIR_13, 8);
									}
									else
									{
										drawString_sub(app, " ", ah + 367 + KEY_DIR_2 + 7, card_y + KEY_DIR_13, 8);
									}
								}
								else
								{
									__setColor(app, 16759296);
									if (japan)
									{
										drawString_sub(app, "Ｇ", ah + 367 + KEY_DIR_2 + 5, card_y + KEY_DIR_13, 8);
									}
									else
									{
										drawString_sub(app, "G", ah + 367 + KEY_DIR_2 + 5, card_y + KEY_DIR_13, 8);
									}
								}
							}
							// At shop_sel_flg 11 and above the final yes/no question is drawn over
							// the quantity dialog. Mode 1 uses table KEY_DIR_5, mode 4 uses
							// KEY_DIR_6 and the other modes use KEY_DIR_4. The queued total is
							// shown again below it.
							if (app.shop_sel_flg >= 11)
							{
								if (app.shop_mode == 8)
								{
									fillRectRGB(0, 176, 960, 368, 2130706432, 0, 1);
								}
								else
								{
									fillRectRGB(0, 176, 960, 464, 2130706432, 0, 1);
								}
								if (app.shop_mode == 1)
								{
									if (japan)
									{
										sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_5], menu_sel_ans_str_tbl[KEY_DIR_5], 2, app.selAsk, 14, 0);
									}
									else
									{
										sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_5], e_menu_sel_ans_str_tbl[KEY_DIR_5], 2, app.selAsk, 14, 0);
									}
								}
								else if (japan)
								{
									if (app.shop_mode == 4)
									{
										sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_6], menu_sel_ans_str_tbl[KEY_DIR_6], 2, app.selAsk, 14, 0);
									}
									else
									{
										sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_4], menu_sel_ans_str_tbl[KEY_DIR_4], 2, app.selAsk, 14, 0);
									}
								}
								else if (app.shop_mode == 4)
								{
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_6], e_menu_sel_ans_str_tbl[KEY_DIR_6], 2, app.selAsk, 14, 0);
								}
								else
								{
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_4], e_menu_sel_ans_str_tbl[KEY_DIR_4], 2, app.selAsk, 14, 0);
								}
								__setColor(app, 16776960);
								setShadowColor(app, 0);
								if (japan)
								{
									if (app.shop_mode == 8)
									{
										drawString_sub(app, "合計個数", 480, 259, 9);
									}
									else if (app.shop_mode == 4)
									{
										drawString_sub(app, "合計枚数", 480, 259, 9);
									}
									else
									{
										drawString_sub(app, "合計金額", 480, 259, 9);
									}
								}
								else if (app.shop_mode == 8)
								{
									drawString_sub(app, "Total", 480, 259, 9);
								}
								else if (app.shop_mode == 4)
								{
									drawString_sub(app, "Total", 480, 259, 9);
								}
								else
								{
									drawString_sub(app, "Total cost:", 480, 259, 9);
								}
								__setColor(app, 16777215);
								if (app.shop_mode == 8)
								{
									draw_kazu_str_sub(app, app.shop_all_price, 1, 480 + ((this.kazu_keta_get(app, app.shop_all_price) * KEY_DIR_2 + KEY_DIR_16) / 2 - KEY_DIR_2) - 3, 291, 1, 8, KEY_DIR_2);
								}
								else
								{
									draw_kazu_str_sub(app, app.shop_all_price, 1, 520, 291, 1, 8, KEY_DIR_2);
								}
								__setColor(app, 16759296);
								if (app.shop_mode == 8)
								{
									draw_ptn(app, 293, 480 - (this.kazu_keta_get(app, app.shop_all_price) * KEY_DIR_2 + KEY_DIR_16) / 2 - 3, 290);
								}
								else if (app.shop_mode == 4)
								{
									if (japan)
									{
										drawString_sub(app, "枚", 543, 291, 8, KEY_DIR_4);
									}
									else
									{
										drawString_sub(app, " ", 543, 291, 8, KEY_DIR_4);
									}
								}
								else if (japan)
								{
									drawString_sub(app, "Ｇ", 541, 291, 8);
								}
								else
								{
									drawString_sub(app, "G", 541, 291, 8);
								}
							}
						}
					}
					else
					{
						// Completion message. KEY_DIR_7 and KEY_DIR_14 mean a purchase, KEY_DIR_10
						// an exchange and KEY_DIR_8 a sale. Any other value shows no text, but the
						// whole screen still becomes tap key 14.
						fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
						window_draw(app, 8, 205, 944, 230, 1, 5, 100);
						__setColor(app, 16777215);
						if (japan)
						{
							if (app.shop_sel_flg == KEY_DIR_7 || app.shop_sel_flg == KEY_DIR_14)
							{
								drawString_sub(app, "購入しました。", 480, 307, 9);
							}
							else if (app.shop_sel_flg == KEY_DIR_10)
							{
								drawString_sub(app, "交換しました。", 480, 307, 9);
							}
							else if (app.shop_sel_flg == KEY_DIR_8)
							{
								drawString_sub(app, "売却しました。", 480, 307, 9);
							}
						}
						else if (app.shop_sel_flg == KEY_DIR_7 || app.shop_sel_flg == KEY_DIR_14)
						{
							drawString_sub(app, "Purchased.", 480, 307, 9);
						}
						else if (app.shop_sel_flg == KEY_DIR_10)
						{
							drawString_sub(app, "Exchanged.", 480, 307, 9);
						}
						else if (app.shop_sel_flg == KEY_DIR_8)
						{
							drawString_sub(app, "Sold.", 480, 307, 9);
						}
						draw_ptn(app, 225, 860, 355 + app.sysTim / 4 % 5);
						sys_key_req(14, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
					}
				}
				// The party strip is hidden only while a mode 8 overlay is open. Members are 234
				// apart and centred: for 3 members x starts at 367 - 234 = 133, then 367 and 601.
				if (app.shop_sel_flg == 0 || app.shop_mode != 8)
				{
					ah = 367 - 117 * (this.player_num_get(app) - 1);
					this.ply_stat_one_draw_sub(app, ah, 6, 7);
					// Equipment comparison is drawn only for ids below 300 with any of bits 1, 2,
					// 4 or 256 in column 0, and only while the list is not scrolling.
					if (app.mnuMax > 0 && app.shop_item_list[app.menu_csr] < 300 && app.menu_pos_spd_x == 0 && (item_dat_tbl[app.shop_item_list[app.menu_csr]][0] & 263) != 0)
					{
						c = 0;
						while (c < app.player_max)
						{
							d = 0;
							// The kind passed to soubi_para_draw is 2 for ids 230 and above and 1
							// for ids 180 to 229. When selling with type 0, lower ids pass 150
							// plus the matching have_item_list entry, and in all other cases they
							// pass 0.
							if (app.shop_item_list[app.menu_csr] >= 230)
							{
								d = 2;
							}
							else if (app.shop_item_list[app.menu_csr] >= 180)
							{
								d = 1;
							}
							else if (app.shop_mode == 1 && app.shop_sell_type == 0)
							{
								d = 150 + app.have_item_list[app.menu_csr];
							}
							this.soubi_para_draw(app, app.scr_hensu[269 + c], app.shop_item_list[app.menu_csr], ah + c * 234, 6, d);
							c++;
						}
					}
				}
				ax |= 4096;
			}
			if ((flg & SYS_KEY_BUTTON_OFF) != 0)
			{
				// Portrait slots are drawn from 2 down to 0, so slot 0 ends up on top. A slot with
				// bupNum 0 is skipped.
				for (c = 2; c >= 0; c--)
				{
					int ht = 0;
					d = ht;
					int ev = 100;
					if (app.bupNum[c] != 0)
					{
						int ed = 0;
						int ex = app.bupPosX[c];
						int ey = app.bupPosY[c];
						// An image value of 11 or more draws image 4 at the slot position in place
						// of a character portrait.
						if (app.bupImg[c] >= 11)
						{
							_drawImageNum(app, 4, ex, ey);
						}
						else
						{
							// Slot 2 moves right and slot 1 moves left by screen_ofx, keeping them
							// at the screen edges. Slot 1 is drawn mirrored through
							// sprite_hanten_flg, which is reset right after so later sprites are
							// not mirrored.
							if (c == 2)
							{
								ex += this.screen_ofx;
							}
							else if (c == 1)
							{
								ex -= this.screen_ofx;
							}
							if (c == 1)
							{
								shared_data.sprite_hanten_flg = 1;
							}
							// The speaking slot (bup_active_pos) is drawn at 100, and the others
							// at KEY_DIR_ANA_ALL.
							if (app.bup_active_pos == c)
							{
								ev = 100;
							}
							else
							{
								ev = KEY_DIR_ANA_ALL;
							}
							msg_bup_draw(app, ex, ey, app.bupChr[c], app.bupNum[c] + ed, app.face_type[c], app.mouth_type[c], app.tere_type[c], app.bupCnt[c], ev);
							d = 0;
							shared_data.sprite_hanten_flg = 0;
						}
					}
				}
			}
			// The message window is drawn when bit 8 survived in flg or when the script forces it
			// with scr_msg_win_put_flg. In text-box mode it is a centred box, which is skipped
			// while scr_msg_wait is 2.
			if ((flg & 8) != 0 || app.scr_msg_win_put_flg != 0)
			{
				if (app.scr_tbox_msg_flg != 0)
				{
					if (app.scr_msg_wait != 2)
					{
						window_draw(app, 80, 160, 800, 242, 8, 5, 100);
					}
				}
				else
				{
					msg_window_draw(app, 0 - this.screen_ofx, 480 + this.screen_ofy, 0);
				}
				ax |= 8;
			}
			if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
			{
				scr_msg_draw(app);
				// After the script text is drawn, app.cptDrw is merged into flg. Bits set there
				// can therefore enable the name block and the text block that follow in this same
				// call.
				flg |= app.cptDrw;
				ax |= SYS_KEY_BUTTON_MOVE_END;
			}
			if ((flg & SYS_KEY_BUTTON_MOVE_END) != 0)
			{
				scr_name_draw(app);
				ax |= SYS_KEY_BUTTON_MOVE_END;
			}
			if ((flg & 32768) != 0)
			{
				c = 0;
				// Four lines from any_str, one font height apart starting at y 186. The advance
				// marker is added when efe_draw_flg is 0 or has bit 128 set.
				while (c < 4)
				{
					_code_drawString(app, app.any_str[c], 0, 65535, USER_KEY_BUTTON_MAX, 186 + c * app.fontHeight, 0, 65535);
					c++;
				}
				if (app.efe_draw_flg == 0 || (app.efe_draw_flg & 128) != 0)
				{
					draw_ptn(app, 225, 894 + this.screen_ofx, 480 + this.screen_ofy + 104 + app.sysTim / 4 % 5);
				}
				ax |= 32768;
			}
			// The mini map delay counts down once per call while it is positive.
			if (app.mini_map_wait > 0)
			{
				app.mini_map_wait--;
			}
			// Bits that the drawing calls set in clrDrw during this call are returned with the
			// layer bits. clrDrw is then cleared, so the next call starts empty.
			ax |= app.clrDrw;
			app.clrDrw = 0;
			return ax;
		}
	}
