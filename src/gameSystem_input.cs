using System;
using System.Collections.Generic;
using UnityEngine;

// Input: the keys and the touch read each frame, the touch areas, cursors, drag lists and flicks.
public partial class gameSystem
{
	// The menu key (Space): the bit the field reads to open the menu.
	public const long _KEY_DIR_SOFT2 = 0x200;

	// Touch state in screen pixels, -1 while no finger is down; index is the finger (the mouse is 0).
	public int[] touch_pos_x = { -1, -1, -1 };
	public int[] touch_pos_y = { -1, -1, -1 };
	// Where the finger went down.
	public int[] first_touch_pos_x = { -1, -1, -1 };
	public int[] first_touch_pos_y = { -1, -1, -1 };
	// The position one frame before; on the release frame it holds the release point.
	public int[] last_touch_pos_x = { -1, -1, -1 };
	public int[] last_touch_pos_y = { -1, -1, -1 };

	// key_def_tbl[k] is the touch key that get_sc_key_idx turns into k; key_idx_flg_tbl[id] the bit of touch area id.
	public long[] key_def_tbl = bit_tbl(14, 50);
	public long[] key_idx_flg_tbl = bit_tbl(0, 64);

	// Touch areas: {id, x, y, w, h} in screen pixels. The ones drawn last frame take this frame's touch.
	List<int[]> key_area = new List<int[]>();
	List<int[]> key_area_new = new List<int[]>();
	// The area the finger went down on (-1 none) and whether it has moved too far for a tap.
	int touch_key_id = -1;
	int touch_move_flg;

	// Drag areas and drag lists (ids 0-3).
	int[] drag_area_x = new int[4];
	int[] drag_area_y = new int[4];
	int[] drag_area_w = new int[4];
	int[] drag_area_h = new int[4];
	int[] drag_key_area_ofx = new int[4];
	public int[] drag_key_area_ofy = new int[4];
	int[] drag_btn_width = new int[4];
	int[] drag_btn_ht = new int[4];
	int[] drag_btn_xpitch = new int[4];
	int[] drag_btn_x_line = { 1, 1, 1, 1 };
	public int[] drag_btn_gyo = new int[4];
	public int[] drag_btn_height = new int[4];
	public int[] drag_btn_list_all_num = new int[4];
	public int[] drag_btn_select_idx = new int[4];
	// The list start when the drag began, the drag threshold and whether the finger has passed it.
	int[] drag_btn_sta = new int[4];
	int[] drag_len = { 10, 10, 10, 10 };
	int[] drag_move_flg = new int[4];
	// Where the drag began (-1 no drag) and the finger one frame before.
	int[] drag_start_x = { -1, -1, -1, -1 };
	public int[] drag_start_y = { -1, -1, -1, -1 };
	int[] drag_old_x = new int[4];
	int[] drag_old_y = new int[4];
	int[] drag_cnt = new int[4];

	// Drum rolls: size, contents, and the roll speed left after a flick (1/100 px a frame).
	public int[] dram_roll_width = new int[4];
	public int[] dram_roll_height = new int[4];
	public int[] dram_roll_move_flg = new int[4];
	public short[][] dram_roll_list = new short[4][];
	public string[][] dram_roll_str_list = new string[4][];
	public short[][] dram_roll_icon_list = new short[4][];
	int[] dram_roll_spd = new int[4];
	int[] dram_roll_spd_max = new int[4];
	int[] dram_roll_spd_dec = new int[4];
	int[] dram_roll_pos = new int[4];

	public partial class GameLib
	{
		// The cursor sel_ctrl moves: 0 vertical, 1 horizontal, 2 a grid of sel_ctrl_xnum columns.
		public int sel_ctrl_mode;
		public int sel_ctrl_idx;
		public int sel_ctrl_max;
		public int sel_ctrl_xnum = 1;
		public int sel_ctrl_loop = 1;
		// A page is being dragged sideways by the finger.
		public int menu_flick_drag;
	}

	static long[] bit_tbl(int sta, int num)
	{
		long[] tbl = new long[num];
		for (int i = 0; i < num; i++)
		{
			tbl[i] = 1L << (sta + i);
		}
		return tbl;
	}

