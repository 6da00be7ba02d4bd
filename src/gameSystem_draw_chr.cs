/*
 * Draws the map characters held in the parallel gchr_* arrays on GameLib and the pattern shown
 * above them. gchr_disp turns a slot's world position, scroll, map offsets and z into a screen
 * point and picks an image and pattern. It then draws through gchr_draw_chr, which chooses
 * draw_chr or draw_chr_alpha, or through draw_chr_tbl and draw_chr_trans for images 57 to 60.
 * app.trans_mode, chr_draw_scale_half_flg, shared_data.sprite_hanten_flg and
 * shared_data.alpha_mode are side inputs: callers set them before a draw, and the draws read and
 * reset them. A two-entry deferred list (top_draw_chr_init, top_draw_chr_req, top_draw_chr_disp)
 * replays some draws later, while gchr_ptn_add, fukidasi_ctrl and fukidasi_draw advance the
 * per-slot animation and fuk counters.
 */
using System.Xml.Serialization;
public partial class gameSystem
{
	/// <summary>
	/// Calls set_hit_atr with false at the slot's current object position and size before any
	/// coordinate is overwritten; run after the assignments, it would act on the make_ position
	/// instead.
	/// </summary>
	private void gchr_Reset(gameSystem.GameLib app, int num)
	{
		this.set_hit_atr(app, app.gchr_object_x[num], app.gchr_object_y[num], app.gchr_atr_size_x[num], app.gchr_atr_size_y[num], false);
		// Chained assignment: gchr_x, gchr_object_x and gchr_old_x all take gchr_make_x, so the
		// slot restarts with no pending movement.
		app.gchr_old_x[num] = (app.gchr_object_x[num] = (app.gchr_x[num] = app.gchr_make_x[num]));
		app.gchr_old_y[num] = (app.gchr_object_y[num] = (app.gchr_y[num] = app.gchr_make_y[num]));
		app.gchr_muki[num] = (app.gchr_move_muki[num] = app.gchr_make_muki[num]);
		app.gchr_ang[num] = app.gchr_make_ang[num];
	}
	/// <summary>
	/// Empties the deferred list; once top_draw_cnt reaches 2, further requests are dropped until
	/// this runs again.
	/// </summary>
	private void top_draw_chr_init(gameSystem.GameLib app)
	{
		app.top_draw_cnt = 0;
	}
	/// <summary>
	/// Queues at most two draws; a third and later request is silently ignored. The current
	/// app.trans_mode is copied in here, so callers must set it before requesting. img_mode 0
	/// replays at half scale, 2 at normal scale, and any other value through draw_ptn_sub2, which
	/// uses only pat and ignores idx.
	/// </summary>
	private void top_draw_chr_req(gameSystem.GameLib app, int idx, int x, int y, short pat, int alpha, int rgb_alpha, int kage, int img_mode)
	{
		if (app.top_draw_cnt < 2)
		{
			int req = app.top_draw_cnt;
			app.top_draw_idx[req] = idx;
			app.top_draw_x[req] = x;
			app.top_draw_y[req] = y;
			app.top_draw_pat[req] = pat;
			app.top_draw_alpha[req] = alpha;
			app.top_draw_rgb_alpha[req] = rgb_alpha;
			app.top_draw_kage[req] = kage;
			app.top_draw_mode[req] = app.trans_mode;
			app.top_draw_img_mode[req] = (short)img_mode;
			app.top_draw_cnt++;
		}
	}
	private void top_draw_chr_disp(gameSystem.GameLib app)
	{
		for (int i = 0; i < app.top_draw_cnt; i++)
		{
			// Each entry restores the trans_mode captured when it was queued.
			app.trans_mode = app.top_draw_mode[i];
			// Entries with both alphas at 100 go through draw_chr; any other alpha goes through
			// draw_chr_alpha.
			if (app.top_draw_alpha[i] == 100 && app.top_draw_rgb_alpha[i] == 100)
			{
				if (app.top_draw_img_mode[i] == 0 || app.top_draw_img_mode[i] == 2)
				{
					if (app.top_draw_img_mode[i] == 0)
					{
						// chr_draw_scale_half_flg is read by draw_chr_alpha, which halves the draw
						// rate; it is cleared right after the draw.
						this.chr_draw_scale_half_flg = 1;
					}
					this.draw_chr(app, app.top_draw_idx[i], app.top_draw_x[i], app.top_draw_y[i], app.top_draw_pat[i], app.top_draw_kage[i], 0);
					this.chr_draw_scale_half_flg = 0;
				}
				else
				{
					this.draw_ptn_sub2(app, app.top_draw_pat[i], app.top_draw_x[i], app.top_draw_y[i], 100, 100, 0, app.top_draw_alpha[i], app.top_draw_rgb_alpha[i], 0, 0, 0, 0, 0, 0);
				}
			}
			else if (app.top_draw_img_mode[i] == 0 || app.top_draw_img_mode[i] == 2)
			{
				if (app.top_draw_img_mode[i] == 0)
				{
					this.chr_draw_scale_half_flg = 1;
				}
				this.draw_chr_alpha(app, app.top_draw_idx[i], app.top_draw_x[i], app.top_draw_y[i], app.top_draw_pat[i], app.top_draw_alpha[i], app.top_draw_rgb_alpha[i], app.top_draw_kage[i], 0);
				this.chr_draw_scale_half_flg = 0;
			}
			else
			{
				this.draw_ptn_sub2(app, app.top_draw_pat[i], app.top_draw_x[i], app.top_draw_y[i], 100, 100, 0, app.top_draw_alpha[i], app.top_draw_rgb_alpha[i], 0, 0, 0, 0, 0, 0);
			}
		}
		// Leaves trans_mode at 0 so later draws do not inherit the last entry's flip or turn.
		app.trans_mode = 0;
	}
	/// <summary>
	/// Draws a chr_ptn pattern through SprReqSub with alpha, additive mode, quarter turns and half
	/// scale. chr_ptn holds six values per pattern: source x, source y, width, height, x offset and
	/// y offset. Pattern 3 therefore reads chr_ptn[18..23].
	/// </summary>
	private void draw_chr_alpha(gameSystem.GameLib app, int idx, int x, int y, short pat, int alpha, int rgb_alpha, int kage, int kage_ofy)
	{
		int src_x_size = 0;
		int ofs_y = 0;
		int src_y_size = 0;
		int rate0 = 100;
		pat = (short)(pat * 6);
		src_y_size = this.chr_ptn[pat + 3];
		int ofs_x = this.chr_ptn[pat + 4];
		ofs_y = this.chr_ptn[pat + 5];
		src_x_size = this.chr_ptn[pat + 2];
		int min_x = -this.screen_ofx;
		int max_x = app.scr_put_dot_size_x;
		// Under a layer zoom other than 1, or with zoom_normal_flg set, the visible band widens by
		// half a screen width on each side.
		if (this.layer_zoom[1] != 1f || this.zoom_normal_flg != 0)
		{
			min_x = -this.screen_ofx - this.screen_width / 2;
			max_x = app.scr_put_dot_size_x + this.screen_width / 2;
		}
		// Horizontal cull: with x 300, ofs_x 10, width 40 and max_x 320, the right edge is 330, so
		// the width becomes 30 and the draw goes ahead. The clipped width only decides whether
		// anything remains; SprReqSub still receives chr_ptn[pat + 2].
		if (x - ofs_x + src_x_size > max_x)
		{
			src_x_size = max_x - (x - ofs_x);
			if (src_x_size <= 0)
			{
				return;
			}
		}
		else if (x - ofs_x + src_x_size <= min_x)
		{
			return;
		}
		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		if (kage != 0)
		{
			// The pattern-289 draw fades with the sprite: alpha 50 gives 70 * 50 / 100 = 35.
			int alpha_kage = 70 * alpha / 100;
			this.draw_ptn_sub2(app, 289, x + 11 - ofs_x, y + 36 + kage_ofy, 100, 100, 0, alpha_kage, 100, 0, 0, 0, 0, 0, 0);
		}
		// Bit 4 of trans_mode sets sprite_hanten_flg for this one request; it is cleared after
		// SprReqSub.
		if ((app.trans_mode & 4) != 0)
		{
			this.shared_data.sprite_hanten_flg = 1;
		}
		int cx = 0;
		int cy = 0;
		// The low two bits count quarter turns: mode 3 gives 270, with cx and cy at half the
		// pattern size. A 48 by 64 pattern gives cx 24 and cy 32.
		int trans_mode = (app.trans_mode & 3);
		if (trans_mode != 0)
		{
			src_x_size = this.chr_ptn[pat + 2];
			trans_mode *= 90;
			cx = src_x_size / 2;
			cy = src_y_size / 2;
		}
		int add_mode = 0;
		// alpha_mode 1 is passed on as add_mode 4096; gchr_disp sets it for its additive passes.
		if (this.shared_data.alpha_mode == 1)
		{
			add_mode = 4096;
		}
		if (this.chr_draw_scale_half_flg != 0)
		{
			rate0 = 50;
		}
		this.SprReqSub(this.shared_data.all_img[idx], x - ofs_x, y - ofs_y, this.chr_ptn[pat], this.chr_ptn[pat + 1], this.chr_ptn[pat + 2], src_y_size, cx, cy, rate0, rate0, trans_mode, -1, add_mode, alpha, rgb_alpha);
		this.shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// Opaque version of draw_chr_alpha. It uses the same chr_ptn layout and cull, then draws by
	/// app.img_type_tbl[idx]: 1 uses IdrawImageNumCut, 2 uses drawTex_cut, and any other type draws
	/// only the optional pattern 289.
	/// </summary>
	private void draw_chr(gameSystem.GameLib app, int idx, int x, int y, short pat, int kage, int kage_ofy)
	{
		int src_x_size = 0;
		int ofs_y = 0;
		int src_y_size = 0;
		int[] cut = new int[4];
		pat = (short)(pat * 6);
		src_y_size = this.chr_ptn[pat + 3];
		int ofs_x = this.chr_ptn[pat + 4];
		ofs_y = this.chr_ptn[pat + 5];
		src_x_size = this.chr_ptn[pat + 2];
		int min_x = -this.screen_ofx;
		int max_x = app.scr_put_dot_size_x;
		if (this.layer_zoom[1] != 1f || this.zoom_normal_flg != 0)
		{
			min_x = -this.screen_ofx - this.screen_width / 2;
			max_x = app.scr_put_dot_size_x + this.screen_width / 2;
		}
		if (x - ofs_x + src_x_size > max_x)
		{
			src_x_size = max_x - (x - ofs_x);
			if (src_x_size <= 0)
			{
				return;
			}
		}
		else if (x - ofs_x + src_x_size <= min_x)
		{
			return;
		}
		x += app.scr_ofs_x;
		y += app.scr_ofs_y;
		if (kage != 0)
		{
			// Unlike draw_chr_alpha, the pattern-289 draw sits at +9 and +34 with a fixed alpha of
			// 70.
			this.draw_ptn_sub2(app, 289, x + 9 - ofs_x, y + 36 - 2 + kage_ofy, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
		}
		if ((app.trans_mode & 4) != 0)
		{
			this.shared_data.sprite_hanten_flg = 1;
		}
		if (app.img_type_tbl[idx] == 1)
		{
			this.IdrawImageNumCut(idx, x - ofs_x, y - ofs_y, this.chr_ptn[pat], this.chr_ptn[pat + 1], this.chr_ptn[pat + 2], src_y_size);
		}
		else if (app.img_type_tbl[idx] == 2)
		{
			int dst_x = x - ofs_x;
			int dst_y = y - ofs_y;
			cut[0] = this.chr_ptn[pat];
			cut[1] = this.chr_ptn[pat + 1];
			int cut_w = src_x_size;
			int cut_h = src_y_size;
			// Negative destinations shrink cut_w and cut_h only to test visibility: dst_x -20 with
			// width 16 gives -4, so nothing is drawn. drawTex_cut itself still gets the unclipped
			// position and the full cut.
			if (dst_x < 0)
			{
				cut_w += dst_x;
				dst_x = 0;
			}
			if (dst_y < 0)
			{
				cut_h += dst_y;
				dst_y = 0;
			}
			if (cut_w > 0 && cut_h > 0)
			{
				cut[2] = this.chr_ptn[pat + 2];
				cut[3] = this.chr_ptn[pat + 3];
				this.drawTex_cut(app, idx, x - ofs_x, y - ofs_y, 0, 0, 1, cut);
			}
		}
		this.shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// Draws from a caller-supplied six-entry table laid out like chr_ptn. flg 8 sets
	/// sprite_hanten_flg on both image paths. On the type 2 path, single-bit flg values 1 to 64 map
	/// to trans_mode 1 to 7, and any other value maps to 0.
	/// </summary>
	private void draw_chr_trans(gameSystem.GameLib app, int idx, int x, int y, short[] tbl, int flg, int alpha)
	{
		int src_h = tbl[3];
		int ofs_x = tbl[4];
		int ofs_y = tbl[5];
		if (flg == 8)
		{
			this.shared_data.sprite_hanten_flg = 1;
		}
		if (app.img_type_tbl[idx] == 1)
		{
			this.IdrawImageNumCut(idx, x - ofs_x, y - ofs_y, tbl[0], tbl[1], tbl[2], src_h);
		}
		else if (app.img_type_tbl[idx] == 2)
		{
			switch (flg)
			{
			case 1:
				app.trans_mode = 1;
				break;
			case 2:
				app.trans_mode = 2;
				break;
			case 4:
				app.trans_mode = 3;
				break;
			case 8:
				app.trans_mode = 4;
				break;
			case 16:
				app.trans_mode = 5;
				break;
			case 32:
				app.trans_mode = 6;
				break;
			case 64:
				app.trans_mode = 7;
				break;
			default:
				app.trans_mode = 0;
				break;
			}
			int dst_x = x - ofs_x;
			int dst_y = y - ofs_y;
			int[] cut = new int[4];
			cut[0] = tbl[0];
			cut[1] = tbl[1];
			cut[2] = tbl[2];
			int cut_w = cut[2];
			cut[3] = tbl[3];
			int cut_h = cut[3];
			if (dst_x < 0)
			{
				cut_w += dst_x;
				dst_x = 0;
			}
			if (dst_y < 0)
			{
				cut_h += dst_y;
				dst_y = 0;
			}
			// Modes 1, 3, 5 and 7 have odd low two bits, so the visible width and height are
			// swapped for the test. cut[2] is reused as the swap temporary, so drawTex_cut then
			// receives the clipped width rather than tbl[2].
			if (app.trans_mode == 1 || app.trans_mode == 3 || app.trans_mode == 5 || app.trans_mode == 7)
			{
				cut[2] = cut_w;
				cut_w = cut_h;
				cut_h = cut[2];
			}
			if (cut_w > 0 && cut_h > 0)
			{
				this.drawTex_cut(app, idx, x - ofs_x, y - ofs_y, alpha, 0, 1, cut);
			}
			// Resets trans_mode to 0 whatever the caller had set, because this method overwrote
			// it.
			app.trans_mode = 0;
		}
		this.shared_data.sprite_hanten_flg = 0;
	}
	/// <summary>
	/// Same image-type dispatch as draw_chr, but with no cull, no pattern 289 and no flip; the
	/// pattern comes from the caller's table instead of chr_ptn.
	/// </summary>
	private void draw_chr_tbl(gameSystem.GameLib app, int idx, int x, int y, short[] tbl)
	{
		int src_h = tbl[3];
		int ofs_x = tbl[4];
		int ofs_y = tbl[5];
		if (app.img_type_tbl[idx] == 1)
		{
			this.IdrawImageNumCut(idx, x - ofs_x, y - ofs_y, tbl[0], tbl[1], tbl[2], src_h);
		}
		else if (app.img_type_tbl[idx] == 2)
		{
			int[] cut = new int[4];
			cut[0] = tbl[0];
			cut[1] = tbl[1];
			cut[2] = tbl[2];
			int cut_w = cut[2];
			cut[3] = tbl[3];
			int cut_h = cut[3];
			int dst_x = x - ofs_x;
			int dst_y = y - ofs_y;
			if (dst_x < 0)
			{
				cut_w += dst_x;
				dst_x = 0;
			}
			if (dst_y < 0)
			{
				cut_h += dst_y;
				dst_y = 0;
			}
			if (cut_w > 0 && cut_h > 0)
			{
				this.drawTex_cut(app, idx, x - ofs_x, y - ofs_y, 0, 0, 1, cut);
			}
		}
	}
	private int chr_pat_get(gameSystem.GameLib app, int chr, int muki, int cnt)
	{
		int ptn = app.image_ptn[chr];
		return this.chr_pat_get_sub(app, ptn, muki, cnt);
	}
	/// <summary>
	/// When bit 15 is set, the pattern is fixed and its low 15 bits are returned: 32768 + 40 gives
	/// 40. Otherwise the column is muki * 4 + cnt / 6. gchr_ptn_cnt runs 0 to 23, giving frames 0
	/// to 3, so muki 2 with cnt 13 gives column 8 + 2 = 10.
	/// </summary>
	private int chr_pat_get_sub(gameSystem.GameLib app, int pat, int muki, int cnt)
	{
		if ((pat & 32768) == 0)
		{
			pat = this.chr_ptn_tbl[pat][muki * 4 + cnt / 2 / 3];
		}
		else
		{
			pat &= 32767;
		}
		return pat;
	}
	private void gchr_draw_chr(gameSystem.GameLib app, int idx, int x, int y, short pat, int alpha, int rgb_alpha, int kage, int kage_ofy)
	{
		// The opaque path needs both alphas at 100 and alpha_mode other than 1, because only
		// draw_chr_alpha applies the additive mode.
		if (alpha == 100 && rgb_alpha == 100 && this.shared_data.alpha_mode != 1)
		{
			this.draw_chr(app, idx, x, y, pat, kage, kage_ofy);
		}
		else
		{
			this.draw_chr_alpha(app, idx, x, y, pat, alpha, rgb_alpha, kage, kage_ofy);
		}
	}
	/// <summary>
	/// Draws one slot. It is skipped when flag 32 is set, when the image is 0, or when x and y are
	/// both 0. Flag 256 limits drawing to odd sysTim values, so the slot shows on every other tick.
	/// </summary>
	private void gchr_disp(gameSystem.GameLib app, int num)
	{
		if ((app.gchr_flg[num] & 32) == 0)
		{
			int image_num = app.gchr_image_num[num];
			if (image_num != 0)
			{
				if (app.gchr_x[num] != 0 || app.gchr_y[num] != 0)
				{
					if ((app.gchr_flg[num] & 256) == 0 || (app.sysTim & 1) != 0)
					{
						// Only the low byte of gchr_alpha is used.
						int alpha = (app.gchr_alpha[num] & 255);
						int rgb_alpha = 100;
						int draw_x = (app.gchr_x[num] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx) - this.screen_ofx;
						int draw_y = (app.gchr_y[num] - app.scr_y + app.map_write_ofy) - this.screen_ofy;
						// z is scaled down by 4096 and lifts the sprite: gchr_z 147456 gives 36
						// pixels.
						draw_y -= (int)(app.gchr_z[num] / 4096f);
						draw_x += app.gchr_ofs_x[num];
						draw_y += app.gchr_ofs_y[num];
						int height_z = (int)(app.gchr_z[num] / 4096f);
						if (app.gchr_add_pru_cnt[num] != 0)
						{
							draw_x += app.gchr_add_pru[num];
						}
						// Flag 4194304 starts alpha at 10 and raises it with zoom from 1.05 up:
						// zoom 1.25 gives 10 + 50 = 60, capped at 100.
						if ((app.gchr_flg[num] & 4194304) != 0)
						{
							alpha = 10;
							if (this.layer_zoom[1] >= 1.05f)
							{
								alpha += (int)((this.layer_zoom[1] - 1f) * 200f);
								if (alpha > 100)
								{
									alpha = 100;
								}
							}
						}
						// Images 61 and above take this branch, 57 to 60 use map_mon_put_dat, and
						// anything lower uses the character path.
						if (image_num >= 61)
						{
							int img_idx = this.chr_ptn_idx_tbl[image_num][1];
							int ptn = this.chr_pat_get(app, image_num, app.gchr_muki[num], app.gchr_ptn_cnt[num]);
							// Images 82 to 85 are tiled over the slot's attribute size in 60-pixel
							// steps: a 120 by 60 size gives draws at i 0 and 60.
							if (image_num >= 82 && image_num <= 85)
							{
								for (int i = 0; i < app.gchr_atr_size_x[num]; i += 60)
								{
									for (int j = 0; j < app.gchr_atr_size_y[num]; j += 60)
									{
										this.gchr_draw_chr(app, img_idx, draw_x + i, draw_y + j, (short)ptn, alpha, rgb_alpha, 0, 0);
									}
								}
							}
							else
							{
								app.trans_mode = 0;
								if (app.gchr_ang[num] != 0)
								{
									app.trans_mode = (short)((int)app.gchr_ang[num]);
								}
								bool top_req_flg = false;
								// For images 70, 72, 74 and 79, the computed pattern only chooses
								// rgb_alpha (256 gives 70, 257 gives 40, anything else 100). It is
								// then replaced by a fixed pattern for each image.
								if (image_num == 70 || image_num == 72 || image_num == 74 || image_num == 79)
								{
									rgb_alpha = 100;
									if (ptn == 256)
									{
										rgb_alpha = 70;
									}
									else if (ptn == 257)
									{
										rgb_alpha = 40;
									}
									if (image_num == 72)
									{
										ptn = 207;
									}
									else if (image_num == 70)
									{
										ptn = 206;
									}
									else if (image_num == 74)
									{
										ptn = 208;
									}
									else if (image_num == 79)
									{
										ptn = 212;
									}
								}
								else if (image_num == 106)
								{
									// Above 36 pixels of lift, pattern 291 with larger offsets
									// replaces 289. Facing 0 sets bit 4, the bit the draw methods
									// turn into sprite_hanten_flg, with gchr_ang added on top.
									int shadow_pat = 289;
									int shadow_ofx = 10;
									int shadow_ofy = 0;
									if (app.gchr_z[num] / 4096f > 36f)
									{
										shadow_pat = 291;
										shadow_ofx = 18;
										shadow_ofy = 4;
									}
									if (app.gchr_muki[num] == 0)
									{
										app.trans_mode = 4;
										if (app.gchr_ang[num] != 0)
										{
											app.trans_mode = (short)(app.gchr_ang[num] + 4);
										}
									}
									// When queued, both draws go to the deferred list: pattern 289
									// or 291 through draw_ptn_sub2 (img_mode 1) and the sprite at
									// half scale (img_mode 0). top_req_flg then suppresses the
									// immediate draw below.
									if (app.scr_hensu[299] <= 0 && this.airship_top_chk(app, num))
									{
										this.top_draw_chr_req(app, 53, draw_x + shadow_ofx, draw_y + shadow_ofy + 36 + height_z, (short)shadow_pat, 70, 100, 0, 1);
										this.top_draw_chr_req(app, img_idx, draw_x, draw_y, (short)ptn, 100, 100, 0, 0);
										top_req_flg = true;
									}
									else
									{
										this.draw_ptn_sub2(app, shadow_pat, draw_x + shadow_ofx, draw_y + shadow_ofy + 36 + height_z, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
									}
								}
								else if (image_num == 105 || image_num == 1052)
								{
									if (app.gchr_muki[num] == 0)
									{
										app.trans_mode = 4;
										if (app.gchr_ang[num] != 0)
										{
											app.trans_mode = (short)(app.gchr_ang[num] + 4);
										}
									}
								}
								if (!top_req_flg)
								{
									this.gchr_draw_chr(app, img_idx, draw_x, draw_y, (short)ptn, alpha, rgb_alpha, 0, 0);
									this.chr_draw_scale_half_flg = 0;
								}
								app.trans_mode = 0;
							}
							// Additive passes stack the same frame gchr_blend_add_cnt times, each
							// at gchr_blend_add_num * alpha / 100: 50 and 80 give 40. alpha_mode
							// is forced back to 0 afterwards.
							if (app.gchr_blend_add_cnt[num] != 0)
							{
								this.shared_data.alpha_mode = 1;
								app.trans_mode = 0;
								if (app.gchr_ang[num] != 0)
								{
									app.trans_mode = (short)((int)app.gchr_ang[num]);
								}
								for (int k = 0; k < app.gchr_blend_add_cnt[num]; k++)
								{
									this.gchr_draw_chr(app, img_idx, draw_x, draw_y, (short)ptn, app.gchr_blend_add_num[num] * alpha / 100, rgb_alpha, 0, 0);
								}
								app.trans_mode = 0;
								this.shared_data.alpha_mode = 0;
							}
						}
						else if (image_num >= 57)
						{
							// mon_idx runs 0 to 3. A 9999 in column 0 marks no entry. Column 1
							// holds hanten in its low byte and mon_flg in its high byte, which
							// chooses the alpha argument 0 or 1 for the mirrored draw.
							int mon_idx = image_num - 57;
							if (app.map_mon_put_dat[mon_idx][0] != 9999)
							{
								int mon_img;
								int mon_hanten;
								int mon_flg;
								mon_img = app.map_mon_put_dat[mon_idx][0];
								mon_hanten = app.map_mon_put_dat[mon_idx][1] & 255;
								mon_flg = app.map_mon_put_dat[mon_idx][1] & 65280;
								short[] tbl = app.map_mon_pat_tbl[mon_img - 14];
								if (mon_hanten == 0)
								{
									this.draw_chr_tbl(app, mon_img, draw_x, draw_y, tbl);
								}
								else if (mon_flg == 0)
								{
									this.draw_chr_trans(app, mon_img, draw_x, draw_y, tbl, 8, 0);
								}
								else
								{
									this.draw_chr_trans(app, mon_img, draw_x, draw_y, tbl, 8, 1);
								}
							}
						}
						else
						{
							int img_idx = this.chr_ptn_idx_tbl[image_num][1];
							int muki = app.gchr_muki[num];
							int kage = 0;
							// A gchr_talk_flg other than -1 overrides the facing for this draw
							// only.
							if (app.gchr_talk_flg[num] != -1)
							{
								muki = app.gchr_talk_flg[num];
							}
							// Flag 8388608 advances the stored facing 0 to 3 and wraps it each
							// time the slot is drawn, so frames skipped by the blink or position
							// checks do not advance it.
							if ((app.gchr_flg[num] & 8388608) != 0)
							{
								app.gchr_muki[num] += 1;
								if (app.gchr_muki[num] > 3)
								{
									app.gchr_muki[num] = 0;
								}
								muki = app.gchr_muki[num];
							}
							int ptn = this.chr_pat_get(app, image_num, muki, app.gchr_ptn_cnt[num]);
							// While scr_flg[23] is set and scr_hensu[299] is at most 0, the player
							// slot draws image 105 (flag 1) or 106 (flag 2) from image index 11 in
							// place of its own image, keeping its facing and counter.
							if (num == app.plyIdx && app.scr_flg[23] != 0 && app.scr_hensu[299] <= 0)
							{
								app.trans_mode = 0;
								if (muki == 0)
								{
									app.trans_mode = 4;
								}
								if (app.scr_flg[23] == 1)
								{
									int ship_chr = 105;
									img_idx = 11;
									ptn = this.chr_pat_get(app, ship_chr, muki, app.gchr_ptn_cnt[num]);
									this.draw_chr(app, img_idx, draw_x, draw_y, (short)ptn, 0, 0);
								}
								else if (app.scr_flg[23] == 2)
								{
									int shadow_pat = 289;
									int shadow_ofx = 10;
									int shadow_ofy = 0;
									// Uses the same 36-pixel threshold and offsets as the image
									// 106 branch, but reads the lift from air_ship_ofy instead of
									// z.
									if (app.air_ship_ofy > 36)
									{
										shadow_pat = 291;
										shadow_ofx = 18;
										shadow_ofy = 4;
									}
									int ship_chr = 106;
									img_idx = 11;
									ptn = this.chr_pat_get(app, ship_chr, muki, app.gchr_ptn_cnt[num]);
									if (app.scr_flg[79] != 0)
									{
										alpha = 60;
									}
									if (this.airship_top_chk(app, num))
									{
										this.top_draw_chr_req(app, 53, draw_x + shadow_ofx, draw_y + shadow_ofy + 36, (short)shadow_pat, 70, 100, 0, 1);
										// The queued sprite uses img_mode 0 (half scale) if
										// chr_draw_scale_half_flg is set at this point, and 2
										// (normal scale) otherwise.
										this.top_draw_chr_req(app, img_idx, draw_x, draw_y - app.air_ship_ofy, (short)ptn, alpha, 100, 0, (this.chr_draw_scale_half_flg == 0) ? 2 : 0);
									}
									else
									{
										this.draw_ptn_sub2(app, shadow_pat, draw_x + shadow_ofx, draw_y + shadow_ofy + 36, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
										this.gchr_draw_chr(app, img_idx, draw_x, draw_y - app.air_ship_ofy, (short)ptn, alpha, rgb_alpha, 0, 0);
									}
									this.chr_draw_scale_half_flg = 0;
								}
								app.trans_mode = 0;
							}
							else
							{
								int org_image_num = image_num;
								// With scr_flg[228] set, image 5, or image 1 whose image_ptn is
								// 55, is drawn as image 33.
								if ((image_num == 1 && app.image_ptn[image_num] == 55) || image_num == 5)
								{
									if (app.scr_flg[228] != 0)
									{
										image_num = 33;
									}
								}
								// Images below 44 other than 41 are remapped by the two
								// all_chr_soubi_chk tests, checked in order. For 227, image 1
								// becomes 7 + (image_ptn[1] - 55) % 2, so 56 gives 8; other images
								// use their own parity, so 12 gives 7. For 228 the image becomes
								// 36. Images 39 and 40 are forced to facing 3.
								if (image_num != 41 && image_num < 44)
								{
									if (this.all_chr_soubi_chk(app, 227, 0) != 0)
									{
										if (image_num == 39 || image_num == 40)
										{
											muki = 3;
										}
										if (image_num == 1)
										{
											image_num = 7 + (app.image_ptn[image_num] - 55) % 2;
										}
										else
										{
											image_num = 7 + image_num % 2;
										}
									}
									else if (this.all_chr_soubi_chk(app, 228, 0) != 0)
									{
										if (image_num == 39 || image_num == 40)
										{
											muki = 3;
										}
										image_num = 36;
									}
									img_idx = this.chr_ptn_idx_tbl[image_num][1];
									ptn = this.chr_pat_get(app, image_num, muki, app.gchr_ptn_cnt[num]);
								}
								else if (org_image_num != image_num)
								{
									img_idx = this.chr_ptn_idx_tbl[image_num][1];
									ptn = this.chr_pat_get(app, image_num, muki, app.gchr_ptn_cnt[num]);
								}
								app.trans_mode = 0;
								if (app.gchr_ang[num] != 0)
								{
									app.trans_mode = (short)((int)app.gchr_ang[num]);
								}
								// For images 1 to 56 and 106, facing 0 sets the flip bit, combined
								// with gchr_ang.
								if (muki == 0)
								{
									if (image_num >= 1 && image_num <= 56 || image_num == 106)
									{
										app.trans_mode = 4;
										if (app.gchr_ang[num] != 0)
										{
											app.trans_mode = (short)(app.gchr_ang[num] + 4);
										}
									}
								}
								// For images up to 11, when gchr_x and gchr_y equal gchr_object_x
								// and gchr_object_y, the row is taken 16 entries further along in
								// chr_ptn_tbl. The slot whose own image is 1 skips this while
								// mini_map_wait is nonzero.
								if (image_num <= 11 && app.gchr_x[num] == app.gchr_object_x[num] && app.gchr_y[num] == app.gchr_object_y[num])
								{
									if (app.gchr_image_num[num] != 1 || app.mini_map_wait == 0)
									{
										ptn = this.chr_pat_get_sub(app, app.image_ptn[image_num] + 16, muki, app.gchr_ptn_cnt[num]);
									}
								}
								// height_z is passed as kage_ofy: the sprite was raised by z, and
								// adding z back keeps pattern 289 at the unlifted position.
								if (image_num >= 1 && image_num <= 43 && (app.gchr_flg[num] & 1073741824) == 0)
								{
									kage = 1;
								}
								this.chr_draw_scale_half_flg = 1;
								if (num == app.plyIdx && app.scr_flg[79] != 0)
								{
									alpha = 60;
								}
								this.gchr_draw_chr(app, img_idx, draw_x, draw_y, (short)ptn, alpha, rgb_alpha, kage, height_z);
								// Unlike the branch for images 61 and above, these additive passes
								// keep the flip and turn already in trans_mode.
								if (app.gchr_blend_add_cnt[num] != 0)
								{
									this.shared_data.alpha_mode = 1;
									for (int l = 0; l < app.gchr_blend_add_cnt[num]; l++)
									{
										this.gchr_draw_chr(app, img_idx, draw_x, draw_y, (short)ptn, app.gchr_blend_add_num[num] * alpha / 100, rgb_alpha, 0, 0);
									}
									this.shared_data.alpha_mode = 0;
								}
								app.trans_mode = 0;
								this.chr_draw_scale_half_flg = 0;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Advances the animation by one step for slots not hidden by flag 32.
	/// </summary>
	private void gchr_cnt_ctrl(gameSystem.GameLib app, int num)
	{
		if ((app.gchr_flg[num] & 32) == 0)
		{
			this.gchr_ptn_add(app, num, 1);
		}
	}
	private void gchr_ptn_add(gameSystem.GameLib app, int num, int add)
	{
		// Only animated rows (bit 15 clear) advance, and flag 64 freezes the counter; flag
		// 16777216 doubles the step.
		int ptn = app.image_ptn[app.gchr_image_num[num]];
		if ((ptn & 32768) == 0 && (app.gchr_flg[num] & 64) == 0)
		{
			if ((app.gchr_flg[num] & 16777216) != 0)
			{
				add *= 2;
			}
			// The counter wraps at 24. If the new frame's column holds -1, it restarts at 0: for a
			// two-frame row, cnt 11 to 12 reaches column 2, finds -1 and returns to 0.
			app.gchr_ptn_cnt[num] = (sbyte)((app.gchr_ptn_cnt[num] + add) % 24);
			if (this.chr_ptn_tbl[app.image_ptn[app.gchr_image_num[num]]][app.gchr_muki[num] * 4 + app.gchr_ptn_cnt[num] / 2 / 3] == -1)
			{
				app.gchr_ptn_cnt[num] = 0;
			}
		}
	}
	/// <summary>
	/// Scans 180 slots. Mode -1 clears every slot, and any other mode clears slots whose
	/// gchr_fuk_mode equals it. With mode 100, slots already at 100 are cleared by that first test.
	/// </summary>
	private void fukidasi_ctrl(gameSystem.GameLib app, int mode)
	{
		for (int i = 0; i < 180; i++)
		{
			if (app.gchr_fuk_mode[i] == (sbyte)mode || mode == -1)
			{
				app.gchr_fuk[i] = -1;
				app.gchr_fuk_move_cnt[i] = 0;
			}
			else if (mode == 100 && app.gchr_fuk[i] != -1 && app.gchr_fuk_mode[i] < 100)
			{
				// Active slots below 100 count down, except values whose low byte is 254 or 253,
				// such as -2 and -3. Passing below 0 clears the slot.
				if ((short)(app.gchr_fuk_mode[i] & 255) != 254 && (short)(app.gchr_fuk_mode[i] & 255) != 253)
				{
					app.gchr_fuk_mode[i] -= 1;
					if (app.gchr_fuk_mode[i] < 0)
					{
						app.gchr_fuk_mode[i] = -1;
						app.gchr_fuk[i] = -1;
					}
				}
				if (app.gchr_fuk_move_cnt[i] > 0)
				{
					app.gchr_fuk_move_cnt[i]--;
				}
			}
		}
	}
	/// <summary>
	/// Slots are walked from the highest index down, so lower-index slots are drawn later, over
	/// higher ones.
	/// </summary>
	private void fukidasi_draw(gameSystem.GameLib app)
	{
		int[] move_ptn_tbl = new int[]
		{
			0,
			1,
			2,
			3
		};
		// Only entry 2 has a nonzero offset, lifting that frame by 4 pixels.
		int[][] ofs_tbl = new int[5][];
		ofs_tbl[0] = new int[2];
		ofs_tbl[1] = new int[2];
		ofs_tbl[2] = new int[]
		{
			0,
			4
		};
		ofs_tbl[3] = new int[2];
		ofs_tbl[4] = new int[2];
		int[] wait_ptn_tbl = new int[]
		{
			3,
			4,
			3,
			2
		};
		for (int i = app.eveChrCnt - 1; i >= 0; i--)
		{
			if (this.gchr_chk_life(app, i) && this.chk_scr_area(app, i, app.gchr_x[i], app.gchr_y[i], 0) && (app.gchr_flg[i] & 32) == 0)
			{
				if (app.gchr_image_num[i] != 0)
				{
					int up_ptn = this.check_up_ptn(app, i);
					if (up_ptn != -1)
					{
						int draw_x = (app.gchr_x[i] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx) - this.screen_ofx + 3;
						int draw_y = (app.gchr_y[i] - app.scr_y + app.map_write_ofy) - this.screen_ofy;
						draw_y -= (int)(app.gchr_z[i] / 4096f);
						int ofy = 0;
						int ptn;
						// While gchr_fuk_move_cnt is positive, the base frame is 3 - cnt / 4 % 4:
						// 12 gives 0, 8 gives 1, 4 gives 2 and 1 to 3 give 3. Otherwise it
						// alternates 3 and 4 every 4 ticks.
						if (app.gchr_fuk_move_cnt[i] > 0)
						{
							ptn = move_ptn_tbl[3 - app.gchr_fuk_move_cnt[i] / 4 % 4];
							this.draw_ptn(app, 132 + ptn, draw_x - ofs_tbl[ptn][0], draw_y - 60 - ofy - ofs_tbl[ptn][1]);
						}
						else
						{
							ptn = wait_ptn_tbl[app.sysTim / 4 % 2];
							this.draw_ptn(app, 132 + ptn, draw_x - ofs_tbl[ptn][0], draw_y - 60 - ofy - ofs_tbl[ptn][1]);
						}
						// The inner pattern appears only once the base reaches frame 3 or more, or
						// when not moving. A row whose column 1 is not -1 alternates between
						// columns 0 and 1.
						if (ptn >= 3 || app.gchr_fuk_move_cnt[i] == 0)
						{
							ptn = this.hukidasi_ptn_tbl[up_ptn - 1, 0];
							if (this.hukidasi_ptn_tbl[up_ptn - 1, 1] != -1)
							{
								ptn = this.hukidasi_ptn_tbl[up_ptn - 1, app.sysTim / 4 % 2];
							}
							this.draw_ptn(app, ptn, draw_x + 1, draw_y - 60 - ofy);
						}
					}
				}
				if ((app.gchr_flg[i] & 2097152) != 0)
				{
					// Within 120 of the player, a counter at 0 starts at 12 and counts down each
					// frame to -1, the resting state. Out of range resets it to 0, so it replays
					// on the next approach. fukidasi_ctrl also decrements positive values of this
					// counter.
					if (this.get_distance(app.gchr_x[app.plyIdx], app.gchr_y[app.plyIdx], app.gchr_x[i], app.gchr_y[i]) < 120f)
					{
						if (app.gchr_fuk_move_cnt[i] == 0)
						{
							app.gchr_fuk_move_cnt[i] = 12;
						}
						else if (app.gchr_fuk_move_cnt[i] > 0)
						{
							app.gchr_fuk_move_cnt[i]--;
							if (app.gchr_fuk_move_cnt[i] == 0)
							{
								app.gchr_fuk_move_cnt[i] = -1;
							}
						}
						int draw_x = (app.gchr_x[i] - app.scr_x + app.map_write_ofx + app.map_stop_err_ofx) - this.screen_ofx;
						int draw_y = (app.gchr_y[i] - app.scr_y + app.map_write_ofy) - this.screen_ofy;
						draw_y -= (int)(app.gchr_z[i] / 4096f);
						int ptn;
						if (app.gchr_fuk_move_cnt[i] > 0)
						{
							ptn = move_ptn_tbl[3 - app.gchr_fuk_move_cnt[i] / 4 % 4];
							this.draw_ptn(app, 132 + ptn, draw_x - ofs_tbl[ptn][0], draw_y - 60 - ofs_tbl[ptn][1]);
						}
						else
						{
							ptn = wait_ptn_tbl[app.sysTim / 4 % 2];
							this.draw_ptn(app, 132 + ptn, draw_x - ofs_tbl[ptn][0], draw_y - 60 - ofs_tbl[ptn][1]);
						}
						if (ptn >= 3 || app.gchr_fuk_move_cnt[i] <= 0)
						{
							this.draw_ptn(app, 137, draw_x, draw_y - 60);
						}
					}
					else
					{
						app.gchr_fuk_move_cnt[i] = 0;
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns -1 for nothing to show, including a negative slot. A nonzero gchr_eve reads
	/// scr_hensu[60 + eve]: eve 3 reads scr_hensu[63], and 0 there becomes -1. A gchr_fuk other
	/// than -1 overrides both.
	/// </summary>
	private int check_up_ptn(gameSystem.GameLib app, int chr_num)
	{
		int result = -1;
		if (chr_num >= 0)
		{
			if (app.gchr_eve[chr_num] != 0)
			{
				result = app.scr_hensu[61 + app.gchr_eve[chr_num] - 1];
				if (result == 0)
				{
					result = -1;
				}
			}
			if (app.gchr_fuk[chr_num] != -1)
			{
				result = app.gchr_fuk[chr_num];
			}
		}
		return result;
	}
}
