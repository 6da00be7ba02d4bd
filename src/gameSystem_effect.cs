using System.Collections.Generic;
using UnityEngine;

// Effects. There is no art, so an effect is its number, a place and a count of frames: it
// waits, runs its frames and ends.
public partial class gameSystem
{
	public partial class GameLib
	{
		// The screen effect efe_set starts (its number is efe_draw_flg's low 7 bits): frames
		// left, place, and whether the control side stepped it this frame.
		public int efe_time;
		public int efe_x;
		public int efe_y;
		public bool efe_ctrl_flg;
	}

	// Frames a buffered effect runs, and steps of a screen effect (efe_set gives frames a step).
	const int EFE_FRAME = 30;
	const int EFE_STEP = 8;

	// The effect buffer: shared_data.efe_buff_data_efe_no[i] is the effect in slot i (-1 free),
	// with its delay, frames left, camera layer, place and the object it made, if any.
	int[] efe_buff_wait = new int[64];
	int[] efe_buff_time = new int[64];
	int[] efe_buff_layer = new int[64];
	Vector3[] efe_buff_pos = new Vector3[64];
	GameObject[] efe_buff_obj = new GameObject[64];

	// Slots drawn this frame, until i3d_flush.
	List<int> efe_draw_req = new List<int>();

	//---------------------------------------------------------------- screen effect

	// Starts screen effect no at x, y, spd frames a step; efe_draw_flg gets bit 0x80 when it ends.
	void efe_set(GameLib app, int no, int spd, int x, int y, int mode)
	{
		app.efe_draw_flg = no;
		app.efe_time = spd * EFE_STEP;
		app.efe_x = x;
		app.efe_y = y;
	}

	void efe_time_step(GameLib app)
	{
		if (--app.efe_time <= 0)
		{
			app.efe_draw_flg |= 0x80;
		}
	}

	// Steps the screen effect from the control side (the system menu).
	void disp_efe_ctrl(GameLib app)
	{
		if ((app.efe_draw_flg & 0x80) == 0)
		{
			efe_time_step(app);
			app.efe_ctrl_flg = true;
		}
	}

	// Draws the screen effect, stepping it where no control side does.
	void efe_draw(GameLib app)
	{
		draw_img("efe", app.efe_draw_flg & 0x7F, app.efe_x, app.efe_y, 0, 0, 100);
		if (!app.efe_ctrl_flg && (app.efe_draw_flg & 0x80) == 0)
		{
			efe_time_step(app);
		}
		app.efe_ctrl_flg = false;
	}

	//---------------------------------------------------------------- effect buffer

	// Puts effect no in a free slot: it waits wait frames (a negative wait is in hundredths of a
	// second), then runs. Returns the slot, -1 when the buffer is full.
	int efe_buff_set(int no, Vector3 pos, int wait, GameObject obj)
	{
		for (int i = 0; i < efe_buff_time.Length; i++)
		{
			if (shared_data.efe_buff_data_efe_no[i] == -1)
			{
				shared_data.efe_buff_data_efe_no[i] = no;
				efe_buff_wait[i] = wait >= 0 ? wait : -wait * 30 / 100;
				efe_buff_time[i] = EFE_FRAME;
				efe_buff_layer[i] = cam_layer;
				efe_buff_pos[i] = pos;
				efe_buff_obj[i] = obj;
				return i;
			}
		}
		if (obj != null)
		{
			UnityEngine.Object.Destroy(obj);
		}
		return -1;
	}

	void efe_buff_end(int i)
	{
		shared_data.efe_buff_data_efe_no[i] = -1;
		if (efe_buff_obj[i] != null)
		{
			// A 2D request's effect (draw_2d_req_draw_sub) has ended: one fewer running.
			if (efe_buff_obj[i].name == "2D" && req_efe_idx > 0)
			{
				req_efe_idx--;
			}
			UnityEngine.Object.Destroy(efe_buff_obj[i]);
			efe_buff_obj[i] = null;
		}
	}

	/// <summary>
	/// Effect no at x, y, z (hundredths) on target tag, after wait frames, scaled size, going
	/// from one place to another. Returns its slot, -1 when none is free.
	/// </summary>
	int effect_request(int no, int x, int y, int z, int tag, int wait, float size, Vector3 from, Vector3 to)
	{
		return efe_buff_set(no, new Vector3(x, y, z), wait, null);
	}

	int effect_request2(int no, int x, int y, int z, int tag, int wait, float size, Vector3 from, Vector3 to)
	{
		return effect_request(no, x, y, z, tag, wait, size, from, to);
	}