	/// <summary>
	/// Reads the keys and the touch once a frame. joy: held (keys and the touch area the finger is on),
	/// joyTrg: pressed this frame (keys, and the area tapped: bit 1L << id), joyCnt: pressed this frame
	/// and repeated every 4 frames after 12 frames held. While a menu is up (mnuFlg), menu_ctrl reads
	/// bit 1 as cancel and bit 2 as confirm, so back and confirm add those bits and up stays out of joyTrg.
	/// </summary>
	public void key_ctrl(GameLib app)
	{
		long key = 0;
		long trg;
		long cnt;
		int id;

		// The areas registered while the last frame was drawn are the ones this frame's touch hits.
		key_area = key_area_new;
		key_area_new = new List<int[]>();

		if (Input.GetKey(KeyCode.UpArrow)) key |= 1;
		if (Input.GetKey(KeyCode.DownArrow)) key |= 8;
		if (Input.GetKey(KeyCode.RightArrow)) key |= 64;
		if (Input.GetKey(KeyCode.LeftArrow)) key |= 128;
		if (Input.GetKey(KeyCode.Escape)) key |= _KEY_DIR_SOFT1;
		if (Input.GetKey(KeyCode.Return)) key |= _KEY_DIR_SELECT;
		if (Input.GetKey(KeyCode.Space)) key |= _KEY_DIR_SOFT2;

		trg = key & ~app.joyOld;
		if (trg != 0 || key == 0)
		{
			app.joyCntPadCnt = 0;
		}
		else
		{
			app.joyCntPadCnt++;
		}
		cnt = trg;
		if (app.joyCntPadCnt >= 12 && (app.joyCntPadCnt - 12) % 4 == 0)
		{
			cnt = key;
		}
		app.joyOld = key;
		if (trg != 0)
		{
			touch_mode = 0;
		}

		for (int i = 0; i < 3; i++)
		{
			last_touch_pos_x[i] = touch_pos_x[i];
			last_touch_pos_y[i] = touch_pos_y[i];
		}
		if (Input.GetMouseButton(0))
		{
			touch_pos_x[0] = (int)(Input.mousePosition.x * 960 / Screen.width);
			touch_pos_y[0] = (int)((Screen.height - Input.mousePosition.y) * 640 / Screen.height);
		}
		else
		{
			touch_pos_x[0] = -1;
			touch_pos_y[0] = -1;
		}
		if (touch_pos_x[0] != -1)
		{
			if (last_touch_pos_x[0] == -1)
			{
				first_touch_pos_x[0] = touch_pos_x[0];
				first_touch_pos_y[0] = touch_pos_y[0];
				touch_mode = 1;
				touch_key_id = key_area_hit(touch_pos_x[0], touch_pos_y[0]);
				touch_move_flg = 0;
			}
			if (Math.Abs(touch_pos_x[0] - first_touch_pos_x[0]) > 20 || Math.Abs(touch_pos_y[0] - first_touch_pos_y[0]) > 20)
			{
				touch_move_flg = 1;
			}
			if (touch_key_id >= 0)
			{
				key |= 1L << touch_key_id;
			}
		}
		else if (last_touch_pos_x[0] != -1)
		{
			// A tap: down and up on the same area without sliding away.
			id = key_area_hit(last_touch_pos_x[0], last_touch_pos_y[0]);
			if (touch_key_id >= 0 && touch_move_flg == 0 && id == touch_key_id)
			{
				trg |= 1L << id;
			}
			touch_key_id = -1;
		}

		if (app.mnuFlg != 0)
		{
			trg &= ~1L;
			if ((trg & _KEY_DIR_SOFT1) != 0)
			{
				trg |= 1;
			}
			if ((trg & _KEY_DIR_SELECT) != 0)
			{
				trg |= 2;
			}
		}
		// An open notice takes the whole input: confirm, back or a tap closes it.
		if (app.dialogFlg != 0)
		{
			if ((trg & ~0xC9L) != 0)
			{
				dialog_close(app);
			}
			trg = 0;
			cnt = 0;
		}
		if (app.joy_wait > 0)
		{
			app.joy_wait--;
			trg = 0;
			cnt = 0;
		}
		app.joy = key;
		app.joyTrg = trg;
		app.joyCnt = cnt;
	}

	// The id of the topmost area under a screen point, -1 if none.
	int key_area_hit(int x, int y)
	{
		for (int i = key_area.Count - 1; i >= 0; i--)
		{
			int[] a = key_area[i];
			if (x >= a[1] && x < a[1] + a[3] && y >= a[2] && y < a[2] + a[4])
			{
				return a[0];
			}
		}
		return -1;
	}

