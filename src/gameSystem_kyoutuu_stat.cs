/*
 * Applies one battle action of kind flg to the character at index tag. Area kinds (4, 5, 6, 7) go
 * straight to para_chg_dat_set with a screen offset and request a status redraw. Single-target
 * kinds first call btl_status_set, which decides app.attack_hit_flg. Only on a hit do they set
 * effect counters with stat_counter_set, place the effect with efe_pos_set and register it. Two
 * kinds can instead spend the hit on clearing status bits.
 */
using UnityEngine;
using System.Xml.Serialization;

// ゲームシステム  

public partial class gameSystem
{
  /// <summary>
  /// These constants double as plain numeric codes here: flg is compared against them and they are
  /// passed as effect ids, e.g. KEY_DIR_SC_DN (13) selects the piercing branch and is also the fire
  /// effect id.
  /// </summary>
  public const int KEY_DIR_SC_UP = 12;
  public const int KEY_DIR_SC_DN = 13;
  public const int KEY_DIR_1 = 15;
  public const int KEY_DIR_2 = 16;
  public const int KEY_DIR_3 = 17;
  public const int KEY_DIR_4 = 18;
  public const int KEY_DIR_18 = 32;
  /// <summary>
  /// 256 is bit 0x100, used below as a mask on btl_chr_stat.
  /// </summary>
  public const int SYS_KEY_BUTTON_ON = 256;

