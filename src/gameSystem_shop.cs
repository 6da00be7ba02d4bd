using System;
using UnityEngine;

// The paid shop and the field shop. Both show a shop list with
// cock_wrt's shop layer (cptDrw 4096): shop_menu_make fills it, select_shop_item runs it.
// shop_sel_flg: 0 the list, 1 the quantity drum roll (dram_roll_item_draw, drum 2), 11 the
// confirm, 21 / 22 / 24 / 28 the notice "Purchased" / "Sold" / "Exchanged" / "Purchased" (paid).
public partial class gameSystem
{
	public partial class GameLib
	{
		// The field shop open (-1 none).
		public int shop_no = -1;
		// What the paid shop does once the save screen it opened has closed (kakin_menu_save_init):
		// -1 nothing, 0 the review, 1 buy stones, 2 restore, 3 keep the items bought.
		public int kakin_save_mode = -1;
	}

	// Field shops by number: the mode (0 buy, 1 sell, 4 coins exchange), then for buying the item
	// ids (priced by item_price_tbl), for exchange pairs of item and coins, for selling the sell
	// type (0 the weapons in the bag, 1 the other items).
	int[][] shop_tbl = {
		new int[] { 0, 1, 2, 3, 9, 100, 120, 180, 230 },
		new int[] { 1, 1 },
		new int[] { 4, 3, 10, 11, 20, 231, 50 },
		new int[] { 1, 0 },
	};
	// The paid shop's list: its goods are the rows of kakin_item_para.
	const int KAKIN_SHOP_NO = 9;

	// The shops' part of the field phase (phase_ctrl): true when a shop took the frame.
	bool shop_ctrl(GameLib app)
	{
		if (app.shop_no >= 0)
		{
			select_shop_item(app, app.shop_no);
			return true;
		}
		if (app.mnuFlg == 0 || app.kakin_shop_flg == 0)
		{
			return false;
		}
		// The paid shop runs as a submenu (menu_kakin_ctrl/ret through menu_ctrl). When it is on
		// top again, a save screen it opened has closed.
		if (menu_stack[delegate_idx - 1][0] == new Delegate(menu_kakin_ctrl))
		{
			kakin_save_ret(app);
		}
		menu_ctrl(app);
		// The shop the field's script opened has closed (menu_ctrl took it back to the field):
		// it is not drawn again.
		if (app.mnuFlg == 0)
		{
			app.cptDrw &= ~0x4000000;
		}
		return true;
	}

	//---------------------------------------------------------------- the shop list

	/// <summary>
	/// Fills the shop list of shop (KAKIN_SHOP_NO: the paid shop, else a row of shop_tbl): items,
	/// prices, names. mode 0 puts the cursor on the first entry, 1 keeps it (the list again after
	/// a sale).
	/// </summary>
	void shop_menu_make(GameLib app, int shop, int mode)
	{
		int n = 0;
		if (shop == KAKIN_SHOP_NO)
		{
			app.shop_mode = 8;
			for (; n < kakin_item_para.GetLength(0); n++)
			{
				app.shop_item_list[n] = (short)kakin_item_para[n, 0];
				app.shop_price_list[n] = kakin_item_para[n, 1];
			}
		}
		else
		{
			int[] tbl = shop_tbl[shop];
			app.shop_mode = (short)tbl[0];
			if (app.shop_mode == 0)
			{
				for (; n < tbl.Length - 1; n++)
				{
					app.shop_item_list[n] = (short)tbl[1 + n];
					app.shop_price_list[n] = item_price_tbl[tbl[1 + n]];
				}
			}
			else if (app.shop_mode == 4)
			{
				for (; n < tbl.Length / 2; n++)
				{
					app.shop_item_list[n] = (short)tbl[1 + n * 2];
					app.shop_price_list[n] = tbl[2 + n * 2];
				}
			}
			else if ((app.shop_sell_type = tbl[1]) == 0)
			{
				// The weapons in the bag: have_item_list their bag slots, sorted.
				for (int i = 0; i < get_now_wep_have_max(app); i++)
				{
					if (app.scr_hensu[1700 + i] != -1)
					{
						app.have_item_list[n++] = (short)i;
					}
				}
				wep_sort_list(app, app.have_item_list, 0, n);
				for (int i = 0; i < n; i++)
				{
					app.shop_item_list[i] = (short)((app.scr_hensu[1700 + app.have_item_list[i]] & 0xFF) + 100);
				}
			}
			else
			{
				// The other items held and not worn.
				for (int id = 0; id < 300; id++)
				{
					if ((item_dat_tbl[id][0] & 1) == 0 && get_have_item_num(app, id, 1) > 0)
					{
						app.shop_item_list[n++] = (short)id;
					}
				}
			}
			// Selling gives half the shop price.
			for (int i = 0; app.shop_mode == 1 && i < n; i++)
			{
				int price = item_price_tbl[app.shop_item_list[i]];
				app.shop_price_list[i] = price < 0 ? -1 : price / 2;
			}
		}
		for (int i = 0; i < n; i++)
		{
			app.menu_one_page_data[i] = japan ? item_nam_tbl[app.shop_item_list[i]] : e_item_nam_tbl[app.shop_item_list[i]];
			app.shop_buy_num_list[i] = 0;
		}
		app.mnuMax = n;
		app.shop_all_price = 0;
		app.shop_sel_flg = 0;
		app.selOdr = 0;
		if (mode == 0 || app.menu_csr >= n)
		{
			app.menu_csr = mode == 0 ? 0 : Math.Max(n - 1, 0);
			app.menu_idx_start = app.menu_csr / 6 * 6;
			menu_flick_init(app);
		}
	}

