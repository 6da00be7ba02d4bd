/*
 * Battle helpers for a partial gameSystem class. They check whether a skill can be used, scale a
 * damage value through a long chain of percentage and flag modifiers, draw a fighter's status and
 * parameter icons, decide whether an index is a valid target, and run per-status turn counters.
 * Almost all of them read shared state on the GameLib object, and several read the skill_data_tbl
 * row selected by app.skillIdxSta, so that index must point at the current skill before they run.
 * stat_counter_set stores the start and max counts that stat_counter_reset later tests, and
 * stat_counter_reset calls stat_counter_set again to zero them after a status clears.
 */
using UnityEngine;
public partial class gameSystem {
  /// <summary>
  /// Returns 0 when the skill may be used and a nonzero code when it may not. Code 1 is a general
  /// block. In mode 1 only code 1 is produced. In any other mode, 2 means sp is below the cost and
  /// 3 means chr_zoku_chk returned 0.
  /// </summary>
  int skill_use_chk(
    GameLib app, int chr, int skill_no, int sp, int mode) {
    int n_shouhi_sp,
    narabi_idx,
    owner_idx,
    type,
    flg = 0;
    // While btl_skl_use_select holds a skill number other than -1, every other skill_no is blocked
    // with 1 before any table lookup.
    if (
      app.btl_skl_use_select != -1 &&
      app.btl_skl_use_select != skill_no
    ) return 1;
    if (flg == 0) {
      if (mode == 1) {
        narabi_idx = btl_narabi_idx_get(app, chr);
        // Skill numbers 100 to 108 take their owner from the skill number in groups of three. For
        // example, 100–102 give (0..2)/3+1 = 1, 103–105 give 2 and 106–108 give 3, and that value
        // is passed to btl_narabi_idx_get. No sp cost is checked for these skills.
        if (skill_no >= 100 && skill_no < 109) {
          owner_idx = btl_narabi_idx_get(
            app,
            (skill_no - 100) / 3 + 1
          );
          // The skill is blocked if the two scr_hensu entries differ, if the owner's hp is 0 or
          // less, if owner stat bits 10 or 11 are set, or if any of owner flag bits 2, 19 or 24 is
          // set.
          if (app.scr_hensu[393] != app.scr_hensu[762] ||
            app.btl_chr_hp[owner_idx] <= 0 ||
            (app.btl_chr_stat[owner_idx] & ((1 << 10) | (1 << 11))) != 0 ||
            (app.btl_chr_flg[owner_idx] &
              ((1 << 2) | (1 << 19) | (1 << 24))) != 0) {
            flg = 1;
          }
        } else {
          // The cost comes from ace_shouhi_sp_get, using the user's narabi index and column 0 of
          // the skill row. The sp argument is compared against it, not the stored value.
          n_shouhi_sp = ace_shouhi_sp_get(
            app,
            narabi_idx,
            skill_data_tbl[skill_no][0],
            skill_no
          );
          if (sp < n_shouhi_sp) flg = 1;
          // A skill whose column 11 is -6 needs living_chr_get(app, 0) to exceed 1, unless its
          // column 8 is KEY_DIR_8.
          if (
            skill_data_tbl[skill_no][11] == -6 &&
            living_chr_get(app, 0) <= 1 &&
            skill_data_tbl[skill_no][8] != KEY_DIR_8
          ) flg = 1;
          // Skill numbers below 68 are blocked whenever living_emy_chk returns nonzero.
          if (skill_no < 68 && living_emy_chk(
            app,
            KEY_DIR_SC_DN
          ) != 0) flg = 1;
        }
      } else {
        // Outside mode 1 the skill is blocked outright unless column 2 is 10 or KEY_DIR_SC_UP, or
        // column 8 or 9 is 250 or 133. Only skills that pass this test reach the sp comparison
        // that yields 2.
        if (
          skill_data_tbl[skill_no][2] != 10 &&
          skill_data_tbl[skill_no][2] != KEY_DIR_SC_UP &&
          skill_data_tbl[skill_no][8] != 250 &&
          skill_data_tbl[skill_no][9] != 250 &&
          skill_data_tbl[skill_no][8] != 133 &&
          skill_data_tbl[skill_no][9] != 133
        ) {
          flg = 1;
        } else {
          if (
            sp < ace_shouhi_sp_get(
              app,
              btl_narabi_idx_get(app, chr),
              skill_data_tbl[skill_no][0],
              skill_no
            )
          ) flg = 2;
        }
        // chr_zoku_chk runs whenever flg is not 1, so a 3 replaces an earlier 2 and takes
        // precedence over it.
        if (flg != 1 && chr_zoku_chk(
          app,
          chr,
          skill_no
        ) == 0) flg = 3;
      }
    }
    return (flg);
  }
  /// <summary>
  /// Mode 0 applies the str and def modifiers and the physical table, while mode 1 applies the mnd
  /// and mdef modifiers. Other modes skip both of those blocks but still get the shared modifiers.
  /// Each step rounds down by integer division, so reordering steps changes results. The method
  /// also raises app.dam_req_num as a side effect for skills whose column 8 or 9 is 187.
  /// </summary>
  int add_para_hosei_dam_get(
    GameLib app, int use_idx, int target_idx, int dam, int mode) {
    int n_dex, soubi_kouka,
    loop_num,
    n,
    i,
    j = use_idx;
    // The damage is carried as a long, so products such as n_long * soubi_kouka are computed in 64
    // bits before the division by 100.
    long n_long,
    n_zoroe,
    dam2 = n_long = dam;
    for (loop_num = 1, i = 0; i < loop_num; i++) {
      if (mode == 0) {
        // A positive combined str modifier counts the first field twice. For example, add_str 10
        // and add_str2 5 add 25%, turning 1000 into 1250. A negative sum uses the plain total, so
        // -15 turns 1000 into 850.
        if (
          app.btl_chr_add_str[use_idx] +
          app.btl_chr_add_str2[use_idx] != 0
        ) {
          if (
            app.btl_chr_add_str[use_idx] +
            app.btl_chr_add_str2[use_idx] > 0
          ) n_long += n_long * (
            (app.btl_chr_add_str[use_idx] << 1) +
            app.btl_chr_add_str2[use_idx]
          ) / 100;
          else n_long += n_long * (
            app.btl_chr_add_str[use_idx] +
            app.btl_chr_add_str2[use_idx]
          ) / 100;
        }
        // The target's def sum is subtracted as a percentage. When column 8 is 174, it is skipped
        // unless the sum is negative; a negative sum raises damage.
        if (
          skill_data_tbl[app.skillIdxSta][8] != 174 ||
          app.btl_chr_add_def[target_idx] +
          app.btl_chr_add_def2[target_idx] < 0
        ) {
          if (
            app.btl_chr_add_def[target_idx] +
            app.btl_chr_add_def2[target_idx] != 0
          ) n_long -= n_long * (
            app.btl_chr_add_def[target_idx] +
            app.btl_chr_add_def2[target_idx]
          ) / 100;
        }
        // soubi_kouka_chk results are used as percentages. Effect 75 on either side and effect 113
        // on the target reduce damage, and effect 66 on either side raises it. These apply one
        // after another, so the effects compound rather than add up.
        soubi_kouka = soubi_kouka_chk(app, use_idx, 75);
        if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, target_idx, 75);
        if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, target_idx, 113);
        if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, use_idx, 66);
        if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, target_idx, 66);
        if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
        // A target flg3 bit equal to USER_KEY_BUTTON_MAX cuts damage to a third.
        if ((app.btl_chr_flg3[target_idx] & USER_KEY_BUTTON_MAX) != 0) n_long /= 3;
      } else if (mode == 1) {
        if (
          app.btl_chr_add_mnd[use_idx] +
          app.btl_chr_add_mnd2[use_idx] != 0
        ) {
          if (
            app.btl_chr_add_mnd[use_idx] +
            app.btl_chr_add_mnd2[use_idx] > 0
          ) n_long += n_long * (
            (app.btl_chr_add_mnd[use_idx] << 1) +
            app.btl_chr_add_mnd2[use_idx]
          ) / 100;
          else n_long += n_long * (
            app.btl_chr_add_mnd[use_idx] +
            app.btl_chr_add_mnd2[use_idx]
          ) / 100;
        }
        // A negative mdef sum counts the first field twice, so lowering it raises damage more. For
        // example, mdef -10 and mdef2 -5 give +25%, while positive values subtract the plain sum.
        // When column 8 is 220, positive sums are ignored.
        if (
          app.btl_chr_add_mdef[target_idx] +
          app.btl_chr_add_mdef2[target_idx] != 0
        ) {
          if (
            skill_data_tbl[app.skillIdxSta][8] != 220 ||
            app.btl_chr_add_mdef[target_idx] +
            app.btl_chr_add_mdef2[target_idx] < 0
          ) {
            if (
              app.btl_chr_add_mdef[target_idx] +
              app.btl_chr_add_mdef2[target_idx] < 0
            ) n_long -= n_long * (
              (app.btl_chr_add_mdef[target_idx] << 1) +
              app.btl_chr_add_mdef2[target_idx]
            ) / 100;
            else n_long -= n_long * (
              app.btl_chr_add_mdef[target_idx] +
              app.btl_chr_add_mdef2[target_idx]
            ) / 100;
          }
        }
        // These effects apply only when btl_com_dat is not 3. Column 1 of the skill picks the
        // pair: 1 uses 117 and 121, 2 uses 118 and 122, and 4 uses 119 and 123. In each pair the
        // first effect raises damage and the second lowers it. Any other value applies neither.
        if (app.btl_com_dat != 3) {
          if (skill_data_tbl[app.skillIdxSta][1] == 1) {
            soubi_kouka = soubi_kouka_chk(app, use_idx, 117);
            if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
            soubi_kouka = soubi_kouka_chk(app, use_idx, 121);
            if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
          } else if (skill_data_tbl[app.skillIdxSta][1] == 2) {
            soubi_kouka = soubi_kouka_chk(app, use_idx, 118);
            if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
            soubi_kouka = soubi_kouka_chk(app, use_idx, 122);
            if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
          } else if (skill_data_tbl[app.skillIdxSta][1] == 4) {
            soubi_kouka = soubi_kouka_chk(app, use_idx, 119);
            if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
            soubi_kouka = soubi_kouka_chk(app, use_idx, 123);
            if (soubi_kouka != 0) n_long -= n_long * soubi_kouka / 100;
          }
          if (!app.bcombo_ply_flg) {
            soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_9);
            if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
          }
        }
        // Target flg3 bit 19 halves mode 1 damage.
        if ((app.btl_chr_flg3[target_idx] & (1 << 19)) != 0) n_long /= 2;
      }
      // Target indices from btl_ply_max upward also index btl_mst_zoku after btl_ply_max is
      // subtracted. Three user effects add bonuses for zoku values 3, 1 and 2. For lower target
      // indices, damage doubles when scr_flg[142] is set and scr_hensu[KEY_DIR_4]*3 +
      // scr_hensu[KEY_DIR_5] equals 2.
      if (target_idx >= app.btl_ply_max) {
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_1);
        if (
          soubi_kouka != 0 &&
          app.btl_mst_zoku[target_idx - app.btl_ply_max] == 3
        ) n_long += n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_2);
        if (
          soubi_kouka != 0 &&
          app.btl_mst_zoku[target_idx - app.btl_ply_max] == 1
        ) n_long += n_long * soubi_kouka / 100;
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_3);
        if (
          soubi_kouka != 0 &&
          app.btl_mst_zoku[target_idx - app.btl_ply_max] == 2
        ) n_long += n_long * soubi_kouka / 100;
      } else if (app.scr_flg[142] != 0 &&
        app.scr_hensu[KEY_DIR_4] * 3 + app.scr_hensu[KEY_DIR_5] == 2) n_long *= 2;
      // When column 8 is 190, damage scales by n_dex/200, where n_dex is built from the user's agl
      // fields. For example, n_dex 100 halves the damage, 200 leaves it unchanged and 400 doubles
      // it. Flag bit 29 first raises n_dex by 60%.
      if (skill_data_tbl[app.skillIdxSta][8] == 190) {
        n_dex = app.btl_chr_agl[use_idx] + app.btl_chr_agl2[use_idx] +
        app.btl_chr_agl[use_idx] * (
            app.btl_chr_add_agl[use_idx] +
            app.btl_chr_add_agl2[use_idx]
          ) / 100 + hinshi_param_get(app, use_idx, app.btl_chr_agl[use_idx]);
        if ((app.btl_chr_flg[use_idx] & 1 << 29) != 0) n_dex += n_dex * 60 / 100;
        n_long = n_long * n_dex / 200;
      }
      // A target with flg2 bit 2 takes +60% from skills whose column 8 or 9 is 124. Otherwise,
      // column 9 equal to 179 scales damage by the percentage held in column KEY_DIR_SC_UP.
      if ((app.btl_chr_flg2[target_idx] & (1 << 2)) != 0) {
        if (
          skill_data_tbl[app.skillIdxSta][8] == 124 ||
          skill_data_tbl[app.skillIdxSta][9] == 124
        ) n_long += n_long * 6 / 10;
      } else if (skill_data_tbl[app.skillIdxSta][9] == 179)
      {
        n_long = n_long * skill_data_tbl[app.skillIdxSta][KEY_DIR_SC_UP] / 100;
      }
      // Each of these multipliers stacks on the previous one. SYS_KEY_BUTTON_ON adds four times
      // the value (x5), flg3 bit 12 doubles it and bit 13 triples it. With both SYS_KEY_BUTTON_ON
      // checks true, damage grows 25-fold.
      if ((app.btl_chr_flg2[use_idx] & 1 << 11) != 0) n_long += n_long * 30 / 100;
      if ((app.btl_chr_flg2[use_idx] & SYS_KEY_BUTTON_ON) != 0) n_long += n_long * 4;
      if ((app.btl_chr_flg3[use_idx] & 1 << 12) != 0) n_long += n_long;
      if ((app.btl_chr_flg3[use_idx] & 1 << 13) != 0) n_long += n_long * 2;
      if ((app.btl_chr_flg2[target_idx] & SYS_KEY_BUTTON_ON) != 0) n_long += n_long * 4;
      if ((app.btl_chr_flg2[target_idx] & 1 << 22) != 0) {
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_23);
        if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
      }
      // Stat bit 16 on the user adds 30%. Without it, a SYS_KEY_BUTTON_ON stat bit removes a
      // quarter, so 1000 becomes 750.
      if ((app.btl_chr_stat[use_idx] & (1 << 16)) != 0) n_long += n_long * 30 / 100;
      else if ((app.btl_chr_stat[use_idx] & SYS_KEY_BUTTON_ON) != 0) n_long -= n_long >> 2;
      if ((app.btl_chr_stat[target_idx] & (1 << 16)) != 0) n_long += n_long * 30 / 100;
      // This applies only when user and target lie on opposite sides of btl_ply_max. In that case
      // a nonzero btl_chr_vector on the target doubles damage.
      if (
        target_idx < app.btl_ply_max &&
        use_idx >= app.btl_ply_max ||
        target_idx >= app.btl_ply_max &&
        use_idx < app.btl_ply_max
      ) {
        if (app.btl_chr_vector[target_idx] != 0) n_long <<= 1;
      }
      if (app.nakama_kougeki_flg) n_long >>= 1;
      // The combo count is capped at 200 and divided by 5 before the division by PERCENT. The
      // integer division drops remainders, so 37 counts as 7 and at most 40 is used.
      if (app.skl_combo_num > 0) {
        int n_combo_per = app.skl_combo_num;
        if (n_combo_per >= 200) n_combo_per = 200;
        n_long += n_long * (n_combo_per / 5) / PERCENT;
      }
      // For btl_com_dat 9 or 2 and column 9 equal to 160, damage is halved while btl_esc_flg is
      // false.
      if (app.btl_com_dat == 9 || app.btl_com_dat == 2) {
        if (
          skill_data_tbl[app.skillIdxSta][9] == 160 &&
          !app.btl_esc_flg
        ) n_long >>= 1;
      }
      if (
        skill_data_tbl[app.skillIdxSta][8] == 189 ||
        skill_data_tbl[app.skillIdxSta][9] == 189
      ) {
        if (app.btl_chr_pos[target_idx] != 0) n_long >>= 1;
      }
      // The same two flg2 bits work in opposite directions for each side. On the user, bit 31
      // multiplies by 8, or bit 25 halves. On the target, bit 31 halves, or bit 25 doubles.
      if ((app.btl_chr_flg[use_idx] & 1 << 23) != 0) n_long += n_long;
      if ((app.btl_chr_flg2[use_idx] & 1 << 31) != 0) n_long *= 8;
      else if ((app.btl_chr_flg2[use_idx] & 1 << 25) != 0) n_long /= 2;
      if ((app.btl_chr_flg2[target_idx] & 1 << 31) != 0) n_long /= 2;
      else if ((app.btl_chr_flg2[target_idx] & 1 << 25) != 0) n_long *= 2;
      if (app.sensei_flg) {
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_6);
        if (soubi_kouka != 0) n_long += n_long * soubi_kouka / 100;
      }
      if (app.btl_up_damage[use_idx] != 0) n_long += n_long * app.btl_up_damage[use_idx] / 100;
      // Only whether effect 80 is present matters here. It adds the combo count as a percentage,
      // capped at 400, so damage can grow up to fivefold.
      if (soubi_kouka_chk(app, use_idx, 80) != 0) {
        n = app.skl_combo_num;
        if (n > 400) n = 400;
        n_long += n_long * n / 100;
      }
      soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_7);
      if (soubi_kouka != 0) n_long = n_long + n_long * soubi_kouka / 100;
      soubi_kouka = soubi_kouka_chk(app, target_idx, 115);
      if (soubi_kouka != 0) n_long = n_long - n_long * soubi_kouka / 100;
      if (app.btl_com_dat == 9) {
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_14);
        if (soubi_kouka != 0) n_long = n_long + n_long * soubi_kouka / 100;
      }
      if (app.btl_com_dat == 9 || app.bcombo_ply_flg) {
        soubi_kouka = soubi_kouka_chk(app, use_idx, KEY_DIR_SC_DN);
        if (soubi_kouka != 0) n_long = n_long + n_long * soubi_kouka / 100;
      }
      // bcombo_ply_flg removes a sixth after the other bonuses, so 600 becomes 500.
      if (app.bcombo_ply_flg) {
        n_long = n_long - n_long / 6;
      }
    }
    // After the shared chain, lower target indices use scr_hensu[269 + target_idx] both as a mode
    // switch and as the index into buturi_dam_bairitu, so it must be a valid index into that
    // table. A value of 1 halves damage first, and 3 forces it to 1 before the table percentage
    // applies. Higher indices read monster_dat_tbl column KEY_DIR_7: bit 13 halves damage, and
    // otherwise the USER_KEY_BUTTON_MAX bit forces it to 1.
    if (mode == 0) {
      if (target_idx < app.btl_ply_max) {
        if (app.scr_hensu[269 + target_idx] == 1)
          n_long = n_long - n_long / 2;
        else if (app.scr_hensu[269 + target_idx] == 3)
          n_long = 1;
        n_long = n_long *
          buturi_dam_bairitu[app.scr_hensu[269 + target_idx]] /
          100;
      } else if ((app.monster_dat_tbl[target_idx - app.btl_ply_max][KEY_DIR_7] &
          (1 << 13)) != 0) {
        n_long /= 2;
      } else if ((app.monster_dat_tbl[target_idx - app.btl_ply_max][KEY_DIR_7] &
          USER_KEY_BUTTON_MAX) != 0) {
        n_long = 1;
      }
    }
    else {
      // Any mode other than 0 uses mahou_dam_bairitu with the same scr_hensu index, and only for
      // lower target indices.
      if (target_idx < app.btl_ply_max) {
        n_long = n_long *
          mahou_dam_bairitu[app.scr_hensu[269 + target_idx]] /
          100;
      }
    }
    // This applies to skills whose column 8 or 9 is 187 and whose columns 2 and 3 match one of the
    // listed values. Damage then depends on dam_req_num, a count that this method only ever
    // raises.
    if (
      skill_data_tbl[app.skillIdxSta][8] == 187 ||
      skill_data_tbl[app.skillIdxSta][9] == 187
    ) {
      if (skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_SC_DN ||
        skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_1 ||
        skill_data_tbl[app.skillIdxSta][3] == 11 ||
        skill_data_tbl[app.skillIdxSta][3] == 6 ||
        skill_data_tbl[app.skillIdxSta][3] == 8 ||
        skill_data_tbl[app.skillIdxSta][2] == 2 ||
        skill_data_tbl[app.skillIdxSta][2] == 1) {
        // With column 9 equal to 226, each earlier hit adds half the base. For example, 1000 with
        // dam_req_num 3 becomes 1000 + 500*2 = 2000.
        if (skill_data_tbl[app.skillIdxSta][9] == 226)
          n_long += (n_long >> 1) * (app.dam_req_num - 1);
        else {
          // Otherwise damage falls 5% per count, so dam_req_num 2 turns 1000 into 900. After that
          // the count rises, either unconditionally or, for column 9 equal to 197 or column 2 of 1
          // or 2 with a nonzero column 3, only when dam_req_idx equals target_idx.
          n_long = n_long - n_long * (
            app.dam_req_num * 5
          ) / 100;
          if (
            skill_data_tbl[app.skillIdxSta][9] == 197 ||
            (skill_data_tbl[app.skillIdxSta][2] == 2 ||
            skill_data_tbl[app.skillIdxSta][2] == 1) &&
            skill_data_tbl[app.skillIdxSta][3] != 0
          ) {
            if (app.dam_req_idx == target_idx) app.dam_req_num++;
          } else {
            app.dam_req_num++;
          }
        }
      }
    }
    // long_damage_counter_stop receives the full 64-bit value before the narrowing cast to int.
    n_long = long_damage_counter_stop(app, n_long);
    dam = (int)n_long;
    return dam;
  }
  /// <summary>
  /// Icons sit in a grid four per row, placed by a running count n: n%4 gives the column and n/4
  /// the row. The sysTim%60 phase alternates between status icons and parameter up or down icons.
  /// When shineFlg is set, or only one group has anything to show, that group's icons appear
  /// without the alternation.
  /// </summary>
  void btl_stat_ptn_draw(
    GameLib app, int idx, int x, int y, int stat) {
    int n = 0, row_ofs_x, up,
    ofs_x,
    type,
    cnt_ofs_y, n_in, n_loop,
    siz,
    para_icon_num,
    stat_icon_num,
    rest_icon_num,
    n_n, n_add_agl, ofs_x_last, ofs_y,
    st_siz, step_siz;
    bool shineFlg = false;
    int[] addParaBack = new int[] { } ;
    // Each parameter's magnitude pattern is its add value divided by 25, as an absolute value. For
    // example, add_agl -60 gives -60/25 = -2, so pattern 2.
    addParaBack = new int[] { Mathf.Abs(app.btl_chr_add_agl[idx] / 25),
Mathf.Abs(app.btl_chr_add_str[idx] / 25),
Mathf.Abs(app.btl_chr_add_def[idx] / 25),
Mathf.Abs(app.btl_chr_add_mnd[idx] / 25) };
    n_n = 0;
    para_icon_num = st_icon_draw_num_get(app, stat, 0);
    stat_icon_num = st_icon_draw_num_get(app, stat, 1);
    // The counts are raised for flag bits that draw extra icons. Flag bit 26 counts twice because
    // it draws an icon plus a number, and it also prevents shineFlg. Otherwise, shineFlg is set
    // when there are at most 2 parameter icons and at most 4 status icons.
    if ((app.btl_chr_flg[idx] &
        ((1 << 27) | (1 << 29))) != 0) para_icon_num++;
    if ((app.btl_chr_flg[idx] &
        ((1 << 14) | (1 << 22) | (1 << 30))) != 0 ||
      (app.btl_chr_flg3[idx] & (1 << 20)) != 0) stat_icon_num++;
    else if ((app.btl_chr_flg[idx] & (1 << 13)) != 0 ||
      (app.btl_chr_flg2[idx] & ((1 << 14) | (1 << 16))) != 0 ||
      (app.btl_chr_flg3[idx] & (1 << 15)) != 0) stat_icon_num++;
    if ((app.btl_chr_flg[idx] & (1 << 25)) != 0 ||
      (app.btl_chr_flg3[idx] & KEY_DIR_6) != 0) stat_icon_num++;
    if ((app.btl_chr_flg[idx] & (1 << 26)) != 0) {
      stat_icon_num++;
      stat_icon_num++;
    }
    else if (para_icon_num <= 2 && stat_icon_num <= 4)
      shineFlg = true;
    rest_icon_num = stat_icon_num;
    row_ofs_x = 1;
    siz = KEY_DIR_11;
    // Higher indices use wider spacing and a different row offset.
    if (idx >= app.btl_ply_max) {
      siz = KEY_DIR_12;
      row_ofs_x = KEY_DIR_ANA_ALL3;
    }
    // Status icons show during the first KEY_DIR_16 ticks of every 60. They also show whenever
    // shineFlg is set, or when there are status icons but no parameter icons.
    if ((app.sysTim % 60 < KEY_DIR_16 || shineFlg)
      || (para_icon_num == 0 && stat_icon_num != 0)) {
      n_in = stat_darw_list.Length;
      n_n = 0;
      for (; n_n < n_in; n_n++) {
        if ((stat & stat_darw_list[n_n]) != 0) {
          // For higher indices, a row with fewer than four icons left is placed from x minus
          // rest_icon_num*KEY_DIR_SC_DN. rest_icon_num drops by 4 each time a row of four fills,
          // so only the last, partial row is shifted.
          if (rest_icon_num < 4 && idx >= app.btl_ply_max) {
            draw_ptn_sub(
              app,
            stat_darw_icon_tbl[n_n],
              x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz,
              y - 1 + n / 4 * KEY_DIR_11,
              75,
              75,
              0
            );
          } else {
            draw_ptn_sub(
              app,
              stat_darw_icon_tbl[n_n],
              x - row_ofs_x + n % 4 * siz,
              y - 1 + n / 4 * KEY_DIR_11,
              75,
              75,
              0
            );
          }
          n++;
          if (n % 4 == 0) rest_icon_num -= 4;
        }
      }
    }
    n_loop = 0;
    if (app.sysTim % 60 < KEY_DIR_16 || shineFlg ||
      (para_icon_num == 0 && stat_icon_num != 0)) {
      // These flag tests repeat the ones used for counting, so the extra icons keep n in step with
      // stat_icon_num.
      if ((app.btl_chr_flg[idx] &
          ((1 << 14) | (1 << 22) | (1 << 30))) != 0 ||
        (app.btl_chr_flg3[idx] & (1 << 20)) != 0) {
        if (rest_icon_num < 4 && idx >= app.btl_ply_max) {
          draw_ptn_sub(
            app,
            121,
            x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        } else {
          draw_ptn_sub(
            app,
            121,
            x - row_ofs_x + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        }
        n++;
        if (n % 4 == 0) rest_icon_num -= 4;
      } else if ((app.btl_chr_flg[idx] & (1 << 13)) != 0 ||
        (app.btl_chr_flg2[idx] &
        ((1 << 14) | (1 << 16))) != 0 ||
        (app.btl_chr_flg3[idx] & (1 << 15)) != 0) {
        if (rest_icon_num < 4 && idx >= app.btl_ply_max) {
          draw_ptn_sub(
            app,
            KEY_ALL_WORK_IDX,
            x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        } else {
          draw_ptn_sub(
            app,
            KEY_ALL_WORK_IDX,
            x - row_ofs_x + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        }
        n++;
        if (n % 4 == 0) rest_icon_num -= 4;
      }
      if ((app.btl_chr_flg[idx] & (1 << 25)) != 0 ||
        (app.btl_chr_flg3[idx] & KEY_DIR_6) != 0) {
        if (rest_icon_num < 4 && idx >= app.btl_ply_max) {
          draw_ptn_sub(
            app,
            118,
            x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        } else {
          draw_ptn_sub(
            app,
            118,
            x - row_ofs_x + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
        }
        n++;
        if (n % 4 == 0) rest_icon_num -= 4;
      }
      // Icon 114 is followed by a number equal to btl_stat_chk_max_cnt minus btl_chr_stat_counter
      // for slot KEY_DIR_2. If n%4 is 3, the pair would not fit in the row, so it moves right by
      // siz and down by siz. Lower indices draw it at a fixed position near x+100.
      if ((app.btl_chr_flg[idx] & (1 << 26)) != 0) {
        cnt_ofs_y = 0;
        if (n % 4 > 2)
        {
          row_ofs_x += (n % 4 - 2) * siz;
          cnt_ofs_y += siz;
        }
        if (idx < app.btl_ply_max) {
          draw_ptn_sub(
            app,
            114,
            x + 100 - KEY_DIR_11 - KEY_DIR_13,
            y - 1 + n / 4 * KEY_DIR_11 + cnt_ofs_y,
            75,
            75,
            0
          );
          draw_kazu_img_sub(
            app,
            app.btl_stat_chk_max_cnt[idx][KEY_DIR_2] -
            app.btl_chr_stat_counter[idx][KEY_DIR_2],
            1,
            x + 100 - KEY_DIR_13,
            y - 1 + n / 4 * KEY_DIR_11 + cnt_ofs_y,
            73,
            73
          , 0, 1, KEY_DIR_2);
        } else if (rest_icon_num < 4 && idx >= app.btl_ply_max && cnt_ofs_y == 0) {
          draw_ptn_sub(
            app,
            114,
            x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11,
            75,
            75,
            0
          );
          draw_kazu_img_sub(
            app,
            app.btl_stat_chk_max_cnt[idx][KEY_DIR_2] -
            app.btl_chr_stat_counter[idx][KEY_DIR_2],
            1,
            x - rest_icon_num * KEY_DIR_SC_DN + n % 4 * siz + KEY_DIR_11,
            y - 1 + n / 4 * KEY_DIR_11,
            73,
            73
          , 0, 1, KEY_DIR_2);
        } else {
          draw_ptn_sub(
            app,
            114,
            x - row_ofs_x + n % 4 * siz,
            y - 1 + n / 4 * KEY_DIR_11 + cnt_ofs_y,
            75,
            75,
            0
          );
          draw_kazu_img_sub(
            app,
            app.btl_stat_chk_max_cnt[idx][KEY_DIR_2] -
            app.btl_chr_stat_counter[idx][KEY_DIR_2],
            1,
            x - row_ofs_x + n % 4 * siz + KEY_DIR_11,
            y - 1 + n / 4 * KEY_DIR_11 + cnt_ofs_y,
            73,
            73
          , 0, 1, KEY_DIR_2);
        }
      }
    }
    // This is the parameter phase: ticks from KEY_DIR_16 onward, or shineFlg, or parameter icons
    // with no status icons. Lower indices place entries in two columns by n_loop%2, and higher
    // indices stack them in a single column.
    if (app.sysTim % 60 >= KEY_DIR_16 || shineFlg ||
      (para_icon_num != 0 && stat_icon_num == 0)) {
      ofs_x = 0;
      st_siz = 85;
      step_siz = KEY_DIR_ANA_ALL;
      if (idx >= app.btl_ply_max) {
        ofs_x = -28;
        st_siz = 100;
        step_siz = 59;
      }
      n_in = 0;
      // When both groups show together, the parameter icons move down by KEY_DIR_11 below the
      // status icons.
      if (shineFlg && stat_icon_num != 0) n_in = KEY_DIR_11;
      n_n = 0;
      for (; n_n < 4; n_n++) {
        // Slot 0 is also drawn when flag bits 27 or 29 are set, even with no matching stat bit. A
        // down flag switches the arrow pattern from 226 to 227.
        if ((stat &
            (stat_up_flg_list[n_n] | stat_down_flg_list[n_n])) != 0 ||
          ((app.btl_chr_flg[idx] &
            ((1 << 27) | (1 << 29))) != 0 && n_n == 0)
        ) {
          n_add_agl = 1;
          type = 226;
          if ((stat & stat_down_flg_list[n_n]) != 0) {
            type = 227;
            n_add_agl = -1;
          }
          ofs_x_last = x + n_loop % 2 * KEY_DIR_ANA_ALL;
          ofs_y = y + n_loop / 2 * KEY_DIR_6;
          if (idx >= app.btl_ply_max) {
            ofs_x_last = x;
            ofs_y = y + n_loop * KEY_DIR_7;
          }
          draw_ptn_sub(
            app,
            stat_icon_list[n_n],
            ofs_x_last + ofs_x,
            ofs_y + n_in,
            st_siz,
            st_siz,
            0
          );
          // Each entry draws three patterns: the parameter icon, the addParaBack magnitude and the
          // arrow. The offsets differ between lower and higher indices.
          if (idx < app.btl_ply_max) {
            draw_ptn_sub(
              app,
              0 + addParaBack[n_n],
              ofs_x_last + ofs_x + KEY_DIR_3,
              ofs_y + n_in,
              step_siz,
              step_siz,
              0
            );
            draw_ptn_sub(
              app,
              type,
              ofs_x_last + ofs_x + KEY_DIR_17,
              ofs_y + n_in,
              st_siz,
              st_siz,
              0
            );
          } else {
            draw_ptn_sub(
              app,
              0 + addParaBack[n_n],
              ofs_x_last + ofs_x + KEY_DIR_7,
              ofs_y + n_in,
              step_siz,
              step_siz,
              0
            );
            draw_ptn_sub(
              app,
              type,
              ofs_x_last + ofs_x + KEY_DIR_22,
              ofs_y + n_in,
              st_siz,
              st_siz,
              0
            );
          }
          n_loop++;
        }
      }
    }
  }
  /// <summary>
  /// Returns 1 when idx may be targeted by the skill at app.skillIdxSta, and 0 otherwise. The outer
  /// test normally needs hp above 0 and excludes the kibako_idx entry while kibako_open_flg is set.
  /// Column 8 equal to KEY_DIR_8 instead needs hp of 0 or less. Column 8 equal to 92, or
  /// btl_com_dat 3 with an item whose column 2 is KEY_DIR_25, passes regardless of hp.
  /// </summary>
  int zen_tag_chk(
    GameLib app, int idx) {
    int ret = 0;
    if ((app.btl_chr_hp[idx] > 0 &&
        (!app.kibako_open_flg || app.kibako_idx != idx) &&
        skill_data_tbl[app.skillIdxSta][8] !=
        KEY_DIR_8) || (app.btl_chr_hp[idx] <= 0 &&
        skill_data_tbl[app.skillIdxSta][8] ==
        KEY_DIR_8) || (skill_data_tbl[app.skillIdxSta][8] == 92 ||
        (app.btl_com_dat == 3 &&
          item_dat_tbl[
          app.have_item_list[app.itemIdx]][2] == KEY_DIR_25))
    ) {
      // Column 11 equal to -6 excludes btl_act_que_tbl[0].
      if (skill_data_tbl[app.skillIdxSta][11] != -6 ||
        idx != app.btl_act_que_tbl[0]
      ) {
        if ((app.btl_chr_flg[idx] & 1 << 24) == 0) {
          // Column KEY_DIR_SC_UP equal to -10 excludes lower indices whose scr_hensu[269 + idx] is
          // 0.
          if (skill_data_tbl[app.skillIdxSta][KEY_DIR_SC_UP] != -10 ||
            idx >= app.btl_ply_max ||
            app.scr_hensu[269 + idx] != 0) {
            // Flag bit 19 excludes idx only for skills with column 2 of 11 or 10, or column 3 of
            // 14 or KEY_DIR_1.
            if ((app.btl_chr_flg[idx] & 1 << 19) == 0 ||
              skill_data_tbl[app.skillIdxSta][2] != 11 &&
              skill_data_tbl[app.skillIdxSta][2] != 10 &&
              skill_data_tbl[app.skillIdxSta][3] != 14 &&
              skill_data_tbl[app.skillIdxSta][3] != KEY_DIR_1
            ) {
              // Skill numbers below 100 with one of the listed column 3 values exclude
              // btl_act_que_tbl[0], unless column 2 is 11. Skill numbers of 100 and above skip
              // this test.
              if (app.skillIdxSta < 100) {
                if (skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_SC_DN ||
                  skill_data_tbl[app.skillIdxSta][3] == 11 ||
                  skill_data_tbl[app.skillIdxSta][3] == 8 ||
                  skill_data_tbl[app.skillIdxSta][3] == 6 ||
                  (skill_data_tbl[app.skillIdxSta][2] == 2 &&
                  skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_SC_UP ||
                  skill_data_tbl[app.skillIdxSta][2] == 1 &&
                  skill_data_tbl[app.skillIdxSta][3] == KEY_DIR_SC_UP)
                ) {
                  if (skill_data_tbl[app.skillIdxSta][2] == 11 ||
                    idx != app.btl_act_que_tbl[0]) ret = 1;
                } else {
                  ret = 1;
                }
              } else ret = 1;
            }
          }
        }
      }
    }
    return (ret);
  }
  /// <summary>
  /// Advances a status counter and randomly clears the status once the counter reaches its start
  /// count. It returns 1 when the status was cleared. The counter does not advance while the max
  /// count is 99.
  /// </summary>
  int stat_counter_reset(
    GameLib app, int idx, int cnt_flg, int stat_flg, int mode) {
    int rate,
    result_code,
    step,
    num = 0;
    rate = -1;
    if (app.btl_stat_chk_max_cnt[idx][cnt_flg] != 99) app.btl_chr_stat_counter[idx][cnt_flg]++;
    if (app.btl_chr_stat_counter[idx][cnt_flg] >=
      app.btl_stat_chk_start_cnt[idx][cnt_flg]) {
      // The keep chance falls linearly from the start count. For example, start 2 and max 5 give
      // step 100/4 = 25: counter 2 keeps at 75%, 3 at 50%, 4 at 25%, and 5 gives rate 0, so it
      // always clears. A rate of 95 or more becomes 100, which needs a roll above 100 to clear.
      // With start and max both 0 the rate is -100, so the next call always clears.
      step = 100 / (
        app.btl_stat_chk_max_cnt[idx][cnt_flg] -
        app.btl_stat_chk_start_cnt[idx][cnt_flg] + 1
      );
      rate = 100 - (
        app.btl_chr_stat_counter[idx][cnt_flg] +
        1 - app.btl_stat_chk_start_cnt[idx][cnt_flg]
      ) * step;
      if (rate >= 95) rate = 100;
    }
    if (rate != -1 && srnd(app) % 100 + 1 > rate) {
      // Mode selects where the bits are cleared: 0 goes through btl_statu_reset, and 1 to 3 clear
      // stat_flg in btl_chr_flg, flg2 or flg3. Any other mode clears no bits but still zeroes the
      // counter and returns 1.
      if (mode == 0) btl_statu_reset(app, idx, stat_flg);
      else if (mode == 1) app.btl_chr_flg[idx] &= ~stat_flg;
      else if (mode == 2) app.btl_chr_flg2[idx] &= ~stat_flg;
      else if (mode == 3) app.btl_chr_flg3[idx] &= ~stat_flg;
      stat_counter_set(app, idx, cnt_flg, 0, 0);
      num = 1;
    }
    return (num);
  }
  /// <summary>
  /// Returns 0 for every idx, because ret is set to 0 before it is returned.
  /// </summary>
  int fusegu_chk(
    GameLib app, int idx) {
    int ret = 1;
    ret = 0;
    return (ret);
  }
  /// <summary>
  /// Returns 1 when idx has hp above 0 and one of the first dam_req_idx_max entries of req_dam_tbl
  /// names idx, has column 3 not -1 and column 4 equal to 0, and has a negative req_dam_tbl_num.
  /// </summary>
  int dam_draw_now_chk(
    GameLib app, int idx, int mode) {
    int i,
    ret = 0;
    if (app.btl_chr_hp[idx] <= 0) return (0);
    for (i = 0; i < app.dam_req_idx_max; i++) {
      if (app.req_dam_tbl[i][0] == idx &&
        app.req_dam_tbl[i][3] != -1 &&
        app.req_dam_tbl[i][4] == 0 &&
        app.req_dam_tbl_num[i] < 0
      ) {
        ret = 1;
        break;
      }
    }
    return (ret);
  }
  void stat_counter_set(
    GameLib app,
    int
idx,
    int cnt_idx, int chk_start_time, int chk_end_time) {
    // For indices from btl_ply_max upward and cnt_idx up to 6, nonzero times are replaced; zero
    // stays zero. They become 4 for a skill with column 8 of 101 and column KEY_DIR_SC_UP of 200,
    // 2 while btl_esc_flg is false, or 3 when flg2 bit 22 is set.
    if (idx >= app.btl_ply_max && cnt_idx <= 6) {
      if (skill_data_tbl[app.skillIdxSta][8] == 101 &&
        skill_data_tbl[app.skillIdxSta][KEY_DIR_SC_UP] == 200) {
        if (chk_start_time != 0) chk_start_time = 4;
        if (chk_end_time != 0) chk_end_time = 4;
      } else if (!app.btl_esc_flg) {
        if (chk_start_time != 0) chk_start_time = 2;
        if (chk_end_time != 0) chk_end_time = 2;
      } else if ((app.btl_chr_flg2[idx] & (1 << 22)) != 0) {
        if (chk_start_time != 0) chk_start_time = 3;
        if (chk_end_time != 0) chk_end_time = 3;
      }
    }
    // Zeroes the counter and stores both limits as sbyte, so values outside -128 to 127 wrap. A
    // max of 99 freezes the counter in stat_counter_reset.
    app.btl_chr_stat_counter[idx][cnt_idx] = 0;
    app.btl_stat_chk_start_cnt[idx][cnt_idx] = (sbyte)chk_start_time;
    app.btl_stat_chk_max_cnt[idx][cnt_idx] = (sbyte)chk_end_time;
  }
}
