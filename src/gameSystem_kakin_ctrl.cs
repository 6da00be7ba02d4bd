/*
 * Runs one call's worth of input handling for the paid shop screen, as a state machine whose whole
 * state lives in fields of the GameLib passed in. selSys picks the top entry list (0) or the
 * sub-screen of the chosen entry (1), selGrp names that entry, and selItm, selAsk, selEqu, selPos,
 * genCnt and genFlg track the step and cursor inside it. Each call reads the input bit fields
 * joyTrg and joyCnt, plays a cursor or select sound, and rewrites those fields so that the next
 * call and the drawing code pick up the new step. The gacha entry is the largest part: it checks
 * capacity and currency, calls gatya_play, shows the spawned effects and result text, and can
 * chain eleven results in a row. Other entries hand off to kakin_menu_save_init, select_shop_item
 * or a web view, or return to the village or title flow through script variables.
 */
using System;
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// Returns nothing, so every outcome is left in app fields, sound requests, dialogs and the
	/// helper calls made here; callers must keep calling it each frame for the timed steps (genCnt
	/// countdowns, flick scrolling) to advance.
	/// </summary>
	void kakin_chk_ctrl( GameLib app ) {
		// The single-letter locals are scratch values reused by every branch; a usually keeps the
		// cursor value from before input so a later comparison can tell whether the cursor moved.
		int a, b, c, d, e, f, g, up;
		// key becomes 1 when a touch key hits the choice that is already selected, so the touch
		// acts as a confirm; in the confirmation steps it becomes 2 for the back key, which is
		// then turned into the cancel choice.
		int key = 0;
		
		// The 0x4000000 bit of cptDrw is set on every call; within this method it is cleared again
		// only on the event-gacha exit path further down.
		app.cptDrw |= 0x4000000;
		
		// With no shop flag, an open menu and no title jump, control goes to menu_ctrl and none of
		// the shop logic below runs for this call.
		if( app.kakin_shop_flg == 0 && app.mnuFlg != 0 && app.title_jump == 0 ) {
			menu_ctrl( app );
			return;
		}
		
		int i, l, p;
		
		// selSys 0 is the top list of entries, where selGrp is the cursor.
		if( app.selSys == 0 ) {
			// ギャラリーモードメニュー
			if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
				// Ｍで戻る
				snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
				
				// Leaving with kakin_shop_flg 0 sets script variables 276 and 277 to 1 and 0; from
				// the shop the flag is set to 99 instead, and both paths set not_flip_cnt to 1.
				if( app.kakin_shop_flg == 0 ) {
					// 村でゲーム開始
					app.scr_hensu[ 276 ] = 1;
					app.scr_hensu[ 277 ] = 0;
				} else {
					app.kakin_shop_flg = 99;		// ショップでゲーム開始は直接flipに戻る
				}
				
				app.not_flip_cnt = 1;
			} else if( app.sys_save[ KEY_DIR_ASTER ] == 0 ) {
				if( ( app.joyTrg & 0x4400 ) != 0 ) {
					// 決定で利用規約を読んだことにする
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					// The flag is written and then saved at once through data_idx_save, so the
					// gate does not reappear after a restart.
					app.sys_save[ KEY_DIR_ASTER ] = 1;
					data_idx_save( app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON );
				}
			} else {
				// Touch selection pattern used throughout: when none of the 0x4C9 bits of joyCnt
				// are set and a 0x7C000 bit of joyTrg is, get_sc_key_idx turns the bit into an
				// entry index. A different index moves the cursor; the same index sets key so it
				// confirms.
				if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0x7C000 ) != 0 ) {
					a = get_sc_key_idx( app.joyTrg & 0x7C000 );
					
					if( app.selGrp != a ) {
						app.selGrp = a;
						
						// kakin_sel_ctrl_init is rerun with the new group so the top list reflects
						// the moved cursor.
						kakin_sel_ctrl_init( app, app.selGrp );
						
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
					} else {
						key = 1;
					}
				}
				
				// Select or a repeated touch confirms the entry; the method returns afterwards
				// whether or not the entry opened.
				if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
					// Entry 2 opens only while the value read by sint_get from kakin_hensu slot 0
					// is below 13000; for example 12999 opens it, while 13000 leaves everything
					// unchanged and just returns.
					if( app.selGrp != 2 || sint_get( app, app.kakin_hensu, 0 ) < 13000 ) {
						// 選択音
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						// Shared setup for every entry: selSys 1 switches to the sub-screen,
						// selItm 0 is its first step and selAsk 1 preselects the second choice.
						app.sftKeyChg = 3;
						app.selSys = 1;
						app.selItm = 0;
						app.selAsk = 1;
						
						// Entry 0 builds its shop list with shop_menu_make using list number 9,
						// the same number select_shop_item receives later.
						if( app.selGrp == 0 ) {
							shop_menu_make( app, 9, 0 );
						} else if( app.selGrp == 1 ) {
							// Entry 1 starts the gacha at step 0 with a ticket-type flag of 1;
							// selSys is cleared here and copied into selOpt, so selOpt ends at 0,
							// and selUse takes selGrp, which is 1 in this branch.
							app.selItm = 0;
							app.kakin_gatya_flg = 1;
							app.selSys = 0;
							app.selOpt = app.selSys;
							app.selUse = app.selGrp;
							app.selCurSubPos = 0;
							app.selBtl = 0;
							app.itemIdxSta = 0;
							
							// 武器錬金インフォ（横）
							app.kakin_gatya_level = ( byte )0;
							
							// The gacha level comes from scr_hensu[KEY_DIR_7]: 195 or more gives
							// 2, 10 to 194 gives 1, below 10 stays 0; for example 50 gives level
							// 1.
							if( app.scr_hensu[ KEY_DIR_7 ] >= 195 ) {
								app.kakin_gatya_level = ( byte )2;
							} else if( app.scr_hensu[ KEY_DIR_7 ] >= 10 ) {
								app.kakin_gatya_level = ( byte )1;
							}
							
							// menu_save_init runs after all gacha fields are set, so it sees the
							// reset values.
							menu_save_init( app );
						} else if( app.selGrp == 4 ) {
							int px, py;
							// The web view is 900 by 500 and centred horizontally: px =
							// (screen_width - 900) / 2, so a 960 wide screen gives px 30, while
							// its top comes from KEY_DIR_26.
							int w = 900;
							int h = 500;
							
							px = ( screen_width - w ) / 2;
							py = KEY_DIR_26;
							web_view_req( "http://www.publisher.example/asct/asct.html", px, py, w, h );
						}
					}
					
					return;
				}
				
				// With no confirm this call, sel_ctrl handles ordinary cursor movement and its
				// result becomes the new selGrp.
				app.selGrp = ( sbyte )sel_ctrl( app );
			}
		} else if( app.selSys == 1 ) {
			// ひょうご系メニュー
			if( app.selGrp == 0 ) {
				// ショップ
				if( app.selItm == 0 ) {
					// Shop step 0: back returns to the top list and restores the localized title
					// chosen by japan.
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍ手前
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.selSys = 0;
						if( japan ) {
							app.menu_title = "ＳＨＯＰ";
						} else {
							app.menu_title = "Shop";
						}
					} else if( ( app.joyTrg & 0x4400 ) != 0 ) {
						// 購入メニュー
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						// Opening the purchase moves straight to step 2, handled by
						// select_shop_item, with selAsk 0.
						app.selItm = 2;
						app.selAsk = 0;
						// The currency value and the first 2000 script flags are snapshotted here
						// so that step 5 can undo the whole purchase visit by writing them back.
						app.keep_kakin_point = sint_get( app, app.kakin_hensu, 0 );
						
						for( a = 0;a < 2000;a ++ ) {
							app.mem_flg_btl[ a ] = app.scr_flg[ a ];
						}
					}
					
					return;
				} else if( app.selItm == 1 ) {
					// 購入確認
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍで戻る
						key = 2;
					}
					
					// Purchase confirmation uses the two-choice touch mask 0xC000, so
					// get_sc_key_idx yields 0 or 1 for selAsk.
					if( ( app.joyCnt & 0x4C9 ) == 0 && key == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
						a = get_sc_key_idx( app.joyTrg & 0xC000 );
						
						if( app.selAsk != a ) {
							app.selAsk = ( byte )a;
							
							// カーソル移動音
							snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						} else {
							key = 1;
						}
					}
					
					if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
						// Back forces selAsk to 1, so it runs the same path as choosing the second
						// option.
						if( key == 2 ) {
							// Ｍで戻るはキャンセル用に置き換え
							app.selAsk = 1;
							
							// キャンセル音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						} else {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						}
						
						// Choice 0 proceeds to step 2 and switches the soft-key set to 3.
						if( app.selAsk == 0 ) {
							// 購入 -> 購入中
							app.selItm = 2;
							app.sftKeyChg = 3;
						} else {
							// On cancel, a currency value different from the snapshot sends the
							// user to step 5 to confirm or undo; an unchanged value leaves to the
							// top list with soft-key set 4.
							if( app.keep_kakin_point != sint_get( app, app.kakin_hensu, 0 ) ) {
								// 錬金した
								app.selItm = 5;
								app.selAsk = 1;
								app.sftKeyChg = 3;
							} else {
								// 取消
								app.sftKeyChg = 4;
								app.selSys = 0;
								if( japan ) {
									app.menu_title = "ＳＨＯＰ";
								} else {
									app.menu_title = "Shop";
								}
								
								kakin_sel_ctrl_init( app, app.selGrp );
							}
						}
					} else if( ( app.joyTrg & 9 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						// The held bits 9 toggle the two choices by masking with 1: 0 becomes 1
						// and 1 becomes 0.
						app.selAsk = ( byte )( ( app.selAsk + 1 ) & 1 );
					}
					
					return;
				} else if( app.selItm >= 2 && app.selItm <= 4 ) {
					// 購入・購入中・購入終了
					select_shop_item( app, 9 );
				} else if( app.selItm == 5 ) {
					// 錬金確認
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍで戻る
						key = 2;
					}
					
					// Step 5 repeats the two-choice confirmation pattern of step 1, with key 2
					// again standing for back.
					if( ( app.joyCnt & 0x4C9 ) == 0 && key == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
						a = get_sc_key_idx( app.joyTrg & 0xC000 );
						
						if( app.selAsk != a ) {
							app.selAsk = ( byte )a;
							
							// カーソル移動音
							snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						} else {
							key = 1;
						}
					}
					
					if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
						if( key == 2 ) {
							// Ｍで戻るはキャンセル用に置き換え
							app.selAsk = 1;
							
							// キャンセル音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						} else {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						}
						
						// Choice 0 keeps the change through kakin_menu_save_init with mode 3; any
						// other choice moves to step 6 and rolls back.
						if( app.selAsk == 0 ) {
							// 錬金 -> 錬金中
							kakin_menu_save_init( app, 3 );
						} else {
							app.selItm = 6;
							// Rollback order matters: the currency and script flags are restored
							// from the step-0 snapshot first, then have_item_list_reset rebuilds
							// the item list from the restored state.
							sint_set( app, app.kakin_hensu, 0, app.keep_kakin_point );
							
							for( a = 0;a < 2000;a ++ ) {
								app.scr_flg[ a ] = app.mem_flg_btl[ a ];
							}
							
							have_item_list_reset( app );
						}
					} else if( ( app.joyTrg & 9 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						app.selAsk = ( byte )( ( app.selAsk + 1 ) & 1 );
					}
					
					return;
				} else if( app.selItm == 6 ) {
					// 錬金終了
					if( ( app.joyTrg & 0x4500 ) != 0 ) {
						if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
							// Ｍで戻る
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						} else {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						}
						
						app.sftKeyChg = 4;
						app.selSys = 0;
						if( japan ) {
							app.menu_title = "ＳＨＯＰ";
						} else {
							app.menu_title = "Shop";
						}
						
						kakin_sel_ctrl_init( app, app.selGrp );
					}
					
					return;
				}
			} else if( app.selGrp == 1 ) {
				// かんたん入力ガチャ
				int[] tbl = { KEY_ALL_WORK_IDX, 140, 160, 180 };
				
				// Gacha step 8 chooses kakin_gatya_mode, 0 or 1, by touch or by the held bits 9;
				// confirm returns to step 0 with selAsk 0.
				if( app.selItm == 8 ) {
					if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
						a = get_sc_key_idx( app.joyTrg & 0xC000 );
						
						if( app.kakin_gatya_mode != a ) {
							app.kakin_gatya_mode = ( byte )a;
							
							// カーソル移動音
							snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						} else {
							key = 1;
						}
					}
					
					// Back from step 8 leaves the gacha to the top list and reinitialises the top
					// cursor for selGrp.
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍで戻る
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.selSys = 0;
						
						if( japan ) {
							app.menu_title = "ＳＨＯＰ";
						} else {
							app.menu_title = "Shop";
						}
						
						app.sftKeyChg = 4;
						
						kakin_sel_ctrl_init( app, app.selGrp );
					} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
						// 選択音
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.selItm = 0;
						app.selAsk = 0;
					} else if( ( app.joyCnt & 9 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						// The mode toggles through masking with 1, so 0 becomes 1 and 1 becomes 0.
						app.kakin_gatya_mode = ( byte )( ( app.kakin_gatya_mode + 1 ) & 1 );
					}
					
					return;
				} else if( app.selItm == 1 || app.selItm == 7 ) {
					// Step 7 is a one-call detour that becomes step 1; in mode 0 with flag 2,
					// selOpt takes the gacha level first.
					if( app.selItm == 7 ) {
						// 武器錬金能力説明（通常）
						// 武器錬金能力
						if( app.kakin_gatya_mode == ( byte )0 && app.kakin_gatya_flg == ( byte )2 ) {
							app.selOpt = app.kakin_gatya_level;
						}
						
						app.selItm = 1;
					}
					
					// Step 1 accepts no input until genFlg is nonzero; the launch code sets genFlg
					// 1 before entering this step.
					if( app.genFlg == 0 ) {
						return;
					}
					
					// The 0x1C000 mask gives selEqu 0, 1 or 2 directly and confirms at once.
					if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0x1C000 ) != 0 ) {
						app.selEqu = get_sc_key_idx( app.joyTrg & 0x1C000 );
						key = 1;
					}
					
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍで戻る
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.genFlg = 0;
						app.selEqu = 0;
						app.selItm = 0;
					} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
						// 選択音
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.genFlg = 0;
						
						// selEqu 0 returns to step 0; any higher value starts a draw.
						if( app.selEqu == 0 ) {
							app.selEqu = 0;
							app.selItm = 0;
						} else if( app.selEqu >= 1 ) {
							a = 0;
							
							if( a == 0 ) {
								// Ticket draws (flag 1) and event draws run gatya_play immediately
								// and go to step 5; stone draws go to step 9 for a further
								// confirmation, where selEqu 2 marks a continuous run before
								// selEqu is set back to 1.
								if( app.kakin_gatya_flg == 1 || app.gatya_event_flg != 0 ) {
									app.selItm = 5;
									app.genCnt = 0;
									app.selEqu = 0;
									// gatya_play returns the rarity stored in gatya_rare and
									// writes the drawn index into selUse through its out
									// parameter.
									app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
								} else {
									app.selItm = 9;
									
									if( app.selEqu == 2 ) {
										app.gatya_renzoku_flg = 1;
									}
									
									app.selEqu = 1;
								}
							}
						}
					} else if( ( app.joyCnt & 128 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						// The cursor wraps: the highest choice is 1 for ticket or event draws and
						// 2 otherwise, so moving up from 0 lands on that maximum.
						app.selEqu --;
						
						if( app.selEqu < 0 ) {
							if( app.kakin_gatya_flg == 1 || app.gatya_event_flg != 0 ) {
								app.selEqu = 1;
							} else {
								app.selEqu = 2;
							}
						}
					} else if( ( app.joyCnt & 64 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						// Moving down past the maximum wraps to 0; for example with flag 2, selEqu
						// 2 becomes 3, which exceeds 2, and is set to 0.
						app.selEqu ++;
						
						if( app.kakin_gatya_flg == 1 || app.gatya_event_flg != 0 ) {
							a = 1;
						} else {
							a = 2;
						}
						
						if( app.selEqu > a ) {
							app.selEqu = 0;
						}
					}
				} else if( app.selItm == 9 ) {
					// Step 9 is the stone confirmation: selEqu 1 draws and any other confirmed
					// value cancels.
					if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
						app.selEqu = get_sc_key_idx( app.joyTrg & 0xC000 );
						key = 1;
					}
					
					a = 0;
					
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// Ｍで戻る
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						// a is set on every cancel path so the shared reset below clears the
						// continuous flag and returns to step 0.
						a = 1;
					} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
						// 選択音
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						if( app.selEqu == 1 ) {
							app.selItm = 5;
							app.genCnt = 0;
							app.selEqu = 0;
							
							app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
						} else {
							a = 1;
						}
					} else if( ( app.joyCnt & 0xC0 ) != 0 ) {
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
						// The held bits 0xC0 flip selEqu between 0 and 1.
						app.selEqu = ( byte )( ( app.selEqu + 1 ) & 1 );
					}
					
					if( a != 0 ) {
						app.gatya_renzoku_flg = 0;
						app.genFlg = 0;
						app.selEqu = 0;
						app.selItm = 0;
					}
				} else if( app.selItm == 6 ) {
					// ガチャ終了
					if( app.genCnt > 0 ) {
						app.genCnt --;
					} else {
						if( ( app.joyTrg & 0x4500 ) != 0 ) {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
							
							// Leaving step 6 puts the gacha back at step 0 with the ticket flag
							// reset to 1.
							app.selItm = 0;
							app.kakin_gatya_flg = 1;
							app.genFlg = 0;
							app.selEqu = 0;
						}
					}
				} else if( app.selItm == 4 ) {
					// Step 4 lists the items each banner can give: e is the page count in mnuMax,
					// and p picks the row of gatya_category_tbl, 1 unless scr_hensu[KEY_DIR_6] is
					// below 88.
					e = app.mnuMax;
					p = 1;
					
					if( app.scr_hensu[ KEY_DIR_6 ] < 88 ) {
						p = 0;
					}
					
					// フリック処理
					f = menu_flick_chk( app, app.itemIdxSta, e - 1 );
					
					// Result 0 from menu_flick_chk means no flick was detected, so the page-tab
					// touch control runs; it returns the touched page plus one, or 0 for no touch.
					if( f == 0 ) {
						// ページウインドウ
						f = page_window_touch_ctrl( app, 480, KEY_DIR_9, KEY_DIR_14, KEY_DIR_22, e, app.itemIdxSta );
						
						if( f > 0 ) {
							// A different page starts a flick scroll to page f - 1; touching the
							// current page only resets the stored touch width.
							if( f - 1 != app.itemIdxSta ) {
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
								
								menu_flick_set( app, f - 1, app.itemIdxSta, 1, 0 );
							} else {
								// 同じのが選択された
								page_window_touch_init( app );		// タッチされた横幅をリセット
							}
						}
					} else if( f == 2 ) {
						// Flick results 2 and 3 jump to the first and last page.
						menu_flick_set( app, 0, app.itemIdxSta, 1, 1 );
					} else if( f == 3 ) {
						menu_flick_set( app, e - 1, app.itemIdxSta, 1, 1 );
					}
					
					if( f == 0 ) {
						// The old selOdr is kept so a tab change made by touch below can be
						// detected and trigger a list rebuild.
						a = app.selOdr;
						
						if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0x7C000 ) != 0 ) {
							app.selOdr = ( byte )get_sc_key_idx( app.joyTrg & 0x7C000 );
						}
						
						// Back restores selAsk from selSubMnu and the banner index from selEqu,
						// where it was saved before entering this step.
						if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
							
							app.selItm = 0;
							app.kakin_gatya_flg = 1;
							app.selAsk = app.selSubMnu;
							app.itemIdxSta = app.selEqu;
						} else if( e > 1 ) {
							// With more than one page, up moves back a page by starting a scroll
							// of speed 1, or wraps from the first page to the last; down mirrors
							// this with speed -1 and wraps from the last page to page 0.
							if( ( app.joyCnt & 128 ) != 0 || ( app.joyTrg & _KEY_DIR_SC_UP ) != 0 ) {
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
								
								if( app.itemIdxSta > 0 ) {
									app.menu_pos_add_x = 0;
									app.menu_pos_spd_x = 1;
								} else {
									menu_flick_set( app, e - 1, app.itemIdxSta, 1, 1 );
								}
							} else if( ( app.joyCnt & 64 ) != 0 || ( app.joyTrg & _KEY_DIR_SC_DN ) != 0 ) {
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
								
								if( app.itemIdxSta < e - 1 ) {
									app.menu_pos_add_x = 0;
									app.menu_pos_spd_x = -1;
								} else {
									menu_flick_set( app, 0, app.itemIdxSta, 1, 1 );
								}
							}
						}
						
						if( a != app.selOdr ) {
							// カーソル移動音
							snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
							
							// The item table set comes from the category: 0 uses level plus one, 1
							// uses set 1 and any other category uses set 0; for example level 2 in
							// category 0 gives selOpt 3.
							if( gatya_category_tbl[ p, app.selEqu ] == 0 ) {
								app.selOpt = app.kakin_gatya_level + 1;
							} else if( gatya_category_tbl[ p, app.selEqu ] == 1 ) {
								app.selOpt = 1;
							} else {
								app.selOpt = 0;
							}
							
							d = app.selOdr;
							
							// The list is rebuilt from scratch, and shop_price_list is reused here
							// to hold the number of entries per page.
							app.have_item_list_max = 0;
							app.mnuMax = 0;
							
							for( a = 0;a < KEY_DIR_2;a ++ ) {
								app.shop_price_list[ a ] = 0;
							}
							
							// Categories 0 and 2: each page a of gatya_item_tbl is copied to
							// have_item_list at a fixed stride of KEY_DIR_6 slots, so a 3-item
							// page 0 fills slots 0 to 2, sets shop_price_list[0] to 3, and page 1
							// starts at KEY_DIR_6.
							if( gatya_category_tbl[ p, app.selEqu ] == 0 || gatya_category_tbl[ p, app.selEqu ] == 2 ) {
								a = 0;
								
								while( a < gatya_item_tbl[ app.selOpt ][ d ].Length ) {
									g = 0;
									
									for( b = 0;b < gatya_item_tbl[ app.selOpt ][ d ][ a ].Length;b ++ ) {
										app.have_item_list[ app.have_item_list_max + g ] = gatya_item_tbl[ app.selOpt ][ d ][ a ][ b ];
										app.shop_price_list[ a ] += 1;
										g ++;
									}
									
									app.have_item_list_max = ( short )( ( a + 1 ) * KEY_DIR_6 );
									
									// Only pages whose gatya_rare_tbl[0] weight is positive count
									// toward the page total in mnuMax.
									if( gatya_rare_tbl[ 0 ][ app.selOpt ][ a ] > 0 ) {
										app.mnuMax ++;
									}
									
									a ++;
								}
							} else {
								// Other categories use gatya_seed_item_tbl: every entry becomes a
								// 7-slot row padded with -1, and have_item_list_max counts rows,
								// so d = rows * 7 is the next row start; a 4-value entry fills
								// four slots and three -1 slots.
								c = 0;
								while( c < gatya_seed_item_tbl[ app.selOpt ].Length ) {
									g = 0;
									a = 0;
									while( a < gatya_seed_item_tbl[ app.selOpt ][ c ].Length ) {
										for( b = 0;b < gatya_seed_item_tbl[ app.selOpt ][ c ][ a ].Length;b ++ ) {
											app.have_item_list[ d + b ] = gatya_seed_item_tbl[ app.selOpt ][ c ][ a ][ b ];
										}
										
										for( ;b < 7;b ++ ) {
											app.have_item_list[ d + b ] = -1;
										}
										
										app.have_item_list_max ++;
										d = app.have_item_list_max * 7;
										
										g ++;
										a ++;
									}
									
									// 装備品ガチャ
									if( gatya_rare_tbl[ 3 ][ app.selOpt ][ c ] > 0 ) {
										// Groups with a positive gatya_rare_tbl[3] weight record
										// their row count and add a page.
										app.shop_price_list[ c ] = g;
										app.mnuMax ++;
									}
									
									c ++;
								}
							}
							
							// Flick and touch state are reset after a rebuild so scrolling starts
							// cleanly on the new list.
							menu_flick_init( app );
							page_window_touch_init( app );		// タッチされた横幅をリセット
						}
					}
					
					// フリック処理
					f = menu_flick_ctrl( app, ref app.itemIdxSta, 1 );
					
					// menu_flick_ctrl runs after input on every call; a pending jump index is
					// applied once and then reset to -1.
					if( f != 0 && app.menu_flick_jump_idx >= 0 ) {
						app.itemIdxSta = app.menu_flick_jump_idx;
						app.menu_flick_jump_idx = -1;
					}
				} else if( app.selItm == 3 ) {
					// Step 3 shows the banner details; only back leaves it, returning to step 0
					// with the ticket flag.
					if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
						// 結果説明
						snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
						
						app.selItm = 0;
						app.kakin_gatya_flg = 1;
					}
				} else if( app.selItm == 5 ) {
					// Step 5 with genCnt 0 shows the draw effect; a nonzero req_efe_idx means
					// effect objects are on screen and wait for the 0x40500 mask.
					if( app.genCnt == 0 ) {
						if( req_efe_idx != 0 ) {
							if( ( app.joyTrg & 0x40500 ) != 0 ) {
								// 選択音
								snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
								
								draw_2d_req_init( app );
								
								string[][][] ef_g = {
									new string [][] { new string[] { "ef406", "ef407", "ef408", "ef409", "ef410", "ef411", "ef412" },
										new string[] { "ef406", "ef407", "ef413", "ef414", "ef415", "ef416", "ef417" },
										new string[] { "ef406", "ef407", "ef418", "ef419", "ef420", "ef421", "ef422" },
										new string[] { "ef406", "ef407", "ef423", "ef424", "ef425", "ef426", "ef427" },
										new string[] { "ef406", "ef407", "ef428", "ef429", "ef430", "ef431", "ef432" }
									},
									new string [][] { new string[] { "ef406", "ef407", "ef408", "ef409", "ef410", "ef411", "ef412" },
										new string[] { "ef406", "ef407", "ef413", "ef414", "ef415", "ef416", "ef417" },
										new string[] { "ef406", "ef407", "ef418", "ef419", "ef420", "ef421", "ef422" },
										new string[] { "ef406", "ef407", "ef423", "ef424", "ef425", "ef426", "ef427" },
										new string[] { "ef406", "ef407", "ef428", "ef429", "ef430", "ef431", "ef432" }
									}
								};
								
								// The effect row is gatya_rare plus one for non-ticket draws; for
								// example a stone draw of rarity 2 in mode 0 uses row 3, whose
								// names are ef406, ef407 and ef423 to ef427.
								int ef_plus = 0;
								
								if( app.kakin_gatya_flg != 1 ) {
									ef_plus = 1;
								}
								
								for( a = 0;a < ef_g[ (int)app.kakin_gatya_mode ][ app.gatya_rare + ef_plus ].Length;a ++ ) {
									// Each name is searched with the "(Clone)" suffix that Unity
									// gives to instantiated objects, and every match found is
									// destroyed.
									GameObject work = GameObject.Find( ef_g[ (int)app.kakin_gatya_mode ][ app.gatya_rare + ef_plus ][ a ] + "(Clone)" );
									if( work != null ) {
										UnityEngine.Object.Destroy( work );
									}
								}
								
								// Clearing both effect indexes and setting genCnt 1 makes the
								// result display run in this same call.
								req_efe_idx = 0;
								req_efe_idx2 = 0;
								
								app.genCnt = 1;				// 0の時だけのリクをなくして強制で武器ガチャ終了の演出へ
							}
						} else {
							app.genCnt = 1;					// 0の時だけのリクをなくして強制で武器ガチャ終了の演出へ
						}
						
						// Entering genCnt 1 builds the result text; in mode 0 it describes one
						// weapon.
						if( app.genCnt == 1 ) {
							// （エフェ表示完了後）０の時のキー待ち表示のみの時はここに来ないので武器取得表示時だけ来る
							if( app.kakin_gatya_mode == ( byte )0 ) {
								if( app.gatya_renzoku_flg != 0 ) {
									// In a continuous run, scr_hensu[1700 + selUse] packs the
									// weapon: the low byte plus 100 is the weapon number and the
									// next byte is its parameter; for example 0x0305 gives weapon
									// 105 with parameter 3.
									i = ( short )( app.scr_hensu[ 1700 + app.selUse ] & 0xFF ) + 100;
									l = ( short )( ( app.scr_hensu[ 1700 + app.selUse ] >> 8 ) & 0xFF );
									
									if( japan ) {
										app.code_put_work_str[ 0 ] = String.Format( "{0}を手に入れました！攻撃値{1}", get_wep_name_code( app, i, get_wep_param( app, l, 1 ), get_wep_slot_num( app, l ), 0 ), get_str_large_num( app, get_wep_atk( app, i, l, 3, 0 ), 1 ) );
									} else {
										app.code_put_work_str[ 0 ] = String.Format( "{0} gained! Attack value {1}.", get_wep_name_code( app, i, get_wep_param( app, l, 1 ), get_wep_slot_num( app, l ), 0 ), get_str_large_num( app, get_wep_atk( app, i, l, 3, 0 ), 1 ) );
									}
								} else {
									if( japan ) {
										// For a single draw the weapon, parameter and slot count
										// are in generate_data[0..2], and the attack shown is
										// generate_data[1] plus wep_str_tbl at weapon minus 100.
										app.code_put_work_str[ 0 ] = String.Format( "{0}を手に入れました！攻撃値{1}", get_wep_name_code( app, app.generate_data[ 0 ], app.generate_data[ 1 ], app.generate_data[ 2 ], 0 ), get_str_large_num( app, app.generate_data[ 1 ] + wep_str_tbl[ app.generate_data[ 0 ] - 100 ], 1 ) );
									} else {
										app.code_put_work_str[ 0 ] = String.Format( "{0} gained! Attack value {1}.", get_wep_name_code( app, app.generate_data[ 0 ], app.generate_data[ 1 ], app.generate_data[ 2 ], 0 ), get_str_large_num( app, app.generate_data[ 1 ] + wep_str_tbl[ app.generate_data[ 0 ] - 100 ], 1 ) );
									}
								}
							} else {
								// Mode 1 lists items: generate_data[0] is the count, and for entry
								// a the item number sits at 2 + a * 2 and the amount at 3 + a * 2.
								b = 0;
								
								if( app.gatya_renzoku_flg != 0 ) {
									// In a continuous run the count and amounts are copied from
									// the renzoku save arrays for result selUse into generate_data
									// before the names are looked up.
									app.generate_data[ 0 ] = ( short )app.renzoku_wep_idx_save[ app.selUse ];
									
									for( a = 0;a < app.generate_data[ 0 ];a ++ ) {
										if( japan ) {
											app.code_put_work_str[ a ] = item_nam_tbl[ app.renzoku_item_no_save[ app.selUse, a ] ];
										} else {
											app.code_put_work_str[ a ] = e_item_nam_tbl[ app.renzoku_item_no_save[ app.selUse, a ] ];
										}
										
										app.generate_data[ 3 + a * 2 ] = app.renzoku_item_num_save[ app.selUse, a ];
									}
								} else {
									for( a = 0;a < app.generate_data[ 0 ];a ++ ) {
										if( japan ) {
											app.code_put_work_str[ a ] = item_nam_tbl[ app.generate_data[ 2 + a * 2 ] ];
										} else {
											app.code_put_work_str[ a ] = e_item_nam_tbl[ app.generate_data[ 2 + a * 2 ] ];
										}
									}
								}
							}
						}
					} else if( app.genCnt == 1 ) {
						// genCnt 1 waits for any bit of 0x4500 before moving on.
						if( ( app.joyTrg & 0x4500 ) != 0 ) {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
							
							a = 0;
							
							// A continuous run shows the next saved result while gatya_renzoku_idx
							// is below 11, so indexes 0 to 10 give eleven results; each pass stays
							// in step 5 and advances the index.
							if( app.gatya_renzoku_flg != 0 && app.gatya_renzoku_idx < 11 ) {
								// 取得武器の表示減算せず
								app.selItm = 5;
								app.genFlg = 0;
								app.genCnt = 0;
								app.selEqu = 0;
								
								if( app.kakin_gatya_mode == ( byte )0 ) {
									app.gatya_rare = app.renzoku_wep_rare_save[ app.gatya_renzoku_idx ];
									app.selUse = app.renzoku_wep_idx_save[ app.gatya_renzoku_idx ];
									
									draw_2d_req_init( app );
									
									if( app.kakin_gatya_flg == 1 ) {
										// The rarity image is requested at 480 and 320 plus the
										// screen offsets, with id 5128 plus rarity, plus one more
										// for non-ticket draws.
										draw_2d_req( app, 5128 + app.gatya_rare, 480 + screen_ofx, 320 + screen_ofy );
									} else {
										draw_2d_req( app, 5128 + app.gatya_rare + 1, 480 + screen_ofx, 320 + screen_ofy );
									}
									
									i = ( short )( app.scr_hensu[ 1700 + app.selUse ] & 0xFF ) + 100;
									l = ( short )( ( app.scr_hensu[ 1700 + app.selUse ] >> 8 ) & 0xFF );
									
									if( japan ) {
										app.code_put_work_str[ 0 ] = String.Format( "{0}を手に入れました！攻撃値{1}", get_wep_name_code( app, i, get_wep_param( app, l, 1 ), get_wep_slot_num( app, l ), 0 ), get_str_large_num( app, get_wep_atk( app, i, l, 3, 0 ), 1 ) );
									} else {
										app.code_put_work_str[ 0 ] = String.Format( "{0} gained! Attack value {1}.", get_wep_name_code( app, i, get_wep_param( app, l, 1 ), get_wep_slot_num( app, l ), 0 ), get_str_large_num( app, get_wep_atk( app, i, l, 3, 0 ), 1 ) );
									}
								} else {
									app.gatya_rare = app.renzoku_wep_rare_save[ app.gatya_renzoku_idx ];
									// In mode 1 selUse is the run index itself, which is how the
									// renzoku item arrays are read on the next result.
									app.selUse = app.gatya_renzoku_idx;
									
									draw_2d_req_init( app );
									
									if( app.kakin_gatya_flg == 1 ) {
										draw_2d_req( app, 5128 + app.gatya_rare, 480 + screen_ofx, 320 + screen_ofy );
									} else {
										draw_2d_req( app, 5128 + app.gatya_rare + 1, 480 + screen_ofx, 320 + screen_ofy );
									}
								}
								
								a = 1;
								app.gatya_renzoku_idx ++;
							}
							
							// a still 0 means the run is over or was a single draw.
							if( a == 0 ) {
								// An event draw ends the whole screen: flags clear, script
								// variables 276 and 277 are set to 1 and 0, the cptDrw bit set at
								// the top is cleared, and not_flip_cnt is set to 1.
								if( app.gatya_event_flg != 0 ) {
									app.selSys = 0;
									app.kakin_gatya_flg = 0;
									app.kakin_shop_flg = 0;
									app.gatya_event_flg = 0;
									
									app.genFlg = 0;
									app.scr_hensu[ 276 ] = 1;
									app.scr_hensu[ 277 ] = 0;
									
									// 終了処理
									app.cptDrw &= ~0x4000000;
									
									app.not_flip_cnt = 1;
								} else {
									if( app.kakin_gatya_mode == ( byte )0 ) {
										// When the weapon count has reached the maximum, step 6
										// starts with a five-call delay; otherwise genCnt 2 opens
										// the draw-again prompt with selPos 1 preselected.
										if( get_have_wep_num( app ) >= get_now_wep_have_max( app ) ) {
											app.selItm = 6;
											app.genFlg = 1;
											app.genCnt = 5;
											app.sftKeyChg = 3;
										} else {
											app.genCnt = 2;
											app.selPos = 1;
										}
									} else {
										// get_have_seed_max with a count of 1 returns nonzero when
										// one more item would not fit.
										b = get_have_seed_max( app, app.kakin_gatya_flg - 1, 1 );
										
										if( b != 0 ) {
											app.selItm = 6;
											app.genFlg = 1;
											app.genCnt = 5;
											app.sftKeyChg = 3;
										} else {
											app.genCnt = 2;
											app.selPos = 1;
										}
									}
									
									// Only single draws of rarity 2 or more call twitter_req, with
									// 1 + rarity - 2: rarity 2 passes 1 and rarity 3 passes 2.
									if( app.gatya_renzoku_flg == 0 ) {
										if( app.gatya_rare >= 2 ) {
											twitter_req( app, 1 + app.gatya_rare - 2 );
										}
									}
								}
							}
						}
					} else {
						// 入力
						if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
							// Any other genCnt, here 2, is the draw-again prompt; touch sets
							// selPos and confirms at once.
							app.selPos = ( byte )get_sc_key_idx( app.joyTrg & 0xC000 );
							key = 1;
						}
						
						if( ( app.joyTrg & 0x500 ) != 0 || key != 0 ) {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
							
							// Only selPos 1 without the back key draws again; every other confirm
							// resets to step 0.
							if( ( app.joyTrg & _KEY_DIR_SOFT1 ) == 0 && app.selPos == 1 ) {
								// 1:yesで決定、0か
								
								// 契約かジェム＆魔石かそれ以外か
								if( app.gatya_renzoku_flg != 0 ) {
									// 連続
									
									if( app.kakin_gatya_mode == ( byte )0 ) {
										// 武器錬金
										if( app.kakin_gatya_flg == 1 && get_have_item_num( app, 340, 0 ) - gatya_10_price_tbl[ 0 ] < 0 ) {
											app.dialogFlg = 4;
											if( japan ) {
												dialog( app, "タマテチケットが足りません！" );
											} else {
												dialog( app, "You don't have enough Pandora Tickets!" );
											}
											app.not_flip_cnt = 1;
										} else if( get_have_wep_num( app ) + 10 + 1 > get_now_wep_have_max( app ) ) {
											app.dialogFlg = 4;
											if( japan ) {
												dialog( app, "武器が持ちきれません！" );
											} else {
												dialog( app, "You can't carry any more weapons!" );
											}
											app.not_flip_cnt = 1;
										} else if( app.kakin_gatya_flg == 2 && sint_get( app, app.kakin_hensu, 0 ) < gatya_10_price_tbl[ 1 ] ) {
											app.dialogFlg = 4;
											if( japan ) {
												app.diaSubStr = String.Format( "【武器錬金】{0}回で錬金石{1}個必要です。", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 1 ], 1 ) );
												dialog( app, "錬金石が足りません！" );
											} else {
												app.diaSubStr = String.Format( "For {0} times, {1} Alchemy Stones are needed.", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 1 ], 1 ) );
												dialog( app, "You don't have enough Alchemy Stones!" );
											}
											app.not_flip_cnt = 1;
										} else {
											app.selItm = 5;
											app.genFlg = 0;
											app.genCnt = 0;
											app.selEqu = 0;
											
											app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
										}
									} else {
										// 装備品錬金
										a = get_have_seed_max( app, app.kakin_gatya_flg - 1, 10 + 1 );
										
										if( a != 0 ) {
											app.dialogFlg = 4;
											if( japan ) {
												app.diaSubStr = "可能性があります！";
												if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
													dialog( app, item_nam_tbl[ a & 0xFFFF ] + "等が持ちきれなくなる" );
												} else {
													dialog( app, item_nam_tbl[ a & 0xFFFF ] + "が持ちきれなくなる" );
												}
											} else {
												app.diaSubStr = "(Maybe...!)";
												if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
													dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + ", etc. (Can't all be carried!)" );
												} else {
													dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + " (Can't all be carried!)" );
												}
											}
											
											app.not_flip_cnt = 1;
										} else if( app.kakin_gatya_flg == 2 && sint_get( app, app.kakin_hensu, 0 ) < gatya_10_price_tbl[ 2 ] ) {
											app.dialogFlg = 4;
											if( japan ) {
												app.diaSubStr = String.Format( "【ジェム＆魔石錬金】{0}回で錬金石{1}個必要です。", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 2 ], 1 ) );
												dialog( app, "錬金石が足りません！" );
											} else {
												app.diaSubStr = String.Format( "For {0} times, {1} Alchemy Stones are needed.", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 2 ], 1 ) );
												dialog( app, "You don't have enough Alchemy Stones!" );
											}
											app.not_flip_cnt = 1;
										} else {
											app.selItm = 5;
											app.genFlg = 0;
											app.genCnt = 0;
											app.selEqu = 0;
											
											app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
										}
									}
								} else {
									// 非連続
									
									if( app.kakin_gatya_mode == ( byte )0 ) {
										// 武器錬金
										if( app.kakin_gatya_flg == 1 && get_have_item_num( app, 340, 0 ) <= 0 ) {
											app.dialogFlg = 4;
											if( japan ) {
												dialog( app, "タマテチケットが足りません！" );
											} else {
												dialog( app, "You don't have enough Pandora Tickets!" );
											}
											app.not_flip_cnt = 1;
										} else if( app.kakin_gatya_flg == 2 && sint_get( app, app.kakin_hensu, 0 ) < gatya_price_tbl[ app.selOpt ] ) {
											app.dialogFlg = 4;
											if( japan ) {
												app.diaSubStr = String.Format( "【武器錬金】１回で錬金石{0}個必要です。", get_str_large_num( app, gatya_price_tbl[ app.selOpt ], 1 ) );
												dialog( app, "錬金石が足りません！" );
											} else {
												app.diaSubStr = String.Format( "For 1 time, {0} Alchemy Stones are needed.", get_str_large_num( app, gatya_price_tbl[ app.selOpt ], 1 ) );
												dialog( app, "You don't have enough Alchemy Stones!" );
											}
											app.not_flip_cnt = 1;
										} else {
											app.selItm = 5;
											app.genFlg = 0;
											app.genCnt = 0;
											app.selEqu = 0;
											
											app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
										}
									} else {
										// 装備品錬金
										if( app.kakin_gatya_flg == 2 && sint_get( app, app.kakin_hensu, 0 ) < gatya_price_tbl[ 3 ] ) {
											app.dialogFlg = 4;
											if( japan ) {
												app.diaSubStr = String.Format( "【ジェム＆魔石錬金】１回で錬金石{0}個必要です。", get_str_large_num( app, gatya_price_tbl[ 3 ], 1 ) );
												dialog( app, "錬金石が足りません！" );
											} else {
												app.diaSubStr = String.Format( "For 1 time, {0} Alchemy Stones are needed.", get_str_large_num( app, gatya_price_tbl[ 3 ], 1 ) );
												dialog( app, "You don't have enough Alchemy Stones!" );
											}
											app.not_flip_cnt = 1;
										} else {
											app.selItm = 5;
											app.genFlg = 0;
											app.genCnt = 0;
											app.selEqu = 0;
											
											app.gatya_rare = gatya_play( app, app.kakin_gatya_flg, out app.selUse, false );		// ランダム
										}
									}
								}
							} else {
								// No or back clears the continuous flag and cursor and returns to
								// step 0 with soft-key set 3.
								app.sftKeyChg = 3;
								app.gatya_renzoku_flg = 0;
								app.genFlg = 0;
								app.selEqu = 0;
								app.selItm = 0;
							}
						} else if( ( app.joyCnt & 0xC0 ) != 0 ) {
							// カーソル移動音
							snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
							
							app.selPos = ( byte )( ( app.selPos + 1 ) & 1 );
						}
					}
				} else {
					// Step 0 is the banner list: 3 banners, or 2 with category row 0 when
					// scr_hensu[KEY_DIR_6] is below 88.
					e = 3;
					p = 1;
					
					if( app.scr_hensu[ KEY_DIR_6 ] < 88 ) {
						e = 2;
						p = 0;
					}
					
					// During an event draw, flicking is disabled by forcing f to 0, which keeps
					// the banner fixed.
					if( app.gatya_event_flg == 0 ) {
						// フリック処理
						f = menu_flick_chk( app, app.itemIdxSta, e - 1 );
						
						if( f == 2 ) {
							menu_flick_set( app, 0, app.itemIdxSta, 1, 1 );
						} else if( f == 3 ) {
							menu_flick_set( app, e - 1, app.itemIdxSta, 1, 1 );
						}
					} else {
						f = 0;
					}
					
					if( f == 0 ) {
						// Touch indexes 0, 1 and 4 select a button directly; 2 and 3 both select
						// button 2 with selBtl 0 or 1.
						a = app.selCurSubPos;
						
						if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0x7C000 ) != 0 ) {
							b = get_sc_key_idx( app.joyTrg & 0x7C000 );
							
							if( b < 2 || b == 4 ) {
								app.selCurSubPos = ( short )b;
							} else {
								app.selCurSubPos = 2;
								app.selBtl = ( short )( b - 2 );
							}
							
							key = 1;
						}
						
						if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
							// Back is ignored during an event draw, so the event cannot be left
							// from here.
							if( app.gatya_event_flg == 0 ) {
								// Ｍで戻る
								snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
								
								app.selSys = 0;
								app.kakin_gatya_flg = 0;
								
								if( japan ) {
									app.menu_title = "ＳＨＯＰ";
								} else {
									app.menu_title = "Shop";
								}
								
								app.sftKeyChg = 4;
								
								kakin_sel_ctrl_init( app, app.selGrp );
							}
						} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
							// 選択音
							snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
							
							// ガチャ
							b = 0;
							
							// Button 0 is a single draw; the banner category decides the rules,
							// and the capacity and stone checks are skipped during an event.
							if( app.selCurSubPos == 0 ) {
								// １回まわす
								if( gatya_category_tbl[ p, app.itemIdxSta ] == 0 ) {
									if( app.gatya_event_flg == 0 && get_have_wep_num( app ) >= get_now_wep_have_max( app ) ) {
										app.dialogFlg = 4;
										if( japan ) {
											dialog( app, "武器が持ちきれません！" );
										} else {
											dialog( app, "You can't carry any more weapons!" );
										}
									} else if( app.gatya_event_flg == 0 && sint_get( app, app.kakin_hensu, 0 ) < gatya_price_tbl[ 0 ] ) {
										app.dialogFlg = 4;
										if( japan ) {
											app.diaSubStr = String.Format( "【武器錬金】１回で錬金石{0}個必要です。", get_str_large_num( app, gatya_price_tbl[ 0 ], 1 ) );
											dialog( app, "錬金石が足りません！" );
										} else {
											app.diaSubStr = String.Format( "For 1 time, {0} Alchemy Stones are needed.", get_str_large_num( app, gatya_price_tbl[ 0 ], 1 ) );
											dialog( app, "You don't have enough Alchemy Stones!" );
										}
									} else {
										// A passed check records the currency type in
										// kakin_gatya_flg, enables step 1 input with genFlg 1,
										// preselects selEqu 1 and sets b so the shared launch code
										// runs.
										app.kakin_gatya_flg = 2;				// 武器錬金
										app.genFlg = 1;
										app.selEqu = 1;			// yesのときはランダム
										
										b = 1;
									}
								} else if( gatya_category_tbl[ p, app.itemIdxSta ] == 1 ) {
									// Category 1 asks whether one more item would overflow before
									// checking the price.
									a = get_have_seed_max( app, 1, 1 );
									
									if( app.gatya_event_flg == 0 && a != 0 ) {
										app.dialogFlg = 4;
										if( japan ) {
											app.diaSubStr = "可能性があります！";
											if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
												dialog( app, item_nam_tbl[ a & 0xFFFF ] + "等が持ちきれなくなる" );
											} else {
												dialog( app, item_nam_tbl[ a & 0xFFFF ] + "が持ちきれなくなる" );
											}
										} else {
											app.diaSubStr = "(Maybe...!)";
											if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
												dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + ", etc. (Can't all be carried!)" );
											} else {
												dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + " (Can't all be carried!)" );
											}
										}
									} else if( app.gatya_event_flg == 0 && sint_get( app, app.kakin_hensu, 0 ) < gatya_price_tbl[ 3 ] ) {
										app.dialogFlg = 4;
										if( japan ) {
											app.diaSubStr = String.Format( "【ジェム＆魔石錬金】１回で錬金石{0}個必要です。", get_str_large_num( app, gatya_price_tbl[ 3 ], 1 ) );
											dialog( app, "錬金石が足りません！" );
										} else {
											app.diaSubStr = String.Format( "For 1 time, {0} Alchemy Stones are needed.", get_str_large_num( app, gatya_price_tbl[ 3 ], 1 ) );
											dialog( app, "You don't have enough Alchemy Stones!" );
										}
									} else {
										app.kakin_gatya_flg = 2;				// ジェム＆魔石錬金
										app.genFlg = 1;
										app.selEqu = 1;			// yesのときはランダム
										
										b = 1;
									}
								} else {
									// その他の時はタマテチケット（姉）
									if( get_have_wep_num( app ) >= get_now_wep_have_max( app ) ) {
										app.dialogFlg = 4;
										if( japan ) {
											dialog( app, "武器が持ちきれません！" );
										} else {
											dialog( app, "You can't carry any more weapons!" );
										}
									} else if( get_have_item_num( app, 340, 0 ) <= 0 ) {
										app.dialogFlg = 4;
										if( japan ) {
											dialog( app, "タマテチケットが足りません！" );
										} else {
											dialog( app, "You don't have enough Pandora Tickets!" );
										}
									} else {
										app.kakin_gatya_flg = 1;				// タマテチケット
										app.genFlg = 1;
										app.selEqu = 1;				// yesのときはタマテチケット
										
										b = 1;
									}
								}
								
								// Launch: step 1 with no continuous run in mode 0; stone draws go
								// directly to step 9 with genFlg 0, category 0 takes the gacha
								// level into selOpt and category 1 switches to mode 1.
								if( b != 0 ) {
									app.selOpt = 0;
									app.selOdr = 0;
									app.selItm = 1;
									
									app.gatya_renzoku_flg = 0;
									
									// 武器錬金？それ以外？
									app.kakin_gatya_mode = 0;
									
									if( app.kakin_gatya_flg == 2 ) {
										app.selItm = 9;
										app.genFlg = 0;
									}
									
									// 武器錬金能力説明（横）
									if( gatya_category_tbl[ p, app.itemIdxSta ] == 0 ) {
										app.selOpt = app.kakin_gatya_level;
									} else if( gatya_category_tbl[ p, app.itemIdxSta ] == 1 ) {
										app.kakin_gatya_mode = 1;		// ジェム＆魔石錬金
									}
								}
							} else if( app.selCurSubPos == 1 ) {	// ＮＥＷ
								// 立て続けに可能か(10 + 1枠？)
								if( gatya_category_tbl[ p, app.itemIdxSta ] == 0 ) {
									if( get_have_wep_num( app ) + 10 + 1 > get_now_wep_have_max( app ) ) {
										app.dialogFlg = 4;
										a = 1;
										if( japan ) {
											dialog( app, "武器が持ちきれません！" );
										} else {
											dialog( app, "You can't carry any more weapons!" );
										}
										app.not_flip_cnt = 1;
										
										// genFlg is also set on these failures, next to the
										// dialog.
										app.genFlg = 1;						// 一時停止解除必要
									} else if( sint_get( app, app.kakin_hensu, 0 ) < gatya_10_price_tbl[ 1 ] ) {
										app.dialogFlg = 4;
										a = 1;
										if( japan ) {
											app.diaSubStr = String.Format( "【武器錬金】{0}回で錬金石{1}個必要です。", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 1 ], 1 ) );
											dialog( app, "錬金石が足りません！" );
										} else {
											app.diaSubStr = String.Format( "For {0} times, {1} Alchemy Stones are needed.", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 1 ], 1 ) );
											dialog( app, "You don't have enough Alchemy Stones!" );
										}
										app.not_flip_cnt = 1;
										
										app.genFlg = 1;						// 一時停止解除必要
									} else {
										app.kakin_gatya_flg = 2;			// 武器錬金
										app.genFlg = 1;
										app.selEqu = 1;						// yesのときはランダム
										
										b = 1;
									}
								} else if( gatya_category_tbl[ p, app.itemIdxSta ] == 1 ) {
									a = get_have_seed_max( app, 1, 10 + 1 );
									
									if( a != 0 ) {
										app.dialogFlg = 4;
										if( japan ) {
											app.diaSubStr = "可能性があります！";
											if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
												dialog( app, item_nam_tbl[ a & 0xFFFF ] + "等が持ちきれなくなる" );
											} else {
												dialog( app, item_nam_tbl[ a & 0xFFFF ] + "が持ちきれなくなる" );
											}
										} else {
											app.diaSubStr = "(Maybe...!)";
											if( ( ( a >> KEY_DIR_2 ) & 0xFFFF ) > 1 ) {
												dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + ", etc. (Can't all be carried!)" );
											} else {
												dialog( app, e_item_nam_tbl[ a & 0xFFFF ] + " (Can't all be carried!)" );
											}
										}
									} else if( sint_get( app, app.kakin_hensu, 0 ) < gatya_10_price_tbl[ 2 ] ) {
										app.dialogFlg = 4;
										if( japan ) {
											app.diaSubStr = String.Format( "【ジェム＆魔石錬金】{0}回で錬金石{1}個必要です。", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 2 ], 1 ) );
											dialog( app, "錬金石が足りません！" );
										} else {
											app.diaSubStr = String.Format( "For {0} times, {1} Alchemy Stones are needed.", get_str_large_num( app, 11, 1 ), get_str_large_num( app, gatya_10_price_tbl[ 2 ], 1 ) );
											dialog( app, "You don't have enough Alchemy Stones!" );
										}
									} else {
										app.kakin_gatya_flg = 2;			// ジェム＆魔石錬金
										app.genFlg = 1;
										app.selEqu = 1;						// yesのときはランダム
										
										b = 1;
									}
								} else {
									// その他の時は妹で非表示に
									if( get_have_wep_num( app ) + 10 + 1 > get_now_wep_have_max( app ) ) {
										app.dialogFlg = 4;
										if( japan ) {
											dialog( app, "武器が持ちきれません！" );
										} else {
											dialog( app, "You can't carry any more weapons!" );
										}
									} else if( get_have_item_num( app, 340, 0 ) - gatya_10_price_tbl[ 0 ] < 0 ) {
										app.dialogFlg = 4;
										if( japan ) {
											dialog( app, "タマテチケットが足りません！" );
										} else {
											dialog( app, "You don't have enough Pandora Tickets!" );
										}
									} else {
										app.kakin_gatya_flg = 1;			// タマテチケット
										app.genFlg = 1;
										app.selEqu = 1;						// yesのときはランダム
										
										b = 1;
									}
								}
								
								// Same launch as the single draw, except that gatya_renzoku_flg is
								// set to 1.
								if( b != 0 ) {
									app.selOpt = 0;
									app.selOdr = 0;
									app.selItm = 1;
									
									app.gatya_renzoku_flg = 1;
									
									// 武器錬金？それ以外？
									app.kakin_gatya_mode = 0;
									
									if( app.kakin_gatya_flg == 2 ) {
										app.selItm = 9;
										app.genFlg = 0;
									}
									
									// 武器錬金能力説明（横）
									if( gatya_category_tbl[ p, app.itemIdxSta ] == 0 ) {
										app.selOpt = app.kakin_gatya_level;
									} else if( gatya_category_tbl[ p, app.itemIdxSta ] == 1 ) {
										app.kakin_gatya_mode = 1;		// ジェム＆魔石錬金
									}
								}
							} else if( app.selBtl == 0 ) {
								// 詳細説明
								app.selItm = 3;
							} else {
								// 排出武器一覧
								app.selItm = 4;
								app.selAsk = 0;
								app.selOpt = 0;
								app.selOdr = 0;
								
								// The banner index is saved in selEqu because itemIdxSta is reused
								// as the page index of the list and is restored from selEqu on
								// back.
								app.selEqu = app.itemIdxSta;			// 保存
								
								menu_flick_init( app );
								page_window_touch_init( app );			// タッチされた横幅をリセット
								
								app.itemIdx = 0;
								app.itemIdxSta = 0;
								
								app.have_item_list_max = 0;
								app.mnuMax = 1;
								
								if( gatya_category_tbl[ p, app.selEqu ] == 0 ) {
									app.selOpt = app.kakin_gatya_level + 1;
								} else if( gatya_category_tbl[ p, app.selEqu ] == 1 ) {
									app.selOpt = 1;
								} else {
									app.selOpt = 0;
								}
								
								d = app.selOdr;
								
								for( a = 0;a < KEY_DIR_2;a ++ ) {
									app.shop_price_list[ a ] = 0;
								}
								
								// Non-item categories fill pages at the KEY_DIR_6 stride as in
								// step 4, then fix mnuMax at 3; the item branch leaves mnuMax at
								// the 1 set above.
								if( gatya_category_tbl[ p, app.selEqu ] != 1 ) {
									a = 0;
									
									while( a < gatya_item_tbl[ app.selOpt ][ app.selOdr ].Length ) {
										g = 0;
										
										for( b = 0;b < gatya_item_tbl[ app.selOpt ][ app.selOdr ][ a ].Length;b ++ ) {
											app.have_item_list[ app.have_item_list_max + g ] = gatya_item_tbl[ app.selOpt ][ app.selOdr ][ a ][ b ];
											app.shop_price_list[ a ] += 1;
											g ++;
										}
										
										app.have_item_list_max = ( short )( ( a + 1 ) * KEY_DIR_6 );
										a ++;
									}
									
									app.mnuMax = 3;
								} else {
									c = 0;
									while( c < gatya_seed_item_tbl[ app.selOpt ].Length ) {
										g = 0;
										a = 0;
										while( a < gatya_seed_item_tbl[ app.selOpt ][ c ].Length ) {
											for( b = 0;b < gatya_seed_item_tbl[ app.selOpt ][ c ][ a ].Length;b ++ ) {
												app.have_item_list[ d + b ] = gatya_seed_item_tbl[ app.selOpt ][ c ][ a ][ b ];
											}
											
											for( ;b < 7;b ++ ) {
												app.have_item_list[ d + b ] = -1;
											}
											
											app.have_item_list_max ++;
											d = app.have_item_list_max * 7;
											
											g ++;
											a ++;
										}
										
										// A group's row count is recorded only when its
										// gatya_rare_tbl[3] weight is positive.
										if( gatya_rare_tbl[ 3 ][ app.selOpt ][ c ] > 0 ) {
											app.shop_price_list[ c ] = g;
										}
										
										c ++;
									}
								}
							}
						} else if( ( app.joyCnt & 128 ) != 0 || ( app.joyTrg & _KEY_DIR_SC_UP ) != 0 ) {
							// カーソル移動音
							a = 0;
							
							// With button 2 selected, the held up bit toggles between detail and
							// list; otherwise the cursor returns to button 0 and the banner
							// scrolls back a page or wraps to the last.
							if( app.gatya_event_flg == 0 ) {
								if( ( app.joyCnt & 128 ) != 0 && app.selCurSubPos == 2 ) {
									app.selBtl = ( short )( ( app.selBtl + 1 ) & 1 );
									a = 1;
								} else {
									app.selCurSubPos = 0;
									
									if( app.itemIdxSta > 0 ) {
										app.menu_pos_add_x = 0;
										app.menu_pos_spd_x = 1;
									} else {
										menu_flick_set( app, e - 1, app.itemIdxSta, 1, 1 );
									}
									
									a = 1;
								}
							}
							
							if( a != 0 ) {
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
							}
						} else if( ( app.joyCnt & 64 ) != 0 || ( app.joyTrg & _KEY_DIR_SC_DN ) != 0 ) {
							// カーソル移動音
							a = 0;
							
							// Down mirrors up: it toggles selBtl on button 2, or returns to button
							// 0 and scrolls forward, wrapping from the last banner to banner 0.
							if( app.gatya_event_flg == 0 ) {
								if( ( app.joyCnt & 64 ) != 0 && app.selCurSubPos == 2 ) {
									app.selBtl = ( short )( ( app.selBtl + 1 ) & 1 );
									a = 1;
								} else {
									app.selCurSubPos = 0;
									
									if( app.itemIdxSta < e - 1 ) {
										app.menu_pos_add_x = 0;
										app.menu_pos_spd_x = -1;
									} else {
										menu_flick_set( app, 0, app.itemIdxSta, 1, 1 );
									}
									
									a = 1;
								}
							}
							
							if( a != 0 ) {
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
							}
						} else {
							// The held bits 1 and 8 step across buttons 0 to 2 with wraparound,
							// skipping button 1 during an event; for example, during an event,
							// going left from 2 gives 1, is skipped to 0, and going left from 0
							// gives -1, which wraps to 2.
							if( ( app.joyCnt & 1 ) != 0 ) {
								app.selCurSubPos --;
								if( app.gatya_event_flg != 0 && app.selCurSubPos == 1 ) {
									app.selCurSubPos --;
								}
								
								if( app.selCurSubPos < 0 ) {
									app.selCurSubPos = 2;
								}
							} else if( ( app.joyCnt & 8 ) != 0 ) {
								app.selCurSubPos ++;
								if( app.gatya_event_flg != 0 && app.selCurSubPos == 1 ) {
									app.selCurSubPos ++;
								}
								
								if( app.selCurSubPos >= 3 ) {
									app.selCurSubPos = 0;
								}
							}
							
							if( a != app.selCurSubPos ) {
								// Arriving on button 2 from another button always starts at the
								// detail choice.
								if( a != 2 && app.selCurSubPos == 2 ) {
									app.selBtl = 0;
								}
								
								// カーソル移動音
								snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
							}
						}
					}
					
					// フリック処理
					f = menu_flick_ctrl( app, ref app.itemIdxSta, 1 );
					
					// The same flick handling as in step 4 applies the banner scroll after input.
					if( f != 0 && app.menu_flick_jump_idx >= 0 ) {
						app.itemIdxSta = app.menu_flick_jump_idx;
						app.menu_flick_jump_idx = -1;
					}
				}
			} else if( app.selGrp == 2 ) {
				// Entries 2, 3 and 5 share one yes/no pattern with selAsk; yes calls
				// kakin_menu_save_init with modes 1, 2 and 0 respectively.
				if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
					a = get_sc_key_idx( app.joyTrg & 0xC000 );
					
					if( app.selAsk != a ) {
						app.selAsk = ( byte )a;
						
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
					} else {
						key = 1;
					}
				}
				
				if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
					// Ｍで戻る
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					app.selSys = 0;
					
					if( japan ) {
						app.menu_title = "ＳＨＯＰ";
					} else {
						app.menu_title = "Shop";
					}
					
					app.sftKeyChg = 4;
				} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
					// 選択音
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					if( app.selAsk == 0 ) {
						kakin_menu_save_init( app, 1 );
					} else {
						// 終了
						app.selSys = 0;
						app.sftKeyChg = 4;
						
						if( japan ) {
							app.menu_title = "ＳＨＯＰ";
						} else {
							app.menu_title = "Shop";
						}
					}
				} else if( ( app.joyTrg & 9 ) != 0 ) {
					// カーソル移動音
					snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
					
					// The held bits 9 toggle yes and no by masking with 1.
					app.selAsk = ( byte )( ( app.selAsk + 1 ) & 1 );
				}
			} else if( app.selGrp == 3 ) {
				if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
					a = get_sc_key_idx( app.joyTrg & 0xC000 );
					
					if( app.selAsk != a ) {
						app.selAsk = ( byte )a;
						
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
					} else {
						key = 1;
					}
				}
				
				if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
					// Ｍで戻る
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					app.selSys = 0;
					app.sftKeyChg = 4;
					
					if( japan ) {
						app.menu_title = "ＳＨＯＰ";
					} else {
						app.menu_title = "Shop";
					}
				} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
					// 選択音
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					if( app.selAsk == 0 ) {
						kakin_menu_save_init( app, 2 );
					} else {
						// 終了
						app.selSys = 0;
						app.sftKeyChg = 4;
						
						if( japan ) {
							app.menu_title = "ＳＨＯＰ";
						} else {
							app.menu_title = "Shop";
						}
					}
				} else if( ( app.joyTrg & 9 ) != 0 ) {
					// カーソル移動音
					snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
					
					app.selAsk = ( byte )( ( app.selAsk + 1 ) & 1 );
				}
			} else if( app.selGrp == 4 ) {
				// Entry 4 waits until web_view_ctrl returns nonzero, then closes back to the top
				// list.
				if( web_view_ctrl( app ) != 0 ) {
					// 選択音
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					// 終了
					app.selSys = 0;
					app.sftKeyChg = 4;
					
					if( japan ) {
						app.menu_title = "ＳＨＯＰ";
					} else {
						app.menu_title = "Shop";
					}
				}
			} else if( app.selGrp == 5 ) {
				if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0xC000 ) != 0 ) {
					a = get_sc_key_idx( app.joyTrg & 0xC000 );
					
					if( app.selAsk != a ) {
						app.selAsk = ( byte )a;
						
						// カーソル移動音
						snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
						
					} else {
						key = 1;
					}
				}
				
				if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 ) {
					// Ｍで戻る
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					// Without a title jump, back or no returns to the village when scr_hensu[277]
					// is 9 by setting 276 to 1 and 277 to 0; otherwise it returns to the top list.
					if( app.title_jump == 0 ) {
						if( app.scr_hensu[ 277 ] == 9 ) {
							app.scr_hensu[ 276 ] = 1;
							app.scr_hensu[ 277 ] = 0;
						} else {
							app.selSys = 0;
							app.sftKeyChg = 4;
						}
					} else {
						// With a title jump, the saved game phase and music are restored and both
						// soft-key sets are cleared.
						app.title_jump = 0;
						app.gamPha = app.bk_gamPha;
						bgm_req( app, app.bk_bgm );
						
						app.selSys = 0;
						app.sftKeyChg = 0;
						app.sftKeyChg2 = 0;
					}
				} else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || key != 0 ) {
					// 選択音
					snd_req_sub( app, KEY_DIR_9, 1 );		// 0 - 15
					
					if( app.selAsk == 0 ) {
						if( app.title_jump == 0 ) {
							kakin_menu_save_init( app, 0 );
						} else {
							// On yes with a title jump, review_jump_set runs before the phase and
							// music are restored.
							review_jump_set( app );
							
							app.title_jump = 0;
							app.gamPha = app.bk_gamPha;
							bgm_req( app, app.bk_bgm );
							
							app.selSys = 0;
							app.sftKeyChg = 0;
							app.sftKeyChg2 = 0;
						}
					} else {
						// 終了
						if( app.title_jump == 0 ) {
							if( app.scr_hensu[ 277 ] == 9 ) {
								app.scr_hensu[ 276 ] = 1;
								app.scr_hensu[ 277 ] = 0;
							} else {
								app.selSys = 0;
								app.sftKeyChg = 4;
							}
						} else {
							app.title_jump = 0;
							app.gamPha = app.bk_gamPha;
							bgm_req( app, app.bk_bgm );
							
							app.selSys = 0;
							app.sftKeyChg = 0;
							app.sftKeyChg2 = 0;
						}
					}
				} else if( ( app.joyTrg & 9 ) != 0 ) {
					// カーソル移動音
					snd_req_sub( app, KEY_DIR_8, 1 );		// 0 - 15
					
					app.selAsk = ( byte )( ( app.selAsk + 1 ) & 1 );
				}
			}
		}
	}
}
