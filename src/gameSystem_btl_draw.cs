using System;
using UnityEngine;

// The battle: its screen (the enemies' HP, the timeline, the commands, the log, the
// damage numbers, the skill and item list) and its models, blank objects the code moves.
public partial class gameSystem
{
	// The battle's gamPha: the loading stages and the battle.
	bool btl_scene_chk(GameLib app)
	{
		return app.gamPha == 49 || app.gamPha == 33 || app.gamPha == 52 || app.gamPha == 75 || app.gamPha == KEY_DIR_20;
	}

	// The battle's frame, drawn in the map's place; the party bar (cptDrw 2), the list (4) and
	// the result (2048) come after it in cock_disp.
	void btl_draw(GameLib app)
	{
		if (app.gamPha != KEY_DIR_20)
		{
			draw_now_loading(app, app.sysTim, icade_col_par_get());
			return;
		}
		fillRectGradationRGB(-screen_ofx, -screen_ofy, screen_width, screen_height, 0x203850, 0x405830, 100, 100, 0);
		app.cptDrw |= 2;
		if (app.btl_pha == 3)
		{
			app.cptDrw |= 4;
		}
		if (app.btl_pha == 19)
		{
			app.cptDrw |= 2048;
			return;
		}
		for (int i = app.btl_ply_max; i < app.btl_chr_max; i++)
		{
			if (app.btl_chr_hp_write[i] > 0)
			{
				emy_hp_bar_draw(app, i);
			}
		}
		que_tbl_move_draw(app);
		btl_cock_draw(app);
		btl_moji_disp(app);
		// The damage numbers shown: white over an enemy, over the party's card; heals green.
		setFont(0, 32);
		for (int i = 0; i < app.dam_req_idx_max; i++)
		{
			int[] r = app.req_dam_tbl[i];
			if (r[3] == -1 || r[4] == 0)
			{
				continue;
			}
			int idx = r[0];
			int x = idx < app.btl_ply_max ? 375 - (app.btl_ply_max - 1) * 105 + idx * 210 + 100 : app.btl_chr_down_x[idx];
			int y = (idx < app.btl_ply_max ? 110 : app.btl_chr_down_y[idx] - 80) + r[3] * 6 - r[4];
			__setColor(app, app.req_dam_tbl_num[i] < 0 ? 0xffffff : 0x40ff40);
			draw_kazu_str_sub(app, Math.Abs(app.req_dam_tbl_num[i]), 1, x, y, 1, 9, -1);
		}
		setFont(0, 24);
	}

	// An enemy's name, HP gauge and HP at x, y.
	void stat_emy_hp_draw(GameLib app, int hp, int hp_max, int zoku, int x, int y, int idx)
	{
		__setColor(app, 0xffffff);
		setShadowColor(app, 0);
		setFont(0, 20);
		drawString_sub(app, btl_chr_name(app, idx), x, y - 26, 8);
		stat_gage_draw(app, hp, hp_max, x, y, 0);
		draw_kazu_str_sub(app, hp, 1, x + 170, y - 6, 1, 8, -1);
		setFont(0, 24);
	}

	// The skills (btl_list_mode 0) in chr_skill_draw's window; the items (1, name and count),
	// BTL_LIST_ROWS rows with a touch key each (14 on).
	void btl_skill_item_menu(GameLib app)
	{
		int x = 200;
		int y = 120;
		if (app.btl_list_mode == 0)
		{
			chr_skill_draw(app, 1);
			return;
		}
		window_draw(app, x, y, 560, 60 + BTL_LIST_ROWS * 44, 1, 1, 100);
		setFont(0, 24);
		__setColor(app, 0xffff00);
		drawString_sub(app, japan ? "アイテム" : "Items", x + 20, y + 12, 8);
		if (app.have_item_list_max == 0)
		{
			__setColor(app, 0xffffff);
			drawString_sub(app, japan ? "な　し" : "None", x + 280, y + 60, 9);
			return;
		}
		for (int r = 0; r < BTL_LIST_ROWS && app.itemIdxSta + r < app.have_item_list_max; r++)
		{
			int i = app.itemIdxSta + r;
			int no = app.have_item_list[i];
			int ry = y + 50 + r * 44;
			__setColor(app, i == app.itemIdx ? 0xffff00 : 0xffffff);
			drawString_sub(app, japan ? item_nam_tbl[no] : e_item_nam_tbl[no], x + 30, ry, 8);
			draw_kazu_str_sub(app, app.scr_flg[660 + no], 1, x + 520, ry, 1, 8, -1);
			sys_key_req(14 + r, x + 10, ry - 8, 540, 44, 1, 2);
		}
	}

	// The names of the targets chosen, at the top of the screen.
	void skill_target_name_draw(GameLib app, int type)
	{
		string str = string.Empty;
		for (int i = 0; i < app.tag_set_idx_max; i++)
		{
			str += (i != 0 ? ", " : string.Empty) + btl_chr_name(app, app.btl_tag_set_tbl[i]);
		}
		window_draw(app, 180, 130, 600, 50, 1, 1, 100);
		__setColor(app, 0xffffff);
		drawString_sub(app, str, 480, 142, 9);
	}

	//---------------------------------------------------------------- the log

	// A line of the log, name then msg, shown time frames (0 or less: BTL_LOG_TIME).
	void btl_msg_log_set(GameLib app, string name, string msg, int time)
	{
		if (time <= 0)
		{
			time = BTL_LOG_TIME;
		}
		for (int i = app.btl_log_str.Length - 1; i > 0; i--)
		{
			app.btl_log_str[i] = app.btl_log_str[i - 1];
			app.btl_log_tim[i] = app.btl_log_tim[i - 1];
		}
		app.btl_log_str[0] = name + msg;
		app.btl_log_tim[0] = time;
		app.btl_msg_log_time = time;
		app.moji_time = time;
	}

