/*
 * Draws one frame of the post-battle result screen. While drawing, it also steps the animations
 * that apply level-ups, skill rank-ups and newly learned skills to the party's stored values. It
 * paints the header totals, the tip footer and one 115-pixel row per party slot. Then it runs
 * overlay passes selected by bits of app.result_phase: bit 1 for rank-up banners, bit 4 for
 * learned-skill banners and bit 2 for the gained-item list. Progress lives in app.lvup_cnt,
 * app.lvup_ani, app.btlaniTime and bits of app.btl_chr_flg, which all persist between calls.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Each call advances every running animation by one step and can commit level and rank gains
	/// into scr_hensu. It is therefore meant to run once per displayed frame; an extra call in the
	/// same frame would advance and commit twice.
	/// </summary>
	private void btl_draw_result(gameSystem.GameLib app)
	{
		int j;
		int color;
		int chrNo;
		int baseX;
		int baseY;
		int faceOfsX;
		int iconNum;
		int iconMax;
		int iconCnt;
		int skillOfsY;
		int msgOfsY;
		int skill0;
		int skill1;
		int skill2;
		int skill3;
		int skillType;
		string msg;
		// Skill type of each of the four skill slots for the current character. It is allocated
		// once and never cleared between characters, so a slot whose scr_hensu entry is -1 keeps
		// whatever an earlier character wrote there (0 at first).
		int[] skillTypes = new int[4];
		// When gamPha equals KEY_DIR_ASTER, the bit worth 32 is cleared instead, since -33 is the
		// complement of 32. Otherwise the KEY_DIR_18 bits are set.
		if (app.gamPha != KEY_DIR_ASTER)
		{
			shared_data.sys_window_flg |= KEY_DIR_18;
		}
		else
		{
			shared_data.sys_window_flg &= -33;
		}
		// Key request spans the whole screen, offset by the negated screen origin so it also
		// covers the margin described by screen_ofx and screen_ofy.
		this.sys_key_req(14, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
		// Header bar, then footer bar, then four fixed row frames at y = 77 + i*115 (77, 192, 307,
		// 422). The party loop uses the same formula for baseY, so each slot's content lands
		// inside its frame.
		this.window_draw(app, 0, 0, 960, 73, 1, 3, 100);
		this.window_draw(app, 0, 564 + this.screen_ofy, 960, 76, 4, 1, 100);
		for (int i = 0; i < 4; i++)
		{
			this.window_draw(app, 70, 77 + i * 115, 820, 113, KEY_DIR_2, 3, 100);
		}
		set_font_type2(KEY_DIR_10);
		__setColor(app, 16777215);
		if (japan)
		{
			this.drawString_sub(app, "ＲＥＳＵＬＴ", KEY_DIR_11, 11, 8);
			this.drawString_sub(app, "ＥＸＰ", 197, 11, 8);
			// The highest damage from a single action is drawn right-aligned above the footer; its
			// y follows screen_ofy like the footer does.
			this.drawStringRight_sub(app, "１行動最大与ダメージ：" + app.btl_high_total_dam2, 882, 538 + this.screen_ofy, 8);
		}
		else
		{
			this.drawString_sub(app, "Result", KEY_DIR_11, 11, 8);
			this.drawString_sub(app, "EXP", 197, 11, 8);
			this.drawStringRight_sub(app, "Max inflicted damage from 1 action: " + app.btl_high_total_dam2, 882, 538 + this.screen_ofy, 8);
		}
		// Each tip is two consecutive table entries, idx*2 and idx*2+1, drawn on two lines. For
		// example, index 3 uses entries 6 and 7. When kakin_makechisiki_flg is set, the
		// result_kmame_chishiki tables and kakin_mamechisiki_idx are used instead.
		if (!app.kakin_makechisiki_flg)
		{
			if (japan)
			{
				this.drawString_sub(app, "マメ知識：" + gameSystem.result_mame_chishiki[app.mamechisiki_idx * 2], 4, 573 + this.screen_ofy, 8);
				// The second tip line is indented with full-width spaces so it starts under the
				// text that follows the label on the first line.
				this.drawString_sub(app, "\u3000\u3000\u3000\u3000\u3000" + gameSystem.result_mame_chishiki[app.mamechisiki_idx * 2 + 1], 4, 605 + this.screen_ofy, 8);
			}
			else
			{
				this.drawString_sub(app, "Tip: " + gameSystem.e_result_mame_chishiki[app.mamechisiki_idx * 2], 4, 573 + this.screen_ofy, 8);
				this.drawString_sub(app, "\u3000 \u3000" + gameSystem.e_result_mame_chishiki[app.mamechisiki_idx * 2 + 1], 4, 605 + this.screen_ofy, 8);
			}
		}
		else if (japan)
		{
			this.drawString_sub(app, "マメ知識：" + gameSystem.result_kmame_chishiki[app.kakin_mamechisiki_idx * 2], 4, 573 + this.screen_ofy, 8);
			this.drawString_sub(app, "\u3000\u3000\u3000\u3000\u3000" + gameSystem.result_kmame_chishiki[app.kakin_mamechisiki_idx * 2 + 1], 4, 605 + this.screen_ofy, 8);
		}
		else
		{
			this.drawString_sub(app, "Tip: " + gameSystem.e_result_kmame_chishiki[app.kakin_mamechisiki_idx * 2], 4, 573 + this.screen_ofy, 8);
			this.drawString_sub(app, "\u3000 \u3000" + gameSystem.e_result_kmame_chishiki[app.kakin_mamechisiki_idx * 2 + 1], 4, 605 + this.screen_ofy, 8);
		}
		if (japan)
		{
			this.drawString_sub(app, "ＳＰ", 413, 10, 8);
			this.drawString_sub(app, "ＧＯＬＤ", 558, 10, 8);
			this.drawString_sub(app, "ＭＡＸＨＩＴ", 796, 11, 8);
			this.drawString_sub(app, "ＨＩＴ", 868, KEY_DIR_24, 8);
		}
		else
		{
			this.drawString_sub(app, "SP", 413, 10, 8);
			this.drawString_sub(app, "Gold", 558, 10, 8);
			this.drawString_sub(app, "Max Hits", 796, 11, 8);
			this.drawString_sub(app, "Hits", 868, KEY_DIR_24, 8);
		}
		set_font_type2(KEY_DIR_6);
		// Earned EXP, SP and gold go on the row at KEY_DIR_SC_UP, with the maximum combo count at
		// KEY_DIR_27. The bonus amounts are drawn below on the KEY_DIR_27 row, in the color set
		// just before them.
		this.draw_kazu_str_sub(app, app.btl_get_exp, 1, 375, KEY_DIR_SC_UP, 1, 8, KEY_DIR_2);
		this.draw_kazu_str_sub(app, app.btl_get_skill_point, 1, 518, KEY_DIR_SC_UP, 1, 8, KEY_DIR_2);
		this.draw_kazu_str_sub(app, app.btl_get_gold, 1, 761, KEY_DIR_SC_UP, 1, 8, KEY_DIR_2);
		this.draw_kazu_str_sub(app, app.skl_combo_draw_num_max, 1, 848, KEY_DIR_27, 1, 8, KEY_DIR_2);
		__setColor(app, 16773120);
		if (japan)
		{
			this.drawString_sub(app, "ＢＯＮＵＳＰＯＩＮＴ", KEY_DIR_11, KEY_DIR_27, 8);
		}
		else
		{
			this.drawString_sub(app, "Bonus Points", KEY_DIR_11, KEY_DIR_27, 8);
		}
		this.draw_kazu_str_sub(app, app.btl_get_exp_bonus, 1, 375, KEY_DIR_27, 1, 8, KEY_DIR_2);
		this.draw_kazu_str_sub(app, app.btl_get_skill_point_bonus, 1, 518, KEY_DIR_27, 1, 8, KEY_DIR_2);
		this.draw_kazu_str_sub(app, app.btl_get_gold_bonus, 1, 760, KEY_DIR_27, 1, 8, KEY_DIR_2);
		// This clip keeps every row's content within x 70 to 890, matching the row frames.
		// Vertically it covers the screen plus screen_ofy on both sides. It is popped at the very
		// end of the method, after all overlay passes.
		this.setClipPush();
		this.setClip(70, 0 - this.screen_ofy, 820, 640 + this.screen_ofy * 2);
		for (j = 0; j < app.btl_ply_max; j++)
		{
			set_font_type2(KEY_DIR_14);
			// A slot with bit 524288 set in btl_chr_flg gets no content at all. Its empty frame
			// stays, and none of its animation counters advance in this loop.
			if ((app.btl_chr_flg[j] & 524288) != 0)
			{
				continue;
			}
			// Slot j maps to a character number stored at scr_hensu[269 + j]. The per-character
			// tables below are indexed by chrNo, not by j. Character 1 gets a scavenged-gem panel
			// in place of rank, level and skill info.
			chrNo = app.scr_hensu[269 + j];
			baseX = KEY_DIR_6;
			skillOfsY = msgOfsY = 0;
			baseY = 77 + j * 115;
			faceOfsX = 0;
			// Characters 0 and 1 have their face portrait shifted right by KEY_DIR_13.
			if (chrNo <= 1)
			{
				faceOfsX = KEY_DIR_13;
			}
			// Face variant: HP at or below 0 is checked first. HP below one fifth of max (integer
			// division) or any status bit in mask 9728 picks the second variant. For example, max
			// 250 gives a threshold of 50, so HP 49 counts as low and 50 does not.
			if (app.btl_chr_hp[j] <= 0)
			{
				this.menu_bup_draw_sub(app, baseX + 8 + KEY_DIR_ANA_ALL + faceOfsX, baseY + 8 - 1, chrNo, 2, 2, 1, 0, -2);
			}
			else if (app.btl_chr_hp_max[j] / 5 > app.btl_chr_hp[j] || (app.btl_chr_stat[j] & 9728) != 0)
			{
				this.menu_bup_draw_sub(app, baseX + 8 + KEY_DIR_ANA_ALL + faceOfsX, baseY + 8 - 1, chrNo, 2, 2, 0, 0, -2);
			}
			else
			{
				this.menu_bup_draw_sub(app, baseX + 8 + KEY_DIR_ANA_ALL + faceOfsX, baseY + 8 - 1, chrNo, 2, 3, 0, 0, -2);
			}
			// HP gauge, then the SP gauge 122 pixels to its right; both are drawn from the battle
			// values, which the level-up commit below can refill.
			this.stat_gage_draw(app, app.btl_chr_hp[j], app.btl_chr_hp_max[j], baseX + 206 + KEY_DIR_ANA_ALL, baseY + 79, 0);
			this.stat_gage_draw(app, app.btl_chr_sp[j], app.btl_chr_sp_max[j], baseX + 206 + 122 + KEY_DIR_ANA_ALL, baseY + 79, 1);
			// Only status bits in mask 26112 get icons. The run starts iconNum*KEY_DIR_SC_DN left
			// of x 637 and steps KEY_DIR_12 per icon actually drawn, so a larger count shifts the
			// whole group left. Entry k of stat_darw_list selects icon stat_darw_icon_tbl[k].
			iconNum = this.st_icon_draw_num_get(app, app.btl_chr_stat[j] & 26112, 1);
			iconMax = gameSystem.stat_darw_list.Length;
			iconCnt = 0;
			int k = 0;
			while (k < iconMax)
			{
				if ((app.btl_chr_stat[j] & 26112 & gameSystem.stat_darw_list[k]) != 0)
				{
					this.draw_ptn_sub(app, gameSystem.stat_darw_icon_tbl[k], baseX + 637 - iconNum * KEY_DIR_SC_DN + iconCnt * KEY_DIR_12 - KEY_DIR_ANA_ALL, baseY + 66, 80, 80, 0);
					iconCnt++;
				}
				k++;
			}
			__setColor(app, 16777215);
			// Characters other than 1 get the Rank and Next column headers for their skill rows.
			if (chrNo != 1)
			{
				set_font_type2(KEY_DIR_2);
				if (japan)
				{
					this.drawString_sub(app, "ＲＡＮＫ", baseX + 762 - KEY_DIR_ANA_ALL - KEY_DIR_15, baseY + KEY_DIR_SC_UP, 8);
					this.drawString_sub(app, "ＮＥＸＴ", baseX + 762 + 78 - KEY_DIR_ANA_ALL - KEY_DIR_15, baseY + KEY_DIR_SC_UP, 8);
				}
				else
				{
					this.drawString_sub(app, "Rank", baseX + 762 - KEY_DIR_ANA_ALL - KEY_DIR_15, baseY + KEY_DIR_SC_UP, 8);
					this.drawString_sub(app, "Next", baseX + 762 + 78 - KEY_DIR_ANA_ALL - KEY_DIR_15, baseY + KEY_DIR_SC_UP, 8);
				}
			}
			else
			{
				set_font_type2(KEY_DIR_6);
				if (japan)
				{
					this.drawString_sub(app, "拾って食べたジェム", baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13, 9);
				}
				else
				{
					this.drawString_sub(app, "Scavenged Gem", baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13, 9);
				}
				// eat_gem_no 0 means nothing was eaten. Any other value indexes the item name
				// table, with eat_gem_msg on the line below.
				if (app.eat_gem_no == 0)
				{
					if (japan)
					{
						this.drawString_sub(app, "な\u3000し", baseX + 206 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_12, 9);
					}
					else
					{
						this.drawString_sub(app, "None", baseX + 206 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_12, 9);
					}
				}
				else if (japan)
				{
					__setColor(app, 16775047);
					this.drawString_sub(app, item_nam_tbl[app.eat_gem_no], baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_12, 9);
					__setColor(app, 16776960);
					this.drawString_sub(app, app.eat_gem_msg, baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_ANA_ALL3, 9);
					// The color is set back after the two tinted lines so the text drawn
					// afterwards starts from the same color as the other branches.
					__setColor(app, 16777215);
				}
				else
				{
					__setColor(app, 16775047);
					this.drawString_sub(app, e_item_nam_tbl[app.eat_gem_no], baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_12, 9);
					__setColor(app, 16776960);
					this.drawString_sub(app, app.eat_gem_msg, baseX + 200 + KEY_DIR_ANA_ALL + 510 - KEY_DIR_5, baseY + KEY_DIR_13 + KEY_DIR_ANA_ALL3, 9);
					__setColor(app, 16777215);
				}
			}
			set_font_type2(KEY_DIR_6);
			if (chrNo != 1)
			{
				if (japan)
				{
					this.drawString_sub(app, "ＮＥＸＴ", baseX + 452, baseY + KEY_DIR_13, 8);
					// The experience-to-next value is read with sint_get from index 746 + chrNo*2,
					// two entries per character. The level shown is the stored value plus one, so
					// a stored 0 displays as Lv 1.
					this.draw_kazu_str_sub(app, this.sint_get(app, app.scr_hensu, 746 + chrNo * 2), 1, baseX + 623 - KEY_DIR_3, baseY + KEY_DIR_13, 1, 8, KEY_DIR_SC_UP);
					this.drawString_sub(app, "Ｌｖ．", baseX + 346, baseY + KEY_DIR_13, 8);
					this.draw_kazu_str_sub(app, app.scr_hensu[738 + chrNo] + 1, 1, baseX + 420, baseY + KEY_DIR_13, 1, 8, KEY_DIR_SC_UP);
				}
				else
				{
					this.drawString_sub(app, "Next", baseX + 452, baseY + KEY_DIR_13, 8);
					this.draw_kazu_str_sub(app, this.sint_get(app, app.scr_hensu, 746 + chrNo * 2), 1, baseX + 623 - KEY_DIR_3, baseY + KEY_DIR_13, 1, 8, KEY_DIR_SC_UP);
					this.drawString_sub(app, "Lv", baseX + 346, baseY + KEY_DIR_13, 8);
					this.draw_kazu_str_sub(app, app.scr_hensu[738 + chrNo] + 1, 1, baseX + 420, baseY + KEY_DIR_13, 1, 8, KEY_DIR_SC_UP);
				}
			}
			// Skill rows: each character has four slots at scr_hensu[864 + chrNo*4 + k], where -1
			// means empty. A slot is also skipped when its type equals an earlier slot's type, so
			// each type appears once. skillOfsY grows by KEY_DIR_12 for each row drawn.
			if (chrNo != 1)
			{
				skill0 = app.scr_hensu[864 + chrNo * 4];
				if (skill0 != -1)
				{
					// For slot 0 the pending count lvup_cnt[0][j] is added only while phase bit 1
					// is set. When bit 1 is clear, lvup_cnt[0] holds pending character levels,
					// which the block further down consumes, not rank-ups.
					if ((app.result_phase & 1) == 0)
					{
						// Rank and progress for a type are indexed as chrNo + type*8 from bases
						// 896 and 426. Shown rank is stored + pending + 1, and Next is
						// ply_next_skill_lv at stored + pending minus the progress value. For
						// example, stored 4 with 1 pending shows 6 and ply_next_skill_lv[5] -
						// progress. From 99 upward a dash mark replaces Next.
						this.draw_kazu_str_sub(app, app.scr_hensu[896 + chrNo + skill0 * 8] + 1, 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15, baseY + KEY_DIR_19, 1, 9, KEY_DIR_SC_UP);
						if (app.scr_hensu[896 + chrNo + skill0 * 8] + 1 < 99)
						{
							this.draw_kazu_str_sub(app, gameSystem.ply_next_skill_lv[app.scr_hensu[896 + chrNo + skill0 * 8]] - app.scr_hensu[426 + chrNo + skill0 * 8], 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78, baseY + KEY_DIR_19, 1, 9, KEY_DIR_SC_UP);
						}
						else
						{
							this.minus_draw_str(app, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78 + 6, baseY + KEY_DIR_19, 3, 1, 8, KEY_DIR_2);
						}
					}
					else
					{
						this.draw_kazu_str_sub(app, app.scr_hensu[896 + chrNo + skill0 * 8] + app.lvup_cnt[0][j] + 1, 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15, baseY + KEY_DIR_19, 1, 9, KEY_DIR_SC_UP);
						if (app.scr_hensu[896 + chrNo + skill0 * 8] + app.lvup_cnt[0][j] + 1 < 99)
						{
							this.draw_kazu_str_sub(app, gameSystem.ply_next_skill_lv[app.scr_hensu[896 + chrNo + skill0 * 8] + app.lvup_cnt[0][j]] - app.scr_hensu[426 + chrNo + skill0 * 8], 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78, baseY + KEY_DIR_19, 1, 9, KEY_DIR_SC_UP);
						}
						else
						{
							this.minus_draw_str(app, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78 + 6, baseY + KEY_DIR_19, 3, 1, 8, KEY_DIR_2);
						}
					}
					// The skill icon pattern number is 75 plus the skill type.
					this.draw_ptn_sub(app, 75 + skill0, baseX - KEY_DIR_ANA_ALL + 721, baseY + KEY_DIR_13, KEY_DIR_26, KEY_DIR_26, 0);
					skillOfsY += KEY_DIR_12;
				}
				skill1 = app.scr_hensu[865 + chrNo * 4];
				if (skill1 != -1 && skill0 != skill1)
				{
					this.draw_kazu_str_sub(app, app.scr_hensu[896 + chrNo + skill1 * 8] + app.lvup_cnt[1][j] + 1, 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					if (app.scr_hensu[896 + chrNo + skill1 * 8] + app.lvup_cnt[1][j] + 1 < 99)
					{
						this.draw_kazu_str_sub(app, gameSystem.ply_next_skill_lv[app.scr_hensu[896 + chrNo + skill1 * 8] + app.lvup_cnt[1][j]] - app.scr_hensu[426 + chrNo + skill1 * 8], 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					}
					else
					{
						this.minus_draw_str(app, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78 + 6, baseY + KEY_DIR_19 + skillOfsY, 3, 1, 8, KEY_DIR_2);
					}
					this.draw_ptn_sub(app, 75 + skill1, baseX - KEY_DIR_ANA_ALL + 721, baseY + KEY_DIR_13 + skillOfsY, KEY_DIR_26, KEY_DIR_26, 0);
					skillOfsY += KEY_DIR_12;
				}
				skill2 = app.scr_hensu[866 + chrNo * 4];
				if (skill2 != -1 && skill2 != skill0 && skill2 != skill1)
				{
					this.draw_kazu_str_sub(app, app.scr_hensu[896 + chrNo + skill2 * 8] + app.lvup_cnt[2][j] + 1, 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					if (app.scr_hensu[896 + chrNo + skill2 * 8] + app.lvup_cnt[2][j] + 1 < 99)
					{
						this.draw_kazu_str_sub(app, gameSystem.ply_next_skill_lv[app.scr_hensu[896 + chrNo + skill2 * 8] + app.lvup_cnt[2][j]] - app.scr_hensu[426 + chrNo + skill2 * 8], 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					}
					else
					{
						this.minus_draw_str(app, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78 + 6, baseY + KEY_DIR_19 + skillOfsY, 3, 1, 8, KEY_DIR_2);
					}
					this.draw_ptn_sub(app, 75 + skill2, baseX - KEY_DIR_ANA_ALL + 721, baseY + KEY_DIR_13 + skillOfsY, KEY_DIR_26, KEY_DIR_26, 0);
					skillOfsY += KEY_DIR_12;
				}
				skill3 = app.scr_hensu[867 + chrNo * 4];
				if (skill3 != -1 && skill3 != skill0 && skill3 != skill1 && skill3 != skill2)
				{
					this.draw_kazu_str_sub(app, app.scr_hensu[896 + chrNo + skill3 * 8] + app.lvup_cnt[3][j] + 1, 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					if (app.scr_hensu[896 + chrNo + skill3 * 8] + app.lvup_cnt[3][j] + 1 < 99)
					{
						this.draw_kazu_str_sub(app, gameSystem.ply_next_skill_lv[app.scr_hensu[896 + chrNo + skill3 * 8] + app.lvup_cnt[3][j]] - app.scr_hensu[426 + chrNo + skill3 * 8], 1, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78, baseY + KEY_DIR_19 + skillOfsY, 1, 9, KEY_DIR_SC_UP);
					}
					else
					{
						this.minus_draw_str(app, baseX - KEY_DIR_ANA_ALL + 795 - KEY_DIR_15 + 78 + 6, baseY + KEY_DIR_19 + skillOfsY, 3, 1, 8, KEY_DIR_2);
					}
					this.draw_ptn_sub(app, 75 + skill3, baseX - KEY_DIR_ANA_ALL + 721, baseY + KEY_DIR_13 + skillOfsY, KEY_DIR_26, KEY_DIR_26, 0);
				}
			}
			// Outline and shadow colors are reset before the HP/MP labels and the name.
			this.setHutiColor(app, 0);
			this.setShadowColor(app, 0);
			// The HP/MP labels use one color for living characters and 9737364 when HP is at or
			// below 0.
			color = 16768512;
			if (app.btl_chr_hp[j] <= 0)
			{
				color = 9737364;
			}
			__setColor(app, color);
			if (japan)
			{
				this.drawString_sub(app, "Ｈ", baseX + 207 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "Ｐ", baseX + 207 + 14 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "Ｍ", baseX + 207 + 122 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "Ｐ", baseX + 207 + 122 + 14 + KEY_DIR_ANA_ALL, baseY + 63, 8);
			}
			else
			{
				this.drawString_sub(app, "H", baseX + 207 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "P", baseX + 207 + 14 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "M", baseX + 207 + 122 + KEY_DIR_ANA_ALL, baseY + 63, 8);
				this.drawString_sub(app, "P", baseX + 207 + 122 + 14 + KEY_DIR_ANA_ALL, baseY + 63, 8);
			}
			// The name and the HP value share one color, chosen in this order: dead, below one
			// fifth of max HP, otherwise normal. The SP value keeps only the dead color; any other
			// choice is replaced by 16777215.
			if (app.btl_chr_hp[j] <= 0)
			{
				color = 9737364;
			}
			else if (app.btl_chr_hp_max[j] / 5 > app.btl_chr_hp[j])
			{
				color = 16711680;
			}
			else
			{
				color = 16777215;
			}
			__setColor(app, color);
			this.drawString_sub(app, this.get_chr_name(app, chrNo), baseX + 261 + KEY_DIR_11, baseY + KEY_DIR_13, 9);
			this.draw_kazu_str_sub(app, app.btl_chr_hp[j], 1, baseX + 282 + KEY_DIR_ANA_ALL, baseY + 63, 1, 8, KEY_DIR_SC_UP);
			if (color != 9737364)
			{
				color = 16777215;
			}
			__setColor(app, color);
			this.draw_kazu_str_sub(app, app.btl_chr_sp[j], 1, baseX + 282 + 122 + KEY_DIR_ANA_ALL, baseY + 63, 1, 8, KEY_DIR_SC_UP);
			set_font_type2(KEY_DIR_10);
			// The USER_KEY_BUTTON_MAX bit is set when a level has been committed. The Level Up
			// banner then sits still here, and msgOfsY = -50 lifts any rank-up banner above it so
			// the two do not overlap.
			if ((app.btl_chr_flg[j] & USER_KEY_BUTTON_MAX) != 0)
			{
				this.window_draw(app, baseX + KEY_DIR_ANA_ALL, baseY + 62, 190, KEY_DIR_ANA_ALL, 1, 4, 100);
				__setColor(app, 16777215);
				if (japan)
				{
					this._drawString("レベルＵＰ！", baseX + KEY_DIR_6 + KEY_DIR_ANA_ALL, baseY + 62 + 14);
				}
				else
				{
					this._drawString("Level Up!", baseX + KEY_DIR_6 + KEY_DIR_ANA_ALL, baseY + 62 + 14);
				}
				msgOfsY = -50;
			}
			// The rank-up bits 128, SYS_KEY_BUTTON_ON, SYS_KEY_BUTTON_OFF and 4096 select skill
			// slots 0 to 3 and are tested in that order, so only the first set bit shows. Each
			// commit in the phase-1 pass clears other rank bits before setting its own.
			if (chrNo != 1)
			{
				if (app.scr_hensu[864 + chrNo * 4] != -1)
				{
					skillTypes[0] = app.scr_hensu[864 + chrNo * 4];
				}
				if (app.scr_hensu[865 + chrNo * 4] != -1)
				{
					skillTypes[1] = app.scr_hensu[865 + chrNo * 4];
				}
				if (app.scr_hensu[866 + chrNo * 4] != -1)
				{
					skillTypes[2] = app.scr_hensu[866 + chrNo * 4];
				}
				if (app.scr_hensu[867 + chrNo * 4] != -1)
				{
					skillTypes[3] = app.scr_hensu[867 + chrNo * 4];
				}
				if ((app.btl_chr_flg[j] & 128) != 0)
				{
					this.window_draw(app, baseX + KEY_DIR_ANA_ALL, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16777215);
					if (japan)
					{
						this._drawString(gameSystem.zoku_name_tbl[skillTypes[0]] + "ランクＵＰ！", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
					else
					{
						this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[0]] + "Rank Up!", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
				}
				else if ((app.btl_chr_flg[j] & SYS_KEY_BUTTON_ON) != 0)
				{
					this.window_draw(app, baseX + KEY_DIR_ANA_ALL, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16777215);
					if (japan)
					{
						this._drawString(gameSystem.zoku_name_tbl[skillTypes[1]] + "ランクＵＰ！", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
					else
					{
						this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[1]] + "Rank Up!", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
				}
				else if ((app.btl_chr_flg[j] & SYS_KEY_BUTTON_OFF) != 0)
				{
					this.window_draw(app, baseX + KEY_DIR_ANA_ALL, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16777215);
					if (japan)
					{
						this._drawString(gameSystem.zoku_name_tbl[skillTypes[2]] + "ランクＵＰ！", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
					else
					{
						this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[2]] + "Rank Up!", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
				}
				else if ((app.btl_chr_flg[j] & 4096) != 0)
				{
					this.window_draw(app, baseX + KEY_DIR_ANA_ALL, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16777215);
					if (japan)
					{
						this._drawString(gameSystem.zoku_name_tbl[skillTypes[3]] + "ランクＵＰ！", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
					else
					{
						this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[3]] + "Rank Up!", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6, baseY + 62 + 14 + msgOfsY);
					}
				}
			}
			// SYS_KEY_BUTTON_MOVE_END is set by the phase-4 pass once a learned-skill banner has
			// finished dropping. At 8 or more, lvup_ani[0] shows the current entry; below 8 the
			// previous entry is shown, and nothing is shown when the index is 0. Skill ids are
			// 1-based, hence the -1 for the name and icon tables.
			if ((app.btl_chr_flg[j] & SYS_KEY_BUTTON_MOVE_END) != 0)
			{
				msg = string.Empty;
				if (app.lvup_ani[0][j] >= 8)
				{
					if (japan)
					{
						msg = string.Format("{0}を習得！", gameSystem.skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1]);
					}
					else
					{
						msg = string.Format("{0} acquired!", gameSystem.e_skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1]);
					}
					this.window_draw(app, baseX - KEY_DIR_ANA_ALL + 442, baseY + 62, 478, KEY_DIR_ANA_ALL, 1, 4, 100);
					this.draw_ptn_sub2(app, this.get_skill_icon(app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1), baseX - KEY_DIR_ANA_ALL + 442 + KEY_DIR_26 + KEY_DIR_27 - KEY_DIR_ASTER, baseY + 62 + 14 - 8, KEY_DIR_ALL, KEY_DIR_ALL, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					__setColor(app, 16776960);
					this.drawString_sub(app, msg, baseX - KEY_DIR_ANA_ALL + 442 + KEY_DIR_26 + KEY_DIR_27, baseY + 62 + 14, 0);
				}
				else if (app.get_skill_tbl_idx[j] - 1 != -1)
				{
					if (japan)
					{
						msg = string.Format("{0}を習得！", gameSystem.skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j] - 1] - 1]);
					}
					else
					{
						msg = string.Format("{0} acquired!", gameSystem.e_skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j] - 1] - 1]);
					}
					this.window_draw(app, baseX - KEY_DIR_ANA_ALL + 442, baseY + 62, 478, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16776960);
					this.draw_ptn_sub2(app, this.get_skill_icon(app.btl_get_skill[j][app.get_skill_tbl_idx[j] - 1] - 1), baseX - KEY_DIR_ANA_ALL + 442 + KEY_DIR_26 + KEY_DIR_27 - KEY_DIR_ASTER, baseY + 62 + 14 - 8, KEY_DIR_ALL, KEY_DIR_ALL, 0, 100, 100, 0, 0, 0, 0, 0, 0);
					this.drawString_sub(app, msg, baseX - KEY_DIR_ANA_ALL + 442 + KEY_DIR_26 + KEY_DIR_27, baseY + 62 + 14, 0);
				}
			}
			// Level-up animation while phase bit 1 is clear: the banner slides right 8 pixels per
			// frame and is hidden once a level has already committed. Frames are drawn at counter
			// 0 through 8, and the commit happens when the counter passes 8. Each level therefore
			// takes nine frames; two pending levels take 18 frames and add 2.
			if ((app.result_phase & 1) == 0 && app.lvup_cnt[0][j] > 0)
			{
				if ((app.btl_chr_flg[j] & USER_KEY_BUTTON_MAX) == 0)
				{
					this.window_draw(app, baseX + KEY_DIR_ANA_ALL - USER_KEY_BUTTON_MAX + app.lvup_ani[0][j] * 8, baseY + 62, 190, KEY_DIR_ANA_ALL, 1, 4, 100);
					__setColor(app, 16777215);
					if (japan)
					{
						this._drawString("レベルＵＰ！", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[0][j] * 8, baseY + 62 + 14);
					}
					else
					{
						this._drawString("Level Up!", baseX + KEY_DIR_ANA_ALL + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[0][j] * 8, baseY + 62 + 14);
					}
				}
				app.lvup_ani[0][j] += 1;
				if (app.lvup_ani[0][j] > 8)
				{
					// Commit one level: consume it, restart the counter and raise the stored level
					// at 738 + chrNo. bskill_master_chk and lvup_dat_set run before the new maxima
					// are read. HP, its max and its write copy all receive one value, and likewise
					// for SP, which refills the character.
					app.lvup_cnt[0][j] -= 1;
					app.lvup_ani[0][j] = 0;
					app.btl_chr_flg[j] |= USER_KEY_BUTTON_MAX;
					app.scr_hensu[738 + chrNo] += 1;
					this.bskill_master_chk(app, j, 0);
					this.lvup_dat_set(app, chrNo, 1);
					app.btl_chr_hp[j] = (app.btl_chr_hp_max[j] = (app.btl_chr_hp_write[j] = this.sint_get2(app, app.scr_hensu, 394 + chrNo, 1115 + chrNo)));
					app.btl_chr_sp[j] = (app.btl_chr_sp_max[j] = (app.btl_chr_sp_write[j] = app.scr_hensu[410 + chrNo]));
				}
			}
		}
		// Runs after all per-row drawing and before the overlay passes below.
		gameSystem.str_canvas_flush();
		// Phase bit 1: rank-up banners for living characters other than 1. baseX here is the
		// literal 70, and skillTypes is refilled for each character before use.
		if ((app.result_phase & 1) != 0)
		{
			for (j = 0; j < app.btl_ply_max; j++)
			{
				chrNo = app.scr_hensu[269 + j];
				if (app.btl_chr_hp[j] > 0 && chrNo != 1)
				{
					baseX = 70;
					baseY = 77 + j * 115;
					if (app.scr_hensu[864 + chrNo * 4] != -1)
					{
						skillTypes[0] = app.scr_hensu[864 + chrNo * 4];
					}
					if (app.scr_hensu[865 + chrNo * 4] != -1)
					{
						skillTypes[1] = app.scr_hensu[865 + chrNo * 4];
					}
					if (app.scr_hensu[866 + chrNo * 4] != -1)
					{
						skillTypes[2] = app.scr_hensu[866 + chrNo * 4];
					}
					if (app.scr_hensu[867 + chrNo * 4] != -1)
					{
						skillTypes[3] = app.scr_hensu[867 + chrNo * 4];
					}
					msgOfsY = 0;
					if ((app.btl_chr_flg[j] & USER_KEY_BUTTON_MAX) != 0)
					{
						msgOfsY = -50;
					}
					// Only one slot animates at a time, since each branch requires the other three
					// counters to be 0. Slot 0 is tested first, so its pending ranks all finish
					// before slot 1 starts, and so on. Every frame draws, advances, and after nine
					// frames commits one rank.
					if (app.lvup_cnt[0][j] > 0 && app.lvup_ani[1][j] == 0 && app.lvup_ani[2][j] == 0 && app.lvup_ani[3][j] == 0)
					{
						this.window_draw(app, baseX - 62 + app.lvup_ani[0][j] * 8, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
						__setColor(app, 16777215);
						if (japan)
						{
							this._drawString(gameSystem.zoku_name_tbl[skillTypes[0]] + "ランクＵＰ！", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[0][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						else
						{
							this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[0]] + "Rank Up!", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[0][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						app.lvup_ani[0][j] += 1;
						if (app.lvup_ani[0][j] > 8)
						{
							skillType = skillTypes[0];
							app.lvup_cnt[0][j] -= 1;
							app.lvup_ani[0][j] = 0;
							// -4865 is the complement of 4864 = 4096 + 512 + 256, so those bits
							// are cleared and 128 is set. The row pass then shows slot 0's type.
							// The stored rank for that type rises by one before magic_master_chk
							// sees it.
							app.btl_chr_flg[j] &= -4865;
							app.btl_chr_flg[j] |= 128;
							app.scr_hensu[896 + chrNo + skillType * 8] += 1;
							this.magic_master_chk(app, j, skillType);
						}
					}
					else if (app.lvup_cnt[1][j] > 0 && app.lvup_ani[0][j] == 0 && app.lvup_ani[2][j] == 0 && app.lvup_ani[3][j] == 0)
					{
						this.window_draw(app, baseX - USER_KEY_BUTTON_MAX + app.lvup_ani[1][j] * 8, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
						__setColor(app, 16777215);
						if (japan)
						{
							this._drawString(gameSystem.zoku_name_tbl[skillTypes[1]] + "ランクＵＰ！", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[1][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						else
						{
							this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[1]] + "Rank Up!", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[1][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						app.lvup_ani[1][j] += 1;
						if (app.lvup_ani[1][j] > 8)
						{
							skillType = skillTypes[1];
							app.lvup_cnt[1][j] -= 1;
							app.lvup_ani[1][j] = 0;
							// -4737 is the complement of 4096 + 512 + 128; those bits are cleared
							// before this slot's bit is set.
							app.btl_chr_flg[j] &= -4737;
							app.btl_chr_flg[j] |= SYS_KEY_BUTTON_ON;
							app.scr_hensu[896 + chrNo + skillType * 8] += 1;
							this.magic_master_chk(app, j, skillType);
						}
					}
					else if (app.lvup_cnt[2][j] > 0 && app.lvup_ani[0][j] == 0 && app.lvup_ani[1][j] == 0 && app.lvup_ani[3][j] == 0)
					{
						this.window_draw(app, baseX - USER_KEY_BUTTON_MAX + app.lvup_ani[2][j] * 8, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
						__setColor(app, 16777215);
						if (japan)
						{
							this._drawString(gameSystem.zoku_name_tbl[skillTypes[2]] + "ランクＵＰ！", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[2][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						else
						{
							this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[2]] + "Rank Up!", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[2][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						app.lvup_ani[2][j] += 1;
						if (app.lvup_ani[2][j] > 8)
						{
							skillType = skillTypes[2];
							app.lvup_cnt[2][j] -= 1;
							app.lvup_ani[2][j] = 0;
							// -4481 is the complement of 4096 + 256 + 128; those bits are cleared
							// before this slot's bit is set.
							app.btl_chr_flg[j] &= -4481;
							app.btl_chr_flg[j] |= SYS_KEY_BUTTON_OFF;
							app.scr_hensu[896 + chrNo + skillType * 8] += 1;
							this.magic_master_chk(app, j, skillType);
						}
					}
					else if (app.lvup_cnt[3][j] > 0 && app.lvup_ani[0][j] == 0 && app.lvup_ani[1][j] == 0 && app.lvup_ani[2][j] == 0)
					{
						this.window_draw(app, baseX - USER_KEY_BUTTON_MAX + app.lvup_ani[3][j] * 8, baseY + 62 + msgOfsY, 262, KEY_DIR_ANA_ALL, 1, 4, 100);
						__setColor(app, 16777215);
						if (japan)
						{
							this._drawString(gameSystem.zoku_name_tbl[skillTypes[3]] + "ランクＵＰ！", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[3][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						else
						{
							this._drawString(gameSystem.e_zoku_name_tbl[skillTypes[3]] + "Rank Up!", baseX + KEY_DIR_6 - USER_KEY_BUTTON_MAX + app.lvup_ani[3][j] * 8, baseY + 62 + 14 + msgOfsY);
						}
						app.lvup_ani[3][j] += 1;
						if (app.lvup_ani[3][j] > 8)
						{
							skillType = skillTypes[3];
							app.lvup_cnt[3][j] -= 1;
							app.lvup_ani[3][j] = 0;
							// -897 is the complement of 512 + 256 + 128; those bits are cleared
							// before 4096 is set.
							app.btl_chr_flg[j] &= -897;
							app.btl_chr_flg[j] |= 4096;
							app.scr_hensu[896 + chrNo + skillType * 8] += 1;
							this.magic_master_chk(app, j, skillType);
						}
					}
				}
			}
		}
		// Phase bit 4: a learned-skill banner for each living character with entries left (index
		// below now_get_skill_max). Each gets its own clip, pushed and popped around the row. The
		// banner drops 6 pixels per frame from KEY_DIR_SHARP above its rest position. A -1 entry
		// draws nothing but still advances the counter.
		if ((app.result_phase & 4) != 0)
		{
			set_font_type2(KEY_DIR_10);
			for (j = 0; j < app.btl_ply_max; j++)
			{
				if (app.btl_chr_hp[j] > 0 && app.get_skill_tbl_idx[j] < this.now_get_skill_max(app, j))
				{
					baseX = 70;
					baseY = 77 + j * 115;
					this.setClipPush();
					this.setClip(baseX, baseY, 860, KEY_ALL_WORK_IDX);
					if (app.btl_get_skill[j][app.get_skill_tbl_idx[j]] != -1 && app.lvup_ani[0][j] < 8)
					{
						if (japan)
						{
							msg = string.Format("{0}を習得！", gameSystem.skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1]);
						}
						else
						{
							msg = string.Format("{0} acquired!", gameSystem.e_skill_name_tbl[app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1]);
						}
						this.window_draw(app, baseX + 442 - 100, baseY + 62 - KEY_DIR_SHARP + app.lvup_ani[0][j] * 6, 478, KEY_DIR_ANA_ALL, 1, 4, 100);
						this.draw_ptn_sub2(app, this.get_skill_icon(app.btl_get_skill[j][app.get_skill_tbl_idx[j]] - 1), baseX + 442 + KEY_DIR_26 + KEY_DIR_27 - KEY_DIR_ASTER - 100, baseY + 62 + 14 - KEY_DIR_SHARP + app.lvup_ani[0][j] * 6 - 8, KEY_DIR_ALL, KEY_DIR_ALL, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						__setColor(app, 16776960);
						this.drawString_sub(app, msg, baseX + 442 + KEY_DIR_26 + KEY_DIR_27 - 100, baseY + 62 + 14 - KEY_DIR_SHARP + app.lvup_ani[0][j] * 6, 0);
					}
					// The counter is clamped at 8. Only on the frame it first reaches 8 is
					// lvup_ani[1] reset and MOVE_END set. Later frames go 8 to 9, fail the
					// equality test and are clamped back, so those two steps do not repeat.
					app.lvup_ani[0][j] += 1;
					if (app.lvup_ani[0][j] >= 8)
					{
						if (app.lvup_ani[0][j] == 8)
						{
							app.lvup_ani[1][j] = 0;
							app.btl_chr_flg[j] |= SYS_KEY_BUTTON_MOVE_END;
						}
						app.lvup_ani[0][j] = 8;
					}
					this.setClipPop();
				}
			}
		}
		// Gained items are listed only when the count is positive and no battle effect is active,
		// meaning battle_efe_idx is -1 or that slot's effect number is -1. The window moves up by
		// setting ofsY to -40 for more than 5 items and -120 for more than 7.
		if ((app.result_phase & 2) != 0 && app.get_item_cnt > 0)
		{
			int lineNum = 0;
			int ofsY = KEY_DIR_26;
			if (app.battle_efe_idx == -1 || this.shared_data.efe_buff_data_efe_no[app.battle_efe_idx] == -1)
			{
				if (app.get_item_cnt > 7)
				{
					ofsY = -120;
				}
				else if (app.get_item_cnt > 5)
				{
					ofsY = -40;
				}
				// When btlaniTime is 0, nothing is drawn this frame. From 1 to 4 the window grows
				// in equal steps: the height loses step*(4 - btlaniTime), where step is a quarter
				// of the extra height rounded down. It reaches full height at 4.
				if (app.btlaniTime != 0)
				{
					lineNum = this.get_item_draw_height(app) - 1;
					int step = (KEY_DIR_ANA_ALL + lineNum * KEY_DIR_22) / 4;
					this.window_draw(app, 80, 226 + ofsY, 800, 70 + lineNum * KEY_DIR_22 - step * (4 - app.btlaniTime), 8, 1, 100);
					set_font_type2(KEY_DIR_22);
					__setColor(app, 16776960);
					if (japan)
					{
						this.drawStringCenter("獲得アイテム", 480, 240 + ofsY);
					}
					else
					{
						this.drawStringCenter("Gained Items", 480, 240 + ofsY);
					}
				}
				// Names are listed only once the window is fully open, one per 32-pixel row (row
				// << 5).
				if (app.btlaniTime == 4)
				{
					int row = 0;
					string itemName = string.Empty;
					set_font_type2(KEY_DIR_10);
					__setColor(app, 16777215);
					for (j = 0; j < app.get_item_cnt; j++)
					{
						// Ids 100 to 179 are treated as weapons. With a set index, the name comes
						// from get_have_wep_name_code; without one, the plain name gets a
						// cannot-carry suffix. Either way the second range test looks only at the
						// id, so both go through _code_drawString2.
						if (app.getItem[j] < 100 || app.getItem[j] >= 180)
						{
							if (japan)
							{
								itemName = item_nam_tbl[app.getItem[j]];
							}
							else
							{
								itemName = e_item_nam_tbl[app.getItem[j]];
							}
						}
						else if (app.getWepSetIdx[j] >= 0)
						{
							itemName = this.get_have_wep_name_code(app, app.getWepSetIdx[j], 0);
						}
						else if (japan)
						{
							itemName = item_nam_tbl[app.getItem[j]] + " は持ちきれない";
						}
						else
						{
							itemName = e_item_nam_tbl[app.getItem[j]] + " (can't be carried)";
						}
						if (app.getItem[j] < 100 || app.getItem[j] >= 180)
						{
							this.drawStringCenter(itemName, 480, 290 + (row << 5) + ofsY);
						}
						else
						{
							this._code_drawString2(app, itemName, 480, 290 + (row << 5) + ofsY, 0, 1, 0);
						}
						row++;
					}
				}
				// btlaniTime is clamped at 4 so the window stays fully open on later frames.
				app.btlaniTime += 1;
				if (app.btlaniTime > 4)
				{
					app.btlaniTime = 4;
				}
			}
		}
		// Pops the clip pushed before the party loop; the per-row clips in the phase-4 pass were
		// popped inside it.
		this.setClipPop();
		this.shared_data.draw_counter = 0;
	}
}
