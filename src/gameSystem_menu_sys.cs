/*
 * Menu screens built from handler triples: each init method resets selection fields on the shared
 * GameLib object and registers ctrl, draw and ret delegates with add_menu, and those handlers then
 * read the joyTrg/joyCnt bit masks and the same fields each frame. The system menu shows five
 * buttons; entries 0 to 3 hand off to another menu's init, while entry 4 opens a two-choice window
 * through genCnt and, on a nonzero answer, plays effect 14, after which all menus close and gamPha
 * becomes 5. The shop screen leaves its work to kakin_chk_ctrl and exits only when kakin_shop_flg
 * reaches 99. magic_list_set filters skill indices into have_item_list. The nurture screen stages
 * item uses in shop_price_list and nurture_add and applies them only after a yes/no confirmation.
 */
using System;

public partial class gameSystem
{
    //=============================================================================
    /**
     * システム　メニュー戻しコード
     * @param   none
     * @return  none
     */
    void menu_senryaku_ret( GameLib app )
    {
        // All of the return work happens only while no effect is playing; during an effect the
        // else branch just sets menu_ret_snd_cancel_flg and nothing is closed.
        if( app.efe_draw_flg == 0 ) {
        // An open confirmation window (genCnt nonzero) is only closed here, and the menu itself
        // stays open.
        if( app.genCnt != 0 ) {
            app.genCnt = 0 ;
            return ;
        }
        // A nonzero btl_jump selects the battle branch, which restores the battle soft keys and
        // cursor instead of the field menu cursor.
        if( app.btl_jump == 0 ) {
            // delegate_idx is saved so the comparison after the call can tell whether the chosen
            // return handler changed it.
            int bak = delegate_idx ;
            // selEqu decides which return handler runs: menu_narabi_ret when it is 0,
            // menu_tactics_ret otherwise.
            if( app.selEqu == 0 ) menu_narabi_ret( app ) ;
            else                  menu_tactics_ret( app ) ;
            // The image pattern, soft keys and cursor are reset only when delegate_idx changed.
            // The cursor is reset with selMnu forced to 7 in the sel_ctrl_sub_init mode-2 layout
            // (12, 6), which is the same layout menu_sys_ret and menu_kakin_ret use.
            if( bak != delegate_idx ) {
                app.image_ptn[1] = get_ply_ptn( app,
                               app.scr_hensu[269]) ;
                app.sftKeyChg2 = 0 ;
                app.selMnu    = 7 ;
                sel_ctrl_sub_init( app , 2 , app.selMnu , 12 , 6 ,1 ) ;
                app.selSys    = 0 ;
                app.selGrp    = 0 ;
                app.selOpt    = 0 ;
            }
        } else {
            // Battle return clears btl_jump, so a later return takes the field branch.
            app.btl_jump   = 0 ;
            app.sftKeyChg  = 0 ;
            app.sftKeyChg2 = 6 ;
            sel_ctrl_sub_init( app , 0 , app.selBtlBk , 4, 1 ,1 ) ;
            app.ply_stat_draw_flg = 1 ;
            app.sync_time         = 80 ;
            app.ply_stat_draw_flg = 2 ;
            shared_data.key_spr_not_draw = 1 ;
            shared_data.sys_window_flg |= KEY_DIR_18 ;
            menu_bup_sub_img_del( app ) ;
            // In this method kill_menu is called only on the battle branch.
            kill_menu() ;
        }
        // The title is reset to the language-specific menu title on both branches.
        if( japan == true ) app.menu_title = "MENU" ;
        else                app.menu_title = "Menu" ;
        } else {
            // A return pressed while an effect runs is absorbed; the flag is set so no return
            // sound is played.
            menu_ret_snd_cancel_flg = 1 ;
        }
    }

    //============================================================================
    /**
     * システム初期化処理
     * @param   none
     * @return  none
     */
    void menu_sys_init( GameLib app )
    {
        // Selection fields start at 0, so the cursor opens on entry 0.
        app.sftKeyChg   = 3 ;
        app.selSys      = 0 ;
        app.selGrp      = 0 ;
        app.selOpt      = 0 ;
        // gamPha and bgm_no are copied into the bk_ fields before the submenus can change them.
        app.bk_gamPha   = app.gamPha ;
        app.bk_bgm      = shared_data.bgm_no ;
        app.genCnt      = 0 ;
        app.ttlDsp      = 0 ;
        // This call must run first, because the loop below reads sav_tmp_dat.
        save_item_make( app ) ;
        // ttlDsp becomes 1 when any of the first five sav_tmp_dat rows has a nonzero first
        // element. Example: if only row 3 is nonzero, ttlDsp is 1. If all five are zero, ttlDsp
        // stays 0, entry 1 is refused in ctrl and its button is dimmed in draw.
        for( int i = 0 ; i < 5 ; i++ ) {
            if( app.sav_tmp_dat[i][0] != 0 ) {
                app.ttlDsp  = 1 ;
                break ; 
            }
        }
        // The cursor is initialised on selSys over 5 entries, matching the five buttons drawn by
        // menu_sys_draw.
        sel_ctrl_sub_init( app , 1 , app.selSys , 5 , 1 , 1) ;
        // Registration order is ctrl, draw, ret; these delegates run for this menu until kill_menu
        // or kill_menu_ret_all removes it.
        add_menu( new Delegate(menu_sys_ctrl) , new Delegate(menu_sys_draw) ,
                            new Delegate(menu_sys_ret) ) ;
    }
    
