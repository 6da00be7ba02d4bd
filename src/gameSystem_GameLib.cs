/*
 * Holds the game's changing state as public fields of one GameLib object, which gameSystem's
 * methods receive as app and read and write in place. Arrays are created at their full sizes when
 * the object is built. The per-battle tables have 16 entries, one for each battle character, with
 * the party first and the enemies from btl_ply_max on; the field-character tables have 180. The
 * constructor marks request and notice slots free and gives text tables empty strings. btl_init
 * resets the battle fields at the start of each battle rather than a new object being built.
 */
using UnityEngine;

public partial class gameSystem
{
	// The game state handed to every method as app.
	public partial class GameLib
	{
		/// <summary>
		/// Battle index of the character the current attack or command aims at, -1 for none;
		/// btl_init clears it, and btl_tag_csr_set and btl_emy_act_set write it.
		/// </summary>
		public sbyte Attack_Target = -1;
		// Characters moved by a script (-1 free)
		public int[] MoveChr = new int[16];
		public int OldmapNum;
		public bool act_chr_flg;
		public int air_ship_addy;
		public short air_ship_ofy;
		/// <summary>
		/// Read after each party hit has gone through plu_hit_dam_set; btl_hit copies it into
		/// btl_high_total_dam2 whenever it is larger.
		/// </summary>
		public int all_damage_point;
		// Image slot of each pattern
		public short[] all_idx = new short[1280];
		// 4 shorts a pattern: x, y, width, height
		public short[] all_ptn = new short[5120];
		public int ambient_light_chg_tim;
		public string[] any_str = new string[4];
		public sbyte[] area_emy_idx_tbl = new sbyte[9];
		public bool atk_auto_flg;
		public int atk_btl_wait;
		public bool atk_rot_req_flg;
		public bool attack_hit_flg;
		public bool auto_moji_non_kasoku_flg;
		public short battle_efe_idx = -1;
		/// <summary>
		/// btl_init sets battle_flg and clears this and zenmetu_flg; btl_next_turn sets this on a
		/// win, and both this and zenmetu_flg when the party falls.
		/// </summary>
		public bool battle_end_flg;
		public bool battle_flg;
		public int bcombo_list_show;
		public bool bcombo_ply_flg;
		public sbyte bcombo_save_max;
		public int[] bcombo_work_bk = new int[4];
		public bool big_emy_flg;
		public int bk_bgm;
		public int bk_gamPha;
		public float bk_layer_zoom;
		public int bk_talk_id;
		public bool blvup_efe_req_flg;
		public int btbg_kousei_tbl_idx;
		public int btl_acm_mov_wait;
		// Battle turn order (character indexes)
		public short[] btl_act_que_tbl = new short[16];
		/// <summary>
		/// Timeline counter of each battle character. btl_init, btl_que_chr_pos_ini_init and
		/// btl_next_turn set it to btl_act_stn_time * KEY_DIR_6, the start of the track. Entry 0 of
		/// btl_act_que_tbl is the one who acts.
		/// </summary>
		public int[] btl_act_que_time_cnt = new int[16];
		/// <summary>
		/// Base time of the timeline: twice the average speed, and at least 1. Four characters
		/// whose speeds add to 100 give 100 * 2 / 4 = 50.
		/// </summary>
		public int btl_act_stn_time;
		/// <summary>
		/// Set together with btl_auto_flg_keep by a column 1 command button other than retreat, so
		/// btl_turn_start hands every party turn to btl_auto_atk. Pressing key bit 18 during the
		/// battle clears both.
		/// </summary>
		public bool btl_auto_flg;
		public bool btl_auto_flg_chg_chk_flg;
		public bool btl_auto_flg_keep;
		public int btl_chart_draw_cnt;
		/// <summary>
		/// Stat additions of each battle character, two arrays for each stat; btl_init zeroes all
		/// ten for the characters in the battle.
		/// </summary>
		public int[] btl_chr_add_agl = new int[16];
		public int[] btl_chr_add_agl2 = new int[16];
		public int[] btl_chr_add_def = new int[16];
		public int[] btl_chr_add_def2 = new int[16];
		public int[] btl_chr_add_mdef = new int[16];
		public int[] btl_chr_add_mdef2 = new int[16];
		public int[] btl_chr_add_mnd = new int[16];
		public int[] btl_chr_add_mnd2 = new int[16];
		public int[] btl_chr_add_str = new int[16];
		public int[] btl_chr_add_str2 = new int[16];
		/// <summary>
		/// Speed: the party's comes from get_stat stat 5, an enemy's from column 6 of its monster
		/// row. btl_init sums it into btl_act_stn_time.
		/// </summary>
		public int[] btl_chr_agl = new int[16];
		public int[] btl_chr_agl2 = new int[16];
		/// <summary>
		/// Opacity in percent, 100 at battle start, beside its current value as a float from 0 to
		/// 1, which starts at 1.
		/// </summary>
		public int[] btl_chr_alpha = new int[16];
		public float[] btl_chr_alpha_now = new float[16];
		// Request slots (-1 free): chr, alpha, time, wait, count
		public short[,] btl_chr_alpha_req = new short[30, 5];
		/// <summary>
		/// Area of each character: a party member takes its own index 0-3, an enemy the area
		/// b_chk_area gives it, which area_emy_idx_tbl maps back to the enemy.
		/// </summary>
		public int[] btl_chr_area = new int[16];
		public int[] btl_chr_bp_write = new int[16];
		/// <summary>
		/// Three colour factors for each character, all 1 at battle start, like the three axes of
		/// btl_chr_scale.
		/// </summary>
		public float[,] btl_chr_col = new float[16, 3];
		// Request slots (-1 free): chr, r, g, b, time, wait, count
		public short[,] btl_chr_color_req = new short[30, 7];
		public int btl_chr_death;
		public int[] btl_chr_def = new int[16];
		/// <summary>
		/// Screen place of an enemy's HP bar, from its area less 4. Area 4 gives x 700, y 300; area
		/// 8 gives 4 % 3 = 1 and 4 / 3 = 1, so x 700 - 230 = 470 and y 300 + 130 = 430.
		/// </summary>
		public int[] btl_chr_down_x = new int[16];
		public int[] btl_chr_down_y = new int[16];
		/// <summary>
		/// Flag bits. With 0x40000 set, btl_turn_start calls stat_counter_reset for the character.
		/// 524288 makes btl_atk_chk refuse it as a target. btl_next_turn clears 2, 4 and 0x10000000
		/// from whoever acted.
		/// </summary>
		public int[] btl_chr_flg = new int[16];
		/// <summary>
		/// Bit 1073741824 makes btl_com_ctrl ignore the attack, skill and item buttons, which
		/// leaves only defend in the first column.
		/// </summary>
		public long[] btl_chr_flg2 = new long[16];
		/// <summary>
		/// USER_KEY_BUTTON_MAX is set while the character defends and cleared when its turn starts.
		/// 128 marks a revived character, which btl_next_turn restores to full HP and MP and clears
		/// of statuses.
		/// </summary>
		public int[] btl_chr_flg3 = new int[16];
		public int[] btl_chr_height = new int[16];
		/// <summary>
		/// HP at 0 or less counts as fallen throughout the battle code. The party's HP comes from
		/// scr_hensu through sint_get2 and goes back through sint_set2 in btl_chr_para_save.
		/// </summary>
		public int[] btl_chr_hp = new int[16];
		public int[] btl_chr_hp_max = new int[16];
		/// <summary>
		/// Copies of HP and MP taken at btl_init and at every btl_next_turn. Skill costs and MP
		/// items also update the MP copy at once, and btl_list_use_chk checks skill costs against
		/// it.
		/// </summary>
		public int[] btl_chr_hp_write = new int[16];
		/// <summary>
		/// Model number of an enemy (monster column 11), formatted with three digits in its model
		/// path: 7 loads mon/mon007.
		/// </summary>
		public short[] btl_chr_img_no = new short[16];
		public int btl_chr_lv_ave;
		/// <summary>
		/// All characters in the battle: the party (btl_ply_max, at most 4) and then the group's
		/// enemies (btl_emy_max). With 3 members and 2 enemies, indexes 0-2 are the party and 3-4
		/// the enemies.
		/// </summary>
		public sbyte btl_chr_max;
		public int btl_chr_no_death;
		public int btl_chr_one_death;
		public int[] btl_chr_pos = new int[16];
		public float[,] btl_chr_pos_dat = new float[16, 6];
		public float[] btl_chr_pos_ofsz = new float[16];
		// Request slots (-1 free): chr, time, wait, count
		public short[,] btl_chr_rotate_req = new short[30, 4];
		// Target and start rotation of each request
		public Quaternion[,] btl_chr_rotate_reqf = new Quaternion[30, 2];
		public float[,] btl_chr_scale = new float[16, 3];
		// Request slots (-1 free): chr, time, wait, count, scale, start scale
		public short[,] btl_chr_scale_req = new short[30, 6];
		public int[] btl_chr_size = new int[16];
		public short[] btl_chr_skill = new short[16];
		public sbyte[] btl_chr_skill_tag = new sbyte[16];
		public int[] btl_chr_sp = new int[16];
		public int[] btl_chr_sp_max = new int[16];
		public short[] btl_chr_sp_write = new short[16];
		/// <summary>
		/// Status bits. btl_statu_reset clears the bits of its mask, so the cure that passes -1
		/// clears all of them.
		/// </summary>
		public int[] btl_chr_stat = new int[16];
		/// <summary>
		/// Counters for 36 statuses of each character, zeroed at btl_init together with the two
		/// btl_stat_chk tables.
		/// </summary>
		public sbyte[][] btl_chr_stat_counter = jagged<sbyte>(16, 36);
		// Request slots (-1 free): chr, time, wait, count, fov*100, fov step
		public short[,] btl_chr_trans_req = new short[30, 6];
		// Target and start position of each request
		public Vector3[,] btl_chr_trans_reqf = new Vector3[30, 2];
		public int[] btl_chr_vector = new int[16];
		public int[] btl_chr_width = new int[16];
		public int btl_com_dat;
		/// <summary>
		/// Column of the command cursor, 0 or 1; selBtlBk is its row, and col * 4 + row numbers the
		/// buttons, so row 0 of column 1 is button 4.
		/// </summary>
		public int btl_com_pha;
		public int btl_damage_point;
		public bool btl_efe_cam_roll_flg;
		public GameObject[] btl_efe_obj_id = new GameObject[8];
		public GameObject[] btl_efe_obj_id_emy = new GameObject[8];
		public GameObject[] btl_efe_obj_id_ijou = new GameObject[8];
		public GameObject[] btl_efe_obj_id_tag = new GameObject[8];
		public int btl_effect;
		public sbyte btl_emy_max;
		public int btl_emy_max_lv;
		public short[] btl_emy_no = new short[8];
		public int btl_end_chr;
		public bool btl_end_flg;
		public bool btl_esc_flg;
		public int btl_eve_target;
		public bool btl_exp_up_flg;
		public int btl_gcam_type;
		/// <summary>
		/// Rewards summed in btl_next_turn from columns 7, 8 and 9 of each fallen enemy's row,
		/// counted once each through btl_emy_get_flg; the _bonus values are added on top when they
		/// are paid.
		/// </summary>
		public int btl_get_exp;
		public int btl_get_exp_bonus;
		public int btl_get_gold;
		public int btl_get_gold_bonus;
		public short[][] btl_get_skill = jagged<short>(8, 30);
		public int btl_get_skill_point;
		public int btl_get_skill_point_bonus;
		public bool btl_gold_up_flg;
		public int btl_high_total_dam2;
		public int btl_item_use_cnt;
		public int btl_jinkei_type;
		/// <summary>
		/// btl_com_ctrl sets this to 1 when it opens the main menu from the command buttons.
		/// </summary>
		public int btl_jump;
		public int btl_last_flg;
		public bool btl_menu_move_set_flg;
		public short btl_menu_move_time;
		public int btl_menu_sel_chr;
		/// <summary>
		/// Bit 512 is set, with moji_time 2, on every frame the target panels run; choosing a
		/// target or going back clears the whole value.
		/// </summary>
		public int btl_moji_flg;
		public int btl_msg_log_time;
		public int btl_msg_log_time2;
		public int btl_mst_max;
		/// <summary>
		/// Attribute of each enemy, taken from monster column 10.
		/// </summary>
		public int[] btl_mst_zoku = new int[8];
		public GameObject[] btl_obj_ani_req = new GameObject[22];
		public int btl_pause_flg;
		public int btl_pha;
		public sbyte btl_ply_max;
		/// <summary>
		/// Extra frames before each target is hit, indexed by battle character; tag_req_wait_set
		/// gives the n-th target n * 4, and btl_target_reset zeroes all 16.
		/// </summary>
		public int[] btl_req_wait_time = new int[16];
		public bool btl_result_flg;
		public int btl_retry_flg;
		public int btl_short_cut_num;
		/// <summary>
		/// Added to kakin_hensu through sint_add at btl_end, which then saves kakin_hensu and sets
		/// this back to 0.
		/// </summary>
		public int btl_shouhi_agp_num;
		public int btl_skl_use_select = -1;
		public bool btl_start_mov;
		public int btl_start_mov_wait;
		public sbyte[][] btl_stat_chk_max_cnt = jagged<sbyte>(16, 36);
		public sbyte[][] btl_stat_chk_start_cnt = jagged<sbyte>(16, 36);
		// Targets of the current action (tag_sel_chk scans 4000)
		public short[] btl_tag_set_tbl = new short[4000];
		public int btl_tut_flg;
		public int[] btl_up_damage = new int[16];
		/// <summary>
		/// Frames an action lasts; btl_act_ctrl waits at least 20 even when this is smaller, and
		/// the result sets it to 0 as it shows the items.
		/// </summary>
		public sbyte btlaniTime;
		public sbyte btlaniTime2;
		public int[] bupChr = new int[3];
		public sbyte[] bupCnt = new sbyte[3];
		public sbyte[] bupImg = new sbyte[3];
		public int[] bupNum = new int[3];
		public sbyte[] bupOldNum = new sbyte[3];
		public short[] bupPosX = new short[3];
		public short[] bupPosY = new short[3];
		public int bup_active_num;
		public short bup_active_pos = -1;
		public int[] c_menu_return = new int[4];
		public bool chr_move_flg;
		public int clrDrw;
		public int[] code_put_work = new int[4];
		public string[] code_put_work_str = new string[16];
		public int com_set_selUse = -1;
		public int command_ini_wait_time;
		public int continue_flg;
		// Cockpit layers drawn this frame (bits, see cock_wrt)
		public int cptDrw = 0;
		public short curTim2;
		public int custom_add_exp;
		public short custom_add_lv;
		public int custom_base_exp;
		public int custom_sub_exp;
		public bool cut_cen_data_flg;
		public int dam_draw_position;
		public bool dam_non_hendou;
		public int dam_req_idx;
		/// <summary>
		/// btl_act_ctrl leaves the acting stage only once btl_wait has run out and this is back to
		/// 0.
		/// </summary>
		public int dam_req_idx_max;
		public int dam_req_num;
		public int data_FlgHalfDrawAlphaAdd;
		public int data_FlgHalfDrawAlphaObj;
		public int data_FlgHalfDrawAlphaWait;
		public int data_FlgHalfDrawAlphaWork;
		public int debBSklExpFlg;
		public int debExpFlg;
		public int debGldNum;
		public int debSklExpFlg;
		public int def_chr_obj_num;
		public string diaSubStr;
		public int diaTim;
		public int dia_str_col_num;
		public string[] dia_sub_str = new string[4];
		public int dialogFlg;
		// 2D effect requests: effect (-1 free), x, y, wait
		public int[][] draw_2d_req_efe_tbl = jagged<int>(10, 4);
		public bool draw_name_flg;
		public int draw_stat_str_chg_tim;
		public string eat_gem_msg = "";
		public short eat_gem_no;
		/// <summary>
		/// After a defeat, effect 14 is requested only while this is 0.
		/// </summary>
		public int efe_draw_flg;
		// Effect position x, y, z (hundredths)
		public int[] efe_pos = new int[3];
		public int efe_tame_lock;
		public int efe_wait_pha;
		public int efe_wait_worp_muki;
		public int efe_wait_worp_x;
		public int efe_wait_worp_y;
		public bool effect_set_flg;
		public int emy_iwa_num;
		public int emy_takara_num;
		public int enco_chk_flg;
		public int encount_off_mode;
		public int encounter_init_flg;
		public short eveChrCnt;
		public int[] face_sub_type = new int[3];
		public int[] face_type = new int[3];
		public int fade_cnt;
		public int farm_efe_set;
		public sbyte fldNum;
		// Line pitch of the free text lines (default font size)
		public int fontHeight = 24;
		/// <summary>
		/// Game phase. In a battle, 75 loads the models and then moves on to KEY_DIR_20; btl_end
		/// sets 5 to return to the field.
		/// </summary>
		public int gamPha;
		public int gatya_event_flg;
		public int gatya_rare;
		public int gatya_renzoku_flg;
		public int gatya_renzoku_idx;
		public short[] gchr_add_pru = new short[180];
		public short[] gchr_add_pru_cnt = new short[180];
		public short[] gchr_alpha = new short[180];
		public short[] gchr_ang = new short[180];
		public short[] gchr_atr_size_x = new short[180];
		public short[] gchr_atr_size_y = new short[180];
		public short[] gchr_blend_add_cnt = new short[180];
		public short[] gchr_blend_add_num = new short[180];
		public short[] gchr_char_type = new short[180];
		public short[] gchr_eve = new short[180];
		public int[] gchr_flg = new int[180];
		// Speech balloon of each character (-1 none)
		public short[] gchr_fuk = new short[180];
		public sbyte[] gchr_fuk_mode = new sbyte[180];
		public sbyte[] gchr_fuk_move_cnt = new sbyte[180];
		public short[] gchr_image_num = new short[180];
		public short[] gchr_make_ang = new short[180];
		public sbyte[] gchr_make_muki = new sbyte[180];
		public short[] gchr_make_x = new short[180];
		public short[] gchr_make_y = new short[180];
		public sbyte[] gchr_move_muki = new sbyte[180];
		public sbyte[] gchr_muki = new sbyte[180];
		public short[] gchr_object_x = new short[180];
		public short[] gchr_object_y = new short[180];
		public short[] gchr_ofs_x = new short[180];
		public short[] gchr_ofs_y = new short[180];
		public short[] gchr_old_x = new short[180];
		public short[] gchr_old_y = new short[180];
		public sbyte[] gchr_ptn_cnt = new sbyte[180];
		public short[] gchr_spd = new short[180];
		// Direction to face while talking, -1 none
		public short[] gchr_talk_flg = new short[180];
		public short[] gchr_x = new short[180];
		public short[] gchr_y = new short[180];
		// Height, 4096 a dot
		public int[] gchr_z = new int[180];
		public int genCnt;
		/// <summary>
		/// Bit 0 holds the retreat prompt's choice, 1 meaning Yes; it is 0 when the prompt opens,
		/// and left or right flips it.
		/// </summary>
		public sbyte genFlg;
		// 0 count (or weapon), then item id and number pairs from 2
		public short[] generate_data = new short[24];
		/// <summary>
		/// Items dropped in the battle, with their enemy's column 0 value and a rarity of 0.
		/// btl_next_turn fills at most 8 of the 16 rows, counted by get_item_cnt, adding one when a
		/// roll of 0-99 falls below monster column 13.
		/// </summary>
		public short[] getItem = new short[16];
		public short[] getItemEmyLv = new short[16];
		public short[] getItemRareLv = new short[16];
		public short[] getWepSetIdx = new short[16];
		// Exp rate (1 normal); the gain is multiplied by late + late2 - 1
		public int get_exp_late = 1;
		public int get_exp_late2 = 1;
		// Gold rate, as get_exp_late
		public int get_gold_late = 1;
		public int get_gold_late2 = 1;
		public sbyte get_item_cnt;
		public short[] get_skill_tbl_idx = new short[8];
		public int gpst_disp_flg;
		/// <summary>
		/// Numbers in the list on screen, skills or items. btl_list_open builds the skill list from
		/// two use_skill_list_set calls, joined through a local copy, and have_item_list_max counts
		/// the rows.
		/// </summary>
		public short[] have_item_list = new short[512];
		public short have_item_list_max;
		public int[] image_ptn = new int[128];
		public sbyte[] img_type_tbl = new sbyte[256];
		/// <summary>
		/// Row chosen in that list; itemIdxSta is the row at the top of the page shown, and a
		/// tapped row is counted from it.
		/// </summary>
		public int itemIdx;
		public int itemIdxSta;
		public int item_chk_cnt;
		public int item_show_mode;
		public int item_use_mode;
		public int jidou_muki;
		// Keys held as key_idx_flg_tbl bits
		public long joy = 0;
		// Keys held
		public long joyCnt = 0;
		public long joyCntPad;
		public long joyCntPadCnt;
		public long joyNowTrg;
		public long joyOld;
		public long joyPad;
		// Keys pressed this frame
		public long joyTrg = 0;
		public long joy_mem;
		public long joy_wait;
		public int k_skl_idx;
		public bool kaiwa_flg;
		public byte kakin_gatya_flg;
		public byte kakin_gatya_level;
		public byte kakin_gatya_mode;
		// 0-1 Alchemy Stones (32 bits through sint_get)
		public short[] kakin_hensu = new short[4];
		public int kakin_jump_flg;
		public bool kakin_makechisiki_flg;
		public sbyte kakin_mamechisiki_idx;
		public int kakin_shop_flg;
		public bool kakure_end_flg;
		// Kept turn order and change count
		public short[,] keep_act_que_tbl = new short[12, 2];
		public sbyte keep_atk_wait;
		/// <summary>
		/// The music playing when btl_init ran, taken from shared_data.bgm_no.
		/// </summary>
		public int keep_bgm_no;
		public short keep_btl_field;
		public int keep_kakin_point;
		public string keep_scr_name;
		public sbyte keep_snd_wait;
		public int kepp_btl_pha;
		public int key_zero_cnt_time;
		public int kibako_idx;
		public bool kibako_open_flg;
		public float[] kp_add_fuyuu_ofs_y = new float[16];
		public Vector3 kp_cam;
		public Quaternion kp_qua = Quaternion.identity;
		public int leader_kouka;
		public int list_camera_cancel;
		public bool llboss_death_flg;
		public int lock_ani_time;
		public short lock_ani_wep_idx = -1;
		public short loop_exp_point;
		/// <summary>
		/// Banner counters of each party member, zeroed at btl_init. In the result, row 0 is reset
		/// for the skill banners, and learning waits while a living member's count is below 8.
		/// </summary>
		public sbyte[][] lvup_ani = jagged<sbyte>(4, 8);
		public sbyte[][] lvup_cnt = jagged<sbyte>(4, 8);
		public int makParCnt;
		public short[] makParDat = new short[3];
		public sbyte mamechisiki_idx;
		public int mapNum;
		public short map_cel_line_x;
		// Dots a map cell
		public int map_cel_size = 60;
		// Map cells [x][y], low 16 bits the cell data
		public int[][] map_data_put = jagged<int>(256, 256);
		public int map_effect_mode;
		public short[][] map_mon_pat_tbl = jagged<short>(3, 6);
		public short[][] map_mon_put_dat = jagged<short>(6, 2);
		public short[] map_mon_use_img = new short[3];
		public int map_name_cancel;
		/// <summary>
		/// When set, btl_end loads the map's image sets again and then clears it.
		/// </summary>
		public bool map_op_del_flg;
		public short map_put_size_x;
		public short map_put_size_y;
		public int map_rewrite_flg;
		public float map_scale_f;
		public float map_scale_f2;
		public int map_scroll_hosei_flg;
		public int map_size_x;
		public int map_size_y;
		public int map_stop_err_ofx;
		public int map_write_ofx;
		public int map_write_ofy;
		public sbyte max_use_flg;
		public sbyte max_use_mode;
		// Copy of scr_flg kept over a battle
		public sbyte[] mem_flg_btl = new sbyte[2048];
		// Copy of scr_hensu kept over a battle
		public short[] mem_hensu_btl = new short[4096];
		public int mem_scr_btl_field;
		public int menu_act_time;
		public int menu_csr;
		public int menu_flick_jump_csr = -1;
		public int menu_flick_jump_idx = -1;
		public int menu_idx_start;
		public int[] menu_move_time = new int[12];
		public string[] menu_one_page_data = new string[512];
		public int menu_pos_add_x;
		public int menu_pos_spd_x;
		public string menu_title;
		public int mini_map_put_size_x;
		public int mini_map_put_size_y;
		public short mini_map_wait;
		public int mnuFlg;
		public int mnuMax;
		public int moji_time;
		// Data of each enemy in battle
		public int[][] monster_dat_tbl = jagged<int>(8, 24);
		public int[] mouth_sub_type = new int[3];
		public int[] mouth_type = new int[3];
		public bool mov_next_flg;
		public int move_act_flg;
		public int move_aft_eve = -1;
		public int[] move_alpha_spd = new int[16];
		public int move_chr_cnt;
		public short[] move_chr_spd_mem = new short[16];
		// Camera moves: points of each move
		public int[][] move_jmp = jagged<int>(16, 32);
		public int move_lop_chr = -1;
		public int[] move_lop_flg = new int[16];
		public int[] move_pos_cnt = new int[16];
		public int[] move_pos_idx = new int[16];
		public int[][] move_pos_x = jagged<int>(16, 32);
		public int[][] move_pos_y = jagged<int>(16, 32);
		public int[][] move_spd = jagged<int>(16, 32);
		public int[][] move_wait = jagged<int>(16, 32);
		public int[] move_wait_time = new int[16];
		// Enemy image slots (-1 free)
		public short[] mst_img_tbl = new short[4];
		public bool nakama_kougeki_flg;
		public int niku_reset_cancel_flg;
		public bool non_pos_reset_flg;
		public bool non_tex_load_flg;
		public int not_flip_cnt;
		public int not_key_zero_cnt_time;
		public int now_def_cam_type;
		public int now_max_cost;
		public string[] now_scr_msg = new string[4];
		public int npc_eve_req = -1;
		public int null_parts_map_num;
		public int[] nurture_add = new int[6];
		public int other_flg;
		public sbyte plaNum;
		/// <summary>
		/// Party size; a battle takes at most the first 4 members.
		/// </summary>
		public sbyte player_max;
		public short plyIdx;
		public int ply_atr_now_eve;
		/// <summary>
		/// Next party member whose model gamPha 75 loads. One loads each frame until this reaches
		/// btl_ply_max, then all the enemies' models load in a single frame.
		/// </summary>
		public int ply_fbx_load_idx;
		public string[] ply_name_tbl = new string[8];
		public int ply_next_pos_wait;
		public int ply_stat_draw_flg;
		/// <summary>
		/// Set to 0 when the party falls; the defeat stage requests its screen effect once q_select
		/// has left it non-zero.
		/// </summary>
		public short q_active2;
		public bool q_save_flg;
		public int q_selAsk;
		public int que_irekae_lock;
		public byte ran_critical_flash_wait;
		// Items of each draw of a series [draw, n]
		public short[,] renzoku_item_no_save = new short[12, 12];
		public short[,] renzoku_item_num_save = new short[12, 12];
		public int[] renzoku_wep_idx_save = new int[12];
		public int[] renzoku_wep_rare_save = new int[12];
		public int[][] req_dam_tbl = jagged<int>(16, 5);
		public int[] req_dam_tbl_num = new int[16];
		/// <summary>
		/// Result stage as bits: 0 for level-ups, 1 after the skill points are handed out, 4 while
		/// skills are learned, 2 once the items are shown.
		/// </summary>
		public sbyte result_phase;
		public bool result_start_flg;
		public int review_flg;
		public int rireki_disp_flg;
		// Header of each save slot
		public short[][] sav_tmp_dat = jagged<short>(5, 128);
		public string[][] sav_tmp_dat_name = jagged<string>(5, 8);
		public int save_item_chr_idx;
		public string[] save_now_scr_msg = new string[4];
		public int scr_btl_field = -1;
		public int scr_btl_sakusen_lock;
		public int[] scr_btl_wait = new int[4];
		public int[] scr_btl_wait_chr = new int[4];
		public int[] scr_btl_wait_dat = new int[4];
		public int scr_btl_wait_idx = -1;
		public int[] scr_btl_wait_label = new int[4];
		// Script files of the map
		public byte[] scr_data = new byte[524288];
		/// <summary>
		/// Script flags; flag 142 together with scr_hensu[18] * 3 + scr_hensu[19] equal to 5 turns
		/// off the item button and Auto's items.
		/// </summary>
		public sbyte[] scr_flg = new sbyte[2048];
		/// <summary>
		/// Script variables, which also hold the party: 269 + n is member n's character, 394 + chr
		/// and 1115 + chr are read together as its HP by sint_get2, 410 + chr MP, 1040 + chr
		/// status, 1013 + chr tactic, 984 and 992 + chr the last command and its skill or item, 393
		/// the skill gauge and 762 its top.
		/// </summary>
		public short[] scr_hensu = new short[4096];
		// Message log
		public string[] scr_keep_msg = new string[50];
		public int scr_keep_msg_idx;
		// 1 marks a speaker name line of the log
		public int[] scr_keep_name_idx = new int[50];
		public int scr_max_x;
		public int scr_max_y;
		public int scr_min_x;
		public int scr_min_y;
		public int scr_msg_draw_cnt;
		public int scr_msg_draw_cnt_old;
		public short scr_msg_wait;
		public int scr_msg_win_put_flg;
		public short scr_ofs_x;
		public short scr_ofs_y;
		// Visible map area in dots
		public short scr_put_dot_size_x = 960;
		public short scr_put_dot_size_y = 640;
		public int scr_tbox_msg_flg;
		public int scr_x;
		public int scr_y;
		public int scut_save_flg;
		public int selAsk;
		public short selBtl;
		/// <summary>
		/// Row of the command cursor. Up and down wrap within the column, and in column 1 row 0
		/// (retreat) is skipped unless btl_esc_flg is set.
		/// </summary>
		public int selBtlBk;
		public short selCurPos;
		public short selCurSubPos;
		public int selEqu;
		/// <summary>
		/// Skill tab shown: tabs below use_zoku_max list one attribute's magic, and tab
		/// use_zoku_max the physical skills.
		/// </summary>
		public int selGrp;
		public int selItm;
		public int selMax;
		public int selMnu;
		public int selOdr;
		public int selOpt;
		public int selOptSta;
		public int selPos;
		public int selSubMnu;
		/// <summary>
		/// In the skill list, 0 while the cursor is on the tabs, 1 in the rows.
		/// </summary>
		public int selSys;
		public int selUse;
		public string semi_auto_msg = "";
		public bool sensei_flg;
		public int sftKeyChg;
		public int sftKeyChg2;
		public int sftKeyNum;
		public bool shadow_use_flg;
		// Parts of a model, set when it is loaded
		public Transform[] sho_trans = new Transform[0];
		public int shop_all_price;
		public int[] shop_buy_num_list = new int[512];
		public short[] shop_item_list = new short[512];
		public short shop_mode;
		public int[] shop_price_list = new int[512];
		public int shop_sel_flg;
		public int shop_sell_type;
		public sbyte show_chr;
		public int show_chr_sel;
		public int show_equ_sel;
		public sbyte show_quest;
		public int show_stat_sel;
		public int skillIdxSta;
		public int[] skill_gousei = new int[4];
		public int skl_combo_draw_num;
		public int skl_combo_draw_num_max;
		public int skl_combo_draw_num_sub;
		public int skl_combo_num;
		public bool skl_effect_on;
		public short[] slot_param_lv = new short[4];
		public short[] slot_param_mode = new short[4];
		public bool snow_btl_map_flg;
		public string[] soft_label = new string[4];
		public int startbtlaniTime;
		public int[] stat_icon_draw_time = new int[8];
		public int sub_cock_draw_cancel_flg;
		public int sync_time;
		/// <summary>
		/// Counted up on every frame btl_ctrl runs.
		/// </summary>
		public int sysTim;
		public int sys_key_req_hosei_flg;
		// System save data (data_idx_save writes 256)
		public sbyte[] sys_save = new sbyte[256];
		/// <summary>
		/// Number of targets in btl_tag_set_tbl; skl_target_set refills the table from 0, and the
		/// actions loop up to this count.
		/// </summary>
		public int tag_set_idx_max;
		public sbyte takara_num;
		public short[] tbox_map_idx_tbl = new short[16];
		public int[] tere_type = new int[3];
		public int title_jump;
		public int[] toki_btl_skl_use_select = new int[12];
		public int top_change_menu_flg;
		public int[] top_draw_alpha = new int[2];
		public int top_draw_cnt;
		public int[] top_draw_idx = new int[2];
		public short[] top_draw_img_mode = new short[2];
		public int[] top_draw_kage = new int[2];
		public short[] top_draw_mode = new short[2];
		public short[] top_draw_pat = new short[2];
		public int[] top_draw_rgb_alpha = new int[2];
		public int[] top_draw_x = new int[2];
		public int[] top_draw_y = new int[2];
		// Notice texts
		public string[] top_msg = new string[30];
		// Notices: x (9999 free), y, text, colour, flags, delay, time left, time
		public int[][] top_msg_tbl = jagged<int>(30, 8);
		public int top_msg_tbl_cnt;
		public short trans_mode;
		public int ttlDsp;
		public int unipar_tenmetu_cnt;
		public int unipar_tenmetu_flg;
		public short use_item_chr = -1;
		public short use_item_num = -1;
		public int use_item_wait_cnt;
		public short use_zoku_max;
		/// <summary>
		/// Attributes the acting member can use for magic, set by use_zoku_set; their count is also
		/// the index of the physical-skill tab.
		/// </summary>
		public short[] use_zoku_tbl = new short[8];
		public int v2_scr_chr;
		public int[] v2_scr_put_dot_size_x = new int[16];
		public int[] v2_scr_put_dot_size_y = new int[16];
		public int[] v2_scr_x = new int[16];
		public int[] v2_scr_y = new int[16];
		public int view_object_x;
		public int view_object_y;
		public int view_spd;
		public int view_x;
		public int view_y;
		public int worpWalk;
		public int[] worp_atr_size_x = new int[64];
		public int[] worp_atr_size_y = new int[64];
		public int worp_chr_cnt;
		public int[] worp_flg = new int[64];
		public int[] worp_x = new int[64];
		public int[] worp_y = new int[64];
		public bool zenmetu_flg;
		public int zukan_draw_chg_time;
		public int zukan_jump_flg;

