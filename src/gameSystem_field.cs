using System;

// The field (issue #7): the map, its characters, the script and its messages.
public partial class gameSystem
{
	void gctrl_v2_ctrl_draw(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_v2_scr_data_set(GameLib app, int no, int img, int x, int y, short w, short h, int scr_w, int scr_h)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_v2_scr_push(GameLib app, int no)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_v2_scr_stop_set(GameLib app, int no, int min_x, int min_y, int max_x, int max_y)
	{
		throw new NotImplementedException("#7");
	}
	void v2_scr_cnt_set(GameLib app, int cnt)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_map_png_set(GameLib app, int map, int pal)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_map_ptn_tbl_get(GameLib app, int map, int idx)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_map_height_get(GameLib app, int map, int idx)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_map_stop_get(GameLib app, int map, int idx)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_map_worp_get(GameLib app, int map, int idx)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_chara_worp(GameLib app, int chr, int chipx, int chipy, int muki)
	{
		throw new NotImplementedException("#7");
	}
	void gctrl_gchr_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void gchr_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	bool gchr_chk_life(GameLib app, int num)
	{
		throw new NotImplementedException("#7");
	}
	void set_hit_atr(GameLib app, int x, int y, int w, int h, bool flg)
	{
		throw new NotImplementedException("#7");
	}
	bool airship_top_chk(GameLib app, int num)
	{
		throw new NotImplementedException("#7");
	}
	int airship_typ_get(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void map_emy_tbl_get(GameLib app, int map, int pal)
	{
		throw new NotImplementedException("#7");
	}
	void map_ex_ptn_tbl_get(GameLib app, int map, int idx)
	{
		throw new NotImplementedException("#7");
	}
	void map_chr_img_free(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void map_top_obj_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void map_name_chk(GameLib app, int area)
	{
		throw new NotImplementedException("#7");
	}
	void map_name_ctrl(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void mov_yuka_chk_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void ply_next_pos_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void sp_chr_init(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	int get_mon_image_size(int no, int wh)
	{
		throw new NotImplementedException("#7");
	}
	int msg_game_ctrl(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void scr_init(GameLib app, int mode, int size)
	{
		throw new NotImplementedException("#7");
	}
	void scr_msg_code_set(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void scr_msg_draw(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void scr_name_draw(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void msg_bup_draw(GameLib app, int x, int y, int chr, int num, int face, int mouth, int tere, int cnt, int alpha)
	{
		throw new NotImplementedException("#7");
	}
	bool Scr_lock_chk(GameLib app)
	{
		throw new NotImplementedException("#7");
	}
	void name_input_draw(GameLib app, int mode)
	{
		throw new NotImplementedException("#7");
	}
}