    //============================================================================
    /**
     * システム制御処理
     * @param   none
     * @return  none
     */
    void menu_sys_ctrl( GameLib app )
    {
        // bup is set to 1 when a direct key picks an entry or answer, so that press also counts as
        // a confirm in the block below.
        int bup = 0 ;
        // Input is handled only while efe_draw_flg is 0; otherwise the else branch advances the
        // running effect.
        if( app.efe_draw_flg == 0 ) {
        // No direct-key selection is taken while any bit of 0x4C9 is held in joyCnt.
        if( (app.joyCnt & 0x4C9L) == 0 ) {
            if( app.genCnt == 0 ) {
                // With the button row shown, a trigger in mask 0x7C000 maps through get_sc_key_idx
                // straight to an entry index. The cursor is moved and re-initialised only if the
                // index changed, but bup is set in both cases.
                if( ( app.joyTrg & 0x7C000L ) != 0 ) {
                    int idx = get_sc_key_idx( app.joyTrg & 0x7C000L ) ;
                    if( app.selSys != idx ) {
                        app.selSys = idx ;
                        sel_ctrl_sub_init( app , 1,app.selSys,5,1,1) ;
                        bup = 1 ;
                    } else bup = 1 ;
                }
            } else {
                // In the confirmation window, a trigger in mask 0xC000 picks selAsk directly. When
                // touch_mode is 0, a changed answer only plays sound 22 and still needs a separate
                // confirm; otherwise the press confirms at once.
                if( (app.joyTrg & 0xC000L ) != 0 ) {
                    int idx = get_sc_key_idx( app.joyTrg & 0xC000L ) ;
                    if( app.selAsk != idx ) {
                        app.selAsk = idx ;
                        if( touch_mode == 0 )
                            snd_req_sub( app , 22 , 1 ) ;
                        else
                            bup = 1 ;
                    } else bup = 1 ;
                }
            }
        }
        
        if( (app.joyTrg & _KEY_DIR_SELECT ) != 0 || bup != 0 ) {
            // Disabled entries are ignored with no sound: entry 1 while ttlDsp is 0, and entry 0
            // while scr_hensu[261] is nonzero. menu_sys_draw dims the same two cases, so both
            // conditions must change together.
            if( (app.selSys == 1 && app.ttlDsp == 0) ||
                (app.selSys == 0 && app.scr_hensu[261] != 0) ) {
                // 無効な場合
            } else {
            snd_req_sub( app , 23 , 1 ) ;
            if( app.genCnt == 0 ) {
                // Entries 0 to 3 index the delegate array in order, and selMnu becomes 12 plus the
                // entry. Example: selSys 2 sets selMnu to 14 and calls menu_rireki_init.
                if( app.selSys < 4 ) {
                    app.not_flip_cnt = 1 ;
                    app.selMnu       = 12 
                                     + app.selSys ;
                    Delegate[] del = { new Delegate(menu_save_init),
                                       new Delegate(menu_load_init),
                                       new Delegate(menu_rireki_init),
                                       new Delegate(menu_option_init) } ;
                    del[app.selSys]( app ) ;
                } else {
                    app.selAsk  = 0 ;
                    app.genCnt  = 1 ;
                }
            } else {
                // A nonzero answer starts effect 14, which the effect branch below finishes.
                // Answer 0 just closes the window.
                if( app.selAsk != 0 ) {
                    efe_set( app , 14 , 10, 0,0,0 ) ;
                } else app.genCnt = 0 ;
            }
            }
        } else {
            if( app.genCnt == 0 ) {
                // Without a confirm, sel_ctrl moves the cursor and returns the new entry.
                app.selSys = sel_ctrl( app ) ;
            } else {
                if( (app.joyCnt & 0xC0L) != 0 ) {
                    // Any bit of 0xC0 in joyCnt toggles the answer: (0+1)&1 gives 1 and (1+1)&1
                    // gives 0.
                    app.selAsk = ( app.selAsk + 1 ) & 0x01 ;
                    snd_req_sub( app , 22 , 1 ) ;
                }
            }
        }
        } else {
            // disp_efe_ctrl advances the effect; bit 0x80 of efe_draw_flg marks it as finished,
            // and only then is the result applied.
            disp_efe_ctrl( app ) ;
            if(( app.efe_draw_flg & 0x80 ) != 0 ) {
                app.efe_draw_flg = 0 ;
                // When selEqu is 1, finishing the effect only clears selEqu and the menus stay
                // open.
                if( app.selEqu == 1 ) {
                    app.selEqu   = 0 ;
                } else {
                    // After a battle jump with a pending btl_shouhi_agp_num, that amount goes
                    // through sint_add into kakin_hensu at offset 0. The whole array is then saved
                    // through data_idx_save_short and kakin_point_update is called. Zeroing the
                    // amount afterwards makes sure it is applied only once.
                    if( app.btl_jump != 0 && 
                        app.btl_shouhi_agp_num != 0 ) {
                        sint_add( app , app.kakin_hensu 
                                      , 0 , app.btl_shouhi_agp_num ) ;
                        data_idx_save_short( app , app.kakin_hensu 
                                               , 6 ,0 
                                               , app.kakin_hensu.Length ) ;
                        kakin_point_update( app ) ;
                        app.btl_shouhi_agp_num   = 0 ;
                    }
                    // Every registered menu is removed before gamPha is set to 5.
                    kill_menu_ret_all( app ) ;
                    app.gamPha       = 5 ;
                }
            }
        }
    }