		// Slots start free (-1, or x 9999 for notices) and texts empty.
		public GameLib()
		{
			// The 16 script-moved character slots start free.
			for (int i = 0; i < 16; i++)
			{
				MoveChr[i] = -1;
			}

			// Each battle request table has 30 slots, and every column starts at -1 here, while
			// btl_init later clears only column 0 of the colour, alpha and scale tables. The
			// notices share the loop: empty text, and x at 9999.
			for (int i = 0; i < 30; i++)
			{
				for (int j = 0; j < 5; j++)
				{
					btl_chr_alpha_req[i, j] = -1;
				}
				for (int j = 0; j < 7; j++)
				{
					btl_chr_color_req[i, j] = -1;
				}
				for (int j = 0; j < 4; j++)
				{
					btl_chr_rotate_req[i, j] = -1;
				}
				for (int j = 0; j < 6; j++)
				{
					btl_chr_scale_req[i, j] = -1;
				}
				for (int j = 0; j < 6; j++)
				{
					btl_chr_trans_req[i, j] = -1;
				}
				top_msg[i] = "";
				top_msg_tbl[i][0] = 9999;
			}

			for (int i = 0; i < 10; i++)
			{
				// Column 0 at -1 marks a 2D effect request as free.
				draw_2d_req_efe_tbl[i][0] = -1;
			}

			for (int i = 0; i < 180; i++)
			{
				// No field character starts with a balloon or a facing direction for talk.
				gchr_fuk[i] = -1;
				gchr_talk_flg[i] = -1;
			}

			for (int i = 0; i < 4; i++)
			{
				// Texts start as empty strings rather than null.
				save_now_scr_msg[i] = "";
			}

			for (int i = 0; i < 50; i++)
			{
				scr_keep_msg[i] = "";
				// Log lines start empty and at -1, not marked as speaker names.
				scr_keep_name_idx[i] = -1;
			}
		}

		// An array of n arrays of m elements.
		static T[][] jagged<T>(int n, int m)
		{
			// Allocates every row up front so [i][j] can be written at once: jagged<int>(16, 32)
			// gives 16 separate rows of 32 zeros.
			T[][] a = new T[n][];
			for (int i = 0; i < n; i++)
			{
				a[i] = new T[m];
			}
			return a;
		}
	}
}
