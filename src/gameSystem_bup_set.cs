/*
 * Keeps up to three bust-up image slots (0 to 2) as parallel arrays on GameLib. bup_set maps a
 * request number to a bup_num_tbl row, loads the matching image into handle 4+pos when needed, and
 * places it on screen. bup_clr and bup_init reset slots to the empty state, and ctl_img_free also
 * deletes the image handles. bup_disp_chk reports whether any slot is occupied while the screen is
 * locked or a message is waiting.
 */
using UnityEngine;
using System.Text; // Encoding

public partial class gameSystem
{
    private void ctl_img_free(GameLib app)
    {
        // Slot bookkeeping is reset before handles 4 to 6 and 3 are deleted, so no slot still
        // records an image number after its handle is gone.
        bup_init(app);
        for (int i = 0; i < 3; i++)
        {
            image_delete(app, 4 + i);
        }
        image_delete(app, 3);
    }

    /// <summary>
    /// Resets every slot to the same empty state bup_clr uses (bupChr = KEY_DIR_16, numbers zero)
    /// and also zeroes the face and mouth variant arrays; bupCnt, positions and cptDrw are left
    /// untouched.
    /// </summary>
    private void bup_init(GameLib app)
    {
        for (int i = 0; i < 3; i++)
        {
            app.bupNum[i] = 0;
            app.bupOldNum[i] = app.bupImg[i] = 0;
            app.bupChr[i] = KEY_DIR_16;
            app.face_type[i] = 0;
            app.mouth_type[i] = 0;
            app.tere_type[i] = 0;
            app.face_sub_type[i] = 0;
            app.mouth_sub_type[i] = 0;
        }
        app.bup_active_num = 0x63;
        app.bup_active_pos = -1;
    }