    //============================================================================
    /**
     * システム描画制御処理
     * @param   none
     * @return  none
     */
    void menu_sys_draw( GameLib app )
    {
        if( app.genCnt == 0 ) {
            for( int i = 0 ; i < 5 ; i++ ) {
                // Buttons are 160 px apart and alternate between two rows. For example, i=0 is at
                // (90,181), i=1 at (250,211) and i=4 at (730,181).
                int x  = 90  + (160 * i) ;
                int y  = 181 + (30 * (i%2)) ;
                int col = 100 ;
                // Only the selected button, and only while sys_save[KEY_DIR_17] is nonzero, takes
                // its colour from icade_col_par_get; the others use 100.
                if( (i == app.selSys) && ( app.sys_save[KEY_DIR_17] !=0 ) ) {
                    col = icade_col_par_get() ;
                }
                if( ( i == 1 && app.ttlDsp == 0 ) ||
                    ( i == 0 && app.scr_hensu[261] != 0) ) {
                    // Disabled entries are drawn at half the colour value, so 100 becomes 50.
                    // These are the same two conditions that menu_sys_ctrl refuses.
                    col = col * 50 / 100 ;
                }
                int img_ptn = 14 + i ;
                // While dialogFlg is set, every button uses image pattern 0 instead of 14+i.
                if( app.dialogFlg != 0 ) img_ptn = 0 ;
                draw_menu_icon_button( app , fld_menu_idx_tbl[KEY_DIR_SC_UP+i] , x , y , 100 
                          , img_ptn , 100,  col, 0,0,0,0) ;
            }
        } else {
            // While genCnt is nonzero, the buttons are replaced by the two-choice window from
            // entry 4 of the Japanese or English string tables, with selAsk highlighted.
            if( japan == true ) {
                sel_window_draw( app , 8 , 205 ,
                             menu_sel_str_tbl[4] , menu_sel_ans_str_tbl[4] ,
                             2 , app.selAsk , 14 , 0 ) ;
            } else {
                sel_window_draw( app , 8 , 205 ,
                             e_menu_sel_str_tbl[4] , e_menu_sel_ans_str_tbl[4] ,
                             2 , app.selAsk , 14 , 0 ) ;
            }
        }
        // The effect is drawn last, so it appears over the menu.
        if( app.efe_draw_flg != 0 ) efe_draw( app ) ;
        
    }

    //============================================================================
    /**
     * システム選択戻りし処理
     * @param   none
     * @return  none
     */
    void menu_sys_ret( GameLib app )
    {
        // As in menu_senryaku_ret, a return during an effect only sets menu_ret_snd_cancel_flg.
        if( app.efe_draw_flg == 0 ) {
        if( app.genCnt != 0 ) {
            app.genCnt = 0 ;
            return ;
        }
        // Outside battle, the parent menu's cursor is re-initialised on selMnu in the mode-2 (12,
        // 6) layout.
        if( app.btl_jump == 0 ) {
            app.sftKeyChg2 = 0 ;
            sel_ctrl_sub_init( app , 2,app.selMnu,12,6,1 ) ;
            app.selSys    = 0 ;
            app.selGrp    = 0 ;
            app.selOpt    = 0 ;
        } else {
            app.btl_jump   = 0 ;
            app.sftKeyChg  = 0 ;
            app.sftKeyChg2 = 6 ;
            sel_ctrl_sub_init( app , 0 , app.selBtlBk , 4, 1 ,1 ) ;
            app.ply_stat_draw_flg = 1 ;
            app.sync_time         = 80 ;
            app.ply_stat_draw_flg = 2 ;
            shared_data.key_spr_not_draw = 1 ;
            shared_data.sys_window_flg |= KEY_DIR_18 ;
            menu_bup_sub_img_del( app ) ;
        }
        if( japan == true ) app.menu_title = "MENU" ;
        else                app.menu_title = "Menu" ;
        // Unlike menu_senryaku_ret, this method removes the menu on both branches.
        kill_menu() ;
        } else {
            menu_ret_snd_cancel_flg = 1;
        }
    }

    //============================================================================
    // ショップ
    //============================================================================
    /**
     * ショップ初期化
     * @return  none
     */
    void menu_kakin_init( GameLib app )
    {
        // selSys is kept in selOptSta because it is reset to 0 just below; menu_kakin_ret restores
        // it when leaving.
        app.selOptSta   = app.selSys ;
        app.selGrp      = 0 ;
        app.selSys      = 0 ;
        app.itemIdx     = 0 ;
        app.itemIdxSta  = 0 ;
        app.sftKeyChg   = 4 ;
        app.sftKeyChg2  = 0 ;
        // player_num_get is narrowed to sbyte for player_max.
        app.player_max  = (sbyte)player_num_get( app ) ;
        kakin_sel_ctrl_init( app , 0 ) ;
        // kakin_shop_flg 1 is the state in which menu_kakin_draw forces sftKeyChg to 3;
        // menu_kakin_ret exits only after it becomes 99.
        app.kakin_shop_flg = 1 ;
        app.gatya_event_flg = 0 ;
        // Bit 0x4000000 of cptDrw is set here, and menu_kakin_draw sets it again every frame.
        app.cptDrw         |= 0x4000000 ;
        add_menu( new Delegate( menu_kakin_ctrl ) ,
                  new Delegate( menu_kakin_draw ) ,
                  new Delegate( menu_kakin_ret ) ) ;
        app.selEqu = 0 ;
        if( japan == true ) app.menu_title = "ＳＨＯＰ" ;
        else                app.menu_title = "Shop" ;
        // Set on entry and cleared by menu_kakin_ret when the shop closes.
        app.sub_cock_draw_cancel_flg = 1 ;
    }

