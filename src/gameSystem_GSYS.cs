using UnityEngine;

// Values the drawing code names: a text alignment and a window colour.
public enum DR
{
	WINDOW_SYSTEM_0 = 0,
	C_MIDDLE = 9,
}

// State the screens share with the renderer.
public class SharedData
{
	public int[] all_img = init_img();
	public sbyte alpha_mode;
	public int sprite_hanten_flg;
	public int sys_window_flg;
	public int key_spr_not_draw;
	public int bgm_no;
	public int btl_scr_ofs_x;
	public int crack_flg;
	public int cut_cen_idx;
	public int draw_3d_flg;
	public int draw_counter;
	public int[] efe_buff_data_efe_no = new int[64];
	public int wait_ofs;

	static int[] init_img()
	{
		int[] img = new int[256];
		for (int i = 0; i < img.Length; i++) img[i] = -1;
		return img;
	}
}

// The 3D objects of the battle: one model a slot.
public static class GSYS
{
	public const int OBJ_MAX = 72;
	public static GameObject[] cobj_data_obj = new GameObject[OBJ_MAX];
	public static GameObject[] gobj3d_tbl = new GameObject[OBJ_MAX];
	public static string[] keep_read_fbx_name = new string[OBJ_MAX];
	public static string[] cobj_ply_motion_name = new string[OBJ_MAX];
	public static bool game_btl_flg;
	public static bool btl_release_tex_flg;
	public static bool btl_release_tex_flg2;
	public static bool emy_tex_png_flg;
	public static int res_unload_req_flg;
	public static int route_ctrl;

	// Loads the model at path into slot; a model already in the slot under that name stays.
	public static void fbx_data_read(int slot, string path)
	{
		if (cobj_data_obj[slot] != null && keep_read_fbx_name[slot] == path) return;
		if (cobj_data_obj[slot] != null) Object.Destroy(cobj_data_obj[slot]);
		cobj_data_obj[slot] = new GameObject(path);
		gobj3d_tbl[slot] = cobj_data_obj[slot];
		keep_read_fbx_name[slot] = path;
	}

	// Hangs the model of slot child under the model of slot parent, named name.
	public static void obj_parent_set(int parent, int child, string name)
	{
		if (cobj_data_obj[parent] == null || cobj_data_obj[child] == null) return;
		cobj_data_obj[child].name = name;
		cobj_data_obj[child].transform.parent = cobj_data_obj[parent].transform;
	}

	public static void route_ctrl_init(int mode)
	{
		route_ctrl = mode;
	}
}
