public partial class gameSystem {
    /// <summary>
    /// Places an enemy's HP bar above its sprite and draws the HP gauge and status icons there; idx
    /// minus btl_ply_max indexes the monster tables, so idx must be an enemy slot after the player
    /// slots.
    /// </summary>
    private void emy_hp_bar_draw(GameLib app, int idx)
    {
        int num = 10;
        // The start x is the foot x minus half the width, scaled by the draw-rate percentage, plus
        // a per-image offset; e.g. width 100 at rate 80 gives 50*80/100 = 40 left of
        // btl_chr_down_x.
        int num2 = app.btl_chr_down_x[idx] - (app.btl_chr_width[idx] >> 1) * this.emy_draw_rate_get(app, idx) / 100 + this.shared_data.btl_scr_ofs_x + this.btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][0];
        // The top y is the foot y minus the full height scaled by the same rate.
        int num3 = app.btl_chr_down_y[idx] - app.btl_chr_height[idx] * this.emy_draw_rate_get(app, idx) / 100 + this.btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][1] + KEY_DIR_6;
        int num4 = this.btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][2];
        int num5;
        // Up to scale 1.5 the bar uses the unscaled width; above it, the bar widens by the excess
        // over 1.5 and moves left and up by half that growth.
        if (app.btl_chr_scale[idx, 0] <= 1.5f)
        {
            // The z offset lifts the bar 90 pixels per unit.
            num3 -= (int)(app.btl_chr_pos_ofsz[idx] * 90f);
            num5 = app.btl_chr_width[idx] + num4;
        }
        else
        {
            if ((app.btl_chr_flg2[idx] & 4194304) != 0)
            {
                num3 += this.btl_mon_tap_aera_ofs_tbl[app.btl_chr_img_no[idx]][4];
            }
            if (app.big_emy_flg && (app.monster_dat_tbl[idx - app.btl_ply_max][KEY_DIR_7] & 4096) != 0)
            {
                num3 -= KEY_DIR_26;
            }
            num2 -= (int)((app.btl_chr_scale[idx, 0] - 1.5f) * app.btl_chr_width[idx]) / 2;
            num3 -= (int)((app.btl_chr_scale[idx, 1] - 1.5f) * app.btl_chr_height[idx]) / 2 + (int)(app.btl_chr_pos_ofsz[idx] * 90f);
            // Example: scale 2.0, width 100, table extra 20 gives 120 + 0.5*120 = 180.
            num5 = app.btl_chr_width[idx] + num4 + (int)((app.btl_chr_scale[idx, 0] - 1.5f) * (app.btl_chr_width[idx] + num4));
        }
        // The x is moved to the middle of the span, less a constant.
        num2 += num5 / 2 - KEY_DIR_ANA_ALL4;
        // The bar is never drawn above y 146.
        if (num3 < 146)
        {
            num3 = 146;
        }
        // While either flag bit is set and no combo is running, the gauge shows 0 instead of the
        // displayed HP.
        if (((app.btl_chr_flg2[idx] & 2097152) != 0 || (app.btl_chr_flg[idx] & 131072) != 0) && !app.bcombo_ply_flg)
        {
            this.stat_emy_hp_draw(app, 0, app.btl_chr_hp_max[idx], app.btl_mst_zoku[idx - app.btl_ply_max], num2, num3, idx);
        }
        else
        {
            this.stat_emy_hp_draw(app, app.btl_chr_hp_write[idx], app.btl_chr_hp_max[idx], app.btl_mst_zoku[idx - app.btl_ply_max], num2, num3, idx);
        }
        // The status icons sit 65 pixels to the right of the bar's x.
        this.btl_stat_ptn_draw(app, idx, num2 + num + 55, num3 + KEY_DIR_SC_DN, app.btl_chr_stat[idx]);
    }

    /// <summary>
    /// For a player at the front of the action queue, while a bit in other_flg is clear, the first
    /// queued actor is given motion 7 if any masked status bit is set or its displayed HP is under
    /// a fifth of max (integer division: max 99 gives 19); otherwise it gets the motion from
    /// motion_chg_chk.
    /// </summary>
    private void btl_skl_motion_reset(GameLib app)
    {
        if (app.btl_act_que_tbl[0] < app.btl_ply_max && (app.other_flg & KEY_DIR_2) == 0)
        {
            if (this.skl_hatudou_motion_type[app.skillIdxSta] == 0)
            {
                if ((app.btl_chr_stat[app.btl_act_que_tbl[0]] & 48896) != 0 || app.btl_chr_hp_write[app.btl_act_que_tbl[0]] < app.btl_chr_hp_max[app.btl_act_que_tbl[0]] / 5)
                {
                    this.btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]], 7, 0f, 0);
                }
                else
                {
                    this.btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]], this.motion_chg_chk(app, app.btl_act_que_tbl[0], 0), 0f, 0);
                }
            }
            else if ((app.btl_chr_stat[app.btl_act_que_tbl[0]] & 48896) != 0 || app.btl_chr_hp_write[app.btl_act_que_tbl[0]] < app.btl_chr_hp_max[app.btl_act_que_tbl[0]] / 5)
            {
                this.btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]], 7, 0f, 0);
            }
            else
            {
                this.btl_animation_req(app.scr_hensu[269 + app.btl_act_que_tbl[0]], this.motion_chg_chk(app, app.btl_act_que_tbl[0], 0), 0f, 0);
            }
        }
    }

    private void cha_btl_trans_obj_reset(GameLib app, int chr)
    {
    }

    private int berserker_chk(GameLib app, int idx)
    {
        // Returns 1 when either masked flag bit is set or soubi_kouka_chk is nonzero, else 0.
        int result = 0;
        if ((app.btl_chr_flg2[idx] & 2304) != 0 || this.soubi_kouka_chk(app, idx, KEY_DIR_8) != 0)
        {
            result = 1;
        }
        return result;
    }

    private void ran_critical_flash_req(GameLib app, int wait)
    {
        // The wait is cut to a byte; ran_critical_flash_chk counts it down.
        app.ran_critical_flash_wait = (byte)wait;
    }

    private void ran_critical_flash_chk(GameLib app)
    {
        // A zero wait means nothing is pending; a wait of 3 fires on the third call.
        if (app.ran_critical_flash_wait != 0)
        {
            app.ran_critical_flash_wait -= 1;
            if (app.ran_critical_flash_wait == 0)
            {
                app.other_flg |= SYS_KEY_BUTTON_OFF;
                this.vib_time_set(app, 3);
            }
        }
    }

    private void moshasu_reset(GameLib app, int act_idx, int mode)
    {
        // Clears one flag bit on the first queued actor, not on act_idx.
        app.btl_chr_flg2[app.btl_act_que_tbl[0]] &= 4278190079u;
        if (!app.btl_auto_flg && app.sys_save[KEY_DIR_8] == 1)
        {
            GSYS.cobj_data_obj[1].active = true;
            GSYS.cobj_data_obj[8].active = false;
            // Index 0 of sho_trans is left as it is.
            int num = app.sho_trans.Length - 1;
            for (int i = 1; i <= num; i++)
            {
                app.sho_trans[i].gameObject.active = true;
            }
            // efe_pos_set fills efe_pos, which effect_request reads next.
            this.efe_pos_set(app, act_idx, 0);
            this.effect_request(121, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], act_idx + 1, 0, 1f, new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 0f));
        }
    }

    /// <summary>
    /// Scans emy_skill_chg_model as (skill, model) pairs and returns the model of the first
    /// matching skill, or -1 if none; an odd last element is skipped.
    /// </summary>
    private int rupi_emy_model_chg_skl_chk(GameLib app, int skl_no)
    {
        int num = -1;
        int num2 = this.emy_skill_chg_model.Length / 2;
        int num3 = 0;
        while (num3 < num2)
        {
            if (this.emy_skill_chg_model[num3 * 2] == skl_no)
            {
                num = this.emy_skill_chg_model[num3 * 2 + 1];
                break;
            }
            num3++;
        }
        return num;
    }
}
