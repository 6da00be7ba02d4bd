using System;
using System.Collections.Generic;
using UnityEngine;

// The 2D drawing primitives: strings, patterns, images and fills, each handed to the
// stand-in renderer (UnityEngine.Graphics) as it is requested.
public partial class gameSystem
{
	// ARGB of strings and plain fills (__setColor), and of the outline and shadow that
	// the renderer puts around a string drawn with align bit 4 / bit 8.
	uint str_col = 0xFFFFFFFF;
	uint str_huti_col = 0xFF000000;
	uint str_shadow_col = 0xFF000000;
	int font_size = 24;

	// The clip rectangle (x, y, w, h; null: the whole screen) and the ones pushed under it.
	int[] clip_rect;
	Stack<int[]> clip_stack = new Stack<int[]>();

	// The 2D layer requests are placed in: its origin, its area and the centre it zooms about.
	float g2d_zoom = 1f;
	int g2d_x, g2d_y;
	int g2d_w = 960, g2d_h = 640;
	int g2d_cx = 480, g2d_cy = 320;

	// Gauge size of stat_gage_draw and bar width of draw_item_bar_analog.
	const int GAGE_W = 128;
	const int GAGE_H = 8;
	const int ANALOG_BAR_W = 8;

	/// <summary>
	/// Places a request of w x h at x, y through the 2D layer and counts it. False when none of
	/// it lies in the clip rectangle (or, with clip_enable_flg off, in the layer's area).
	/// </summary>
	bool g2d_req_pos(ref int x, ref int y, ref int w, ref int h)
	{
		x = g2d_x + g2d_cx + (int)((x - g2d_cx) * g2d_zoom);
		y = g2d_y + g2d_cy + (int)((y - g2d_cy) * g2d_zoom);
		w = (int)(w * g2d_zoom);
		h = (int)(h * g2d_zoom);
		shared_data.draw_counter++;
		int[] r = clip_rect;
		if (!clip_enable_flg)
		{
			r = new int[] { g2d_x, g2d_y, g2d_w, g2d_h };
		}
		else if (r == null)
		{
			r = new int[] { -screen_ofx, -screen_ofy, screen_width, screen_height };
		}
		return x <= r[0] + r[2] && x + w >= r[0] && y <= r[1] + r[3] && y + h >= r[1];
	}

	void draw_img(string kind, int num, int x, int y, int w, int h, int alpha, bool flip = false)
	{
		if (g2d_req_pos(ref x, ref y, ref w, ref h))
		{
			Graphics.DrawImage(kind, num, x, y, flip ? -w : w, h, alpha);
		}
	}

	// Every string ends here, x being its left edge.
	void draw_str(string str, int x, int y, int align, int size)
	{
		int w = str_width(str, size);
		if (g2d_req_pos(ref x, ref y, ref w, ref size))
		{
			Graphics.DrawText(str, x, y, align, size, str_col);
		}
	}

