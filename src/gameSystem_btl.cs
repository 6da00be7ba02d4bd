using System;
using UnityEngine;

// The battle (issue #20): its start, the command input, targets, the log and the 3D requests.
public partial class gameSystem
{
	void btl_init(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	int btl_map_num_set(GameLib app, int map)
	{
		throw new NotImplementedException("#20");
	}
	void btl_map_png_set(GameLib app, int field)
	{
		throw new NotImplementedException("#20");
	}
	void btl_emy_model_set(GameLib app, int chr, int area, int flg)
	{
		throw new NotImplementedException("#20");
	}
	void btl_que_chr_pos_ini_init(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void btl_skill_item_menu(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void btl_status_set(GameLib app, int tag, int flg, int rnd)
	{
		throw new NotImplementedException("#20");
	}
	void btl_statu_reset(GameLib app, int idx, int stat_flg)
	{
		throw new NotImplementedException("#20");
	}
	void btl_target_reset(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	int btl_atk_chk(GameLib app, int chr)
	{
		throw new NotImplementedException("#20");
	}
	int btl_com_dat_get(GameLib app, int skl_no)
	{
		throw new NotImplementedException("#20");
	}
	void para_chg_dat_set(GameLib app, int tag, int num, int wait, int flg, int a, int b, int c, int off_num, int miss_flg)
	{
		throw new NotImplementedException("#20");
	}
	long long_damage_counter_stop(GameLib app, long num)
	{
		throw new NotImplementedException("#20");
	}
	int living_emy_chk(GameLib app, int mode)
	{
		throw new NotImplementedException("#20");
	}
	int target_set_chk(GameLib app, int chr)
	{
		throw new NotImplementedException("#20");
	}
	Vector3 tag_pos_vec_get(GameLib app, int chr)
	{
		throw new NotImplementedException("#20");
	}
	void tag_req_wait_set(GameLib app, int tag)
	{
		throw new NotImplementedException("#20");
	}
	void skl_target_set(GameLib app, int tag, int type)
	{
		throw new NotImplementedException("#20");
	}
	int skl_atk_num_get(GameLib app, int skl_no, int hp, int sp, int mode, int chr)
	{
		throw new NotImplementedException("#20");
	}
	void skl_combo_num_add(GameLib app, int idx)
	{
		throw new NotImplementedException("#20");
	}
	void skill_target_name_draw(GameLib app, int type)
	{
		throw new NotImplementedException("#20");
	}
	int area_chr_chk(GameLib app, int area, int mode)
	{
		throw new NotImplementedException("#20");
	}
	int area_chr_idx_get(GameLib app, int area)
	{
		throw new NotImplementedException("#20");
	}
	int area_emy_idx_get(GameLib app, int area)
	{
		throw new NotImplementedException("#20");
	}
	float emy_pos_get(GameLib app, int chr, int area, int axis)
	{
		throw new NotImplementedException("#20");
	}
	int emy_draw_rate_get(GameLib app, int idx)
	{
		throw new NotImplementedException("#20");
	}
	void stat_emy_hp_draw(GameLib app, int hp, int hp_max, int zoku, int x, int y, int idx)
	{
		throw new NotImplementedException("#20");
	}
	void btl_msg_log_set(GameLib app, string name, string msg, int time)
	{
		throw new NotImplementedException("#20");
	}
	void btl_msg_log_ctrl(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void btl_msg_log_draw(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void tr_gauge_add(GameLib app, int num, int mode)
	{
		throw new NotImplementedException("#20");
	}
	void cock_half_wait_init(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void btl_end_fbx_mov_reset(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
	void btl_animation_gobj_set(int chr_no)
	{
		throw new NotImplementedException("#20");
	}
	void btl_animation_req(int chr_no, int type, float time, int mode)
	{
		throw new NotImplementedException("#20");
	}
	void btl_obj_animation_req(int obj_no, string name, float time, int mode)
	{
		throw new NotImplementedException("#20");
	}
	void chr_btl_animation_all_stop(GameLib app, int chr_no, int type)
	{
		throw new NotImplementedException("#20");
	}
	void obj_ani_end_set(GameLib app, int obj_no, string name)
	{
		throw new NotImplementedException("#20");
	}
	int motion_chg_chk(GameLib app, int chr, int mode)
	{
		throw new NotImplementedException("#20");
	}
	void g3d_col_set(int obj_no, Color col)
	{
		throw new NotImplementedException("#20");
	}
	void g3d_col_set_chr(GameLib app, int chr, float r, float g, float b, float a, int mode)
	{
		throw new NotImplementedException("#20");
	}
	void g3d_del_req(GameObject obj)
	{
		throw new NotImplementedException("#20");
	}
	void btl_chr_pos_reset(GameLib app, int chr, int mode, float ofs_x, float sx, float sy, float sz)
	{
		throw new NotImplementedException("#20");
	}
	void btl_chr_obj_layer_reset()
	{
		throw new NotImplementedException("#20");
	}
	void M_postScale(int obj_no, float x, float y, float z)
	{
		throw new NotImplementedException("#20");
	}
	void M_postTranslate2(int obj_no, float x, float y, float z)
	{
		throw new NotImplementedException("#20");
	}
	// A battle started from the field's script or the colosseum against enemy group grp.
	void btl_start(GameLib app, int grp)
	{
		throw new NotImplementedException("#20");
	}
	// The battle once loaded: the btl_pha stages.
	void btl_ctrl(GameLib app)
	{
		throw new NotImplementedException("#20");
	}
}