	// A particle effect: an object named name at x, y, z (turned rot, scaled sx, sy) that lives
	// as long as the effect.
	void efe_particle_set(int no, float x, float y, float z, float rot, float sx, float sy, float wait, Vector3 from, Vector3 to, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, z);
		obj.transform.localRotation = Quaternion.Euler(0f, 0f, rot);
		obj.transform.localScale = new Vector3(sx, sy, 1f);
		efe_buff_set(no, obj.transform.position, (int)wait, obj);
	}

	// The place of battle character tag, in hundredths, into app.efe_pos.
	void efe_pos_set(GameLib app, int tag, int mode)
	{
		Vector3 v = tag_pos_vec_get(app, tag);
		app.efe_pos[0] = (int)(v.x * 100f);
		app.efe_pos[1] = (int)(v.y * 100f);
		app.efe_pos[2] = (int)(v.z * 100f);
	}

	// One frame of every effect: the waiting count down, the running run, the finished end.
	void efe_control()
	{
		for (int i = 0; i < efe_buff_time.Length; i++)
		{
			if (shared_data.efe_buff_data_efe_no[i] == -1)
			{
				continue;
			}
			if (efe_buff_wait[i] > 0)
			{
				efe_buff_wait[i]--;
			}
			else if (--efe_buff_time[i] <= 0)
			{
				efe_buff_end(i);
			}
		}
	}

	void effect_work_init()
	{
		for (int i = 0; i < efe_buff_time.Length; i++)
		{
			efe_buff_end(i);
		}
		efe_draw_req.Clear();
	}

	void efe_all_reset(int layer, int mode)
	{
		effect_work_init();
	}

	// Requests the running effects of camera layer layer for this frame's 3D pass.
	void draw_req_effect(int layer, int pri)
	{
		for (int i = 0; i < efe_buff_time.Length; i++)
		{
			if (shared_data.efe_buff_data_efe_no[i] != -1 && efe_buff_wait[i] == 0 && efe_buff_layer[i] == layer)
			{
				efe_draw_req.Add(i);
				shared_data.draw_3d_flg = 1;
			}
		}
	}

	// Draws the 3D pass's requests.
	void i3d_flush(GameLib app)
	{
		foreach (int i in efe_draw_req)
		{
			draw_img("efe", shared_data.efe_buff_data_efe_no[i], (int)efe_buff_pos[i].x, (int)efe_buff_pos[i].y, 0, 0, 100);
		}
		efe_draw_req.Clear();
	}

	/// <summary>
	/// Requests the damage number dam (negative: damage) over character idx after wait frames,
	/// at place dam_draw_position: a row of req_dam_tbl (idx, wait, kind, place, shown) with dam
	/// in req_dam_tbl_num. Returns dam.
	/// </summary>
	int dam_draw_req_sub(GameLib app, int idx, int dam, int wait, int flg)
	{
		int i = 0;
		while (i < app.dam_req_idx_max && app.req_dam_tbl[i][3] != -1)
		{
			i++;
		}
		if (i == app.req_dam_tbl.Length)
		{
			return dam;
		}
		if (i == app.dam_req_idx_max)
		{
			app.dam_req_idx_max++;
		}
		app.req_dam_tbl[i][0] = idx;
		app.req_dam_tbl[i][1] = wait;
		app.req_dam_tbl[i][2] = flg;
		app.req_dam_tbl[i][3] = app.dam_draw_position;
		app.req_dam_tbl[i][4] = 0;
		app.req_dam_tbl_num[i] = dam;
		return dam;
	}

	// Frames a damage number stays up.
	const int DAM_DRAW_TIME = 20;

	/// <summary>
	/// One frame of the damage requests: a request waits its frames, then shows (column 4 counts
	/// the frames shown), its number moving the character's HP (0 to max), and ends after
	/// DAM_DRAW_TIME frames (column 3 back to -1).
	/// </summary>
	void dam_draw_req_ctrl(GameLib app)
	{
		for (int i = 0; i < app.dam_req_idx_max; i++)
		{
			int[] r = app.req_dam_tbl[i];
			if (r[3] == -1)
			{
				continue;
			}
			if (r[4] == 0 && r[1] > 0)
			{
				r[1]--;
				continue;
			}
			if (r[4] == 0)
			{
				int idx = r[0];
				int hp = System.Math.Max(0, System.Math.Min(app.btl_chr_hp[idx] + app.req_dam_tbl_num[i], app.btl_chr_hp_max[idx]));
				// A hit that would fell one who does not fall (non_death_chk) leaves 1.
				app.btl_chr_hp[idx] = hp == 0 && app.btl_chr_hp[idx] > 0 && non_death_chk(app, idx) != 0 ? 1 : hp;
				app.btl_chr_hp_write[idx] = app.btl_chr_hp[idx];
			}
			if (++r[4] > DAM_DRAW_TIME)
			{
				r[3] = -1;
			}
		}
		while (app.dam_req_idx_max > 0 && app.req_dam_tbl[app.dam_req_idx_max - 1][3] == -1)
		{
			app.dam_req_idx_max--;
		}
	}
}