    //============================================================================
    /**
     * ショップ制御
     * @return  none
     */
    void menu_kakin_ctrl( GameLib app )
    {
        // All shop input and state changes are delegated to kakin_chk_ctrl.
        kakin_chk_ctrl( app ) ;
    }

    //============================================================================
    /**
     * ショップ表示
     * @return  none
     */
    void menu_kakin_draw( GameLib app )
    {
        // No shop graphics are drawn here. Each frame re-sets the cptDrw bit and, while
        // kakin_shop_flg is 1 and selSys is 0, forces sftKeyChg to 3.
        app.cptDrw |= 0x4000000 ;
        if( app.kakin_shop_flg == 1 && app.selSys == 0 ) {
            app.sftKeyChg = 3 ;
        }
    }

    //============================================================================
    /**
     * ショップ戻し
     * @return  none
     */
    void menu_kakin_ret( GameLib app )
    {
        // A return press is also passed to kakin_chk_ctrl, and the return sound is always
        // cancelled. The shop closes only if kakin_shop_flg has reached 99; otherwise the menu
        // stays open.
        kakin_chk_ctrl( app ) ;
        menu_ret_snd_cancel_flg = 1;
        if( app.kakin_shop_flg == 99 ) {
            app.selOpt      = 1 ;
            app.kakin_shop_flg = 0 ;
            // Restores the system cursor saved by menu_kakin_init before the parent cursor is
            // re-initialised.
            app.selSys = app.selOptSta ;
            sel_ctrl_sub_init( app , 2 , app.selMnu , 12 , 6 , 1 ) ;
            app.sub_cock_draw_cancel_flg = 0 ;
            kill_menu() ;
        }
    }

    //============================================================================
    // 連携コンボ
    //============================================================================
    /**
     * 連携コンボのスキル初期化
     * @return  none
     */
    void bcombo_data_init( GameLib app )
    {
    }

    //============================================================================
    /**
     * 連携コンボの名称設定
     * @return  none
     */
    void bcom_name_set( GameLib app , int chr_no , int bcom_idx )
    {
    }

    //============================================================================
    /**
     * 連携コンボの仮想最大値取得
     * @return  none
     */
    int bcom_set_max_get( GameLib app , int chr )
    {
        int ret = 0 ;
        return ret ;
    }

    //============================================================================
    /**
     * 連携コンボパーツの仮想最大値取得
     * @return  none
     */
    int bcom_parts_set_max_get( GameLib app , int chr , int combo_no )
    {
        int ret = 0 ;
        return ret ;
    }

    //============================================================================
    /**
     * 連携パーツ名称取得
     * @return  none
     */
    void bcname_data_get( GameLib app , int chr_no , int bcon_idx)
    {
    }

    //============================================================================
    /**
     * 連携コンボのスキルチェック処理
     * @return  none
     */
    void bskill_data_chk( GameLib app )
    {
    }

    //============================================================================
    /**
     * 選択コンボの消費AGP値取得
     * @return  none
     */
    int combo_cost_get( GameLib app , int chr , int combo_sel)
    {
        int ret = 0 ;
        return ret ;
    }

    //============================================================================
    /**
     * 選択コンボの説明文表示
     * @return  none
     */
    void combo_setumei_draw( GameLib app , int chr , int combo_sel,int x,int y )
    {
    }
    
    //============================================================================
    /**
     * 選択スキルの使用可否チェック
     * @return  none
     */
    int combo_skill_use_chk( GameLib app , int chr , int skl_no )
    {
        int ret = 0 ;
        return ret ;
    }