	/// <summary>
	/// Registers a touch area for the next frame: a tap in it sets joyTrg bit 1L &lt;&lt; id, a finger
	/// on it joy bit 1L &lt;&lt; id. x, y are draw positions; id 0 is no touch.
	/// </summary>
	void sys_key_req(int id, int x, int y, int w, int h, int type, int pri)
	{
		if (id <= 0 || id >= 64)
		{
			return;
		}
		key_area_new.Add(new int[] { id, x + screen_ofx, y + screen_ofy, w, h });
	}

	/// <summary>
	/// The touch key of the lowest bit set in key, counted from bit 14 (touch area 14 gives 0).
	/// </summary>
	public static int get_sc_key_idx(long key)
	{
		for (int i = 0; i < 64; i++)
		{
			if ((key & (1L << i)) != 0)
			{
				return i - 14;
			}
		}
		return -1;
	}

	/// <summary>
	/// Starts the cursor sel_ctrl moves: mode 0 up/down, 1 left/right, 2 a grid of xnum columns;
	/// loop 1 wraps at the ends.
	/// </summary>
	void sel_ctrl_sub_init(GameLib app, int mode, int sel, int max, int xnum, int loop)
	{
		app.sel_ctrl_mode = mode;
		app.sel_ctrl_idx = sel;
		app.sel_ctrl_max = max;
		app.sel_ctrl_xnum = xnum;
		app.sel_ctrl_loop = loop;
	}

	void sel_ctrl_init(GameLib app, int mode, int sel, int max)
	{
		sel_ctrl_sub_init(app, mode, sel, max, 1, 1);
	}

	// The cursor sound of sel_ctrl, which lives in gameBase.
	public void sel_ctrl_snd(GameLib app)
	{
		snd_req_sub(app, KEY_DIR_8, 1);
	}

	/// <summary>
	/// Moves the list cursor (itemIdx) with up/down, wrapping, and scrolls itemIdxSta so that it
	/// stays among the rows shown.
	/// </summary>
	void item_csr_ctrl(GameLib app, int rows, int max, int xnum)
	{
		int idx = app.itemIdx;
		if (max <= 0)
		{
			return;
		}
		if ((app.joyCnt & 1) != 0)
		{
			idx -= xnum;
			if (idx < 0)
			{
				idx = max - 1;
			}
		}
		else if ((app.joyCnt & 8) != 0)
		{
			idx += xnum;
			if (idx >= max)
			{
				idx = 0;
			}
		}
		if (idx == app.itemIdx)
		{
			return;
		}
		snd_req_sub(app, KEY_DIR_8, 1);
		app.itemIdx = idx;
		if (idx < app.itemIdxSta)
		{
			app.itemIdxSta = idx / xnum * xnum;
		}
		else if (idx >= app.itemIdxSta + rows * xnum)
		{
			app.itemIdxSta = (idx / xnum - rows + 1) * xnum;
		}
	}