	// Full-width characters are size wide, half-width ones (ASCII, half-width kana) half that.
	int str_width(string str, int size)
	{
		int w = 0;
		foreach (char c in str)
		{
			w += (c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F)) ? size / 2 : size;
		}
		return w;
	}

	//---------------------------------------------------------------- colours and fonts

	void setColor(int rgb)
	{
		str_col = 0xFF000000 | (uint)(rgb & 0xFFFFFF);
	}

	void __setColor(GameLib app, int rgb)
	{
		setColor(rgb);
	}

	void setShadowColor(GameLib app, int rgb)
	{
		str_shadow_col = 0xFF000000 | (uint)(rgb & 0xFFFFFF);
	}

	void setHutiColor(GameLib app, int rgb)
	{
		str_huti_col = 0xFF000000 | (uint)(rgb & 0xFFFFFF);
	}

	void setFont(int face, int size)
	{
		font_size = size;
	}

	// The second face, used by the battle screens.
	void set_font_type2(int size)
	{
		font_size = size;
	}

	//---------------------------------------------------------------- strings

	/// <summary>
	/// align: bit 0 centres the string on x, bit 2 outlines it, bit 3 shadows it (8 left, 9
	/// centred). size overrides the font size for this string.
	/// </summary>
	void drawString_sub(GameLib app, string str, int x, int y, int align, int size = 0)
	{
		if (size == 0)
		{
			size = font_size;
		}
		if ((align & 1) != 0)
		{
			x -= str_width(str, size) / 2;
		}
		draw_str(str, x, y, align, size);
	}

	// Right aligned: the string ends at x.
	void drawStringRight_sub(GameLib app, string str, int x, int y, int align)
	{
		draw_str(str, x - str_width(str, font_size), y, align, font_size);
	}

	void drawStringCenter(string str, int x, int y)
	{
		draw_str(str, x - str_width(str, font_size) / 2, y, 1, font_size);
	}

	void _drawString(string str, int x, int y)
	{
		draw_str(str, x, y, 0, font_size);
	}

	// Draws len characters of str from sta.
	void _code_drawString(GameLib app, string str, int sta, int len, int x, int y, int align, int max)
	{
		drawString_sub(app, str.Substring(sta, Math.Min(len, str.Length - sta)), x, y, align);
	}

	void _code_drawString2(GameLib app, string str, int x, int y, int ofs, int align, int mode)
	{
		drawString_sub(app, str, x, y, align);
	}

	int str_getWidth(string str)
	{
		return str_width(str, font_size);
	}

	int get_str_width(string str)
	{
		return str_getWidth(str);
	}

	// Strings reach the renderer as they are drawn, so the canvas holds nothing back.
	static void str_canvas_flush()
	{
	}

	//---------------------------------------------------------------- numbers

	/// <summary>
	/// Draws num as text at least keta digits long, its last digit at x and the others pitch
	/// apart to the left (pitch -1: the font's digit width).
	/// </summary>
	void draw_kazu_str_sub(GameLib app, long num, int keta, int x, int y, int mode, int align, int pitch)
	{
		string s = num.ToString().PadLeft(keta, '0');
		if (pitch < 0)
		{
			pitch = str_width("0", font_size);
		}
		draw_str(s, x - (s.Length - 1) * pitch, y, align, font_size);
	}

	// The same in digit images scaled sx, sy percent: recorded as one image of the number.
	void draw_kazu_img_sub(GameLib app, long num, int keta, int x, int y, int sx, int sy, int rot, int mode, int pitch)
	{
		int n = Math.Max(keta, kazu_keta_get(app, num));
		int w = pitch * sx / 100;
		draw_img("num", (int)num, x - (n - 1) * w, y, n * w, pitch * sy / 100, 100);
	}

	int kazu_keta_get(GameLib app, long num)
	{
		int keta = 1;
		while ((num /= 10) != 0)
		{
			keta++;
		}
		return keta;
	}

	int get_num_keta(GameLib app, long num)
	{
		return kazu_keta_get(app, num);
	}

	//---------------------------------------------------------------- patterns and images

	int get_ptn_width(GameLib app, int ptn)
	{
		return app.all_ptn[ptn * 4 + 2];
	}

	int get_ptn_height(GameLib app, int ptn)
	{
		return app.all_ptn[ptn * 4 + 3];
	}

	void draw_ptn(GameLib app, int ptn, int x, int y)
	{
		draw_ptn_sub(app, ptn, x, y, 100, 100, 0);
	}

	void draw_ptn_sub(GameLib app, int ptn, int x, int y, int sx, int sy, int add)
	{
		draw_ptn_sub2(app, ptn, x, y, sx, sy, add, 100, 100, 0, 0, 0, 0, 0, 0);
	}

	/// <summary>
	/// Draws pattern ptn at x, y scaled sx, sy percent with alpha percent; add 4096 blends it
	/// additively, rgb is its brightness percent. Nothing shows while its image is not loaded.
	/// </summary>
	void draw_ptn_sub2(GameLib app, int ptn, int x, int y, int sx, int sy, int add, int alpha, int rgb, int a, int b, int c, int d, int e, int f)
	{
		if (shared_data.all_img[app.all_idx[ptn]] != -1)
		{
			draw_img("ptn", ptn, x, y, get_ptn_width(app, ptn) * sx / 100, get_ptn_height(app, ptn) * sy / 100, alpha);
		}
	}

	/// <summary>
	/// Draws the w x h part at sx, sy of image img (w -1: the whole image) at dx, dy, scaled rx,
	/// ry percent about cx, cy and turned rot degrees; add 4096 is additive, pal -1 the image's
	/// own colours. Mirrored while shared_data.sprite_hanten_flg is set (recorded with a negative
	/// width).
	/// </summary>
	void SprReqSub(int img, int dx, int dy, int sx, int sy, int w, int h, int cx, int cy, int rx, int ry, int rot, int pal, int add, int alpha, int rgb)
	{
		if (img == -1)
		{
			return;
		}
		if (w < 0)
		{
			w = img_w[img];
			h = img_h[img];
		}
		if (rot % 180 == 90)
		{
			int t = w;
			w = h;
			h = t;
		}
		draw_img("img", img, dx + cx - cx * rx / 100, dy + cy - cy * ry / 100, w * rx / 100, h * ry / 100, alpha, shared_data.sprite_hanten_flg != 0);
	}

	void SprReq(int img, int dx, int dy, int sx, int sy, int w, int h, int cx, int cy, int rx, int ry, int rot, int pal, int add)
	{
		SprReqSub(img, dx, dy, sx, sy, w, h, cx, cy, rx, ry, rot, pal, add, 100, 100);
	}

	void IdrawImageNumCut(int idx, int x, int y, int sx, int sy, int w, int h)
	{
		SprReqSub(shared_data.all_img[idx], x, y, sx, sy, w, h, 0, 0, 100, 100, 0, -1, 0, 100, 100);
	}

	// cut: x, y, w, h in image idx, turned by app.trans_mode; alpha 1 draws it half transparent.
	void drawTex_cut(GameLib app, int idx, int x, int y, int alpha, int add, int mode, int[] cut)
	{
		SprReqSub(shared_data.all_img[idx], x, y, cut[0], cut[1], cut[2], cut[3], 0, 0, 100, 100, (app.trans_mode & 3) * 90, -1, add, alpha != 0 ? 50 : 100, 100);
	}

	void _drawImageNum(GameLib app, int idx, int x, int y)
	{
		SprReq(shared_data.all_img[idx], x, y, -1, -1, -1, -1, 0, 0, 100, 100, 0, -1, 0);
	}

	int Iget_image_width(int idx)
	{
		return img_w[idx];
	}

	//---------------------------------------------------------------- fills

	void _fillRect(float x, float y, float w, float h)
	{
		draw_img("fill", (int)str_col, (int)x, (int)y, (int)w, (int)h, 100);
	}

	// argb: 0x7F000000 is half-transparent black.
	void fillRectRGB(int x, int y, int w, int h, int argb, int mode, int flg)
	{
		draw_img("fill", argb, x, y, w, h, (argb >> 24 & 255) * 100 / 255);
	}

	// The current colour at alpha percent.
	void fillRect_half(int x, int y, int w, int h, int alpha)
	{
		draw_img("fill", (int)(str_col & 0xFFFFFF) | (alpha * 255 / 100) << 24, x, y, w, h, alpha);
	}

	// From rgb1 at alpha1 percent on the top edge to rgb2 at alpha2 on the bottom edge;
	// recorded with the top colour.
	void fillRectGradationRGB(int x, int y, int w, int h, int rgb1, int rgb2, int alpha1, int alpha2, int mode)
	{
		draw_img("grad", (rgb1 & 0xFFFFFF) | (alpha1 * 255 / 100) << 24, x, y, w, h, alpha1);
	}

	//---------------------------------------------------------------- clip and layer

	void setClip(int x, int y, int w, int h)
	{
		clip_rect = new int[] { x, y, w, h };
	}

	void setClipPush()
	{
		clip_stack.Push(clip_rect);
	}

	void setClipPop()
	{
		clip_rect = clip_stack.Pop();
	}

	/// <summary>
	/// Starts a layer: later requests are moved by x, y, zoomed about cx, cy of its w x h area
	/// and, with clip_enable_flg off, kept to that area. Alone, zoom sets the full-screen layer.
	/// </summary>
	void g2d_req_init(float zoom, float x = 0f, float y = 0f, float w = 960f, float h = 640f, float cx = 480f, float cy = 320f)
	{
		g2d_zoom = zoom;
		g2d_x = (int)x;
		g2d_y = (int)y;
		g2d_w = (int)w;
		g2d_h = (int)h;
		g2d_cx = (int)cx;
		g2d_cy = (int)cy;
	}

	// Ends the layer's batch: requests after it are no longer placed by it.
	void req_flush(int layer)
	{
		g2d_req_init(1f);
	}

	//---------------------------------------------------------------- composed parts

	/// <summary>
	/// A window that is also the touch area of key (0: none): window_draw's mode bits, colour
	/// number and alpha percent.
	/// </summary>
	void draw_win_cur_area(GameLib app, int x, int y, int w, int h, int mode, int col, int alpha, long key)
	{
		window_draw(app, x, y, w, h, mode, col, alpha);
		if (key != 0)
		{
			sys_key_req((int)key, x, y, w, h, 1, 2);
		}
	}

	// The menu background, image 2 (mnu_bak) over the whole screen.
	void draw_menu_back(GameLib app)
	{
		if (shared_data.all_img[2] != -1)
		{
			draw_img("img", shared_data.all_img[2], -screen_ofx, -screen_ofy, screen_width, screen_height, 100);
		}
	}

	// Pattern ptn scaled scale percent at brightness col percent, the touch area of key (0: none).
	void draw_menu_icon_button(GameLib app, int ptn, int x, int y, int scale, int key, int alpha, int col, int a, int b, int c, int d)
	{
		draw_ptn_sub2(app, ptn, x, y, scale, scale, 0, alpha, col, 0, 0, 0, 0, 0, 0);
		if (key != 0)
		{
			sys_key_req(key, x, y, get_ptn_width(app, ptn) * scale / 100, get_ptn_height(app, ptn) * scale / 100, 1, 2);
		}
	}

	/// <summary>
	/// The scroll bar of a list all high of which disp shows, scrolled to pos: a track h high at
	/// x, y and a knob of the shown share.
	/// </summary>
	void draw_item_bar_analog(GameLib app, int x, int y, int h, int all, int disp, int pos)
	{
		fillRectRGB(x, y, ANALOG_BAR_W, h, 0x7F000000, 0, 1);
		if (all > disp)
		{
			int knob_h = h * disp / all;
			fillRectRGB(x, y + (h - knob_h) * pos / (all - disp), ANALOG_BAR_W, knob_h, unchecked((int)0xFFFFFFFF), 0, 1);
		}
	}

	// The loading screen, its text at brightness col percent.
	void draw_now_loading(GameLib app, int tim, int col)
	{
		fillRectRGB(-screen_ofx, -screen_ofy, screen_width, screen_height, unchecked((int)0xFF000000), 0, 1);
		setColor((255 * col / 100) * 0x10101);
		drawString_sub(app, japan ? "Ｎｏｗ Ｌｏａｄｉｎｇ" : "Now Loading...", 480, 308, 9);
	}

	// The brightness percent a selected item pulses with.
	int icade_col_par_get()
	{
		return icade_col_par_get_sub(0, Environment.TickCount / 33);
	}

	// From tim: 100 down to 50 and back, 32 steps a cycle, each mode twice as fast.
	int icade_col_par_get_sub(int mode, int tim)
	{
		int t = (tim << mode) & 31;
		return 50 + Math.Abs(t - 16) * 50 / 16;
	}

	/// <summary>
	/// The gauge of val out of max at x, y: 0 HP, 1 MP, other types yellow.
	/// </summary>
	void stat_gage_draw(GameLib app, long val, long max, int x, int y, int type)
	{
		int col = type == 0 ? 0x30D030 : type == 1 ? 0x3060F0 : 0xF0D020;
		fillRectRGB(x, y, GAGE_W, GAGE_H, unchecked((int)0xFF202020), 0, 1);
		if (max > 0)
		{
			fillRectRGB(x, y, (int)(GAGE_W * Math.Min(val, max) / max), GAGE_H, unchecked((int)0xFF000000) | col, 0, 1);
		}
	}

	// Rows the gained-items list of the battle result takes: one an item.
	int get_item_draw_height(GameLib app)
	{
		return app.get_item_cnt;
	}

	// Blacks out the screen's margins around the 960 x 640 game area.
	void cock_waku_draw(GameLib app, int mode)
	{
		if (screen_ofx > 0)
		{
			fillRectRGB(-screen_ofx, -screen_ofy, screen_ofx, screen_height, unchecked((int)0xFF000000), 0, 1);
			fillRectRGB(960, -screen_ofy, screen_ofx, screen_height, unchecked((int)0xFF000000), 0, 1);
		}
		if (screen_ofy > 0)
		{
			fillRectRGB(-screen_ofx, -screen_ofy, screen_width, screen_ofy, unchecked((int)0xFF000000), 0, 1);
			fillRectRGB(-screen_ofx, 640, screen_width, screen_ofy, unchecked((int)0xFF000000), 0, 1);
		}
	}
}