    //============================================================================
    /**
     * MAGIC リスト設定
     * @param   mag_chr
     * @param   zoku        1:火,2:雷,3:氷
     * @return  none
     */
    void magic_list_set( GameLib app , int mag_chr , int zoku ,int mode)
    {
        // The list is rebuilt from an empty state each call, and have_item_list_max counts the
        // accepted entries.
        app.have_item_list_max = 0 ;
        for( int i = 0 ;  i < 68 ; i++ ) {

            // Skill i is owned when bit i+1 is set in the 15-short bit field of mag_chr at
            // scr_hensu[602 + mag_chr*15]. For example, mag_chr 2 reads from index 632.
            if( sint_bit_get( app , app.scr_hensu , 602+mag_chr*15 , 15, i+1 ) != 0 ) {
                // Skills whose column 2 is at least KEY_DIR_SC_UP are listed only when mode is
                // nonzero.
                if( (skill_data_tbl[i][2] < KEY_DIR_SC_UP || mode != 0) ) {
                // Below KEY_DIR_19, a skill matches when column 1 has bit zoku-1 set (zoku 2 tests
                // mask 2). From KEY_DIR_19 up, a skill matches only when zoku is 3.
                if( ((skill_data_tbl[i][1] & (1<<(zoku-1))) != 0 && i < KEY_DIR_19)
                     || ( zoku == 3 && i >= KEY_DIR_19 ) ) {

                    // Any one of these conditions admits the skill: it is in the upper range, zoku
                    // equals slot 0 at 864+mag_chr*4, ace_soubi_chk(…, 242) is nonzero, mag_chr is
                    // 1, or mode is 1. It is also admitted when zoku equals one of slots 1 to 3
                    // and the matching value at 840, 848 or 856 plus mag_chr reaches column 6. &&
                    // binds tighter than ||, so each slot test pairs with its own level check.
                    if( i >= KEY_DIR_19 || zoku == app.scr_hensu[864+mag_chr*4] ||
                        ace_soubi_chk( app , btl_narabi_idx_get(app,mag_chr) , 242 ) != 0 ||
                        mag_chr == 1 || mode == 1 ||
                      ( zoku == app.scr_hensu[865+mag_chr*4] && app.scr_hensu[840+mag_chr] >= skill_data_tbl[i][6] ||
                        zoku == app.scr_hensu[866+mag_chr*4] && app.scr_hensu[848+mag_chr] >= skill_data_tbl[i][6] ||
                        zoku == app.scr_hensu[867+mag_chr*4] && app.scr_hensu[856+mag_chr] >= skill_data_tbl[i][6] ) ) {

                        // The skill index itself is stored as a short, not the table row contents.
                        app.have_item_list[app.have_item_list_max++] = (short)i ;
                    }
                }}
            }
        }

    }

    //============================================================================
    /**
     * 連携コンボの名前入力初期化
     * @return  none
     */
    void bcombo_name_input_init( GameLib app , int chr , int idx )
    {
    }

    //============================================================================
    /**
     * 現在の連携コンボ最大値取得
     * @return  none
     */
    int get_now_bcombo_max( GameLib app )
    {
        return 3 ;
    }

    //============================================================================
    /**
     * 現在の連携コンボパーツの最大値取得
     * @return  none
     */
    int get_now_bcombo_parts_max( GameLib app )
    {
        return 4 ;
    }

    //============================================================================
    // 連携コンボ
    //============================================================================
    /**
     * 連携コンボ初期化
     * @return  none
     */
    void menu_bcombo_init( GameLib app )
    {
    }

    //============================================================================
    /**
     * 連携コンボ制御
     * @return  none
     */
    void menu_bcombo_ctrl( GameLib app )
    {
    }

    //============================================================================
    /**
     * 連携コンボ表示
     * @return  none
     */
    void menu_bcombo_draw( GameLib app )
    {
    }

    //============================================================================
    /**
     * 連携コンボ戻し
     * @return  none
     */
    void menu_bcombo_ret( GameLib app )
    {
    }

    //============================================================================
    /**
     * 花神図鑑初期化処理
     * @return  none
     */
    void menu_zukan_init( GameLib app )
    {
    }

    //============================================================================
    /**
     * 花神図鑑制御処理
     * @return  none
     */
    void menu_zukan_ctrl( GameLib app )
    {
    }

    //============================================================================
    /**
     * 花神図鑑表示処理
     * @return  none
     */
    void menu_zukan_draw( GameLib app )
    {
    }

    //============================================================================
    /**
     * 花神図鑑戻し処理
     * @return  none
     */
    void menu_zukan_ret( GameLib app )
    {
    }
    
    // ====================================================================
    /**
     * 強化薬
     * @param   none
     * @return  none
     */
    void menu_nurture_init( GameLib app )
    {
        // The screen opens with the button group on entry 2.
        app.selGrp      = 2 ;
        app.selSys      = 0 ;
        app.selUse      = 0 ;
        app.genFlg      = 0 ;
        app.genCnt      = 0 ;
        app.itemIdx     = 0 ;
        app.itemIdxSta  = 0 ;
        // When sys_save[17] is 0, focus starts in the item list (genCnt 1) instead of on the
        // buttons.
        if( app.sys_save[17] == 0 ) app.genCnt = 1 ;
        // nurture_add holds six staged stat gains; these are applied only after confirmation.
        for( int i = 0 ; i < 6 ; i++ ) {
            app.nurture_add[i] = 0 ;
        }
        image_ptn_set_name_png( app , "set1" , 4 , bup08_ptn , 1051, 8 , KEY_ALL_WORK_IDX ) ;
        // item_list_make mode 3 fills have_item_list. shop_price_list[i] then holds the staged use
        // count for row i, and shop_all_price holds their sum; both start at zero.
        item_list_make( app , 3 ) ;
        for( int i = 0 ; i < app.have_item_list_max ; i++ ) {
            app.shop_price_list[i] = 0 ;
        }
        app.shop_all_price = 0 ;
        app.sub_cock_draw_cancel_flg = 1 ;
        // The drag scroller covers the whole list with 4 visible rows, starting at itemIdxSta.
        drag_button_init( 0 , 1 , 416 , 122
            , app.have_item_list_max , 4 , 1 , app.itemIdxSta ) ;
        add_menu( new Delegate(menu_nurture_ctrl) ,
                  new Delegate(menu_nurture_draw) ,
                  new Delegate( menu_nurture_ret ) ) ;
    }