	/// <summary>
	/// Moves the cursor over pages of rows x xnum entries. Up and down stay on the page (the cursor
	/// does not move at its top or bottom row); left and right past the edge flick to the next page.
	/// </summary>
	void item_csr_ctrl3(GameLib app, int rows, int max, int xnum, ref int idx, ref int sta)
	{
		int page = rows * xnum;
		int pos = idx - sta;
		int row = pos / xnum;
		int now = idx;
		int pages = (max + page - 1) / page;
		if (max <= 0)
		{
			return;
		}
		if ((app.joyCnt & 1) != 0)
		{
			if (row > 0)
			{
				idx -= xnum;
			}
		}
		else if ((app.joyCnt & 8) != 0)
		{
			if (row < rows - 1 && idx + xnum < max)
			{
				idx += xnum;
			}
		}
		else if ((app.joyCnt & 128) != 0)
		{
			if (pos % xnum > 0)
			{
				idx--;
			}
			else if (pages > 1)
			{
				int p = sta / page - 1;
				if (p < 0)
				{
					p = pages - 1;
					menu_flick_set(app, p, sta, page, 1);
				}
				else
				{
					menu_flick_set(app, p, sta, page, 0);
				}
				app.menu_flick_jump_csr = Math.Min(p * page + row * xnum + xnum - 1, max - 1);
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		else if ((app.joyCnt & 64) != 0)
		{
			if (pos % xnum < xnum - 1 && idx + 1 < max)
			{
				idx++;
			}
			else if (pages > 1)
			{
				int p = sta / page + 1;
				if (p >= pages)
				{
					p = 0;
					menu_flick_set(app, p, sta, page, 1);
				}
				else
				{
					menu_flick_set(app, p, sta, page, 0);
				}
				app.menu_flick_jump_csr = Math.Min(p * page + row * xnum, max - 1);
				snd_req_sub(app, KEY_DIR_8, 1);
			}
		}
		if (idx != now)
		{
			snd_req_sub(app, KEY_DIR_8, 1);
		}
	}

	// The touch point in draw coordinates along dir (2 vertical, else horizontal): the finger, or
	// where it left on the release frame.
	int touch_draw_pos(int dir)
	{
		if (dir == 2)
		{
			return (touch_pos_y[0] != -1 ? touch_pos_y[0] : last_touch_pos_y[0]) - screen_ofy;
		}
		return (touch_pos_x[0] != -1 ? touch_pos_x[0] : last_touch_pos_x[0]) - screen_ofx;
	}

	/// <summary>
	/// Where the finger is along an item bar track that starts at top and is len long (0..len).
	/// </summary>
	int get_analog_item_bar_cur_pos(GameLib app, int top, int len, int ofs, int dir)
	{
		int pos = touch_draw_pos(dir) - top + ofs;
		if (pos < 0)
		{
			pos = 0;
		}
		else if (pos > len)
		{
			pos = len;
		}
		return pos;
	}

	/// <summary>
	/// Sets the list start from the finger on the item bar: the top of the track shows the first
	/// row, the bottom the last page.
	/// </summary>
	void analog_item_start_idx_move(GameLib app, int dir, int top, int len, int ht, int ofs, int max, int rows, int xnum, ref int sta)
	{
		int lines = (max + xnum - 1) / xnum - rows;
		int pos = get_analog_item_bar_cur_pos(app, top, len, ofs, dir);
		if (lines < 0)
		{
			lines = 0;
		}
		sta = (lines * pos + len / 2) / len * xnum;
	}

	/// <summary>
	/// The scroll position (left edge) that centres point x of a map with size-pixel cells.
	/// </summary>
	int scroll_base_x_get(GameLib app, int x, int size)
	{
		int pos = x * size + size / 2 - screen_width / 2;
		if (pos > app.scr_max_x - screen_width)
		{
			pos = app.scr_max_x - screen_width;
		}
		if (pos < app.scr_min_x)
		{
			pos = app.scr_min_x;
		}
		return pos;
	}

	int scroll_base_y_get(GameLib app, int y, int size)
	{
		int pos = y * size + size / 2 - screen_height / 2;
		if (pos > app.scr_max_y - screen_height)
		{
			pos = app.scr_max_y - screen_height;
		}
		if (pos < app.scr_min_y)
		{
			pos = app.scr_min_y;
		}
		return pos;
	}

	/// <summary>
	/// Resets the touch world: drags end, and with keep false the finger now down no longer counts
	/// (it must be lifted before it taps or drags again).
	/// </summary>
	void double_touch_init(bool keep)
	{
		for (int i = 0; i < 4; i++)
		{
			drag_start_x[i] = -1;
			drag_start_y[i] = -1;
			drag_move_flg[i] = 0;
		}
		if (!keep)
		{
			touch_key_id = -1;
			touch_move_flg = 1;
		}
	}

	//------------------------------------------------------------------ drag
	// True on the frame a finger goes down inside drag area id.
	bool drag_press_chk(int id)
	{
		int x = touch_pos_x[0] - screen_ofx;
		int y = touch_pos_y[0] - screen_ofy;
		return touch_pos_x[0] != -1 && last_touch_pos_x[0] == -1 && touch_move_flg == 0
			&& x >= drag_area_x[id] && x < drag_area_x[id] + drag_area_w[id]
			&& y >= drag_area_y[id] && y < drag_area_y[id] + drag_area_h[id];
	}

	// Follows the finger for drag id: starts on a press in its area, marks it moving past the
	// threshold. Returns false when no drag is held.
	bool drag_follow(int id)
	{
		if (drag_press_chk(id))
		{
			drag_start_x[id] = touch_pos_x[0];
			drag_start_y[id] = touch_pos_y[0];
			drag_old_x[id] = touch_pos_x[0];
			drag_old_y[id] = touch_pos_y[0];
			drag_move_flg[id] = 0;
			drag_cnt[id] = 0;
		}
		if (drag_start_y[id] == -1 || touch_pos_x[0] == -1)
		{
			return false;
		}
		if (Math.Abs(touch_pos_x[0] - drag_start_x[id]) > drag_len[id] || Math.Abs(touch_pos_y[0] - drag_start_y[id]) > drag_len[id])
		{
			drag_move_flg[id] = 1;
		}
		return true;
	}

	/// <summary>
	/// The area drag id takes touches in, and the list of buttons in it: their offset in the area,
	/// rows shown, columns, button size and pitch.
	/// </summary>
	void drag_area_set(int id, int x, int y, int w, int h, int key_ofx, int key_ofy, int gyo, int x_line, int btn_w, int btn_h, int xpitch, int ypitch)
	{
		drag_area_x[id] = x;
		drag_area_y[id] = y;
		drag_area_w[id] = w;
		drag_area_h[id] = h;
		drag_key_area_ofx[id] = key_ofx;
		drag_key_area_ofy[id] = key_ofy;
		drag_btn_width[id] = btn_w;
		drag_btn_ht[id] = btn_h;
		drag_btn_xpitch[id] = xpitch;
		if (gyo > 0)
		{
			drag_btn_gyo[id] = gyo;
			drag_btn_x_line[id] = x_line;
			drag_btn_height[id] = ypitch;
		}
	}

	/// <summary>
	/// A free drag in area id. Returns -1 with no drag, 1 while dragging (mx, my the offset from the
	/// start), 0 on release, or a flick code 2 + dir*4 + speed (dir 0 left, 1 up, 2 right, 3 down,
	/// speed 0-3) when the finger left at flick_spd pixels a frame or faster. tx, ty: the finger,
	/// cnt: frames held.
	/// </summary>
	int drag_ctrl(int id, out int mx, out int my, out int tx, out int ty, out int cnt, bool area_chk, int flick_spd, int len)
	{
		mx = my = tx = ty = cnt = 0;
		drag_len[id] = len;
		if (!area_chk && touch_pos_x[0] != -1 && last_touch_pos_x[0] == -1)
		{
			drag_start_x[id] = touch_pos_x[0];
			drag_start_y[id] = touch_pos_y[0];
			drag_old_x[id] = touch_pos_x[0];
			drag_old_y[id] = touch_pos_y[0];
			drag_move_flg[id] = 0;
			drag_cnt[id] = 0;
		}
		if (drag_follow(id))
		{
			tx = touch_pos_x[0];
			ty = touch_pos_y[0];
			cnt = ++drag_cnt[id];
			drag_old_x[id] = last_touch_pos_x[0];
			drag_old_y[id] = last_touch_pos_y[0];
			if (drag_move_flg[id] == 0)
			{
				return -1;
			}
			mx = touch_pos_x[0] - drag_start_x[id];
			my = touch_pos_y[0] - drag_start_y[id];
			return 1;
		}
		if (drag_start_y[id] == -1 || touch_pos_x[0] != -1)
		{
			return -1;
		}
		// Released: last_touch holds the last point, drag_old the one a frame before.
		drag_start_y[id] = -1;
		if (drag_move_flg[id] == 0)
		{
			return -1;
		}
		tx = last_touch_pos_x[0];
		ty = last_touch_pos_y[0];
		mx = tx - drag_start_x[id];
		my = ty - drag_start_y_end(id, ty);
		cnt = drag_cnt[id];
		int vx = tx - drag_old_x[id];
		int vy = ty - drag_old_y[id];
		int v = Math.Max(Math.Abs(vx), Math.Abs(vy));
		if (v >= flick_spd)
		{
			int dir;
			if (Math.Abs(vx) > Math.Abs(vy))
			{
				dir = vx < 0 ? 0 : 2;
			}
			else
			{
				dir = vy < 0 ? 1 : 3;
			}
			return 2 + dir * 4 + Math.Min(3, (v - flick_spd) / flick_spd);
		}
		return 0;
	}

	// drag_start_y is cleared before the offset is taken on release; the start y stays in drag_old_y's partner.
	int drag_start_y_end(int id, int ty)
	{
		return drag_end_y[id];
	}
	int[] drag_end_y = new int[4];

	/// <summary>
	/// Restarts drag id's offset from the finger moved by x, y (a dragged list reached its end).
	/// </summary>
	void drag_ctrl_start_pos_set(int id, int x, int y)
	{
		if (drag_start_y[id] != -1 && touch_pos_x[0] != -1)
		{
			drag_start_x[id] = touch_pos_x[0] + x;
			drag_start_y[id] = touch_pos_y[0] + y;
		}
	}
}
