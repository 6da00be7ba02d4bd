/*
 * Draws and drives the party status menu and its magic and skill sub-menu, and sets up the tactics
 * menu. menu_stat_draw runs every frame and renders up to three sliding pages of one character's
 * data: stats, profile and Brave Art. During a horizontal slide it renders the neighbouring page
 * as well. menu_stat_skill_init pushes the skill sub-menu's ctrl, draw and ret handlers with
 * add_menu. It saves the status page in app.selEqu and the shown slot in app.selOpt.
 * menu_stat_skill_ret restores both and reloads the bust image only if the character changed. Most
 * numbers live in the shared app.scr_hensu array, indexed by base offset plus character id.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
public partial class gameSystem {
    void menu_stat_draw(GameLib app)
    {
        // The single-letter locals are reused for unrelated values from one section to the next. d
        // stays the shown character's id throughout, while e is later reused for ATK, DEF and loop
        // counters.
        int a, b, c, d, e, f, g, h, i;
        // Vertical offset subtracted from most row positions, so changing it moves the header and
        // page rows together.
        int g_st=60;

        int ypx;
        //移動用
        int page, lr;
        // gyp is the number of pages drawn this frame: 1 normally, 2 while sliding. gyv is the
        // direction (+1 or -1) in which the second page sits.
        int gyp=1, gyv = 1;

        // Horizontal distance between adjacent pages. The neighbouring page is drawn this far to
        // the left or right.
        int ylp=960;

        int ext_scale=100;

        int yadd=0, yadd2=0;

        // Pattern ids for each character's bust image, indexed by the character id e. So this draw
        // path needs an id from 0 to 3.
        int[] bar_pos={675,722,769,816};
        // For each of the four stats, three scr_hensu base offsets whose values are summed per
        // character. Row 1 is also the sum used for DEF further down.
        int[][] bar_tbl=
        {
            new int[]{ 474,562,936 },
            new int[]{ 490,570,944 },
            new int[]{ 498,586,960 },
            new int[]{ 506,578,952 },
        };
        string[] para_str={"ＳＴＲ","ＶＩＴ","ＩＮＴ","ＳＰＤ"};
        string[] para_e_str={"STR","VIT","INT","SPD"};

        // scr_hensu base offsets of the three job levels, indexed by job and then offset by
        // character id. Only the first three entries are read here.
        int[] LV_NOW={896,904,912,920,928};

        int[] col_grp={ 16776192,16747695,65520 };

        int[] cock_ptn={64};
        int[] cock_moji_ptn={307};

        // Translates the shown party slot into a character id. Every per-character lookup below
        // uses this id, not the slot.
        d=app.scr_hensu[269+app.show_chr];

        // Page count for the page indicator: three pages once scr_hensu[20] reaches 120, otherwise
        // two.
        a=3;
        if( app.scr_hensu[20] < 120)
        {
            a=2;
        }
        // While a flick jump is pending, the indicator shows the target page with no slide offset;
        // otherwise it shows the current page shifted by the slide.
        if(app.menu_flick_jump_idx>=0)
        {
            page_window_draw(app,480,18,28,36,a, app.menu_flick_jump_idx,0,ylp);
        }
        else
        {
            page_window_draw(app,480,18,28,36,a, app.selGrp,app.menu_pos_add_x,ylp);
        }

        // Steps the bust animation frame genFlg through 0 to 3 on the wall clock. After each step
        // genCnt becomes the current second digit minus one, wrapped from -1 to 9. That digit
        // comes round again nine seconds later. For example, a match at second 23 sets genCnt to
        // 2, and the next step happens at second 32.
        if(DateTime.Now.Second%10==app.genCnt)
        {
            app.genFlg++;
            if(app.genFlg>3)
            {
                app.genFlg=0;
            }
            app.genCnt=DateTime.Now.Second%10-1;
            if(app.genCnt<0)
            {
                app.genCnt+=10;
            }
        }

        e=d;
        // While menu_stat_img_set_flg is nonzero, a loading text replaces the bust picture.
        if(menu_stat_img_set_flg!=0)
        {
            __setColor(app,16777215);
            setHutiColor(app,0);
            if(japan)
            {
                drawString_sub(app,"Ｎｏｗ Ｌｏａｄｉｎｇ",664,300,9);
            }
            else
            {
                drawString_sub(app,"Now Loading...",664,300,9);
            }
        }
        else
        {
            a=0;
            // Passes 1 to menu_bup_draw when the character's trust value reaches 85. Character id
            // 0 has no trust slot, so it always passes 0. Trust for id e is stored at
            // scr_hensu[39+e-1].
            if(e>0 && app.scr_hensu[39+e-1]>=85)
            {
                a=1;
            }
            // Centres the bust horizontally on x 684 and puts its bottom edge at y 634, using the
            // pattern's own width and height.
            menu_bup_draw(app,684+yadd-get_ptn_width(app,bar_pos[e])/2,634-get_ptn_height(app,bar_pos[e]),e,app.genFlg,a,100);
        }

        // f and g are the page origin; h and i are the per-page drawing origin. f and g start at
        // zero and are shifted only while a slide is in progress.
        h=f=0;
        i=g=0;
        // Resets the drag area to the whole screen before the name and buttons are drawn.
        drag_area_set(0,-screen_ofx,-screen_ofy,screen_width,screen_height,0,0,0,0,0,0,0,0);
        setFont(0,30);
        __setColor(app,16777215);
        setShadowColor(app,0);
        drawString_sub(app,get_chr_name(app,d),199,72-g_st+10,9);

        // Draws one button pattern with its label pattern above it and registers its touch area.
        // The loop runs once.
        for( a=0;a<1;a++)
        {
            b=100;
            ext_scale=100;
            yadd=0;
            yadd2=0;

            // The button uses the icade_col_par_get value as its brightness only while it is the
            // selected entry, option selection is active and sys_save[31] is set.
            if(a == app.selSys && app.selOptSta != 0)
            {
                if(app.sys_save[31]!=0)
                {
                    b=icade_col_par_get();
                }
            }

            // While the button's key is held, the button is drawn at ext_scale percent. yadd and
            // yadd2 re-centre it: each is half of the size lost. For example, a width of 80 at a
            // scale of 90 gives (80-72)/2 = 4.
            if((app.joy&key_idx_flg_tbl[KEY_DIR_8+a])!=0)
            {
                ext_scale=KEY_ALL_WORK_IDX;
                yadd=get_ptn_width(app,cock_ptn[a]);
                ypx=get_ptn_height(app,cock_ptn[a]);
                yadd=(yadd - yadd * ext_scale/100)/2;
                yadd2=(ypx - ypx * ext_scale/100)/2;
            }
            
            draw_ptn_sub2(app,cock_ptn[a],868 + yadd,KEY_DIR_MENU+a*70+yadd2,ext_scale, ext_scale, 0,100,b,0,0,0,0, 0,0);
            draw_ptn_sub2(app,cock_moji_ptn[a],868+yadd+6,KEY_DIR_MENU+a*70+yadd2+KEY_DIR_ANA_ALL,ext_scale, ext_scale, 0,100,b,0,0,0,0, 0,0);
            // The touch area is registered at the unscaled position and size, so pressing the
            // button does not shrink its hit box.
            sys_key_req(KEY_DIR_8+a,868,KEY_DIR_MENU+a*70,get_ptn_width(app,cock_ptn[a]),get_ptn_height(app,cock_ptn[a]),1,2);
        }
        for(a=0;a<app.player_max;a++)
        {
            // Spaces the party icons 100 apart and keeps the middle one at x 181. With three
            // members, x is 81, 181 and 281; with two, x is 131 and 231.
            c=181-(app.player_max-1)*50+a*100;
            b=0;
            // Passes 2 to menu_bup_draw_sub for the shown member only when option selection is off
            // and sys_save[31] is set.
            if(a == app.show_chr && app.selOptSta == 0)
            {
                if(app.sys_save[31]!=0)
                {
                    b=2;
                }
            }
            menu_bup_draw_sub(app,c,564,app.scr_hensu[269+a],0,0,b,0,-1);
            sys_key_req(KEY_DIR_3+a,c,564,90,66,1,2);
            
            // A frame is drawn around the shown member whatever the selection state.
            if(a==app.show_chr)
            {
                window_draw(app,c,564,90,66, SYS_KEY_BUTTON_ON,11,100);
            }

        }

        // While sliding, queued requests are flushed and the zoom transform is reset with an
        // origin offset by the screen offset. Clipping is turned off so the neighbouring page is
        // not cut off. f and g take the opposite offset so later coordinates line up, and a second
        // page is drawn.
        if(app.menu_pos_add_x!=0)
        {

            req_flush(1);
            g2d_req_init(layer_zoom[cam_layer],26+screen_ofx,g-screen_ofy,400f,640f,200f,320f);
            clip_enable_flg=false;

            f-=     26+screen_ofx;
            g-=     0+screen_ofy;
            gyp=2;
        }

        page=app.selGrp;
        // Pass 0 draws the current page. Pass 1, which runs only while sliding, draws the
        // neighbouring page one ylp away.
        for(lr=0;lr<gyp;lr++)
        {
            h=f+KEY_DIR_MAX+app.menu_pos_add_x;
            // When sliding right (positive offset) the neighbour is the previous page, drawn to
            // the left. Otherwise it is the next page. For example, on page 1 with offset -100,
            // pass 1 draws page 2 at +960.
            if(lr!=0&&app.menu_pos_add_x>0)
            {
                gyv=-1;
            }
            // A pending flick jump replaces the neighbouring page with the jump target. It keeps
            // the offset direction set by gyv.
            if(app.menu_flick_jump_idx>=0 && lr>0)
            {
                page=app.menu_flick_jump_idx;
            }
            else
            {
                page+=(lr*gyv);
            }

            // Pass 0 adds nothing. Pass 1 moves h by +960 or -960.
            h+=ylp*(lr*gyv);
            i=g;

            // Only page numbers 0, 1 and 2 draw anything. A neighbour index of -1 or 3 leaves that
            // side empty.
            if(page==0)
            {
                // Draws the icon whose pattern id is 79 plus the first of four per-character
                // values at scr_hensu[864+d*4].
                draw_ptn_sub(app,79+app.scr_hensu[864+d*4],h+8,i+106-g_st+10,50,50,0);
                
                for(a=0;a<3;a++)
                {
                    draw_ptn_sub(app,job_icon_tbl[a],h+67+a*74,i+106-g_st+10,50,50,0);
                    // Character id 1 shows a placeholder string instead of job levels. The font is
                    // switched to 24 for that string and then restored to 30.
                    if(d==1)
                    {
                        setFont(0,24);
                        minus_draw_str(app,h+84+KEY_DIR_18+a*74, i+111-g_st+10, 2,1,8,16);
                        setFont(0,30);
                    }
                    else
                    {
                        // Levels are stored zero-based and shown plus one.
                        draw_kazu_str_sub(app,app.scr_hensu[LV_NOW[a]+d]+1,1, h+84+KEY_DIR_18+a*74, i+111-g_st+10, 1,8,KEY_DIR_8);
                    }
                }

                
                if(japan)
                {
                    drawString_sub(app,"ＬＶ", h+4, i+161-g_st,8);
                    
                    drawString_sub(app,"ＮＥＸＴ", h+8, i+161+40-g_st,8);
                }
                else
                {
                    drawString_sub(app,"Lv", h+4, i+161-g_st,8);
                     
                    
                    drawString_sub(app,"Next", h+8, i+161+40-g_st,8);
                }
                // Level is stored zero-based at 738+d. Experience to next level is a two-slot
                // value read with sint_get at 746+d*2, since each character uses two slots.
                if(d!=1)
                {
                    draw_kazu_str_sub(app,app.scr_hensu[738+d]+1,1, h+266, i+161-g_st,1,8, KEY_DIR_8);
                    // A stored level of 998 or more (shown as 999) displays the MAX string instead
                    // of the next-level amount.
                    if(app.scr_hensu[738+d]<998)
                    {
                        draw_kazu_str_sub(app,sint_get(app,app.scr_hensu,746+d*2),1, h+266, i+161+40-g_st,1,8, KEY_DIR_8);
                    }
                    else
                    {
                        //----MAX
                        minus_draw_str(app,h+266,i+161+40-g_st,7, 1,8, KEY_DIR_8);
                    }
                    
                }
                else
                {
                    if(japan)
                    {
                        // Character id 1 shows text ranks instead of numbers. f stops at the first
                        // threshold in runa_lv_msg_num that is above the value at 1038. That index
                        // selects both the rank and the next-rank message. Each message is
                        // right-aligned to h+296.
                        for(f=0;f<runa_lv_msg_num.Length;f++)
                        {
                            if(sint_get(app,app.scr_hensu,1038)<runa_lv_msg_num[f])
                            {
                                break;
                            }
                        }
                        drawString_sub(app,runa_lv_msg[f],h+296-str_getWidth(runa_lv_msg[f]), i+161-g_st, 8);
                        drawString_sub(app,runa_next_msg[f],h+296-str_getWidth(runa_next_msg[f]), i+161+40-g_st, 8);
                        
                    }
                    else
                    {
                        // Same threshold search as the Japanese branch, selecting entries from the
                        // English tables.
                        for(f=0;f<runa_lv_msg_num.Length;f++)
                        {
                            if(sint_get(app,app.scr_hensu,1038)<runa_lv_msg_num[f])
                            {
                                break;
                            }
                        }
                        
                        drawString_sub(app,e_runa_lv_msg[f],h+296-str_getWidth(e_runa_lv_msg[f]), i+161-g_st, 8);
                        drawString_sub(app,e_runa_next_msg[f],h+296-str_getWidth(e_runa_next_msg[f]), i+161+40-g_st, 8);
                    }
                    
                }
                if(japan)
                {
                    drawString_sub(app,"ＨＰ", h+8, i+161+80-g_st,8);
                }
                else
                {
                    drawString_sub(app,"HP", h+8, i+161+80-g_st, 8);
                }
                
                // b holds parameter 8 and parameter 6 is read separately. The gauge and the colour
                // test below compare the two.
                b=chr_para_get(app,d,8);
                
                
                c=16777215;
                // HP is drawn in red once current HP is under one fifth of max HP, as in the
                // party bars; for example max 500 turns red at 99.
                if(b/5>chr_para_get(app,d,6))
                {
                    c=16711680;
                }
                __setColor(app,c);

                // The gauge takes parameter 6 as the current value against b. The number is drawn
                // in the colour chosen just above, and the colour is reset afterwards.
                stat_gage_draw(app,chr_para_get(app,d,6), b, h+177+KEY_DIR_6, i+161+105-g_st, 0);
                draw_kazu_str_sub(app,chr_para_get(app,d,6),1, h+266, i+161+80-g_st, 1,8, KEY_DIR_8);
                __setColor(app,16777215);
                if(japan)
                {
                    drawString_sub(app,"ＭＰ", h+8, i+161+KEY_ALL_WORK_IDX-g_st,8);
                }
                else
                {
                    drawString_sub(app,"MP", h+8, i+161+KEY_ALL_WORK_IDX-g_st,8);
                }

                // The MP maximum is the sum of three per-character slots. Current MP is read from
                // 410+d.
                b=app.scr_hensu[418+d]+app.scr_hensu[554+d]+app.scr_hensu[730+d];

                __setColor(app,16777215);

                stat_gage_draw(app,app.scr_hensu[410+d], b, h+177+KEY_DIR_6, i+161+145-g_st, 1);
                draw_kazu_str_sub(app,app.scr_hensu[410+d],1, h+266, i+161+KEY_ALL_WORK_IDX-g_st, 1,8,KEY_DIR_8);

                __setColor(app,16777215);

                for(f=0;f<4;f++)
                {
                    if(japan)
                    {
                        drawString_sub(app,para_str[f],h+8, i+161+160+f*40-g_st,8);
                    }

                    else
                    {
                        drawString_sub(app,para_e_str[f],h+8, i+161+160+f*40-g_st,8);
                    }

                    // Each stat is the sum of the three slots listed in its bar_tbl row. The shown
                    // value is capped at 9999: for example, 5000+4000+2000 shows as 9999.
                    b=app.scr_hensu[bar_tbl[f][0]+d]+app.scr_hensu[bar_tbl[f][1]+d]+app.scr_hensu[bar_tbl[f][2]+d];
                    if(b>9999)
                    {
                        b=9999;
                    }
                  
                   draw_kazu_str_sub(app,b,1, h+266, i+161+160+f*40-g_st,1,8,KEY_DIR_8);
                }
                
                if(japan)
                {
                    drawString_sub(app,"ＡＴＫ", h+8, i+161+320-g_st,8);
                }
                else
                {
                    drawString_sub(app, "ATK", h+8, i+161+320-g_st,8);
                }
                // e no longer holds the character id from here on. The id stays in d.
                e=get_equ_wep_atk(app,d,0);
                draw_kazu_str_sub(app, e,1, h+266, i+161+320-g_st, 1,8, KEY_DIR_8);
                if(japan)
                {
                    drawString_sub(app,"ＤＥＦ", h+8, i+161+360-g_st,8);
                }
                else
                {
                    drawString_sub(app,  "DEF", h+8, i+161+360-g_st,8);
                }
                // DEF is the same three-slot sum as VIT, with no 9999 cap. If the equipment value
                // at 522+d is 180 or more, amr_def_tbl[value-180] is added: for example, 183 adds
                // amr_def_tbl[3].
                e=app.scr_hensu[490+d]+app.scr_hensu[570+d]+app.scr_hensu[944+d];
                if(app.scr_hensu[522+d] >= 180)
                {
                    e+=amr_def_tbl[app.scr_hensu[522+d]-180];
                }
                draw_kazu_str_sub(app, e,1, h+266, i+161+360-g_st, 1,8, KEY_DIR_8);
            }
            else if(page==1)
            {
                // Character id 0 has no trust gauge. For the others, trust is read from 39+d-1 and
                // drawn against a gauge maximum of 100.
                if(d != 0)
                {
                    //信頼度----
                    {
                        if(japan)
                        {
                            drawString_sub(app,"◆信頼度",h+8, i+116-g_st+10,8);
                        }
                        else
                        {
                            drawString_sub(app,"◆Trust",h+8, i+116-g_st+10,8);
                        }
                    }
                    {
                        draw_ptn(app,212,h+52-43,i+156-g_st+10);
                        draw_ptn(app,213,h+52+186-43,i+156-g_st+10);
                        stat_gage_draw(app,app.scr_hensu[39+d-1],100, h+96-43,i+163-g_st+10, 4);
                        draw_kazu_str_sub(app,app.scr_hensu[39+d-1],1, h+96+186+40-43, i+156-g_st+10+3,1, 8, KEY_DIR_8);
                    }
                }
                //身長
                if(japan)
                {
                    drawString_sub(app,"身長",h+8, i+211-g_st+10,8);
                    // Height and weight come from columns 3 and 4 of the personal data table.
                    drawString_sub(app,personal_data[d,3]+"ｃｍ",h+8+81, i+211-g_st+10,8);

                    //体重
                    drawString_sub(app,"体重",h+8, i+211+40-g_st+10,8);
                    drawString_sub(app,personal_data[d,4],h+8+81, i+211+40-g_st+10,8);
                }
                else
                {
                    // The English labels are longer, so the values start 80 further right than in
                    // the Japanese layout.
                    drawString_sub(app,"Height: ",h+8, i+211-g_st+10,8);
                    drawString_sub(app,e_personal_data[d,3]+"cm",h+8+81+80, i+211-g_st+10,8);
                    
                    //体重
                    drawString_sub(app,"Weight: ",h+8, i+211+40-g_st+10,8);
                    drawString_sub(app,e_personal_data[d,4],h+8+81+80, i+211+40-g_st+10,8);
                }
                

                // Columns 0 to 2 of the personal data table are drawn as label and text pairs, 88
                // apart. Each label uses its col_grp colour, and the text is always white.
                for(e=0;e<3;e++)
                {
                    __setColor(app,col_grp[e]);
                    if(japan)
                    {
                        drawString_sub(app,personal_data_idx[e],h+8, i+343+e*88-g_st,8);
                        __setColor(app,16777215);
                        drawString_sub(app,personal_data[d,e],h+8, i+343+44+e*88-g_st,8);
                    }
                    else
                    {
                        drawString_sub(app,e_personal_data_idx[e],h+8, i+343+e*88-g_st,8);
                        __setColor(app,16777215);
                        drawString_sub(app,e_personal_data[d,e],h+8, i+343+44+e*88-g_st,8);
                    }
                }

            }
            else if(page==2)
            {
                setFont(0,24);
                {
                    __setColor(app,16776960);
                    if(japan)
                    {
                        drawString_sub(app,"ブレイブアーツ",h+192, i+147, 9);
                    }
                    else
                    {
                        drawString_sub(app,"Brave Art",h+192, i+147, 9);
                    }
                    __setColor(app,16777215);
                    // Character id 0 has a fixed description built around its name. Other
                    // characters use the trust-skill tables: the name at d-1 and five lines
                    // starting at d*5, so entries 0 to 4 of the line tables are never read here.
                    if(d==0)
                    {
                        if(japan)
                        {
                            drawString_sub(app,get_chr_name(app,d)+"が持つ、不思議な力で、",h+13, i+249, 8);
                            drawString_sub(app,"仲間の力を最大限に引き出し発動する。", h+13,i+249+KEY_DIR_20, 8);
                            drawString_sub(app,"この能力は、仲間との信頼度が", h+13,i+249+68, 8);
                            drawString_sub(app,"高くなると、より強くなる。",h+13,i+249+102, 8);
                        }
                        else
                        {
                            drawString_sub(app,get_chr_name(app,d)+" has a strange power.", h+13, i+249, 8);
                            drawString_sub(app,"He can draw out allies' power, to launch", h+13,i+249+KEY_DIR_20, 8);
                            drawString_sub(app,"Brave Arts. This ability becomes", h+13,i+249+68, 8);
                            drawString_sub(app,  "stronger as trust with allies deepens.",h+13,i+249+102, 8);
                        }
                    }
                    else if(japan)
                    {
                        drawString_sub(app, trust_skl_name_str[d - 1],h+192, i+215, 9);
                        for(e=0;e<5;e++)
                        {
                            drawString_sub(app, trust_skl_str[d*5+e],h+13, i+249+e*KEY_DIR_20, 8);
                        }
                    }
                    else
                    {
                        drawString_sub(app,e_trust_skl_name_str[d - 1],h+192, i+215, 9);
                        for(e=0;e<5;e++)
                        {
                            
                            drawString_sub(app,e_trust_skl_str[d*5+e],h+13, i+249+e*KEY_DIR_20, 8);
                        }
                    }
                    // Restores the 30-point font used by the other pages.
                    setFont(0,30);
                   
                    
                }
            }
        }
        
        setFont(0,24);
        // Undoes the slide setup: flushes what was drawn under the offset transform, resets the
        // zoom transform and turns clipping back on.
        if(app.menu_pos_add_x!=0)
        {
            req_flush(1);
            
            g2d_req_init(layer_zoom[cam_layer]);
            clip_enable_flg=true;
        }


        // Page arrows appear only while option selection is active. sysTim/4%4 makes them bob 0 to
        // 3 pixels outward, changing every fourth tick. The touch areas stay fixed.
        if(app.selOptSta!=0)
        {
            draw_ptn_sub2(app,265,10-app.sysTim/4%4,288, 100,100, 0,70,100,0,0,0,0,0,0);
            sys_key_req(KEY_DIR_SC_UP,10,290,50,60,1,2);
            
            
            draw_ptn_sub2(app,266,900+app.sysTim/4%4,288, 100,100,0,70,100,0,0,0,0,0,0);
            sys_key_req(KEY_DIR_SC_DN,895,290,50,60,1,2);
        }
    }
    
    /// <summary>
    /// Leaves the status menu. Its state is reset and selection is re-initialised on the parent
    /// menu's entry selMnu. Image slot 4 is released, the sub-window drawing cancel is cleared and
    /// the title is restored. kill_menu then pops this handler set.
    /// </summary>
    void menu_stat_ret(GameLib app)
    {
        app.sftKeyChg2=0;
        app.selOpt=0;
        app.show_chr_sel=0;
        
          sel_ctrl_sub_init(app,2, app.selMnu, KEY_DIR_SC_UP,6, 1);
        image_delete(app,4);
        
        app.sub_cock_draw_cancel_flg = 0;

        // Resetting genFlg makes the next visit start the bust animation at frame 0.
        app.genFlg=0;
        if(japan)
        {
            app.menu_title="MENU";
        }
        else
        {
            app.menu_title="Menu";
        }
        
        kill_menu();
    }

    /// <summary>
    /// Opens the magic and skill list for the shown party member and pushes its ctrl, draw and ret
    /// handlers. selPos selects the focus area: 0 is the character row, 1 is the list and 2 is the
    /// element row.
    /// </summary>
    void menu_stat_skill_init(GameLib app)
    {
        
        app.itemIdx=0;
        app.itemIdxSta=0;
        
        app.have_item_list_max=0;
        
        app.selUse=0;
        app.selPos=1;
        // Saves the status page in selEqu and the shown slot in selOpt. menu_stat_skill_ret uses
        // both to restore the page and to detect a character change.
        app.selEqu=app.selGrp;
        app.selGrp=0;
        app.selOpt=app.show_chr;
        
        app.bcombo_list_show=0;
        
        if(japan)
        {
            app.menu_title="魔法・スキル";
        }
        else
        {
            app.menu_title="Magic / Skills";
        }
        
        
        menu_flick_init(app);
        page_window_touch_init(app);

        app.selPos=0;
        // In skill mode (selSys 0) this builds the character's element data and the list for the
        // first element. It then sets up element selection with use_zoku_max+1 entries, the last
        // being the all-elements entry. Focus then goes to the element row, or to the list if it
        // has entries.
        if(app.selSys==0)
        {
            use_zoku_set(app,app.scr_hensu[269+app.show_chr],1);
            use_skill_list_set(app,1,app.scr_hensu[269+app.show_chr],KEY_DIR_2);
            sel_ctrl_init(app,1, app.selGrp,app.use_zoku_max + 1);//属性フルセットの分

            app.selPos=2;
        }

        // This check runs in every mode, so a non-empty list always takes the focus.
        if(app.have_item_list_max>0)
        {
           app.selPos=1;
        }
        add_menu(menu_stat_skill_ctrl, menu_stat_skill_draw, menu_stat_skill_ret);
    }
    /// <summary>
    /// Per-frame input for the skill list. Touch keys are handled first and set sta to skip
    /// keyboard handling for that frame. Keyboard input then depends on selPos. jmp_sel_flg 2 marks
    /// a character picked by touch, so the character-switch code below runs even when the focus is
    /// not on the character row.
    /// </summary>
    void menu_stat_skill_ctrl(GameLib app)
    {
        int a,up,b,uv;
        int sta=0;
        int i;
        int ed;
        // Number of list entries per page. Page starts and page counts below are multiples of it.
        int cnt=8;
        int jmp_sel_flg=0;

        
        // b is the shown character's id. It is passed both as the owner and, for the all-elements
        // entry, as the element mask.
        b=app.scr_hensu[269+app.show_chr];

        int show_chr_bk;
        
        show_chr_bk=app.show_chr;
        
        // While the combo list is open, all input goes to menu_bcombo_ctrl.
        if(app.bcombo_list_show!=0)
        {
            menu_bcombo_ctrl(app);
        }
        else
        {

            // Touch keys are read only when none of the keys in mask 1225 are held and no slide is
            // in progress.
            if( (app.joyCnt&1225)==0 && app.menu_pos_add_x==0)
            {

                //ｽｷﾙ系ｷｰ
                if((app.joyTrg&507904)!=0 && app.selSys==0)
                {
                    // The touched element index becomes selGrp. The last index (use_zoku_max)
                    // lists every element by passing b with KEY_DIR_3. Any other index passes the
                    // single-bit mask 1<<selGrp.
                    a = get_sc_key_idx(app.joyTrg&507904);

                    if(app.selGrp!=a)
                    {
                        snd_req_sub(app,22,1);
                        app.selGrp=a;
                        app.itemIdx=0;
                        app.itemIdxSta=0;
                        if(app.selSys==0)
                        {
                            //ｽｷﾙ属性毎のリスト取得
                            if(app.selGrp==app.use_zoku_max)
                            {
                                use_skill_list_set(app,b,b,KEY_DIR_3);
                            }
                            else
                            {
                                use_skill_list_set(app,1<<app.selGrp,b,KEY_DIR_2);
                            }
                            sel_ctrl_init(app,1, app.selGrp,app.use_zoku_max + 1);//属性フルセットの分
                        }
                        else
                        {
                            use_skill_list_set(app,0,b,9+app.selGrp);
                            sel_ctrl_init(app,1, app.selGrp,5);
                        }
                        // After the list is rebuilt, the focus goes to the list if it has entries,
                        // otherwise to the element row.
                        app.selPos=2;
                        if(app.have_item_list_max>0)
                        {
                           app.selPos=1;
                        }
                    }
                    else
                    {
                        if(app.selPos==0 && app.have_item_list_max>0)
                        {
                           app.selPos=1;
                        }
                    }
                    sta=1;
                }
                else if((app.joyTrg&267386880)!=0)
                {
                    // Touch list slots are numbered from 6 in the key index, so subtracting 6 and
                    // adding the page start gives the list index. Tapping the entry already under
                    // the cursor only sets sta.
                    a=get_sc_key_idx(app.joyTrg&267386880);
                    a-=6;
                    a+=app.itemIdxSta;
                    if(app.itemIdx!=a)
                    {
                        snd_req_sub(app,22,1);
                        app.itemIdx=a;
                    }
                    else
                    {
                        sta=1;
                    }

                    app.selPos=1;
                    
                }
                else if((app.joyTrg&8321499136)!=0)//身内選択
                {
                    // Party touch keys are numbered from 14. A different member switches show_chr,
                    // and jmp_sel_flg triggers the rebuild below.
                    a=get_sc_key_idx(app.joyTrg&8321499136);
                    a-=14;
                    if(app.show_chr != a)
                    {
                        app.show_chr=(sbyte)a;
                        jmp_sel_flg=2;
                        app.selPos=1;
                    }
                }
            }
            if(sta==0)
            {
                // Keyboard on the element row: sel_ctrl returns the chosen element, and a change
                // rebuilds the list exactly as the touch path does.
                if(app.selSys==0 && app.selPos==2 && app.menu_pos_add_x==0)
                {
                    a=sel_ctrl(app);
                    if(a!=app.selGrp)
                    {
                        app.selGrp=a;
                        app.itemIdx=0;
                        app.itemIdxSta=0;
                        if(app.selSys==0)
                        {
                            //ｽｷﾙ属性毎のリスト取得
                            if(app.selGrp==app.use_zoku_max)
                            {
                                use_skill_list_set(app,b,b,KEY_DIR_3);
                            }
                            else
                            {
                                use_skill_list_set(app,1<<app.selGrp,b,KEY_DIR_2);
                            }
                        }
                        else
                        {
                            use_skill_list_set(app,0,b,9+app.selGrp);
                        }
                    }
                    else if(app.have_item_list_max>0)
                    {
                        // With entries present, bit 1 moves focus to the character row, and bit 8
                        // moves it to the list with the cursor at the page start.
                        if((app.joyTrg&1)!=0)
                        {
                            snd_req_sub(app,22,1);
                            app.selPos=0;
                        }
                        
                        else if((app.joyTrg&8)!=0)
                        {
                            snd_req_sub(app,22,1);
                            app.selPos=1;
                            app.itemIdx=app.itemIdxSta;
                        }
                        
                    }
                    else if((app.joyTrg&9)!=0)
                    {
                        snd_req_sub(app,22,1);
                        app.selPos=0;
                        
                    }
                    
                }
                else
                {
                    // Character row, or a touch jump: bits 128 and 64 step show_chr with
                    // wrap-around. With three members, stepping back from 0 gives 2.
                    if((app.selPos==0 || jmp_sel_flg==2) && app.menu_pos_add_x==0)
                    {
                        if((app.joyTrg&128)!=0)
                        {
                            app.show_chr--;
                            if(app.show_chr<0)
                            {
                                app.show_chr+=app.player_max;
                            }
                        }
                        else if((app.joyTrg&64)!=0)
                        {
                            app.show_chr++;
                            if(app.show_chr>=app.player_max)
                            {
                                app.show_chr=0;
                            }
                            
                        }
                        else if((app.joyTrg&1)!=0)
                        {
                            if(app.have_item_list_max>0)
                            {
                                snd_req_sub(app,22,1);
                                app.selPos=1;
                                // Enters the list near the end of the visible page. The cursor
                                // goes to page start plus cnt-2 and steps back by 2 until inside
                                // the list. For example, with a start of 8 and 11 entries: 14,
                                // then 12, then 10.
                                app.itemIdx=app.itemIdxSta+cnt-2;
                                while(app.itemIdx>=app.have_item_list_max)
                                {
                                    app.itemIdx-=2;
                                }
                            }
                            else if(app.selSys==0)
                            {
                                snd_req_sub(app,22,1);
                                app.selPos=2;
                            }
                        }
                        else if((app.joyTrg&8)!=0)
                        {
                            if(app.selSys==0)
                            {
                                snd_req_sub(app,22,1);
                                app.selPos=2;
                            }
                            else if(app.have_item_list_max>0)
                            {
                                snd_req_sub(app,22,1);
                                app.selPos=1;
                                app.itemIdx=0;
                            }
                        }
                        // On any change of character, the list position, flick and page touch
                        // state are reset and the list is rebuilt for the new character. Skill
                        // mode also rebuilds the element data and selects the first element. Modes
                        // 1 and above request list types 3 and KEY_DIR_1.
                        if(show_chr_bk!=app.show_chr)
                        {
                            //-----キャラ切り替え
                            
                            snd_req_sub(app,22,1);
                            menu_flick_init(app);
                            page_window_touch_init(app);
                            app.itemIdx=0;
                            app.itemIdxSta=0;
                            
                            app.have_item_list_max=0;
                            
                            if(app.selSys==0)
                            {
                                //ｽｷﾙ属性毎のﾃﾞｰﾀﾍﾞｰｽ作成
                                use_zoku_set(app,app.scr_hensu[269+app.show_chr],1);
                                //ｽｷﾙ属性毎のリスト取得
                                use_skill_list_set(app,1,app.scr_hensu[269+app.show_chr],KEY_DIR_2);

                                app.selGrp=0;
                                sel_ctrl_init(app,1, app.selGrp,app.use_zoku_max + 1);//属性フルセットの分
                            }
                            else if(app.selSys==1)
                            {
                                use_skill_list_set(app,0,app.scr_hensu[269+app.show_chr],3);
                            }
                            else
                            {
                                use_skill_list_set(app,0,app.scr_hensu[269+app.show_chr],KEY_DIR_1);
                            }
                            if(jmp_sel_flg==2)
                            {
                                app.selPos=2;
                                if(app.have_item_list_max>0)
                                {
                                   app.selPos=1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // ed is the start index of the last page. With 20 entries it is 16. With
                        // exactly 16 it is first 16, which equals the count, so it becomes 8 and
                        // no empty page can be reached.
                        ed=app.have_item_list_max/cnt*cnt;
                        if(ed==app.have_item_list_max)
                        {
                            ed-=cnt;
                        }
                        // menu_flick_chk returning 2 or 3 jumps to the first or last page.
                        // Returning 0 lets the page indicator be touched. That control returns
                        // page number plus one and starts a slide only to a different page.
                        up=menu_flick_chk(app,app.itemIdxSta,ed);
                        if(up==0)
                        {
                            up=page_window_touch_ctrl(app,480,184,28,36,(app.have_item_list_max + cnt - 1) / cnt,app.itemIdxSta/cnt);
                            if(up>0)
                            {
                                if(up-1!=app.itemIdxSta/cnt)
                                {
                                    snd_req_sub(app,23,1);

                                    menu_flick_set(app,up-1,app.itemIdxSta,cnt,0);
                                }
                                else
                                {
                                    page_window_touch_init(app);
                                }
                            }

                        }
                        else if(up==2)
                        {
                            menu_flick_set(app,0,app.itemIdxSta,cnt,1);
                        }
                        else if(up==3)
                        {
                            menu_flick_set(app,ed/cnt,app.itemIdxSta,cnt,1);
                        }

                        if(up==0)
                        {
                            // Cursor movement is skipped on frames where the select key is pressed
                            // or a character was picked by touch.
                            if((app.joyTrg&_KEY_DIR_SELECT)==0 && jmp_sel_flg==0)
                            {
                                a=app.itemIdx;
                                item_csr_ctrl3(app,4,app.have_item_list_max,2,ref app.itemIdx,ref app.itemIdxSta);
                                // If the cursor could not move, a held bit 1 or bit 8 leaves the
                                // list, but only outside battle. Note that this reads joyCnt, not
                                // joyTrg.
                                if(a==app.itemIdx)
                                {
                                    if(app.battle_flg==false)
                                    {
                                        if((app.joyCnt&1)!=0)
                                        {
                                            snd_req_sub(app,22,1);
                                            if(app.selSys==0)
                                            {
                                                app.selPos=2;
                                            }
                                            else
                                            {
                                                app.selPos=0;
                                            }
                                        }
                                        else if((app.joyCnt&8)!=0)
                                        {
                                            snd_req_sub(app,22,1);
                                            if(app.have_item_list_max>0)
                                            {
                                               app.selPos=0;
                                            }
                                            else
                                            {
                                                app.selPos=2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        a=app.itemIdxSta;

                        // menu_flick_ctrl can move the page start. When it does, a pending jump
                        // sets the page, and its cursor if one was given, then clears both jump
                        // fields. Otherwise the cursor shifts by the same amount as the page
                        // start. Either way the cursor is clamped to the last entry.
                        up=menu_flick_ctrl(app,ref app.itemIdxSta,cnt);

                        if(up!=0)
                        {
                            if(app.menu_flick_jump_idx>=0)
                            {
                                app.itemIdx=app.itemIdxSta=app.menu_flick_jump_idx;
                                if(app.menu_flick_jump_csr>=0)
                                {
                                    app.itemIdx=app.menu_flick_jump_csr;
                                }
                                app.menu_flick_jump_idx=-1;
                                app.menu_flick_jump_csr=-1;
                            }
                            else
                            {
                                app.itemIdx+=app.itemIdxSta-a;
                            }
                            if(app.itemIdx>=app.have_item_list_max)
                            {
                                app.itemIdx=app.have_item_list_max-1;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Draws the skill list in battle or menu mode. In the menu, party status is also drawn unless
    /// bit 8192 of mnuFlg is set. The member is highlighted only while the character row has focus
    /// and sys_save[31] is set; otherwise -1 is passed.
    /// </summary>
    void menu_stat_skill_draw(GameLib app)
    {

        int a, b;
        int[] bar_pos={676,723,770,817};
        b=app.scr_hensu[269+app.show_chr];
        
        if(app.battle_flg)
        {
            chr_skill_draw(app,1);
        }
        else
        {
            chr_skill_draw(app,4);
            if((app.mnuFlg&8192)==0)
            {
                sbyte skl=app.show_chr;
                a=skl;
                b=skl;
                if(app.selPos!=0 || app.sys_save[31]==0)
                {
                    a=-1;
                }
                party_stat_draw(app,a,b,1,2,0,1);
            }
        }
    }
    /// <summary>
    /// Closes the skill list. If the combo list is open, the selection fields saved in
    /// bcombo_work_bk are restored first. The status page saved in selEqu goes back into selGrp.
    /// </summary>
    void menu_stat_skill_ret(GameLib app)
    {
        if(app.bcombo_list_show!=0)
        {
            app.selEqu=app.bcombo_work_bk[0];
            app.selOpt=app.bcombo_work_bk[1];
            app.selSys=app.bcombo_work_bk[2];
            app.selOptSta=app.bcombo_work_bk[3];
            app.bcombo_list_show=0;
        }

        
        app.selPos=0;
        app.selGrp=app.selEqu;

        if(japan)
        {
            app.menu_title="ステータス";
        }
        else
        {
            app.menu_title="Statuses";
        }
        
        // The 1 passed here is a dummy count.
        sel_ctrl_init(app,0, app.selSys,1);//1はダミー値

        // selOpt still holds the slot shown when the list was opened. If the member was switched
        // meanwhile, the status bust is reloaded for the new character.
        if(app.selOpt!=app.show_chr)
        {
            menu_stat_img_set(app, app.scr_hensu[269+app.show_chr]);
        }
        
        kill_menu();
    }
	
    //---パーティー編成インスティング(戦術画面)------------------------------------------------
    void menu_tactics_init(GameLib app)
    {
        app.sftKeyChg=3;
        app.selSys=0;
        app.selGrp=0;			//キャラ選択カーソル

        // Unlike the status menu, which clears this flag on exit, tactics sets it to 1.
        app.sub_cock_draw_cancel_flg = 1;

        sel_ctrl_sub_init(app,0,app.selSys,app.player_max + 1,1,1);

        app.have_item_list_max = 0;
        // The list count is reset first so that the five indices fill the list from position 0.
        for(int ptc = 0;ptc < 5;ptc ++)
        {
            app.have_item_list[app.have_item_list_max ++] = (short)ptc;
        }
        app.list_camera_cancel = 0;
        
        if(japan)
            {
                app.menu_title = "作\u3000戦";
            }
            else
            {
                app.menu_title = "Strategy";
            }
        
        
    }
}
