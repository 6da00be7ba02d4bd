/*
 * Runs the cup-tournament entry screen and a scrolling message history. tougijyou_ctrl handles one
 * frame of input and tougijyou_draw draws the screen from the same state: app.selGrp (0 cup list,
 * 1 difficulty list, 2 yes/no prompt, 3 not-enough-gold message) together with the cursors selEqu,
 * selMnu and selAsk. msg_rireki_set copies finished message lines into a fixed history buffer,
 * which msg_rireki_init empties. rireki_init sets the scroll start and a fade counter, and
 * rireki_draw then draws the history and handles drag, flick, scroll-bar and key scrolling in the
 * same call each frame. kakin_sel_ctrl_init only seeds a four-item selection.
 */
using System;
using UnityEngine;
public partial class gameSystem{
    
    /// <summary>
    /// Advances the entry menu by one frame, branching on app.selGrp: 0 picks a cup into selEqu, 1
    /// picks a difficulty into selMnu, 3 waits to close the gold message, and any other value (2,
    /// set only from group 1) runs the yes/no prompt in selAsk. Each branch first lets a direct
    /// pick (get_sc_key_idx on a masked trigger) move the cursor, then tests cancel, then confirm,
    /// and otherwise leaves movement to sel_ctrl. el_key_up marks a direct pick that should also
    /// confirm in the same frame.
    /// </summary>
    private void tougijyou_ctrl(gameSystem.GameLib app){
        int i;
        int el_key_up = 0;
        
        app.cptDrw |= 262144;
        
        if(app.selGrp == 0){
            //2010.10/7 ExtLib Up 選択ドラッグ
            if ((app.joyCnt & 1225L) == 0L
                                               && (app.joyTrg & 507904L) != 0L
                                               ){
                // get_sc_key_idx turns the masked trigger bits into an item index; this pick is
                // only taken when none of the joyCnt bits in 1225 are set.
                i = get_sc_key_idx(app.joyTrg & 507904L);
                if(app.selEqu != i){
                    app.selEqu = i;
                    sel_ctrl_init(app,0,app.selEqu,app.selMax);
                    // With key input a changed pick only moves the cursor and plays a sound; with
                    // touch input the new pick also confirms at once through el_key_up.
                    if(touch_mode == 0){			//キー入力
                        snd_req_sub(app,KEY_DIR_8,1);
                    } else {						//タッチ入力
                        el_key_up = 1;
                    }
                } else {
                    el_key_up = 1;					//現在の選択アイテムを押しても、決定。
                }
            }
            // Cancel from the cup list leaves the screen; 99 lies outside the cup indexes 0 to 3
            // that entry stores in the same scr_hensu slot, and the 276/277 values match the ones
            // written on entry.
            if((app.joyTrg & _KEY_DIR_SOFT1) != 0){
                snd_req_sub(app,KEY_DIR_9,1);
                app.scr_hensu[KEY_DIR_4] = 99;     //脱出フラグ
                app.scr_hensu[276] = 1;		//方解除
                app.scr_hensu[277] = 0;
                app.not_flip_cnt = 1;
            } else if(((app.joyTrg & _KEY_DIR_SELECT) != 0) || (el_key_up != 0)){
                //決定ボタンを押したときか、別ボタン長押し時に、新アイテム決定したときに通過
                if((app.selEqu == 0) || (app.scr_flg[122 + ((app.selEqu - 1) * 3)] != 0)){
                    // Reached only for an open cup: cup 0 always, cup n only when scr_flg[122 +
                    // (n-1)*3] is set, e.g. cup 2 needs scr_flg[125]. tougijyou_draw greys cups
                    // with the same test. Moving to group 1 puts the difficulty cursor on 0 of 3
                    // items.
                    snd_req_sub(app,KEY_DIR_9,1);
                    app.selGrp++;
                    app.selMnu = 0;
                    sel_ctrl_init(app,1,app.selMnu,3);
                }
            } else {
                i = app.selEqu;
                // With no cancel or confirm this frame, sel_ctrl handles ordinary cursor movement
                // and returns the index to keep.
                app.selEqu = sel_ctrl(app);
            }
        } else if (app.selGrp == 1) {
            //2010.10/7 ExtLib Up 選択ドラッグ
            if ((app.joyCnt & 1225L) == 0L
                                               && (app.joyTrg & 114688L) != 0L
                                               ){
                // Unlike groups 0 and 2, a changed pick here plays the key sound whatever
                // touch_mode is and does not confirm; only pressing the item already selected
                // confirms.
                i = get_sc_key_idx(app.joyTrg & 114688L);
                if(app.selMnu != i){
                    app.selMnu = i;
                    sel_ctrl_init(app,1,app.selMnu,app.selMax);						//タッチ入力
                    snd_req_sub(app,KEY_DIR_8,1);	//キー入力
                } else {
                    el_key_up = 1;					//現在の選択アイテムを押しても、決定。
                }
            }
            if((app.joyTrg & _KEY_DIR_SOFT1) != 0){
                snd_req_sub(app,KEY_DIR_9,1);
                // Returns to the cup list, reinitialised with 4 entries when scr_flg[128] is set
                // and 3 otherwise, the same count tougijyou_draw uses for cup_max.
                app.selGrp--;
                if(app.scr_flg[128] == 0){
                    sel_ctrl_init(app,0,app.selEqu,3);
                }else{
                    sel_ctrl_init(app,0,app.selEqu,4);
                }
            } else if(((app.joyTrg & _KEY_DIR_SELECT) != 0) || (el_key_up != 0)){
                //決定ボタンを押したときか、別ボタン長押し時に、新アイテム決定したときに通過
                if((app.selMnu == 0) || (app.scr_flg[KEY_ALL_WORK_IDX + (app.selEqu * 3) + app.selMnu - 1] != 0)){
                    // Confirm works only on difficulty 0 or on one whose flag at KEY_ALL_WORK_IDX
                    // + selEqu*3 + selMnu - 1 is set; the prompt then opens with selAsk 0 over 2
                    // buttons.
                    snd_req_sub(app,KEY_DIR_9,1);
                    app.selGrp++;
                    app.selAsk = 0;
                    sel_ctrl_init(app,1,app.selAsk,2);
                }
            } else {
                i = app.selMnu;
                app.selMnu = sel_ctrl(app);
            }
        } else if (app.selGrp == 3) {
            if((app.joyTrg & 17408L) != 0){
                // Any trigger bit in 17408 closes the gold message and goes straight back to group
                // 1, skipping the prompt, with the cursor kept on selMnu.
                snd_req_sub(app,KEY_DIR_9,1);
                app.sftKeyChg = 3;  //前ウィンドウ消すときのキー
                app.selGrp = 1;
                sel_ctrl_init(app,1,app.selMnu,3);
            }
        } else {
            //2010.10/7 ExtLib Up 選択ドラッグ
            if ((app.joyCnt & 1225L) == 0L
                              && (app.joyTrg & 49152L) != 0L
            ){
                // Same direct-pick rule as the cup list: touch confirms on a new pick, keys only
                // move the cursor.
                i = get_sc_key_idx(app.joyTrg & 49152L);
                if(app.selAsk != i){
                    app.selAsk = i;
                    sel_ctrl_init(app,1,app.selAsk,2);
                    if(touch_mode == 0){			//キー入力
                        snd_req_sub(app,KEY_DIR_8,1);
                    } else {						//タッチ入力
                        el_key_up = 1;
                    }
                } else {
                    el_key_up = 1;					//現在の選択アイテムを押しても、決定。
                }
            }
            // Cancel, confirm or a direct pick all resolve the prompt in this frame.
            if(((app.joyTrg & _KEY_DIR_SOFT1) != 0 || (app.joyTrg & _KEY_DIR_SELECT) != 0 || (el_key_up != 0)) ){
                if((app.joyTrg & _KEY_DIR_SOFT1) != 0){
                    snd_req_sub(app,KEY_DIR_9,1);
                } else {
                    snd_req_sub(app,KEY_DIR_9,1);
                }
                // Cancel or button 0 returns to the difficulty list; any other button tries to
                // enter.
                if(((app.joyTrg & _KEY_DIR_SOFT1) != 0)||(app.selAsk == 0)){	//in Nop
                    app.selGrp--;							//上のグループへ戻る
                    sel_ctrl_init(app,1,app.selMnu,3);
                } else if(sint_get(app,app.scr_hensu,308) >= tougijyou_info_tbl[app.selEqu*3 + app.selMnu,1]){		//in Yes
                    // Stores the chosen cup and difficulty, sets the match-start flag and charges
                    // the fee by passing its negative to hen_gold_add.
                    app.scr_hensu[KEY_DIR_4]= (short)app.selEqu;
                    app.scr_hensu[KEY_DIR_5]= (short)app.selMnu;
                    app.scr_hensu[276]=1;		//方解除
                    app.scr_hensu[277]=0;
                    app.scr_flg[142]=1;		//フラグ = 試合開始
                    app.scr_hensu[KEY_DIR_14] = 0;
                    hen_gold_add(app,(tougijyou_info_tbl[app.selEqu*3 + app.selMnu,1])*-1);	//参加料をもらう
                    app.not_flip_cnt=1;
                } else {
                    // Too little gold: group 3 shows the message, and the prompt is not shown
                    // again after it.
                    app.sftKeyChg = 0;
                    app.selGrp = 3;
                }
            } else {
                app.selAsk = sel_ctrl(app);
            }
        }
    }
    
