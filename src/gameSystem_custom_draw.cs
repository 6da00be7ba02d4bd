/*
 * Draws one frame of the weapon customization menu, which has three modes: weapon strengthening,
 * applied-effect transplant, and favorite settings. When app.selEqu is 0 it draws the three mode
 * tiles and a selection window. Otherwise it draws a weapon list from have_item_list, or, when
 * selEqu is 2, the chosen base weapon above a list of candidates from shop_item_list. Confirmation
 * and result dialogs chosen by app.selSys are then layered on top. Nothing is written back to app;
 * the method only draws, sets color and shadow, and registers touch and drag areas through
 * sys_key_req and drag_area_set.
 */
using UnityEngine;
using System.Xml.Serialization;

public partial class gameSystem
{
	/// <summary>
	/// The only input is the shared state in app plus the japan flag, which picks the Japanese or
	/// English string tables. Because the method never writes to app, the cursor fields it reads
	/// must already be in range before it is called.
	/// </summary>
	private void menu_custom_draw(GameLib app)
	{
		// Several locals are reused for unrelated values later on. wepatk holds an attack bonus,
		// then a column offset, then an experience total. montkazu holds a weapon level, then a
		// slot count. itemkind is overwritten with an icon index.
		int	i,x,w,cx,cn,cl,montkazu,wepatk,wepexp,sousa,itemkind,wep_rec;

		// Tile x positions are spaced 300 apart, starting at KEY_DIR_30. Index i here matches the
		// order of both title arrays and the value of app.selGrp.
		int[]		equip_title = {KEY_DIR_30, KEY_DIR_30+300, KEY_DIR_30+600};
		string[]	equip_title_str = {"武器の強化","付与効果の移植","お気に入り設定"};
		string[]	e_equip_title_str = {"Weapon strengthening","Applied effect transplant","Favorite settings"};

		// selEqu 0 is the top-level mode picker. Any nonzero value shows a weapon list, and 2 adds
		// the base-weapon header and the material list.
		if (app.selEqu == 0) {
			for (i=0 ; i<3 ; i++) {
				x = equip_title[i];
				
				w = 100;
				__setColor(app, 0x00FFFFFF);
				cn = 0;
				cl = KEY_DIR_2;
				cx = 100;
				// The yellow highlight needs all three conditions: the tile is the current group,
				// sys_save[KEY_DIR_17] is nonzero, and selOptSta is 0. The color is reset to white
				// at the top of each pass, so the highlight never carries over to the next tile.
				if ((i == app.selGrp) && (app.sys_save[KEY_DIR_17] != 0) && (app.selOptSta == 0)) {
					cn = 4;
					cl |= 0x4000;
					__setColor(app, 0x00FFFF00);
				}
				window_draw(app, x, w, 274, 70, cl, cn, cx);

				if (japan) {
					drawString_sub(app, equip_title_str[i], x+137, w+KEY_DIR_10, 9);
				}
				else {
					drawString_sub(app, e_equip_title_str[i], x+137, w+KEY_DIR_10, 9);
				}

				// The outer frame marks the current tile even when the yellow highlight above is
				// off.
				if (i == app.selGrp) {
					window_draw(app, x-6, w-6, 286, 82, SYS_KEY_BUTTON_ON, 11, 100);
				}

				// The tiles register key ids 14, 15 and 16 in order.
				sys_key_req(14+i, x, w, 274, 70, 1, 2);
			}


			// Maps selGrp to a row of the menu string tables, so selGrp must be 0 to 2. Groups 0
			// and 1 get player_max choices. Group 2 uses the sub variant with a fixed count of 4.
			// The cursor shows show_chr only while selOptSta is nonzero; otherwise -1 is passed.
			int[] menu_sel_str_tbl_num = {KEY_DIR_19, KEY_DIR_20, KEY_DIR_MOVE};
			if (japan) {
				if (app.selGrp != 2) {
					sel_window_draw(app, 8, 205, menu_sel_str_tbl[menu_sel_str_tbl_num[app.selGrp]], menu_sel_ans_str_tbl[menu_sel_str_tbl_num[app.selGrp]], app.player_max, (app.selOptSta != 0 ? app.show_chr : -1), KEY_DIR_3, 0);
				} else {
					sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[menu_sel_str_tbl_num[app.selGrp]], menu_sel_ans_str_tbl[menu_sel_str_tbl_num[app.selGrp]], null, 4, (app.selOptSta != 0 ? app.show_chr : -1), KEY_DIR_3, 0, 0, 1);
				}
			} else {
				if (app.selGrp != 2) {
					sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[menu_sel_str_tbl_num[app.selGrp]], e_menu_sel_ans_str_tbl[menu_sel_str_tbl_num[app.selGrp]], app.player_max, (app.selOptSta != 0 ? app.show_chr : -1), KEY_DIR_3, 0);
				} else {
					sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[menu_sel_str_tbl_num[app.selGrp]], e_menu_sel_ans_str_tbl[menu_sel_str_tbl_num[app.selGrp]], null, 4, (app.selOptSta != 0 ? app.show_chr : -1), KEY_DIR_3, 0, 0, 1);
				}
			}
		}
		else {
			// The header reads "Favorite weapon" for group 2 and "Base weapon" for the other two
			// groups, even during the material step.
			window_draw(app, 6, 8, 948, KEY_DIR_27, 4, 1, 100);

			__setColor(app, 0x00FFFFFF);
			setShadowColor(app, 0);

			if (japan) {
				if (app.selGrp == 2) {
					drawString_sub(app, "お気に入り武器", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else {
					drawString_sub(app, "ベース武器", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
			}
			else {
				if (app.selGrp == 2) {
					drawString_sub(app, "Favorite weapon", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
				else {
					drawString_sub(app, "Base weapon", KEY_DIR_ALL, KEY_DIR_2, 8);
				}
			}

			// Sets drag area 0 to the whole screen, offset by the screen origin.
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);

			// Strengthening (group 0) and favorites (group 2) share this layout. Group 1, the
			// transplant mode, takes the else branch much further down.
			if (app.selGrp == 0 || app.selGrp == 2) {
				/* 強化 & お気に入り */
				window_draw(app, 6, 61, 948, 86, 4, 4, 100);

				if (app.selEqu == 2) {
					/* 強化 */
					wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);

					// Item ids of 150 and above index per-instance tables at scr_hensu[514+n] and
					// [1694+n], where n = id-150. Lower ids read one packed word at
					// scr_hensu[1700+id]: the low byte plus 100 gives the item kind, and the next
					// byte gives the weapon's record. For example, a word of 0x0305 gives item kind
					// 105 and record 3.
					if (app.have_item_list[app.itemIdx] >= 150) {
						itemkind = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)];
						wep_rec = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
					}
					else {
						itemkind = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 0xFF) + 100);
						wep_rec = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 0xFF);
					}

					// From here on, itemkind holds the icon index rather than the kind.
					itemkind = get_item_icon((short)itemkind);
					draw_ptn_sub2(app, itemkind, KEY_DIR_13, 66, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);

					draw_ptn(app, 275, KEY_DIR_8, 118);

					// Ids of 150 and above use the per-instance getters with id-150, and lower ids
					// use the owned-weapon getters. In both cases the "+" and the bonus are drawn
					// only when the bonus is positive. The next-experience value already includes
					// the pending custom_add_lv.
					if (app.have_item_list[app.itemIdx] >= 150) {
						wepatk = get_equ_wep_atk(app, (app.have_item_list[app.itemIdx] - 150), 2);
						if (wepatk > 0) {
							if (japan) {
								drawString_sub(app, "＋", 71, 76, 8);
								draw_kazu_str_sub(app, wepatk, 1, 135, 76, 1, 8, KEY_DIR_2);
							}
							else {
								drawString_sub(app, "+", 71, 76, 8);
								draw_kazu_str_sub(app, wepatk, 1, 135, 76, 1, 8, KEY_DIR_2);
							}
						}
						wepexp = get_equ_wep_next_exp(app, (app.have_item_list[app.itemIdx] - 150), app.custom_add_lv);
					}
					else {
						wepatk = get_have_wep_atk(app, app.have_item_list[app.itemIdx], 2);
						if (wepatk > 0) {
							if (japan) {
								drawString_sub(app, "＋", 71, 76, 8);
								draw_kazu_str_sub(app, wepatk, 1, 135, 76, 1, 8, KEY_DIR_2);
							}
							else {
								drawString_sub(app, "+", 71, 76, 8);
								draw_kazu_str_sub(app, wepatk, 1, 135, 76, 1, 8, KEY_DIR_2);
							}
						}
						wepexp = get_have_wep_next_exp(app, app.have_item_list[app.itemIdx], app.custom_add_lv);
					}

					// montkazu is used only for the experience cap check further down.
					montkazu = get_wep_param(app, wep_rec, 1);	/* 武器レベル */
					// Pending levels are drawn in a second color after the existing bonus. wepatk
					// now becomes a column offset: 5 if a bonus was drawn, 0 if not. With a bonus,
					// the "+" goes at 71+KEY_DIR_2*5+4 and the number at 71+KEY_DIR_2*9. Without
					// one, they go at 75 and 71+KEY_DIR_2*4.
					if (app.custom_add_lv > 0) {
						if (wepatk != 0) {
							wepatk = 5;
						}
						__setColor(app, 0x0000FFFF);
						if (japan) {
							drawString_sub(app, "＋", 71+KEY_DIR_2*wepatk+4, 76, 8);
							draw_kazu_str_sub(app, app.custom_add_lv, 1, 71+KEY_DIR_2*(wepatk+4), 76, 1, 8, KEY_DIR_2);
						}
						else {
							drawString_sub(app, "+", 71+KEY_DIR_2*wepatk+4, 76, 8);
							draw_kazu_str_sub(app, app.custom_add_lv, 1, 71+KEY_DIR_2*(wepatk+4), 76, 1, 8, KEY_DIR_2);
						}
					}

					__setColor(app, 0x00FFFFFF);
					// Once the level plus the pending levels reaches 999, both experience fields
					// show placeholders. For example, level 995 with 4 pending levels takes this
					// branch.
					if (montkazu+app.custom_add_lv >= 999) {
						minus_draw_str(app, 137, 113, 3, 1, 8, KEY_DIR_2);		/* 武器経験値 */
						if (japan) {
							drawString_sub(app, "／", 157, 113, 8);
						}
						else {
							drawString_sub(app, "/", 157, 113, 8);
						}
						minus_draw_str(app, 209, 113, 3, 1, 8, KEY_DIR_2);		/* 武器次経験値 */
					}
					else {
						// The shown experience is the base plus the added experience minus the
						// subtracted experience. wepatk holds it only for the draw call that
						// follows.
						wepatk = (app.custom_base_exp + app.custom_add_exp) - app.custom_sub_exp;

						draw_kazu_str_sub(app, wepatk, 1, 137, 113, 1, 8, KEY_DIR_2);
						if (japan) {
							drawString_sub(app, "／", 157, 113, 8);
						}
						else {
							drawString_sub(app, "/", 157, 113, 8);
						}
						draw_kazu_str_sub(app, wepexp, 1, 209, 113, 1, 8, KEY_DIR_2);
					}

					wep_option_draw(app, 257, 61, wep_rec, 1);

					// While a flick jump is active (index 0 or more), the page indicator follows
					// the jump index with no slide offset. Otherwise it follows menu_idx_start and
					// menu_pos_add_x. The page count rounds up to whole pages of 6: mnuMax 13
					// gives (13+5)/6 = 3, and mnuMax 0 gives 0.
					if (app.menu_flick_jump_idx >= 0) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax+6-1)/6, app.menu_flick_jump_idx/6, 0, 960);
					}
					else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax+6-1)/6, app.menu_idx_start/6, app.menu_pos_add_x, 960);
					}

					if (japan) {
						// The two calls differ only in the name table. The list is read from
						// shop_item_list, starting at menu_idx_start, six rows per page, with
						// menu_csr as the cursor.
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.shop_item_list, item_nam_tbl, app.menu_idx_start, 6, app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_1, 0, 14);
					}
					else {
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.shop_item_list, e_item_nam_tbl, app.menu_idx_start, 6, app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_1, 0, 14);
					}

					// Scroll arrows and their touch areas appear only when the list needs more
					// than one page. (sysTim/4)%4 steps through 0 to 3 once every 16 ticks, moving
					// the left arrow leftward and the right arrow rightward.
					if (app.mnuMax > 6) {
						draw_ptn_sub2(app, 265, 10 - (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						draw_ptn_sub2(app, 266, 900 + (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
				}
				else {
					/* お気に入り */
					if (app.menu_flick_jump_idx >= 0) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max+6-1)/6, app.menu_flick_jump_idx/6, 0, 960);
					}
					else {
						// In this step the list paging follows itemIdxSta rather than
						// menu_idx_start, because the list shown is have_item_list.
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max+6-1)/6, app.itemIdxSta/6, app.menu_pos_add_x, 960);
					}

					// Favorites and base-weapon browsing differ only in the value passed in this
					// slot: 143 for favorites, 14 otherwise.
					if (japan) {
						if (app.selGrp == 2) {
							item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 143, 0, 14);
						}
						else {
							item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
						}
					}
					else {
						if (app.selGrp == 2) {
							item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 143, 0, 14);
						}
						else {
							item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
						}
					}

					if (app.have_item_list_max > 6) {
						draw_ptn_sub2(app, 265, 10 - (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						draw_ptn_sub2(app, 266, 900 + (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
				}

				__setColor(app, 0x00FFFFFF);
				if (app.selEqu == 2) {
					/* 強化 */
					window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 4, 100);

					if (japan) {
						drawString_sub(app, "素材となる武器を選択してください。（複数可）", (480), (578), 9);
					}
					else {
						drawString_sub(app, "Please select the material weapon(s).", (480), (578), 9);
					}

					// The confirm button swaps the roles seen in the tile loop: cn gets the 0x4000
					// flag and cl gets 4. The flag is cleared again while a dialog is open, but
					// the yellow color stays.
					cn = KEY_DIR_2;
					cl = 0;
					if ((app.selOpt != 0) && (app.sys_save[KEY_DIR_17] != 0)) {
						cn |= 0x4000;
						cl = 4;
						__setColor(app, 0x00FFFF00);

						if (app.selSys != 0) {
							cn &= ~0x4000;
						}
					}
					draw_win_cur_area(app, KEY_DIR_25, 555, 140, 70, cn, cl, 100, 20);

					// With shop_all_price at 0 or below, the button reads "Select All" in cyan.
					// Otherwise it reads "Confirm" in the color already set.
					if (app.shop_all_price <= 0) {
						__setColor(app, 0x0000FFFF);
						if (japan) {
							drawString_sub(app, "全選択", (109), (577), 9);
						}
						else {
							drawString_sub(app, "Select All", (109), (577), 9);
						}
					}
					else {
						if (japan) {
							drawString_sub(app, "決　定", (109), (577), 9);
						}
						else {
							drawString_sub(app, "Confirm", (109), (577), 9);
						}
					}
				}
				else {
					/* お気に入り */
					if (app.selGrp == 2) {
						window_draw(app, 206, 569, 548, KEY_DIR_29, 4, 1, 100);

						if (japan) {
							drawString_sub(app, "お気に入り登録する武器を選択してください。", (480), (578), 9);
						}
						else {
							drawString_sub(app, "Please choose the weapon to register as a favorite.", (480), (578), 9);
						}
					}
					else {
						window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);

						if (japan) {
							drawString_sub(app, "ベースとなる武器を選択してください。", (480), (578), 9);
						}
						else {
							drawString_sub(app, "Please choose the base weapon.", (480), (578), 9);
						}
					}
					// The description is skipped for an empty list, because itemIdx indexes
					// have_item_list. The table holds two lines per kind at (itemkind<<1)+i, so
					// kind 105 reads entries 210 and 211. Here itemkind is still the raw kind,
					// because no icon lookup runs in this branch.
					if (app.have_item_list_max > 0) {
						if (app.have_item_list[app.itemIdx] >= 150) {
							itemkind = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)];
						}
						else {
							itemkind = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 0xFF) + 100);
						}

						for (i=0 ; i<2 ; i++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(itemkind<<1)+i]), (480), (76+(i*KEY_DIR_18)-6), 9);
							}
							else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(itemkind<<1)+i]), (480), (76+(i*KEY_DIR_18)-6), 9);
							}
						}
					}
				}

				// Any nonzero selSys darkens the whole 960x640 screen with half-transparent black
				// before drawing a dialog. selSys 1 and 2 show the yes/no prompt, with selAsk as
				// the cursor. Higher values show the finished message.
				if (app.selSys != 0) {
					fillRectRGB(0, 0, 960, 640, 0x7F000000, 0, 1);

					if (app.selSys < 3) {
						if (japan) {
							sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_21], menu_sel_ans_str_tbl[KEY_DIR_21], 2, app.selAsk, 14, 0);
							__setColor(app, 16711680);
							drawString_sub(app, "（素材武器は合成してしまうと消えてしまいます。）", 480, 267, 9);
						}
						else {
							sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_21], e_menu_sel_ans_str_tbl[KEY_DIR_21], 2, app.selAsk, 14, 0);
							__setColor(app, 16711680);
							drawString_sub(app, "(When material weapons are amalgamated, they disappear.)", 480, 267, 9);
						}
					}
					else {
						window_draw(app, 8, 205, 944, 230, 8, 5, 100);

						__setColor(app, 0x00FFFFFF);
						setShadowColor(app, 0);

						if (japan) {
							drawString_sub(app, "合成しました。", (480), (307), 9);
						}
						else {
							drawString_sub(app, "Amalgamated.", (480), (307), 9);
						}
						// The prompt icon bobs through 5 steps. The whole screen is registered as
						// key 14, the same id the first mode tile uses.
						draw_ptn(app, 225, 902, 355 + (app.sysTim/4)%5);
						sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
					}
				}
			}
			else {
				/* 付与効果の移植 */
				if (app.selEqu == 2) {
					/* 付与効果の移植 移植先武器選択 */
					window_draw(app, 6, 61, 747, 86, 4, 4, 100);

					// The header window is narrowed to width 747 so the filter button at x 760
					// fits beside it. The base weapon's slots are drawn with mode 2, and only the
					// record, not the kind, is looked up.
					wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);

					if (app.have_item_list[app.itemIdx] >= 150) {
						wep_rec = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
					}
					else {
						wep_rec = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 0xFF);
					}
					wep_option_draw(app, 6, 61, wep_rec, 2);

					if (app.menu_flick_jump_idx >= 0) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax+6-1)/6, app.menu_flick_jump_idx/6, 0, 960);
					}
					else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.mnuMax+6-1)/6, app.menu_idx_start/6, app.menu_pos_add_x, 960);
					}

					if (japan) {
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.shop_item_list, item_nam_tbl, app.menu_idx_start, 6, app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_2, 0, 14);
					}
					else {
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.shop_item_list, e_item_nam_tbl, app.menu_idx_start, 6, app.mnuMax, 2, app.menu_csr, 0, KEY_DIR_2, 0, 14);
					}

					if (app.mnuMax > 6) {
						draw_ptn_sub2(app, 265, 10 - (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						draw_ptn_sub2(app, 266, 900 + (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
				}
				else {
					/* 付与効果の移植 移植元武器選択 */
					window_draw(app, 6, 61, 948, 86, 4, 4, 100);

					if (app.menu_flick_jump_idx >= 0) {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max+6-1)/6, app.menu_flick_jump_idx/6, 0, 960);
					}
					else {
						page_window_draw(app, 480, 174, KEY_DIR_14, KEY_DIR_22, (app.have_item_list_max+6-1)/6, app.itemIdxSta/6, app.menu_pos_add_x, 960);
					}

					if (japan) {
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
					}
					else {
						item_list_draw2(app, KEY_DIR_25, 211, 430, 102, 451, 111, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 6, app.have_item_list_max, 2, app.itemIdx, 0, 14, 0, 14);
					}

					if (app.have_item_list_max > 6) {
						draw_ptn_sub2(app, 265, 10 - (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_UP, 10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
						draw_ptn_sub2(app, 266, 900 + (app.sysTim/4)%4, 288, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_SC_DN, 895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
					}

				}

				__setColor(app, 0x00FFFFFF);
				if (app.selEqu == 2) {
					/* 付与効果の移植 移植先武器選択 */
					window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 4, 100);

					if (japan) {
						drawString_sub(app, "素材となる武器を選択してください。", (480), (578), 9);
					}
					else {
						drawString_sub(app, "Please select the material weapon.", (480), (578), 9);
					}

					// Same highlight rule as the strengthening confirm button, applied here to the
					// filter button.
					cn = KEY_DIR_2;
					cl = 0;
					if ((app.selOpt != 0) && (app.sys_save[KEY_DIR_17] != 0)) {
						cn |= 0x4000;
						cl = 4;
						__setColor(app, 0x00FFFF00);

						if (app.selSys != 0) {
							cn &= ~0x4000;
						}
					}
					// The filter button spans x 760 to 948. Its last argument is KEY_DIR_6 only
					// while no dialog is open.
					draw_win_cur_area(app, 760, 61, 188, 86, cn, cl, 100, (app.selSys == 0 ? KEY_DIR_6 : 0));

					if (japan) {
						// selUse 0 means no filter. Otherwise selUse-1 indexes wep_para_use_tbl,
						// and that value minus 1 indexes the effect-name table. For example,
						// selUse 3 reads wep_para_use_tbl[2], and if that entry holds 5,
						// add_para_name[4] is shown.
						if (app.selUse == 0) {
							drawString_sub(app, "移植可能な", 854, 77, 9);
							drawString_sub(app, "全ての武器", 854, 109, 9);
						}
						else {
							drawString_sub(app, add_para_name[wep_para_use_tbl[app.selUse-1] - 1], 854, 77, 9);
							drawString_sub(app, "含む武器", 854, 109, 9);
						}
					}
					else {
						if (app.selUse == 0) {
							drawString_sub(app, "Transplantable ", 854, 77, 9);
							drawString_sub(app, "weapons (all)", 854, 109, 9);
						}
						else {
							drawString_sub(app, e_add_para_name[wep_para_use_tbl[app.selUse-1] - 1], 854, 77, 9);
							drawString_sub(app, "weapons", 854, 109, 9);

						}
					}
				}
				else {
					/* 付与効果の移植 移植元武器選択 */
					window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);

					if (japan) {
						drawString_sub(app, "ベースとなる武器を選択してください。", (480), (578), 9);
					}
					else {
						drawString_sub(app, "Please choose the base weapon.", (480), (578), 9);
					}
					// Same description lookup as in the favorites branch: two lines per raw kind,
					// skipped when the list is empty.
					if (app.have_item_list_max > 0) {
						__setColor(app, 0x00FFFFFF);

						if (app.have_item_list[app.itemIdx] >= 150) {
							itemkind = app.scr_hensu[514 + (app.have_item_list[app.itemIdx] - 150)];
						}
						else {
							itemkind = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] & 0xFF) + 100);
						}

						for (i=0 ; i<2 ; i++) {
							if (japan) {
								drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(itemkind<<1)+i]), (480), (76+(i*KEY_DIR_18)-6), 9);
							}
							else {
								drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(itemkind<<1)+i]), (480), (76+(i*KEY_DIR_18)-6), 9);
							}
						}
					}
				}


				// For transplant, selSys 1, 2 and 6 and above draw the confirm preview. selSys 3,
				// 4 and 5 fall to the result messages: 4 for no free slot, 5 for nothing to
				// delete, and 3 for deleted or transplanted, depending on the selected entry.
				if (app.selSys != 0) {
					fillRectRGB(0, 0, 960, 640, 0x7F000000, 0, 1);
	
					if ((app.selSys < 3) || (app.selSys >= 6)) {
						// The header and the base weapon are redrawn above the dim layer, shifted
						// to x 106.
						window_draw(app, 6, 8, 948, KEY_DIR_27, 4, 1, 100);

						window_draw(app, 106, 61, 747, 86, 4, 4, 100);

						__setColor(app, 0x00FFFFFF);

						if (japan) {
							drawString_sub(app, "ベース武器", KEY_DIR_ALL, KEY_DIR_2, 8);
						}
						else {
							drawString_sub(app, "Base weapon", KEY_DIR_ALL, KEY_DIR_2, 8);
						}
						wep_name_draw(app, app.have_item_list[app.itemIdx], 480, KEY_DIR_2, 0, 9);

						if (app.have_item_list[app.itemIdx] >= 150) {
							wep_rec = app.scr_hensu[1694 + (app.have_item_list[app.itemIdx] - 150)];
						}
						else {
							wep_rec = ((app.scr_hensu[1700 + app.have_item_list[app.itemIdx]] >> 8) & 0xFF);
						}
						wep_option_draw(app, 106, 61, wep_rec, 2);

						window_draw(app, 236, 569, 488, KEY_DIR_29, 4, 1, 100);

						// A list entry of 9999 stands for the delete-effect choice, not a material
						// weapon. In that case wep_rec keeps the base weapon's record, so the slots
						// shown below are the base weapon's own.
						if (app.shop_item_list[app.menu_csr] == 9999) {
							// selSys 6 draws the sub selection window with selPos and selItm. The
							// other confirm states draw the two-choice window with selAsk.
							if (app.selSys == 6) {
								if (japan) {
									sel_window_draw_sub(app, 8, 205, menu_sel_str_tbl[KEY_DIR_MENU], menu_sel_ans_str_tbl[KEY_DIR_MENU], null, app.selPos, app.selItm, 14, 0, 1, 0);
								}
								else {
									sel_window_draw_sub(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_MENU], e_menu_sel_ans_str_tbl[KEY_DIR_MENU], null, app.selPos, app.selItm, 14, 0, 1, 0);
								}
							}
							else {
								if (japan) {
									sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_23], menu_sel_ans_str_tbl[KEY_DIR_23], 2, app.selAsk, 14, 0);
								}
								else {
									sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_23], e_menu_sel_ans_str_tbl[KEY_DIR_23], 2, app.selAsk, 14, 0);
								}
							}

							if (japan) {
								__setColor(app, 16711680);
								drawString_sub(app, "（効果の削除を行うと、やり直す事はできません。）", 480, 267, 9);
								__setColor(app, 0x00FFFFFF);
								drawString_sub(app, "今回削除される効果", (480), (578), 9);
							}
							else {
								__setColor(app, 16711680);
								drawString_sub(app, "(If you delete the effect, you cannot redo it.)", 480, 267, 9);
								__setColor(app, 0x00FFFFFF);
								drawString_sub(app, "Effect to be deleted", (480), (578), 9);
							}
						}
						else {
							if (japan) {
								sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_22], menu_sel_ans_str_tbl[KEY_DIR_22], 2, app.selAsk, 14, 0);
								__setColor(app, 16711680);
								drawString_sub(app, "（素材武器は移植してしまうと消えてしまいます。）", 480, 267, 9);
								__setColor(app, 0x00FFFFFF);
								drawString_sub(app, "今回追加される効果", (480), (578), 9);
							}
							else {
								sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_22], e_menu_sel_ans_str_tbl[KEY_DIR_22], 2, app.selAsk, 14, 0);
								__setColor(app, 16711680);
								drawString_sub(app, "(When the material weapon is transplanted, it will disappear.)", 480, 267, 9);
								__setColor(app, 0x00FFFFFF);
								drawString_sub(app, "Added effect this time", (480), (578), 9);
							}

							// Same id split as the base weapon: the material's record is used
							// so its effects are the ones previewed.
							if (app.shop_item_list[app.menu_csr] >= 150) {
								wep_rec = app.scr_hensu[1694 + (app.shop_item_list[app.menu_csr] - 150)];
							}
							else {
								wep_rec = ((app.scr_hensu[1700 + app.shop_item_list[app.menu_csr]] >> 8) & 0xFF);
							}
						}

						// Counts which of the four slot entries are in use. A negative
						// slot_param_lv marks an entry as skipped, and the first montkazu entries
						// are then drawn. Those first entries are assumed to be the ones in use.
						montkazu = 0;
						for (i=0 ; i<4 ; i++) {
							if (app.slot_param_lv[i] >= 0) {
								montkazu++;
							}
						}

						__setColor(app, 0x00FFFFFF);
						for (i=0 ; i<montkazu ; i++) {
							// The boxes are 160 apart and centered on x 480: the left edge is
							// 401-(n-1)*80+i*160. With n=1 the box is at 401. With n=3 the boxes
							// are at 241, 401 and 561.
							window_draw(app, 400+1-(((montkazu-1)*80))+(i*160), 479, 158, 86, 4, 4, 100);

							if (japan) {
								// Slot labels start at shop_all_price+1. For example,
								// shop_all_price 2 with two boxes gives "Slot 3" and "Slot 4".
								drawString_sub(app, string.Format("スロット{0}", get_str_large_num(app, app.shop_all_price + i + 1, 1)), 480-(((montkazu-1)*80))+(i*160), (494), 9);
							}
							else {
								drawString_sub(app, string.Format("Slot {0}", get_str_large_num(app, app.shop_all_price + i + 1, 1)), 480-(((montkazu-1)*80))+(i*160), (494), 9);
							}

							// Parameter 10+lv gives the effect type, which is used 1-based to
							// index the icon table. Parameter 2+lv gives the percentage shown
							// beside it. Both are read from wep_rec, which is the material's
							// record, or the base weapon's record when deleting.
							wepexp = get_wep_param(app, wep_rec, 10 + app.slot_param_lv[i]);
							draw_ptn_sub(app, para_icon_tbl[wepexp - 1], 425-(((montkazu-1)*80))+(i*160), 521, 100, 100, 0);

							wepexp = get_wep_param(app, wep_rec, 2 + app.slot_param_lv[i]);
							draw_kazu_str_sub(app, wepexp, 1, 498-(((montkazu-1)*80))+(i*160), 532, 1, 8, KEY_DIR_2);

							if (japan) {
								drawString_sub(app, "％", 518-(((montkazu-1)*80))+(i*160), (532), 8);
							}
							else {
								drawString_sub(app, "%", 518-(((montkazu-1)*80))+(i*160), (532), 8);
							}
						}
					}
					else {
						window_draw(app, 8, 205, 944, 230, 8, 5, 100);

						// Value 3 falls to the final else and reports success. The message matches
						// the selected entry: 9999 reports a deletion, and any other entry reports
						// a transplant.
						if (app.selSys == 4) {
							__setColor(app, 0x00FFFFFF);
							setShadowColor(app, 0);

							if (japan) {
								drawString_sub(app, "空きスロットがありません。", (480), (307), 9);
							}
							else {
								drawString_sub(app, "No free slots.", (480), (307), 9);
							}
						}
						else if (app.selSys == 5) {
							__setColor(app, 0x00FFFFFF);
							setShadowColor(app, 0);

							if (japan) {
								drawString_sub(app, "削除するスロットがありません。", (480), (307), 9);
							}
							else {
								drawString_sub(app, "No slots to delete.", (480), (307), 9);
							}
						}
						else {
							__setColor(app, 0x00FFFFFF);
							setShadowColor(app, 0);

							if (japan) {
								if (app.shop_item_list[app.menu_csr] == 9999) {
									drawString_sub(app, "削除しました。", (480), (307), 9);
								}
								else {
									drawString_sub(app, "移植しました。", (480), (307), 9);
								}
							}
							else {
								if (app.shop_item_list[app.menu_csr] == 9999) {
									drawString_sub(app, "Deleted.", (480), (307), 9);
								}
								else {
									drawString_sub(app, "Transplanted.", (480), (307), 9);
								}
							}
						}
						// Same bobbing icon and full-screen key 14 as the strengthening result.
						draw_ptn(app, 225, 902, 355 + (app.sysTim/4)%5);
						sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
					}
				}
			}
		}
	}
}