    //=====================================================================
    /**
     * 強化薬制御
     * @param   none
     * @return  none
     */
    void menu_nurture_ctrl( GameLib app )
    {
        int sel_idx  = 0 ;
        int idx , idx_sta , up ;
        // Maps staged slot i to the chr_para_get parameter index: slot 0 to 8, slot 1 to 9, slots
        // 2 to 5 to themselves.
        int[] nurture_no_idx = { 8 , 9 , 2 , 3 , 4 , 5 } ;
        // Direct keys are mapped only while no bit of 0x4C9 is held in joyCnt.
        if( ( app.joyCnt & 0x4C9L ) == 0 ) {
            if( app.genFlg == 0 ) {
                if( ( app.joyTrg & 0x3C000000L ) != 0 ) {
                    // A trigger in mask 0x3C000000 becomes button number sel_idx from 1 to 4.
                    // Buttons 3 and 4 also move selGrp to 2 or 3.
                    sel_idx = get_sc_key_idx( app.joyTrg & 0x3C000000L ) - KEY_DIR_SC_UP + 1 ;
                    if( sel_idx > 2 ) app.selGrp = sel_idx-1 ;
                } else if( app.genCnt == 1 &&
                         ( app.joyTrg & 0x3FC0000L ) != 0 ) {
                    // List keys give sel_idx from 5 up: (sel_idx-5)/2 is the visible row and the
                    // parity picks the action below. Example: sel_idx 7 selects row itemIdxSta+1
                    // with the even (decrease) action.
                    sel_idx = get_sc_key_idx( app.joyTrg & 0x3FC0000L ) + 1 ;
                    if( app.itemIdx - app.itemIdxSta !=
                                                    ( sel_idx - 5 )/2 ) {
                        app.itemIdx = app.itemIdxSta + ( sel_idx - 5 )/2 ;
                    }
                }
            } else if( app.genFlg == 1 ) {
                // In the confirmation window, a trigger in mask 0xC000 picks the answer and
                // confirms in the same frame.
                if( ( app.joyTrg & 0xC000L ) != 0 ) {
                    app.selAsk  = get_sc_key_idx( app.joyTrg & 0xC000L ) ;
                    sel_idx     = 1 ;
                }
            }
        }

        if( app.genFlg != 0 ) {
            if( app.genFlg == 1 ) {
                if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || sel_idx != 0 ) {
                    snd_req_sub( app , 23 , 1 ) ;
                    app.genFlg  = 0 ;
                    if( app.selAsk == 1 ) {
                        app.genFlg  = 2 ;
                        app.selUse  = 0 ;
                        // scr_hensu[49] increases by the total staged uses, capped at 30000.
                        int work = app.scr_hensu[49] + app.shop_all_price ;
                        if( work > 30000 ) work = 30000 ;
                        app.scr_hensu[49] = (short)work ;
                        // Each staged gain is clamped so the stat does not pass 99999 for slot 0
                        // or 9999 for the others. Example: parm 9990 with add 20 gives add 9.
                        for( int i = 0 ; i < 6 ; i++ ) {
                            if( app.nurture_add[i] > 0 ) {
                                int parm = chr_para_get( app , 1 , nurture_no_idx[i] ) ;
                                int add  = app.nurture_add[i] ;
                                if( i == 0 && ( parm + add ) > 99999 ) {
                                    add = 99999 - parm ;
                                } else if( i == 1 && ( parm + add ) > 9999 ) {
                                    add = 9999 - parm ;
                                } else if( i > 1 && ( parm + add ) > 9999 ) {
                                    add = 9999 - parm ;
                                }
                                stat_add_set( app , 1 , 0+i , add , 1 ) ;
                                app.nurture_add[i] = 0 ;
                            }
                        }
                        // Every row with staged uses is consumed: item_chk_cnt takes the count,
                        // counter 1038 is updated and item_chk is called for that item.
                        for( int i = 0 ; i < app.have_item_list_max ; i++ ) {
                          if( app.shop_price_list[i] > 0 ) {
                            app.item_chk_cnt = app.shop_price_list[i] ;
                            Update_Counter( app , 1038 , app.item_chk_cnt ) ;
                            item_chk( app , app.have_item_list[i] , 0 ) ;
                          }
                        }
                        // The list is rebuilt after items are consumed. Staging is reset,
                        // itemIdxSta is clamped to max-4 and then to 0, and itemIdx is clamped to
                        // the last row. Example: with 3 items, itemIdxSta becomes 0 and itemIdx is
                        // at most 2.
                        item_list_make( app , 3 ) ;
                        for( int i = 0 ; i < app.have_item_list_max ; i++ ) {
                            app.shop_price_list[i] = 0 ;
                        }
                        app.shop_all_price = 0 ;
                        if( app.itemIdxSta > app.have_item_list_max - 4 ) {
                            app.itemIdxSta = app.have_item_list_max - 4 ;
                        }
                        if( app.itemIdxSta < 0 ) app.itemIdxSta = 0 ;
                        if( app.itemIdx >= app.have_item_list_max ) 
                            app.itemIdx = app.have_item_list_max - 1 ;
                        drag_button_init( 0 , 1 , 416 , 122
                            , app.have_item_list_max , 4 , 1 , app.itemIdxSta ) ;
                    }
                } else if((app.joyCnt & 0xC0L) != 0 ){
                    snd_req_sub( app , 22 , 1 ) ;
                    app.selAsk  = ( app.selAsk + 1 ) & 1 ;
                }
            } else {
                // State genFlg 2 follows a commit; it waits for a trigger in mask 0x4400 before
                // returning to normal control.
                if( ( app.joyTrg & 0x4400L ) != 0 ) {
                    snd_req_sub( app , 23 , 1 ) ;
                    app.genFlg  = 0 ;
                }
            }
        } else {
            if( app.selSys == 0 ) {
                int sel_ctrl_flg = 0 ;
                // With the list focused, button key sel_idx is ignored when it equals genCnt+2
                // (button 3 in use mode, button 4 in lock mode). Button 1 is accepted only if
                // something is staged.
                if( app.genCnt != 0 ) {
                    if( sel_idx >= 1 && sel_idx <= 4 ) {
                        if( app.genCnt != sel_idx-2 ) {
                            if( sel_idx != 1 || app.shop_all_price > 0 ) sel_ctrl_flg = 1 ;
                        } else sel_idx = 0 ;
                    }
                }
                if( app.genCnt == 0 || sel_ctrl_flg == 1 ) {
                  if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ||
                      ( app.joyCnt & DEF_KEY_MOVE) != 0 ||
                        sel_idx != 0 ) {
                    // The four buttons form a 2×2 grid in selGrp. Bits of 0xC0 flip bit 0 (1
                    // becomes 0, 2 becomes 3) and bits of 0x09 flip bit 1 (1 becomes 3).
                    if((app.joyCnt & 0xC0L) != 0) {
                        snd_req_sub( app , 22 , 1 ) ;
                        app.selGrp  = ( app.selGrp & 2 ) 
                                     + ( ( app.selGrp + 1 ) & 1 ) ;
                    } else if((app.joyCnt & 0x09L) != 0) {
                        snd_req_sub( app , 22 , 1 ) ;
                        app.selGrp  = ( app.selGrp & 1 ) 
                                     + ( ( app.selGrp + 2 ) & 2 ) ;
                    } else if( sel_idx == 1 || 
                             ( sel_idx == 0 && app.selGrp == 0 ) ) {
                        if( app.shop_all_price > 0 ) {
                            snd_req_sub( app , 23 , 1 ) ;
                            app.genFlg  = 1 ;
                            app.selAsk  = 1 ;
                        }
                    } else if( sel_idx == 2 || 
                             ( sel_idx == 0 && app.selGrp == 1 ) ) {
                        if( app.have_item_list_max > 0 ) {
                            snd_req_sub( app , 23 , 1 ) ;
                            if( app.selUse == 0 ) {
                                nurture_auto_use( app , 6 ) ;
                                if( app.shop_all_price > 0 ) app.selUse = 1 ;
                            } else {
                                for( int i = 0 ; i < 6 ; i++ ) {
                                    app.nurture_add[i] = 0 ;
                                }
                                for( int i = 0 ; i < app.have_item_list_max ; i++ ) {
                                    app.shop_price_list[i] = 0 ;
                                }
                                app.shop_all_price = 0 ;
                                app.selUse  = 0 ;
                            }
                        }
                    } else if( sel_idx == 3 || 
                             ( sel_idx == 0 && app.selGrp == 2 ) ) {
                        if( app.have_item_list_max > 0 ) {
                            snd_req_sub( app , 23 , 1 ) ;
                            app.genCnt  = 1 ;
                        }
                    } else if( sel_idx == 4 || 
                             ( sel_idx == 0 && app.selGrp == 3 ) ) {
                        if( app.have_item_list_max > 0 ) {
                            snd_req_sub( app , 23 , 1 ) ;
                            app.genCnt      = 2 ;
                            app.lock_ani_wep_idx   = -1 ;
                            app.lock_ani_time      = 0 ;
                        }
                    }
                  } else {
                  if( sel_ctrl_flg == 0 ) {
                    // Cursor position is saved so any change made by analog scroll or
                    // item_list_ctrl can be detected. Any change, or a select, moves focus to the
                    // list in use mode, or in lock mode when selGrp is 3.
                    idx     = app.itemIdx ;
                    idx_sta = app.itemIdxSta ;
                    if( (app.joy & _KEY_DIR_ANA_ALL3) != 0 &&
                        drag_button_stat_chk( 0 ) == 0 ) {
                        // Analog scrolling keeps the cursor's offset within the visible window,
                        // then syncs the drag scroller.
                        up      = (app.itemIdx-app.itemIdxSta) ;
                        analog_item_start_idx_move( app , 2 , 162 , 322 , 122 
                                      , 0 , app.have_item_list_max , 4 , 1 , ref app.itemIdxSta ) ;
                        app.itemIdx     = app.itemIdxSta + up ;
                        drag_button_idx_chk( 0 , app.itemIdxSta ) ;
                    } else {
                    app.itemIdx = item_list_ctrl( app , 
                                app.itemIdx , app.itemIdxSta 
                                , 0 , 4 , 0 ) ;
                    }
                    if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ||
                        idx != app.itemIdx ||
                        idx_sta != app.itemIdxSta ) {
                        app.genCnt = 1 ;
                        if( app.selGrp == 3 ) app.genCnt = 2 ;
                        else app.selGrp = 2 ;
                    }
                  }
                  }
                } else {
                if(app.have_item_list_max > 0 ) {
                  if( (app.joy & _KEY_DIR_ANA_ALL3) != 0 &&
                      drag_button_stat_chk( 0 ) == 0 ) {
                        up      = app.itemIdx - app.itemIdxSta ;
                        analog_item_start_idx_move( app , 2 , 162 , 322 , 122 
                                      , 0 , app.have_item_list_max , 4 , 1 , ref app.itemIdxSta ) ;
                        app.itemIdx     = app.itemIdxSta + up ;
                        drag_button_idx_chk( 0 , app.itemIdxSta ) ;
                  } else {
                    int cnl_sel = 0 ;
                    if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 ) cnl_sel = 1 ;
                    idx     = app.itemIdx ;
                    idx_sta = app.itemIdxSta ;
                    app.itemIdx = item_list_ctrl( app , 
                                app.itemIdx , app.itemIdxSta 
                                , 0 , 4 , 0 ) ;
                    if( app.genCnt == 2 && (app.joyTrg & _KEY_DIR_SELECT) != 0 ) {
                        snd_req_sub( app , 23 , 1 ) ;
                        // The lock flag is stored at scr_hensu[3622 + item - 230] and toggled
                        // between 0 and 1. Example: item 231 uses index 3623.
                        app.scr_hensu[3622+app.have_item_list[app.itemIdx]-230] =
                            (short)( ( app.scr_hensu[3622+app.have_item_list[app.itemIdx]-230] + 1 ) & 1 ) ;
                        app.lock_ani_wep_idx   = (short)app.itemIdx ;
                        app.lock_ani_time      = 4 ;
                        // ロックしたら自動でしようを解除する
                        if( app.scr_hensu[3622+app.have_item_list[app.itemIdx]-230] == 1 ) {
                            while( app.shop_price_list[app.itemIdx] > 0 ) {
                            app.shop_price_list[app.itemIdx]-- ;
                            app.shop_all_price-- ;
                            nurture_work_add( app , app.have_item_list[app.itemIdx] , -1 ) ;
                            }
                        }
                    } else if( app.genCnt == 1 && cnl_sel != 0 &&
                                (app.joyTrg & _KEY_DIR_SELECT) != 0 ) {
                        menu_nurture_ret( app ) ;
                    } else {
                    // Bit 0x80 of joyCnt, or an even list key, removes one staged use. At zero, it
                    // instead stages as many as the held count allows, stopping early when
                    // chk_nurture_add returns nonzero, so the count wraps from 0 to the maximum.
                    if( app.genCnt == 1 && ( ( app.joyCnt & 0x80L ) != 0 ||
                        ( sel_idx != 0 && ( sel_idx-5)%2 == 0  &&
                        ( app.joyTrg & 0x3C000000L ) == 0 ) ) ) {
                        if( app.shop_price_list[app.itemIdx] > 0 ) {
                            snd_req_sub( app , 22 , 1 ) ;
                            app.shop_price_list[app.itemIdx]-- ;
                            app.shop_all_price-- ;
                            nurture_work_add( app , app.have_item_list[app.itemIdx] , -1 ) ;
                        } else {
                            snd_req_sub( app , 22 , 1 ) ;
                            for( int i = 0 ; i < get_have_item_num( app , app.have_item_list[app.itemIdx] , 1 ) ; i++ ) {
                                if( chk_nurture_add( app 
                                      , app.have_item_list[app.itemIdx] , 1 ) == 0 ) {
                                    app.shop_price_list[app.itemIdx]++ ;
                                    app.shop_all_price++ ;
                                    nurture_work_add( app , app.have_item_list[app.itemIdx] , 1 ) ;
                                } else   break ;
                            }
                        }
                    } else if( app.genCnt == 1 && ( ( app.joyCnt & 0x40L ) != 0 ||
                        ( sel_idx != 0 && ( sel_idx-5)%2 == 1 &&
                        ( app.joyTrg & 0x3C000000L ) == 0 ) ) ) {

                        if( app.shop_price_list[app.itemIdx] 
                            < get_have_item_num( app , app.have_item_list[app.itemIdx] , 1 ) &&
                            chk_nurture_add( app , app.have_item_list[app.itemIdx] , 1 ) == 0 ) {
                            snd_req_sub( app , 22 , 1 ) ;
                            app.shop_price_list[app.itemIdx]++ ;
                            app.shop_all_price++ ;
                            nurture_work_add( app , app.have_item_list[app.itemIdx] , 1 ) ;
                        } else  {
                            snd_req_sub( app , 22 , 1 ) ;
                            int num = app.shop_price_list[app.itemIdx] ;
                            for( int i = 0 ; i < num ; i++ ) {
                                app.shop_price_list[app.itemIdx]-- ;
                                app.shop_all_price-- ;
                                nurture_work_add( app , app.have_item_list[app.itemIdx] , -1 ) ;
                            }
                        }
                    } else {
                        // Any other input moves the list cursor, and the drag scroller is
                        // re-synced to itemIdxSta.
                        item_csr_ctrl( app , 4 , app.have_item_list_max , 1 ) ;
                        drag_button_idx_chk( 0 , app.itemIdxSta ) ;
                    }
                    // Once nothing is staged, selUse returns to 0, so button 1 performs an auto
                    // fill again.
                    if( app.selUse == 1 && app.shop_all_price == 0 ) {
                        app.selUse = 0 ;
                    }
                    }
                  }
                }
                }
            }
        }
    }
}
