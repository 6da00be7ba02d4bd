public partial class gameSystem {

    /// <summary>
    /// Packs a name into character slot chr_no of scr_flg as up to ten two-slot codes; each code is
    /// the character's position in name_str_tbl, split into a low byte and a high byte.
    /// </summary>
    private void name_data_set(GameLib app, string name, int chr_no) {
        int num = 0, i;
        int flag = 0;
        // Each character owns 20 consecutive slots starting at 1112. chr_no 0 uses 1112–1131,
        // chr_no 1 starts at 1132 and chr_no 2 starts at 1152.
        int adr = (10 * 2) * chr_no + 1112;

        // All 20 slots are reset to -1 first, so a shorter name leaves -1 in every code it does
        // not fill.
        for (num = 0; num < 10; num++) {
            app.scr_flg[adr + (num * 2) + 0] = -1;
            app.scr_flg[adr + (num * 2) + 1] = -1;
        }
        int namelen = name.Length;
        // num walks the input while i counts code positions, and the loop stops at whichever runs
        // out first, so a name with more usable characters than positions is cut off.
        for (num = 0, i = 0; num < namelen && i < 10; num++) {
            // A character absent from name_str_tbl gives -1 and is skipped without using a
            // position.
            flag = name_str_tbl.IndexOf("" + name[num]);
            if (flag >= 0) {
                // Index 70, for example, stores 70 and 0; the high byte stays 0 for any index
                // below 256.
                app.scr_flg[adr + (i * 2) + 0] = (sbyte)(flag & 0xff);
                app.scr_flg[adr + (i * 2) + 1] = (sbyte)((flag & 0xff00) >> 8);
                i++;
                // Indexes of 67 or more take two positions, leaving the following pair at -1. With
                // i at 9, such a character raises i to 11 and ends the loop; writes stay within
                // the 20 slots because each happens before i is raised.
                if (flag >= 67) {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Builds a copy of name in which each "%P" followed by one digit is replaced by ply_name_tbl
    /// at that digit; empty input returns empty.
    /// </summary>
    private string get_quest_setumei_chg(GameLib app, string name) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string tmp = string.Empty;
        string name2;
        int adr = 0;
        if (name != string.Empty) {
            int len = name.Length;
            for (int i = 0; i < len; i++) {
                name2 = name.Substring(i, 1);
                if (name2 == "%") {
                    // Looks at the character after '%'; a '%' at the very end leaves i at len and
                    // is appended as it is.
                    i++;
                    if (i < len) {
                        switch (name[i]) {
                        // On 'P' only the next single character is parsed as the index, so only
                        // 0–9 can be written. Digits 4 and up leave name2 as "%", so "%P7" turns
                        // into a lone "%".
                        case 'P':
                            i++;
                            adr = int.Parse(name.Substring(i, 1));
                            if (adr < 4) {
                                name2 = app.ply_name_tbl[adr];
                            }
                            break;
                        default:
                            // Any other character steps back, so the '%' is appended and the
                            // following character is handled on the next pass: "%X" stays "%X".
                            i--;
                            break;
                        }
                    }
                }
                // Example: "Hi %P1!" gives "Hi " + ply_name_tbl[1] + "!".
                sb.Append(name2);
            }
            tmp = sb.ToString();
        }
        return tmp;
    }

    /// <summary>
    /// Replaces each '&amp;' and the character after it with a player name or with a "???"
    /// placeholder, which is full-width when japan is set.
    /// </summary>
    private string get_tut_pname_chg(GameLib app, string name) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        string tmp = string.Empty;
        string name2;
        // adr is declared outside the loop, so a marker whose next character is not 'P' reuses the
        // index of the previous "&P" marker, or 0 for the first marker.
        int adr = 0;
        if (name != string.Empty) {
            int len = name.Length;
            for (int i = 0; i < len; i++) {
                name2 = name.Substring(i, 1);
                if (name2 == "&") {
                    // The character after '&' is consumed whether or not it is 'P', so "&X"
                    // becomes the placeholder with X dropped.
                    i++;
                    if (name[i] == 'P') {
                        i++;
                        adr = int.Parse(name.Substring(i, 1));
                    }
                    // A name is shown only when title_jump is 0 and the index does not exceed
                    // scr_hensu[KEY_DIR_17]. With that value at 2, "&P2" shows ply_name_tbl[2] and
                    // "&P3" shows the placeholder.
                    if (app.title_jump == 0 && adr <= app.scr_hensu[KEY_DIR_17]) {
                        // Indexes of 4 and up pass the progress test but have no name entry, so
                        // they fall back to the placeholder.
                        if (adr < 4) {
                            name2 = app.ply_name_tbl[adr];
                        } else if (japan) {
                            name2 = "？？？";
                        } else {
                            name2 = "???";
                        }
                    } else {
                        if (japan) {
                            name2 = "？？？";
                        } else {
                            name2 = "???";
                        }
                    }
                }
                sb.Append(name2);
            }
            tmp = sb.ToString();
        }
        return tmp;
    }

    /// <summary>
    /// Works out the mini-map origin and size from the scroll range, counts down mini_map_wait, and
    /// hands the drawing to mini_map_write.
    /// </summary>
    private void mini_map_draw(GameLib app) {
        int num, num2, num3, num4, num5, num6, i, j;
        int[][] array = new int[][] {
            new int[]{KEY_DIR_SC_UP, 148},
            new int[]{KEY_DIR_SC_UP, 148},
            new int[]{KEY_DIR_SC_UP, 148},
            new int[]{KEY_DIR_SC_UP, 148}
        };
        int[][] array2 = new int[][] {
            new int[]{-1, 0, 3, -1},
            new int[]{3, 2, -1, -1},
            new int[]{1, -1, -1, 2},
            new int[]{-1, -1, 1, 0}
        };
        num = app.scr_x - (short)((screen_width + 59) / 60) / 2 * 60;
        num2 = app.scr_y - (short)((screen_height + 59) / 60) / 2 * 60;
        num3 = (short)((screen_width + 59) / 60) / 2 * 4 * 60;
        num4 = (short)((screen_height + 59) / 60) / 2 * 4 * 60;
        num5 = (short)((screen_width + 59) / 60) / 2 * 4;
        num6 = (short)((screen_height + 59) / 60) / 2 * 4;
        // The origin is the top-left corner of the scroll range, and num3/num4 are its full width
        // and height in map pixels.
        num = app.scr_min_x;
        num2 = app.scr_min_y;
        num3 = app.scr_max_x - num;
        num4 = app.scr_max_y - num2;
        // Sizes are in 60-pixel units: a scroll range 1920 wide gives num5 = 32.
        num5 = num3 / 60;
        num6 = num4 / 60;
        if (num < app.scr_min_x) {
            num = app.scr_min_x;
        } else {
            if (num > app.scr_max_x - num3) {
                if (app.scr_max_x - num3 < 0) {
                    num = app.scr_min_x;
                } else {
                    if (app.scr_max_x - num3 < app.scr_min_x) {
                        num = app.scr_min_x;
                    } else {
                        num = app.scr_max_x - num3;
                    }
                }
            }
        }
        if (num2 < app.scr_min_y) {
            num2 = app.scr_min_y;
        } else {
            if (num2 > app.scr_max_y - num4) {
                if (app.scr_max_y - num4 < 0) {
                    num2 = app.scr_min_y;
                } else {
                    if (app.scr_max_y - num4 < app.scr_min_y) {
                        num2 = app.scr_min_y;
                    } else {
                        num2 = app.scr_max_y - num4;
                    }
                }
            }
        }
        i = 0;
        j = 0;
        int sizex = num5;
        int sizey = num6;
        // Limits the size to the range measured in map cells. With map_cel_size 120, the 1920-wide
        // range gives 16, which is below 32, so sizex becomes 16.
        if ((app.scr_max_x - app.scr_min_x) / app.map_cel_size < sizex) {
            sizex = (app.scr_max_x - app.scr_min_x) / app.map_cel_size;
        }
        if ((app.scr_max_y - app.scr_min_y) / app.map_cel_size < sizey) {
            sizey = (app.scr_max_y - app.scr_min_y) / app.map_cel_size;
        }
        // The wait counter drops on every call, even when the map is not drawn below, and stops at
        // 0.
        if (app.mini_map_wait > 0) {
            app.mini_map_wait--;
        }
        // Nothing is drawn when sys_save[65] is 0 or efe_draw_flg is nonzero.
        if (app.sys_save[65] == 0 || app.efe_draw_flg != 0) {
            return;
        }
        // The negated screen offset is passed as the map position. mini_map_write adds screen_ofx
        // back, so in its non-2 mode the two cancel out.
        int num7 = -this.screen_ofx;
        int num8 = -this.screen_ofy;
        this.mini_map_write(app, app.map_rewrite_flg, num, num2, sizex, sizey, num7, num8, i, j);
    }

    /// <summary>
    /// Draws green (0x00FF00) rectangles for each flagged warp entry and each flagged event
    /// character of type 12 that overlaps the window at sx, sy of size_x by size_y. Everything is
    /// in mini-map pixels, at 3 per map cell.
    /// </summary>
    private void mini_map_parts_set(GameLib app, int sx, int sy, int size_x, int size_y, int map_px, int map_py, int ofx, int ofy) {
        int num = 0;
        while (num < app.worp_chr_cnt) {
            if (app.worp_flg[num] != 0) {
                // Converts map pixels to mini-map pixels at 3 per cell and adds one for a partly
                // covered cell: with map_cel_size 60, worp_x 130 gives 2 * 3 + 1 = 7.
                int num2 = app.worp_x[num] / app.map_cel_size * 3;
                int num3 = app.worp_y[num] / app.map_cel_size * 3;
                if (app.worp_x[num] % app.map_cel_size != 0) {
                    num2++;
                }
                if (app.worp_y[num] % app.map_cel_size != 0) {
                    num3++;
                }
                // Sizes are converted without that extra pixel: an area 120 wide gives 6.
                int num4 = app.worp_atr_size_x[num] / app.map_cel_size * 3;
                int num5 = app.worp_atr_size_y[num] / app.map_cel_size * 3;
                // The right and bottom comparisons use >=, so an area ending exactly at sx or sy
                // passes this test and is drawn with zero width or height after clipping.
                if (num2 + num4 >= sx && num2 < sx + size_x && num3 + num5 >= sy && num3 < sy + size_y) {
                    // An area starting left of sx is moved to sx and shortened by the overhang;
                    // otherwise any part past the right edge is cut off. Example: sx 10, x 7 and
                    // width 9 give x 10 and width 6.
                    if (num2 < sx) {
                        int num6 = sx - num2;
                        num2 += num6;
                        num4 -= num6;
                    } else {
                        if (num2 + num4 > sx + size_x) {
                            int num6 = num2 + num4 - (sx + size_x);
                            num4 -= num6;
                        }
                    }
                    if (num3 < sy) {
                        int num7 = sy - num3;
                        num3 += num7;
                        num5 -= num7;
                    } else {
                        if (num3 + num5 > sy + size_y) {
                            int num7 = num3 + num5 - (sy + size_y);
                            num5 -= num7;
                        }
                    }
                    // Turns window coordinates into screen coordinates by subtracting the window
                    // origin and adding the drawing offset.
                    num2 = num2 - sx + ofx;
                    num3 = num3 - sy + ofy;
                    int num8 = 65280;
                    this.__setColor(app, num8);
                    this._fillRect(num2, num3, num4, num5);
                }
            }
            num++;
        }
        num = 0;
        while (num < app.eveChrCnt) {
            // Event characters use the same clipping and colour as warps, but their positions are
            // truncated to whole cells with no extra pixel.
            if (app.gchr_flg[num] != 0 && app.gchr_char_type[num] == 12) {
                int num2 = app.gchr_x[num] / app.map_cel_size * 3;
                int num3 = app.gchr_y[num] / app.map_cel_size * 3;
                int num4 = app.gchr_atr_size_x[num] / app.map_cel_size * 3;
                int num5 = app.gchr_atr_size_y[num] / app.map_cel_size * 3;
                if (num2 + num4 >= sx && num2 < sx + size_x && num3 + num5 >= sy && num3 < sy + size_y) {
                    if (num2 < sx) {
                        int num6 = sx - num2;
                        num2 += num6;
                        num4 -= num6;
                    } else {
                        if (num2 + num4 > sx + size_x) {
                            int num6 = num2 + num4 - (sx + size_x);
                            num4 -= num6;
                        }
                    }
                    if (num3 < sy) {
                        int num7 = sy - num3;
                        num3 += num7;
                        num5 -= num7;
                    } else {
                        if (num3 + num5 > sy + size_y) {
                            int num7 = num3 + num5 - (sy + size_y);
                            num5 -= num7;
                        }
                    }
                    num2 = num2 - sx + ofx;
                    num3 = num3 - sy + ofy;
                    int num8 = 65280;
                    this.__setColor(app, num8);
                    this._fillRect(num2, num3, num4, num5);
                }
            }
            num++;
        }
    }

    /// <summary>
    /// Draws image all_img[57] as the map at 3 pixels per map cell, then the green markers from
    /// mini_map_parts_set, then a red 3×3 square for character v2_scr_chr.
    /// </summary>
    private void mini_map_write(GameLib app, int mode, int sx_base, int sy_base, int sizex, int sizey, int map_px, int map_py, int ofx, int ofy) {
        int num = 498;
        int num2 = 22;
        int num3 = app.scr_hensu[90];
        int[] array = new int[2];
        // Returns without drawing when map_size_x is 0 or image slot 57 holds -1.
        if (app.map_size_x == 0 || this.shared_data.all_img[57] == -1) {
            return;
        }
        // Splits the origin into whole cells and a remainder. The remainder divided by 20 adds a
        // 0–2 pixel offset when map_cel_size is 60: sx_base 130 gives cell 2, remainder 10 and
        // source x 6.
        int num4 = sx_base / app.map_cel_size;
        int num5 = sy_base / app.map_cel_size;
        int num6 = sx_base % app.map_cel_size;
        int num7 = sy_base % app.map_cel_size;
        int num8 = (short)((screen_width + 59) / 60) / 2 * 4;
        int num9 = (short)((screen_height + 59) / 60) / 2 * 4;
        num8 = (app.scr_max_x - app.scr_min_x) / 60;
        num9 = (app.scr_max_y - app.scr_min_y) / 60;
        int num10 = num8;
        int num11 = num9;
        // Value 2 draws num10 by num11 cells from the origin, cut so that the source rectangle
        // ends at scr_max_x and scr_max_y measured in cells.
        if (app.sys_save[65] == 2) {
            if (num4 + num10 > app.scr_max_x / app.map_cel_size) {
                num10 = app.scr_max_x / app.map_cel_size - num4;
            }
            if (num5 + num11 > app.scr_max_y / app.map_cel_size) {
                num11 = app.scr_max_y / app.map_cel_size - num5;
            }
            this.SprReqSub(this.shared_data.all_img[57], map_px + ofx * 3, map_py + ofy * 3, num4 * 3 + num6 / 20, num5 * 3 + num7 / 20, num10 * 3, num11 * 3, 0, 0, 100, 100, 0, -1, 0, 65, 100);
            this.mini_map_parts_set(app, num4 * 3 + num6 / 20, num5 * 3 + num7 / 20, num10 * 3, num11 * 3, 0, 0, map_px + ofx * 3, map_py + ofy * 3);
            this.__setColor(app, 16711680);
            // The character's offset from the origin is converted with the same rule as the image
            // (cells times 3 plus remainder / 20), so the marker lines up with the map pixels.
            this._fillRect(map_px + ofx * 3 + (app.gchr_x[app.v2_scr_chr] - sx_base) / app.map_cel_size * 3 + (app.gchr_x[app.v2_scr_chr] - sx_base) % app.map_cel_size / 20, map_py + ofy * 3 + (app.gchr_y[app.v2_scr_chr] - sy_base) / app.map_cel_size * 3 + (app.gchr_y[app.v2_scr_chr] - sy_base) % app.map_cel_size / 20, 3, 3);
        } else {
            // Other modes show a window two screens of cells wide and high: a 960-wide screen
            // gives (960+59)/60 = 16 cells, so the window is 96 mini-map pixels wide.
            num10 = (short)((screen_width + 59) / 60) * 2 * 3;
            num11 = (short)((screen_height + 59) / 60) * 2 * 3;
            // num12/num13 start as the character's position in mini-map pixels, because map_px and
            // screen_ofx cancel. They are then moved back by half the window to centre it.
            int num12 = map_px + this.screen_ofx + ofx * 3 + (app.gchr_x[app.v2_scr_chr] - sx_base) / app.map_cel_size * 3 + (app.gchr_x[app.v2_scr_chr] - sx_base) % app.map_cel_size / 20;
            int num13 = map_py + this.screen_ofy + ofy * 3 + (app.gchr_y[app.v2_scr_chr] - sy_base) / app.map_cel_size * 3 + (app.gchr_y[app.v2_scr_chr] - sy_base) % app.map_cel_size / 20;
            num12 -= (short)((screen_width + 59) / 60) * 3;
            num13 -= (short)((screen_height + 59) / 60) * 3;
            // Keeps the window inside the map. With a 60-cell range (180 pixels) and the character
            // at 170, num12 starts at 122; since 122 + 96 exceeds 180, it becomes 84.
            if (num12 + (short)((screen_width + 59) / 60) * 2 * 3 > (app.scr_max_x - sx_base) / app.map_cel_size * 3) {
                num12 = (app.scr_max_x - sx_base) / app.map_cel_size * 3 - (short)((screen_width + 59) / 60) * 2 * 3;
            }
            if (num13 + (short)((screen_height + 59) / 60) * 2 * 3 > (app.scr_max_y - sy_base) / app.map_cel_size * 3) {
                num13 = (app.scr_max_y - sy_base) / app.map_cel_size * 3 - (short)((screen_height + 59) / 60) * 2 * 3;
            }
            // The clamp to 0 comes after the right-edge step, so on a map narrower than the window
            // the left edge wins.
            if (num12 < 0) {
                num12 = 0;
            }
            if (num13 < 0) {
                num13 = 0;
            }
            // The window is never larger than the whole map in mini-map pixels.
            if (num10 > (app.scr_max_x - app.scr_min_x) / app.map_cel_size * 3) {
                num10 = (app.scr_max_x - app.scr_min_x) / app.map_cel_size * 3;
            }
            if (num11 > (app.scr_max_y - app.scr_min_y) / app.map_cel_size * 3) {
                num11 = (app.scr_max_y - app.scr_min_y) / app.map_cel_size * 3;
            }
            this.SprReqSub(this.shared_data.all_img[57], map_px, map_py, num4 * 3 + num6 / 20 + num12, num5 * 3 + num7 / 20 + num13, num10, num11, 0, 0, 100, 100, 0, -1, 0, 75, 100);
            this.mini_map_parts_set(app, num4 * 3 + num6 / 20 + num12, num5 * 3 + num7 / 20 + num13, num10, num11, 0, 0, map_px, map_py);
            this.__setColor(app, 16711680);
            // The marker is placed relative to the window's left edge; in the example above, 170 −
            // 84 puts it 86 pixels from map_px.
            this._fillRect(map_px - num12 + (app.gchr_x[app.v2_scr_chr] - sx_base) / app.map_cel_size * 3 + (app.gchr_x[app.v2_scr_chr] - sx_base) % app.map_cel_size / 20, map_py - num13 + (app.gchr_y[app.v2_scr_chr] - sy_base) / app.map_cel_size * 3 + (app.gchr_y[app.v2_scr_chr] - sy_base) % app.map_cel_size / 20, 3, 3);
        }
    }

    private void mini_map_point_set(GameLib app, int x, int y, int size_x, int size_y, int mode) {
        int num = 0;
        int num2 = 0;
    }

    /// <summary>
    /// Draws num minus signs stepping left by ofs from x: num 3 and ofs 10 draw at x, x − 10 and x
    /// − 20. mode 0 picks the half-width sign and 1 the full-width one.
    /// </summary>
    private void minus_draw_str(GameLib app, int x, int y, int num, int mode, int type, int ofs) {
        int num2;
        string[] array = new string[] {
            "-",
            "－"
        };
        for (num2 = 0; num2 < num; num2++) {
            this.drawString_sub(app, array[mode], x - num2 * ofs, y, type);
        }
    }

    /// <summary>
    /// Counts how many status icons the status bits in stat call for.
    /// </summary>
    private int st_icon_draw_num_get(GameLib app, int stat, int mode) {
        int num = 0;
        // Mode 0 pairs bits that are four apart, and each pair gives at most one icon: 17 covers
        // bits 0 and 4, and 34 covers bits 1 and 5.
        if (mode == 0) {
            if ((stat & 17) != 0) {
                num++;
            }
            if ((stat & 34) != 0) {
                num++;
            }
            // + binds tighter than &, so these test 68 (bits 2 and 6) and 136 (bits 3 and 7).
            // Example: stat 0x15 sets bits 0, 2 and 4 and yields 2, since bits 0 and 4 share a
            // pair.
            if ((stat & 64 + 4) != 0) {
                num++;
            }
            if ((stat & 128 + 8) != 0) {
                num++;
            }
        } else {
            // Other modes count each stat_darw_list mask that has at least one bit set in stat.
            int num2 = stat_darw_list.Length;
            for (int i = 0; i < num2; i++) {
                if ((stat & stat_darw_list[i]) != 0) {
                    num++;
                }
            }
        }
        return num;
    }

    /// <summary>
    /// Linear search of the first have_item_list_max entries that returns the first matching
    /// position, or -1 if there is none.
    /// </summary>
    private int have_item_list_idx_get(GameLib app, int item_idx) {
        int i;
        int num = -1;
        for (i = 0; i < app.have_item_list_max; i++) {
            if (app.have_item_list[i] == item_idx) {
                num = i;
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// Adds chr_soubi_chk over party positions 0 to j−1. Mode 0 takes the count from
    /// player_num_get; any other mode uses btl_ply_max.
    /// </summary>
    private int all_chr_soubi_chk(GameLib app, int item_no, int mode) {
        int i;
        int j;
        int num = 0;
        if (mode == 0) {
            j = this.player_num_get(app);
        } else {
            j = app.btl_ply_max;
        }
        for (i = 0; i < j; i++) {
            num += this.chr_soubi_chk(app, i, item_no);
        }
        return num;
    }

    /// <summary>
    /// Counts how many of a member's three equipment slots hold item_no, giving 0 to 3.
    /// </summary>
    private int ace_soubi_chk(GameLib app, int idx, int item_no) {
        int num = 0;
        // Outside battle any idx is checked; in battle only positions below btl_ply_max are
        // checked, and others give 0.
        if (!app.battle_flg || (idx < app.btl_ply_max)) {
            // scr_hensu[269 + idx] turns the party position into a character number, which indexes
            // the slot tables at 530, 466 and 594.
            if (app.scr_hensu[530 + app.scr_hensu[269 + idx]] == item_no) {
                num++;
            }
            if (app.scr_hensu[466 + app.scr_hensu[269 + idx]] == item_no) {
                num++;
            }
            if (app.scr_hensu[594 + app.scr_hensu[269 + idx]] == item_no) {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns 0 when equipping soubi_item in slot soubi_idx (0, 1 or 2 for the tables at 530, 466
    /// and 594) would leave a conflicting pair, and 1 otherwise.
    /// </summary>
    private int ring_soubi_ok_chk(GameLib app, int chr_idx, int soubi_idx, int soubi_item) {
        int result = 1;
        short[] array = new short[3];
        int num = app.scr_hensu[269 + chr_idx];
        array[0] = app.scr_hensu[530 + num];
        array[1] = app.scr_hensu[466 + num];
        array[2] = app.scr_hensu[594 + num];
        // The candidate replaces the slot's current item before testing, so the check judges the
        // set as it would be after equipping.
        array[soubi_idx] = (short)soubi_item;
        // A conflict is an item 273, 277 or 293 in one slot together with an item in 270–277, 242
        // or 293 in another. For example, 273 with 242 gives 0, while 271 with 272 gives 1 because
        // neither is in the first group.
        if (array[0] == 273 || array[0] == 277 || array[0] == 293) {
            if ((array[1] >= 270 && array[1] <= 277) || array[1] == 242 || array[1] == 293) {
                result = 0;
            } else {
                if ((array[2] >= 270 && array[2] <= 277) || array[2] == 242 || array[2] == 293) {
                    result = 0;
                }
            }
        }
        // The same rule runs from each slot, so the order of the two items does not matter.
        if (array[1] == 273 || array[1] == 277 || array[1] == 293) {
            if ((array[0] >= 270 && array[0] <= 277) || array[0] == 242 || array[0] == 293) {
                result = 0;
            } else {
                if ((array[2] >= 270 && array[2] <= 277) || array[2] == 242 || array[2] == 293) {
                    result = 0;
                }
            }
        }
        if (array[2] == 273 || array[2] == 277 || array[2] == 293) {
            if ((array[0] >= 270 && array[0] <= 277) || array[0] == 242 || array[0] == 293) {
                result = 0;
            } else {
                if ((array[1] >= 270 && array[1] <= 277) || array[1] == 242 || array[1] == 293) {
                    result = 0;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Draws the queued top messages on each call, fades them in and out, and moves finished ones
    /// into the message history.
    /// </summary>
    private void top_msg_draw(GameLib app) {
        // These are reset on every call, and a message that finishes below raises
        // not_key_zero_cnt_time to 300 afterwards.
        app.not_key_zero_cnt_time = 3;
        app.key_zero_cnt_time = 0;
        app.scr_msg_draw_cnt_old = (app.scr_msg_draw_cnt = 0);
        for (int i = 0; i < KEY_DIR_16; i++) {
            // A value of 9999 in column 0 marks a free entry.
            if (app.top_msg_tbl[i][0] != 9999) {
                // Column 5 is a delay, in calls, before showing. Both it and the display count in
                // column 6 are frozen while rireki_disp_flg is set.
                if (app.top_msg_tbl[i][5] > 0) {
                    if (app.rireki_disp_flg == 0) {
                        app.top_msg_tbl[i][5]--;
                    }
                } else {
                    if (app.top_msg_tbl[i][6] > 0) {
                        int num = 4;
                        this.setHutiColor(app, 0);
                        // Flag bit 2 changes the draw style from 4 to 0, and flag bit 1 adds 1 to
                        // the style.
                        if ((app.top_msg_tbl[i][4] & 2) != 0) {
                            num = 0;
                        }
                        if ((app.top_msg_tbl[i][4] & 1) == 1) {
                            num |= 1;
                            this.setHutiColor(app, 0);
                        }
                        int num2 = 96;
                        // Fades by elapsed calls (column 7 minus column 6). The first three calls
                        // and the last three draw at 33% brightness with background alpha 31, the
                        // next band at 66% with alpha 63, and the rest at full colour with alpha
                        // 96. Example with column 7 = 60: at 58 left, elapsed 2 gives 33%; at 5
                        // left, 66%.
                        if ((app.top_msg_tbl[i][7] - app.top_msg_tbl[i][6]) / 3 == 0 || app.top_msg_tbl[i][6] <= 3) {
                            // Each 8-bit channel of the 0xRRGGBB colour is scaled separately and
                            // then packed back together.
                            int num3 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] >> 16 & 255) * 33 / 100;
                            int num4 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] >> 8 & 255) * 33 / 100;
                            int num5 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] & 255) * 33 / 100;
                            this.__setColor(app, num3 << 16 | num4 << 8 | num5);
                            num2 = 31;
                        } else {
                            if ((app.top_msg_tbl[i][7] - app.top_msg_tbl[i][6]) / 3 == 1 || app.top_msg_tbl[i][6] <= 6) {
                                int num3 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] >> 16 & 255) * 66 / 100;
                                int num4 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] >> 8 & 255) * 66 / 100;
                                int num5 = (this.top_msg_col_tbl[app.top_msg_tbl[i][3]] & 255) * 66 / 100;
                                this.__setColor(app, num3 << 16 | num4 << 8 | num5);
                                num2 = 63;
                            } else {
                                this.__setColor(app, this.top_msg_col_tbl[app.top_msg_tbl[i][3]]);
                            }
                        }
                        // The background bar is black with num2 as alpha in the top byte; it
                        // starts 4 pixels above the text and is 44 high. It spans 960 pixels, or
                        // the screen width starting at −screen_ofx when the screen is offset.
                        if (app.scr_flg[179] == 1) {
                            int x = 0;
                            int width = 960;
                            if (this.screen_ofx != 0) {
                                x = -this.screen_ofx;
                                width = this.screen_width;
                            }
                            this.fillRectRGB(x, app.top_msg_tbl[i][1] - 4, width, 44, 0 | (num2 & 255) << 24, 0, 1);
                        }
                        // Font KEY_DIR_18 is used only for the message, and KEY_DIR_10 is restored
                        // after it.
                        this.setFont(0, KEY_DIR_18);
                        this.drawString_sub(app, this.get_pname_chg(app, app.top_msg[app.top_msg_tbl[i][2]]), app.top_msg_tbl[i][0], app.top_msg_tbl[i][1], num);
                        this.setFont(0, KEY_DIR_10);
                        if (app.rireki_disp_flg == 0) {
                            app.top_msg_tbl[i][6]--;
                        }
                    }
                    // This check runs after drawing, so an entry that reaches 0 on this call, or
                    // one created with 0 whose delay has passed, is retired now.
                    if (app.top_msg_tbl[i][6] == 0) {
                        app.keep_scr_name = string.Empty;
                        app.save_now_scr_msg[0] = string.Empty;
                        app.save_now_scr_msg[1] = this.get_pname_chg(app, app.top_msg[i]);
                        for (int j = 2; j < 4; j++) {
                            app.save_now_scr_msg[j] = string.Empty;
                        }
                        this.msg_rireki_set(app);
                        app.not_key_zero_cnt_time = 300;
                        app.key_zero_cnt_time = 0;
                        // Frees the entry and lowers the count of queued messages.
                        app.top_msg_tbl[i][0] = 9999;
                        app.top_msg[i] = string.Empty;
                        app.top_msg_tbl_cnt--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the party position (0–3) whose scr_hensu[269 + position] holds chr; a character not
    /// in the party also gives 0.
    /// </summary>
    private int btl_narabi_idx_get(GameLib app, int chr) {
        int i;
        int num = 0;
        for (i = 0; i < 4; i++) {
            if (app.scr_hensu[269 + i] == chr) {
                num = i;
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// Same search, but it returns -1 when chr is not in the party.
    /// </summary>
    private int btl_narabi_idx_get2(GameLib app, int chr) {
        int i;
        int num = -1;
        for (i = 0; i < 4; i++) {
            if (app.scr_hensu[269 + i] == chr) {
                num = i;
                break;
            }
        }
        return num;
    }

    /// <summary>
    /// Stores an action and its data for the character at party position idx; the two tables start
    /// 8 apart and are indexed by character number.
    /// </summary>
    private void semi_auto_dat_set(GameLib app, int idx, int koudou, int dat) {
        app.scr_hensu[984 + app.scr_hensu[269 + idx]] = (short)koudou;
        app.scr_hensu[992 + app.scr_hensu[269 + idx]] = (short)dat;
    }

    /// <summary>
    /// Saves the selected skill or item index per character number in the table at 784; mode is not
    /// used.
    /// </summary>
    private void skl_pos_dat_set(GameLib app, int idx, int itemidx, int mode) {
        app.scr_hensu[784 + app.scr_hensu[269 + idx]] = (short)itemidx;
    }

    /// <summary>
    /// Rebuilds the selection lists so that the entry saved by skl_pos_dat_set is selected again.
    /// </summary>
    private void skl_pos_dat_get(GameLib app, int idx, int mode) {
        int i;
        int num = 0;
        int chr_no = app.scr_hensu[269 + idx];
        app.selGrp = 0;
        num = app.scr_hensu[784 + chr_no];
        // Below 68, the saved index is looked for in each attribute group's list. The search reads
        // have_item_list as left by the preceding use_skill_list_set call, so the two must run in
        // this order.
        if (num < 68) {
            for (i = 0; i < app.use_zoku_max; i++) {
                this.use_skill_list_set(app, 1 << app.use_zoku_tbl[i], chr_no, 1);
                if (this.have_item_list_idx_get(app, num) != -1) {
                    break;
                }
            }
            // When no group holds the index, the list is rebuilt for the first group and selGrp
            // stays 0.
            if (i == app.use_zoku_max) {
                this.use_skill_list_set(app, 1 << app.use_zoku_tbl[0], chr_no, 1);
            } else {
                app.selGrp = i;
            }
            app.item_show_mode = 2;
        } else {
            // Values 68–99 use list type 5 and the group after the attribute groups; values of 100
            // and up rebuild no list and leave selGrp at 0.
            if (num < 100) {
                this.use_skill_list_set(app, -1, chr_no, 5);
                app.selGrp = app.use_zoku_max;
                app.item_show_mode = 3;
            }
        }
        // Character 0 gets one more selectable group once scr_hensu[KEY_DIR_6] reaches 120.
        if (chr_no == 0 && app.scr_hensu[KEY_DIR_6] >= 120) {
            this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 2);
        } else {
            this.sel_ctrl_init(app, 1, app.selGrp, app.use_zoku_max + 1);
        }
        // Cursor and page start are set only when the saved index is in the current list;
        // otherwise they keep their old values.
        i = this.have_item_list_idx_get(app, num);
        if (i != -1) {
            app.itemIdx = i;
            app.itemIdxSta = this.bitem_idx_start_get(app, app.selBtl);
        }
    }

    private void ace_soubi_hensu_chk(GameLib app) {
    }

    /// <summary>
    /// Rounds itemIdx down to the start of its 8-entry page: 13 gives 8 and 7 gives 0. mode is not
    /// used.
    /// </summary>
    private int bitem_idx_start_get(GameLib app, int mode) {
        int num = 0;
        int num2 = 8;
        if (app.itemIdx >= num2) {
            num = app.itemIdx / num2 * num2;
        }
        return num;
    }

    /// <summary>
    /// Computes a heal amount as skill power times use_chr_mnd / 100, with column 7 as the power
    /// and column 11 as an upper limit unless it is -1.
    /// </summary>
    private int heel_hp_damage_get(GameLib app, int use_chr_mnd, int skl_no, int idx) {
        int num;
        int num2 = skill_data_tbl[skl_no][7];
        int num3 = skill_data_tbl[skl_no][11];
        int num4 = 0;
        // Party members (any idx outside battle, or idx below btl_ply_max in battle) have power
        // and limit adjusted by bskill_pw_get; others use the table values.
        if (!app.battle_flg || idx < app.btl_ply_max) {
            int chr_no = app.scr_hensu[269 + idx];
            num2 = this.bskill_pw_get(app, chr_no, skl_no, num2, 0);
            if (skill_data_tbl[skl_no][11] != -1) {
                num3 = this.bskill_pw_get(app, chr_no, skl_no, num3, 0);
            }
        }
        // Integer math truncates: power 150 and mnd 80 give 120, and a limit of 100 cuts that to
        // 100.
        num = num2 * use_chr_mnd / 100;
        if (skill_data_tbl[skl_no][11] != -1) {
            // When there is a limit, the result is also kept at 0 or above.
            if (num < num4) {
                num = num4;
            }
            if (num > num3) {
                num = num3;
            }
        }
        return num;
    }

    /// <summary>
    /// Copies str, replacing each "&amp;N&amp;" with the number N formatted by get_str_large_num; N
    /// first passes through bskill_pw_get unless chr is -1. For example, "Deals &amp;30&amp; dmg"
    /// gives "Deals " + the formatted 30 + " dmg".
    /// </summary>
    private string skl_setumei_chk(GameLib app, int chr, string str, int skl_no) {
        int num;
        int num2;
        int num3;
        string text = string.Empty;
        num2 = 0;
        num3 = str.Length;
        for (num = 0; num < num3; num++) {
            if (str[num] == '&') {
                // num2 is 0 until the first marker, so the text before that marker is taken from
                // position 0. After that, num2 holds the start of the text following the last
                // closing '&'.
                if (num2 != 0) {
                    text = text + str.Substring(num2, num - num2);
                } else {
                    if (num != 0) {
                        text = str.Substring(0, num);
                    }
                }
                // num2 is reused here as the marker length, counting from the opening '&' to the
                // closing one, so the digits are str.Substring(num + 1, num2 - 1).
                num2 = 1;
                while (num + num2 < num3 && str[num + num2] != '&') {
                    num2++;
                }
                int num4;
                if (chr == -1) {
                    num4 = int.Parse(str.Substring(num + 1, num2 - 1));
                } else {
                    num4 = this.bskill_pw_get(app, chr, skl_no, int.Parse(str.Substring(num + 1, num2 - 1)), 0);
                }
                text += this.get_str_large_num(app, num4, 1);
                // Moves to the closing marker; the loop's num++ then steps past it, and num2
                // records where the next literal run begins.
                num = num + num2;
                num2 = num + 1;
            }
        }
        // Appends the text after the last marker. With no markers this is the whole string, since
        // num2 is still 0 and num equals the length.
        text += str.Substring(num2, num - num2);
        return text;
    }
}
