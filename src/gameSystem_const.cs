/*
 * Holds gameSystem's shared key numbers, the long bit masks built from them for joyTrg/joyCnt
 * tests, the screen geometry that drawing places and clips against, and the menu, download and
 * share state kept between frames. Masks are long because key numbers reach past bit 31
 * (KEY_DIR_31 is 45).
 */
using UnityEngine;

public partial class gameSystem
{
	// KEY_DIR_N is N + 14, as the first ones in gameSystem_kyoutuu_stat.cs.
	public const int KEY_DIR_5 = 19;
	public const int KEY_DIR_6 = 20;
	public const int KEY_DIR_7 = 21;
	public const int KEY_DIR_8 = 22;
	public const int KEY_DIR_9 = 23;
	public const int KEY_DIR_10 = 24;
	public const int KEY_DIR_11 = 25;
	public const int KEY_DIR_12 = 26;
	public const int KEY_DIR_13 = 27;
	public const int KEY_DIR_14 = 28;
	public const int KEY_DIR_15 = 29;
	public const int KEY_DIR_16 = 30;
	public const int KEY_DIR_17 = 31;
	public const int KEY_DIR_19 = 33;
	public const int KEY_DIR_20 = 34;
	public const int KEY_DIR_21 = 35;
	public const int KEY_DIR_22 = 36;
	public const int KEY_DIR_23 = 37;
	public const int KEY_DIR_24 = 38;
	public const int KEY_DIR_25 = 39;
	public const int KEY_DIR_26 = 40;
	public const int KEY_DIR_27 = 41;
	public const int KEY_DIR_28 = 42;
	public const int KEY_DIR_29 = 43;
	public const int KEY_DIR_30 = 44;
	public const int KEY_DIR_31 = 45;
	// The named keys go on from 46.
	public const int KEY_DIR_MENU = 46;
	public const int KEY_DIR_ASTER = 47;
	public const int KEY_DIR_SHARP = 48;
	public const int KEY_DIR_MOVE = 49;
	public const int KEY_DIR_ANA_ALL = 50;
	public const int KEY_DIR_ANA_ALL2 = 51;
	public const int KEY_DIR_ANA_ALL3 = 52;
	public const int KEY_DIR_ANA_ALL4 = 53;
	public const int KEY_SENSOR_INIT = 54;
	public const int KEY_DIR_ALL = 55;
	public const int KEY_DIR_MAX = 56;
	public const int USER_KEY_BUTTON_MAX = 64;
	public const int KEY_ALL_WORK_IDX = 120;
	public const int SYS_KEY_BUTTON_OFF = 512;
	public const int SYS_KEY_BUTTON_MOVE_END = 1024;
	public const int SYS_KEY_BUTTON_MOVE = 760;
	// A divisor in the combo bonus (gameSystem_btl_dam.cs): a percentage.
	public const int PERCENT = 100;
	// up | down | right | left
	public const long DEF_KEY_MOVE = 0xC9;

	/// <summary>
	/// Plain bits, not shifts of a key number: 0x400 is bit 10, the bit the customisation menu's
	/// and the download retry's SELECT tests check.
	/// </summary>
	public const long _KEY_DIR_SOFT1 = 0x100;
	public const long _KEY_DIR_SELECT = 0x400;
	public const long _KEY_DIR_SC_UP = 1L << KEY_DIR_SC_UP;
	public const long _KEY_DIR_SC_DN = 1L << KEY_DIR_SC_DN;
	/// <summary>
	/// 1L keeps the shift in 64 bits: KEY_DIR_9 is 23, giving 0x800000, while an int shift of 32 or
	/// more would wrap.
	/// </summary>
	public const long _KEY_DIR_9 = 1L << KEY_DIR_9;
	// the analog item bar held, read from app.joy
	public const long _KEY_DIR_ANA_ALL3 = 1L << KEY_DIR_ANA_ALL3;

	public static bool japan;
	public static int touch_mode;
	public static int twitter_button_flg;
	public static short cel_move_cnt = 1;
	/// <summary>
	/// Index 1 is the yes answer, matching selAsk, where 1 goes on.
	/// </summary>
	public static string[] esc_ask_str = { "いいえ", "はい" };
	public static string[] e_esc_ask_str = { "No", "Yes" };

	/// <summary>
	/// The default clip rectangle and cock_waku_draw's black margins start at -screen_ofx,
	/// -screen_ofy and span this whole-screen size.
	/// </summary>
	public int screen_width = 960;
	public int screen_height = 640;
	public int screen_ofx;
	public int screen_ofy;

	public int chr_draw_scale_half_flg;
	public int zoom_normal_flg;
	public int cam_layer;
	/// <summary>
	/// When off, g2d_req_pos clips to the current layer's area instead.
	/// </summary>
	public bool clip_enable_flg = true;
	public bool cam_shake_flg;
	public Vector3 _cam;
	public Quaternion _rot;
	public float field_of_view;
	public Color req_col2;
	public int req_efe_idx;
	public int req_efe_idx2;
	public float req_efe_delay;
	public float req_efe_size = 1.0f;
	public float req_efe_speed = 1.0f;

	public int menu_ret_req_flg;
	public int menu_ret_cancel_flg;
	public int menu_ret_snd_cancel_flg;
	public int menu_stat_img_set_flg;
	public int page_window_touch_id = -1;
	public int page_window_touch_idx = -1;

	public int coroutine_pha;
	public int storage_mode;
	public string mem_path;
	public string sdcard_path;
	public string dl_fname;
	public int data_download_idx;
	public int data_download_max;
	/// <summary>
	/// Reset to 0 before each coroutine; data_download_ctrl reads 1 as success, 2 as a failed
	/// download and 3 as a failed save.
	/// </summary>
	public int data_download_end_flg;
	public int data_download_hash_chk_flg;
	public short data_download_progress_add;

	/// <summary>
	/// twitter_req sets stat to 1, time to 0 and the cursor to entry 1.
	/// </summary>
	public int twitter_req_mode;
	public int twitter_req_stat;
	public int twitter_req_time;
	public int twitter_sel_idx;
}
