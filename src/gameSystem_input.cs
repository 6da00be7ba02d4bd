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
	// The finger's x two frames back: with last_touch_pos_x it gives the speed it left at.
	int touch_old_x = -1;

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
		long ret = 0;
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

		touch_old_x = last_touch_pos_x[0];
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

		// menu_ctrl reads bit 1 as back and 2 as confirm; the submenus it runs read bit 1 as UP,
		// which menu_exec gives back to them from joyNowTrg.
		app.joyNowTrg = trg;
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
		// An open notice takes the whole input: confirm, back or a tap closes it. The notice of the
		// last copy of an item used from the menu closes onto the list: its press answers the
		// used-up wait of menu_ctrl as the tap on that notice (key 15) would.
		if (app.dialogFlg != 0)
		{
			if ((trg & ~DEF_KEY_MOVE) != 0)
			{
				dialog_close(app);
				if ((app.mnuFlg & 128) != 0 && get_have_item_num(app, app.use_item_num, 0) == 0)
				{
					app.use_item_wait_cnt = 1;
					ret = 1L << KEY_DIR_1;
				}
			}
			trg = 0;
			cnt = 0;
			app.joyNowTrg = 0;
		}
		if (app.joy_wait > 0)
		{
			app.joy_wait--;
			trg = 0;
			cnt = 0;
			app.joyNowTrg = 0;
		}
		trg |= ret;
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

	// selMax keeps max: the paid shop draws that many sections, the colosseum sets it up again.
	void sel_ctrl_init(GameLib app, int mode, int sel, int max)
	{
		app.selMax = max;
		sel_ctrl_sub_init(app, mode, sel, max, 1, 1);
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
		tx = last_touch_pos_x[0];
		ty = last_touch_pos_y[0];
		mx = tx - drag_start_x[id];
		my = ty - drag_start_y[id];
		cnt = drag_cnt[id];
		drag_start_y[id] = -1;
		if (drag_move_flg[id] == 0)
		{
			mx = my = 0;
			return -1;
		}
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

	// The pixel a list drag has scrolled to with the finger at y: the start row less the finger's
	// travel, held between the first row and the last page.
	int drag_btn_pix(int id, int y)
	{
		int pitch = drag_btn_height[id];
		int x_line = drag_btn_x_line[id];
		int max = ((drag_btn_list_all_num[id] + x_line - 1) / x_line - drag_btn_gyo[id]) * pitch;
		int pix = drag_btn_sta[id] / x_line * pitch - (y - drag_start_y[id]);
		if (pix > max)
		{
			pix = max;
		}
		if (pix < 0)
		{
			pix = 0;
		}
		return pix;
	}

	/// <summary>
	/// Starts drag list id: button width and row pitch, entries, rows shown, columns, first entry shown.
	/// </summary>
	void drag_button_init(int id, int dir, int w, int ht, int num, int gyo, int x_line, int sta)
	{
		drag_btn_width[id] = w;
		drag_btn_height[id] = ht;
		drag_btn_list_all_num[id] = num;
		drag_btn_gyo[id] = gyo;
		drag_btn_x_line[id] = x_line;
		drag_btn_sta[id] = sta;
		drag_btn_select_idx[id] = -1;
		drag_start_y[id] = -1;
		drag_move_flg[id] = 0;
	}

	/// <summary>
	/// Control of drag list id. While the finger drags, the draw follows it; on release the list
	/// settles on a row (and with csr the cursor sel is kept among the rows shown). Returns the
	/// slot (from sta) of a button tapped, else -1.
	/// </summary>
	int drag_button_ctrl(int id, ref int sta, ref int sel, bool csr, int len)
	{
		int pitch = drag_btn_height[id];
		int x_line = drag_btn_x_line[id];
		int num = drag_btn_list_all_num[id];
		drag_len[id] = len;
		if (drag_press_chk(id))
		{
			drag_btn_sta[id] = sta;
		}
		if (drag_follow(id) || drag_start_y[id] == -1 || touch_pos_x[0] != -1 || pitch <= 0)
		{
			return -1;
		}
		int tx = last_touch_pos_x[0] - screen_ofx;
		int ty = last_touch_pos_y[0] - screen_ofy;
		if (drag_move_flg[id] != 0)
		{
			sta = (drag_btn_pix(id, last_touch_pos_y[0]) + pitch / 2) / pitch * x_line;
			drag_btn_sta[id] = sta;
			drag_start_y[id] = -1;
			if (csr)
			{
				if (sel >= sta + drag_btn_gyo[id] * x_line)
				{
					sel = sta + drag_btn_gyo[id] * x_line - 1;
				}
				if (sel >= num)
				{
					sel = num - 1;
				}
				if (sel < sta)
				{
					sel = sta;
				}
			}
			return -1;
		}
		drag_start_y[id] = -1;
		int ry = ty - drag_area_y[id] - drag_key_area_ofy[id];
		int rx = tx - drag_area_x[id] - drag_key_area_ofx[id];
		int row = ry / pitch;
		int col = 0;
		if (ry < 0 || rx < 0 || row >= drag_btn_gyo[id] || ry % pitch >= drag_btn_ht[id])
		{
			return -1;
		}
		if (x_line > 1 && drag_btn_xpitch[id] > 0)
		{
			col = rx / drag_btn_xpitch[id];
			rx %= drag_btn_xpitch[id];
		}
		if (col >= x_line || rx >= drag_btn_width[id] || sta + row * x_line + col >= num)
		{
			return -1;
		}
		return row * x_line + col;
	}

	/// <summary>
	/// Draw side of drag list id: while the finger drags, sta becomes the first entry under the
	/// finger and y moves up by the part of a row scrolled. Returns 1 while dragging.
	/// </summary>
	int drag_button_draw_ctrl(int id, ref int x, ref int y, ref int sta)
	{
		int pitch = drag_btn_height[id];
		if (drag_press_chk(id))
		{
			drag_btn_sta[id] = sta;
		}
		if (!drag_follow(id) || drag_move_flg[id] == 0 || pitch <= 0)
		{
			return 0;
		}
		int pix = drag_btn_pix(id, touch_pos_y[0]);
		sta = pix / pitch * drag_btn_x_line[id];
		y -= pix % pitch;
		return 1;
	}

	// The list start changed by keys: a drag now starts from there.
	void drag_button_idx_chk(int id, int sta)
	{
		drag_btn_sta[id] = sta;
	}

	// 1 while the finger is dragging list id.
	int drag_button_stat_chk(int id)
	{
		if (drag_start_y[id] != -1 && touch_pos_x[0] != -1 && drag_move_flg[id] != 0)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// The area of drum roll id and how it rolls on after a flick: at most spd_max/10 pixels a frame,
	/// slowing to spd_dec/spd_max of its speed each frame. A roll with no contents yet becomes the
	/// numbers 0-99, five rows, the middle one chosen.
	/// </summary>
	void dram_area_set(int id, int x, int y, int w, int h, int spd_max, int spd_dec)
	{
		drag_area_x[id] = x;
		drag_area_y[id] = y;
		drag_area_w[id] = w;
		drag_area_h[id] = h;
		dram_roll_width[id] = w;
		dram_roll_height[id] = h;
		dram_roll_spd_max[id] = spd_max;
		dram_roll_spd_dec[id] = spd_dec;
		if (dram_roll_list[id] == null)
		{
			dram_roll_list[id] = new short[100];
			for (short i = 0; i < 100; i++)
			{
				dram_roll_list[id][i] = i;
			}
			drag_btn_list_all_num[id] = 100;
			drag_btn_gyo[id] = 5;
			drag_btn_height[id] = h / 5;
			drag_btn_select_idx[id] = 2;
			drag_key_area_ofy[id] = h % 5 / 2;
		}
	}

	/// <summary>
	/// Control of drum roll id: key bits 1 / 8 turn it a row while it rests. sta is the top row shown,
	/// sel the entry in the chosen row. Returns the row tapped, else -1.
	/// </summary>
	int dram_button_ctrl(int id, ref int sta, ref int sel, bool csr, long key)
	{
		int pitch = drag_btn_height[id];
		int n = drag_btn_list_all_num[id];
		if (pitch <= 0 || n <= 0)
		{
			return -1;
		}
		int top = dram_roll_pos[id] / pitch;
		if (dram_roll_move_flg[id] == 0)
		{
			if ((key & 1) != 0)
			{
				top--;
			}
			else if ((key & 8) != 0)
			{
				top++;
			}
			top = (top % n + n) % n;
			dram_roll_pos[id] = top * pitch;
		}
		sta = top;
		sel = (top + drag_btn_select_idx[id]) % n;
		if (dram_roll_move_flg[id] == 0 && touch_pos_x[0] == -1 && last_touch_pos_x[0] != -1 && touch_move_flg == 0)
		{
			int tx = last_touch_pos_x[0] - screen_ofx - drag_area_x[id];
			int ty = last_touch_pos_y[0] - screen_ofy - drag_area_y[id] - drag_key_area_ofy[id];
			if (tx >= 0 && tx < drag_area_w[id] && ty >= 0 && ty / pitch < drag_btn_gyo[id])
			{
				return ty / pitch;
			}
		}
		return -1;
	}

	/// <summary>
	/// Draw side of drum roll id: follows the finger, rolls on after release and settles on a row.
	/// sta becomes the top row shown and y moves up by the part of a row turned. Returns
	/// dram_roll_move_flg: 1 while the roll turns.
	/// </summary>
	int dram_button_draw_ctrl(int id, ref int x, ref int y, ref int sta)
	{
		int pitch = drag_btn_height[id];
		int n = drag_btn_list_all_num[id];
		if (pitch <= 0 || n <= 0)
		{
			return 0;
		}
		if (drag_press_chk(id))
		{
			drag_btn_sta[id] = sta;
			dram_roll_move_flg[id] = 0;
		}
		if (drag_follow(id))
		{
			if (drag_move_flg[id] == 0)
			{
				return 0;
			}
			dram_roll_pos[id] = drag_btn_sta[id] * pitch - (touch_pos_y[0] - drag_start_y[id]);
			dram_roll_spd[id] = last_touch_pos_y[0] - touch_pos_y[0];
			dram_roll_move_flg[id] = 1;
		}
		else if (dram_roll_move_flg[id] != 0)
		{
			drag_start_y[id] = -1;
			int max = dram_roll_spd_max[id] / 10;
			if (dram_roll_spd[id] > max)
			{
				dram_roll_spd[id] = max;
			}
			else if (dram_roll_spd[id] < -max)
			{
				dram_roll_spd[id] = -max;
			}
			dram_roll_pos[id] += dram_roll_spd[id];
			if (dram_roll_spd_max[id] > 0)
			{
				dram_roll_spd[id] = dram_roll_spd[id] * dram_roll_spd_dec[id] / dram_roll_spd_max[id];
			}
			if (Math.Abs(dram_roll_spd[id]) < 2)
			{
				dram_roll_pos[id] = (int)Math.Round((double)dram_roll_pos[id] / pitch) * pitch;
				dram_roll_move_flg[id] = 0;
			}
		}
		else
		{
			dram_roll_pos[id] = sta * pitch;
			return 0;
		}
		dram_roll_pos[id] = (dram_roll_pos[id] % (n * pitch) + n * pitch) % (n * pitch);
		sta = dram_roll_pos[id] / pitch;
		y -= dram_roll_pos[id] % pitch;
		return dram_roll_move_flg[id];
	}

	//------------------------------------------------------------------ page flick
	// menu_pos_add_x: how far the page is pushed (positive shows the previous page), menu_pos_spd_x:
	// the direction of a page change in progress, menu_flick_jump_idx: the start index it goes to
	// when not the next page.

	void menu_flick_init(GameLib app)
	{
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		app.menu_flick_jump_idx = -1;
		app.menu_flick_jump_csr = -1;
		app.menu_flick_drag = 0;
	}

	/// <summary>
	/// Turns the page to page (its first entry page * cnt); mode 1 goes round the end, so the page
	/// moves the other way.
	/// </summary>
	void menu_flick_set(GameLib app, int page, int sta, int cnt, int mode)
	{
		int dir = -1;
		if (page * cnt < sta)
		{
			dir = 1;
		}
		if (mode != 0)
		{
			dir = -dir;
		}
		app.menu_flick_jump_idx = page * cnt;
		app.menu_pos_spd_x = dir;
	}

	/// <summary>
	/// Sideways finger on a paged list (sta the first entry shown, ed the first entry of the last
	/// page). Returns 0 when nothing happens, 1 while the page is dragged or turning, 2 when a
	/// flick goes past the last page (to the first), 3 past the first (to the last).
	/// </summary>
	int menu_flick_chk(GameLib app, int sta, int ed)
	{
		if (app.menu_pos_spd_x != 0)
		{
			return 1;
		}
		if (touch_pos_x[0] != -1)
		{
			int dx = touch_pos_x[0] - first_touch_pos_x[0];
			if (app.menu_flick_drag == 0 && Math.Abs(dx) > 24 && Math.Abs(dx) > Math.Abs(touch_pos_y[0] - first_touch_pos_y[0]))
			{
				app.menu_flick_drag = 1;
			}
			if (app.menu_flick_drag != 0)
			{
				app.menu_pos_add_x = Math.Max(-960, Math.Min(960, dx));
				return 1;
			}
			return 0;
		}
		if (app.menu_flick_drag == 0)
		{
			return app.menu_pos_add_x != 0 ? 1 : 0;
		}
		app.menu_flick_drag = 0;
		int v = last_touch_pos_x[0] - touch_old_x;
		if (app.menu_pos_add_x >= 240 || (app.menu_pos_add_x > 0 && v >= 16))
		{
			if (sta <= 0)
			{
				return 3;
			}
			app.menu_pos_spd_x = 1;
		}
		else if (app.menu_pos_add_x <= -240 || (app.menu_pos_add_x < 0 && v <= -16))
		{
			if (sta >= ed)
			{
				return 2;
			}
			app.menu_pos_spd_x = -1;
		}
		return 1;
	}

	/// <summary>
	/// Moves a page change on by 120 pixels a frame; when it has gone a screen width the page is
	/// turned (sta moves by cnt, or the caller takes menu_flick_jump_idx) and 1 is returned. A page
	/// let go short of a change slides back.
	/// </summary>
	int menu_flick_ctrl(GameLib app, ref int sta, int cnt)
	{
		if (app.menu_flick_drag != 0)
		{
			return 0;
		}
		if (app.menu_pos_spd_x != 0)
		{
			app.menu_pos_add_x += app.menu_pos_spd_x * 120;
			if (Math.Abs(app.menu_pos_add_x) < 960)
			{
				return 0;
			}
			if (app.menu_flick_jump_idx < 0)
			{
				sta -= app.menu_pos_spd_x * cnt;
			}
			app.menu_pos_add_x = 0;
			app.menu_pos_spd_x = 0;
			return 1;
		}
		if (app.menu_pos_add_x > 0)
		{
			app.menu_pos_add_x = Math.Max(0, app.menu_pos_add_x - 120);
		}
		else if (app.menu_pos_add_x < 0)
		{
			app.menu_pos_add_x = Math.Min(0, app.menu_pos_add_x + 120);
		}
		return 0;
	}
}

public partial class gameBase
{
	/// <summary>
	/// Moves the cursor sel_ctrl_sub_init set up with the direction keys (joyCnt, so held keys
	/// repeat) and returns it; a move plays the cursor sound.
	/// </summary>
	public int sel_ctrl(gameSystem.GameLib app)
	{
		int sel = app.sel_ctrl_idx;
		int max = app.sel_ctrl_max;
		int xnum = app.sel_ctrl_mode == 2 ? app.sel_ctrl_xnum : 1;
		int step = 0;
		if (max <= 0)
		{
			return sel;
		}
		if (app.sel_ctrl_mode != 1)
		{
			if ((app.joyCnt & 1) != 0)
			{
				step = -xnum;
			}
			else if ((app.joyCnt & 8) != 0)
			{
				step = xnum;
			}
		}
		if (app.sel_ctrl_mode != 0 && step == 0)
		{
			if ((app.joyCnt & 128) != 0)
			{
				step = -1;
			}
			else if ((app.joyCnt & 64) != 0)
			{
				step = 1;
			}
		}
		if (step == 0)
		{
			return sel;
		}
		int next = sel + step;
		if (step == 1 || step == -1)
		{
			// Left and right stay in the row of a grid (a list is one row).
			int row = sel / xnum * xnum;
			int end = Math.Min(row + xnum, max);
			if (xnum == 1)
			{
				row = 0;
				end = max;
			}
			if (next < row || next >= end)
			{
				next = app.sel_ctrl_loop != 0 ? (next < row ? end - 1 : row) : sel;
			}
		}
		else if (next < 0 || next >= max)
		{
			// Up and down go round to the same column of the other end.
			if (app.sel_ctrl_loop == 0)
			{
				next = sel;
			}
			else if (next < 0)
			{
				next = (max - 1) / xnum * xnum + sel % xnum;
				if (next >= max)
				{
					next -= xnum;
				}
			}
			else
			{
				next = sel % xnum;
			}
		}
		if (next != sel)
		{
			app.sel_ctrl_idx = next;
			snd_req_sub(app, gameSystem.KEY_DIR_8, 1);
		}
		return next;
	}
}