    /// <summary>
    /// num 0 clears slot pos, or all three slots when pos is 3; any other num fills slot pos.
    /// map_rewrite_flg is raised on every call, including clears.
    /// </summary>
    private void bup_set(GameLib app, int num, int pos)
    {
        int i;
        // Overwritten in both table branches below, so this default is never used for positioning.
        int t = 0xff;
        app.map_rewrite_flg = 1;
        if (num != 0)
        {
            int bupmax = 0xa;
            int bi = num - 1;
            int obsno = app.bupNum[pos];
            // num 1 to 10 reads row num-1, for example num 3 reads row 2; any larger num shares
            // row 10 and leaves no active slot.
            if (num <= bupmax)
            {
                app.bupNum[pos] = bup_num_tbl[bi][0];
                app.bupChr[pos] = bup_num_tbl[bi][2];
                t = bup_num_tbl[bi][0x03];
                app.bup_active_pos = (short)pos;
            }
            else
            {
                app.bupNum[pos] = bup_num_tbl[bupmax][0];
                app.bupChr[pos] = bup_num_tbl[bupmax][2];
                t = bup_num_tbl[bupmax][3];
                app.bup_active_pos = -1;
            }
            // A reload happens only when num differs from the last loaded num; for num up to 10
            // the image is replaced only if the row's first column also changed, so numbers
            // sharing that value keep the current image.
            if (app.bupImg[pos] != (sbyte)num)
            {
                if (num <= 0xa)
                {
                    if (obsno != app.bupNum[pos])
                    {
                        image_delete(app, 4 + pos);
                        // Each num from 1 to 10 selects its own pattern table and arguments; the
                        // numeric argument rises by 47 per step, from 675 for num 1 to 1098 for
                        // num 10.
                        if (num <= 1)
                        {
                            image_ptn_set_name_png(app, "set1", 4 + pos, bup00_ptn, 675, 0, KEY_ALL_WORK_IDX);
                        }
                        else
                        {
                            if (num <= 2)
                            {
                                image_ptn_set_name_png(app, "set1", 4 + pos, bup01_ptn, 722, 1, KEY_ALL_WORK_IDX);
                            }
                            else
                            {
                                if (num <= 3)
                                {
                                    image_ptn_set_name_png(app, "set1", 4 + pos, bup02_ptn, 769, 2, KEY_ALL_WORK_IDX);
                                }
                                else
                                {
                                    if (num <= 4)
                                    {
                                        image_ptn_set_name_png(app, "set1", 4 + pos, bup03_ptn, 816, 3, KEY_ALL_WORK_IDX);
                                    }
                                    else
                                    {
                                        if (num <= 5)
                                        {
                                            image_ptn_set_name_png(app, "set1", 4 + pos, this.bup04_ptn, 863, 4, KEY_ALL_WORK_IDX);
                                        }
                                        else
                                        {
                                            if (num <= 6)
                                            {
                                                image_ptn_set_name_png(app, "set1", 4 + pos, this.bup05_ptn, 910, 5, KEY_ALL_WORK_IDX);
                                            }
                                            else
                                            {
                                                if (num <= 7)
                                                {
                                                    image_ptn_set_name_png(app, "set1", 4 + pos, this.bup06_ptn, 957, 6, KEY_ALL_WORK_IDX);
                                                }
                                                else
                                                {
                                                    if (num <= 8)
                                                    {
                                                        image_ptn_set_name_png(app, "set1", 4 + pos, this.bup07_ptn, 1004, 7, KEY_ALL_WORK_IDX);
                                                    }
                                                    else
                                                    {
                                                        if (num <= 9)
                                                        {
                                                            image_ptn_set_name_png(app, "set1", 4 + pos, this.bup08_ptn, 1051, 8, KEY_ALL_WORK_IDX);
                                                        }
                                                        else
                                                        {
                                                            if (num <= 10)
                                                            {
                                                                image_ptn_set_name_png(app, "set1", 4 + pos, this.bup09_ptn, 1098, 9, KEY_ALL_WORK_IDX);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (num >= 11)
                    {
                        // Numbers from 11 upward always load into handle 4 whatever pos is, with
                        // index KEY_DIR_14 + num - 11, so num 12 uses KEY_DIR_14 + 1.
                        image_ptn_set_name_png(app, "set1", 4, null, -1, KEY_DIR_14 + num - 0xB, KEY_ALL_WORK_IDX);
                    }
                }
                // Records what was loaded and restarts this slot's counter, so the same num on the
                // next call skips the reload.
                app.bupImg[pos] = (sbyte)num;
                app.bupCnt[pos] = 0;
            }
            app.bupOldNum[pos] = (sbyte)num;
            if (num < 0xB)
            {
                if (num <= 0xa)
                {
                    // The all_ptn record for bupNum has four values; the third, halved, is
                    // subtracted so the image centres on bup_pos_tbl[pos], then the row offset t
                    // is added. For example 480 - 300/2 + 10 gives 340.
                    app.bupPosX[pos] = (short)(this.bup_pos_tbl[pos] - (app.all_ptn[app.bupNum[pos] * 4 + 2] / 2 & 65535) + t);
                    // The fourth value is subtracted from 640 + screen_ofy, so the image's lower
                    // edge sits there; a value of 600 with offset 0 gives Y 40.
                    app.bupPosY[pos] = (short)(640 + this.screen_ofy - (app.all_ptn[app.bupNum[pos] * 4 + 3] & 65535));
                }
                else
                {
                    app.bupPosY[pos] = 0x40;
                }
            }
            else
            {
                // Large numbers centre handle 4 horizontally on x 480 and pin it to the top edge.
                app.bupPosX[pos] = (short)(480 - Iget_image_width(4) / 2);
                app.bupPosY[pos] = 0;
            }
            app.cptDrw |= SYS_KEY_BUTTON_OFF;
        }
        else
        {
            if (pos == 3)
            {
                for (i = 0; i < 3; i++)
                {
                    bup_clr(app, i);
                }
            }
            else
            {
                bup_clr(app, pos);
            }
        }
    }

    /// <summary>
    /// Empties one slot and drops the active marker only if it pointed at this slot.
    /// </summary>
    private void bup_clr(GameLib app, int pos)
    {
        app.bupNum[pos] = 0;
        app.bupChr[pos] = KEY_DIR_16;
        app.bupOldNum[pos] = app.bupImg[pos] = 0;
        if (app.bup_active_pos == pos)
        {
            app.bup_active_pos = -1;
        }
        // Bit 0x200 of cptDrw stays set while any slot is still occupied; it is cleared only when
        // all three are empty.
        for (int i = 0; i < 3; i++)
        {
            if (app.bupNum[i] != 0)
            {
                return;
            }
        }
        app.cptDrw &= ~0x200;
    }

    /// <summary>
    /// Returns 1 only if the screen is locked or a message is waiting and at least one slot is
    /// occupied, otherwise 0.
    /// </summary>
    private int bup_disp_chk(GameLib app)
    {
        int i;
        int ret = 0;
        if (this.Scr_lock_chk(app) || app.scr_msg_wait != 0)
        {
            for (i = 0; i < 3; i++)
            {
                if (app.bupNum[i] != 0)
                {
                    ret = 1;
                    break;
                }
            }
        }
        return ret;
    }

};
