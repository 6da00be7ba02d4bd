using UnityEngine;

// Portraits and party cards.
//
// The portrait set of character chr is image "set1" chr with the patterns bupNN_ptn from
// menu_bup_start_tbl[chr] (675 + 47 * chr): the first is the standing portrait, the next the
// faces the cards show (0 normal, 1 acting, 2 in a pinch, 3 glad). menu_bup_img_set keeps the
// sets of the party in image slots 60 on; the status screen loads the shown member's set into
// slot 4 (menu_stat_img_set, then menu_ctrl), which menu_bup_sub_img_del frees again.
public partial class gameSystem
{
	const int MENU_BUP_IMG = 60;

	short[] menu_bup_ptn_get(int chr)
	{
		short[][] tbl = { bup00_ptn, bup01_ptn, bup02_ptn, bup03_ptn, bup04_ptn, bup05_ptn, bup06_ptn, bup07_ptn, bup08_ptn, bup09_ptn };
		return tbl[chr];
	}

	/// <summary>
	/// Loads the portrait sets of the party members.
	/// </summary>
	void menu_bup_img_set(GameLib app)
	{
		for (int i = 0; i < 6; i++)
		{
			int chr = app.scr_hensu[269 + i];
			if (chr >= 0 && chr < 10)
			{
				image_ptn_set_name_png(app, "set1", MENU_BUP_IMG + chr, menu_bup_ptn_get(chr), menu_bup_start_tbl[chr], chr, KEY_ALL_WORK_IDX);
			}
		}
	}

	/// <summary>
	/// Loads the party's portrait sets again (after a battle freed the map's images).
	/// </summary>
	void menu_bup_img_reset(GameLib app)
	{
		menu_bup_img_delete(app);
		menu_bup_img_set(app);
	}

	/// <summary>
	/// Frees every portrait set the menus hold.
	/// </summary>
	void menu_bup_img_delete(GameLib app)
	{
		for (int i = 0; i < 10; i++)
		{
			image_delete(app, MENU_BUP_IMG + i);
		}
		image_delete(app, 4);
		menu_stat_img_set_flg = 0;
	}

	/// <summary>
	/// Frees the status screen's portrait (slot 4); the party's sets take its patterns back.
	/// </summary>
	void menu_bup_sub_img_del(GameLib app)
	{
		image_delete(app, 4);
		menu_stat_img_set_flg = 0;
		menu_bup_img_set(app);
	}

	/// <summary>
	/// Asks menu_ctrl to load the portrait of character chr into slot 4 two frames on; the status
	/// screen shows "Now Loading" till then.
	/// </summary>
	void menu_stat_img_set(GameLib app, int chr)
	{
		image_delete(app, 4);
		menu_stat_img_set_flg = (2 << 4) | (chr & 15);
	}

	/// <summary>
	/// The standing portrait of character chr at x, y with face pose (0-3) over it, the glad
	/// faces with mode 1 (trust of 85 or more), at alpha percent.
	/// </summary>
	void menu_bup_draw(GameLib app, int x, int y, int chr, int pose, int mode, int alpha)
	{
		int ptn = menu_bup_start_tbl[chr];
		draw_ptn_sub2(app, ptn, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
		draw_ptn_sub2(app, ptn + 5 + mode * 4 + pose, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// The face card of character chr at x, y: face 0 normal, 1 acting, 2 in a pinch, 3 glad;
	/// frame 1 greys it, 2 lights it as the cursor's. Type 6 is the small one of the lists.
	/// </summary>
	void menu_bup_draw_sub(GameLib app, int x, int y, int chr, int type, int face, int frame, int flg, int pal)
	{
		int scale = type == 6 ? 66 : 100;
		int rgb = 100;
		if (frame == 1)
		{
			rgb = KEY_DIR_ANA_ALL;
		}
		else if (frame == 2)
		{
			rgb = icade_col_par_get();
		}
		draw_ptn_sub2(app, menu_bup_start_tbl[chr] + 1 + face, x, y, scale, scale, 0, 100, rgb, 0, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// The party's face cards along the bottom, party slot csr lit as the cursor's (frame
	/// csr_frame) and slot sel framed (with sel_flg); with key_flg a touch on a card is key
	/// KEY_DIR_14 + slot.
	/// </summary>
	void party_stat_draw(GameLib app, int csr, int sel, int key_flg, int csr_frame, int ofs_y, int sel_flg)
	{
		for (int i = 0; i < app.player_max; i++)
		{
			int x = 181 - (app.player_max - 1) * 50 + i * 100;
			int y = 564 + ofs_y;
			menu_bup_draw_sub(app, x, y, app.scr_hensu[269 + i], 0, 0, i == csr ? csr_frame : 0, 0, -1);
			if (key_flg != 0)
			{
				sys_key_req(KEY_DIR_14 + i, x, y, 90, 66, 1, 2);
			}
			if (sel_flg != 0 && i == sel)
			{
				window_draw(app, x, y, 90, 66, SYS_KEY_BUTTON_ON, 11, 100);
			}
		}
	}

	/// <summary>
	/// The row of party cards from x, y: mode 1 the battle's (210 apart, gauges then numbers,
	/// the member choosing commands lit), mode 7 the shop's (234 apart).
	/// </summary>
	void ply_stat_one_draw_sub(GameLib app, int x, int y, int mode)
	{
		if (mode == 1)
		{
			for (int i = 0; i < app.btl_ply_max; i++)
			{
				int act = (app.btl_pha == 2 && app.btl_act_que_tbl[0] == i) ? 1 : 0;
				ply_stat_one_draw(app, x + i * 210, y, i, 1, act);
				ply_stat_one_draw(app, x + i * 210, y, i, 12, act);
			}
		}
		else
		{
			for (int i = 0; i < player_num_get(app); i++)
			{
				ply_stat_one_draw(app, x + i * 234, y, i, mode, 0);
			}
		}
	}
}