  // 攻撃関連
  /*-----------------------------------------*/
  private void kyoutuu_stat_set(GameLib app, int tag, int flg, int num, int rnd, int wait, int miss_flg)
  {
    // Assigned only in the four area branches; single-target kinds never read it.
    int off_num;
    // Never changed, so every efe_pos_set call below receives 0.
    int sp_efe_num = 0;

    // Cleared first so a hit left over from an earlier call cannot trigger effects; single-target
    // branches read it only after btl_status_set has run.
    app.attack_hit_flg = false;

    if (flg == 4)  // 範囲攻撃
    {
      // Default offset -50 becomes -25 only when not escaping and tag is at or past btl_ply_max.
      // For btl_ply_max 4: tag 5 gives -25, tag 2 gives -50, and any tag gives -50 while
      // btl_esc_flg is true.
      off_num = -50;
      if (!app.btl_esc_flg)
      {
        // 主人公属
        if (tag >= app.btl_ply_max) off_num = -25;
      }
      // When btl_com_dat is 8 the seventh argument drops from 8 to 5. The four area branches
      // differ only in kind code and key constant. The ice and thrust branches likewise shorten
      // their counters to (4, 4) in that case.
      if (app.btl_com_dat == 8) para_chg_dat_set(app, tag, num, wait, 4, 5, 5, KEY_DIR_1, off_num, miss_flg);
      else para_chg_dat_set(app, tag, num, wait, 4, 5, 8, KEY_DIR_1, off_num, miss_flg);
      // Set after queuing the change so the party status display is redrawn.
      app.ply_stat_draw_flg = 1;
    }
    else if (flg == 7) // ＰＳバリア
    {
      off_num = -50;
      if (!app.btl_esc_flg)
      {
        // 主人公属
        if (tag >= app.btl_ply_max) off_num = -25;
      }
      if (app.btl_com_dat == 8) para_chg_dat_set(app, tag, num, wait, 7, 5, 5, KEY_DIR_4, off_num, miss_flg);
      else para_chg_dat_set(app, tag, num, wait, 7, 5, 8, KEY_DIR_4, off_num, miss_flg);
      app.ply_stat_draw_flg = 1;
    }
    else if (flg == 6) // 特技
    {
      off_num = -50;
      if (!app.btl_esc_flg)
      {
        // 主人公属
        if (tag >= app.btl_ply_max) off_num = -25;
      }
      if (app.btl_com_dat == 8) para_chg_dat_set(app, tag, num, wait, 6, 5, 5, KEY_DIR_3, off_num, miss_flg);
      else para_chg_dat_set(app, tag, num, wait, 6, 5, 8, KEY_DIR_3, off_num, miss_flg);
      app.ply_stat_draw_flg = 1;
    }
    else if (flg == 5) // 範囲回復
    {
      off_num = -50;
      if (!app.btl_esc_flg)
      {
        // 主人公属
        if (tag >= app.btl_ply_max) off_num = -25;
      }
      if (app.btl_com_dat == 8) para_chg_dat_set(app, tag, num, wait, 5, 5, 5, KEY_DIR_2, off_num, miss_flg);
      else para_chg_dat_set(app, tag, num, wait, 5, 5, 8, KEY_DIR_2, off_num, miss_flg);
      app.ply_stat_draw_flg = 1;
    }
    else if (flg == 11) // 炎攻撃
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // This bit on btl_chr_flg is set only on a hit and is not cleared in this method.
        app.btl_chr_flg[tag] |= 0x40000;  // 炎攻撃フラグ・ＯＮ
        // 攻撃エフェクト・カウンタ設定
        stat_counter_set(app, tag, 4, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        // The last two arguments are zero vectors in every effect call here.
        effect_request2(gameSystem.KEY_DIR_SC_DN, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == 15) // 斬り攻撃
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // 攻撃エフェクト・カウンタ設定
        stat_counter_set(app, tag, 5, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        effect_request2(gameSystem.KEY_DIR_1, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == gameSystem.KEY_DIR_SC_DN)// ピアシング
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // 攻撃エフェクト・カウンタ設定
        stat_counter_set(app, tag, 32, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        // Effect id 14 is given literally; no constant here holds it.
        effect_request2(14, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == 10) // 氷攻撃
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // 攻撃エフェクト・カウンタ設定
        if (app.btl_com_dat == 8) stat_counter_set(app, tag, 2, 4, 4);
        else stat_counter_set(app, tag, 2, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        effect_request2(11, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == gameSystem.KEY_DIR_SC_UP) // うらみ
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // 攻撃エフェクト・カウンタ設定
        stat_counter_set(app, tag, 6, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        effect_request2(gameSystem.KEY_DIR_2, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == 9) // 雷攻撃
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // 攻撃エフェクト・カウンタ設定
        stat_counter_set(app, tag, 1, 5, 8);
        efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
        effect_request2(10, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == gameSystem.KEY_DIR_2)  // 突き攻撃
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // A set 0x100 bit absorbs the hit: no counter or effect is registered. Clearing mask
        // 0x00010100 removes both that bit and 0x10000, e.g. stat 0x10100 becomes 0.
        if ((app.btl_chr_stat[tag] & gameSystem.SYS_KEY_BUTTON_ON) != 0)
        {
          app.btl_chr_stat[tag] &= ~0x00010100;
        }
        else
        {
          // 攻撃エフェクト・カウンタ設定
          if (app.btl_com_dat == 8) stat_counter_set(app, tag, 0, 4, 4);
          else stat_counter_set(app, tag, 0, 5, 8);
          efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
          // This branch and the slow branch register through effect_request rather than
          // effect_request2, both with id 4.
          effect_request(4, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
        }
      }
      else if (miss_flg != 0)
      {
      }
    }
    else if (flg == 8) // スロー
    {
      // ステータス値取り出し
      btl_status_set(app, tag, flg, rnd);
      // 命中した場合
      if (app.attack_hit_flg)
      {
        // かばいフラグ・ＯＮの場合
        if ((app.btl_chr_stat[tag] & 0x00010000) != 0)
        {
          // Here the test is bit 0x10000 instead, so stat 0x100 alone takes the effect path. A
          // stat of 0x10000 or 0x10100 skips the effect and ends at 0.
          app.btl_chr_stat[tag] &= ~0x00010100;
        }
        else
        {
          // 攻撃エフェクト・カウンタ設定
          stat_counter_set(app, tag, 3, 5, 8);
          efe_pos_set(app, tag, sp_efe_num);  // エフェクト座標セット
          effect_request(4, app.efe_pos[0], app.efe_pos[1], app.efe_pos[2], tag + 1, wait, btl_efe_size_get(app, tag), new UnityEngine.Vector3(0, 0, 0), new UnityEngine.Vector3(0, 0, 0));  // エフェクト登録
        }
      }
      else if (miss_flg != 0)
      {
      }
    }
  }
}
