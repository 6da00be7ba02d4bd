public partial class gameSystem
{
    /// <summary>
    /// Draws one party member's status block at (x,y); the mode argument picks where the numbers
    /// come from and which parts are drawn. Reads come from the save-preview data for mode
    /// KEY_DIR_10, from field variables outside battle, and from the battle arrays otherwise.
    /// Nothing is drawn when the slot resolves to a negative character index.
    /// </summary>
    private void
    ply_stat_one_draw(GameLib app,
                      int x,int y,
                      int party_idx,
                      int mode,int act_flg)
    {
        int i=0;
        int hp=0,mp=0;
        int max_hp=0,max_mp=0;
        int flg=0;
        int idx,j,work,work2,idx_ofs,idx_ofs_sta,idx_ofs_sta2,work3,palno=0;
        int bup_pal=0;
        int color;
        string name = string.Empty;
        // In mode KEY_DIR_10, party_idx is already the character index; every other mode maps the
        // party slot through scr_hensu[269+slot], where a negative value marks an empty slot.
        if(mode == KEY_DIR_10)
        {
            idx = party_idx;
        }
        else
        {
            idx = app.scr_hensu[269+party_idx];
        }
        // work keeps the character index for menu_bup_draw_sub and the stat-panel lookups, because
        // i and work are reused as loop variables further down.
        work = idx;
        work2 = 0;
        if(idx >= 0)
        {
            // Save-preview mode reads every value from the selected save record
            // sav_tmp_dat[menu_csr], offset by the slot index save_item_chr_idx rather than by the
            // character index.
            if(mode == KEY_DIR_10)
            {
                i = app.save_item_chr_idx;
                // sint_get2 combines two cells of the record (base offsets KEY_DIR_10 and 89, each
                // plus i) into the HP value; the maximum HP below is read the same way.
                hp = sint_get2(app, app.sav_tmp_dat[app.menu_csr],
                               KEY_DIR_10+i,89+i);
                mp = app.sav_tmp_dat[app.menu_csr][KEY_DIR_18+i];
                max_hp = sint_get2(app, app.sav_tmp_dat[app.menu_csr],
                                   KEY_DIR_SHARP+i,97+i);
                max_mp = app.sav_tmp_dat[app.menu_csr][56+i];
                flg = app.sav_tmp_dat[app.menu_csr][KEY_DIR_26+i];
                // The stored palette value is shifted by one, so a stored 0 becomes palno 1; the
                // field and battle branches apply the same +1.
                palno = app.sav_tmp_dat[app.menu_csr][KEY_DIR_2+i]+1;
                idx_ofs_sta = 676+party_idx*6;
                work2 = app.sav_tmp_dat[app.menu_csr][105+i];
                work3 = app.sav_tmp_dat[app.menu_csr][113+i];
                bup_pal = app.sav_tmp_dat[app.menu_csr][65+i];
            }
            else if(mode != 1 && mode != 12 && !app.battle_flg)
            {
                hp = sint_get2(app, app.scr_hensu,394+idx,1115+idx);
                mp = app.scr_hensu[410+idx];
                max_hp = chr_para_get(app, idx, 8);
                max_mp = app.scr_hensu[418+idx]+app.scr_hensu[554+idx]+app.scr_hensu[730+idx];
                flg = app.scr_hensu[1040+idx];
                palno = app.scr_hensu[738+idx]+1;
                idx_ofs_sta = 676+idx*6;
                work2 = app.scr_hensu[800+idx];
                work3 = 100;
            }
            else
            {
                hp = app.btl_chr_hp_write[party_idx];
                mp = app.btl_chr_sp_write[party_idx];
                max_hp = app.btl_chr_hp_max[party_idx];
                max_mp = app.btl_chr_sp_max[party_idx];
                flg = app.btl_chr_stat[party_idx];
                palno = app.scr_hensu[738+idx]+1;
                work2 = app.btl_chr_bp_write[party_idx];
                work3 = app.scr_hensu[792+idx];
            }
            // The name is read from the save record in preview mode and from get_chr_name
            // otherwise.
            if(mode == KEY_DIR_10)
            {
                name = app.sav_tmp_dat_name[app.menu_csr][i];
            }
            else
            {
                name = get_chr_name(app, idx);
            }
            // Mode 6 draws the bust, then either the four-stat panel or the HP/MP block, then the
            // status icons.
            if(mode == 6)
            {
                menu_bup_draw_sub(app, x,y, work, 0, 0, 0, 0, -1);
                __setColor(app, 16777215);
                setShadowColor(app, 0);
                bool para_draw = false;
                // The stat panel replaces HP/MP only when bit 128 of mnuFlg is set and column 2 of
                // the selected item's entry falls in the range [KEY_DIR_19, KEY_DIR_24) or equals
                // 74 or KEY_DIR_23.
                if((app.mnuFlg
                    &
                    128) != 0)
                {
                    if(item_dat_tbl[app.use_item_num][2] >= KEY_DIR_19
                       && item_dat_tbl[app.use_item_num][2] < KEY_DIR_24
                       || item_dat_tbl[app.use_item_num][2] == 74
                       || item_dat_tbl[app.use_item_num][2] == KEY_DIR_23)
                    {
                        fillRectRGB(x,y,190,KEY_DIR_31,1711276032,0,1);
                        __setColor(app, 16777215);
                        setFont(0,KEY_DIR_6);
                        // Each label has a Japanese-mode string and an English string drawn at the
                        // same position; the two columns are 97 pixels apart and the two rows
                        // KEY_DIR_6 apart.
                        if(japan)
                        {
                            drawString_sub(app, "\uff33\uff34\uff32",x+104-10-97,y+2,
                                           8,14);
                        }
                        else
                        {
                            drawString_sub(app, "STR",x+104-10-97,y+2,8,14);
                        }
                        // Each shown stat is the sum of three scr_hensu cells indexed by
                        // character, one in each of three separate blocks; the other three stats
                        // follow the same pattern.
                        i = app.scr_hensu[474+work]+app.scr_hensu[562+work]
                            +app.scr_hensu[936+work];
                        draw_kazu_str_sub(app, i,1,x+104+78-10-97,y+2,1,8,12);
                        if(japan)
                        {
                            drawString_sub(app, "\uff36\uff29\uff34",x+104-10,y+2,8,
                                           14);
                        }
                        else
                        {
                            drawString_sub(app, "VIT",x+104-10,y+2,8,14);
                        }
                        i = app.scr_hensu[490+work]+app.scr_hensu[570+work]
                            +app.scr_hensu[944+work];
                        draw_kazu_str_sub(app, i,1,x+104+78-10,y+2,1,8,12);
                        if(japan)
                        {
                            drawString_sub(app, "\uff29\uff2e\uff34",x+104-10-97,
                                           y+KEY_DIR_6,8,14);
                        }
                        else
                        {
                            drawString_sub(app, "INT",x+104-10-97,y+KEY_DIR_6,8,14);
                        }
                        i = app.scr_hensu[498+work]+app.scr_hensu[586+work]
                            +app.scr_hensu[960+work];
                        draw_kazu_str_sub(app, i,1,x+104+78-10-97,
                                          y+2+KEY_DIR_6,1,8,12);
                        if(japan)
                        {
                            drawString_sub(app, 
                                "\uff33\uff30\uff24",x+104-10,
                                y+2+KEY_DIR_6,8,14);
                        }
                        else
                        {
                            drawString_sub(app, "SPD",x+104-10,y+2+KEY_DIR_6,8,14);
                        }
                        i = app.scr_hensu[506+work]+app.scr_hensu[578+work]
                            +app.scr_hensu[952+work];
                        draw_kazu_str_sub(app, i,1,x+104+78-10,y+2+KEY_DIR_6,1,8,
                                          12);
                        para_draw = true;
                    }
                }
                // para_draw is false unless the stat panel was drawn, so mode 6 shows exactly one
                // of the two layouts.
                if(!para_draw)
                {
                    setFont(0,KEY_DIR_6);
                    stat_gage_draw(app, hp,max_hp,x+103-10,y+16+3,0);
                    stat_gage_draw(app, mp,max_mp,x+103-10,y+KEY_DIR_ASTER+3,1);
                    __setColor(app, 16768512);
                    if(japan)
                    {
                        drawString_sub(app, "\uff28",x+101-10,y+1+3,8);
                        drawString_sub(app, "\uff30",x+101+14-10,y+1+3,8);
                        drawString_sub(app, "\uff2d",x+101-10,y+KEY_DIR_18+3,8);
                        drawString_sub(app, "\uff30",x+101+14-10,y+KEY_DIR_18+3,8);
                    }
                    else
                    {
                        drawString_sub(app, "H",x+101-10,y+1+3,8);
                        drawString_sub(app, "P",x+101+14-10,y+1+3,8);
                        drawString_sub(app, "M",x+101-10,y+KEY_DIR_18+3,8);
                        drawString_sub(app, "P",x+101+14-10,y+KEY_DIR_18+3,8);
                    }
                    // HP colour rule: gray (0x949494) when HP is 0 or below, red (0xFF0000) when
                    // HP is under a fifth of the maximum, white otherwise. With max 100, HP 19 is
                    // red because 20 > 19, and HP 20 is white. Integer division means a maximum
                    // below 10 never turns red, since max/5 is then at most 1 and HP 0 is already
                    // gray.
                    color = 16777215;
                    if(hp <= 0)
                    {
                        color = 9737364;
                    }
                    else if(max_hp/5 > hp)
                    {
                        color = 16711680;
                    }
                    __setColor(app, color);
                    draw_kazu_str_sub(app, hp,1,x+101+78-10,y+1+3,1,8,12);
                    // The colour is reset to white before MP is drawn unless it is gray, so MP
                    // turns gray with zero HP but never turns red.
                    if(color != 9737364)
                    {
                        color = 16777215;
                    }
                    __setColor(app, color);
                    draw_kazu_str_sub(app, mp,1,x+101+78-10,y+KEY_DIR_18+3,1,8,12);
                    if(color != 9737364)
                    {
                        color = 16777215;
                    }
                }
                // Each status bit set in flg that matches an entry of stat_darw_list draws that
                // entry's icon. Icons fill a four-column grid in KEY_DIR_8 steps, so the fifth
                // matching icon starts the second row.
                j = 0;
                work = stat_darw_list.Length;
                for(i = 0;i < work;i++)
                {
                    if((flg&stat_darw_list[i]) != 0)
                    {
                        draw_ptn_sub(app, stat_darw_icon_tbl[i],x-1+j%4*KEY_DIR_8,
                                     y-1+j/4*KEY_DIR_8,66,66,0);
                        j++;
                    }
                }
                // The font is put back to KEY_DIR_10 after drawing with the smaller font, so later
                // text keeps the usual size.
                setFont(0,KEY_DIR_10);
            }
            else if(mode == 2)
            {
            }
            else if(mode != 1 && mode != 12 && mode != 7 && mode != 8)
            {
                // The generic menu layout: a non-zero act_flg passes variant 2 to
                // menu_bup_draw_sub instead of 0.
                i = 0;
                if(act_flg != 0)
                {
                    i = 2;
                }
                // Only mode 10 keeps the palette read from the save record; every other mode
                // passes -1 as the palette argument.
                if(mode != 10)
                {
                    bup_pal = -1;
                }
                menu_bup_draw_sub(app, x,y, work, 0, 0, i, 0, bup_pal);
                setFont(0,KEY_DIR_6);
                setShadowColor(app, 0);
                stat_gage_draw(app, hp,max_hp,x+103-10,y+16+3,0);
                stat_gage_draw(app, mp,max_mp,x+103-10,y+KEY_DIR_ASTER+3,1);
                __setColor(app, 16768512);
                if(japan)
                {
                    drawString_sub(app, "\uff28",x+101-10,y+1+3,8);
                    drawString_sub(app, "\uff30",x+101+14-10,y+1+3,8);
                    drawString_sub(app, "\uff2d",x+101-10,y+KEY_DIR_18+3,8);
                    drawString_sub(app, "\uff30",x+101+14-10,y+KEY_DIR_18+3,8);
                }
                else
                {
                    drawString_sub(app, "H",x+101-10,y+1+3,8);
                    drawString_sub(app, "P",x+101+14-10,y+1+3,8);
                    drawString_sub(app, "M",x+101-10,y+KEY_DIR_18+3,8);
                    drawString_sub(app, "P",x+101+14-10,y+KEY_DIR_18+3,8);
                }
                // Same colour rule as mode 6: gray at 0 HP or below, red below a fifth of the
                // maximum, white otherwise; MP can only be gray or white.
                color = 16777215;
                if(hp <= 0)
                {
                    color = 9737364;
                }
                else if(max_hp/5 > hp)
                {
                    color = 16711680;
                }
                __setColor(app, color);
                draw_kazu_str_sub(app, hp,1,x+101+78-10,y+1+3,1,8,12);
                if(color != 9737364)
                {
                    color = 16777215;
                }
                __setColor(app, color);
                draw_kazu_str_sub(app, mp,1,x+101+78-10,y+KEY_DIR_18+3,1,8,12);
                if(color != 9737364)
                {
                    color = 16777215;
                }
                // Same four-column status icon grid as mode 6.
                j = 0;
                work = stat_darw_list.Length;
                for(i = 0;i < work;i++)
                {
                    if((flg&stat_darw_list[i]) != 0)
                    {
                        draw_ptn_sub(app, stat_darw_icon_tbl[i],x-1+j%4*KEY_DIR_8,
                                     y-1+j/4*KEY_DIR_8,66,66,0);
                        j++;
                    }
                }
                setFont(0,KEY_DIR_10);
            }
            else if(mode == 7)
            {
                menu_bup_draw_sub(app, x,y, work, 7, 0, 0, 0, -1);
                j = 0;
                work = stat_darw_list.Length;
                for(i = 0;i < work;i++)
                {
                    if((flg&stat_darw_list[i]) != 0)
                    {
                        draw_ptn_sub(app, stat_darw_icon_tbl[i],
                                     x-1+j%4*KEY_DIR_11,
                                     y-1+j/4*KEY_DIR_11,KEY_DIR_24,KEY_DIR_24,
                                     0);
                        j++;
                    }
                }
            }
            else if((app.btl_chr_flg[party_idx]&524288) == 0)
            {
                // work3 is reused here as the variant argument to menu_bup_draw_sub: 2 when
                // act_flg is set and 0 otherwise.
                work3 = 0;
                if(act_flg != 0)
                {
                    work3 = 2;
                }
                // When bit 2097152 of btl_chr_flg2 is set, the displayed HP is forced to 0, so the
                // gauge shows empty and mode 12 prints the number in gray.
                if((app.btl_chr_flg2[party_idx]&2097152) != 0)
                {
                    hp = 0;
                }
                if(mode == 1)
                {
                    // Mode 1 draws a backing pattern and then picks the bust state in priority
                    // order: downed (HP ≤ 0, state 2), acting slot, battle ended (state 3), weak
                    // or afflicted (state 2), normal (state 0).
                    draw_ptn_sub2(app, 127,x,y,2100,100,0,100,100,0,0,0,0,0,0);
                    if(app.btl_chr_hp[party_idx] <= 0)
                    {
                        menu_bup_draw_sub(app, x,y, work, 0, 2, 1, 0, -2);
                    }
                    else 
                    {
                        // The acting state (1) applies only while btl_pha is 4 or KEY_DIR_18 or a
                        // combo is in play, and only when this slot is first in the action queue.
                        if((app.btl_pha == 4 || app.btl_pha == KEY_DIR_18
                            || app.bcombo_ply_flg == true)
                           && app.btl_act_que_tbl[0] == party_idx)
                        {
                            menu_bup_draw_sub(app, x,y, work, 0, 1,
                                              work3, 0, -2);
                        }
                        else if(app.btl_end_flg == true)
                        {
                            menu_bup_draw_sub(app, x,y, work, 0, 3, work3, 0,
                                              -2);
                        }
                        else if(app.btl_chr_hp_max[party_idx]/5 > 
                                    app.btl_chr_hp[party_idx] || (flg&48896) != 0)
                        {
                            menu_bup_draw_sub(app, x,y, work, 0, 2, work3, 0,
                                              -2);
                        }
                        else 
                        {
                            menu_bup_draw_sub(app, x,y, work, 0, 0, work3, 0,
                                              -2);
                        }
                    }
                    stat_gage_draw(app, hp,max_hp,x+103,y+KEY_DIR_2,0);
                    stat_gage_draw(app, mp,max_mp,x+103,y+KEY_DIR_ASTER,1);
                }
                // Mode 12 prints the HP and MP numbers at unshifted positions, using the same
                // gray/red/white colour rule as the other layouts.
                if(mode == 12)
                {
                    setFont(0,KEY_DIR_6);
                    __setColor(app, 16768512);
                    setShadowColor(app, 0);
                    if(japan)
                    {
                        drawString_sub(app, "\uff28",x+100,y+1,8);
                        drawString_sub(app, "\uff30",x+100+14,y+1,8);
                        drawString_sub(app, "\uff2d",x+101,y+KEY_DIR_18,8);
                        drawString_sub(app, "\uff30",x+101+14,y+KEY_DIR_18,8);
                    }
                    else
                    {
                        drawString_sub(app, "H",x+100,y+1,8);
                        drawString_sub(app, "P",x+100+14,y+1,8);
                        drawString_sub(app, "M",x+101,y+KEY_DIR_18,8);
                        drawString_sub(app, "P",x+101+14,y+KEY_DIR_18,8);
                    }
                    color = 16777215;
                    if(hp <= 0)
                    {
                        color = 9737364;
                    }
                    else if(max_hp/5 > hp)
                    {
                        color = 16711680;
                    }
                    __setColor(app, color);
                    draw_kazu_str_sub(app, hp,1,x+101+78,y+1,1,8,12);
                    if(color != 9737364)
                    {
                        color = 16777215;
                    }
                    __setColor(app, color);
                    draw_kazu_str_sub(app, mp,1,x+101+78,y+KEY_DIR_18,1,8,12);
                    if(color != 9737364)
                    {
                        color = 16777215;
                    }
                    setFont(0,KEY_DIR_10);
                }
                // Status icons in mode 1 are drawn by btl_stat_ptn_draw instead of the menu icon
                // grid.
                if(mode == 1)
                {
                    btl_stat_ptn_draw(app, party_idx,x,y,flg);
                }
            }
        }
    }

    /// <summary>
    /// Fills have_item_list with skill numbers whose bit is set in the character's bit block at
    /// 602+chr*KEY_DIR_1. The list length is kept in have_item_list_max and is reset first.
    /// </summary>
    private void
    all_skill_list_set(GameLib app, int chr,int mode)
    {
        int i,up,a,uv,uaa;
        app.have_item_list_max = 0;
        // Mode 0 scans skill numbers 0–67, and any other mode scans 68–167; skill i is tested at
        // bit i+1, so skill 0 uses bit 1.
        if(mode == 0)
        {
            for(i = 0;i < 68;i++)
            {
                if(sint_bit_get(app, app.scr_hensu,602+chr*KEY_DIR_1,KEY_DIR_1,i+1)
                   != 0)
                {
                    app.have_item_list[app.have_item_list_max++] = (short)i;
                }
            }
        }
        else
        {
            for(i = 68;i < 168;i++)
            {
                if(sint_bit_get(app, app.scr_hensu,602+chr*KEY_DIR_1,KEY_DIR_1,i+1)
                   != 0)
                {
                    app.have_item_list[app.have_item_list_max++] = (short)i;
                }
            }
        }
    }

    /// <summary>
    /// Builds the list of equippable items for equipment kind mode and character soubi_chr (-1
    /// means any character), storing entries in have_item_list.
    /// </summary>
    private void
    soubi_list_set(GameLib app, int soubi_chr,int mode)
    {
        int i,a,b,c;
        int add = 0;
        // b is the item-type mask for this kind, looked up through soubi_type_tbl and then
        // item_type_tbl. An item qualifies when column 0 of its item_dat_tbl entry shares a bit
        // with b.
        b = item_type_tbl[soubi_type_tbl[mode]];
        app.have_item_list_max = 0;
        // When the character's slot for this kind is not -1, a 9999 entry goes first and add
        // becomes 1, so the sort below starts after it.
        if(app.scr_hensu[soubi_idx_tbl[mode]+soubi_chr] != -1)
        {
            app.have_item_list[app.have_item_list_max++] = 9999;
            add = 1;
        }
        if(mode==0)
        {
            // Weapons (mode 0) come from the inventory cells at scr_hensu[1700+i]. The low 8 bits
            // plus 100 give the item_dat_tbl row, and the stored entry is the inventory position
            // i, not the item number.
            for(i = 0;i < get_now_wep_have_max(app);i++)
            {
                if(app.scr_hensu[1700+i] != -1)
                {
                    c=(short)(app.scr_hensu[1700+i]&0xff)+100;
                    if((item_dat_tbl[c][0]&b) != 0)
                    {
                        // Bit soubi_chr of column 3 marks which characters may equip the item;
                        // soubi_chr == -1 skips this check.
                        if(soubi_chr == -1 || (item_dat_tbl[c][3]&(1<<soubi_chr
                                               )) != 0)
                        {
                            app.have_item_list[app.have_item_list_max++] = 
                               (short)i;
                        }
                    }
                }
            }
            // Only the weapon list is sorted, and only from index add onward, so a leading 9999
            // entry stays first.
            wep_sort_list(app, app.have_item_list,add,app.have_item_list_max);
        }
        else
        {
            // For the other kinds, the entries are item numbers 0–299 whose stock count
            // scr_flg[660+i] is positive.
            for(i = 0;i < 300;i++)
            {
                if(app.scr_flg[660+i] > 0)
                {
                    if((item_dat_tbl[i][0]&b) != 0)
                    {
                        if(soubi_chr == -1 || (item_dat_tbl[i][3]&(1<<soubi_chr)
                                               ) != 0)
                        {
                            app.have_item_list[app.have_item_list_max++] = 
                                (short)i;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Like soubi_list_set, but the list always starts with 9999 and soubi_chr must be a real
    /// character index, because the bit test has no -1 case.
    /// </summary>
    private void
    soubi_list_set_sub(GameLib app, int soubi_chr,int mode)
    {
        int i,a,b,c;
        b = item_type_tbl[soubi_type_tbl[mode]];
        app.have_item_list_max = 0;
        app.have_item_list[app.have_item_list_max++] = 9999;
        if(mode == 0)
        {
            for(i = 0;i < get_now_wep_have_max(app);i++)
            {
                if(app.scr_hensu[1700+i] != -1)
                {
                    c=(short)(app.scr_hensu[1700+i]&0xff)+100;
                    if((item_dat_tbl[c][0]&b) != 0)
                    {
                        if((item_dat_tbl[c][3]&(1<<soubi_chr)) != 0)
                        {
                            // For modes 0 and 1, when the character has something equipped (slot
                            // value ≥ 0), a candidate is kept only if column 1 of its entry equals
                            // column 1 of the equipped item's entry; mode 2 and above skip this
                            // match.
                            if(mode > 1
                               || app.scr_hensu[soubi_idx_tbl[mode]+soubi_chr
                                  ] < 0
                               || item_dat_tbl[c][1]
                                  == item_dat_tbl[app.scr_hensu[soubi_idx_tbl[
                                                      mode]+soubi_chr]][1])
                            {
                                app.have_item_list[app.have_item_list_max++] = 
                                    (short)i;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            for(i = 0;i < 300;i++)
            {
                if(app.scr_flg[660+i] > 0)
                {
                    if((item_dat_tbl[i][0]&b) != 0)
                    {
                        if((item_dat_tbl[i][3]&(1<<soubi_chr)) != 0)
                        {
                            if(mode > 1
                               || app.scr_hensu[soubi_idx_tbl[mode]+soubi_chr
                                  ] < 0
                               || item_dat_tbl[i][1]
                                  == item_dat_tbl[app.scr_hensu[soubi_idx_tbl[
                                                      mode]+soubi_chr]][1])
                            {
                                app.have_item_list[app.have_item_list_max++] = 
                                    (short)i;
                            }
                        }
                    }
                }
            }
        }
    }

    private int
    get_mag_zoku(GameLib app, int skl_no)
    {
        int n=-1;
        return n;
    }

    /// <summary>
    /// Builds use_zoku_tbl, a list of values for character chr, with use_zoku_max as its length;
    /// the list always ends with a 3.
    /// </summary>
    private void
    use_zoku_set(GameLib app,
                 int chr,int mode)
    {
        int zokuno,chrno,a,b;
        // The four source cells for a character are 864..867 plus chr*4, so each character owns
        // four consecutive cells.
        int[] item_zoku_tbl={864,865,866,867};
        app.use_zoku_max = 0;
        if(mode == 0 || mode == 2)
        {
            // Modes 0 and 2 collect each non -1 cell value once; the inner scan leaves b equal to
            // use_zoku_max only when the value is not yet listed.
            for(zokuno = 0;zokuno < 4;zokuno++)
            {
                if(app.scr_hensu[item_zoku_tbl[zokuno]+chr*4] != -1)
                {
                    for(b = 0;b < app.use_zoku_max;b++)
                    {
                        if(app.use_zoku_tbl[b] == app.scr_hensu[
                               item_zoku_tbl[zokuno]+chr*4])
                        {
                            break;
                        }
                    }
                    if(b == app.use_zoku_max)
                    {
                        // Mode 2 keeps only cells holding 1, while mode 0 keeps any listed value.
                        if(mode == 0 || app.scr_hensu[item_zoku_tbl[zokuno
                                           ]+chr*4] == 1)
                        {
                            app.use_zoku_tbl[app.use_zoku_max++] = 
                                app.scr_hensu[item_zoku_tbl[zokuno
                                    ]+chr*4];
                        }
                    }
                }
            }
            // If the character's party slot has equipment 242 (per chr_soubi_chk), or chr is 1,
            // the collected list is discarded and replaced with {0,1,2} in mode 0 or {1} in mode
            // 2.
            a = get_party_idx(app, chr);
            if(chr_soubi_chk(app, a,242) != 0 || chr == 1)
            {
                app.use_zoku_max = 0;
                if(mode == 0)
                {
                    app.use_zoku_tbl[app.use_zoku_max++] = 0;
                    app.use_zoku_tbl[app.use_zoku_max++] = 1;
                    app.use_zoku_tbl[app.use_zoku_max++] = 2;
                }
                else
                {
                    app.use_zoku_tbl[app.use_zoku_max++] = 1;
                }
            }
        }
        else
        {
            // Any mode other than 0 and 2 uses the fixed list {0,1,2}.
            app.use_zoku_max = 0;
            app.use_zoku_tbl[app.use_zoku_max++] = 0;
            app.use_zoku_tbl[app.use_zoku_max++] = 1;
            app.use_zoku_tbl[app.use_zoku_max++] = 2;
        }
        app.use_zoku_tbl[app.use_zoku_max++] = 3;
    }

    /// <summary>
    /// Rebuilds the item list for the current group selGrp and keeps the cursor itemIdx and the top
    /// row itemIdxSta valid. dsp is the number of visible rows and retu the number of columns.
    /// </summary>
    private void
    item_reset(GameLib app,
               int dsp,int retu,int mode)
    {
        int up,i,a;
        int[] item_kind_tbl={0,1,2,3,4};
        app.have_item_list_max = 0;
        // item_kind_tbl maps groups 0–4 to themselves, so selGrp is passed through unchanged for
        // those values.
        item_list_make(app, item_kind_tbl[app.selGrp]);
        if(mode == 0)
        {
            // Mode 0 scrolls by rows. a is the list length rounded up to a whole row: 7 items with
            // retu 2 give (7+1)/2*2 = 8.
            if(retu == 1)
            {
                a = app.have_item_list_max;
            }
            else
            {
                a = (app.have_item_list_max+retu-1)/retu*retu;
            }
            // When everything fits on one page, the cursor is moved back only if it now points one
            // past the end, as after the last item is used up.
            if(a < dsp*retu)
            {
                if(app.itemIdx > 0)
                {
                    if(app.itemIdx == app.have_item_list_max)
                    {
                        app.itemIdx--;
                    }
                }
            }
            else if(app.itemIdxSta+dsp*retu >= a)
            {
                if(app.itemIdxSta+dsp*retu != a)
                {
                    if(app.have_item_list_max%retu == 0)
                    {
                        app.itemIdxSta -= retu;
                        app.itemIdx -= retu;
                    }
                }
                if(app.itemIdx > 0)
                {
                    if(app.itemIdx >= app.have_item_list_max)
                    {
                        app.itemIdx--;
                    }
                }
            }
        }
        else
        {
            // Other modes scroll by whole pages. A list that fits in one page resets the top to 0;
            // otherwise an overrunning top snaps to a page boundary.
            if(app.have_item_list_max <= dsp*retu)
            {
                app.itemIdxSta = 0;
            }
            else if(app.itemIdxSta+dsp*retu > app.have_item_list_max)
            {
                app.itemIdxSta = app.have_item_list_max/(dsp*retu)*(dsp*retu);
                // When the count is an exact multiple of the page size the snap lands on the end
                // itself. For example, count 20, page 10 and top 20 give top 20, so the top steps
                // back to 10 and the cursor moves back by one.
                if(app.itemIdxSta == app.have_item_list_max)
                {
                    app.itemIdxSta -= dsp*retu;
                    app.itemIdx--;
                }
            }
            // The cursor is pulled back inside the list one step at a time; an empty list leaves
            // it unchanged.
            while(app.have_item_list_max > 0 && app.itemIdx >= app.
                  have_item_list_max)
            {
                app.itemIdx--;
            }
        }
    }

    /// <summary>
    /// Returns how many of item_no the party holds. Unless flg is non-zero, copies equipped by
    /// party members are included for items with type bits 1, 2, 4 or 256.
    /// </summary>
    private int
    get_have_item_num(GameLib app,int item_no,int flg)
    {
        int up,num,idx;
        // Negative item numbers count as 0. Items below 300 read their stock from scr_flg[660+n],
        // and higher numbers read from scr_flg[600+n-300].
        if(item_no < 0)
        {
            return 0;
        }
        if(item_no < 300)
        {
            num = app.scr_flg[660+item_no];
        }
        else
        {
            num = app.scr_flg[600+item_no-300];
        }
        if((item_dat_tbl[item_no][0]&263) != 0 && flg == 0)
        {
            int i,chr;
            // The equipment block is chosen from the type bits, with bit 2 checked first, then 4,
            // 256 and 512; an item with only bit 1 keeps block 514.
            idx = 514;
            if((item_dat_tbl[item_no][0]&2) != 0)
            {
                idx = 522;
            }
            else if((item_dat_tbl[item_no][0]&4) != 0)
            {
                idx = 530;
            }
            else if((item_dat_tbl[item_no][0]&256) != 0)
            {
                idx = 466;
            }
            else if((item_dat_tbl[item_no][0]&512) != 0)
            {
                idx = 594;
            }
            // Walks the six party slots at scr_hensu[269..274] and stops at the first empty one,
            // so members listed after a gap are not counted.
            for(i = 0;i < 6;i++)
            {
                chr = app.scr_hensu[269+i];
                if(chr < 0)
                {
                    break;
                }
                if(app.scr_hensu[idx+chr] == item_no)
                {
                    num++;
                }
                // Items using block 530 also match the 466 and 594 blocks, so one member can add
                // up to three copies.
                if(idx == 530)
                {
                    if(app.scr_hensu[466+chr] == item_no)
                    {
                        num++;
                    }
                    if(app.scr_hensu[594+chr] == item_no)
                    {
                        num++;
                    }
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Looks up a palette number for an image and a palette offset, returning -1 whenever the pair
    /// has no entry.
    /// </summary>
    private int
    bos_pal_num_get(GameLib app, int img_no,int pal_ofs)
    {
        int[][] pal_ofs_tbl2={new int[]{64,73},new int[]{65},
                              new int[]{-1},new int[]{-1},new int[]{-1},
                              new int[]{-1},new int[]{-1},new int[]{-1},
                              new int[]{-1},new int[]{-1}};
        int[][] pal_ofs_tbl={new int[]{48},new int[]{67,72},
                             new int[]{-1},new int[]{68},new int[]{-1},
                             new int[]{-1},new int[]{69},new int[]{-1},
                             new int[]{-1},new int[]{-1},new int[]{-1},
                             new int[]{-1},new int[]{70},new int[]{-1},
                             new int[]{71},new int[]{-1}};
        // Images below KEY_DIR_12 use pal_ofs_tbl but are also limited to indices below KEY_DIR_2;
        // an offset past the row's length returns -1.
        if(img_no < KEY_DIR_12)
        {
            if(KEY_DIR_2 <= img_no || pal_ofs_tbl[img_no].Length <= pal_ofs)
            {
                return -1;
            }
            return pal_ofs_tbl[img_no][pal_ofs];
        }
        else 
        {
            // Higher images are rebased by KEY_DIR_12 into pal_ofs_tbl2, which has 10 rows. Image
            // KEY_DIR_12 with offset 1 gives row 0, entry 1 = 73. Rows holding {-1} return -1 for
            // offset 0.
            img_no -= KEY_DIR_12;
            if(10 <= img_no || pal_ofs_tbl2[img_no].Length <= pal_ofs)
            {
                return -1;
            }
        }
        return pal_ofs_tbl2[img_no][pal_ofs];
    }

    /// <summary>
    /// Only while scr_msg_wait is 3 or mov_next_flg is set. Because &amp;&amp; binds tighter than
    /// ||, this returns true whenever no scripted movement is active, whatever num is; otherwise it
    /// needs num to be the player and the player to hold a move slot.
    /// </summary>
    private bool
    move_play_chk(GameLib app, int num)
    {
        if(app.scr_msg_wait == 3 || app.mov_next_flg == true)
        {
            if(app.move_act_flg == 0 || move_chr_chk(app, app.plyIdx) >= 0
               && num == app.plyIdx)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True during the same script states when any scripted movement is active or num holds a move
    /// slot.
    /// </summary>
    private bool
    move_char_chk(GameLib app, int num)
    {
        if(app.scr_msg_wait == 3 || app.mov_next_flg == true)
        {
            if(app.move_act_flg != 0 || move_chr_chk(app, num) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Frees all KEY_DIR_2 move slots and clears their path state, the active flag, the slot count
    /// and the pending after-move event.
    /// </summary>
    private void
    move_chr_init(GameLib app)
    {
        int i;
        for(i = 0;i < KEY_DIR_2;i++)
        {
            app.MoveChr[i] = -1;
            app.move_pos_idx[i] = 0;
            app.move_pos_cnt[i] = 0;
            app.move_lop_flg[i] = 0;
            app.move_wait_time[i] = 0;
            app.move_alpha_spd[i] = 0;
        }
        app.move_act_flg = app.move_chr_cnt = 0;
        app.move_lop_chr = -1;
        app.move_aft_eve = -1;
        app.npc_eve_req = -1;
    }

    /// <summary>
    /// Registers num in the first free move slot and returns its index. It returns -1 when num
    /// already has a slot (not that slot's index), when a character below 180 lacks bit 1 of
    /// gchr_flg, or when no slot is free. Numbers 180 and above skip the flag check.
    /// </summary>
    private int
    move_chr_make_idx_get(GameLib app, int num)
    {
        int idx;
        idx = move_chr_chk(app, num);
        if(idx == -1)
        {
            if(num < 180)
            {
                if((app.gchr_flg[num]&1) == 0)
                {
                    return -1;
                }
            }
            for(idx = 0;idx < KEY_DIR_2;idx++)
            {
                if(app.MoveChr[idx] == -1)
                {
                    app.MoveChr[idx] = num;
                    app.move_chr_cnt++;
                    return idx;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Linear search of MoveChr; returns the slot holding num, or -1.
    /// </summary>
    private int
    move_chr_chk(GameLib app, int num)
    {
        int i;
        for(i = 0;i < KEY_DIR_2;i++)
        {
            if(app.MoveChr[i] == num)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Releases every slot holding num and recounts move_chr_cnt from the slots that are still
    /// occupied.
    /// </summary>
    private void
    move_chr_kill(GameLib app, int num)
    {
        int i;
        app.move_chr_cnt = 0;
        for(i = 0;i < KEY_DIR_2;i++)
        {
            if(app.MoveChr[i] == num)
            {
                // For characters below 180, the speed saved in move_chr_spd_mem is restored and
                // the move direction is set to the facing. A pending after-move event for this
                // character is handed to npc_eve_req.
                if(num < 180)
                {
                    if(num == app.plyIdx)
                    {
                        if(app.worpWalk != 0)
                        {
                            app.worpWalk = 0;
                        }
                    }
                    if(app.move_aft_eve == num)
                    {
                        app.npc_eve_req = app.move_aft_eve;
                        app.move_aft_eve = -1;
                    }
                    app.gchr_spd[num] = app.move_chr_spd_mem[i];
                    app.gchr_move_muki[num] = app.gchr_muki[num];
                }
                app.MoveChr[i] = -1;
                app.move_pos_idx[i] = app.move_pos_cnt[i] = 0;
                app.move_alpha_spd[i] = 0;
            }
            else if(app.MoveChr[i] != -1)
            {
                app.move_chr_cnt++;
            }
        }
        // When no slot remains, movement is marked inactive and the loop character is cleared.
        if(app.move_chr_cnt == 0)
        {
            app.move_act_flg = 0;
            app.move_lop_chr = -1;
        }
    }

    /// <summary>
    /// Drives the scripted camera each frame. It prefers a move slot registered under 201 and falls
    /// back to 200, and does nothing outside the script states checked first.
    /// </summary>
    private void
    view_scrl_ctrl(GameLib app)
    {
        int idx,i,j,a,b,work,spdx,spdy;
        short w;
        if(app.scr_msg_wait != 3 && app.mov_next_flg != true)
        {
            return;
        }
        i = 201;
        idx = move_chr_chk(app, i);
        if(idx == -1)
        {
            i = 200;
            idx = move_chr_chk(app, i);
        }
        if(idx != -1)
        {
            // Until the view reaches its target, each axis moves by at most view_spd with the sign
            // kept. With dx = -13 and view_spd 4 the view moves -4 this frame. The differences are
            // cut to short first.
            if(app.view_x != app.view_object_x || app.view_y != app.
               view_object_y)
            {
                w = (short)(app.view_object_x-app.view_x);
                j = w;
                work = w;
                w = (short)(app.view_object_y-app.view_y);
                a = w;
                spdy = w;
                if(work < 0)
                {
                    work *= -1;
                }
                if(spdy < 0)
                {
                    spdy *= -1;
                }
                if(work > app.view_spd)
                {
                    work = app.view_spd;
                }
                if(spdy > app.view_spd)
                {
                    spdy = app.view_spd;
                }
                if(j < 0)
                {
                    work *= -1;
                }
                if(a < 0)
                {
                    spdy *= -1;
                }
                app.view_x += work;
                app.view_y += spdy;
            }
            else if(app.move_wait_time[idx] > 0)
            {
                app.move_wait_time[idx]--;
                if(app.scr_flg[136] == 2)
                {
                    app.move_wait_time[idx] = 0;
                }
            }
            else if(app.move_pos_idx[idx] < app.move_pos_cnt[idx])
            {
                work = app.move_pos_x[idx][app.move_pos_idx[idx]];
                spdy = app.move_pos_y[idx][app.move_pos_idx[idx]];
                if(i == 201)
                {
                    work = scroll_base_x_get(app, work,60);
                    spdy = scroll_base_y_get(app, spdy,60);
                }
                app.view_object_x = work;
                app.view_object_y = spdy;
                if(app.move_jmp[idx][app.move_pos_idx[idx]] != 0)
                {
                    app.view_x = work;
                    app.view_y = spdy;
                }
                app.view_spd = app.move_spd[idx][app.move_pos_idx[idx]];
                app.move_wait_time[idx] = app.move_wait[idx][
                    app.move_pos_idx[idx]];
                app.move_pos_idx[idx]++;
                // The camera is released right after its last waypoint only when it has no loop,
                // no wait, and the view is already at the target, as after a jump; otherwise the
                // later branches handle the end.
                if(app.move_lop_flg[idx] == 0 && app.move_wait_time[idx] == 0
                   && app.move_pos_idx[idx] >= app.move_pos_cnt[idx] && 
                       app.view_x == app.view_object_x && app.view_y == 
                           app.view_object_y)
                {
                    move_chr_kill(app, i);
                }
            }
            else if(app.move_lop_flg[idx] != 0)
            {
                app.move_pos_idx[idx] = 0;
            }
            else 
            {
                move_chr_kill(app, i);
            }
        }
    }
    /// <summary>
    /// Prepares the world-map menu: the world is the current one unless zukan_jump_flg is positive,
    /// in which case flag value minus one is used. It loads that world's map image, sets both map
    /// scales and the title, and stores the current quest in scr_hensu[765].
    /// </summary>
    void
    world_map_show_init(GameLib app)
    {
        int up,nowWorld,uv;
        nowWorld = get_now_world(app);
        if(app.zukan_jump_flg > 0)
        {
            nowWorld = app.zukan_jump_flg-1;
        }
        image_ptn_set_name_png(app, "set",1,null,-1,
                               world_map_img_tbl[nowWorld],KEY_ALL_WORK_IDX);
        app.map_scale_f = 0.05776353F;
        app.map_scale_f2 = 0.05488095F;
        if(japan)
        {
            app.menu_title = "\u4e16\u754c\u5730\u56f3";
        }
        else
        {
            app.menu_title = "World map";
        }
        app.scr_hensu[765] = get_now_quest(app, app.scr_flg,0);
    }

}
