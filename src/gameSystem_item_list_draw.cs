/*
 * Draws one page of a grid of list cells (items, skills, weapons, shop rows or party members,
 * chosen by draw_type) and registers a key region for each filled cell. When menu_pos_add_x is
 * nonzero, it draws two adjacent pages for a sideways slide. The method first decides from
 * draw_type and the menu flags whether key regions may be registered. It then walks draw_dip_max
 * slots per page and maps each slot to a list index; slots past list_max get an empty frame. For
 * each filled cell it picks frame bits, frame type and alpha from the selection and from
 * draw_type-specific usability checks, draws the frame with window_draw, then draws that type's
 * icon, name and numbers. During a slide, the flush and g2d_req_init before the pages must stay
 * paired with the flush and reset after them, which also turn clipping back on.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// sx and sy are the grid's top-left and wh and ht the frame size of one cell. xwh and yht are
	/// the cell pitch, and x_line is the column count, so slot s sits at column s % x_line and row
	/// s / x_line. list gives the number shown at each index from draw_idx_sta up to list_max.
	/// now_sel and stop_sel drive the highlight. sys_key_st, when zero or more, is the base id for
	/// key regions.
	/// </summary>
	private void item_list_draw2(GameLib app, int sx, int sy, int wh, int ht, int xwh, int yht, short[] list, string[] draw_str_tbl, int draw_idx_sta, int draw_dip_max, int list_max, int x_line, int now_sel, int stop_sel, int draw_type, int option, int sys_key_st)
	{
		int page;
		int slot;
		int keyX;
		int keyY;
		int alpha;
		int itemNo;
		int up;
		int frameType;
		int work;
		int sub;
		int unusable;
		int icon;
		int haveIdx;
		// Set to 1 when the menu state forbids key regions; it is tested once per filled cell at
		// the end of the slot loop.
		int keyDisabled = 0;
		// Stays -1 unless the draw_type needs a character, in which case it is read from
		// scr_hensu[269 + show_chr] and passed to skill_use_chk and the requirement-text branches.
		int chrIdx = -1;
		// 1 for a normal draw; set to 2 during a slide so the neighbouring page is drawn beside
		// the current one.
		int pageCount = 1;
		// +1 puts the second page after the current one, -1 before it; it is only flipped inside
		// the page loop.
		int pageDir = 1;
		int wep_rec = 0;
		int remainCost = 0;
		// Each group of draw_types tests its own menu state; a flag word is masked as a bit set,
		// so any single matching bit is enough to block key regions.
		if (draw_type == 0 || draw_type == 9)
		{
			if ((app.mnuFlg & 403710080) != 0)
			{
				keyDisabled = 1;
			}
		}
		else if (draw_type == 2 || draw_type == 1 || draw_type == 3 || draw_type == 11)
		{
			if ((app.mnuFlg & 8320) != 0)
			{
				keyDisabled = 1;
			}
			// Skill lists need the shown character so usability can be checked per cell.
			chrIdx = app.scr_hensu[269 + app.show_chr];
		}
		else if (draw_type == 6)
		{
			if (app.shop_sel_flg != 0)
			{
				keyDisabled = 1;
			}
		}
		else if (draw_type == 10)
		{
			if (app.selOpt > 0)
			{
				keyDisabled = 1;
			}
			chrIdx = app.scr_hensu[269 + app.show_chr];
		}
		else if (draw_type == KEY_DIR_1 || draw_type == KEY_DIR_2)
		{
			if (app.selSys != 0)
			{
				keyDisabled = 1;
			}
		}
		else if (draw_type == KEY_DIR_4)
		{
			// Cost still available for the shown character: now_max_cost minus what combo_cost_get
			// reports for it.
			remainCost = app.now_max_cost - this.combo_cost_get(app, app.scr_hensu[269 + app.show_chr], -1);
		}
		// An open dialog blocks key regions whatever the draw_type.
		if (app.dialogFlg != 0)
		{
			keyDisabled = 1;
		}
		int baseX = sx;
		int baseY = sy;
		// Sliding sideways: pending draws are flushed and the 2D request is reset to an area 960
		// wide and as tall as the grid's rows (draw_dip_max / x_line rows of yht), with half of
		// each as the last two values. Clipping is switched off until the end of the method.
		if (app.menu_pos_add_x != 0)
		{
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer], (0 + this.screen_ofx), (baseY - this.screen_ofy), 960f, (yht * (draw_dip_max / x_line)), 480f, (yht * (draw_dip_max / x_line) / 2));
			this.clip_enable_flg = false;
			// Drawing coordinates become relative to the new request origin. baseX drops the
			// screen offset, and baseY becomes -screen_ofy because the origin now starts at sy.
			// Example: sy 200 and screen_ofy 0 give baseY 0.
			baseX -= 0 + this.screen_ofx;
			baseY -= sy + this.screen_ofy;
			// Two pages are drawn, and key regions are disabled because the cells are moving.
			pageCount = 2;
			keyDisabled = 1;
		}
		int rowTop = baseY;
		int idxStart = draw_idx_sta;
		for (page = 0; page < pageCount; page++)
		{
			// Both pages take the slide offset; the second page is moved a further 960 to one side
			// below.
			int pageX = baseX + app.menu_pos_add_x;
			// With a positive offset the neighbour is the page before, drawn on the left.
			if (page != 0 && app.menu_pos_add_x > 0)
			{
				pageDir = -1;
			}
			// A flick jump target sets the neighbour's first index directly; otherwise the
			// neighbour starts draw_dip_max away. Example: draw_idx_sta 12, draw_dip_max 6 and
			// pageDir -1 give idxStart 6 for page 1, and page 0 keeps 12 because page is 0.
			if (app.menu_flick_jump_idx >= 0 && page > 0)
			{
				idxStart = app.menu_flick_jump_idx;
			}
			else
			{
				idxStart += draw_dip_max * page * pageDir;
			}
			// Example: menu_pos_add_x 100 on page 1 gives pageX = baseX + 100 - 960.
			pageX += 960 * (page * pageDir);
			int idx = idxStart;
			slot = 0;
			while (slot < draw_dip_max)
			{
				// Example: slot 7 with x_line 2, xwh 480 and yht 100 is column 1, row 3, so offX
				// 480 and offY 300.
				int offX = slot % x_line * xwh;
				int offY = slot / x_line * yht;
				// Key positions use the unshifted sx and sy, not the slide-adjusted drawing
				// position.
				keyX = sx + offX;
				keyY = sy + offY;
				int drawX = pageX + offX;
				int drawY = rowTop + offY;
				// Past the end of the list, an empty frame keeps the grid's shape and no key
				// region is registered.
				if (idx >= list_max)
				{
					this.window_draw(app, drawX, drawY, wh, ht, KEY_DIR_2, 5, 100);
				}
				else
				{
					// Defaults: alpha 100, frame bits KEY_DIR_2, frame type 0 and the normal text
					// colour; the checks below may change each of these.
					alpha = 100;
					itemNo = list[idx];
					up = KEY_DIR_2;
					frameType = 0;
					this.__setColor(app, 16777215);
					this.setShadowColor(app, 0);
					// The selected cell is highlighted only while no slide is active and stop_sel
					// is 0 or 2. Bit 16384 is added only for stop_sel 0.
					if (idx == now_sel && (stop_sel == 0 || stop_sel == 2) && app.menu_pos_add_x == 0)
					{
						frameType = 4;
						if (stop_sel == 0)
						{
							up |= 16384;
						}
						this.__setColor(app, 16776960);
					}
					if (draw_type == 0)
					{
						// With draw_type 0 outside battle and with selGrp 0, items whose table
						// flags lack the KEY_DIR_2 bit are dimmed. up is rebuilt as KEY_DIR_2 plus
						// at most bit 16384, so the highlight bit survives.
						if ((this.item_dat_tbl[itemNo][0] & KEY_DIR_2) == 0 && app.selGrp == 0 && !app.battle_flg)
						{
							up = (KEY_DIR_2 | (up & 16384));
							alpha = KEY_DIR_ANA_ALL;
						}
						// Battle checks apply to every item kind except KEY_DIR_25. The first test
						// dims kinds KEY_DIR_13 and KEY_DIR_14 when living_chr_get plus jyogai_chk
						// already equals btl_ply_max.
						if (app.battle_flg && this.item_dat_tbl[itemNo][2] != KEY_DIR_25)
						{
							if ((this.item_dat_tbl[itemNo][2] == KEY_DIR_13 || this.item_dat_tbl[itemNo][2] == KEY_DIR_14) && this.living_chr_get(app, 0) + this.jyogai_chk(app, 0) == app.btl_ply_max)
							{
								alpha = KEY_DIR_ANA_ALL;
							}
							else if (this.exp_up_item_use_chk(app, itemNo) == 0)
							{
								alpha = KEY_DIR_ANA_ALL;
							}
							else if ((this.item_effect_no_tbl[itemNo][2] & 65536) != 0 && (app.scr_hensu[317] == 999 || app.scr_hensu[317] == 999 || app.scr_hensu[317] == 163))
							{
								alpha = KEY_DIR_ANA_ALL;
							}
						}
					}
					else if (draw_type == 2 || draw_type == 1)
					{
						// unusable nonzero means the skill is dimmed. Option 0 takes
						// skill_use_chk's result against scr_hensu[410 + chrIdx]. Option 1 starts
						// at 1 and clears it during bcombo_ply_flg, or when the check against the
						// sp of the first queued actor returns 0. Any other option leaves the
						// skill usable.
						unusable = 0;
						if (option == 0)
						{
							if (draw_type == 1)
							{
								unusable = this.skill_use_chk(app, chrIdx, itemNo, app.scr_hensu[410 + chrIdx], 0);
							}
							else
							{
								unusable = this.skill_use_chk(app, chrIdx, itemNo, app.scr_hensu[410 + chrIdx], 0);
							}
						}
						else if (option == 1)
						{
							unusable = 1;
							if (app.bcombo_ply_flg || this.skill_use_chk(app, chrIdx, itemNo, app.btl_chr_sp_write[app.btl_act_que_tbl[0]], 1) == 0)
							{
								unusable = 0;
							}
						}
						if (unusable != 0)
						{
							alpha = KEY_DIR_ANA_ALL;
							up = (KEY_DIR_2 | (up & 16384));
						}
						// In battle, skills whose column 8 is KEY_DIR_8 get the same party-count
						// test used for items above.
						if (app.battle_flg && this.skill_data_tbl[itemNo][8] == KEY_DIR_8 && this.living_chr_get(app, 0) + this.jyogai_chk(app, 0) == app.btl_ply_max)
						{
							alpha = KEY_DIR_ANA_ALL;
							up = (KEY_DIR_2 | (up & 16384));
						}
					}
					else if (draw_type == 6)
					{
						// A shop row is dimmed when its price is negative or the purchase can't
						// proceed in the current shop_mode. Mode 0 compares the price with
						// sint_cmp on scr_hensu from 308, and caps counts at 99 for items or
						// get_now_wep_have_max for weapons. Mode 4 checks scr_hensu[255]. Mode 8
						// checks kakin_hensu and the cap in kakin_item_para column 4, and also
						// dims rows beyond that table while scr_hensu[90] is 0. Counts include
						// amounts already chosen in shop_buy_num_list; example: 97 held plus 2
						// chosen reaches 99, so the row is dimmed.
						if (app.shop_price_list[idx] < 0 || (app.shop_mode == 0 && (this.sint_cmp(app, app.scr_hensu, 308, app.shop_price_list[idx]) < 0 || ((this.item_dat_tbl[list[idx]][0] & 1) == 0 && this.get_have_item_num(app, list[idx], 0) + app.shop_buy_num_list[idx] >= 99) || ((this.item_dat_tbl[list[idx]][0] & 1) != 0 && this.get_have_wep_num(app) + app.shop_buy_num_list[idx] >= this.get_now_wep_have_max(app)))) || (app.shop_mode == 4 && (app.scr_hensu[255] - app.shop_price_list[idx] < 0 || this.get_have_item_num(app, itemNo, 0) + app.shop_buy_num_list[idx] >= 99)) || (app.shop_mode == 8 && (this.sint_get(app, app.kakin_hensu, 0) - app.shop_price_list[idx] < 0 || this.get_have_item_num(app, itemNo, 0) + app.shop_buy_num_list[idx] >= this.kakin_item_para[idx, 4])) || (app.shop_mode == 8 && app.scr_hensu[90] == 0 && idx >= this.kakin_item_para.GetLength(0)))
						{
							alpha = KEY_DIR_ANA_ALL;
							up = (KEY_DIR_2 | (up & 16384));
						}
						// For shop_mode 1 with shop_sell_type 0, the highlight is removed while
						// selOdr and the sys_save flag are both set.
						if (app.shop_mode == 1 && app.shop_sell_type == 0 && app.selOdr != 0 && app.sys_save[KEY_DIR_17] != 0)
						{
							up &= -16385;
							frameType = 0;
							this.__setColor(app, 16777215);
						}
						if (app.shop_mode == 1 && app.shop_sell_type == 0)
						{
							// The weapon record is bits 8 to 15 of the owned slot's scr_hensu
							// entry; example: entry 0x0A05 gives record 10. A nonzero param 14
							// dims the row.
							wep_rec = app.scr_hensu[1700 + app.have_item_list[idx]] >> 8 & 255;
							if (this.get_wep_param(app, wep_rec, 14) != 0)
							{
								alpha = KEY_DIR_ANA_ALL;
								up = (KEY_DIR_2 | (up & 16384));
							}
						}
					}
					else if (draw_type == 5)
					{
						// 9999 is the remove row and is never dimmed here. For selEqu 2 and above,
						// a row is dimmed when its kind is 0, chr_soubi_chk is nonzero and it is
						// not the item already in that slot. Numbers 270 to 277, 242 and 293 are
						// also dimmed when ring_soubi_ok_chk rejects them for slot selEqu - 2.
						if (itemNo != 9999 && app.selEqu >= 2 && ((this.item_dat_tbl[itemNo][2] == 0 && this.chr_soubi_chk(app, app.show_chr, itemNo) != 0 && app.scr_hensu[this.soubi_idx_tbl[app.selEqu] + app.scr_hensu[269 + app.show_chr]] != itemNo) || (((itemNo >= 270 && itemNo <= 277) || itemNo == 242 || itemNo == 293) && this.ring_soubi_ok_chk(app, app.show_chr, app.selEqu - 2, itemNo) == 0)))
						{
							alpha = KEY_DIR_ANA_ALL;
							up = (KEY_DIR_2 | (up & 16384));
						}
					}
					else if (draw_type == 10)
					{
						if (app.selOpt > 0)
						{
							up &= -16385;
						}
					}
					else if (draw_type == 11)
					{
						// (itemNo - 100) / 3 + 1 turns an entry into a member number (106 gives
						// 3), which btl_narabi_idx_get turns into a battle index. The member is
						// dimmed when scr_hensu 393 and 762 differ, HP is 0 or less, or the masked
						// stat or flag bits are set.
						work = this.btl_narabi_idx_get(app, (itemNo - 100) / 3 + 1);
						if (app.scr_hensu[393] != app.scr_hensu[762] || app.btl_chr_hp[work] <= 0 || (app.btl_chr_stat[work] & 3072) != 0 || (app.btl_chr_flg[work] & 17301508) != 0)
						{
							alpha = KEY_DIR_ANA_ALL;
						}
					}
					else if (draw_type == KEY_DIR_SC_UP)
					{
						if (app.selAsk == 0 && app.selEqu == 0)
						{
							up &= -16385;
							frameType = 0;
							this.__setColor(app, 16777215);
						}
					}
					else if (draw_type == KEY_DIR_SC_DN)
					{
						// The low 12 bits hold a skill number plus one, and the bits above
						// KEY_DIR_SC_UP, masked with KEY_DIR_1, select the character. The element
						// check only runs while skill_gousei[0] decodes below 68.
						if ((short)((app.skill_gousei[0] & 4095) - 1) < 68 && this.chr_zoku_chk(app, (short)(itemNo >> KEY_DIR_SC_UP & KEY_DIR_1), (short)((itemNo & 4095) - 1)) == 0)
						{
							alpha = KEY_DIR_ANA_ALL;
						}
					}
					else if (draw_type == KEY_DIR_1 || draw_type == KEY_DIR_2)
					{
						if (app.selOpt != 0 && app.sys_save[KEY_DIR_17] != 0)
						{
							up &= -16385;
							frameType = 0;
							this.__setColor(app, 16777215);
						}
					}
					// The frame is drawn with the final bits, type and alpha before any contents,
					// so icons and text sit on top.
					this.window_draw(app, drawX, drawY, wh, ht, up, frameType, alpha);
					if (alpha != 100)
					{
						// Dimmed cells switch to the greyed text colour after the frame, which
						// overrides the highlight colour set earlier.
						this.__setColor(app, 9737364);
					}
					if (draw_type == 0 || draw_type == 5 || draw_type == 9)
					{
						if (draw_type == 9)
						{
							// draw_type 9 shows shop weapons: names, options and attack come from
							// shop_item_list[idx] rather than from list.
							icon = this.get_item_icon(itemNo);
							if (icon >= 0)
							{
								this.draw_ptn_sub2(app, icon, drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_17, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
							}
							this.wep_name_draw(app, app.shop_item_list[idx], drawX + 60, drawY + 10, 0, 8);
							this.wep_option_draw(app, drawX + 58, drawY + KEY_DIR_24, (short)(app.scr_hensu[1700 + app.shop_item_list[idx]] >> 8 & 255), 0);
							if (japan)
							{
								this.drawString_sub(app, "ＡＴＫ", drawX + 189 - KEY_DIR_2, drawY + 72, 8);
							}
							else
							{
								this.drawString_sub(app, "ATK", drawX + 189 - KEY_DIR_2, drawY + 72, 8);
							}
							// Base attack reads wep_str_tbl at itemNo - 100, so itemNo must be at
							// least 100 here; a positive bonus from get_have_wep_atk follows a
							// plus sign.
							this.draw_kazu_str_sub(app, this.wep_str_tbl[itemNo - 100], 1, drawX + 366 - 80, drawY + 72, 1, 8, KEY_DIR_2);
							work = this.get_have_wep_atk(app, app.shop_item_list[idx], 2);
							if (work > 0)
							{
								if (japan)
								{
									this.drawString_sub(app, "＋", drawX + 366 + 6 - USER_KEY_BUTTON_MAX, drawY + 72, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 366, drawY + 72, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.drawString_sub(app, "+", drawX + 366 + 6 - USER_KEY_BUTTON_MAX, drawY + 72, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 366, drawY + 72, 1, 8, KEY_DIR_2);
								}
							}
							// A filled square is drawn under pattern 193 when this row's price
							// entry is nonzero.
							if (app.shop_price_list[idx] != 0)
							{
								this.__setColor(app, 16713472);
								this._fillRect((drawX + 390 + 6), (drawY + KEY_DIR_23 + 6), KEY_DIR_2, KEY_DIR_2);
							}
							this.draw_ptn(app, 193, drawX + 390, drawY + KEY_DIR_23);
						}
						else if (draw_type == 0 || itemNo != 9999)
						{
							// In the selEqu 0 slot, list holds owned-slot indices, so the number
							// is rebuilt from the low byte plus 100; example: an entry of 0x0305
							// gives 105.
							if (draw_type == 5 && app.selEqu == 0)
							{
								itemNo = (short)(app.scr_hensu[1700 + list[idx]] & 255) + 100;
							}
							icon = this.get_item_icon(itemNo);
							if (icon >= 0)
							{
								this.draw_ptn_sub2(app, icon, drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
							}
							// alpha is reused for the held count after the icon has already used
							// it: scr_flg from 660 for numbers below 300, from 600 for 300 and up
							// (305 reads scr_flg[605]).
							if (itemNo < 300)
							{
								alpha = app.scr_flg[660 + itemNo];
							}
							else
							{
								alpha = app.scr_flg[600 + itemNo - 300];
							}
							// Numbers 180 to 229 show count, name and a DEF value from amr_def_tbl
							// at list[idx] - 180.
							if (itemNo >= 180 && itemNo < 230)
							{
								this.draw_kazu_str_sub(app, alpha, 1, drawX + 357 - KEY_DIR_2, drawY + 10, 1, 8, KEY_DIR_2);
								this.drawString_sub(app, draw_str_tbl[itemNo], drawX + 60, drawY + 10, 8);
								if (japan)
								{
									this.drawString_sub(app, "ＤＥＦ", drawX + 260 - KEY_DIR_18, drawY + KEY_DIR_28, 8);
									this.draw_kazu_str_sub(app, this.amr_def_tbl[list[idx] - 180], 1, drawX + 260 + 97 - KEY_DIR_2, drawY + KEY_DIR_28, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.drawString_sub(app, "DEF", drawX + 260 - KEY_DIR_18, drawY + KEY_DIR_28, 8);
									this.draw_kazu_str_sub(app, this.amr_def_tbl[list[idx] - 180], 1, drawX + 260 + 97 - KEY_DIR_2, drawY + KEY_DIR_28, 1, 8, KEY_DIR_2);
								}
							}
							else if (itemNo >= 100 && itemNo < 180)
							{
								// Numbers 100 to 179 use the weapon name and option drawers, with
								// the record taken from bits 8 to 15 of the slot entry.
								this.wep_name_draw(app, list[idx], drawX + 60, drawY + 10, 0, 8);
								this.wep_option_draw(app, drawX + 58, drawY + KEY_DIR_24, (short)(app.scr_hensu[1700 + list[idx]] >> 8 & 255), 0);
							}
							else
							{
								// Every other number shows its held count and its name from
								// draw_str_tbl.
								this.draw_kazu_str_sub(app, alpha, 1, drawX + 360 - KEY_DIR_2, drawY + KEY_DIR_11, 1, 8, KEY_DIR_2);
								this.drawString_sub(app, draw_str_tbl[itemNo], drawX + 60, drawY + KEY_DIR_11, 8);
							}
						}
						else if (japan)
						{
							// Reached only for draw_type 5 with itemNo 9999, which labels the
							// removal row.
							this.drawString_sub(app, "装備を外す", drawX + 60, drawY + KEY_DIR_11, 8);
						}
						else
						{
							this.drawString_sub(app, "Remove equipment", drawX + 60, drawY + KEY_DIR_11, 8);
						}
					}
					else if (draw_type == 2 || draw_type == 1 || draw_type == 3 || draw_type == KEY_DIR_5)
					{
						// Negative entries are skills drawn as locked: -itemNo is the skill
						// number. Pattern 283 is drawn at KEY_DIR_ANA_ALL under a requirement line
						// chosen by the number's range.
						if (itemNo <= -1)
						{
							this.draw_ptn_sub2(app, 283, drawX + 73, drawY, 100, 100, 0, 100, KEY_DIR_ANA_ALL, 0, 0, 0, 0, 0, 0);
							string text;
							// For numbers 68 and up, chrIdx 1 reads runa_skill_get_param_tbl row
							// KEY_DIR_19 + (number - 76). Example: 70 gives KEY_DIR_19 - 6. Other
							// characters show the level from skill_data_tbl column 6.
							if (itemNo * -1 >= 68)
							{
								if (chrIdx == 1)
								{
									this.setFont(0, KEY_DIR_8);
									text = string.Empty;
									sub = 0;
									// Nonzero stats fill the first line until two are found, or
									// until stat 0 is found nonzero, so stat 0 always stands
									// alone. work is stepped past the breaking stat so the second
									// loop resumes at the next one; with no break, work is already
									// 6.
									for (work = 0; work < 6; work++)
									{
										if (this.runa_skill_get_param_tbl[KEY_DIR_19 + (itemNo * -1 - 68 - 8)][work] != 0)
										{
											text = text + this.param_str_tbl[work] + this.get_str_large_num(app, this.runa_skill_get_param_tbl[KEY_DIR_19 + (itemNo * -1 - 68 - 8)][work], 1) + " ";
											sub++;
											if (sub == 2 || work == 0)
											{
												work++;
												break;
											}
										}
									}
									this.drawString_sub(app, text, drawX + 60 - 8, drawY + KEY_DIR_11 - KEY_DIR_2, 8);
									text = string.Empty;
									// The remaining nonzero stats go on a second line below the
									// first, ending with the requirement suffix.
									while (work < 6)
									{
										if (this.runa_skill_get_param_tbl[KEY_DIR_19 + (itemNo * -1 - 68 - 8)][work] != 0)
										{
											text = text + this.param_str_tbl[work] + this.get_str_large_num(app, this.runa_skill_get_param_tbl[KEY_DIR_19 + (itemNo * -1 - 68 - 8)][work], 1) + " ";
										}
										work++;
									}
									if (japan)
									{
										this.drawString_sub(app, text + "で習得", drawX + 60 - 8, drawY + KEY_DIR_11 + KEY_DIR_2, 8);
									}
									else
									{
										this.drawString_sub(app, text + " needed", drawX + 60 - 8, drawY + KEY_DIR_11 + KEY_DIR_2, 8);
									}
									// The smaller font used for the two lines is switched back to
									// the list's normal size.
									this.setFont(0, KEY_DIR_10);
								}
								else if (japan)
								{
									this.drawString_sub(app, "ＬＶ" + this.get_str_large_num(app, this.skill_data_tbl[itemNo * -1][6], 1) + "で習得", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
								}
								else
								{
									this.drawString_sub(app, "Lv" + this.get_str_large_num(app, this.skill_data_tbl[itemNo * -1][6], 1) + " needed", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
								}
							}
							else if (itemNo * -1 < KEY_DIR_19)
							{
								// For numbers below KEY_DIR_19, chrIdx 1 uses the row for the
								// skill number itself and breaks only after two stats; others show
								// zoku_name_tbl at math_log of column 1, then the level.
								if (chrIdx == 1)
								{
									this.setFont(0, KEY_DIR_8);
									text = string.Empty;
									sub = 0;
									for (work = 0; work < 6; work++)
									{
										if (this.runa_skill_get_param_tbl[itemNo * -1][work] != 0)
										{
											text = text + this.param_str_tbl[work] + this.get_str_large_num(app, this.runa_skill_get_param_tbl[itemNo * -1][work], 1) + " ";
											sub++;
											if (sub == 2)
											{
												work++;
												break;
											}
										}
									}
									this.drawString_sub(app, text, drawX + 60 - 8, drawY + KEY_DIR_11 - KEY_DIR_2, 8);
									text = string.Empty;
									while (work < 6)
									{
										if (this.runa_skill_get_param_tbl[itemNo * -1][work] != 0)
										{
											text = text + this.param_str_tbl[work] + this.get_str_large_num(app, this.runa_skill_get_param_tbl[itemNo * -1][work], 1) + " ";
										}
										work++;
									}
									if (japan)
									{
										this.drawString_sub(app, text + "で習得", drawX + 60 - 8, drawY + KEY_DIR_11 + KEY_DIR_2, 8);
									}
									else
									{
										this.drawString_sub(app, text + " needed", drawX + 60 - 8, drawY + KEY_DIR_11 + KEY_DIR_2, 8);
									}
									this.setFont(0, KEY_DIR_10);
								}
								else if (japan)
								{
									this.drawString_sub(app, zoku_name_tbl[this.math_log(this.skill_data_tbl[itemNo * -1][1])] + "ＬＶ" + this.get_str_large_num(app, this.skill_data_tbl[itemNo * -1][6], 1) + "で習得", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
								}
								else
								{
									this.drawString_sub(app, e_zoku_name_tbl[this.math_log(this.skill_data_tbl[itemNo * -1][1])] + "Lv" + this.get_str_large_num(app, this.skill_data_tbl[itemNo * -1][6], 1) + " needed", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
								}
							}
							else if (japan)
							{
								// The remaining numbers, below 68 and not below KEY_DIR_19, name
								// an item from item_nam_tbl at 60 + number - KEY_DIR_19.
								this.drawString_sub(app, this.item_nam_tbl[60 + itemNo * -1 - KEY_DIR_19] + "で習得", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
							}
							else
							{
								this.drawString_sub(app, this.e_item_nam_tbl[60 + itemNo * -1 - KEY_DIR_19] + " needed", drawX + 60 - 8, drawY + KEY_DIR_11, 8);
							}
							// The icon is drawn with the cell's own alpha, not the fixed value
							// used for pattern 283.
							this.draw_ptn_sub2(app, this.get_skill_icon(itemNo * -1), drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						else
						{
							// Non-negative entries are drawn entirely by skill_data_draw for the
							// shown character.
							this.skill_data_draw(app, drawX, drawY, app.show_chr, itemNo, alpha);
						}
					}
					else if (draw_type == 11 || draw_type == 10)
					{
						// Member rows use the same (itemNo - 100) / 3 + 1 index as the check
						// above. The name is centred at wh / 2 with a temporary font size.
						this.draw_ptn_sub2(app, this.menu_bup_start_tbl[(itemNo - 100) / 3 + 1] + KEY_DIR_1, drawX + 618, drawY + 6, 100, 100, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						this.setFont(0, KEY_DIR_18);
						this.drawString_sub(app, draw_str_tbl[itemNo], drawX + wh / 2, drawY + 10, 9);
						this.setFont(0, KEY_DIR_10);
					}
					else if (draw_type == KEY_DIR_SC_UP || draw_type == KEY_DIR_SC_DN)
					{
						// The skill number is the low 12 bits minus one; both the icon and the
						// name use it.
						work = (short)((itemNo & 4095) - 1);
						this.draw_ptn_sub2(app, this.get_skill_icon(work), drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						if (draw_type == KEY_DIR_SC_DN)
						{
							// The last-but-two flag is 1 for dimmed rows so the character art
							// matches the cell.
							this.menu_bup_draw_sub(app, drawX + 209, drawY + 8, (short)(itemNo >> KEY_DIR_SC_UP & KEY_DIR_1), 6, 0, (alpha == 100) ? 0 : 1, 0, -1);
						}
						this.drawString_sub(app, draw_str_tbl[work], drawX + 60, drawY + KEY_DIR_11, 8);
					}
					else if (draw_type == 14 || draw_type == KEY_DIR_1 || draw_type == KEY_DIR_2 || draw_type == 143)
					{
						if (draw_type == 14 || draw_type == 143)
						{
							// haveIdx is an owned-slot index for 14 and 143, and a shop slot for
							// KEY_DIR_1 and KEY_DIR_2.
							haveIdx = app.have_item_list[idx];
						}
						else
						{
							haveIdx = app.shop_item_list[idx];
						}
						// 9999 is drawn with the icon and count of item 341.
						if (itemNo == 9999)
						{
							itemNo = 341;
						}
						else if (itemNo >= 150)
						{
							// Entries 150 and above take the number from scr_hensu[514 + (itemNo -
							// 150)] and the record from scr_hensu[1694 + (haveIdx - 150)], and get
							// the E mark.
							itemNo = app.scr_hensu[514 + (itemNo - 150)];
							wep_rec = app.scr_hensu[1694 + (haveIdx - 150)];
							if (japan)
							{
								this.drawString_sub(app, "Ｅ", drawX + 60 - KEY_DIR_16, drawY + 10, 8);
							}
							else
							{
								this.drawString_sub(app, "E", drawX + 60 - KEY_DIR_16, drawY + 10, 8);
							}
						}
						else
						{
							// Below 150, the low byte plus 100 is the number and bits 8 to 15 are
							// the record.
							itemNo = (short)(app.scr_hensu[1700 + haveIdx] & 255) + 100;
							wep_rec = app.scr_hensu[1700 + haveIdx] >> 8 & 255;
						}
						icon = this.get_item_icon(itemNo);
						if (icon >= 0)
						{
							this.draw_ptn_sub2(app, icon, drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_17, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						if (haveIdx != 9999)
						{
							this.wep_name_draw(app, haveIdx, drawX + 60, drawY + 10, 0, 8);
							this.wep_option_draw(app, drawX + 58, drawY + KEY_DIR_24, wep_rec, 0);
							if (japan)
							{
								this.drawString_sub(app, "ＡＴＫ", drawX + 189 - KEY_DIR_2, drawY + 72, 8);
							}
							else
							{
								this.drawString_sub(app, "ATK", drawX + 189 - KEY_DIR_2, drawY + 72, 8);
							}
							this.draw_kazu_str_sub(app, this.wep_str_tbl[itemNo - 100], 1, drawX + 366 - 80, drawY + 72, 1, 8, KEY_DIR_2);
							work = this.get_have_wep_atk(app, haveIdx, 2);
							if (work > 0)
							{
								if (japan)
								{
									this.drawString_sub(app, "＋", drawX + 366 - USER_KEY_BUTTON_MAX + 4, drawY + 72, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 366, drawY + 72, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.drawString_sub(app, "+", drawX + 366 - USER_KEY_BUTTON_MAX + 4, drawY + 72, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 366, drawY + 72, 1, 8, KEY_DIR_2);
								}
							}
							// Pattern 277 sits beside the value of param 0 for this record.
							work = 277;
							this.draw_ptn(app, work, drawX + KEY_DIR_27, drawY + 76);
							this.draw_kazu_str_sub(app, this.get_wep_param(app, wep_rec, 0), 1, drawX + 58 + 61 - 4, drawY + KEY_DIR_24 + 5 + KEY_DIR_15, 1, 8, KEY_DIR_2);
							// The right-hand mark depends on draw_type. KEY_DIR_1 shows 141 for a
							// nonzero param 14, otherwise the chosen-count square and 193.
							// KEY_DIR_2 shows 141 only. 143 shows 142 or 141.
							if (draw_type == KEY_DIR_1)
							{
								if (this.get_wep_param(app, wep_rec, 14) != 0)
								{
									this.draw_ptn(app, 141, drawX + 390 + 3, drawY + KEY_DIR_23);
								}
								else
								{
									if (app.shop_buy_num_list[idx] != 0)
									{
										this.__setColor(app, 16713472);
										this._fillRect((drawX + 390 + 6), (drawY + KEY_DIR_23 + 6), KEY_DIR_2, KEY_DIR_2);
									}
									this.draw_ptn(app, 193, drawX + 390, drawY + KEY_DIR_23);
								}
							}
							else if (draw_type == KEY_DIR_2)
							{
								if (this.get_wep_param(app, wep_rec, 14) != 0)
								{
									this.draw_ptn(app, 141, drawX + 390 + 3, drawY + KEY_DIR_23);
								}
							}
							else if (draw_type == 143)
							{
								if (this.get_wep_param(app, wep_rec, 14) == 0)
								{
									this.draw_ptn(app, 142, drawX + 390 - 2, drawY + KEY_DIR_23 - 2);
								}
								else if (app.lock_ani_time != 0 && app.lock_ani_wep_idx == wep_rec)
								{
									// While lock_ani_time counts down for this record, the mark is
									// nudged by this table indexed by lock_ani_time - 1. The count
									// must stay within 1 to 4; a start of 4 reads entries 3, 2, 1
									// and 0.
									int[] array = new int[]
									{
										-1,
										1,
										-1,
										1
									};
									this.draw_ptn(app, 141, drawX + 390 - 1 + array[app.lock_ani_time - 1], drawY + KEY_DIR_23 + 2);
									// The countdown advances inside drawing, once for each call
									// that reaches this cell.
									app.lock_ani_time -= 1;
								}
								else
								{
									this.draw_ptn(app, 141, drawX + 390 - 1, drawY + KEY_DIR_23 + 2);
								}
							}
						}
						else
						{
							// With haveIdx 9999, itemNo is 341 here, so the count comes from
							// scr_flg[641].
							this.draw_kazu_str_sub(app, app.scr_flg[600 + itemNo - 300], 1, drawX + 360, drawY + KEY_DIR_24, 1, 8, KEY_DIR_2);
							this.drawString_sub(app, draw_str_tbl[itemNo], drawX + 60, drawY + KEY_DIR_24, 8);
						}
					}
					else if (draw_type == 6)
					{
						icon = this.get_item_icon(itemNo);
						if (icon >= 0)
						{
							this.draw_ptn_sub2(app, icon, drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_17, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						}
						// For shop_mode 1 with shop_sell_type 0, the row names the owned weapon,
						// and the name drawer gets 1 when the row is dimmed.
						if (app.shop_mode == 1 && app.shop_sell_type == 0)
						{
							work = 0;
							if (alpha != 100)
							{
								work = 1;
							}
							this.wep_name_draw(app, app.have_item_list[idx], drawX + 60, drawY + 10, work, 8);
						}
						else
						{
							// Other modes take the name by row index idx, not by item number.
							this.drawString_sub(app, draw_str_tbl[idx], drawX + 60, drawY + KEY_DIR_9, 8);
						}
						// Same condition that dimmed the row above; the note replaces the stats
						// line.
						if (app.shop_mode == 8 && app.scr_hensu[90] == 0 && idx >= this.kakin_item_para.GetLength(0))
						{
							if (japan)
							{
								this.drawString_sub(app, "■付きデータの物語終盤で利用可", drawX + 60, drawY + 60, 8);
							}
							else
							{
								this.drawString_sub(app, "Data with a ■ mark usable in the final part of the story", drawX + 60, drawY + 60, 8);
							}
						}
						else if ((this.item_dat_tbl[itemNo][0] & 3) != 0)
						{
							// Items with table bit 1 or 2 show stats. The owned-weapon layout is
							// shifted left by about 126 so the price fits at 372 with the mark
							// beside it.
							if (app.shop_mode == 1 && app.shop_sell_type == 0)
							{
								this.wep_option_draw(app, drawX + 58, drawY + KEY_DIR_24, (short)(app.scr_hensu[1700 + app.have_item_list[idx]] >> 8 & 255), 0);
								if (japan)
								{
									this.drawString_sub(app, "ＡＴＫ", drawX + 189 - KEY_DIR_2 - 126, drawY + 72, 8, KEY_DIR_6);
								}
								else
								{
									this.drawString_sub(app, "ATK", drawX + 189 - KEY_DIR_2 - 126, drawY + 72, 8, KEY_DIR_6);
								}
								this.draw_kazu_str_sub(app, this.wep_str_tbl[itemNo - 100], 1, drawX + 366 - 80 - 126, drawY + 72, 1, 8, KEY_DIR_2);
								work = this.get_have_wep_atk(app, app.have_item_list[idx], 2);
								if (work > 0)
								{
									if (japan)
									{
										this.drawString_sub(app, "＋", drawX + 366 - USER_KEY_BUTTON_MAX - 121, drawY + 72, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 366 - 130, drawY + 72, 1, 8, KEY_DIR_2);
									}
									else
									{
										this.drawString_sub(app, "+", drawX + 366 - USER_KEY_BUTTON_MAX - 121, drawY + 72, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 366 - 130, drawY + 72, 1, 8, KEY_DIR_2);
									}
								}
								// A negative price is shown through minus_draw_str instead of a
								// number.
								if (app.shop_price_list[idx] >= 0)
								{
									this.draw_kazu_str_sub(app, app.shop_price_list[idx], 1, drawX + 372, drawY + 71, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.minus_draw_str(app, drawX + 372, drawY + 71, 5, 1, 8, KEY_DIR_2);
								}
								this.__setColor(app, 16759296);
								if (japan)
								{
									this.drawString_sub(app, "Ｇ", drawX + 372 + KEY_DIR_2 + 5, drawY + 71, 8);
								}
								else
								{
									this.drawString_sub(app, "G", drawX + 372 + KEY_DIR_2 + 5, drawY + 71, 8);
								}
								wep_rec = app.scr_hensu[1700 + app.have_item_list[idx]] >> 8 & 255;
								if (this.get_wep_param(app, wep_rec, 14) != 0)
								{
									this.draw_ptn(app, 141, drawX + 390 + 3, drawY + KEY_DIR_23);
								}
								else
								{
									if (app.shop_buy_num_list[idx] != 0)
									{
										this.__setColor(app, 16713472);
										this._fillRect((drawX + 390 + 6), (drawY + KEY_DIR_23 + 6), KEY_DIR_2, KEY_DIR_2);
									}
									this.draw_ptn(app, 193, drawX + 390, drawY + KEY_DIR_23);
								}
							}
							else
							{
								// Bit 1 shows ATK and weapon counts; otherwise DEF and item
								// counts. work is the count from argument 0, sub the count from
								// argument 1.
								if ((this.item_dat_tbl[itemNo][0] & 1) != 0)
								{
									if (japan)
									{
										this.drawString_sub(app, "ＡＴＫ", drawX + 270, drawY + 60, 8, KEY_DIR_6);
										this.draw_kazu_str_sub(app, this.wep_str_tbl[itemNo - 100], 1, drawX + 372, drawY + 60, 1, 8, KEY_DIR_2);
									}
									else
									{
										this.drawString_sub(app, "ATK", drawX + 270, drawY + 60, 8, KEY_DIR_6);
										this.draw_kazu_str_sub(app, this.wep_str_tbl[itemNo - 100], 1, drawX + 372, drawY + 60, 1, 8, KEY_DIR_2);
									}
									work = this.get_have_wep_num(app, itemNo, 0);
									sub = this.get_have_wep_num(app, itemNo, 1);
								}
								else
								{
									if (japan)
									{
										this.drawString_sub(app, "ＤＥＦ", drawX + 270, drawY + 60, 8, KEY_DIR_6);
										this.draw_kazu_str_sub(app, this.amr_def_tbl[itemNo - 180], 1, drawX + 372, drawY + 60, 1, 8, KEY_DIR_2);
									}
									else
									{
										this.drawString_sub(app, "DEF", drawX + 270, drawY + 60, 8, KEY_DIR_6);
										this.draw_kazu_str_sub(app, this.amr_def_tbl[itemNo - 180], 1, drawX + 372, drawY + 60, 1, 8, KEY_DIR_2);
									}
									work = this.get_have_item_num(app, itemNo, 0);
									sub = this.get_have_item_num(app, itemNo, 1);
								}
								// Mode 8 labels work - sub as equipped and work as the total;
								// other modes show the two counts separated by a slash.
								if (app.shop_mode == 8)
								{
									if (japan)
									{
										this.drawString_sub(app, "装備中", drawX + 60, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work - sub, 1, drawX + 60 + 90, drawY + 60, 1, 8, KEY_DIR_2);
										this.drawString_sub(app, "総数", drawX + 178, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 178 + 70, drawY + 60, 1, 8, KEY_DIR_2);
									}
									else
									{
										this.drawString_sub(app, "Equipped", drawX + 60, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work - sub, 1, drawX + 60 + 90, drawY + 60, 1, 8, KEY_DIR_2);
										this.drawString_sub(app, "Total", drawX + 178, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 178 + 70, drawY + 60, 1, 8, KEY_DIR_2);
									}
								}
								else if ((this.item_dat_tbl[itemNo][0] & 1) != 0)
								{
									// Weapons use a layout moved left by KEY_DIR_9 and KEY_DIR_4
									// compared with the other items.
									if (japan)
									{
										this.drawString_sub(app, "所持数", drawX + 84 - KEY_DIR_9, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 240, drawY + 60, 1, 8, KEY_DIR_2);
										this.drawString_sub(app, "／", drawX + 240 - KEY_DIR_18 - 4 - KEY_DIR_4, drawY + 60, 8);
										this.draw_kazu_str_sub(app, sub, 1, drawX + 240 - KEY_DIR_SHARP - 8 - KEY_DIR_4, drawY + 60, 1, 8, KEY_DIR_2);
									}
									else
									{
										this.drawString_sub(app, "Owned", drawX + 84 - KEY_DIR_9, drawY + 60, 8);
										this.draw_kazu_str_sub(app, work, 1, drawX + 240, drawY + 60, 1, 8, KEY_DIR_2);
										this.drawString_sub(app, "/", drawX + 240 - KEY_DIR_18 - 4 - KEY_DIR_4, drawY + 60, 8);
										this.draw_kazu_str_sub(app, sub, 1, drawX + 240 - KEY_DIR_SHARP - 8 - KEY_DIR_4, drawY + 60, 1, 8, KEY_DIR_2);
									}
								}
								else if (japan)
								{
									this.drawString_sub(app, "所持数", drawX + 84, drawY + 60, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 240, drawY + 60, 1, 8, KEY_DIR_2);
									this.drawString_sub(app, "／", drawX + 240 - KEY_DIR_18 - 4, drawY + 60, 8);
									this.draw_kazu_str_sub(app, sub, 1, drawX + 240 - KEY_DIR_SHARP - 8, drawY + 60, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.drawString_sub(app, "Owned", drawX + 84, drawY + 60, 8);
									this.draw_kazu_str_sub(app, work, 1, drawX + 240, drawY + 60, 1, 8, KEY_DIR_2);
									this.drawString_sub(app, "/", drawX + 240 - KEY_DIR_18 - 4, drawY + 60, 8);
									this.draw_kazu_str_sub(app, sub, 1, drawX + 240 - KEY_DIR_SHARP - 8, drawY + 60, 1, 8, KEY_DIR_2);
								}
							}
						}
						else if (app.shop_mode == 8 && (this.item_dat_tbl[itemNo][0] & 260) != 0)
						{
							// In mode 8, items with a mask 260 bit show equipped and total counts,
							// as for stat items.
							if (japan)
							{
								this.drawString_sub(app, "装備中", drawX + 84, drawY + 60, 8);
								this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 0) - this.get_have_item_num(app, itemNo, 1), 1, drawX + 84 + 90, drawY + 60, 1, 8, KEY_DIR_2);
								this.drawString_sub(app, "総数", drawX + 84 + 90 + KEY_DIR_26, drawY + 60, 8);
								this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 0), 1, drawX + 84 + 90 + KEY_DIR_26 + 70, drawY + 60, 1, 8, KEY_DIR_2);
							}
							else
							{
								this.drawString_sub(app, "Equipped", drawX + 84, drawY + 60, 8);
								this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 0) - this.get_have_item_num(app, itemNo, 1), 1, drawX + 84 + 90, drawY + 60, 1, 8, KEY_DIR_2);
								this.drawString_sub(app, "Total", drawX + 84 + 90 + KEY_DIR_26, drawY + 60, 8);
								this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 0), 1, drawX + 84 + 90 + KEY_DIR_26 + 70, drawY + 60, 1, 8, KEY_DIR_2);
							}
						}
						else
						{
							// Other items show their count, then either a second count for mask
							// 260 bits, or in mode 8 the set size from kakin_item_para column 3
							// when above 1.
							this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 0), 1, drawX + 240, drawY + 60, 1, 8, KEY_DIR_2);
							if ((this.item_dat_tbl[itemNo][0] & 260) != 0)
							{
								if (japan)
								{
									this.drawString_sub(app, "／", drawX + 240 - KEY_DIR_18 - 4, drawY + 60, 8);
									this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 1), 1, drawX + 240 - KEY_DIR_SHARP - 8, drawY + 60, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.drawString_sub(app, "/", drawX + 240 - KEY_DIR_18 - 4, drawY + 60, 8);
									this.draw_kazu_str_sub(app, this.get_have_item_num(app, itemNo, 1), 1, drawX + 240 - KEY_DIR_SHARP - 8, drawY + 60, 1, 8, KEY_DIR_2);
								}
							}
							else if (app.shop_mode == 8 && this.kakin_item_para[idx, 3] > 1)
							{
								if (japan)
								{
									this.drawString_sub(app, this.kakin_item_para[idx, 3] + "個セット", drawX + 240 + 18 + 32, drawY + 60, 8);
								}
								else
								{
									this.drawString_sub(app, this.kakin_item_para[idx, 3] + " set", drawX + 240 + 18 + 32, drawY + 60, 8);
								}
							}
							if (japan)
							{
								this.drawString_sub(app, "所持数", drawX + 84, drawY + 60, 8);
							}
							else
							{
								this.drawString_sub(app, "Owned", drawX + 84, drawY + 60, 8);
							}
						}
						// The price column is skipped for the owned-weapon layout, which drew its
						// own price earlier.
						if (app.shop_mode != 1 || app.shop_sell_type != 0)
						{
							if (app.shop_price_list[idx] >= 0)
							{
								if (app.shop_mode == 8)
								{
									this.draw_kazu_str_sub(app, app.shop_price_list[idx], 1, drawX + 372 + KEY_DIR_2, drawY + KEY_DIR_13, 1, 8, KEY_DIR_2);
								}
								else
								{
									this.draw_kazu_str_sub(app, app.shop_price_list[idx], 1, drawX + 372, drawY + KEY_DIR_13, 1, 8, KEY_DIR_2);
								}
							}
							else
							{
								this.minus_draw_str(app, drawX + 372, drawY + KEY_DIR_13, 5, 1, 8, KEY_DIR_2);
							}
							// The unit after the price depends on shop_mode: pattern 293 for mode
							// 8, a suffix string for mode 4, and G otherwise.
							if (app.shop_mode == 8)
							{
								this.draw_ptn(app, 293, drawX + 372 - KEY_DIR_29, drawY + KEY_DIR_8);
							}
							else if (app.shop_mode == 4)
							{
								this.__setColor(app, 16759296);
								if (japan)
								{
									this.drawString_sub(app, "枚", drawX + 372 + KEY_DIR_2 + 7, drawY + KEY_DIR_13, 8);
								}
								else
								{
									this.drawString_sub(app, " ", drawX + 372 + KEY_DIR_2 + 7, drawY + KEY_DIR_13, 8);
								}
							}
							else
							{
								this.__setColor(app, 16759296);
								if (japan)
								{
									this.drawString_sub(app, "Ｇ", drawX + 372 + KEY_DIR_2 + 5, drawY + KEY_DIR_13, 8);
								}
								else
								{
									this.drawString_sub(app, "G", drawX + 372 + KEY_DIR_2 + 5, drawY + KEY_DIR_13, 8);
								}
							}
						}
					}
					else if (draw_type == KEY_DIR_4)
					{
						// The KEY_DIR_4 list shows the skill icon and its name from draw_str_tbl.
						this.draw_ptn_sub2(app, this.get_skill_icon(itemNo), drawX + KEY_DIR_SC_DN, drawY + KEY_DIR_3, 60, 60, 0, 100, alpha, 0, 0, 0, 0, 0, 0);
						this.drawString_sub(app, draw_str_tbl[itemNo], drawX + KEY_DIR_SHARP + 5, drawY + 11, 8);
					}
					// Ids are sys_key_st + slot, so every page reuses the same id range and the
					// caller maps ids back through draw_idx_sta.
					if (sys_key_st >= 0 && keyDisabled == 0)
					{
						this.sys_key_req(sys_key_st + slot, keyX, keyY, wh, ht, 1, 2);
					}
				}
				// slot and idx advance together, so slot s of a page shows list[idxStart + s].
				slot++;
				idx++;
			}
		}
		// After a slide, the flush and g2d_req_init reset pair up with the ones at the start, and
		// clipping is switched back on.
		if (app.menu_pos_add_x != 0)
		{
			this.req_flush(1);
			this.g2d_req_init(this.layer_zoom[this.cam_layer]);
			this.clip_enable_flg = true;
		}
	}
}
