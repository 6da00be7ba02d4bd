/*
 * Draws the details of one skill and works out skill stars and whether a character meets a skill's
 * element rule. It also draws a row of page tabs and turns taps on them into a choice, and runs
 * the farm menu's three plots. menu_farm_init resets the menu's cursor state and registers
 * menu_farm_ctrl, menu_farm_draw and menu_farm_ret through add_menu. Each plot p keeps its seed at
 * scr_hensu[3594+p], its product id at [3597+p] and its yield at [3600+p], and sys_save[130+p]
 * marks it locked. menu_farm_ctrl sends each action (potion harvest, unlock, planting) through a
 * yes/no window, tracked by bit 0x20000000 of mnuFlg and by selOpt. Harvests wait for requested
 * effects to finish before the crop is handed over.
 */
using UnityEngine;

public partial class gameSystem
{
    /// <summary>
    /// Skills numbered 68 and up keep their level and EXP in shared slots starting at
    /// scr_hensu[1155] and [1187]. Lower skills use per-character blocks of 68 entries starting at
    /// 3050 (level) and 3322 (EXP). Stored levels are zero-based and shown plus one. The MP cost is
    /// looked up through app.show_chr, while the level blocks use the show_chr parameter.
    /// </summary>
    private void skill_data_draw(gameSystem.GameLib app, int xw, int yw, int show_chr, int skill_no, int rgb_col)
    {
        // cid is the row into the per-character blocks. For example, cid 2 and skill 5 read the
        // level from scr_hensu[3050 + 136 + 5] = 3191 and the EXP from scr_hensu[3463].
        int cid = app.scr_hensu[269 + show_chr];
        if (japan)
        {
            drawString_sub(app, "ＭＰ", xw + 291 - KEY_DIR_2, yw + KEY_DIR_11 - KEY_DIR_2, 8, KEY_DIR_6);
            draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[skill_no][0], skill_no), 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 - KEY_DIR_2, 1, 8, KEY_DIR_2);
            drawString_sub(app, "ＬＶ", xw + 60 - 8, yw + KEY_DIR_11 + KEY_DIR_2, 8, KEY_DIR_6);
        }
        else
        {
            drawString_sub(app, "MP", xw + 291 - KEY_DIR_2, yw + KEY_DIR_11 - KEY_DIR_2, 8, KEY_DIR_6);
            draw_kazu_str_sub(app, ace_shouhi_sp_get(app, app.show_chr, skill_data_tbl[skill_no][0], skill_no), 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 - KEY_DIR_2, 1, 8, KEY_DIR_2);
            drawString_sub(app, "Lv", xw + 60 - 8, yw + KEY_DIR_11 + KEY_DIR_2, 8, KEY_DIR_6);
        }
        // The stored level is zero-based, so a stored 0 is drawn as level 1.
        if (skill_no >= 68)
        {
            draw_kazu_str_sub(app, app.scr_hensu[1155 + (skill_no - 68)] + 1, 1, xw + 60 - 8 + 58, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
        }
        else
        {
            draw_kazu_str_sub(app, app.scr_hensu[3050 + cid * 68 + skill_no] + 1, 1, xw + 60 - 8 + 58, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
        }
        if (japan) drawString_sub(app, "ＥＸＰ", xw + 196, yw + KEY_DIR_11 + KEY_DIR_2, 8, KEY_DIR_6);
        else drawString_sub(app, "EXP", xw + 196, yw + KEY_DIR_11 + KEY_DIR_2, 8, KEY_DIR_6);

        // Once the displayed level reaches 99 (stored 98 or more), both sides of the slash are
        // filled by minus_draw_str instead of numbers. Below that, the left number is the current
        // EXP and the right number is skl_next_exp_tbl[skill_no].
        if (skill_no >= 68)
        {
            // This uses the same +1 level as the one drawn above, so the cap test matches what the
            // player sees.
            if (app.scr_hensu[1155 + (skill_no - 68)] + 1 >= 99)
            {
                if (japan)
                {
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "／", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                }
                else
                {
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "/", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                }
            }
            else
            {
                if (japan)
                {
                    // The value drawn at the rightmost x is the next-level EXP. The current EXP is
                    // drawn KEY_DIR_SHARP+8 further left, and the slash sits between them.
                    draw_kazu_str_sub(app, skl_next_exp_tbl[skill_no], 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "／", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    draw_kazu_str_sub(app, app.scr_hensu[1187 + (skill_no - 68)], 1, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                }
                else
                {
                    draw_kazu_str_sub(app, skl_next_exp_tbl[skill_no], 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "/", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    draw_kazu_str_sub(app, app.scr_hensu[1187 + (skill_no - 68)], 1, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                }
            }
        }
        else
        {
            // Same layout as the shared-slot branch, except that level and EXP come from the
            // character's 68-entry rows at 3050 and 3322.
            if (app.scr_hensu[3050 + cid * 68 + skill_no] + 1 >= 99)
            {
                if (japan)
                {
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "／", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                }
                else
                {
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "/", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    minus_draw_str(app, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 2, 1, 8, KEY_DIR_2);
                }
            }
            else
            {
                if (japan)
                {
                    draw_kazu_str_sub(app, skl_next_exp_tbl[skill_no], 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "／", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    draw_kazu_str_sub(app, app.scr_hensu[3322 + cid * 68 + skill_no], 1, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                }
                else
                {
                    draw_kazu_str_sub(app, skl_next_exp_tbl[skill_no], 1, xw + 360 - KEY_DIR_2 + 4, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                    drawString_sub(app, "/", xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_18 - 4, yw + KEY_DIR_11 + KEY_DIR_2, 8);
                    draw_kazu_str_sub(app, app.scr_hensu[3322 + cid * 68 + skill_no], 1, xw + 360 - KEY_DIR_2 + 4 - KEY_DIR_SHARP - 8, yw + KEY_DIR_11 + KEY_DIR_2, 1, 8, KEY_DIR_2);
                }
            }
        }
        // The name is placed 14 above the KEY_DIR_11 baseline, over the MP line. The Japanese and
        // English name tables are indexed by the same skill number.
        if (japan) drawString_sub(app, skill_name_tbl[skill_no], xw + 60 - 8, yw + KEY_DIR_11 - 14, 8);
        else drawString_sub(app, e_skill_name_tbl[skill_no], xw + 60 - 8, yw + KEY_DIR_11 - 14, 8);
        // The icon is drawn last with rgb_col passed through, so the caller can tint it, for
        // example to grey out an unusable skill.
        draw_ptn_sub2(app, get_skill_icon(skill_no), xw + KEY_DIR_SC_DN, yw + KEY_DIR_3, 60, 60, 0, 100, rgb_col, 0, 0, 0, 0, 0, 0);
    }

    /// <summary>
    /// Returns a star index for a skill, chosen by field 8 of skill_data_tbl. KEY_DIR_24 gives
    /// field 11 divided by 10 (35 gives 3). KEY_DIR_30 gives half or all of the power table's
    /// length. Any other value places the skill's computed power within a threshold table.
    /// </summary>
    private int skl_star_num_get(gameSystem.GameLib app, int skl_no, int pow_mode, int chr_idx)
    {
        int skl_iryoku_tbl_n;
        int idx;
        int i, j;

        // Both threshold tables are walked with skl_iryoku_tbl's length, so mag_iryoku_tbl needs
        // at least that many entries.
        skl_iryoku_tbl_n = skl_iryoku_tbl.Length;

        if (skill_data_tbl[skl_no][8] == KEY_DIR_24)
        {
            idx = skill_data_tbl[skl_no][11] / 10;
        }
        else if (skill_data_tbl[skl_no][8] == KEY_DIR_30)
        {
            if (skill_data_tbl[skl_no][11] == 0)
            {
                // Integer halving: a 7-entry table gives 3.
                idx = skl_iryoku_tbl_n / 2;
            }
            else {
                idx = skl_iryoku_tbl_n;
            }
        }
        else
        {
            // When btl_com_dat_get returns 9, the skill table is used; otherwise the magic table
            // is used. In both cases the search finds the first threshold at or above the power i.
            int flg = btl_com_dat_get(app, skl_no);
            i = skl_pw_data_get(app, skl_no, chr_idx, pow_mode);
            for (j = 0; j < skl_iryoku_tbl_n; j++)
            {
                if (flg == 9)
                {
                    if (skl_iryoku_tbl[j] >= i) break;
                }
                else
                {
                    if (mag_iryoku_tbl[j] >= i) break;
                }
            }
            // The result is one-based. With thresholds {10,20,30} and power 15, j stops at 1 and
            // idx is 2. A power above every threshold leaves j at the table length, so idx is
            // length+1.
            idx = j + 1;
        }
        return idx;
    }

    /// <summary>
    /// Returns 1 when character chr may use skill_no's element, and 0 otherwise. The character's
    /// four slots sit at scr_hensu[864+chr*4 .. 867+chr*4]. Slot 0 passes on a plain match with the
    /// element. Slots 1 to 3 pass only if their level reaches skill_data_tbl[skill_no][6]. The
    /// check also passes when equipment 242 is fitted, for character 1, or for skills from
    /// KEY_DIR_19 up to 67.
    /// </summary>
    private int chr_zoku_chk(gameSystem.GameLib app, int chr, int skill_no)
    {
        // The five base offsets are 8 apart, and each is indexed by chr. A slot value of 2 for chr
        // 3 reads scr_hensu[912+3] = scr_hensu[915].
        int[] buki_tp_work_tbl =
        {
            896,
            904,
            912,
            920,
            928,
        };
        int narabi_idx, zoku;
        int lv1 = 0, lv2 = 0, lv3 = 0;

        narabi_idx = btl_narabi_idx_get(app, chr);
        zoku = skill_zoku_get(skill_no);

        // A slot holding -1 is empty and keeps its level at 0. Any other value both names the
        // slot's element and indexes buki_tp_work_tbl, so it must be 0 to 4.
        if (app.scr_hensu[865 + chr * 4] != -1)
        {
            // The level is the stored value plus one, capped by the limit for that slot: 840+chr,
            // 848+chr or 856+chr. A stored 6 with a cap of 5 gives level 5.
            lv1 = app.scr_hensu[buki_tp_work_tbl[app.scr_hensu[865 + chr * 4]] + chr] + 1;
            if (lv1 > app.scr_hensu[840 + chr])
            {
                lv1 = app.scr_hensu[840 + chr];
            }
        }
        if (app.scr_hensu[866 + chr * 4] != -1)
        {
            lv2 = app.scr_hensu[buki_tp_work_tbl[app.scr_hensu[866 + chr * 4]] + chr] + 1;
            if (lv2 > app.scr_hensu[848 + chr])
            {
                lv2 = app.scr_hensu[848 + chr];
            }
        }
        if (app.scr_hensu[867 + chr * 4] != -1)
        {
            lv3 = app.scr_hensu[buki_tp_work_tbl[app.scr_hensu[867 + chr * 4]] + chr] + 1;
            if (lv3 > app.scr_hensu[856 + chr])
            {
                lv3 = app.scr_hensu[856 + chr];
            }
        }

        // The conditions are checked in order, and any one that holds returns 1.
        if (app.scr_hensu[864 + chr * 4] == zoku || (app.scr_hensu[865 + chr * 4] == zoku && lv1 >= skill_data_tbl[skill_no][6])
                                         || (app.scr_hensu[866 + chr * 4] == zoku && lv2 >= skill_data_tbl[skill_no][6])
                                         || (app.scr_hensu[867 + chr * 4] == zoku && lv3 >= skill_data_tbl[skill_no][6])
                                         || chr_soubi_chk(app, narabi_idx, 242) != 0 || chr == 1
                                         || (skill_no >= KEY_DIR_19 && skill_no < 68))
        {
            return 1;
        }

        return 0;
    }


    /// <summary>
    /// Draws max tabs centred on x, ofx apart, each using pattern 193 stretched to width. The left
    /// edge of tab i is x - width/2 - (max-1)*(ofx/2) + i*ofx. With x 480, width 120, ofx 140 and
    /// max 3, the edges are 280, 420 and 560. page_window_touch_ctrl uses the same geometry for its
    /// hit tests.
    /// </summary>
    private void page_window_draw(gameSystem.GameLib app, int x, int y, int width, int ofx, int max, int sel, int add, int dist)
    {
        int i;
        // Horizontal scale as a percentage of the pattern's own width. Width 120 on a 60-pixel
        // pattern gives 200. The pattern width must not be zero.
        int scl = width * 100 / get_ptn_width(app, 193);

        // While add is nonzero, a green bar is drawn under sel, shifted left by ofx*add/dist. The
        // 65535 factors keep precision through the integer division. With ofx 140, dist 10 and add
        // 5, the shift is 70, which is half a tab.
        if (add != 0)
        {
            __setColor(app, 0x00ff00);
            _fillRect(x - width / 2 - (max - 1) * (ofx / 2) + sel * ofx - ofx * 65535 / dist * add / 65535 + 6, y + 6, width - KEY_DIR_SC_UP, KEY_DIR_2);
        }
        for (i = 0; i < max; i++)
        {
            // When the row is at rest, the selected tab gets a fill whose green channel follows
            // icade_col_par_get's percentage, with full alpha. It is drawn before the tab pattern,
            // so the pattern lies over it.
            if (i == sel && add == 0)
            {
                fillRectRGB(x - width / 2 - (max - 1) * (ofx / 2) + i * ofx + 6, y + 6, width - KEY_DIR_SC_UP, KEY_DIR_2, (255 * icade_col_par_get() / 100 & 255) << 8 | 0 | unchecked((int)0xff000000), 0, 1);
            }
            draw_ptn_sub2(app, 193, x - width / 2 - (max - 1) * (ofx / 2) + i * ofx, y, scl, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
        }

    }

    /// <summary>
    /// -1 in both fields means no finger is being tracked. Call this before the first
    /// page_window_touch_ctrl so that stale values are not taken as a press.
    /// </summary>
    private void page_window_touch_init(gameSystem.GameLib app)
    {
        page_window_touch_id = -1;
        page_window_touch_idx = -1;
    }

    /// <summary>
    /// Returns the chosen tab number plus one, or 0. A choice is reported only when a tracked
    /// finger lifts while its last position is over the tab its press began on. Up to three touch
    /// slots are scanned. The hit boxes follow page_window_draw's layout, are 28 high and are
    /// shifted by the screen offset.
    /// </summary>
    private int page_window_touch_ctrl(gameSystem.GameLib app, int x, int y, int width, int ofx, int max, int sel)
    {
        int i;
        int idx = 0;
        int ofs;
        int ret = 0;
        x += screen_ofx;
        y += screen_ofy;
        for (i = 0; i < 3; i++)
        {
            // A slot counts only on the frame its press begins: a current position exists but
            // there was none last frame.
            if (touch_pos_x[i] != -1 && last_touch_pos_x[i] == -1)
            {
                if (page_window_touch_id == -1 || page_window_touch_id == i)
                {
                    for (idx = 0; idx < max; idx++)
                    {
                        ofs = x - width / 2 - (max - 1) * (ofx / 2) + idx * ofx;
                        // A new press is matched by where it first landed. Once a finger is
                        // tracked, its current position may also match.
                        if (first_touch_pos_x[i] > ofs&& first_touch_pos_x[i] < ofs + width && first_touch_pos_y[i] > y && first_touch_pos_y[i] < y + 28)
                        {
                            break;
                        }
                        if (page_window_touch_id != -1 && touch_pos_x[i] > ofs && touch_pos_x[i] < ofs + width && touch_pos_y[i] > y && touch_pos_y[i] < y + 28)
                        {
                            break;
                        }
                    }
                    // idx < max means a tab was hit, so the scan stops with i naming that slot.
                    if (idx < max) break;
                }
            }
        }
        // A hit with nothing tracked starts tracking that finger and tab. A hit on a different tab
        // clears the tab to -1, so the tap can no longer produce a choice. While the tracked
        // finger stays down with no new press, neither branch runs and the state is kept.
        if (i < 3)
        {
            if (page_window_touch_id == -1)
            {
                page_window_touch_id = i;
                page_window_touch_idx = idx;
            }
            else if (page_window_touch_idx != -1 && page_window_touch_idx != idx)
            {
                page_window_touch_idx = -1;
            }
        }
        else if (page_window_touch_id == -1 || touch_pos_x[page_window_touch_id] == -1)
        {
            // No new press this frame and no tracked finger still down. The selection is taken
            // only if the tracked finger's last position lies over the same tab it started on.
            if (page_window_touch_idx != -1)
            {
                // Only the tracked slot is tested, using its last-frame position, because its
                // current position is already -1 after lifting.
                for (i = 0; i < 3; i++)
                {
                    if (last_touch_pos_x[i] != -1 && page_window_touch_id == i)
                    {
                        for (idx = 0; idx < max; idx++)
                        {
                            ofs = x - width / 2 - (max - 1) * (ofx / 2) + idx * ofx;
                            if (last_touch_pos_x[i] > ofs && last_touch_pos_x[i] < ofs + width && last_touch_pos_y[i] > y && last_touch_pos_y[i] < y + 28)
                            {
                                break;
                            }
                        }
                        // The release must fall on the same tab that was pressed. Sliding off to
                        // another tab or off the row gives no result.
                        if (idx < max && page_window_touch_idx == idx)
                        {
                            break;
                        }
                    }
                }

                // Adding one keeps 0 free to mean no choice, so tab 0 returns 1.
                if (i < 3)
                {
                    ret = page_window_touch_idx + 1;
                }
            }
            // Tracking is always reset here, so each tap produces at most one result.
            page_window_touch_id = -1;
            page_window_touch_idx = -1;
        }
        return ret;
    }


    /// <summary>
    /// Puts the farm menu into its plot-selection state, with the cursor on plot 0, no confirmation
    /// pending and no harvest effect running. The menu is registered with add_menu only at the end,
    /// after the swipe, tab-touch and 2D-request state and the image set are ready.
    /// </summary>
    private void menu_farm_init(gameSystem.GameLib app)
    {
        app.show_quest = (sbyte)app.selSys;			//app.selSys依存値とする
        app.sftKeyChg = 3;
        app.sftKeyChg2 = 0;
        app.selCurPos = 0;
        app.itemIdx = 0;
        app.itemIdxSta = 0;
        app.genCnt = 0;
        app.selAsk = 0;
        app.selOdr = 0;
        app.selOpt = 0;
        app.farm_efe_set = 0;

        if (japan)
        {
            app.menu_title = "ＦＡＲＭ";
        }
        else
        {
            app.menu_title = "Farm";
        }

        menu_flick_init(app);//スワイプ用追加パラメータ初期化
        page_window_touch_init(app);

        draw_2d_req_init(app);
        app.sub_cock_draw_cancel_flg = 1;
        sel_ctrl_sub_init(app, 1, app.selCurPos, 3, 1, 1);					//移動制御の初期化

        // The plot timers are checked before the first frame, so menu_farm_ctrl sees current
        // growth times.
        ueki_time_reset_chk(app);

        image_ptn_set_name_png(app, "set", KEY_DIR_31, sys02_ptn, 318, KEY_DIR_4, KEY_ALL_WORK_IDX);
        add_menu(menu_farm_ctrl, menu_farm_draw, menu_farm_ret);
    }


    /// <summary>
    /// Runs one frame of farm input. Bit 0x20000000 of mnuFlg clear means selection mode. Within
    /// that mode, a pending harvest effect comes first; otherwise genCnt 0 is the plot row and
    /// genCnt 1 is the seed list. With the bit set, the yes/no window handles input, and selOpt
    /// names the pending action: 1 is a potion harvest, 2 unlocks a plot, 4 plants a seed.
    /// </summary>
    private void menu_farm_ctrl(gameSystem.GameLib app)
    {
        int jad = 0;
        int i, w;
        int kakutei, kakutei_tp, kakutei_ij;
        short syuunin, syukaku_wk;

        if ((app.mnuFlg & 0x20000000) == 0)
        {
            // While the harvest effect plays, sftKeyChg is 0 and no other input is read. The crop
            // is granted only on a frame where req_efe_idx has dropped back to 0.
            if (app.farm_efe_set != 0)
            {
                app.sftKeyChg = 0;

                if (req_efe_idx == 0)
                {
                    app.selOpt = 0;
                    app.dialogFlg = 2;
                    app.farm_efe_set = 0;
                    app.sftKeyChg = 3;


                    // A product id of 100 or more is a weapon, added one at a time. Lower ids are
                    // items whose yield is in scr_hensu[3600+p]. Both paths then empty the plot by
                    // zeroing its seed.
                    if (app.scr_hensu[3597 + app.selCurPos] >= 100)
                    {
                        if (japan) dialog(app, item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + "　を収穫した！");
                        else dialog(app, e_item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + " harvested!");
                        add_have_wep_item(app, app.scr_hensu[3597 + app.selCurPos], 0, new short[] { 000, 0x09, 0x1e });
                        app.scr_hensu[3594 + app.selCurPos] = 0;

                        Update_Counter(app, 1037, 1);//農場で成果物を収穫した数
                        Update_Counter(app, 1049, 1);//農場で収穫した成果物
                    }
                    else
                    {
                        if (japan) dialog(app, item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + "　を" + get_str_large_num(app, app.scr_hensu[3600 + app.selCurPos], 1) + "個収穫した！");
                        else dialog(app, e_item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + " (x" + get_str_large_num(app, app.scr_hensu[3600 + app.selCurPos], 1) + ") harvested!");

                        // item_chk_cnt is set to the yield before item_chk runs. Counter 1037 gets
                        // that yield, while a weapon harvest adds 1.
                        app.item_chk_cnt = app.scr_hensu[3600 + app.selCurPos];
                        Update_Counter(app, 1037, app.item_chk_cnt);//農場で成果物を収穫した数
                        Update_Counter(app, 1049, 1);//農場で収穫した成果物

                        item_chk(app, app.scr_hensu[3597 + app.selCurPos], 1);
                        app.scr_hensu[3594 + app.selCurPos] = 0;
                    }

                    analytics_send_idx(app, KEY_DIR_ASTER, 1);
                    syuukaku_time_keep(app);
                }
            }
            else if (app.genCnt == 0)
            {
                // The number keys are read only when none of the listed hold bits are down, so
                // held directions don't mix with key presses.
                if ((((app.joyCnt & (0x0001L | 0x0008L | 0x0040L | 0x0080L | 0x0400L)))) == 0)
                {
                    if ((((app.joyTrg & (0x0004000L | 0x0008000L | 0x0010000L)))) != 0)//1,2,3
                    {
                        syuunin = app.selCurPos;
                        // The mask includes 0x0020000 as well as the three trigger bits. Pressing
                        // the plot that is already selected acts as confirm through jad.
                        app.selCurPos = (short)get_sc_key_idx(app.joyTrg & (0x0004000L | 0x0008000L | 0x0010000L | 0x0020000L));

                        if (syuunin == app.selCurPos)
                        {
                            jad = 1;
                        }
                        else
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);
                            sel_ctrl_sub_init(app, 1, app.selCurPos, 3, 1, 1);		//移動制御の初期化
                        }
                    }
                }
                if ((((((app.joyTrg & _KEY_DIR_SELECT)) != 0)) || jad == 1))
                {
                    snd_req_sub(app, KEY_DIR_9, 1);

                    // A nonzero sys_save[130+p] means the plot is locked. Confirming on it offers
                    // an unlock paid in alchemy stones, and only if kakin_hensu holds at least
                    // KEY_DIR_ANA_ALL.
                    if (app.sys_save[(130 + app.selCurPos)] == 0)
                    {
                        // The seed slot holds a planted seed id of KEY_DIR_14 or more, or 0 once
                        // harvested. A smaller value means an empty plot, so the seed list opens
                        // instead.
                        if (app.scr_hensu[3594 + app.selCurPos] >= KEY_DIR_14)//作物が収穫状態か？
                        {

                            //収穫できる状態なので、BOX中央のボタンによって行動を分ける
                            //成長剤Ｚを使って収穫する
                            kakutei = ueki_time_get(app, app.selCurPos, 0);
                            kakutei_tp = ueki_time_get(app, app.selCurPos, 1);
                            kakutei_ij = ueki_time_get(app, app.selCurPos, 2);

                            syukaku_wk = (short)kakutei;//syukaku_wk:必要な成長剤Ｚの数
                            if ((((kakutei_tp) != 0) || ((kakutei_ij) != 0)))
                            {
                                syukaku_wk++;
                            }
                            if (((((((kakutei) == 0) && ((kakutei_tp) == 0))) && ((kakutei_ij) == 0))))
                            {
                                // A ready harvest is refused when a weapon would exceed the weapon
                                // limit, or when the held count plus the yield would reach 99.
                                // With 95 held and a yield of 4, the total is 99, so the harvest
                                // is refused.
                                if (((app.scr_hensu[3597 + app.selCurPos] >= 100) && (get_have_wep_num(app) >= get_now_wep_have_max(app))))
                                {
                                    app.selOpt = 0;
                                    app.dialogFlg = 2;

                                    if (japan)
                                    {
                                        app.diaSubStr = "所持数を減らしてから収穫してください。";
                                        dialog(app, "武器これ以上持てません！");
                                    }
                                    else
                                    {
                                        app.diaSubStr = "Reduce what you own before harvesting this.";
                                        dialog(app, "You can't carry any more weapons!");
                                    }

                                }
                                else if (((app.scr_hensu[3597 + app.selCurPos] < 100) && (((get_have_item_num(app, app.scr_hensu[3597 + app.selCurPos], 1) + app.scr_hensu[3600 + app.selCurPos])) >= 99)))
                                {
                                    app.selOpt = 0;
                                    app.dialogFlg = 2;


                                    if (japan)
                                    {
                                        app.diaSubStr = "所持数を減らしてから収穫してください。";
                                        dialog(app, item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + "はこれ以上収穫できません！");
                                    }
                                    else
                                    {
                                        app.diaSubStr = "Reduce what you own before harvesting this!";
                                        dialog(app, e_item_nam_tbl[app.scr_hensu[3597 + app.selCurPos]] + ": you can't harvest any more!");
                                    }

                                }
                                else
                                {
                                    // Starts the deferred harvest. Two effects are requested, and
                                    // req_efe_idx counts each one. x is 480 + screen_ofx + (p*280
                                    // - 280), which gives 200, 480 and 760 for plots 0, 1 and 2.
                                    // Weapons and yields of 6 or more use the larger effect set.
                                    // The second effect depends on the language.
                                    app.sftKeyChg = 0;
                                    app.farm_efe_set = 1;
                                    draw_2d_req_init(app);

                                    if ((((app.scr_hensu[3597 + app.selCurPos]) >= 100)
                                          || (((app.scr_hensu[3600 + app.selCurPos]) >= 6))))//武器OR６個以上収穫か？
                                    {
                                        draw_2d_req(app, 434, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        req_efe_idx++;
                                        if (japan) draw_2d_req(app, 436, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        else draw_2d_req(app, 451, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        req_efe_idx++;
                                    }
                                    else
                                    {
                                        draw_2d_req(app, 433, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        req_efe_idx++;
                                        if (japan) draw_2d_req(app, 435, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        else draw_2d_req(app, 450, 480 + screen_ofx + ((app.selCurPos * 280 - 280)), 320 + screen_ofy + 80);
                                        req_efe_idx++;
                                    }
                                }
                            }
                            else
                            {
                                // Enough potions opens the yes/no window with selOpt 1 and the
                                // cursor on No (selOdr 0). The potions are only taken after Yes is
                                // chosen.
                                if (get_have_item_num(app, 339, 1) >= syukaku_wk)//成長剤Ｚの所持数は足りているか？
                                {
                                    app.selOpt = 1;
                                    app.selAsk = 1;
                                    app.selOdr = 0;
                                    app.mnuFlg |= 0x20000000;
                                }
                                else
                                {
                                    app.dialogFlg = 2;
                                    app.dia_str_col_num = 1;

                                    if (japan)
                                    {
                                        app.diaSubStr = "成長剤ＺはメニューのＳＨＯＰからも購入できます。";
                                        dialog(app, "所持している成長剤Ｚが足りません！");
                                    }
                                    else
                                    {
                                        app.diaSubStr = "Growth Potion Z can be purchased from Menu ⇒ Shop.";
                                        dialog(app, "You don't have enough Growth Potion Z!");
                                    }

                                }
                            }
                        }
                        else
                        {
                            //種を植える
                            app.selOpt = 3;
                            // The seed list holds every seed id from KEY_DIR_14 to KEY_DIR_23
                            // whose count at scr_flg[660+id] is positive. The list is in id order,
                            // and genCnt 1 moves control to it.
                            app.genCnt = 1;
                            app.itemIdx = 0;
                            app.itemIdxSta = 0;

                            app.have_item_list_max = 0;
                            for (i = KEY_DIR_14; i <= KEY_DIR_23; i++)
                            {
                                if (app.scr_flg[660 + i] > 0)
                                {
                                    app.have_item_list[app.have_item_list_max++] = (short)i;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (sint_get(app, app.kakin_hensu, 0) >= KEY_DIR_ANA_ALL)
                        {
                            app.selOpt = 2;
                            app.selAsk = 1;
                            app.selOdr = 0;
                            app.mnuFlg |= 0x20000000;
                        }
                        else
                        {
                            app.dialogFlg = 2;
                            if (japan) dialog(app, "所持している錬金石が足りません！");
                            else dialog(app, "You don't have enough Alchemy Stones!");
                        }
                    }
                }
                else if ((((app.joyCnt & (0x0040L | 0x0080L)))) != 0)
                {
                    // Held up or down moves the plot cursor through sel_ctrl, which was set up
                    // with the three-plot range.
                    app.selCurPos = (short)sel_ctrl(app);
                }

            }
            else
            {
                if ((((app.joyCnt & (0x0001L | 0x0008L | 0x0040L | 0x0080L | 0x0400L)))) == 0)
                {
                    // Ten touch keys pick list entries directly. Tapping the entry that is already
                    // selected confirms it.
                    if ((((app.joyTrg & (0x00800000L | 0x00400000L | 0x00200000L | 0x00100000L | 0x00080000L | 0x00040000L | 0x00020000L | 0x00010000L | 0x00008000L | 0x00004000L)))) != 0)
                    {
                        w = get_sc_key_idx(app.joyTrg & (0x00800000L | 0x00400000L | 0x00200000L | 0x00100000L | 0x00080000L | 0x00040000L | 0x00020000L | 0x00010000L | 0x00008000L | 0x00004000L));
                        if (app.itemIdx != w)
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);	//タッチスクリーン用効果音要求
                            app.itemIdx = w;
                        }
                        else
                        {
                            jad = 1;
                        }
                    }
                }
                if ((((((app.joyTrg & _KEY_DIR_SELECT)) != 0)) || jad == 1))
                {
                    // With an empty list, confirming does nothing, so selOpt 4 is never set
                    // without a seed to plant.
                    if (app.have_item_list_max > 0)
                    {
                        snd_req_sub(app, KEY_DIR_9, 1);
                        app.selOpt = 4;
                        app.selAsk = 1;
                        app.selOdr = 0;
                        app.mnuFlg |= 0x20000000;
                    }
                }
                else
                {
                    w = app.itemIdx;
                    // The list has two columns, as the ±2 steps and the %2 below show. The extra
                    // jumps run only when item_csr_ctrl3 left the cursor unmoved.
                    item_csr_ctrl3(app, 5, app.have_item_list_max, 2, ref app.itemIdx, ref app.itemIdxSta);
                    if (w == app.itemIdx)
                    {
                        if ((((app.joyCnt & 0x0001L)) != 0))
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);
                            // One held key jumps 8 forward, then steps back by rows of 2 until
                            // inside the list. From index 1 with 6 seeds: 9, then 7, then 5. The
                            // other key jumps to the first row and keeps the column.
                            app.itemIdx = app.itemIdx + 10 - 2;
                            while (app.itemIdx >= app.have_item_list_max)
                            {
                                app.itemIdx = app.itemIdx - 2;
                            }
                        }
                        else if ((((app.joyCnt & 0x0008L)) != 0))
                        {
                            snd_req_sub(app, KEY_DIR_8, 1);
                            app.itemIdx = app.itemIdx % 2;
                        }
                    }
                }


            }
        }
        else
        {
            //下確認ウィンドウ部
            jad = 0;
            // selAsk 1 is the yes/no question and selAsk 2 is a follow-up message. In the message
            // state, only _KEY_DIR_9 or SELECT closes it.
            if ((((app.joyCnt & (0x0001L | 0x0008L | 0x0040L | 0x0080L | 0x0400L)))) == 0)
            {
                if (app.selAsk == 1)
                {
                    if ((((app.joyTrg & (0x00200000L | 0x00400000L)))) != 0)
                    {
                        // Subtracting 7 from the key index gives the selOdr choice for the two
                        // buttons. In touch mode, tapping the other choice also confirms it at
                        // once.
                        w = get_sc_key_idx(app.joyTrg & (0x00200000L | 0x00400000L)) - 7;
                        if (app.selOdr != w)
                        {
                            app.selOdr = w;
                            if (touch_mode == 0)
                            {
                                snd_req_sub(app, KEY_DIR_8, 1);
                            }
                            else
                            {
                                jad = 1;
                            }
                        }
                        else
                        {
                            jad = 1;
                        }
                    }
                }
                else
                {
                    if ((((app.joyTrg & _KEY_DIR_9)) != 0))
                    {
                        jad = 1;
                    }
                }
            }
            if ((((((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1))) != 0)) || jad == 1))
            {
                if ((((((app.joyTrg & _KEY_DIR_SELECT)) != 0)) || jad == 1))
                {
                    //決定
                    snd_req_sub(app, KEY_DIR_9, 1);
                    if (app.selAsk == 1)
                    {
                        if (app.selOdr == 0)	//いいえ
                        {
                            // -0x20000001 equals ~0x20000000, so only the confirmation bit is
                            // cleared and the other menu flags stay.
                            app.mnuFlg &= -0x20000001;
                        }
                        else
                        {
                            if (app.selOpt != 4)
                            {
                                // Potion harvests and unlocks go on to the follow-up message
                                // (selAsk 2) instead of closing.
                                app.selAsk = 2;
                                if ((((app.selOpt) == 1)))//成長剤Ｚを使って収穫する場合
                                {
                                    // The potion count is worked out again here, since growth time
                                    // may have passed while the question was open. The same
                                    // rounding rule applies.
                                    kakutei = ueki_time_get(app, app.selCurPos, 0);
                                    kakutei_tp = ueki_time_get(app, app.selCurPos, 1);
                                    kakutei_ij = ueki_time_get(app, app.selCurPos, 2);

                                    syuunin = (short)kakutei;
                                    if ((((kakutei_tp) != 0) || ((kakutei_ij) != 0)))
                                    {
                                        ++syuunin;
                                    }

                                    app.scr_flg[639] -= (sbyte)syuunin;//成長剤Ｚ
                                    use_seichouzai(app, app.selCurPos);

                                }
                                else if ((((app.selOpt) == 2)))
                                {
                                    // Unlocking clears the lock and takes 50 stones. Both sys_save
                                    // and kakin_hensu are then saved, so the purchase persists.
                                    app.sys_save[130 + app.selCurPos] = 0;
                                    sint_add(app, app.kakin_hensu, 0, -50);
                                    data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);
                                    data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
                                    analytics_send_idx(app, KEY_DIR_26, 1);
                                }
                            }
                            else
                            {
                                // tmp1 holds cumulative thresholds for a roll from 0 to 99. A roll
                                // below 70 picks column 0 (70%), below 86 column 1 (16%), below 96
                                // column 2 (10%), and the rest column 3 (4%). tmp2 rows give the
                                // yields by seed tier.
                                int[] tmp1 = { 70, 86, 96, 100 };
                                short[,] tmp2 = { { 3, 4, 5, 10 }, { 2, 3, 4, 8 }, { 1, 2, 3, 6 } };
                                app.mnuFlg &= -0x20000001;
                                app.selAsk = 0;
                                app.selOdr = 0;
                                app.genCnt = 0;
                                // The seed is used up before any outcome is chosen. The seed id
                                // then becomes the plot's planted marker.
                                app.scr_flg[660 + app.have_item_list[app.itemIdx]]--;//選択アイテムの所持数を減らす

                                app.scr_hensu[3594 + app.selCurPos] = app.have_item_list[app.itemIdx];//苗を植える
                                // scr_hensu[3621] counts plantings since the last rare result.
                                // Seeds below KEY_DIR_18 index tmp3 by seed minus KEY_DIR_14, so
                                // they must fall within its four entries. The weapon-range ids
                                // there make the later harvest take the weapon path with a yield
                                // of 1.
                                if (app.scr_hensu[3621] >= 10 && app.have_item_list[app.itemIdx] < KEY_DIR_18 && (srnd(app) % 100 == 0))//ハマームギと10回収穫以上で、一定確率発生
                                {
                                    short[] tmp3 = new short[] { 157, 117, 177, 137 };
                                    app.scr_hensu[3597 + app.selCurPos] = tmp3[app.have_item_list[app.itemIdx] - KEY_DIR_14];
                                    app.scr_hensu[3600 + app.selCurPos] = 1;
                                    app.scr_hensu[3621] = 0;
                                }
                                else
                                {
                                    // The product follows the seed's offset, so seed KEY_DIR_14+k
                                    // yields item KEY_DIR_24+k.
                                    app.scr_hensu[3597 + app.selCurPos] = (short)(KEY_DIR_24 + (app.have_item_list[app.itemIdx] - KEY_DIR_14));

                                    i = srnd(app) % 100;
                                    // A roll of 90 stops at w 2. For a seed below KEY_DIR_20, that
                                    // gives tmp2[0,2] = 5. The roll never reaches 100, so w stays
                                    // below 4.
                                    for (w = 0; w < 4; w++)
                                    {
                                        if (i < tmp1[w]) break;
                                    }
                                    if ((((app.have_item_list[app.itemIdx]) < KEY_DIR_20)))
                                    {
                                        app.scr_hensu[3600 + app.selCurPos] = tmp2[0, w];
                                    }
                                    else if ((((app.have_item_list[app.itemIdx]) < KEY_DIR_22)))
                                    {
                                        app.scr_hensu[3600 + app.selCurPos] = tmp2[1, w];
                                    }
                                    else
                                    {
                                        app.scr_hensu[3600 + app.selCurPos] = tmp2[2, w];
                                    }
                                    app.scr_hensu[3621]++;
                                }


                                // The growth timer starts only after the seed, product and yield
                                // are stored.
                                set_ueki_time(app, app.selCurPos);

                                app.itemIdx = 0;
                                // joy_wait 5 holds back input briefly after planting.
                                app.joy_wait = 5;
                            }
                        }
                    }
                    else if ((((app.selAsk == 2))))
                    {
                        app.mnuFlg &= -0x20000001;
                        app.selAsk = 0;
                        app.selOdr = 0;
                    }
                }
                else if ((((app.joyTrg & _KEY_DIR_SOFT1)) != 0))
                {
                    snd_req_sub(app, KEY_DIR_9, 1);
                    app.mnuFlg &= -0x20000001;
                }
            }
            else if ((((app.joyCnt & (0x0040L | 0x0080L))) != 0) && app.selAsk == 1)
            {
                // While the question is open, held up or down toggles selOdr between 0 and 1.
                snd_req_sub(app, KEY_DIR_8, 1);
                app.selOdr = (app.selOdr + 1) & 1;
            }
        }
    }
}