	void btl_msg_log_ctrl(GameLib app)
	{
		app.btl_msg_log_time = 0;
		for (int i = 0; i < app.btl_log_tim.Length; i++)
		{
			if (app.btl_log_tim[i] > 0)
			{
				app.btl_log_tim[i]--;
				app.btl_msg_log_time = Math.Max(app.btl_msg_log_time, app.btl_log_tim[i]);
			}
		}
	}

	// The lines still shown, the newest at the bottom, above the timeline.
	void btl_msg_log_draw(GameLib app)
	{
		int y = 520;
		setFont(0, 22);
		setShadowColor(app, 0);
		for (int i = 0; i < app.btl_log_tim.Length; i++)
		{
			if (app.btl_log_tim[i] > 0)
			{
				__setColor(app, i == 0 ? 0xffffff : 0xc0c0c0);
				drawString_sub(app, app.btl_log_str[i], 100, y, 8);
				y -= 28;
			}
		}
		setFont(0, 24);
	}

	//---------------------------------------------------------------- the models

	// The models have no render layers here.
	void btl_chr_obj_layer_reset()
	{
	}

	// The motions of character chr_no's model are read by name from anime_name_tbl.
	void btl_animation_gobj_set(int chr_no)
	{
		GameObject obj = GSYS.cobj_data_obj[chr_no];
		if (obj != null)
		{
			obj.animation.playAutomatically = false;
		}
	}

	// Motion type of anime_name_tbl on character chr_no's model.
	void btl_animation_req(int chr_no, int type, float time, int mode)
	{
		cobj_ani_type[chr_no] = (byte)type;
		btl_obj_animation_req(chr_no, anime_name_tbl[type], time, mode);
	}

	void btl_obj_animation_req(int obj_no, string name, float time, int mode)
	{
		if (GSYS.cobj_data_obj[obj_no] != null)
		{
			GSYS.cobj_data_obj[obj_no].animation.Play(name);
			GSYS.cobj_ply_motion_name[obj_no] = name;
		}
	}

	void chr_btl_animation_all_stop(GameLib app, int chr_no, int type)
	{
		if (GSYS.cobj_data_obj[chr_no] != null)
		{
			GSYS.cobj_data_obj[chr_no].animation.Stop();
		}
	}

	// The motion that follows the one playing; clips have no length here, so it plays now.
	void obj_ani_end_set(GameLib app, int obj_no, string name)
	{
		btl_obj_animation_req(obj_no, name, 0f, 0);
	}

	// The standing motion of party member chr.
	int motion_chg_chk(GameLib app, int chr, int mode)
	{
		return 0;
	}

	// The colour of model obj_no: only its alpha tells here, a model with none is not drawn.
	void g3d_col_set(int obj_no, Color col)
	{
		if (GSYS.cobj_data_obj[obj_no] != null)
		{
			GSYS.cobj_data_obj[obj_no].renderer.enabled = col.a > 0f;
		}
	}

	void g3d_col_set_chr(GameLib app, int chr, float r, float g, float b, float a, int mode)
	{
		g3d_col_set(btl_chr_obj_no(app, chr), new Color(r, g, b, a));
		app.btl_chr_alpha_now[chr] = a;
	}

	// Takes the model off the screen.
	void g3d_del_req(GameObject obj)
	{
		obj.SetActive(false);
	}

	// Party member chr back at its place (btl_chr_pos_dat, x moved by ofs_x) and turn, scaled
	// sx, sy, sz: at once (mode 0) or moving there over 5 frames.
	void btl_chr_pos_reset(GameLib app, int chr, int mode, float ofs_x, float sx, float sy, float sz)
	{
		int obj = app.scr_hensu[269 + chr];
		Vector3 pos = new Vector3(app.btl_chr_pos_dat[chr, 0] + ofs_x, app.btl_chr_pos_dat[chr, 1], app.btl_chr_pos_dat[chr, 2]);
		app.btl_chr_scale[chr, 0] = sx;
		app.btl_chr_scale[chr, 1] = sy;
		app.btl_chr_scale[chr, 2] = sz;
		M_postScale(obj, app.btl_chr_vector[chr] != 0 ? -sx : sx, sy, sz);
		if (mode == 0)
		{
			M_postTranslate2(obj, pos.x, pos.y, pos.z);
			if (GSYS.cobj_data_obj[obj] != null)
			{
				GSYS.cobj_data_obj[obj].transform.rotation = Quaternion.Euler(app.btl_chr_pos_dat[chr, 3], app.btl_chr_pos_dat[chr, 4], app.btl_chr_pos_dat[chr, 5]);
			}
		}
		else
		{
			btl_chr_trans_req_set(app, chr, pos, field_of_view, 5, 0);
		}
	}

	void M_postScale(int obj_no, float x, float y, float z)
	{
		if (GSYS.cobj_data_obj[obj_no] != null)
		{
			GSYS.cobj_data_obj[obj_no].transform.localScale = new Vector3(x, y, z);
		}
	}

	void M_postTranslate2(int obj_no, float x, float y, float z)
	{
		if (GSYS.cobj_data_obj[obj_no] != null)
		{
			GSYS.cobj_data_obj[obj_no].transform.position = new Vector3(x, y, z);
		}
	}
}
