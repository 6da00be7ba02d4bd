/*
 * Drives two party menus, tactics and equipment, each as a trio of control, draw and back-out
 * methods that share state on the GameLib object. The tactics ctrl, draw and ret methods share
 * selSys (0 for bulk, 1..player_max for one member), selGrp (0 while the character column is
 * focused, nonzero while the tactic list is), and itemIdx/itemIdxSta (list cursor and scroll top).
 * Each character's tactic lives in scr_hensu[1013 + chr], where chr comes from the party table at
 * scr_hensu[269 + slot]. menu_soubi_init registers menu_soubi_ctrl, menu_soubi_draw and
 * menu_soubi_ret through add_menu. selEqu picks an equipment slot (0-4) or a strongest-gear button
 * (5-6), and mnuFlg bits 524288/131072 switch ctrl into a confirmation mode that draw renders as
 * an overlay.
 */
using UnityEngine;
using System;
public partial class gameSystem {
	/// <summary>
	/// cmd records how touch input was used: 0 none, 1 the already-selected entry was tapped again,
	/// 2 a different entry was tapped. Touch is only read while none of the joyCnt bits in mask
	/// 1225 are held.
	/// </summary>
	void menu_tactics_ctrl(GameLib app) {
		int sel;
		int cmd = 0;
		if ((app.joyCnt & 1225L) == 0L) {
			if ((app.joyTrg & 1032192L) != 0L) {
				sel = get_sc_key_idx(app.joyTrg & 1032192L);
				if (app.selSys != sel) {
					app.selSys = sel;
					// The selector spans player_max + 1 entries because entry 0 is the
					// bulk-settings column.
					sel_ctrl_sub_init(app, 0, app.selSys, app.player_max + 1, 1, 1);
					snd_req_sub(app, KEY_DIR_8, 1);
					cmd = 2;
				} else {
					cmd = 1;
				}
			}
		}
		// A newly tapped character reloads the list cursor so it shows that character's current
		// tactic.
		if (cmd == 2) {
			tactics_cur_init(app);
		}
		if (app.selGrp == 0) {
			// Selecting, or tapping the already-selected entry, moves focus into the tactic list.
			// A tap on a different entry (cmd 2) only changes the character.
			if ((cmd != 2)&&((((app.joyTrg & _KEY_DIR_SELECT) != 0L))||(cmd == 1))) {
				snd_req_sub(app, KEY_DIR_9, 1);
				app.selGrp = 1;
				tactics_cur_init(app);
			} else if (cmd == 0) {
				sel = app.selSys;
				app.selSys = sel_ctrl(app);
				if (sel != app.selSys) {
					// Wrapping from first to last with bit 1, or from last to first with bit 8,
					// clears selOptSta instead of reloading the cursor. The draw code only
					// highlights a column while selOptSta is nonzero.
					if ((sel == 0)&&(app.selSys == app.player_max)&&((app.joyTrg & 1L) != 0L) || ((sel == app.player_max)&&(app.selSys == 0)&&((app.joyTrg & 8L) != 0L))) {
						app.selOptSta = 0;
						app.selOpt = 0;
					} else {
						tactics_cur_init(app);
					}
				}
			}
		} else if (cmd == 0) {
			// The list shows 5 rows at a time.
			app.itemIdx = item_list_ctrl(app, app.itemIdx, app.itemIdxSta, 0, 5, 0);
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0L) {
				snd_req_sub(app, KEY_DIR_9, 1);
				// Confirming on the bulk entry (selSys 0) writes the same tactic to every party
				// member. Otherwise only the member at party slot selSys - 1 changes.
				if (app.selSys == 0) {
					sel = 0;
					while (sel < app.player_max) {
						int chr = app.scr_hensu[269 + sel];
						app.scr_hensu[1013 + chr] = (short)app.itemIdx;
						sel++;
					}
				} else {
					int chr = app.scr_hensu[269 + app.selSys - 1];
					app.scr_hensu[1013 + chr] = (short)app.itemIdx;
				}
				app.selGrp = 0;
			} else {
				item_csr_ctrl(app, 5, app.have_item_list_max, 1);
				drag_button_idx_chk(0, app.itemIdxSta);
			}
		}
	}
	/// <summary>
	/// The tactic strings come in triples of name, description and rate line. A stored tactic t is
	/// drawn by its name at index t * 3; for example, tactic 2 uses entry 6.
	/// </summary>
	void menu_tactics_draw(GameLib app) {
		int idx;
		int flag;
		int chr;
		int frame;
		string[] jpTactics = new string[]{"全力で戦え！", "スキルを多用し戦う。", "攻撃：○　スキル：◎　アイテム：×", "バランス重視で！", "攻守バランス良く戦う。", "攻撃：○　スキル：○　アイテム：△", "殴りに専念しろ！", "通常攻撃のみで戦う。", "攻撃：◎　スキル：×　アイテム：×", "体力に気をつけろ！", "ＨＰを良くみて、戦う。", "攻撃：△　スキル：○　アイテム：○", "防御に徹せよ！", "攻撃せず、防御・回復に徹する。", "攻撃：×　スキル：○　アイテム：○"};
		string[] enTactics = new string[]{"Fight strongly!", "Fight using many skills.", "Attacks: ○　Skills: ◎　Items: ×", "Prioritize balance!", "Fight and defend evenly.", "Attacks: ○　Skills: ○　Items: △", "Prioritize blows!", "Fight with only normal attacks.", "Attacks: ◎　Skills: ×　Items: ×", "Check strength!", "Pay close attention to HP.", "Attacks: △　Skills: ○　Items: ○", "Defense first!", "Defense/recovery. No attacks.", "Attacks: ×　Skills: ○　Items: ○"};
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		idx = 0;
		while (idx < (app.player_max + 1)) {
			flag = KEY_DIR_2;
			frame = 0;
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			// The highlight, flag 16384 plus frame 4, marks the focused column. The flag is
			// cleared again while the list has focus, so only the frame and colour remain.
			if ((idx == app.selSys)&&(app.selOptSta != 0)) {
				flag |= 16384;
				frame = 4;
				if (app.selGrp != 0) {
					flag &= -16385;
				}
				__setColor(app, 16776960);
			}
			// Columns are 92 units apart, starting at 87. The last argument gives each column the
			// id 14 + idx.
			draw_win_cur_area(app, KEY_DIR_11, 87 + idx * 92, 280, 86, flag, frame, 100, (14 + idx));
			if (idx == 0) {
				if (japan) {
					drawString_sub(app, "一括設定", KEY_DIR_31, 101 + idx * 92, 8);
				} else {
					drawString_sub(app, "Bulk settings", KEY_DIR_31, 101 + idx * 92, 8);
				}
			} else {
				chr = app.scr_hensu[269 + idx - 1];
				drawString_sub(app, get_chr_name(app, chr), KEY_DIR_31, 101 + idx * 92, 8);
				if (japan) {
					drawString_sub(app, jpTactics[app.scr_hensu[1013 + chr] * 3], KEY_DIR_31, 137 + idx * 92, 8);
				} else {
					drawString_sub(app, enTactics[app.scr_hensu[1013 + chr] * 3], KEY_DIR_31, 137 + idx * 92, 8);
				}
			}
			idx++;
		}
		__setColor(app, 16777215);
		setHutiColor(app, 0);
		if (japan) {
			drawString_sub(app, "作戦を練るキャラを選んでください。", 960 / 2, KEY_DIR_2, 9);
			drawString_sub(app, "行動率　◎高い　〇普通　△低い　×しない", 960 / 2, KEY_DIR_MENU, 9);
		} else {
			drawString_sub(app, "Choose the character whose tactics you want to change.", 960 / 2, KEY_DIR_2, 9);
			drawString_sub(app, "Action rate:　◎ High 〇 Normal △ Low × None", 960 / 2, KEY_DIR_MENU, 9);
		}
		drag_area_set(0, 335, KEY_DIR_23, 600, 530, 0, KEY_DIR_ANA_ALL, 5, 1, 600, 86, 0, 92);
		// The value passed into item_list_draw is -2 while the character column has focus and -1
		// while the list does.
		idx = -1;
		if (app.selGrp == 0) {
			idx = -2;
		}
		if (japan) {
			item_list_draw(app, 335, 87, 600, 86, 0, 92, app.have_item_list, jpTactics, ref app.itemIdxSta, 5, app.have_item_list_max, 1, app.itemIdx, idx, 0, -1);
		} else {
			item_list_draw(app, 335, 87, 600, 86, 0, 92, app.have_item_list, enTactics, ref app.itemIdxSta, 5, app.have_item_list_max, 1, app.itemIdx, idx, 0, -1);
		}
		// While the character column has focus, the list panel is covered with a translucent fill.
		if (app.selGrp == 0) {
			fillRectRGB(335, 87, 600, 458, 0x7f000000, 0, 1);
		}
	}
	/// <summary>
	/// Back from the list returns focus to the character column. Back from the column restores the
	/// parent menu's state (selMnu 7, a two-entry selector on selSys 1) and then calls kill_menu.
	/// </summary>
	void menu_tactics_ret(GameLib app) {
		if (app.selGrp != 0) {
			app.selGrp = 0;
			sel_ctrl_sub_init(app, 0, app.selSys, app.player_max + 1, 1, 1);
		} else {
			app.selSys = 1;
			app.sftKeyChg2 = 0;
			app.sub_cock_draw_cancel_flg = 0;
			app.selMnu = 7;
			sel_ctrl_sub_init(app, 1, app.selSys, 2, 1, 1);
			kill_menu();
		}
	}
	/// <summary>
	/// The cursor starts on the selected character's stored tactic, or on 0 for bulk. The scroll
	/// top is then moved just enough to keep it inside the 5-row window. For example, itemIdx 7
	/// with itemIdxSta 0 gives itemIdxSta 3 (rows 3-7). itemIdx 1 with itemIdxSta 3 gives
	/// itemIdxSta 1.
	/// </summary>
	void tactics_cur_init(GameLib app) {
		if (app.selSys == 0) {
			app.itemIdx = 0;
		} else {
			app.itemIdx = app.scr_hensu[1013 + app.scr_hensu[269 + app.selSys - 1]];
		}
		if (app.itemIdx >= (app.itemIdxSta + 5)) {
			app.itemIdxSta = app.itemIdx - 5 + 1;
		} else if (app.itemIdx < app.itemIdxSta) {
			app.itemIdxSta = app.itemIdx;
		}
		drag_button_init(0, 1, 524, 100, app.have_item_list_max, 5, 1, app.itemIdxSta);
	}
	/// <summary>
	/// The equipment screen opens on the first party member with slot 0 focused (selOptSta 1). Its
	/// list state is reset before soubi_list_set fills the list for that character and slot.
	/// </summary>
	void menu_soubi_init(GameLib app) {
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.show_chr_sel = 1;
		app.show_chr = 0;
		app.show_equ_sel = 0;
		app.selEqu = 0;
		app.selAsk = 0;
		app.genCnt = 0;
		app.selOptSta = 1;
		int chr = app.scr_hensu[269 + app.show_chr];
		app.sub_cock_draw_cancel_flg = 1;
		menu_stat_img_set(app, chr);
		if (japan) {
			app.menu_title = "装備";
		} else {
			app.menu_title = "Equipment";
		}
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
		add_menu(menu_soubi_ctrl, menu_soubi_draw, menu_soubi_ret);
	}
	/// <summary>
	/// moveTbl has one row per selEqu (0-6) and one column per held direction, in the order bits 1,
	/// 8, 128, 64. The entry is the next selEqu, and 7 means leave the slot grid for the character
	/// row. For example, selEqu 3 with bit 128 goes to 6, and selEqu 0 with bit 1 gives 7.
	/// </summary>
	void menu_soubi_ctrl(GameLib app) {
		int hit;
		int key;
		int chr;
		int cmd = 0;
		int prevChr;
		int[,] moveTbl = new int[,]{{7, 5, 1, 1}, {7, 2, 0, 0}, {1, 3, 0, 0}, {2, 4, 6, 5}, {3, 7, 6, 5}, {0, 7, 4, 6}, {0, 7, 5, 4}};
		prevChr = app.show_chr;
		// Mask 655360 combines the unlock flag 131072 and the strongest-gear flag 524288. With
		// neither set, normal navigation runs; otherwise the confirmation branch below does.
		if ((app.mnuFlg & 655360) == 0) {
			if (app.dialogFlg == 0) {
				hit = 0;
				if ((app.joyCnt & 1225L) == 0L) {
					if ((app.joyTrg & 2080768L) != 0L) {
						key = get_sc_key_idx(app.joyTrg & 2080768L);
						cmd = 1;
						// Touch indices 5 and up are the strongest-gear buttons and open the
						// confirmation at once, with selOdr 0 preselected. A tap on the slot that
						// is already selected sets hit = 1, which acts like Select.
						if (key >= 5) {
							snd_req_sub(app, KEY_DIR_9, 1);
							app.selAsk = 1;
							app.selOdr = 0;
							app.selEqu = key;
							app.mnuFlg |= 524288;
						} else {
							if (app.selEqu != key) {
								app.selEqu = key;
								snd_req_sub(app, KEY_DIR_8, 1);
							} else {
								hit = 1;
								cmd = 0;
							}
						}
					} else if ((app.joyTrg & 520093696L) != 0L) {
						// Character icons report touch indices offset by 10. Changing the
						// character sets hit = 2, which forces the character-row branch below so
						// the change sound plays.
						key = get_sc_key_idx(app.joyTrg & 520093696L) - 10;
						if (app.show_chr != key) {
							app.show_chr = (sbyte)key;
							hit = 2;
							app.selOptSta = 1;
						}
					}
				}
				if (cmd == 0) {
					// The character row is active when selOptSta is 0. Bits 128/64 cycle show_chr
					// with wraparound across player_max. Bit 1 enters the grid at slot 4 and bit 8
					// enters it at slot 0.
					if ((app.selOptSta == 0)||(hit == 2)) {
						if ((app.joyTrg & 128L) != 0L) {
							app.show_chr--;
							if (app.show_chr < 0) {
								app.show_chr += app.player_max;
							}
						} else if ((app.joyTrg & 64L) != 0L) {
							app.show_chr++;
							if (app.show_chr >= app.player_max) {
								app.show_chr = 0;
							}
						} else if ((app.joyTrg & 1L) != 0L) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 1;
							app.selEqu = 4;
						} else if ((app.joyTrg & 8L) != 0L) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 1;
							app.selEqu = 0;
						}
						if (prevChr != app.show_chr) {
							snd_req_sub(app, KEY_DIR_8, 1);
						}
					} else if (((app.joyTrg & _KEY_DIR_SELECT) != 0L)||(hit == 1)) {
						// Slot 4 is the third accessory slot. It is usable only once sys_save[133
						// + chr] is nonzero; until then, Select offers to unlock it for 100 of the
						// kakin_hensu count, or shows a dialog if the count is lower.
						if ((app.selEqu != 4)||(app.sys_save[133 + app.scr_hensu[269 + app.show_chr]] != 0)) {
							if (app.selEqu >= 5) {
								snd_req_sub(app, KEY_DIR_9, 1);
								app.selAsk = 1;
								app.selOdr = 0;
								app.mnuFlg |= 524288;
							} else {
								snd_req_sub(app, KEY_DIR_9, 1);
								menu_soubi_sub_init(app);
							}
						} else {
							snd_req_sub(app, KEY_DIR_9, 1);
							if (sint_get(app, app.kakin_hensu, 0) >= 100) {
								app.selAsk = 1;
								app.selOdr = 0;
								app.mnuFlg |= 131072;
							} else {
								app.dialogFlg = 2;
								if (japan) {
									dialog(app, "所持している錬金石が足りません！");
								} else {
									dialog(app, "You don't have enough Alchemy Stones!");
								}
							}
						}
					} else {
						// Grid movement reads held buttons (joyCnt), not newly pressed ones, and
						// only the first matching direction in the listed order counts.
						key = -1;
						if ((app.joyCnt & 1L) != 0L) {
							key = 0;
						} else if ((app.joyCnt & 8L) != 0L) {
							key = 1;
						} else if ((app.joyCnt & 128L) != 0L) {
							key = 2;
						} else if ((app.joyCnt & 64L) != 0L) {
							key = 3;
						}
						if (key >= 0) {
							key = moveTbl[app.selEqu, key];
							if (key == 7) {
								snd_req_sub(app, KEY_DIR_8, 1);
								app.selOptSta = 0;
							} else if (key != -1) {
								app.selEqu = key;
								snd_req_sub(app, KEY_DIR_8, 1);
							}
						}
					}
				}
			}
		} else {
			// In confirmation mode, selAsk 1 is the yes/no question and selAsk 2 is the result
			// message. Touch options arrive with an offset of 7. In touch mode, or when the
			// already-chosen option is tapped again, the answer is confirmed at once.
			hit = 0;
			if ((app.joyCnt & 1225L) == 0L) {
				if (app.selAsk == 1) {
					if ((app.joyTrg & 6291456L) != 0L) {
						key = get_sc_key_idx(app.joyTrg & 6291456L) - 7;
						if (app.selOdr != key) {
							app.selOdr = key;
							if (touch_mode == 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
							} else {
								hit = 1;
							}
						} else {
							hit = 1;
						}
					}
				} else {
					if ((app.joyTrg & _KEY_DIR_9) != 0L) {
						hit = 1;
					}
				}
			}
			if (((app.joyTrg & 1280L) != 0L)||(hit != 0)) {
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0L)||(hit != 0)) {
					snd_req_sub(app, KEY_DIR_9, 1);
					if (app.selAsk == 1) {
						// Option 0 closes the question without acting. -655361 is the complement
						// of 655360, so both mode flags are cleared at once.
						if (app.selOdr == 0) {
							app.mnuFlg &= -655361;
						} else {
							// The unlock branch marks the slot open, deducts 100, and saves both
							// the system data and the kakin_hensu array before sending the
							// analytics event.
							if ((app.mnuFlg & 131072) != 0) {
								app.sys_save[133 + app.scr_hensu[269 + app.show_chr]] = 1;
								sint_add(app, app.kakin_hensu, 0, -100);
								data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
								data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
								analytics_send_idx(app, KEY_DIR_25, 1L);
							} else if (app.selEqu == 5) {
								chr = app.scr_hensu[269 + app.show_chr];
								saikyou_soubi_set(app, chr, 0);
							} else {
								key = 0;
								// Button 6 applies strongest gear to every member counted by
								// player_num_get, using the same party table.
								while (key < player_num_get(app)) {
									chr = app.scr_hensu[269 + key];
									saikyou_soubi_set(app, chr, 0);
									key++;
								}
							}
							// After any confirmed action, selAsk 2 keeps the overlay up to show
							// the result until the next confirm, which closes it.
							app.selAsk = 2;
						}
					} else if (app.selAsk == 2) {
						app.mnuFlg &= -655361;
						app.selAsk = 0;
						app.selOdr = 0;
					}
				} else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0L) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.mnuFlg &= -655361;
				}
				app.cptDrw |= 2;
			} else if (((app.joyCnt & 192L) != 0L)&&(app.selAsk == 1)) {
				snd_req_sub(app, KEY_DIR_8, 1);
				// Held left/right toggles between the two answers: (selOdr + 1) & 1 maps 0 to 1
				// and 1 to 0.
				app.selOdr = (app.selOdr + 1) & 1;
			}
		}
	}
	void menu_soubi_draw(GameLib app) {
		int itemId;
		int frame;
		int flag;
		int idx;
		int chr;
		int x;
		int y;
		int w;
		int h;
		chr = app.scr_hensu[269 + app.show_chr];
		window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		// The second window is skipped on the locked slot 4 because a currency panel replaces the
		// parameter area below.
		if ((app.selEqu != 4)||(app.sys_save[133 + chr] != 0)) {
			window_draw(app, 6, 88, 948, 110, 4, 4, 100);
		}
		idx = 0;
		while (idx < app.player_max) {
			// Party icons are spaced 156 apart around a fixed centre. For example, with player_max
			// 3, x is 278, 434 and 590.
			x = 434 - (app.player_max - 1) * 78 + idx * 156;
			frame = 0;
			// The focused character gets frame 2 only while the character row is active and
			// sys_save[KEY_DIR_17] is nonzero.
			if ((idx == app.show_chr)&&(app.selOptSta == 0)&&(app.sys_save[KEY_DIR_17] != 0)) {
				frame = 2;
			}
			menu_bup_draw_sub(app, x, 559, app.scr_hensu[269 + idx], 0, 0, frame, 0, -1);
			sys_key_req((KEY_DIR_10 + idx), x, 559, 90, 66, 1, 2);
			if (idx == app.show_chr) {
				window_draw(app, x, 559, 90, 66, 256, 11, 100);
			}
			idx++;
		}
		idx = 0;
		while (idx < 5) {
			// The layout puts slot 0 in a large box on the left, slot 1 at the top right, and
			// slots 2-4 below it at y 317, 385 and 453, each 68 apart.
			if (idx == 0) {
				x = 57;
				y = 230;
				w = 400;
				h = 155;
			} else if (idx == 1) {
				x = 500;
				y = 239 + (idx - 1) * 107;
				w = 430;
				h = 76;
			} else {
				x = 500;
				y = 317 + (idx - 2) * 68;
				w = 430;
				h = 60;
			}
			flag = KEY_DIR_2;
			frame = 0;
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			if ((idx == app.selEqu)&&(app.selOptSta != 0)) {
				if (((app.mnuFlg & 655360) == 0)&&(app.dialogFlg == 0)) {
					flag |= 16384;
				}
				frame = 4;
				__setColor(app, 16776960);
			}
			if ((idx != 4)||(app.sys_save[133 + chr] != 0)) {
				// Touch ids 14 + idx are only handed out while no confirmation or dialog is open;
				// otherwise 0 is passed.
				draw_win_cur_area(app, x, y, w, h, flag, frame, 100, (((app.mnuFlg & 655360) == 0)&&(app.dialogFlg == 0) ? (14 + idx) : 0));
			} else {
				// The locked accessory slot is drawn with frame 6, and its text colour still
				// follows the selection.
				draw_win_cur_area(app, x, y, w, h, flag, 6, 100, (((app.mnuFlg & 655360) == 0)&&(app.dialogFlg == 0) ? (14 + idx) : 0));
				if ((idx == app.selEqu)&&(app.selOptSta != 0)) {
					__setColor(app, 16776960);
					setHutiColor(app, 0);
				} else {
					__setColor(app, 16777215);
					setHutiColor(app, 0);
				}
			}
			// An item id of 100 or more means the slot is filled. Below 180 it is a weapon indexed
			// from 100, from 180 to 229 it is armour indexed from 180, and above that only the
			// name is shown.
			itemId = app.scr_hensu[soubi_idx_tbl[idx] + chr];
			if (itemId >= 100) {
				if (idx < 2) {
					draw_ptn_sub2(app, get_item_icon(itemId), x + KEY_DIR_SC_DN, y + KEY_DIR_3, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				} else {
					draw_ptn_sub2(app, get_item_icon(itemId), x + KEY_DIR_SC_DN, y + 10, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				}
				if (itemId < 180) {
					wep_name_draw(app, 150 + chr, x + 60, y + KEY_DIR_12, 0, 8);
					wep_option_draw(app, x + KEY_DIR_26, y + 60, app.scr_hensu[1694 + chr], 0);
					if (japan) {
						drawString_sub(app, "ＡＴＫ", x + 97, y + 125, 8);
					} else {
						drawString_sub(app, "ATK", x + 97, y + 125, 8);
					}
					draw_kazu_str_sub(app, wep_str_tbl[itemId - 100], 1, x + 292 - 80, y + 125, 1, 8, KEY_DIR_2);
					// Any bonus from get_equ_wep_atk is drawn as a "+" value next to the base ATK
					// from wep_str_tbl.
					flag = get_equ_wep_atk(app, chr, 2);
					if (flag > 0) {
						if (japan) {
							drawString_sub(app, "＋", x + 292 - USER_KEY_BUTTON_MAX + 4, y + 125, 8);
							draw_kazu_str_sub(app, flag, 1, x + 292, y + 125, 1, 8, KEY_DIR_2);
						} else {
							drawString_sub(app, "+", x + 292 - USER_KEY_BUTTON_MAX + 4, y + 125, 8);
							draw_kazu_str_sub(app, flag, 1, x + 292, y + 125, 1, 8, KEY_DIR_2);
						}
					}
				} else if (itemId < 230) {
					if (japan) {
						drawString_sub(app, item_nam_tbl[itemId], x + 60, y + 10, 8);
					} else {
						drawString_sub(app, e_item_nam_tbl[itemId], x + 60, y + 10, 8);
					}
					if (japan) {
						drawString_sub(app, "ＤＥＦ", x + 260, y + KEY_DIR_31, 8);
						draw_kazu_str_sub(app, amr_def_tbl[itemId - 180], 1, x + 260 + 96, y + KEY_DIR_31, 1, 8, KEY_DIR_2);
					} else {
						drawString_sub(app, "DEF", x + 260, y + KEY_DIR_31, 8);
						draw_kazu_str_sub(app, amr_def_tbl[itemId - 180], 1, x + 260 + 96, y + KEY_DIR_31, 1, 8, KEY_DIR_2);
					}
				} else  if (japan) {
					drawString_sub(app, item_nam_tbl[itemId], x + 60, y + KEY_DIR_3, 8);
				} else {
					drawString_sub(app, e_item_nam_tbl[itemId], x + 60, y + KEY_DIR_3, 8);
				}
			} else if (idx == 0) {
				draw_ptn_sub2(app, KEY_SENSOR_INIT + chr, x + KEY_DIR_SC_DN, y + KEY_DIR_3, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				if (japan) {
					drawString_sub(app, "未装備", x + 60, y + KEY_DIR_12, 8);
				} else {
					drawString_sub(app, "Not equipped", x + 60, y + KEY_DIR_12, 8);
				}
			} else if (idx == 1) {
				draw_ptn_sub2(app, 58, x + KEY_DIR_SC_DN, y + KEY_DIR_3, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				if (japan) {
					drawString_sub(app, "未装備", x + 60, y + KEY_DIR_11, 8);
				} else {
					drawString_sub(app, "Not equipped", x + 60, y + KEY_DIR_11, 8);
				}
			} else if ((idx != 4)||(app.sys_save[133 + chr] != 0)) {
				draw_ptn_sub2(app, 59, x + KEY_DIR_SC_DN, y + 10, 60, 60, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				if (japan) {
					drawString_sub(app, "未装備", x + 60, y + KEY_DIR_3, 8);
				} else {
					drawString_sub(app, "Not equipped", x + 60, y + KEY_DIR_11, 8);
				}
			} else {
				// The still-locked slot 4 shows its 100-unit price with icon 293 instead of a
				// placeholder.
				if (japan) {
					drawString_sub(app, "　" + get_str_large_num(app, 100, 1) + "で解放", x + w / 2, y + KEY_DIR_3, 5);
				} else {
					drawString_sub(app, "　" + get_str_large_num(app, 100, 1) + "    to release this slot ", x + w / 2, y + KEY_DIR_3, 5);
				}
				draw_ptn(app, 293, x + w / 2 - 96 - 3, y + KEY_DIR_3 - 3);
			}
			idx++;
		}
		idx = 0;
		while (idx < 2) {
			if (idx == 0) {
				frame = 2;
			} else {
				frame = 1;
			}
			flag = KEY_DIR_2;
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			// The two strongest-gear buttons sit at x 58 and 267 and correspond to selEqu 5 and 6
			// (idx + 5). Their touch ids KEY_DIR_5 + idx are given only outside confirmation and
			// dialogs.
			if ((idx + 5)== app.selEqu)  if (app.selOptSta != 0) {
				if (((app.mnuFlg & 655360) == 0)&&(app.dialogFlg == 0)) {
					flag |= 16384;
				}
				frame = 4;
				__setColor(app, 16776960);
			}
			draw_win_cur_area(app, 58 + idx * 209, 424, 190, 82, flag, frame, 100, (((app.mnuFlg & 655360) == 0)&&(app.dialogFlg == 0) ? (KEY_DIR_5 + idx) : 0));
			if (idx == 0) {
				drawString_sub(app, get_chr_name(app, app.scr_hensu[269 + app.show_chr]), 153 + idx * 209, 437, 9);
			} else if (japan) {
				drawString_sub(app, "全員", 153 + idx * 209, 437, 9);
			} else {
				drawString_sub(app, "All", 153 + idx * 209, 437, 9);
			}
			if (japan) {
				drawString_sub(app, "最強装備", 153 + idx * 209, 473, 9);
			} else {
				drawString_sub(app, "strongest equip.", 153 + idx * 209, 473, 9);
			}
			idx++;
		}
		// The help text has two lines per item, read from index itemId * 2 + idx. For example,
		// item 120 uses entries 240 and 241. Items 356 and above get no text.
		if ((app.selEqu < 5)&&(app.selOptSta != 0)) {
			itemId = app.scr_hensu[soubi_idx_tbl[app.selEqu] + chr];
			__setColor(app, 16777215);
			setShadowColor(app, 0);
			if (itemId >= 100) {
				if (itemId < 356) {
					idx = 0;
					while (idx < 2) {
						if (japan) {
							drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(itemId << 1) + idx]), 960 / 2, KEY_DIR_2 + idx * KEY_DIR_16, 9);
						} else {
							drawString_sub(app, get_quest_setumei_chg(app, e_item_setumei_tbl[(itemId << 1) + idx]), 960 / 2, KEY_DIR_2 + idx * KEY_DIR_16, 9);
						}
						idx++;
					}
				}
			} else {
				if (app.selEqu < 5) {
					if (japan) {
						if ((app.selEqu == 4)&&(app.sys_save[133 + chr] == 0)) {
							drawString_sub(app, app.ply_name_tbl[chr] + "の３つ目の装飾品枠を解放できます。", 960 / 2, KEY_DIR_2, 9);
						} else {
							drawString_sub(app, "何も装備されていません。", 960 / 2, KEY_DIR_2, 9);
						}
					} else if ((app.selEqu == 4)&&(app.sys_save[133 + chr] == 0)) {
						drawString_sub(app, app.ply_name_tbl[chr] + ": 3rd accessory slot can be released.", 960 / 2, KEY_DIR_2, 9);
					} else {
						drawString_sub(app, "Nothing equipped.", 960 / 2, KEY_DIR_2, 9);
					}
				}
			}
		}
		// On the locked slot the parameter panel is replaced by the current kakin_hensu count,
		// next to icon 293.
		if ((app.selEqu != 4)||(app.sys_save[133 + chr] != 0)) {
			soubi_param_draw(app, 6, 88, chr);
		} else {
			window_draw(app, SYS_KEY_BUTTON_MOVE, 88, 194, KEY_DIR_ALL, 1, 4, 100);
			draw_ptn(app, 293, 796, 100);
			__setColor(app, 16777215);
			draw_kazu_str_sub(app, sint_get(app, app.kakin_hensu, 0), 1, 901, 104, 1, 8, KEY_DIR_5);
		}
		// While either confirmation flag is set, the whole 960x640 screen is dimmed. The
		// question's text set depends on the unlock flag first and on selEqu second.
		if ((app.mnuFlg & 655360) != 0) {
			fillRectRGB(0, 0, 960, 640, 0x7f000000, 0, 1);
			if (app.selAsk == 1) {
				if (japan) {
					if ((app.mnuFlg & 131072) != 0) {
						sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_ALL], menu_sel_ans_str_tbl[KEY_DIR_ALL], 2, app.selOdr, KEY_DIR_7, 0);
					} else if (app.selEqu == 5) {
						sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_SC_DN], menu_sel_ans_str_tbl[KEY_DIR_SC_DN], 2, app.selOdr, KEY_DIR_7, 0);
					} else {
						sel_window_draw(app, 8, 205, menu_sel_str_tbl[14], menu_sel_ans_str_tbl[14], 2, app.selOdr, KEY_DIR_7, 0);
					}
				} else if ((app.mnuFlg & 131072) != 0) {
					sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_ALL], e_menu_sel_ans_str_tbl[KEY_DIR_ALL], 2, app.selOdr, KEY_DIR_7, 0);
				} else if (app.selEqu == 5) {
					sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_SC_DN], e_menu_sel_ans_str_tbl[KEY_DIR_SC_DN], 2, app.selOdr, KEY_DIR_7, 0);
				} else {
					sel_window_draw(app, 8, 205, e_menu_sel_str_tbl[14], e_menu_sel_ans_str_tbl[14], 2, app.selOdr, KEY_DIR_7, 0);
				}
			} else if (app.selAsk == 2) {
				window_draw(app, 8, 205, 944, 230, 1, 5, 100);
				__setColor(app, 16777215);
				setShadowColor(app, 0);
				if (japan) {
					if ((app.mnuFlg & 131072) != 0) {
						drawString_sub(app, "装飾品枠を解放しました。", 960 / 2, 307, 9);
					} else if (app.selEqu == 5) {
						drawString_sub(app, "装備を最強にしました。", 960 / 2, 307, 9);
					} else {
						drawString_sub(app, "全員の装備を最強にしました。", 960 / 2, 307, 9);
					}
				} else if ((app.mnuFlg & 131072) != 0) {
					drawString_sub(app, "Accessory slot released.", 960 / 2, 307, 9);
				} else if (app.selEqu == 5) {
					drawString_sub(app, "Strongest equipment set.", 960 / 2, 307, 9);
				} else {
					drawString_sub(app, "Strongest equipment set for all characters.", 960 / 2, 307, 9);
				}
				// The prompt icon bobs through offsets 0-4, stepping once every 4 ticks of sysTim.
				draw_ptn(app, 225, 902, 355 + app.sysTim / 4 % 5);
				sys_key_req(KEY_DIR_9, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
			}
			// Which clrDrw bit is set follows the flag that opened the overlay.
			if ((app.mnuFlg & 131072) != 0) {
				app.clrDrw |= 131072;
			} else {
				app.clrDrw |= 524288;
			}
		}
	}
}
