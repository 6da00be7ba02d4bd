using System;
using System.IO;
using UnityEngine;

// Image slots, textures, model slots, data files and sound requests.
public partial class gameBase
{
	// Sound effect no (8 and 22 cursor, 9 and 23 confirm / cancel).
	public void snd_req_sub(gameSystem.GameLib app, uint no, uint mode)
	{
		Debug.Log("snd " + no);
	}

	// The art loaded into each image slot (shared_data.all_img holds the slot's handle, the
	// slot itself, or -1 while it is empty) and the size its patterns span.
	protected Texture2D[] img_tex = new Texture2D[256];
	protected int[] img_w = new int[256];
	protected int[] img_h = new int[256];

	/// <summary>
	/// Loads image no of set name ("set", "set1") into image slot slot and, with a pattern table
	/// (4 shorts a pattern: x, y, w, h), makes its patterns numbers ptn_no on in that image.
	/// </summary>
	public void image_ptn_set_name_png(gameSystem.GameLib app, string name, int slot, short[] ptn, int ptn_no, int no, int pal)
	{
		img_slot_load(slot, name + "/" + no);
		img_ptn_set(app, slot, ptn, ptn_no);
	}

	// The art is a blank placeholder; the slot's handle tells the screens it is loaded.
	protected void img_slot_load(int slot, string path)
	{
		img_tex[slot] = Resources.Load<Texture2D>(path);
		img_w[slot] = 0;
		img_h[slot] = 0;
		shared_data.all_img[slot] = slot;
	}

	protected void img_ptn_set(gameSystem.GameLib app, int slot, short[] ptn, int ptn_no)
	{
		if (ptn == null)
		{
			return;
		}
		Array.Copy(ptn, 0, app.all_ptn, ptn_no * 4, ptn.Length);
		for (int i = 0; i < ptn.Length / 4; i++)
		{
			app.all_idx[ptn_no + i] = (short)slot;
			img_w[slot] = Math.Max(img_w[slot], ptn[i * 4] + ptn[i * 4 + 2]);
			img_h[slot] = Math.Max(img_h[slot], ptn[i * 4 + 1] + ptn[i * 4 + 3]);
		}
	}
}

public partial class gameSystem
{
	// Textures made for the battle models (makeTexture_png_sub), by record, and the path each
	// was read from, so the same texture is not read twice.
	Texture2D[] tex_rec = new Texture2D[128];
	string[] keep_read_tex_name = new string[128];

	// The same for an image in palette pal: its file is NOp<pal>, as the model textures are.
	void image_ptn_set_name(GameLib app, string name, int slot, short[] ptn, int ptn_no, int no, int pal)
	{
		img_slot_load(slot, name + "/" + no + "p" + pal);
		img_ptn_set(app, slot, ptn, ptn_no);
	}

	void image_delete(GameLib app, int slot)
	{
		if (shared_data.all_img[slot] != -1)
		{
			Resources.UnloadAsset(img_tex[slot]);
			img_tex[slot] = null;
			shared_data.all_img[slot] = -1;
		}
	}

	// The images the app keeps while on the map: 1 sys.png, 2 mnu_bak.png (the menu background).
	void app_image_load()
	{
		img_slot_load(1, "sys");
		img_slot_load(2, "mnu_bak");
	}

	void app_image_delate(GameLib app)
	{
		image_delete(app, 1);
		image_delete(app, 2);
	}

	// Reads the texture at path for model obj into record rec, unless rec holds it already.
	void makeTexture_png_sub(int obj, int rec, string path, int a, int b, int mode)
	{
		if (keep_read_tex_name[rec] != path)
		{
			deleteTexRec(rec);
			tex_rec[rec] = Resources.Load<Texture2D>(path);
			keep_read_tex_name[rec] = path;
		}
	}

	void deleteTexRec(int rec)
	{
		if (tex_rec[rec] != null)
		{
			Resources.UnloadAsset(tex_rec[rec]);
			tex_rec[rec] = null;
		}
		keep_read_tex_name[rec] = null;
	}

	// Textures are read again on their next request.
	void keep_read_tex_name_reset()
	{
		Array.Clear(keep_read_tex_name, 0, keep_read_tex_name.Length);
	}

	// Removes the model in slot idx; fbx_data_read loads the slot anew.
	void deleteGameObjectRec(int idx)
	{
		if (GSYS.cobj_data_obj[idx] != null)
		{
			UnityEngine.Object.Destroy(GSYS.cobj_data_obj[idx]);
			GSYS.cobj_data_obj[idx] = null;
		}
		GSYS.gobj3d_tbl[idx] = null;
		GSYS.keep_read_fbx_name[idx] = null;
	}

	/// <summary>
	/// Reads data file name (the map scripts mstr_NNN / emstr_NNN) from the data folder beside
	/// the program into buf from ofs, at most up to max; returns the bytes read.
	/// </summary>
	int file_read(string name, byte[] buf, int ofs, int max)
	{
		byte[] data = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", name));
		int len = Math.Min(data.Length, max - ofs);
		Array.Copy(data, 0, buf, ofs, len);
		return len;
	}

	//---------------------------------------------------------------- sound

	// Background music no.
	void bgm_req(GameLib app, int no)
	{
		shared_data.bgm_no = no;
		Debug.Log("bgm " + no);
	}

	void bgm_stop(GameLib app)
	{
		Debug.Log("bgm stop");
	}

	// The battle voices are let go when the battle's models are.
	void btl_voi_all_release()
	{
		Debug.Log("voice release");
	}

	void vib_time_set(GameLib app, int time)
	{
		Debug.Log("vib " + time);
	}
}
