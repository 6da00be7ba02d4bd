public partial class gameSystem
{
	private void menu_nurture_draw(gameSystem.GameLib app)
	{
		// Rows are indexed 0 to 5 in a fixed order; the same order indexes nurture_add, the stat
		// argument of get_stat in chk_nurture_add, and the stat numbers stored in nurture_add_tbl
		// pairs.
		string[] array = new string[]{"ＨＰ", "ＭＰ", "ＳＴＲ", "ＶＩＴ", "ＩＮＴ", "ＳＰＤ"};
		string[] array2 = new string[]{"決定", "全選択", "ジェム選択", "お気に入り"};
		string[] array3 = new string[]{"HP", "MP", "STR", "VIT", "INT", "SPD"};
		string[] array4 = new string[]{"Confirm", "Select All", "Select", "Favorite"};
		// Row 0 uses the first color, row 1 the second, and every later row the third, because the
		// loop clamps its index to 2.
		int[] array5 = new int[]{16715352, 982957, 16776960};
		// Maps each display row to the parameter id passed to chr_para_get; row 0 reads parameter
		// 8, row 2 reads parameter 2.
		int[] array6 = new int[]{8, 9, 2, 3, 4, 5};
		this.draw_ptn_sub2(app, 1051, KEY_DIR_20, 97, 75, 75, 0, KEY_DIR_ANA_ALL, 100, 0, 0, 0, 0, 0, 0);
		this.window_draw(app, 6, 8, 948, 74, 4, 1, 100);
		this.window_draw(app, KEY_DIR_8, 85, 398, 350, 1, 1, 100);
		this.window_draw(app, 92, 576, 776, KEY_DIR_MENU, 4, 4, 100);
		// For each stat, draws the label and the current value and, when gems are pending, a "+"
		// and the increase that still fits under the cap.
		for (int i = 0; i < 6; i++)
		{
			int num = i;
			if (i >= 2)
			{
				num = 2;
			}
			this.__setColor(app, array5[num]);
			if (japan)
			{
				this.drawString_sub(app, array[i], KEY_DIR_28, 106 + i * KEY_DIR_MAX, 8);
			}
			else
			{
				this.drawString_sub(app, array3[i], KEY_DIR_28, 106 + i * KEY_DIR_MAX, 8);
			}
			int num2 = this.chr_para_get(app, 1, array6[i]);
			this.draw_kazu_str_sub(app, num2, 1, 210, 106 + i * KEY_DIR_MAX, 1, 8, -1);
			// The pending bonus is clamped to the headroom left: row 0 caps at 99999 and all other
			// rows at 9999. For example, STR 9990 with 20 pending shows +9, and a stat already at
			// its cap shows no "+" at all.
			if (app.nurture_add[i] > 0)
			{
				int num3 = app.nurture_add[i];
				if (i == 0 && num2 + num3 > 99999)
				{
					num3 = 99999 - num2;
				}
				else if (i == 1 && num2 + num3 > 9999)
				{
					num3 = 9999 - num2;
				}
				else if (i > 1 && num2 + num3 > 9999)
				{
					num3 = 9999 - num2;
				}
				if (num3 > 0)
				{
					int num4 = 0;
					// Only row 0 can reach five digits here, so only an HP bonus of 10000 or more
					// shifts the number right by KEY_DIR_10.
					if (num3 >= 10000)
					{
						num4 = KEY_DIR_10;
					}
					this.__setColor(app, 65535);
					if (japan)
					{
						this.drawString_sub(app, "＋", 234, 106 + i * KEY_DIR_MAX, 8);
						this.draw_kazu_str_sub(app, num3, 1, 330 + num4, 106 + i * KEY_DIR_MAX, 1, 8, -1);
					}
					else
					{
						this.drawString_sub(app, "+", 234, 106 + i * KEY_DIR_MAX, 8);
						this.draw_kazu_str_sub(app, num3, 1, 330 + num4, 106 + i * KEY_DIR_MAX, 1, 8, -1);
					}
				}
			}
		}
		// The two description lines of the highlighted item sit at item_setumei_tbl[item * 2] and
		// [item * 2 + 1]. They are shown only when the list is not empty and a gem-selection pass
		// is active.
		if (app.have_item_list_max > 0 && app.genCnt > 0)
		{
			this.__setColor(app, 16777215);
			for (int j = 0; j < 2; j++)
			{
				if (japan)
				{
					this.drawString_sub(app, this.get_quest_setumei_chg(app, this.item_setumei_tbl[(app.have_item_list[app.itemIdx] << 1) + j]), 480, KEY_DIR_2 + j * KEY_DIR_16, 9);
				}
				else
				{
					this.drawString_sub(app, this.get_quest_setumei_chg(app, this.e_item_setumei_tbl[(app.have_item_list[app.itemIdx] << 1) + j]), 480, KEY_DIR_2 + j * KEY_DIR_16, 9);
				}
			}
		}
		// The drag area is registered before item_list_draw runs, because that method asks
		// drag_button_draw_ctrl for the scroll state of drag area 0.
		this.drag_area_set(0, 452, KEY_DIR_20, 416, 564, 0, KEY_DIR_ANA_ALL, 4, 1, 416, 116, 0, 122);
		// stop_sel -2 tells item_list_draw to draw no selection highlight and no scroll fades
		// while no selection pass is active.
		int num5 = -1;
		if (app.genCnt == 0)
		{
			num5 = -2;
		}
		if (japan)
		{
			this.item_list_draw(app, 452, 84, 416, 116, 0, 122, app.have_item_list, this.item_nam_tbl, ref app.itemIdxSta, 4, app.have_item_list_max, 1, app.itemIdx, num5, 10, -1);
		}
		else
		{
			this.item_list_draw(app, 452, 84, 416, 116, 0, 122, app.have_item_list, this.e_item_nam_tbl, ref app.itemIdxSta, 4, app.have_item_list_max, 1, app.itemIdx, num5, 10, -1);
		}
		// The scroll bar range covers the rows past the first three, at 122 pixels per row: 5
		// items give 2 * 122 = 244. With 3 items or fewer the range is 0.
		int num6 = app.have_item_list_max - 3;
		if (num6 < 0)
		{
			num6 = 0;
		}
		this.draw_item_bar_analog(app, 892, 132, 382, num6 * 122, 122, app.itemIdxSta * 122);
		// Lays out four buttons in a 2x2 grid: k % 2 picks the column, 206 pixels apart, and k / 2
		// moves the second row up by USER_KEY_BUTTON_MAX.
		for (int k = 0; k < 4; k++)
		{
			this.__setColor(app, 16777215);
			int setType = KEY_DIR_2;
			int color = 0;
			int alph = 100;
			if (app.selGrp == k)
			{
				color = 4;
				// The selected button gets the 16384 style bit only while no dialog is open, no
				// selection pass is active and the sys_save flag is set.
				if (app.genFlg == 0 && app.genCnt == 0 && app.sys_save[KEY_DIR_17] != 0)
				{
					setType |= 16384;
				}
				this.__setColor(app, 16776960);
			}
			// Button 0 is greyed while nothing is allocated (shop_all_price 0). Button 1 is greyed
			// when the sys_save flag is clear and group 3 is selected.
			if ((k == 0 && app.shop_all_price == 0) || (k == 1 && app.sys_save[KEY_DIR_17] == 0 && app.selGrp == 3))
			{
				this.__setColor(app, 9737364);
				alph = KEY_DIR_ANA_ALL;
			}
			this.window_draw(app, KEY_DIR_8 + k % 2 * 206, 506 - k / 2 * USER_KEY_BUTTON_MAX, 160, 60, setType, color, alph);
			// When selUse is 1, button 1 is labelled as clearing all instead of selecting all.
			if (k == 1 && app.selUse == 1)
			{
				if (japan)
				{
					this.drawString_sub(app, "全解除", 102 + k % 2 * 206, 523 - k / 2 * USER_KEY_BUTTON_MAX, 9);
				}
				else
				{
					this.drawString_sub(app, "Clear All", 102 + k % 2 * 206, 523 - k / 2 * USER_KEY_BUTTON_MAX, 9);
				}
			}
			else if (japan)
			{
				this.drawString_sub(app, array2[k], 102 + k % 2 * 206, 523 - k / 2 * USER_KEY_BUTTON_MAX, 9);
			}
			else
			{
				this.drawString_sub(app, array4[k], 102 + k % 2 * 206, 523 - k / 2 * USER_KEY_BUTTON_MAX, 9);
			}
			// Button key ids KEY_DIR_12 + k are registered only when no dialog is open, so the
			// confirm and result overlays block the buttons.
			if (app.genFlg == 0)
			{
				this.sys_key_req(KEY_DIR_12 + k, KEY_DIR_8 + k % 2 * 206, 506 - k / 2 * USER_KEY_BUTTON_MAX, 160, 60, 1, 2);
			}
		}
		this.__setColor(app, 16777215);
		if (japan)
		{
			// The footer hint is indexed by selGrp, so selGrp must stay within the table, which is
			// 0 to 3 for these buttons.
			this.drawString_sub(app, this.nurture_setumei_tbl[app.selGrp], 480, 586, 9);
		}
		else
		{
			this.drawString_sub(app, this.e_nurture_setumei_tbl[app.selGrp], 480, 586, 9);
		}
		// genFlg 1 dims the screen and asks a yes/no question through sel_window_draw, with
		// app.selAsk as the current answer, plus a red line saying the action cannot be undone.
		if (app.genFlg == 1)
		{
			this.fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
			if (japan)
			{
				this.sel_window_draw(app, 8, 205, this.menu_sel_str_tbl[KEY_DIR_ANA_ALL2], this.menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL2], 2, app.selAsk, 14, 0);
			}
			else
			{
				this.sel_window_draw(app, 8, 205, this.e_menu_sel_str_tbl[KEY_DIR_ANA_ALL2], this.e_menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL2], 2, app.selAsk, 14, 0);
			}
			this.__setColor(app, 16711680);
			if (japan)
			{
				this.drawString_sub(app, "(与えた後にやり直しはできません)", 480, 259, 9);
			}
			else
			{
				this.drawString_sub(app, "(Once given, this cannot be undone)", 480, 259, 9);
			}
		}
		else if (app.genFlg == 2)
		{
			this.fillRectRGB(0, 0, 960, 640, 2130706432, 0, 1);
			this.window_draw(app, 8, 205, 944, 230, 1, 5, 100);
			this.__setColor(app, 16777215);
			if (japan)
			{
				this.drawString_sub(app, "ジェムを与えました。", 480, 304, 9);
			}
			else
			{
				this.drawString_sub(app, "Gem(s) given.", 480, 304, 9);
			}
			// Steps through 5 frames of pattern 355, one frame every 4 sysTim ticks.
			this.draw_ptn(app, 225, 902, 355 + app.sysTim / 4 % 5);
			this.sys_key_req(14, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
		}
	}

	private void menu_nurture_ret(gameSystem.GameLib app)
	{
		// Back input first closes an open confirm or result overlay and does nothing else.
		if (app.genFlg > 0)
		{
			app.genFlg = 0;
			return;
		}
		// When the sys_save flag is clear, an active selection pass is dropped and the same press
		// goes on below to leave or step back. When the flag is set, the next check only ends the
		// pass and returns.
		if (app.genCnt > 0 && app.sys_save[KEY_DIR_17] == 0)
		{
			app.genCnt = 0;
		}
		if (app.genCnt > 0)
		{
			app.genCnt = 0;
			return;
		}
		// At the top level, back resets the selection state, deletes image 4 and closes the menu.
		// At deeper levels it only moves selSys up one level.
		if (app.selSys == 0)
		{
			app.selGrp = 0;
			app.selSys = 0;
			app.selUse = 0;
			this.image_delete(app, 4);
			app.sub_cock_draw_cancel_flg = 0;
			this.kill_menu();
			return;
		}
		app.selSys--;
	}

	/// <summary>
	/// Adds or subtracts one item's stat bonuses in app.nurture_add. Item numbers start at 230, so
	/// row item_no - 230 of nurture_add_tbl holds pairs (stat index, amount). A positive add
	/// applies each amount once, a negative add removes it, and 0 changes nothing. For example, a
	/// row {2, 10} with add 1 adds 10 to nurture_add[2].
	/// </summary>
	private void nurture_work_add(gameSystem.GameLib app, int item_no, int add)
	{
		item_no -= 230;
		int num = 0;
		while (num < this.nurture_add_tbl[item_no].Length)
		{
			if (add > 0)
			{
				app.nurture_add[this.nurture_add_tbl[item_no][num]] += this.nurture_add_tbl[item_no][num + 1];
			}
			else if (add < 0)
			{
				app.nurture_add[this.nurture_add_tbl[item_no][num]] -= this.nurture_add_tbl[item_no][num + 1];
			}
			num += 2;
		}
	}

	/// <summary>
	/// Returns 1 when the item may not be used and 0 when it may. Item numbers below 230 always
	/// return 0.
	/// </summary>
	private int chk_nurture_add(gameSystem.GameLib app, int item_no, int num)
	{
		int result = 0;
		int num2 = 0;
		item_no -= 230;
		int[] array = new int[6];
		int[] array2 = new int[6];
		int[] array3 = new int[6];
		if (item_no >= 0)
		{
			// A nonzero scr_hensu entry for this item blocks it outright. The same entry picks the
			// lock icon in item_list_draw.
			if (app.scr_hensu[3622 + item_no] != 0)
			{
				return 1;
			}
			for (int i = 0; i < 6; i++)
			{
				// Each total is the pending bonus plus the stat from get_stat; the check below
				// uses these totals as they stand before this item is added.
				array2[i] = (array[i] = app.nurture_add[i] + this.get_stat(app, 1, 0 + i, 0));
				array3[i] = 0;
			}
			// Counts the item's bonus pairs and marks which stats they touch.
			for (int i = 0; i < this.nurture_add_tbl[item_no].Length; i += 2)
			{
				if (num > 0)
				{
					array[this.nurture_add_tbl[item_no][i]] += this.nurture_add_tbl[item_no][i + 1];
				}
				else if (num < 0)
				{
					array[this.nurture_add_tbl[item_no][i]] -= this.nurture_add_tbl[item_no][i + 1];
				}
				array3[this.nurture_add_tbl[item_no][i]] = 1;
				num2++;
			}
			// Subtracts one for each touched stat that has already reached its cap (99999 for stat
			// 0, 9999 for the rest). The item is blocked only when this brings the count to 0. An
			// item raising STR and VIT is still allowed when only STR is capped.
			for (int i = 0; i < 6; i++)
			{
				if (array3[i] != 0)
				{
					if ((i == 0 && array2[i] >= 99999) || ((i == 1 && array2[i] >= 9999) || (i > 1 && array2[i] >= 9999)))
					{
						num2--;
					}
				}
			}
			if (num2 == 0)
			{
				result = 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Rebuilds the gem allocation from scratch: it clears every pending bonus and every per-item
	/// count, then greedily allocates held gems. A mode of 0 to 5 takes only items with a bonus to
	/// that stat; any other mode takes every listed item.
	/// </summary>
	private void nurture_auto_use(gameSystem.GameLib app, int mode)
	{
		int[] array = new int[]{0, 1, 2, 3, 4, 5};
		// Collects list positions in this buffer, up to 70 entries; an item with several pairs for
		// the same stat is collected once per pair.
		int[] array2 = new int[70];
		int[] array3 = new int[70];
		app.shop_all_price = 0;
		int num = 0;
		while (num < 6)
		{
			app.nurture_add[num] = 0;
			num++;
		}
		int num2 = 0;
		int num3 = 0;
		while (num3 < app.have_item_list_max)
		{
			app.shop_price_list[num3] = 0;
			// Converts the item number to its nurture_add_tbl row, so every listed item must be
			// 230 or higher.
			int num4 = app.have_item_list[num3] - 230;
			if (mode < 6)
			{
				int num5 = 0;
				while (num5 < this.nurture_add_tbl[num4].Length)
				{
					if (array[mode] == this.nurture_add_tbl[num4][num5])
					{
						array2[num2] = num3;
						array3[num2] = this.nurture_add_tbl[num4][num5 + 1];
						num2++;
					}
					num5 += 2;
				}
			}
			else
			{
				array2[num2++] = num3;
			}
			num3++;
		}
		num = 0;
		while (num < num2)
		{
			int num5 = this.get_have_item_num(app, app.have_item_list[array2[num]], 1);
			int num6 = 0;
			// Allocates at most the held count minus one of each item, one at a time, checking the
			// cap before each step. The first refused step ends that item. For example, 5 held
			// gems allow up to 4.
			while (num6 < num5 - 1)
			{
				if (this.chk_nurture_add(app, app.have_item_list[array2[num]], 1) == 0)
				{
					app.shop_price_list[array2[num]]++;
					app.shop_all_price++;
					this.nurture_work_add(app, app.have_item_list[array2[num]], 1);
				}
				else
				{
					break;
				}
				num6++;
			}
			num++;
		}
	}

	/// <summary>
	/// Draws a scrolling list of draw_dip_max rows, x_line cells per row, clipped to the list
	/// rectangle. draw_type selects the cell content: 0 shows three strings per entry, 9 shows
	/// entries with unknown markers and headings, and 10 shows gem cells.
	/// </summary>
	private void item_list_draw(gameSystem.GameLib app, int x, int y, int wh, int ht, int xwh, int wht, short[] list, string[] draw_str_tbl, ref int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel, int draw_type, int sys_key_st)
	{
		int image_id = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 1;
		int num6 = 0;
		string topText = null;
		int num8 = x;
		int num9 = y;
		int orgX = x;
		int orgY = y;
		int num10 = draw_dip_max;
		// A nonzero result means the list is being dragged. One extra row is then drawn so partly
		// scrolled rows fill the gap, and the highlight is turned off.
		int num11 = this.drag_button_draw_ctrl(0, ref x, ref y, ref draw_idx_sta);
		if (num11 != 0)
		{
			if (draw_idx_sta < list_max - draw_dip_max)
			{
				draw_dip_max += x_line;
			}
			num5 = 0;
		}
		if (draw_type == 9)
		{
			num2 = KEY_DIR_2;
		}
		// Sets a clipping viewport of the list size and shifts x and y into its local coordinates.
		// In the nurture call (wh 416, xwh 0, wht 122, ht 116, 4 rows, 1 column) it is 416 by 122
		// * 4 - 6 = 482 pixels.
		if (app.list_camera_cancel == 0)
		{
			int num12 = xwh;
			if (xwh == 0)
			{
				num12 = wh;
			}
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer], (num8 - num2 + this.screen_ofx), (num9 - this.screen_ofy), (num12 * x_line + num2), (wht * num10 / x_line - (wht - ht)), ((num12 * x_line + num2) / 2), ((wht * num10 / x_line - (wht - ht)) / 2));
			this.clip_enable_flg = false;
			x -= num8 - num2 + this.screen_ofx;
			y -= num9 + this.screen_ofy;
		}
		int num13 = draw_idx_sta;
		int num14 = 0;
		while (num14 < draw_dip_max)
		{
			num8 = x + num14 % x_line * xwh;
			num9 = y + num14 / x_line * wht;
			int num15 = 100;
			int style = KEY_DIR_2;
			num6 = 0;
			num3 = 8;
			this.__setColor(app, 16777215);
			this.setShadowColor(app, 0);
			// Highlights the cell of now_sel unless a drag is running or stop_sel is -2.
			if (num13 == now_sel && num5 != 0 && stop_sel != -2)
			{
				style |= 16384;
				num6 = 4;
				this.__setColor(app, 16776960);
			}
			if (draw_type == 0)
			{
				if (num13 == now_sel && num13 != 0 && app.selGrp == 0 && app.selOptSta != 0)
				{
					style = 8;
					num6 = 4;
				}
			}
			else if (draw_type == 10)
			{
				num4 = 0;
				if (app.genCnt == 1)
				{
					if (list_max > 0)
					{
						// During a selection pass, a gem cell is greyed when no spare copy is left
						// or chk_nurture_add blocks it. For example, 3 held with 3 already
						// allocated gives 3 - 4 < 0.
						if (this.get_have_item_num(app, list[num13], 1) - (app.shop_price_list[num13] + 1) < 0 || this.chk_nurture_add(app, list[num13], 1) != 0)
						{
							num15 = KEY_DIR_ANA_ALL;
							this.__setColor(app, 11842740);
						}
					}
					if (list_max > 0)
					{
						// num4 is a bit mask for the two arrow buttons: 3 shows both, and 0 hides
						// both when the gem is blocked and none is allocated yet.
						num4 = 3;
						if (this.chk_nurture_add(app, list[num13], 1) != 0 && app.shop_price_list[num13] == 0)
						{
							num4 = 0;
						}
					}
				}
				if (app.genFlg != 0 || app.genCnt == 0)
				{
					style &= ~16384;
				}
			}
			// Positions past the end of the list are drawn as empty frames so the visible area
			// stays filled.
			if (num13 >= list_max)
			{
				this.window_draw(app, num8, num9, wh, ht, 1, 4, 100);
			}
			else
			{
				this.window_draw(app, num8, num9, wh, ht, style, num6, 100);
				// Row key ids run from sys_key_st upward, one per visible row; -1 registers none.
				if (sys_key_st >= 0)
				{
					this.sys_key_req(sys_key_st + num14, num8, num9, wh, ht, 1, 2);
				}
				if (draw_type == 0)
				{
					this.drawString_sub(app, draw_str_tbl[list[num13] * 3], num8 + KEY_DIR_10, num9 + 14, 8);
					this.drawString_sub(app, draw_str_tbl[list[num13] * 3 + 2], num8 + KEY_DIR_10, num9 + KEY_DIR_ANA_ALL, 8);
					this.__setColor(app, 16777215);
					this.drawString_sub(app, draw_str_tbl[list[num13] * 3 + 1], num8 + KEY_DIR_10 + 400, num9 + 14, 9);
				}
				else if (draw_type == 9)
				{
					// For draw_type 9, an entry of -1 is an unknown entry, and values of -2 or
					// lower are headings: -2 maps to zukan_kasira_str[0] and -3 to [1]. Names are
					// looked up by list position, not by entry value.
					if (list[num13] > -1)
					{
						this.drawString_sub(app, draw_str_tbl[num13], num8 + KEY_DIR_17, num9 + KEY_DIR_3, 8);
						if (app.shop_price_list[num13] != 0)
						{
							this.draw_ptn(app, 282, num8, num9);
						}
					}
					else if (list[num13] == -1)
					{
						if (japan)
						{
							this.drawString_sub(app, "？？？？？？？？？", x + KEY_DIR_17, num9 + KEY_DIR_3 + 4, 8);
						}
						else
						{
							this.drawString_sub(app, "?????????", x + KEY_DIR_17, num9 + KEY_DIR_3 + 4, 8);
						}
					}
					else
					{
						topText = string.Format("【{0}】", this.zukan_kasira_str[list[num13] * -1 - 2]);
						this.drawString_sub(app, topText, x + KEY_DIR_17, num9 + KEY_DIR_3 + 4, 8);
					}
					if ((style & 16384) != 0)
					{
						// Counts the frames the highlighted cell has been shown and wraps after
						// 180.
						app.zukan_draw_chg_time++;
						if (app.zukan_draw_chg_time > 180)
						{
							app.zukan_draw_chg_time = 0;
						}
					}
				}
				else if (draw_type == 10)
				{
					image_id = this.get_item_icon(list[num13]);
					if (image_id >= 0)
					{
						this.draw_ptn_sub2(app, image_id, num8 + KEY_DIR_2, num9 + 5, KEY_DIR_ANA_ALL, KEY_DIR_ANA_ALL, 0, 100, num15, 0, 0, 0, 0, 0, 0);
					}
					this.drawString_sub(app, draw_str_tbl[list[num13]], num8 + USER_KEY_BUTTON_MAX, num9 + 10, num3);
					// The count shown is the number held minus the number already allocated.
					this.draw_kazu_str_sub(app, this.get_have_item_num(app, list[num13], 1) - app.shop_price_list[num13], 1, num8 + USER_KEY_BUTTON_MAX + 300, num9 + 10, 1, 8, -1);
					if (japan)
					{
						this.drawString_sub(app, this.ace_add_setumei_tbl[list[num13] - 230], num8 + 208, num9 + KEY_DIR_26, 9);
					}
					else
					{
						this.drawString_sub(app, this.e_ace_add_setumei_tbl[list[num13] - 230], num8 + 208, num9 + KEY_DIR_26, 9);
					}
					this.draw_kazu_str_sub(app, app.shop_price_list[num13], 1, num8 + 212, num9 + 79, 1, 8, -1);
					// A zero scr_hensu flag draws pattern 142. Otherwise pattern 141 is drawn,
					// shaken by the offsets {-1, 1, -1, 1} while lock_ani_time counts down from at
					// most 4 on the animated row.
					if (app.scr_hensu[3622 + list[num13] - 230] == 0)
					{
						this.draw_ptn(app, 142, num8 + KEY_DIR_16 - 2, num9 + 77 - 2);
					}
					else if (app.lock_ani_time != 0 && app.lock_ani_wep_idx == num13)
					{
						int[] array = new int[]{-1, 1, -1, 1};
						this.draw_ptn(app, 141, num8 + KEY_DIR_16 - 1 + array[app.lock_ani_time - 1], num9 + 77 + 2);
						app.lock_ani_time--;
					}
					else
					{
						this.draw_ptn(app, 141, num8 + KEY_DIR_16 - 1, num9 + 77 + 2);
					}
					if (app.genCnt == 1 && app.genFlg == 0)
					{
						if ((num4 & 1) != 0)
						{
							this.draw_ptn(app, 265, num8 + 126 - app.sysTim / 4 % 4, num9 + 68 - 6 - 4);
							// A pressed key or joyCnt bit draws a second copy of the arrow with
							// extra drawing parameters, but only on the highlighted row.
							if ((app.joy & this.key_idx_flg_tbl[KEY_DIR_4 + num14 * 2]) != 0L || (app.joyCnt & 128L) != 0L)
							{
								if ((style & 16384) != 0)
								{
									this.draw_ptn_sub2(app, 265, num8 + 126 - app.sysTim / 4 % 4, num9 + 68 - 6 - 4, 100, 100, 4096, 70, 100, 0, 0, 0, 0, 0, 0);
								}
							}
							// Arrow key ids are KEY_DIR_4 + row * 2 and KEY_DIR_5 + row * 2. Their
							// rectangles add orgX, orgY and the screen offset back, because num8
							// and num9 are in clip-local coordinates here. They are registered
							// only when drag_button_stat_chk(0) returns 0.
							if (this.drag_button_stat_chk(0) == 0)
							{
								this.sys_key_req(KEY_DIR_4 + num14 * 2, orgX + num8 + 126 + this.screen_ofx, orgY + num9 + 68 - 6 - 4 + this.screen_ofy, KEY_DIR_ANA_ALL2, 59, 1, 2);
							}
						}
						if ((num4 & 2) != 0)
						{
							this.draw_ptn(app, 266, num8 + 126 + 114 + app.sysTim / 4 % 4, num9 + 68 - 6 - 4);
							if ((app.joy & this.key_idx_flg_tbl[KEY_DIR_5 + num14 * 2]) != 0L || (app.joyCnt & 64L) != 0L)
							{
								if ((style & 16384) != 0)
								{
									this.draw_ptn_sub2(app, 266, num8 + 126 + 114 + app.sysTim / 4 % 4, num9 + 68 - 6 - 4, 100, 100, 4096, 70, 100, 0, 0, 0, 0, 0, 0);
								}
							}
							if (this.drag_button_stat_chk(0) == 0)
							{
								this.sys_key_req(KEY_DIR_5 + num14 * 2, orgX + num8 + 126 + 114 + this.screen_ofx, orgY + num9 + 68 - 6 - 4 + this.screen_ofy, KEY_DIR_ANA_ALL2, 59, 1, 2);
							}
						}
					}
				}
			}
			num14++;
			num13++;
		}
		// Restores the full-screen viewport and clipping before drawing the fades outside the
		// list.
		if (app.list_camera_cancel == 0)
		{
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer]);
			this.clip_enable_flg = true;
		}
		if (stop_sel != -2)
		{
			// The top fade marks hidden rows above and the bottom fade hidden rows below. While
			// dragging with a nonzero y offset both are drawn.
			if (draw_idx_sta > 0 || (num11 != 0 && y != 0))
			{
				this.fillRectGradationRGB(orgX, orgY - 2, wh, ht / 2, 0, 0, 100, 0, 0);
			}
			if (draw_idx_sta + draw_dip_max < list_max || (num11 != 0 && y != 0))
			{
				this.fillRectGradationRGB(orgX, orgY + wht * (num10 - 1) + ht - ht / 2 + 2, wh, ht / 2, 0, 0, 0, 100, 0);
			}
		}
	}

	/// <summary>
	/// Returns the new selection index. A tap from drag area 0 becomes sel_sta plus the tapped row.
	/// With sel_mode 0, the first tap selects with a sound and a second tap on the same row raises
	/// _KEY_DIR_SELECT. Any other mode selects and confirms at once.
	/// </summary>
	private int item_list_ctrl(gameSystem.GameLib app, int now_sel, int sel_sta, int chk_key_str, int chk_key_max, int sel_mode)
	{
		int num = this.drag_button_ctrl(0, ref app.itemIdxSta, ref app.itemIdx, true, 10);
		if (num != -1)
		{
			int num2 = sel_sta + num;
			if (sel_mode == 0)
			{
				if (now_sel != num2)
				{
					this.snd_req_sub(app, KEY_DIR_8, 1);
					now_sel = num2;
				}
				else
				{
					app.joyTrg |= _KEY_DIR_SELECT;
				}
			}
			else
			{
				now_sel = num2;
				app.joyTrg |= _KEY_DIR_SELECT;
			}
			return now_sel;
		}
		// Without a tap, the selection follows app.itemIdx, which drag_button_ctrl keeps up to
		// date.
		if (now_sel != app.itemIdx)
		{
			now_sel = app.itemIdx;
		}
		for (int i = 0; i < chk_key_max; i++)
		{
			// Shortcut keys are read only while none of the joyCnt bits in 1225 are held. Only the
			// first matching key is used; its offset from chk_key_str picks the row in the same
			// way as a tap.
			if ((app.joyCnt & 1225L) == 0L && (app.joyTrg & this.key_def_tbl[chk_key_str + i]) != 0L)
			{
				int num3 = get_sc_key_idx(app.joyTrg & this.key_def_tbl[chk_key_str + i]) - chk_key_str;
				if (now_sel != sel_sta + num3)
				{
					this.snd_req_sub(app, KEY_DIR_8, 1);
					now_sel = sel_sta + num3;
				}
				else
				{
					app.joyTrg |= _KEY_DIR_SELECT;
				}
				break;
			}
		}
		return now_sel;
	}

	/// <summary>
	/// Draws a drum-roll picker for drag_id whose entries wrap around at drag_btn_list_all_num. The
	/// selected row sits at drag_btn_select_idx, and draw_type selects how an entry is rendered.
	/// </summary>
	private void dram_roll_item_draw(gameSystem.GameLib app, int drag_id, int x, int y, ref int draw_idx_sta, int stop_sel, int draw_type)
	{
		this.setFont(0, KEY_DIR_14);
		int image_id = 0;
		int num5 = 1;
		string topText = null;
		int num8 = 75;
		int num9 = this.drag_btn_gyo[drag_id];
		int width = this.drag_btn_list_all_num[drag_id];
		short[] code = this.dram_roll_list[drag_id];
		string[] strs = this.dram_roll_str_list[drag_id];
		short[] icons = this.dram_roll_icon_list[drag_id];
		// The background alpha is 75 percent unless sys_save[63] is set. The alpha byte, 255 * 75
		// / 100 = 191, is shifted by KEY_DIR_10 and ORed into the window color.
		if (app.sys_save[63] != 0)
		{
			num8 = 100;
		}
		// At rest the whole drum gets a background. While it moves, only the selected row's band
		// is filled.
		if (this.dram_roll_move_flg[drag_id] == 0)
		{
			this.fillRectRGB(x + 1, y + 1, this.dram_roll_width[drag_id] - 2, this.dram_roll_height[drag_id] - 2, this.win_col_tbl[4][0] | (255 * num8 / 100 & 255) << KEY_DIR_10, 0, 1);
		}
		else
		{
			this.fillRectRGB(x + 1, y + this.drag_key_area_ofy[drag_id] + this.drag_btn_select_idx[drag_id] * this.drag_btn_height[drag_id] + 1, this.dram_roll_width[drag_id] - 2, this.drag_btn_height[drag_id] - 2, this.win_col_tbl[4][0] | (255 * num8 / 100 & 255) << KEY_DIR_10, 0, 1);
		}
		int num2 = x;
		int num3 = y;
		y += this.drag_key_area_ofy[drag_id];
		int num13 = this.dram_button_draw_ctrl(drag_id, ref x, ref y, ref draw_idx_sta);
		// While dragging, one extra row is drawn to cover the partial scroll offset, and the
		// highlight is suppressed.
		if (num13 != 0)
		{
			num9++;
			num5 = 0;
		}
		if (app.list_camera_cancel == 0)
		{
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer], (num2 + this.screen_ofx), (num3 + 1 - this.screen_ofy), this.dram_roll_width[drag_id], (this.dram_roll_height[drag_id] - 2), (this.dram_roll_width[drag_id] / 2), ((this.dram_roll_height[drag_id] - 2) / 2));
			this.clip_enable_flg = false;
			x -= num2 + this.screen_ofx;
			y -= num3 + 1 + this.screen_ofy;
		}
		int num14 = draw_idx_sta;
		// While the drum is moving, only the middle row, num9 / 2, is drawn.
		for (int i = 0; i < num9; i++, num14++)
		{
			if (this.dram_roll_move_flg[drag_id] != 0 && i != num9 / 2)
			{
				continue;
			}
			int num11 = y + i * this.drag_btn_height[drag_id];
			// Wraps the index into 0 to width - 1 so the list loops. With 10 entries, 12 becomes 2
			// and -1 becomes 9.
			if (num14 >= width)
			{
				while (num14 >= width)
				{
					num14 -= width;
				}
			}
			else if (num14 < 0)
			{
				while (num14 < 0)
				{
					num14 += width;
				}
			}
			int num15 = 100;
			int num4 = 9;
			this.__setColor(app, 16777215);
			this.setShadowColor(app, 0);
			// A select index of -1 highlights every row; otherwise only that row is highlighted,
			// and only when not dragging and stop_sel is not -2.
			if (this.drag_btn_select_idx[drag_id] == -1 || i == this.drag_btn_select_idx[drag_id])
			{
				if (num5 != 0 && stop_sel != -2)
				{
					this.__setColor(app, 16776960);
				}
			}
			if (draw_type == 1)
			{
				// For title entries, code 2 is greyed while ttlDsp is 0.
				if (code[num14] == 2 && app.ttlDsp == 0)
				{
					this.__setColor(app, 9737364);
					num15 = KEY_DIR_ANA_ALL;
				}
				if (japan)
				{
					this.drawString_sub(app, "" + this.title_str_tbl[code[num14]], x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
				}
				else
				{
					this.drawString_sub(app, "" + this.e_title_str_tbl[code[num14]], x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
				}
			}
			else if (draw_type == 2)
			{
				// For shop entries, the name and icon come from the entry's code, and a
				// shop_item_list value of 1 greys the row.
				if (app.shop_item_list[num14] == 1)
				{
					this.__setColor(app, 9737364);
					num15 = KEY_DIR_ANA_ALL;
				}
				topText = strs[code[num14]];
				image_id = icons[code[num14]];
				this.drawString_sub(app, "" + topText, x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
				this.draw_ptn_sub2(app, image_id, x + KEY_DIR_16 - 5, num11 + 5, 100, 100, 0, 100, num15, 0, 0, 0, 0, 0, 0);
			}
			else if (draw_type == 3)
			{
				this.drawString_sub(app, "" + strs[num14], x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
			}
			else if (draw_type == 4)
			{
				this.draw_kazu_str_sub(app, code[num14], 1, x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, 1, num4, KEY_DIR_5);
			}
			else if (draw_type == 5)
			{
				// Uses the same entry encoding as draw_type 9 of item_list_draw: -1 is unknown,
				// and -2 or lower selects heading -value - 2.
				if (code[num14] > -1)
				{
					this.drawString_sub(app, strs[num14], x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
				}
				else if (code[num14] == -1)
				{
					if (japan)
					{
						this.drawString_sub(app, "？？？？？？？？？", x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
					}
					else
					{
						this.drawString_sub(app, "?????????", x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
					}
				}
				else
				{
					topText = string.Format("【{0}】", this.zukan_kasira_str[code[num14] * -1 - 2]);
					this.drawString_sub(app, topText, x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
				}
			}
			else
			{
				this.drawString_sub(app, "" + strs[num14], x + this.dram_roll_width[drag_id] / 2, num11 + this.drag_btn_height[drag_id] / 2 - KEY_DIR_SC_DN, num4);
			}
		}
		if (app.list_camera_cancel == 0)
		{
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer]);
			this.clip_enable_flg = true;
		}
		if (this.dram_roll_move_flg[drag_id] == 0)
		{
			// Fades the top and bottom KEY_DIR_16 percent of the drum height while it is at rest.
			int num16 = this.dram_roll_height[drag_id] * KEY_DIR_16 / 100;
			this.fillRectGradationRGB(num2 + 2, num3 + 2, this.dram_roll_width[drag_id] - 4, num16, 2627341, 2627341, 100, 0, 0);
			this.fillRectGradationRGB(num2 + 2, num3 + this.dram_roll_height[drag_id] - 2 - num16, this.dram_roll_width[drag_id] - 4, num16, 2627341, 2627341, 0, 100, 0);
			this.window_draw(app, num2, num3, this.dram_roll_width[drag_id], this.dram_roll_height[drag_id], KEY_DIR_2, 11, 100);
		}
		else
		{
			this.window_draw(app, num2, num3 + this.drag_key_area_ofy[drag_id] + this.drag_btn_select_idx[drag_id] * this.drag_btn_height[drag_id], this.dram_roll_width[drag_id], this.drag_btn_height[drag_id], KEY_DIR_2, 11, 100);
		}
		// Stretches the cursor pattern across the drum width. For a 200-pixel drum, num17 = 202 *
		// 65535 / 8 = 1654758 and num18 = 2525, which is 202 / 8 as a percentage. The arrows are
		// drawn at both ends.
		int num12 = num3 + this.drag_key_area_ofy[drag_id] + this.drag_btn_select_idx[drag_id] * this.drag_btn_height[drag_id];
		int num17 = (this.dram_roll_width[drag_id] + 2) * 65535 / 8;
		int num18 = (num17 * 100 + 58982) / 65535;
		this.draw_ptn_sub2(app, 263, num2 - 1, num12 + 3, num18, 100, 0, 100, this.icade_col_par_get_sub(2, app.sysTim), 0, 0, 0, 0, 0, 0);
		this.draw_ptn(app, 143, num2 - KEY_DIR_SC_UP, num12 + 3);
		this.draw_ptn(app, 144, num2 + this.dram_roll_width[drag_id] - KEY_DIR_SC_DN, num12 + 3);
		// Restores the font size changed at the start of the method.
		this.setFont(0, KEY_DIR_10);
	}

	/// <summary>
	/// Returns the drum index. A tap gives start plus tapped offset, wrapped once by the list count
	/// (count 8, start 6, offset 3 gives 1), and raises _KEY_DIR_SELECT. Otherwise it returns the
	/// current index reported by dram_button_ctrl.
	/// </summary>
	private int dram_item_list_ctrl(gameSystem.GameLib app, int drag_id, long key)
	{
		int num3 = 0;
		int num4 = 0;
		int num2 = this.dram_button_ctrl(drag_id, ref num3, ref num4, true, key);
		if (num2 != -1)
		{
			int num5 = num3 + num2;
			if (num5 >= this.drag_btn_list_all_num[drag_id])
			{
				num5 -= this.drag_btn_list_all_num[drag_id];
			}
			app.joyTrg |= _KEY_DIR_SELECT;
			return num5;
		}
		return num4;
	}

	private void menu_title_draw(gameSystem.GameLib app, int x, int y)
	{
	}
}