    /// <summary>
    /// Draws the entry screen from the state tougijyou_ctrl updates. Group 0 shows the cup list
    /// above a prompt window. Every other group shows the chosen cup's rounds, prize, rules and
    /// three difficulty panels, with the yes/no prompt (group 2) or the gold message (group 3)
    /// drawn over them. Each text comes from the Japanese or the English table depending on japan.
    /// </summary>
    private void tougijyou_draw(gameSystem.GameLib app){
        int i,k,q;
        int cup_max;
        int yy=10;
        int h,w,x;
        
        string[] tougijyou_round_tbl= {"１回戦","２回戦","３回戦","最終戦"};
        string[] e_tougijyou_round_tbl= {"Battle 1","Battle 2","Battle 3","Final"};
        int[] txt_col_tbl = {0x86FFA5,0x40FF71,0x07ED42,0xFF43F0};
        string[] cup_name_tbl = {"ブロンズカップ","シルバーカップ","ゴールドカップ","メイドカップ"};
        string[] e_cup_name_tbl = {"Bronze Cup","Silver Cup","Gold Cup","Maid Cup"};
        
        int[] cup_ptn_tbl = {85,84,83,86};
        
        __setColor(app,0xFFFFFF);
        setShadowColor(app,0);
        
        if(app.selGrp == 0){
            // Here the gradient ends at y 480 + screen_ofy, which is where the message window
            // below it begins.
            fillRectGradationRGB( 0 - screen_ofx, 0 - screen_ofy, screen_width, 480 + screen_ofy+ screen_ofy,0x00007f,0x000000,0x00004b,0x00004b,0);
            msg_window_draw(app,0 - screen_ofx, 480 + screen_ofy,0);
            setFont(0,KEY_DIR_18);
            if (japan) {
            	drawString_sub(app, "ランクを選んで下さいね～。", KEY_DIR_11, 480+ screen_ofy +KEY_DIR_10,0);
            } else {
            	drawString_sub(app, "Please choose your rank.", KEY_DIR_11, 480+ screen_ofy +KEY_DIR_10, 0);
            }
            setFont(0,KEY_DIR_10);
        } else {
            fillRectGradationRGB( 0 - screen_ofx, 0 - screen_ofy, screen_width, screen_height,0x00007f,0x000000,0x00004b,0x00004b,0);
        }
        
        if (japan) {
        	__setColor(app,16759296);
        	drawString_sub(app,"所持金",639,9,8);
        	__setColor(app,0xffffff);
        	// The gold shown is the same sint_get(scr_hensu, 308) value the handler compares with
        	// the fee.
        	draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,308),1,842,9,1,8,KEY_DIR_2);
        	__setColor(app,16759296);
        	drawString_sub(app,"ＧＯＬＤ",863,9,8);
        } else {
        	__setColor(app,16759296);
        	drawString_sub(app,"Money",639,9,8);
        	__setColor(app,0xffffff);
        	draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,308),1,842,9,1,8,KEY_DIR_2);
        	__setColor(app,16759296);
        	drawString_sub(app,"Gold",863,9,8);
        }
        
        if(app.selGrp == 0){
            // cup_max is 4 only when scr_flg[128] is set, matching the item count tougijyou_ctrl
            // gives sel_ctrl_init.
            cup_max = 4;
            if(app.scr_flg[128] == 0){
                cup_max = 3;
            }
            for(i=0;i<cup_max;i++){
                // Rows are 90 pixels apart from y 115, so the fourth cup (i = 3) sits at 385.
                h = 115 + i*90;
                x = 8;
                w = 0;
                __setColor(app,0xFFFFFF);
                q = 100;
                // The highlight (yellow, bit 16384 in x, w 4) appears only while
                // sys_save[KEY_DIR_17] is non-zero.
                if(i == app.selEqu && app.sys_save[KEY_DIR_17] != 0){
                    x |= 16384;
                    __setColor(app,0xFFFF00);
                    w = 4;
                }
                k = 14+i;
                // A cup is greyed, with q changed from 100 to KEY_DIR_ANA_ALL and k cleared, under
                // the same flag test the handler uses to refuse it; cup 0 is never greyed.
                if(i != 0 && app.scr_flg[122+(i-1)*3] == 0){
                    q = KEY_DIR_ANA_ALL;
                    __setColor(app,0x949494);
                    k = 0;
                }
                draw_win_cur_area(app,138,h,684,80,x,w,q,k);
                if (japan) {
                	drawString_sub(app,cup_name_tbl[i],480,h+KEY_DIR_14,9);
                } else {
                	drawString_sub(app,e_cup_name_tbl[i],480,h+KEY_DIR_14,9);
                }
                // The same q goes to both cup icons, so a locked cup's icons change together with
                // its panel.
                draw_ptn_sub2(app,cup_ptn_tbl[i],284,h+5,100,100,0,q,100,0,0,0,0,0,0);
                draw_ptn_sub2(app,cup_ptn_tbl[i],608,h+5,100,100,0,q,100,0,0,0,0,0,0);
            }
        } else {
            window_draw(app,0,KEY_DIR_26,960,328,4,1,100);
            draw_ptn(app,cup_ptn_tbl[app.selEqu],64,48);
            draw_ptn(app,cup_ptn_tbl[app.selEqu],828,48);
            setFont(0,KEY_DIR_22);
            __setColor(app,16776960);
            if (japan) {
            	drawString_sub(app,String.Format("－ {0} ＣＵＰ －",tougijyou_cup_tbl[app.selEqu]),480,64,9);
            } else {
            	drawString_sub(app,String.Format("－ {0} Cup －",e_tougijyou_cup_tbl[app.selEqu]),480,64,9);
            }
            setFont(0,KEY_DIR_10);
            
            //対戦相手名表示
            for(i=0;i<4;i++){
                __setColor(app,txt_col_tbl[i]);
                
                if (japan) {
                	drawString_sub(app,tougijyou_round_tbl[i],192,119 + i*KEY_DIR_20,8);
                } else {
                	drawString_sub(app,e_tougijyou_round_tbl[i],192,119 + i*KEY_DIR_20,8);
                }
                
                __setColor(app,16777215);
                
                if (japan) {
                	// Opponent names are stored four per difficulty and twelve per cup; cup 1,
                	// difficulty 2, final round (i = 3) reads entry 12 + 8 + 3 = 23.
                	drawString_sub(app,tougijyou_emy_grp_name[app.selEqu*4*3 + app.selMnu*4 + i],288,119 + i*KEY_DIR_20,8);
                } else {
                	drawString_sub(app,e_tougijyou_emy_grp_name[app.selEqu*4*3 + app.selMnu*4 + i],288,119 + i*KEY_DIR_20,8);
                }
                
                if (japan) {
                	drawString_sub(app,"チーム戦",672,119 + i*KEY_DIR_20,8);
                } else {
                	drawString_sub(app,"Team battle",672,119 + i*KEY_DIR_20,8);
                }
                
            }
            
            //賞品名表示
            __setColor(app,16747520);
            
            if (japan) {
            	drawString_sub(app,"景　品",192,272,8);
            } else {
            	drawString_sub(app,"Prize:",192,272,8);
            }
            
            //情報表示
            __setColor(app,16777215);
            
            // The prize text places a coin count between the two parts of tougijyou_syouhin_list;
            // a count of -1 shows only the first part.
            if(tougijyou_syouhin_coin_num[app.selEqu*3+app.selMnu] != -1){
                
                if (japan) {
                	// Holding item 346 multiplies the coin prize by the number held plus one, so
                	// 100 coins with 2 held shows 300.
                	if (get_have_item_num(app, 346, 1) > 0) {
                        drawString_sub(app,tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0]
                                       + get_str_large_num(app,tougijyou_syouhin_coin_num[app.selEqu*3+app.selMnu]*(get_have_item_num(app, 346, 1)+1),1)
                                       + tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,1],312,272,8);
                	} else {
                    	drawString_sub(app,tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0]
                                   + get_str_large_num(app,tougijyou_syouhin_coin_num[app.selEqu*3+app.selMnu],1)
                                   + tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,1],312,272,8);
                	}
                } else {
                	if (get_have_item_num(app, 346, 1) > 0) {
                		drawString_sub(app,e_tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0]
                                       + get_str_large_num(app,tougijyou_syouhin_coin_num[app.selEqu*3+app.selMnu]*(get_have_item_num(app, 346, 1)+1),1)
                                       + e_tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,1],312,272,8);
                	} else {
                    	drawString_sub(app,e_tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0]
                                   + get_str_large_num(app,tougijyou_syouhin_coin_num[app.selEqu*3+app.selMnu],1)
                                   + e_tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,1],312,272,8);
                	}
                }
            } else {
                if (japan) {
                	drawString_sub(app,tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0],312,272,8);
                } else {
                	drawString_sub(app,e_tougijyou_syouhin_list[app.selEqu*3 + app.selMnu,0],312,272,8);
                }

            }
            
            
            
            // The prize icon is drawn only when its table entry is not -1.
            if(tougijyou_syouhin_icon_tbl[app.selEqu*3+app.selMnu] != -1){
                draw_ptn_sub(app,tougijyou_syouhin_icon_tbl[app.selEqu*3+app.selMnu]
                    ,0 + 272
                    ,0 + 267
                    ,KEY_DIR_ANA_ALL
                    ,KEY_DIR_ANA_ALL
                    ,0);
            }
            
            //特殊ルール表示
            __setColor(app,16747520);
            if (japan) {
            	drawString_sub(app,"特殊ルール：",192,306,8);
            	__setColor(app,16777215);
            	drawString_sub(app,tougijyou_jyouken_list[app.selEqu*3 + app.selMnu],336,306,8);
            } else {
            	drawString_sub(app,"Rules:",192,306,8);
            	__setColor(app,16777215);
            	drawString_sub(app,e_tougijyou_jyouken_list[app.selEqu*3 + app.selMnu],336,306,8);
            }
            
            __setColor(app,0xFFFFFF);
            
            if (japan) {
            	drawString_sub(app,"チャレンジする難易度を選択してください",480,380,9);
            } else {
            	drawString_sub(app,"Please choose the difficulty you want to try:",480,380,9);
            }
            
            //テーブル情報アイテム
            for(i=0;i<3;i++){
                __setColor(app,0xFFFFFF);
                w=0;
                x=8;
                q=100;
                k=14+i;
                
                // Difficulty highlight shows only in group 1 and, unlike the cup list and prompt
                // buttons, does not test sys_save[KEY_DIR_17].
                if(i == app.selMnu && app.selGrp == 1) {
                    w=4;
                    x |= 16384;
                    __setColor(app,0xFFFF00);
                }

                // A difficulty is greyed when scr_flg[120 + selEqu*3 + i - 1] is zero; difficulty
                // 0 never is.
                if(i != 0 && app.scr_flg[120+(app.selEqu*3)+i-1] == 0){
                    q=KEY_DIR_ANA_ALL;
                    __setColor(app,0x949494);
                    k=0;
                }

                // Three panels 316 pixels wide at 321-pixel steps start at x 1, 322 and 643.
                draw_win_cur_area(app,0*0+1+i*321
                                  ,414
                                  ,0*0+320-0-4
                                  ,144
                                  ,x
                                  ,w
                                  ,q
                                  ,k);
                
                setFont(0,KEY_DIR_22);
                if (japan) {
                	drawString_sub(app,tougijyou_level_tbl[i],159 + i*321, 431, 9);
                } else {
                	drawString_sub(app,e_tougijyou_level_tbl[i],159 + i*321, 431, 9);
                }
                
                setFont(0,KEY_DIR_10);
                
                //推奨レベル　参加料表示
                if (japan) {
                	// Each panel shows column 0 of tougijyou_info_tbl as the level and column 1 as
                	// the fee the handler charges.
                	drawString_sub(app,String.Format("ＬＶ{0}～相当",get_str_large_num(app,tougijyou_info_tbl[app.selEqu*3 + i,0],1)),159 + i*321 ,0+10+390+83,9);
                	drawString_sub(app,"参加費",39 + i*321 ,0+10+390+116,8);
                	draw_kazu_str_sub(app,tougijyou_info_tbl[app.selEqu*3 + i,1],1,231 + i*321,0+10+390+116,1,8,-1);
                	drawString_sub(app,"Ｇ",255 + i*321 ,0+10+390+116,8);
                } else {
                	drawString_sub(app,String.Format("Equivalent Lv: {0}～",get_str_large_num(app,tougijyou_info_tbl[app.selEqu*3 + i,0],1)),159 + i*321 ,0+10+390+83,9);
                	drawString_sub(app,"Cost",39 + i*321 ,0+10+390+116,8);
                	draw_kazu_str_sub(app,tougijyou_info_tbl[app.selEqu*3 + i,1],1,231 + i*321,0+10+390+116,1,8,-1);
                	drawString_sub(app,"G",255 + i*321 ,0+10+390+116,8);
                }
            }
            
            
            // The prompt and the gold message are drawn last so they cover the panels, with the
            // full-screen fill beneath their windows.
            if( app.selGrp == 2 ){
                //ウィンドウ
                fillRectRGB( 0, 0, 960, 640, 0x7f000000, 0, 1);
                window_draw(app,0+8,  205  ,960 - 16 ,390-154-6, 8,5, 100);
                
                __setColor(app,0xFFFFFF);
                
                if (japan) {
                	drawString_sub(app, "挑戦しますか？", 480, 205 + 22, 9);
                } else {
                	drawString_sub(app, "Are you sure?", 480, 205 + 22, 9);
                }

                for ( i=0; i < 2 ; i++ ){
                    // Button x comes from row 1 of sel_btn_pos_tbl: column 0 is the start offset
                    // (plus 8), column 1 the width, column 2 the step; labels are centred at x
                    // plus half the width.
                    yy = 0+8+sel_btn_pos_tbl[1,0] + i * sel_btn_pos_tbl[1,2];
                    h=205;
                    __setColor(app,0xFFFFFF);
                    w=0;
                    x=KEY_DIR_2;
                    // Button 0, which tougijyou_ctrl treats like cancel, is the first button
                    // drawn.
                    if( i == app.selAsk && app.sys_save[KEY_DIR_17] != 0){
                        w=4;
                        x |= 16384;
                        __setColor(app,0xFFFF00);
                    }
                    
                    draw_win_cur_area(app
                                      ,yy
                                      ,h+123
                                      ,sel_btn_pos_tbl[1,1]
                                      ,70
                                      ,x
                                      ,w
                                      ,100
                                      ,14+i);
                    
                    if (japan) {
                    	drawString_sub(app,ask_str[i],yy + sel_btn_pos_tbl[1,1]/2 ,h+123+KEY_DIR_10,9);
                    } else {
                    	drawString_sub(app,e_ask_str[i],yy + sel_btn_pos_tbl[1,1]/2 ,h+123+KEY_DIR_10,9);
                    }
                }
            } else if(app.selGrp == 3){
                fillRectRGB( 0, 0, 960, 640, 0x7f000000, 0, 1);
                window_draw(app,0+8,205 ,960 - 16,390-154-6, 1,5,100);
                __setColor(app,0xFFFFFF);
                if (japan) {
                	drawString_sub(app,"ＧＯＬＤが足りません！",480,205+102,9);
                } else {
                	drawString_sub(app,"You don't have enough Gold!",480,205+102,9);
                }

                
                // The icon moves 0 to 4 pixels: y = 355 + (sysTim/4)%5, changing every 4 ticks and
                // repeating every 20; sysTim 13 gives 358.
                draw_ptn(app,225,860,355+app.sysTim/4%5);
                // Registers a key area over the whole screen, with the same offsets and size as
                // the background fill.
                sys_key_req(14,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
            }
        }
    }
    
    
    
    /*メッセージログ*/
    private void msg_rireki_init(gameSystem.GameLib app) {
        // Empties every history slot up to KEY_DIR_ANA_ALL, marks each as not a name line (-1) and
        // resets the write index, so msg_rireki_set fills from slot 0 again.
        for(int msg_loop_cnt=0; msg_loop_cnt < KEY_DIR_ANA_ALL; msg_loop_cnt ++){
            app.scr_keep_msg[msg_loop_cnt] = String.Empty;
            app.scr_keep_name_idx[msg_loop_cnt] = -1;
        }
        
        app.keep_scr_name = String.Empty;
        
        app.scr_keep_msg_idx = 0;
    }
    
    /// <summary>
    /// Copies the up to four current message lines into the history, which drops its oldest entry
    /// once KEY_DIR_ANA_ALL are held. Lines that are empty or a single space are not stored. Equals
    /// is called on each element of save_now_scr_msg, so none may be null.
    /// </summary>
    private void msg_rireki_set(gameSystem.GameLib app) {
        for(int i=0; i < 4; i++) {
            if(!(app.save_now_scr_msg[i].Equals(String.Empty))
               && !(app.save_now_scr_msg[i].Equals(" "))){
                
                // When full, every entry moves down one slot, dropping the oldest, and the index
                // steps back so the new line lands in the last slot.
                if(app.scr_keep_msg_idx ==  KEY_DIR_ANA_ALL ){
                    for(int msg_loop_cnt = 1; msg_loop_cnt < KEY_DIR_ANA_ALL ; msg_loop_cnt ++){
                        app.scr_keep_msg[msg_loop_cnt-1] = app.scr_keep_msg[msg_loop_cnt];
                        app.scr_keep_name_idx[msg_loop_cnt-1] = app.scr_keep_name_idx[msg_loop_cnt];
                    }
                    app.scr_keep_msg_idx  --;
                }
                
                app.scr_keep_msg[app.scr_keep_msg_idx] = app.save_now_scr_msg[i];
                app.scr_keep_name_idx[app.scr_keep_msg_idx] = -1;
                
                if(i == 0 ){
                    app.scr_keep_name_idx[app.scr_keep_msg_idx] = 1 ;
                    app.keep_scr_name = app.save_now_scr_msg[i];
                }
                
                app.save_now_scr_msg[i] = String.Empty;
                
                app.scr_keep_msg_idx ++;
            }
            
            // now_scr_msg and key_zero_cnt_time are cleared for all four lines, stored or not.
            app.now_scr_msg[i]       = String.Empty;
            app.key_zero_cnt_time = 0;
        }
        
    }
    
    private void rireki_init(gameSystem.GameLib app) {
        app.itemIdx = 0;
        // The scroll start is a pixel offset with rows KEY_DIR_18 apart, so this brings the last
        // KEY_DIR_3 entries into view; with fewer entries the result is negative and clamped to 0.
        app.itemIdxSta = (app.scr_keep_msg_idx-KEY_DIR_3)*KEY_DIR_18;
        if(app.itemIdxSta < 0){
            app.itemIdxSta = 0;
        }
        // 箱表示終了からのボタンフラグ解除
        app.sftKeyChg2 = 0;
        // 前ウィンドウ消すときのキー解除
        app.sftKeyChg = 0;
        // genFlg 10 gives ten fade-in frames in rireki_draw; genCnt 0 means no flick is running.
        app.rireki_disp_flg = 1;
        app.genCnt = 0;
        app.genFlg = 10;
        
        if (japan) {
        	app.menu_title = "履歴";
        } else {
        	app.menu_title = "History";
        }
    }
    
    /// <summary>
    /// Draws the history and handles its scrolling in the same call. The scroll position in pixels
    /// is itemIdxSta (committed) plus itemIdx (live drag offset); genCnt holds a flick speed in
    /// units of 1/65535 pixel per frame.
    /// </summary>
    private void rireki_draw(gameSystem.GameLib app) {
        int i,j,k;
        int h,t,d,r,l,p,a,s,u;
        const int end_item_draw_y = 544;
        r =  92;
        t = 382;
        
        app.not_key_zero_cnt_time = 3;
        app.key_zero_cnt_time = 0;
        app.scr_msg_draw_cnt_old = 0;
        
        app.scr_msg_draw_cnt = 0;
        
        shared_data.sys_window_flg &= ~1;		//メッセージウィンドウを出さない
        shared_data.sys_window_flg |= 32;
        
        if(app.genFlg > 0) {
            app.genFlg --;
            // After the decrement the gradient value is (10 - genFlg) * 7, rising from 7 on the
            // first frame to 70 on the tenth, the same 70 the steady view uses.
            fillRectGradationRGB( 0 - screen_ofx, 0 - screen_ofy,screen_width,screen_height,	0x000000,0x000000,(10-app.genFlg)*7,(10-app.genFlg)*7,0);
            if(app.genFlg == 0) {
                // Touch setup runs once, on the frame the fade finishes.
                double_touch_init(false);	//タッチワールド初期設定
            }
        } else {
            fillRectGradationRGB( 0 - screen_ofx, 0 - screen_ofy, screen_width, screen_height,0x000000,0x000000,70,70,0);
            
            // i is the first visible entry and j the pixel remainder; an offset of 3*KEY_DIR_18 +
            // 5 gives i = 3 and j = 5, and k gains one row so the partly scrolled bottom row is
            // drawn.
            i = ( app.itemIdxSta + app.itemIdx ) / KEY_DIR_18;
            j = ( ( app.itemIdxSta + app.itemIdx ) % KEY_DIR_18 ) ;
            k = KEY_DIR_3;
            
            if(j!=0){
                k++;
            }
            
            // The push and pop bracket the text so rows shifted up by j are cut at the list area
            // and the previous clip is restored.
            setClipPush();
            setClip(KEY_ALL_WORK_IDX, KEY_DIR_14, 800, 552);
            for(h = 0; h < k ; h ++){
                if(h >= app.scr_keep_msg_idx ){
                    break;
                }
                
                __setColor(app,0xffffff);
                if(app.scr_keep_name_idx[h+i] != -1){
                    __setColor(app,0xffff00);
                }
                _drawString(app.scr_keep_msg[h+i], 4+120, 0+KEY_DIR_14+KEY_DIR_18*h - j);
            }
            setClipPop();
            
            // The bar appears only with at least KEY_DIR_3 entries; content height is entries *
            // KEY_DIR_18 against the 544-pixel view.
            if(app.scr_keep_msg_idx >= KEY_DIR_3){
                draw_item_bar_analog(app, 871+21, r, t,
                                     app.scr_keep_msg_idx*KEY_DIR_18,
                                     end_item_draw_y,
                                     app.itemIdxSta+app.itemIdx);
                
                drag_area_set(0, 0-screen_ofx, 0-screen_ofy, 860+screen_ofx+ 0, screen_height	,0
                              , 0, 0, 0, 0, 0, 0, 0);
            }
            
            app.sftKeyChg = 3;
            
            // Cancel closes the view; if Scr_lock_chk returns true, sftKeyChg is cleared and
            // sftKeyChg2 becomes KEY_DIR_27.
            if( (app.joyTrg & _KEY_DIR_SOFT1) != 0){
                snd_req_sub(app,KEY_DIR_9,1);
                app.rireki_disp_flg = 0;

                // マスターキーチェック
                if(Scr_lock_chk(app)){
                    app.sftKeyChg = 0;
                    app.sftKeyChg2 = KEY_DIR_27;
                }
            }else {
                // drag_ctrl returns a code d and the drag offset p; code 0 commits the offset, 1
                // keeps it live and clamped, 6 to 9 and 14 to 17 start a flick.
                d = drag_ctrl(0,out l, out p, out a, out s, out u, true, 7, 6);
                
                if(p != 0 || app.genCnt != 0){
                    // A running flick stops when drag_start_y[0] is not -1; otherwise it scrolls
                    // by its speed and keeps 85% of it. From code 6 the steps are 20, 17, 14, 12,
                    // 10 ... pixels until the whole part is 5 or less, when it is set to 0.
                    if(app.genCnt != 0){
                        if(drag_start_y[0] != -1) { //仮想カーソル停止中
                            app.genCnt = 0;
                        } else {
                            app.itemIdxSta += (app.genCnt*-1)/65535;
                            app.genCnt = app.genCnt*85/100;
                            if((app.genCnt/65535) <= 5 && (app.genCnt/65535) >= -5) {
                                app.genCnt = 0;
                            }
                        }
                        // Either end stops the flick: before the start it resets to 0, past the
                        // end it pins to entries*KEY_DIR_18 - 544, and
                        // drag_ctrl_start_pos_set(0,0,0) resets the drag origin.
                        if(app.itemIdxSta + app.itemIdx < 0) {
                            app.itemIdxSta = 0;
                            app.itemIdx = 0;
                            app.genCnt = 0;
                            drag_ctrl_start_pos_set(0,0,0);
                        } else if (app.itemIdxSta + app.itemIdx + 544 > app.scr_keep_msg_idx*KEY_DIR_18) {
                            app.itemIdxSta = app.scr_keep_msg_idx*KEY_DIR_18 - 544;
                            app.itemIdx = 0;
                            app.genCnt = 0;
                            drag_ctrl_start_pos_set(0,0,0);
                        }
                    } else {
                        // p is negated before it becomes the live offset in itemIdx.
                        p *= -1;
                        app.itemIdx = (short)p;
                        // Code 0 folds the live offset into itemIdxSta and clamps the result to
                        // both ends.
                        if(d == 0) {
                            app.itemIdxSta += app.itemIdx;
                            app.itemIdx = 0;
                            if(app.itemIdxSta < 0) {
                                app.itemIdxSta = 0;
                            } else if (app.itemIdxSta + 544 > app.scr_keep_msg_idx*KEY_DIR_18) {
                                app.itemIdxSta = app.scr_keep_msg_idx*KEY_DIR_18 - 544;
                            }
                        } else if (d == 1) {
                            if(app.itemIdxSta + app.itemIdx < 0) {
                                app.itemIdxSta = 0;
                                app.itemIdx = 0;
                                drag_ctrl_start_pos_set(0,0,0);
                            } else if (app.itemIdxSta + app.itemIdx + 544 > app.scr_keep_msg_idx*KEY_DIR_18) {
                                app.itemIdxSta = app.scr_keep_msg_idx*KEY_DIR_18 - 544;
                                app.itemIdx = 0;
                                drag_ctrl_start_pos_set(0,0,0);
                            }
                        } else if(d >= 6 && d <= 9) {
                            // Codes 6 to 9 start a flick of 20, 30, 40 or 50 pixels per frame
                            // toward later entries (itemIdxSta grows); codes 14 to 17 do the same
                            // toward earlier ones.
                            app.genCnt = -(20+(d-6)*10)*65535;
                            app.itemIdxSta += app.itemIdx;
                            app.itemIdx = 0;
                        } else if(d >= 14 && d <= 17) {
                            app.genCnt = (20+(d-14)*10)*65535;
                            app.itemIdxSta += app.itemIdx;
                            app.itemIdx = 0;
                        }
                    }
                }
                else if( ((app.joy & _KEY_DIR_ANA_ALL3) != 0)){
                    // On the scroll bar the cursor position l (0 to t - 65 = 317) becomes a
                    // fraction in 65535ths and then an offset up to (entries - KEY_DIR_3) *
                    // KEY_DIR_18; l = 317 gives that maximum, l = 0 gives 0.
                    l = get_analog_item_bar_cur_pos(app, r+KEY_DIR_18, t-65, 0, 2 );
                    a = ( l*65535/(t-65));
                    app.itemIdxSta = (app.scr_keep_msg_idx - KEY_DIR_3)*KEY_DIR_18*a/65535;
                    if(app.itemIdxSta < 0){
                        app.itemIdxSta = 0;
                    }
                }else if (app.scr_keep_msg_idx > KEY_DIR_3) {
                    // joyCnt bit 1 scrolls one row toward the start and, when already at the top,
                    // jumps to the last page.
                    if( ( app.joyCnt & 1L ) != 0 ){
                        if (app.itemIdxSta > 0) {
                            app.itemIdxSta -= KEY_DIR_18;
                            if( app.itemIdxSta < 0 ){
                                app.itemIdxSta = 0;
                            }
                        } else {
                            app.itemIdxSta = (app.scr_keep_msg_idx - KEY_DIR_3)*KEY_DIR_18;
                            if (app.itemIdxSta < 0) {
                                app.itemIdxSta = 0;
                            }
                        }
                        app.itemIdx = 0;
                    } else if( ( app.joyCnt & 8L ) != 0 ){
                        // Bit 8 scrolls one row toward the end, wrapping to the top only when the
                        // view sits exactly at entries * KEY_DIR_18 - 544.
                        if (app.itemIdxSta + 544 == app.scr_keep_msg_idx*KEY_DIR_18) {
                            app.itemIdxSta = 0;
                        } else {
                            app.itemIdxSta += KEY_DIR_18;
                            if (app.itemIdxSta + 544 > app.scr_keep_msg_idx*KEY_DIR_18) {
                                app.itemIdxSta = app.scr_keep_msg_idx*KEY_DIR_18 - 544;
                            }
                        }
                        app.itemIdx = 0;
                    }
                }
                
                
                
            }
        }
        
        // The frame is drawn on every call, fade frames included.
        cock_waku_draw(app,0);
        
    }
    
    /// <summary>
    /// Starts selection slot 0 with 4 items and the cursor on sel.
    /// </summary>
    private void kakin_sel_ctrl_init(gameSystem.GameLib app,int sel) {
        int mnu_max = 5;

        mnu_max = 4;

        sel_ctrl_init(app,0,sel,mnu_max);
    }


    
}
