/*
 * Queues and draws battle-screen overlays: short-delayed 2D effects, the label for a member's
 * semi-auto command, the command menu and target cursors for each battle phase, and the battle
 * message countdown. draw_2d_req_init empties a ten-slot request table in app. draw_2d_req fills
 * free slots, and draw_2d_req_draw_sub later counts each slot's delay down and fires its effect.
 * semi_auto_msg_get writes app.semi_auto_msg, which btl_cock_draw shows beside the command buttons
 * during command selection. btl_moji_disp draws the message log and ticks moji_time down once per
 * call.
 */
using UnityEngine;

public partial class gameSystem
{
	/// <summary>
	/// Values of 5100 and above select row efe_no - 5100 of anime_link_tbl, for example 5102
	/// selects row 2. That row is read as (effect, delay) pairs until an effect position holds -1,
	/// and each pair takes the first free slot of the ten. Smaller values queue one effect with no
	/// delay. A request that finds no free slot is dropped.
	/// </summary>
	private void draw_2d_req(gameSystem.GameLib app, int efe_no, int x, int y)
	{
		if (efe_no >= 5100)
		{
			int num = efe_no - 5100;
			int num2 = 0;
			while (this.anime_link_tbl[num][0 + num2 * 2] != -1)
			{
				efe_no = this.anime_link_tbl[num][0 + num2 * 2];
				// Only the sign is dropped, so the stored effect number is never negative.
				if (efe_no < 0)
				{
					efe_no *= -1;
				}
				for (int i = 0; i < 10; i++)
				{
					if (app.draw_2d_req_efe_tbl[i][0] == -1)
					{
						app.draw_2d_req_efe_tbl[i][0] = efe_no;
						app.draw_2d_req_efe_tbl[i][1] = x;
						app.draw_2d_req_efe_tbl[i][2] = y;
						// Column 3 holds how many draw calls to wait before firing, taken from the
						// pair's second value.
						app.draw_2d_req_efe_tbl[i][3] = this.anime_link_tbl[num][1 + num2 * 2];
						// req_efe_idx counts linked entries queued here only; plain requests do
						// not change it, and init resets it.
						this.req_efe_idx++;
						break;
					}
				}
				num2++;
			}
		}
		else
		{
			for (int i = 0; i < 10; i++)
			{
				if (app.draw_2d_req_efe_tbl[i][0] == -1)
				{
					app.draw_2d_req_efe_tbl[i][0] = efe_no;
					app.draw_2d_req_efe_tbl[i][1] = x;
					app.draw_2d_req_efe_tbl[i][2] = y;
					app.draw_2d_req_efe_tbl[i][3] = 0;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Must run before any request, because a slot counts as free only while its column 0 is -1.
	/// </summary>
	private void draw_2d_req_init(gameSystem.GameLib app)
	{
		for (int i = 0; i < 10; i++)
		{
			app.draw_2d_req_efe_tbl[i][0] = -1;
			app.draw_2d_req_efe_tbl[i][1] = -1;
			app.draw_2d_req_efe_tbl[i][2] = -1;
			app.draw_2d_req_efe_tbl[i][3] = 0;
		}
		this.req_efe_idx = 0;
		this.req_efe_idx2 = 0;
	}

	private void draw_2d_req_draw(gameSystem.GameLib app)
	{
		this.draw_2d_req_draw_sub(app, 2);
	}

	/// <summary>
	/// cam_layer is swapped to the given layer only while efe_particle_set runs, then restored. A
	/// used slot with delay 0 fires at its x, y and is freed; otherwise its delay drops by one. A
	/// delay of 2 therefore fires on the third call.
	/// </summary>
	private void draw_2d_req_draw_sub(gameSystem.GameLib app, int layer)
	{
		int num = this.cam_layer;
		this.cam_layer = layer;
		for (int i = 0; i < 10; i++)
		{
			if (app.draw_2d_req_efe_tbl[i][0] != -1)
			{
				if (app.draw_2d_req_efe_tbl[i][3] == 0)
				{
					this.efe_particle_set(app.draw_2d_req_efe_tbl[i][0], app.draw_2d_req_efe_tbl[i][1], app.draw_2d_req_efe_tbl[i][2], 0f, 0f, 1f, 1f, 0f, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f), "2D");
					app.draw_2d_req_efe_tbl[i][0] = -1;
				}
				else
				{
					app.draw_2d_req_efe_tbl[i][3]--;
				}
			}
		}
		this.cam_layer = num;
	}

	private void semi_auto_msg_get(gameSystem.GameLib app, int idx)
	{
		// scr_hensu[269 + idx] gives the member number for battle slot idx. scr_hensu[984 + num]
		// picks the command kind (3, 0, 4, 1, 2 or 99), and scr_hensu[992 + num] holds its item or
		// skill index.
		int num = app.scr_hensu[269 + idx];
		app.semi_auto_msg = string.Empty;
		if (app.scr_hensu[984 + num] == 3)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "通常攻撃";
			}
			else
			{
				app.semi_auto_msg += "Normal Attack";
			}
		}
		else if (app.scr_hensu[984 + num] == 0)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "防御";
			}
			else
			{
				app.semi_auto_msg += "Defend";
			}
		}
		else if (app.scr_hensu[984 + num] == 4)
		{
			if (gameSystem.japan)
			{
				app.semi_auto_msg += "逃走";
			}
			else
			{
				app.semi_auto_msg += "Retreat";
			}
		}
		else if (app.scr_hensu[984 + num] == 1)
		{
			// The list is rebuilt from items with scr_flg[660 + i] above zero and bit 128 set in
			// item_dat_tbl. The chosen item is named only if it appears in this list; otherwise a
			// generic label is shown.
			app.have_item_list_max = 0;
			for (int i = 0; i < 100; i++)
			{
				if (app.scr_flg[660 + i] > 0 && (this.item_dat_tbl[i][0] & 128) != 0)
				{
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
			int num2 = this.have_item_list_idx_get(app, app.scr_hensu[992 + num]);
			if (num2 != -1)
			{
				if (gameSystem.japan)
				{
					app.semi_auto_msg += item_nam_tbl[app.scr_hensu[992 + num]];
				}
				else
				{
					app.semi_auto_msg += e_item_nam_tbl[app.scr_hensu[992 + num]];
				}
			}
			else if (gameSystem.japan)
			{
				app.semi_auto_msg += "アイテム";
			}
			else
			{
				app.semi_auto_msg += "Items";
			}
		}
		else if (app.scr_hensu[984 + num] == 99 || app.scr_hensu[984 + num] == 2)
		{
			bool flag = false;
			int num3 = 0;
			// Indexes below 68 take the magic path and 68 to 99 the physical path (type 5, empty
			// mask). Indexes of 100 and above are named only when scr_hensu[393] equals
			// scr_hensu[762].
			if (app.scr_hensu[992 + num] < 100)
			{
				if (app.scr_hensu[992 + num] < 68)
				{
					// For the magic path, the member's usable attributes are collected into the
					// bit mask num3, one bit per attribute (taken modulo 32). The skill list is
					// built from that mask.
					this.use_zoku_set(app, num, 0);
					for (int i = 0; i < app.use_zoku_max; i++)
					{
						num3 |= 1 << (app.use_zoku_tbl[i] & 31);
					}
					this.use_skill_list_set(app, num3, num, 1);
				}
				else
				{
					this.use_skill_list_set(app, num3, num, 5);
				}
				// have_item_list now holds the skill list built just above, so its entries index
				// skill_data_tbl. The generic label is used when the skill is missing from the
				// list or fails one of the checks below.
				int num2 = this.have_item_list_idx_get(app, app.scr_hensu[992 + num]);
				if (num2 != -1)
				{
					if (this.skill_data_tbl[app.have_item_list[num2]][8] == 22 && app.btl_ply_max - this.living_chr_get(app, 0) - this.jyogai_chk(app, 0) == 0)
					{
						flag = true;
					}
					else if (this.skill_data_tbl[app.have_item_list[num2]][8] == 117 && !app.btl_esc_flg)
					{
						flag = true;
					}
					else
					{
						// Building the label also overwrites app.btl_com_dat before skill_use_chk
						// runs. Only a zero result from that check shows the skill's own name.
						int num4 = app.btl_chr_sp_write[idx];
						app.btl_com_dat = this.btl_com_dat_get(app, app.have_item_list[num2]);
						if (this.skill_use_chk(app, num, app.have_item_list[num2], num4, 1) == 0)
						{
							if (gameSystem.japan)
							{
								app.semi_auto_msg += gameSystem.skill_name_tbl[app.scr_hensu[992 + num]];
							}
							else
							{
								app.semi_auto_msg += gameSystem.e_skill_name_tbl[app.scr_hensu[992 + num]];
							}
						}
						else
						{
							flag = true;
						}
					}
				}
				else
				{
					flag = true;
				}
				if (flag)
				{
					if (gameSystem.japan)
					{
						if (app.scr_hensu[992 + num] < 68)
						{
							app.semi_auto_msg += "魔法スキル";
						}
						else
						{
							app.semi_auto_msg += "物理スキル";
						}
					}
					else if (app.scr_hensu[992 + num] < 68)
					{
						app.semi_auto_msg += "Magic skills ";
					}
					else
					{
						app.semi_auto_msg += "Physical skills ";
					}
				}
			}
			else if (gameSystem.japan)
			{
				if (app.scr_hensu[393] == app.scr_hensu[762])
				{
					app.semi_auto_msg += gameSystem.skill_name_tbl[app.scr_hensu[992 + num]];
				}
				else
				{
					app.semi_auto_msg += "ブレイブアーツ";
				}
			}
			else if (app.scr_hensu[393] == app.scr_hensu[762])
			{
				app.semi_auto_msg += gameSystem.e_skill_name_tbl[app.scr_hensu[992 + num]];
			}
			else
			{
				app.semi_auto_msg += "Brave Art";
			}
		}
	}

	private void btl_cock_draw(gameSystem.GameLib app)
	{
		// Each row holds (pattern, x, y) triples: row 0 has four right-side buttons and row 1 has
		// three left-side ones. screen_ofx pushes the two columns apart in opposite directions.
		int[][] array = new int[][]
		{
			new int[]
			{
				66,
				870 + this.screen_ofx,
				142 + this.screen_ofy,
				60,
				870 + this.screen_ofx,
				254 + this.screen_ofy,
				64,
				870 + this.screen_ofx,
				366 + this.screen_ofy,
				62,
				870 + this.screen_ofx,
				478 + this.screen_ofy
			},
			new int[]
			{
				67,
				10 - this.screen_ofx,
				181 + this.screen_ofy,
				74,
				10 - this.screen_ofx,
				387 + this.screen_ofy,
				73,
				10 - this.screen_ofx,
				477 + this.screen_ofy
			}
		};
		// Bit 2048 of cptDrw skips every part of this drawing, the auto icon included.
		if ((app.cptDrw & 2048) != 0)
		{
			return;
		}
		if (!app.btl_auto_flg)
		{
			// Phase 2 is command selection. The menu is not drawn during a combo or while
			// btl_start_mov is set.
			if (app.btl_pha == 2 && !app.bcombo_ply_flg && !app.btl_start_mov)
			{
				if (this.berserker_chk(app, app.btl_act_que_tbl[0]) == 0)
				{
					// Only a player-side actor without flag bit 4 gets the menu, but the slide
					// timer below still updates. A berserker_chk result other than zero resets the
					// timer to 0 instead.
					if (app.btl_act_que_tbl[0] < app.btl_ply_max && (app.btl_chr_flg[app.btl_act_que_tbl[0]] & 4) == 0)
					{
						// btl_menu_move_time runs from 0 to 3, and each step shifts the buttons by
						// 162 px. At 3 the right column sits 486 px further right and the left
						// column 486 px further left, so the menu slides out over three frames and
						// back in over three.
						int num = app.btl_menu_move_time * 162;
						if (app.btl_msg_log_time == 0 && app.btl_msg_log_time2 == 0)
						{
							this.set_font_type2(24);
						}
						// Backing width is given in percent: a 268 px message gives (268 + 100) *
						// 100 / 184 = 200.
						this.draw_ptn_sub(app, 11, 10 - this.screen_ofx + 68 - num, 477 + this.screen_ofy + 40, (this.str_getWidth(app.semi_auto_msg) + 100) * 100 / 184, 100, 0);
						this.setFont(0, 24);
						this.__setColor(app, 16777215);
						this._drawString(app.semi_auto_msg, 10 - this.screen_ofx + 68 + 4 - num, 479 + this.screen_ofy + 40);
						this.draw_ptn_sub(app, 290, 865 + this.screen_ofx + num, 141 + this.screen_ofy, 100, 800, 0);
						for (int i = 0; i < 4; i++)
						{
							int col_par = 100;
							num = app.btl_menu_move_time * 162;
							if (array[0][i * 3] == 74 || array[0][i * 3] == 73)
							{
								num = app.btl_menu_move_time * 142 * -1;
							}
							// When the actor has flag2 bit 30 set, every button except pattern 62
							// is dimmed to 50. Pattern 64 is also dimmed when scr_flg[142] is set
							// and scr_hensu[18] * 3 + scr_hensu[19] equals 5.
							if (array[0][i * 3] != 62 && array[0][i * 3] != 74 && array[0][i * 3] != 73 && (app.btl_chr_flg2[app.btl_act_que_tbl[0]] & 1073741824) != 0)
							{
								col_par = 50;
							}
							else if (array[0][i * 3] == 64 && app.scr_flg[142] != 0 && app.scr_hensu[18] * 3 + app.scr_hensu[19] == 5)
							{
								col_par = 50;
							}
							int num2;
							// The selected button uses the pulsing value from icade_col_par_get,
							// scaled by col_par, so a dimmed selection pulses at half strength.
							if (app.selBtlBk == i && app.btl_com_pha == 0)
							{
								num2 = array[0][i * 3];
								this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], array[0][i * 3 + 1] + num, array[0][i * 3 + 2], app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, this.icade_col_par_get() * col_par / 100);
							}
							else
							{
								num2 = array[0][i * 3];
								this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], array[0][i * 3 + 1] + num, array[0][i * 3 + 2], app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, col_par);
							}
							// Registers a touch area the size of the drawn pattern, with the key
							// code taken from b_key_tbl.
							this.sys_key_req(this.b_key_tbl[0][i], array[0][i * 3 + 1] + num, array[0][i * 3 + 2], this.get_ptn_width(app, num2), this.get_ptn_height(app, num2), 1, 2);
						}
						num = app.btl_menu_move_time * 162;
						for (int i = 0; i < 3; i++)
						{
							// The first left button is drawn and registered only while btl_esc_flg
							// is set.
							if (app.btl_esc_flg || i != 0)
							{
								int col_par = 100;
								int num2;
								if (app.selBtlBk == i && app.btl_com_pha == 1)
								{
									num2 = array[1][i * 3];
									this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], array[1][i * 3 + 1] - num, array[1][i * 3 + 2], app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, this.icade_col_par_get());
								}
								else
								{
									num2 = array[1][i * 3];
									this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], array[1][i * 3 + 1] - num, array[1][i * 3 + 2], app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 100, 100, 0, -1, 0, 100, col_par);
								}
								this.sys_key_req(this.b_key_tbl[1][i], array[1][i * 3 + 1] - num, array[1][i * 3 + 2], this.get_ptn_width(app, num2), this.get_ptn_height(app, num2), 1, 2);
							}
						}
					}
					if (!app.btl_menu_move_set_flg)
					{
						if (app.btl_menu_move_time != 0)
						{
							app.btl_menu_move_time--;
						}
					}
					else if (app.btl_menu_move_time < 3)
					{
						app.btl_menu_move_time++;
					}
				}
				else
				{
					app.btl_menu_move_time = 0;
				}
			}
			else if (app.btl_pha == 49)
			{
				string[] array2 = new string[2];
				if (gameSystem.japan)
				{
					array2[0] = "戦闘から離脱しますか？";
				}
				else
				{
					array2[0] = "Retreat from battle?";
				}
				array2[1] = string.Empty;
				this.set_font_type2(24);
				if (gameSystem.japan)
				{
					this.sel_window_draw(app, 0, 205, array2, gameSystem.esc_ask_str, 2, app.genFlg & 1, 18, 0);
				}
				else
				{
					this.sel_window_draw(app, 0, 205, array2, gameSystem.e_esc_ask_str, 2, app.genFlg & 1, 18, 0);
				}
			}
			else if (app.btl_pha == 6)
			{
				// Phase 6 targets party members. The panel's top moves up 90 px per extra member
				// while its height grows 177 percent per member: with three members, y = 464 - 180
				// and height = 531.
				this.draw_ptn_sub(app, 290, 834 + this.screen_ofx, 464 - (app.btl_ply_max - 1) * 90 + this.screen_ofy, 140, 177 + (app.btl_ply_max - 1) * 177, 0);
				int skillIdxSta = app.skillIdxSta;
				for (int i = 0; i < app.btl_ply_max; i++)
				{
					int flg = 100;
					int num3 = i;
					int num2 = this.menu_bup_start_tbl[app.scr_hensu[269 + num3]];
					// Item effect 39 dims members with flag 524288. Effects 27/28, or skill kind
					// 22, dim living or flagged members. Otherwise dead members are dimmed unless
					// the skill kind is 92, and column 11 of -6 dims the acting member.
					if (app.btl_com_dat == 3 && this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 39)
					{
						if ((app.btl_chr_flg[num3] & 524288) != 0)
						{
							flg = 50;
						}
					}
					else if ((app.btl_com_dat == 3 && (this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 27 || this.item_dat_tbl[app.have_item_list[app.itemIdx]][2] == 28)) || (app.btl_com_dat != 3 && this.skill_data_tbl[skillIdxSta][8] == 22))
					{
						if (app.btl_chr_hp[num3] > 0 || (app.btl_chr_flg[num3] & 524288) != 0)
						{
							flg = 50;
						}
					}
					else if (app.btl_chr_hp[num3] <= 0 && this.skill_data_tbl[skillIdxSta][8] != 92)
					{
						flg = 50;
					}
					else if (this.skill_data_tbl[skillIdxSta][11] == -6 && num3 == app.btl_act_que_tbl[0])
					{
						flg = 50;
					}
					// The current target gets the pulsing sprite plus pointer 146, which bobs by
					// curTim2.
					if (flg == 100 && this.target_set_chk(app, num3) != 0)
					{
						this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], 857 + this.screen_ofx, 464 - (app.btl_ply_max - 1) * 90 + this.screen_ofy + 14 + i * 90, app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 68, 68, 0, -1, 0, 100, this.icade_col_par_get());
						this.draw_ptn_sub(app, 146, 857 + this.screen_ofx + 20, 464 - (app.btl_ply_max - 1) * 90 + this.screen_ofy + 14 + i * 90 - 26 + app.curTim2, 100, 100, 0);
					}
					else
					{
						this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], 857 + this.screen_ofx, 464 - (app.btl_ply_max - 1) * 90 + this.screen_ofy + 14 + i * 90, app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, 68, 68, 0, -1, 0, 100, flg);
					}
					// Only undimmed members get a touch area, with key 14 plus the member index.
					if (flg == 100)
					{
						this.sys_key_req(14 + num3, 834 + this.screen_ofx, 464 - (app.btl_ply_max - 1) * 90 + this.screen_ofy + i * 90, 112, 90, 1, 2);
					}
				}
			}
			else if (app.btl_pha == 7)
			{
				// Phase 7 lays four enemy areas out as a 2x2 grid: i / 2 picks the column offset
				// (224 or 112) and i % 2 picks the row (0 or 112). For example, i = 3 gives x
				// offset 112 and y offset 112.
				int skillIdxSta = app.skillIdxSta;
				this.draw_ptn_sub(app, 290, 742 + this.screen_ofx, 304 + this.screen_ofy, 260, 400, 0);
				for (int i = 0; i < 4; i++)
				{
					int num3 = this.area_emy_idx_get(app, this.b_chk_area[i]);
					if (num3 != -1 && app.btl_chr_hp[num3] > 0)
					{
						int flg = 100;
						int num4 = 100;
						int num2 = 295 + i;
						if (flg == 100 && this.target_set_chk(app, num3) != 0)
						{
							this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], 630 + this.screen_ofx + 13 + (224 - i / 2 * 112), 316 + this.screen_ofy + i % 2 * 112, app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, num4, num4, 0, -1, 0, 100, this.icade_col_par_get());
							this.draw_ptn_sub(app, 146, 650 + this.screen_ofx + 13 + (224 - i / 2 * 112), 290 + this.screen_ofy + i % 2 * 112 + app.curTim2, 100, 100, 0);
						}
						else
						{
							this.SprReqSub(this.shared_data.all_img[app.all_idx[num2]], 630 + this.screen_ofx + 13 + (224 - i / 2 * 112), 316 + this.screen_ofy + i % 2 * 112, app.all_ptn[num2 * 4], app.all_ptn[num2 * 4 + 1], app.all_ptn[num2 * 4 + 2], app.all_ptn[num2 * 4 + 3], 0, 0, num4, num4, 0, -1, 0, 100, flg);
						}
						if (flg == 100)
						{
							// The key code is 19 plus b_chk_area[i] - 4, and the hit box extends
							// 10 px past the sprite on the left and top.
							this.sys_key_req(19 + (this.b_chk_area[i] - 4), 630 + this.screen_ofx + (224 - i / 2 * 112) - 10, 304 + this.screen_ofy + i % 2 * 112 - 10, 112, 112, 1, 2);
						}
					}
					else
					{
						// An area with no enemy, or a defeated one, shows pattern 123 and gets no
						// touch area.
						this.draw_ptn(app, 123, 630 + this.screen_ofx + 13 + (224 - i / 2 * 112), 316 + this.screen_ofy + i % 2 * 112);
					}
				}
			}
		}
		if (app.btl_auto_flg || (app.btl_moji_flg & 131072) != 0)
		{
			if (app.btl_auto_flg_keep)
			{
				// Pattern 63 reads all_ptn[252..255], which is 63 * 4 onward. The icon is
				// registered as key 18.
				this.SprReqSub(this.shared_data.all_img[app.all_idx[63]], 10 - this.screen_ofx, 387 + this.screen_ofy, app.all_ptn[252], app.all_ptn[253], app.all_ptn[254], app.all_ptn[255], 0, 0, 100, 100, 0, -1, 0, 100, this.icade_col_par_get());
				this.sys_key_req(18, 10 - this.screen_ofx, 387 + this.screen_ofy, 68, 68, 1, 2);
			}
		}
	}

	private void btl_moji_disp(gameSystem.GameLib app)
	{
		// Nothing is drawn or counted down once result_start_flg is set.
		if (!app.result_start_flg)
		{
			this.set_font_type2(24);
			this.btl_msg_log_draw(app);
			this.btl_msg_log_ctrl(app);
			if (app.moji_time != 0)
			{
				this.setFont(0, 24);
				// The target name needs bit 512 set and bit 16777216 clear. Its source is
				// item_effect_no_tbl column 1 for items, 0 for an actor with flag 2097152 during
				// target phases, and otherwise skill column 3.
				if ((app.btl_moji_flg & 512) != 0 && (app.btl_moji_flg & 16777216) == 0)
				{
					if (app.btl_com_dat == 3)
					{
						this.skill_target_name_draw(app, this.item_effect_no_tbl[app.have_item_list[app.itemIdx]][1]);
					}
					else if ((app.btl_chr_flg[app.btl_act_que_tbl[0]] & 2097152) != 0 && (app.btl_pha == 7 || app.btl_pha == 6))
					{
						this.skill_target_name_draw(app, 0);
					}
					else
					{
						this.skill_target_name_draw(app, this.skill_data_tbl[app.skillIdxSta][3]);
					}
				}
				app.moji_time--;
				// When the countdown runs out, every btl_moji_flg bit is cleared at once.
				if (app.moji_time <= 0)
				{
					app.moji_time = 0;
					app.btl_moji_flg = 0;
				}
				// In auto battle, outside conversation and without auto_moji_non_kasoku_flg, the
				// remaining time is capped at 4 calls.
				if (app.btl_auto_flg && !app.kaiwa_flg && !app.auto_moji_non_kasoku_flg && app.moji_time > 4)
				{
					app.moji_time = 4;
				}
			}
		}
	}
}