	/// <summary>
	/// One frame of the shop list of shop (the states cock_wrt's shop layer reads): choose an entry,
	/// its quantity on the drum roll, confirm, the notice. Back on the list leaves: the field shop
	/// closes, the paid shop asks whether to go on shopping (selItm 1).
	/// </summary>
	void select_shop_item(GameLib app, int shop)
	{
		int key = 0;
		int csr = app.menu_csr;
		bool wep_sell = app.shop_mode == 1 && app.shop_sell_type == 0;
		app.cptDrw |= 4096;
		if (app.shop_sel_flg >= 21)
		{
			// The notice: any key or a tap, then the list again.
			if ((app.joyTrg & 0x4500) != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.shop_sel_flg = 0;
				if (app.shop_no < 0)
				{
					app.selItm = 1;
					app.selAsk = 0;
				}
			}
		}
		else if (app.shop_sel_flg >= 11)
		{
			// Yes (1) or no (0): the trade, or back to the quantity.
			if ((app.joyTrg & 0xC000) != 0)
			{
				app.selAsk = get_sc_key_idx(app.joyTrg & 0xC000);
				key = 1;
			}
			if ((app.joyTrg & (_KEY_DIR_SELECT | _KEY_DIR_SOFT1)) != 0 || key != 0)
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				if ((app.joyTrg & _KEY_DIR_SOFT1) == 0 && app.selAsk == 1)
				{
					// The list again (what is sold leaves it), under the notice.
					int flg = shop_trade(app);
					shop_menu_make(app, shop, 1);
					app.shop_sel_flg = flg;
				}
				else
				{
					app.shop_sel_flg = wep_sell ? 0 : 1;
				}
			}
			else if ((app.joyCnt & 0xC0) != 0)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selAsk ^= 1;
			}
		}
		else if (app.shop_sel_flg != 0)
		{
			shop_num_ctrl(app);
		}
		else if ((app.joyTrg & _KEY_DIR_SOFT1) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			if (app.shop_no >= 0)
			{
				app.shop_no = -1;
			}
			else
			{
				app.selItm = 1;
				app.selAsk = 0;
			}
			return;
		}
		else if (wep_sell && (app.selOdr != 0 || (app.joyTrg & (3L << KEY_DIR_10)) != 0))
		{
			shop_wep_sell_btn_ctrl(app);
		}
		else
		{
			int page = app.menu_idx_start;
			int tap = custom_list_ctrl(app, ref app.menu_csr, ref app.menu_idx_start, app.mnuMax);
			if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || (tap >= 0 && tap == csr))
			{
				shop_item_choose(app);
			}
			else if (app.menu_csr != csr)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
			}
			else if (wep_sell && (app.joyCnt & 8) != 0 && page == app.menu_idx_start)
			{
				// Down from the last row: the Select All / Sell buttons.
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selOdr = 1;
				app.selGrp = 0;
			}
		}
		if (app.shop_no < 0 && app.selItm != 1)
		{
			app.selItm = app.shop_sel_flg == 0 ? 2 : app.shop_sel_flg < 21 ? 3 : 4;
		}
	}

	// The entry under the cursor is chosen: a weapon to sell is marked (or no longer), anything
	// else goes to the quantity when one can be had.
	void shop_item_choose(GameLib app)
	{
		int csr = app.menu_csr;
		if (app.mnuMax == 0 || app.shop_price_list[csr] < 0)
		{
			return;
		}
		if (app.shop_mode == 1 && app.shop_sell_type == 0)
		{
			if (!shop_wep_locked(app, csr))
			{
				snd_req_sub(app, KEY_DIR_9, 1);
				app.shop_buy_num_list[csr] ^= 1;
				app.shop_all_price += app.shop_buy_num_list[csr] != 0 ? app.shop_price_list[csr] : -app.shop_price_list[csr];
			}
			return;
		}
		if (shop_buy_max(app) < 1)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_9, 1);
		app.shop_sel_flg = 1;
		shop_num_set(app, 1);
	}

	// Weapon i of the list to sell is locked (weapon parameter 14): it is not sold.
	bool shop_wep_locked(GameLib app, int i)
	{
		return get_wep_param(app, (app.scr_hensu[1700 + app.have_item_list[i]] >> 8) & 0xFF, 14) != 0;
	}

	// The Select All / Sell buttons under the weapons to sell (taps 24 / 25, or the cursor on them).
	void shop_wep_sell_btn_ctrl(GameLib app)
	{
		if ((app.joyTrg & (3L << KEY_DIR_10)) != 0)
		{
			app.selGrp = get_sc_key_idx(app.joyTrg & (3L << KEY_DIR_10)) + 14 - KEY_DIR_10;
			app.joyTrg |= _KEY_DIR_SELECT;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			if (app.selGrp == 0)
			{
				for (int i = 0; i < app.mnuMax; i++)
				{
					if (app.shop_buy_num_list[i] == 0 && app.shop_price_list[i] >= 0 && !shop_wep_locked(app, i))
					{
						app.shop_buy_num_list[i] = 1;
						app.shop_all_price += app.shop_price_list[i];
					}
				}
			}
			else if (app.shop_all_price > 0)
			{
				app.shop_sel_flg = 11;
				app.selAsk = 1;
			}
		}
		else if ((app.joyCnt & 0xC0) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.selGrp ^= 1;
		}
		else if ((app.joyCnt & 1) != 0)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
			app.selOdr = 0;
		}
	}

	// The quantity: the drum roll turns (up and down, a drag, a tap on a row), kept from 1 to what
	// can be had; confirm goes on, back or Cancel (key 14) returns to the list.
	void shop_num_ctrl(GameLib app)
	{
		if ((app.joyTrg & (_KEY_DIR_SOFT1 | 1L << 14)) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.shop_sel_flg = 0;
			app.shop_buy_num_list[app.menu_csr] = 0;
			app.shop_all_price = 0;
			return;
		}
		if (dram_roll_list[2] != null && dram_roll_move_flg[2] == 0 && drag_button_stat_chk(2) == 0)
		{
			int old = app.shop_buy_num_list[app.menu_csr];
			int n = dram_item_list_ctrl(app, 2, app.joyCnt);
			// 0 buys nothing: the roll goes on round to 99.
			if (n < 1)
			{
				n = 99;
			}
			shop_num_set(app, Math.Min(n, shop_buy_max(app)));
			if (app.shop_buy_num_list[app.menu_csr] != old)
			{
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0)
		{
			snd_req_sub(app, KEY_DIR_9, 1);
			app.shop_sel_flg = 11;
			app.selAsk = 1;
		}
	}

	// n steps of the entry under the cursor (a paid shop's set counts kakin_item_para[, 3] items).
	void shop_num_set(GameLib app, int n)
	{
		int csr = app.menu_csr;
		app.shop_buy_num_list[csr] = n * (app.shop_mode == 8 ? kakin_item_para[csr, 3] : 1);
		app.shop_all_price = n * app.shop_price_list[csr];
		// The drum shows n in its middle row.
		app.itemIdxSta = (n + 98) % 100;
	}

	// The most steps of the entry under the cursor that can be had: what the money (gold, coins,
	// stones) pays for, up to 99 held (the weapon bag for weapons, kakin_item_para's limit in the
	// paid shop); when selling, the ones held and not worn.
	int shop_buy_max(GameLib app)
	{
		int csr = app.menu_csr;
		int id = app.shop_item_list[csr];
		int price = app.shop_price_list[csr];
		if (app.shop_mode == 1)
		{
			return get_have_item_num(app, id, 1);
		}
		int money = app.shop_mode == 0 ? sint_get(app, app.scr_hensu, 308) : app.shop_mode == 4 ? app.scr_hensu[255] : sint_get(app, app.kakin_hensu, 0);
		int room = 99 - get_have_item_num(app, id, 0);
		if (app.shop_mode == 8)
		{
			room = (kakin_item_para[csr, 3] + kakin_item_para[csr, 4] - 1 - get_have_item_num(app, id, 0)) / kakin_item_para[csr, 3];
		}
		else if ((item_dat_tbl[id][0] & 1) != 0)
		{
			room = get_now_wep_have_max(app) - get_have_wep_num(app);
		}
		return Math.Min(money / price, room);
	}

	// The confirmed trade: the money and the goods change hands. Returns the notice's shop_sel_flg.
	int shop_trade(GameLib app)
	{
		int csr = app.menu_csr;
		int id = app.shop_item_list[csr];
		int num = app.shop_buy_num_list[csr];
		if (app.shop_mode == 1)
		{
			if (app.shop_sell_type == 0)
			{
				for (int i = 0; i < app.mnuMax; i++)
				{
					if (app.shop_buy_num_list[i] != 0)
					{
						app.scr_hensu[1700 + app.have_item_list[i]] = -1;
					}
				}
			}
			else
			{
				app.item_chk_cnt = num;
				item_chk(app, id, 0);
			}
			hen_gold_add(app, app.shop_all_price);
			return KEY_DIR_8;
		}
		int flg = KEY_DIR_7;
		if (app.shop_mode == 0)
		{
			hen_gold_add(app, -app.shop_all_price);
		}
		else if (app.shop_mode == 4)
		{
			app.scr_hensu[255] -= (short)app.shop_all_price;
			flg = KEY_DIR_10;
		}
		else
		{
			sint_add(app, app.kakin_hensu, 0, -app.shop_all_price);
			flg = KEY_DIR_14;
		}
		if ((item_dat_tbl[id][0] & 1) != 0)
		{
			for (int i = 0; i < num; i++)
			{
				add_have_wep_item(app, id, 0, new short[] { 0 });
			}
		}
		else
		{
			app.item_chk_cnt = num;
			item_chk(app, id, 1);
		}
		return flg;
	}

	// The field's script opens field shop no.
	void shop_open(GameLib app, int no)
	{
		app.shop_no = no;
		shop_menu_make(app, no, 0);
	}

	//---------------------------------------------------------------- the paid shop

	// The field's script opens the paid shop: the main menu's shop entry on its own, back to the
	// field when it closes (kakin_jump_flg, menu_ctrl).
	void kakin_shop_open(GameLib app)
	{
		app.mnuFlg |= 2 | KEY_DIR_2;
		app.kakin_jump_flg = 1;
		menu_kakin_init(app);
	}

	/// <summary>
	/// Saves before the paid shop goes on: opens the save screen; when it has closed
	/// (kakin_save_ret), mode 0 opens the review, 1 buys stones, 2 restores purchases, 3 keeps the
	/// items bought.
	/// </summary>
	void kakin_menu_save_init(GameLib app, int mode)
	{
		app.kakin_save_mode = mode;
		menu_save_init(app);
	}

	/// <summary>
	/// The paid shop is the top submenu again: a save screen it opened has closed. After
	/// kakin_menu_save_init its step runs and the section list shows, when the game was saved;
	/// closed without saving it is as answering no (gameSystem_kakin_ctrl.cs): no step, and the items
	/// bought are taken back. After the refining entry (selGrp 1) the refining screen shows when
	/// the game was saved, else the section list. Otherwise no save was made yet: ttlDsp, which
	/// menu_file_ctrl sets when it saves, is cleared.
	/// </summary>
	void kakin_save_ret(GameLib app)
	{
		int add = 0;
		if (app.kakin_save_mode == 3 && app.ttlDsp == 0)
		{
			app.kakin_save_mode = -1;
			app.selItm = 6;
			sint_set(app, app.kakin_hensu, 0, app.keep_kakin_point);
			Array.Copy(app.mem_flg_btl, app.scr_flg, 2000);
			have_item_list_reset(app);
			app.menu_title = japan ? "ＳＨＯＰ" : "Shop";
			return;
		}
		if (app.kakin_save_mode >= 0)
		{
			if (app.kakin_save_mode == 0 && app.ttlDsp != 0)
			{
				review_jump_set(app);
			}
			else if (app.kakin_save_mode == 1 && app.ttlDsp != 0)
			{
				add = Store.Purchase("alchemy_stones");
			}
			else if (app.kakin_save_mode == 2 && app.ttlDsp != 0)
			{
				add = Store.Restore();
			}
			// The balance is saved, with what the store gave.
			kakin_point_add(app, add);
			app.kakin_save_mode = -1;
			app.selSys = 0;
			app.sftKeyChg = 4;
		}
		else if (app.selSys == 0 && app.kakin_gatya_flg != 0 && app.ttlDsp != 0)
		{
			app.selSys = 1;
		}
		else if (app.selSys == 0 && app.kakin_gatya_flg != 0)
		{
			app.kakin_gatya_flg = 0;
			app.sftKeyChg = 4;
		}
		else
		{
			app.ttlDsp = 0;
			return;
		}
		app.menu_title = japan ? "ＳＨＯＰ" : "Shop";
		kakin_sel_ctrl_init(app, app.selGrp);
	}

	// The review: the store's page for the game, opened through Application.OpenURL.
	void review_jump_set(GameLib app)
	{
		Application.OpenURL("https://store.example/review");
	}

	// The web page web_view_req opened (null none) and its place.
	string web_view_url;
	int[] web_view_rect = new int[4];

	void web_view_req(string url, int x, int y, int w, int h)
	{
		web_view_url = url;
		web_view_rect = new int[] { x, y, w, h };
		WebView.Open(url, x, y, w, h);
	}

	// Back, confirm or the Close button (key 14) closes the page: 1 then, else 0.
	int web_view_ctrl(GameLib app)
	{
		if ((app.joyTrg & (_KEY_DIR_SOFT1 | _KEY_DIR_SELECT | 1L << 14)) == 0)
		{
			return 0;
		}
		WebView.Close();
		web_view_url = null;
		return 1;
	}

	// The page's frame with its address, and the Close button.
	void web_view_ctrl_draw(GameLib app)
	{
		int[] r = web_view_rect;
		window_draw(app, r[0], r[1], r[2], r[3], 4, 1, 100);
		__setColor(app, 0xFFFFFF);
		drawString_sub(app, web_view_url, 480, r[1] + r[3] / 2, 9);
		draw_win_cur_area(app, 380, r[1] + r[3] + 10, 200, 70, KEY_DIR_2 | 0x4000, 4, 100, 14);
		drawString_sub(app, japan ? "閉じる" : "Close", 480, r[1] + r[3] + 32, 9);
	}

	//---------------------------------------------------------------- refining

	/// <summary>
	/// Refining: kakin_gatya_flg 1 pays Pandora Tickets (item 340), 2 Alchemy Stones (nothing in
	/// the free event draw); a ten-pull (gatya_renzoku_flg) draws 11 times. Weapons (kakin_gatya_mode
	/// 0) join the bag, gems and meteorites (1) the stock. Returns the rarity of the first draw;
	/// sel is its bag slot (weapons) or 0, and generate_data what it gave. The ten-pull keeps each
	/// draw in the renzoku_* arrays for the result screens that follow.
	/// </summary>
	int gatya_play(GameLib app, int flg, out int sel, bool mode)
	{
		int num = app.gatya_renzoku_flg != 0 ? 11 : 1;
		int gem = app.kakin_gatya_mode;
		if (app.gatya_event_flg == 0)
		{
			if (flg == 1)
			{
				app.item_chk_cnt = num == 1 ? 1 : gatya_10_price_tbl[0];
				item_chk(app, 340, 0);
			}
			else
			{
				kakin_point_add(app, -(num == 1 ? gatya_price_tbl[gem != 0 ? 3 : app.selOpt] : gatya_10_price_tbl[1 + gem]));
			}
		}
		for (int i = num - 1; i >= 0; i--)
		{
			app.renzoku_wep_rare_save[i] = gem != 0 ? gatya_gem_make(app, flg - 1) : gatya_wep_make(app, flg == 1 ? 0 : app.kakin_gatya_level + 1);
			if (gem != 0)
			{
				app.renzoku_wep_idx_save[i] = app.generate_data[0];
				for (int a = 0; a < app.generate_data[0]; a++)
				{
					app.renzoku_item_no_save[i, a] = app.generate_data[2 + a * 2];
					app.renzoku_item_num_save[i, a] = app.generate_data[3 + a * 2];
				}
			}
			else
			{
				app.renzoku_wep_idx_save[i] = app.generate_data[3];
			}
		}
		app.gatya_renzoku_idx = 1;
		sel = gem != 0 ? 0 : app.renzoku_wep_idx_save[0];
		draw_2d_req_init(app);
		draw_2d_req(app, 5128 + app.renzoku_wep_rare_save[0] + (flg != 1 ? 1 : 0), 480 + screen_ofx, 320 + screen_ofy);
		return app.renzoku_wep_rare_save[0];
	}

	// A band of rates (percent): its index.
	int gatya_rate(GameLib app, int[] rate)
	{
		int sum = 0;
		foreach (int r in rate)
		{
			sum += r;
		}
		int v = srnd(app) % sum;
		int i = 0;
		while (v >= rate[i])
		{
			v -= rate[i++];
		}
		return i;
	}

	/// <summary>
	/// One weapon of gatya_item_tbl row into the bag: its rarity band by gatya_rare_tbl[0], the "+"
	/// of that rarity (gatya_atk_tbl), an effect from each group of gatya_op_tbl the group's rate
	/// grants, its value by gatya_rare_tbl[2] from gatya_op_lv_tbl. generate_data: [0] the weapon,
	/// [1] its "+", [2] its effects, [3] its bag slot. Returns the rarity.
	/// </summary>
	int gatya_wep_make(GameLib app, int row)
	{
		int rare = gatya_rate(app, gatya_rare_tbl[0][row]);
		short[] band = gatya_item_tbl[row][0][rare];
		int id = band[srnd(app) % band.Length];
		short[] prm = new short[1 + gatya_op_tbl[row].Length * 2];
		int n = 0;
		prm[0] = (short)gatya_atk_tbl[row][rare];
		foreach (int[] grp in gatya_op_tbl[row])
		{
			if (srnd(app) % 100 < gatya_rare_tbl[1][row][n / 2])
			{
				prm[1 + n] = (short)grp[srnd(app) % grp.Length];
				prm[2 + n] = (short)gatya_op_lv_tbl[row][gatya_rate(app, gatya_rare_tbl[2][row])];
			}
			n += 2;
		}
		app.generate_data[0] = (short)id;
		app.generate_data[1] = prm[0];
		app.generate_data[3] = (short)add_have_wep_item(app, id, 0, prm);
		app.generate_data[2] = (short)get_wep_slot_num(app, (app.scr_hensu[1700 + app.generate_data[3]] >> 8) & 0xFF);
		return rare;
	}

	/// <summary>
	/// One entry of gatya_seed_item_tbl row into the stock, one of each item in it: its rarity
	/// band by gatya_rare_tbl[3]. generate_data: [0] the items, [2 + 2a] item a, [3 + 2a] how many.
	/// Returns the rarity.
	/// </summary>
	int gatya_gem_make(GameLib app, int row)
	{
		int rare = gatya_rate(app, gatya_rare_tbl[3][row]);
		short[][] band = gatya_seed_item_tbl[row][rare];
		short[] entry = band[srnd(app) % band.Length];
		app.generate_data[0] = (short)entry.Length;
		for (int a = 0; a < entry.Length; a++)
		{
			app.generate_data[2 + a * 2] = entry[a];
			app.generate_data[3 + a * 2] = 1;
			item_chk(app, entry[a], 1);
		}
		return rare;
	}
}
