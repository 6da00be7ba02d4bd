/*
 * Builds per-map monster image slots, keeps the owned-item and skill lists used by menus, clamps
 * play counters and turns them into trophy tiers, and expands name placeholders in character
 * names. Update_Counter changes a counter and then calls trophy_data_chk. That check records a
 * tier flag's old value through the init/req pair, raises the flag when a threshold is reached,
 * and then runs the exec step, which compares the old and new flag bytes. The owned-item list
 * lives in scr_hensu: the count is at 1237 and entries start at 1238. Skill and item menus share
 * have_item_list and have_item_list_max as their output buffer.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.SocialPlatforms;

public partial class gameSystem{

/// <summary>
/// Same slot assignment as map_chr_img_set, but without loading the two base patterns; a map number
/// at or beyond the table length leaves every put and image slot cleared to 9999.
/// </summary>
void map_chr_img_set2(GameLib app, int map_num){
int i;

	for (i = 0; i < 6; i++) {
		app.map_mon_put_dat[i][0] = 9999;
	}
	for (i = 0; i < 3; i++) {
		app.map_mon_use_img[i] = 9999;
	}
	i = 0;
	// Table rows are triplets of monster id, placement value and palette, read for at most 6
	// placements and ending at a -1 id.
	while (i / 3 < 6 && map_num < map_mon_png_tbl.Length && map_mon_png_tbl[map_num][i] != -1) {
		int png_no;
		int pal_no;
		int chr_no = 9999 + (map_mon_png_tbl[map_num][i]);
		pal_no = (map_mon_png_tbl[map_num][i + 2]);
		// The image key packs the monster id with png_no << 8, where png_no is 0 for
		// KEY_ALL_WORK_IDX and otherwise palette + 1, so the same monster in two palettes takes
		// two slots.
		if (pal_no == KEY_ALL_WORK_IDX) {
			png_no = 0;
		} else {
			png_no = ((pal_no) + 1);
		}
		int j;
		// Picks the first slot that already holds this key or is still empty (9999), so repeated
		// monsters share one loaded image.
		for (j = 0; j < 3; j++) {
			if (app.map_mon_use_img[j] == 9999 || app.map_mon_use_img[j] == (((map_mon_png_tbl[map_num][i])) | (png_no << 8))) {
				break;
			}
		}
		// When all three slots hold other keys, j reaches 3 and the else branch stops the walk,
		// leaving the remaining placements at 9999.
		if (j < 3) {
			if (pal_no != KEY_ALL_WORK_IDX) {
				// Ids below KEY_DIR_12 get palette id + pal * KEY_DIR_2, ids below KEY_DIR_15 ask
				// bos_pal_num_get (-1 falls back to KEY_ALL_WORK_IDX), and all other ids use
				// KEY_ALL_WORK_IDX.
				if (map_mon_png_tbl[map_num][i] < KEY_DIR_12) {
					pal_no = 0 + ((chr_no - 9999)) + pal_no * KEY_DIR_2;
				} else if (map_mon_png_tbl[map_num][i] < KEY_DIR_15) {
					pal_no = bos_pal_num_get(app, map_mon_png_tbl[map_num][i] - KEY_DIR_12, pal_no);
					if (pal_no == -1) {
						pal_no = KEY_ALL_WORK_IDX;
					}
				} else {
					pal_no = KEY_ALL_WORK_IDX;
				}
			}
			// The pattern is loaded into set slot 14 + j only when the slot is newly claimed; a
			// reused slot keeps its image.
			if (app.map_mon_use_img[j] == 9999) {
				image_ptn_set_name(app, "set", 14 + (j), null, -1, (chr_no), pal_no);
				app.map_mon_use_img[j] = (short)(((map_mon_png_tbl[map_num][i])) | (png_no << 8));
			}
			// Placement n = i / 3 records the pattern slot and the table's second value, e.g. the
			// triplet at i = 6 fills map_mon_put_dat[2].
			app.map_mon_put_dat[i / 3][0] = (short)(14 + (j));
			app.map_mon_put_dat[i / 3][1] = (map_mon_png_tbl[map_num][i + 1]);
			app.map_mon_pat_tbl[j][0] = 0;
			app.map_mon_pat_tbl[j][1] = 0;
			// Pattern entry j gets zero offsets plus the two size values from get_mon_image_size
			// for this monster.
			app.map_mon_pat_tbl[j][2] = (short)get_mon_image_size(chr_no - 9999, 0);
			app.map_mon_pat_tbl[j][3] = (short)get_mon_image_size(chr_no - 9999, 1);
			app.map_mon_pat_tbl[j][4] = 0;
			app.map_mon_pat_tbl[j][5] = 0;
			i += 3;
		} else {
			break;
		}
	}
}

/// <summary>
/// Loads the base "set" and "set1" patterns, then assigns up to three shared monster image slots to
/// the map's placements.
/// </summary>
void map_chr_img_set(GameLib app, int map_num){
int i;

	// These base loads come before the monster patterns, which go into set slots 14 to 16.
	image_ptn_set_name_png(app, "set", 0, null, -1, 2, KEY_ALL_WORK_IDX);
	image_ptn_set_name_png(app, "set1", KEY_DIR_SC_UP, null, -1, KEY_DIR_6, KEY_ALL_WORK_IDX);
	for (i = 0; i < 6; i++) {
		app.map_mon_put_dat[i][0] = 9999;
	}
	for (i = 0; i < 3; i++) {
		app.map_mon_use_img[i] = 9999;
	}
	i = 0;
	while (i / 3 < 6 && map_mon_png_tbl[map_num][i] != -1) {
		int png_no;
		int pal_no;
		int chr_no = 9999 + (map_mon_png_tbl[map_num][i]);
		pal_no = (map_mon_png_tbl[map_num][i + 2]);
		if (pal_no == KEY_ALL_WORK_IDX) {
			png_no = 0;
		} else {
			png_no = ((pal_no) + 1);
		}
		int j;
		for (j = 0; j < 3; j++) {
			if (app.map_mon_use_img[j] == 9999 || app.map_mon_use_img[j] == (((map_mon_png_tbl[map_num][i])) | (png_no << 8))) {
				break;
			}
		}
		if (j < 3) {
			if (pal_no != KEY_ALL_WORK_IDX) {
				if (map_mon_png_tbl[map_num][i] < KEY_DIR_12) {
					pal_no = 0 + ((chr_no - 9999)) + pal_no * KEY_DIR_2;
				} else if (map_mon_png_tbl[map_num][i] < KEY_DIR_15) {
					pal_no = bos_pal_num_get(app, map_mon_png_tbl[map_num][i] - KEY_DIR_12, pal_no);
					if (pal_no == -1) {
						pal_no = KEY_ALL_WORK_IDX;
					}
				} else {
					pal_no = KEY_ALL_WORK_IDX;
				}
			}
			if (app.map_mon_use_img[j] == 9999) {
				image_ptn_set_name(app, "set", 14 + (j), null, -1, (chr_no), pal_no);
				app.map_mon_use_img[j] = (short)(((map_mon_png_tbl[map_num][i])) | (png_no << 8));
			}
			app.map_mon_put_dat[i / 3][0] = (short)(14 + (j));
			app.map_mon_put_dat[i / 3][1] = (map_mon_png_tbl[map_num][i + 1]);
			app.map_mon_pat_tbl[j][0] = 0;
			app.map_mon_pat_tbl[j][1] = 0;
			app.map_mon_pat_tbl[j][2] = (short)get_mon_image_size(chr_no - 9999, 0);
			app.map_mon_pat_tbl[j][3] = (short)get_mon_image_size(chr_no - 9999, 1);
			app.map_mon_pat_tbl[j][4] = 0;
			app.map_mon_pat_tbl[j][5] = 0;
			i += 3;
		} else {
			break;
		}
	}
}

/// <summary>
/// Rebuilds the owned list from scratch: items 0..299 whose flag is set and whose item_dat_tbl type
/// byte has any of the 0xB0 bits, then key items stored as index + 300.
/// </summary>
void have_item_list_init(GameLib app){
int i = 0;
	app.scr_hensu[1237] = (short) i;
	// idx mirrors the count at 1237, so each new entry goes into slot 1238 + count.
	int idx = app.scr_hensu[1237];
	for (i = 0; i < 300; i++) {
		if ((app.scr_flg[660 + i] != 0) && ((item_dat_tbl[i][0] & 0xB0) != 0)) {
			app.scr_hensu[1238 + idx] = (short)i;
			app.scr_hensu[1237]++;
			idx++;
		}
	}
	// Key-item flags start at scr_flg[600]; the + 300 offset keeps their codes apart from regular
	// item numbers.
	for (i = 0; i < KEY_DIR_MAX; i++) {
		if (app.scr_flg[600 + i] != 0) {
			app.scr_hensu[1238 + idx] = (short)(i + 300);
			app.scr_hensu[1237]++;
			idx++;
		}
	}
}

/// <summary>
/// Linear search of the first count entries; returns 1 when item_no is present and 0 otherwise,
/// including when the list is empty.
/// </summary>
int have_item_list_chk(GameLib app, int item_no){
int i;
int ret = 0;
	for (i = 0; i < app.scr_hensu[1237]; i++) {
		if (app.scr_hensu[1238 + i] == (item_no)) {
			ret = 1;
			break;
		}
	}
	return ret;
}

/// <summary>
/// Appends without a duplicate check; once the count reaches 450, further items are silently not
/// recorded.
/// </summary>
void have_item_list_add(GameLib app, int item_no){
	if (app.scr_hensu[1237] < 450) {
		int idx = app.scr_hensu[1237];
		app.scr_hensu[1238 + idx] = (short)item_no;
		app.scr_hensu[1237]++;
	}
}

/// <summary>
/// Compacts the list in place, dropping entries the player no longer owns while keeping their
/// order. Entries under 300 are checked as regular items; all others are treated as key items
/// offset by 300.
/// </summary>
void have_item_list_reset(GameLib app){
int i, j, data;
// Sized to the 450-entry cap enforced by have_item_list_add.
short[] buf = new short[450];
	j = 0;
	for (i = 0; i < app.scr_hensu[1237]; i++) {
		if (app.scr_hensu[1238 + i] < 300) {
			data = app.scr_flg[660 + app.scr_hensu[1238 + i]];
		} else {
			data = app.scr_flg[600 + (app.scr_hensu[1238 + i] - 300)];
		}
		// An entry survives only when its owned flag is positive, e.g. a regular item 12 whose
		// scr_flg[672] is 0 is dropped.
		if (data > 0) {
			buf[j] = app.scr_hensu[1238 + i];
			j++;
		}
	}
	for (i = 0; i < j; i++) {
		app.scr_hensu[1238 + i] = buf[i];
	}
	app.scr_hensu[1237] = (short)j;
}

/// <summary>
/// Fills have_item_list with the owned entries of one item group and sets have_item_list_max to
/// their count.
/// </summary>
void item_list_make(GameLib app, int item_grp){
int i;
int last;

	app.have_item_list_max = 0;
	// Group 0 scans items 0..99 and group 3 scans items 230..299, both keeping only a positive
	// owned count.
	if (item_grp == 0) {
		for (i = 0; i < 100; i++) {
			if (app.scr_flg[660 + i] > 0) {
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	} else if (item_grp == 4) {
		// Group 4 lists key items as flag index + 300, matching the codes used in the owned list.
		for (i = 0; i < KEY_DIR_MAX; i++) {
			if (app.scr_flg[600 + i] != 0) {
				app.have_item_list[app.have_item_list_max++] = (short) (i + 300);
			}
		}
	} else if (item_grp == 3) {
		for (i = 230; i < 300; i++) {
			if (app.scr_flg[660 + i] > 0) {
				app.have_item_list[app.have_item_list_max++] = (short)i;
			}
		}
	} else if (item_grp == 1) {
		// Group 1 first collects the non-empty weapon slot indices into shop_item_list so
		// wep_sort_list can order them before they become item numbers.
		for (i = 0; i < get_now_wep_have_max(app); i++) {
			if ((app.scr_hensu[1700 + i]) != -1) {
				app.shop_item_list[app.have_item_list_max++] = (short)i;
			}
		}
		wep_sort_list(app, app.shop_item_list, 0, app.have_item_list_max);
		for (i = 0; i < app.have_item_list_max; i++) {
			// A sorted slot's low byte plus 100 gives the listed item number, e.g. stored 0x0105
			// becomes 105; each price is cleared to 0.
			app.have_item_list[i] = (short)((app.scr_hensu[1700 + (app.shop_item_list[i])] & 0xFF)+100);
			app.shop_price_list[i] = 0;
		}
	} else {
		// The other groups cover the range from item_base_tbl[grp] up to item_base_tbl[grp + 1]
		// and accept any non-zero flag.
		int st = item_base_tbl[item_grp];
		last = item_base_tbl[(item_grp) + 1];
		for (i = st; i < last; i++) {
			if (app.scr_flg[660 + i] != 0) {
				app.have_item_list[app.have_item_list_max] = (short)i;
				app.have_item_list_max++;
			}
		}
	}
}

/// <summary>
/// Applies data to the counter selected by idx and clamps it, then re-evaluates that counter's
/// trophy tier; an unlisted idx changes nothing but is still checked.
/// </summary>
void Update_Counter(GameLib app, int idx, int data){
	switch (idx) {
	// Multi-slot counters are added through sint_add and capped at 99999999 when the sum reaches
	// it.
	case 1097:
		sint_add(app, app.scr_hensu, 1097, data);
		int allMoney = sint_get(app, app.scr_hensu, 1097);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1097, 99999999);
		}
		break;
	case 1099:
		sint_add(app, app.scr_hensu, 1099, data);
		allMoney = sint_get(app, app.scr_hensu, 1099);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1099, 99999999);
		}
		break;
	case 1073:
		sint_add(app, app.scr_hensu, 1073, data);
		allMoney = sint_get(app, app.scr_hensu, 1073);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1073, 99999999);
		}
		break;
	case 1101:
		sint_add(app, app.scr_hensu, 1101, data);
		allMoney = sint_get(app, app.scr_hensu, 1101);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1101, 99999999);
		}
		break;
	case 1075:
		sint_add(app, app.scr_hensu, 1075, data);
		allMoney = sint_get(app, app.scr_hensu, 1075);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1075, 99999999);
		}
		break;
	case 1003:
		// 1003 is overwritten rather than added to, then capped the same way.
		sint_set(app, app.scr_hensu, 1003, data);
		allMoney = sint_get(app, app.scr_hensu, 1003);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1003, 99999999);
		}
		break;
	case 1007:
		sint_add(app, app.scr_hensu, 1007, data);
		allMoney = sint_get(app, app.scr_hensu, 1007);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1007, 99999999);
		}
		break;
	case 1012:
		// 1012 and 1009 keep a best value: data of 60 over a stored 40 gives 60, while 30 leaves
		// 40; the result is capped at 9999.
		if (data > app.scr_hensu[1012]) {
			app.scr_hensu[1012] = (short)data;
			if (app.scr_hensu[1012] >= 9999) {
				app.scr_hensu[1012] = 9999;
			}
		}
		break;
	case 1009:
		if (data > app.scr_hensu[1009]) {
			app.scr_hensu[1009] = (short)data;
			if (app.scr_hensu[1009] >= 9999) {
				app.scr_hensu[1009] = 9999;
			}
		}
		break;
	case 1085:
		sint_add(app, app.scr_hensu, 1085, data);
		allMoney = sint_get(app, app.scr_hensu, 1085);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1085, 99999999);
		}
		break;
	case 1037:
		// Single-slot counters add the data cast to short and clamp at 9999; 3621 clamps at 999
		// instead.
		app.scr_hensu[1037] += (short)data;
		if (app.scr_hensu[1037] >= 9999) {
			app.scr_hensu[1037] = 9999;
		}
		break;
	case 1049:
		app.scr_hensu[1049] += (short)data;
		if (app.scr_hensu[1049] >= 9999) {
			app.scr_hensu[1049] = 9999;
		}
		break;
	case 1048:
		app.scr_hensu[1048] += (short)data;
		if (app.scr_hensu[1048] >= 9999) {
			app.scr_hensu[1048] = 9999;
		}
		break;
	case 1103:
		// 1103 and 1010 also keep a best value, with the incoming data first limited to 999999.
		if (data > 999999) {
			data = 999999;
		}
		allMoney = sint_get(app, app.scr_hensu, 1103);
		if (data > allMoney) {
			sint_set(app, app.scr_hensu, 1103, data);
		}
		break;
	case 1010:
		if (data > 999999) {
			data = 999999;
		}
		if (data > sint_get(app, app.scr_hensu, 1010)) {
			sint_set(app, app.scr_hensu, 1010, data);
		}
		break;
	case 1105:
		app.scr_hensu[1105] += (short)data;
		if (app.scr_hensu[1105] >= 9999) {
			app.scr_hensu[1105] = 9999;
		}
		break;
	case 1038:
		sint_add(app, app.scr_hensu, 1038, data);
		allMoney = sint_get(app, app.scr_hensu, 1038);
		if (allMoney >= 99999999) {
			sint_set(app, app.scr_hensu, 1038, 99999999);
		}
		break;
	case 3621:
		app.scr_hensu[3621] += (short)data;
		if (app.scr_hensu[3621] >= 999) {
			app.scr_hensu[3621] = 999;
		}
		break;
	}
	// Runs after every case so the tier flags always reflect the updated value.
	trophy_data_chk(app, idx);
}

/// <summary>
/// Raises tier flags 160 to 166 from their counters; idx -1 re-evaluates every counter in tbl, any
/// other value checks only that counter.
/// </summary>
void trophy_data_chk(GameLib app, int idx){
int i,j,k,m;
int max;
long data;
int[] tbl = new int[]{1097, 1099, 1101, 1003, 1012, 1009, 1085, 1103, 1010, 1105, 1079, 1005, 1078, 1038, 1049};

	max = 1;
	if (idx == -1) {
		max = tbl.Length;
	}
	for (i = 0; i < max; i++) {
		int tgt_idx;
		if (idx == -1) {
			tgt_idx = tbl[i];
		} else {
			tgt_idx = idx;
		}
		// Resetting before each counter means counters with no req call leave hidx at -1, so the
		// exec step sends and awards nothing for them.
		tropy_data_analytics_achivement_init(app);
		switch (tgt_idx) {
		case 1097:
				data = sint_get(app, app.scr_hensu, 1097);
				tropy_data_analytics_achivement_req(app, tgt_idx, 160);
				// Flags are only assigned when a threshold is met: 120000 sets flag 160 to 2,
				// while a value under 10000 leaves the flag as it was.
				if (data >= 250000) {
					app.scr_flg[160] = 3;
				} else if (data >= 100000) {
					app.scr_flg[160] = 2;
				} else if (data >= 10000) {
					app.scr_flg[160] = 1;
				}
			break;
		case 1099:
				data = sint_get(app, app.scr_hensu, 1099);
			break;
		case 1101:
				data = sint_get(app, app.scr_hensu, 1101);
			break;
		case 1003:
				data = sint_get(app, app.scr_hensu, 1003);
			break;
		case 1012:
				data = app.scr_hensu[1012];
				tropy_data_analytics_achivement_req(app, tgt_idx, 162);
				if (data >= 200) {
					app.scr_flg[162] = 3;
				} else if (data >= 50) {
					app.scr_flg[162] = 2;
				} else if (data >= 10) {
					app.scr_flg[162] = 1;
				}
			break;
		case 1009:
				data = app.scr_hensu[1009];
			break;
		case 1085:
				data = sint_get(app, app.scr_hensu, 1085);
			break;
		case 1103:
				data = sint_get(app, app.scr_hensu, 1103);
				tropy_data_analytics_achivement_req(app, tgt_idx, 163);
				if (data >= 999999) {
					app.scr_flg[163] = 3;
				} else if (data >= 100000) {
					app.scr_flg[163] = 2;
				} else if (data >= 10000) {
					app.scr_flg[163] = 1;
				}
			break;
		case 1010:
				data = sint_get(app, app.scr_hensu, 1010);
			break;
		case 1105:
				data = app.scr_hensu[1105];
				m = 0;
				for (j = 0; j < map_item_max_tbl.Length; j++) {
					for (k = 0; k < map_item_max_tbl[j].Length; k++) {
						if (map_item_max_tbl[j][k] > 0) {
							m += map_item_max_tbl[j][k];
						}
					}
				}
				tropy_data_analytics_achivement_req(app, tgt_idx, 161);
				if (data >= 300) {
					app.scr_flg[161] = 3;
				} else if (data >= 100) {
					app.scr_flg[161] = 2;
				} else if (data >= 50) {
					app.scr_flg[161] = 1;
				}
			break;
		case 1079:
				// 1079 is read across three slots through sint_get2.
				data = sint_get2(app, app.scr_hensu, 1079, 1080, 1081);
			break;
		case 1005:
				data = sint_get(app, app.scr_hensu, 1005);
			break;
		case 1078:
				data = app.scr_hensu[1078];
				tropy_data_analytics_achivement_req(app, tgt_idx, 164);
				if (data >= 999) {
					app.scr_flg[164] = 3;
				} else if (data >= 100) {
					app.scr_flg[164] = 2;
				} else if (data >= 10) {
					app.scr_flg[164] = 1;
				}
			break;
		case 1038:
				data = sint_get(app, app.scr_hensu, 1038);
				tropy_data_analytics_achivement_req(app, tgt_idx, 165);
				if (data >= 3500) {
					app.scr_flg[165] = 3;
				} else if (data >= 500) {
					app.scr_flg[165] = 2;
				} else if (data >= 50) {
					app.scr_flg[165] = 1;
				}
			break;
		case 1049:
				data = app.scr_hensu[1049];
				tropy_data_analytics_achivement_req(app, tgt_idx, 166);
				if (data >= 100) {
					app.scr_flg[166] = 3;
				} else if (data >= 50) {
					app.scr_flg[166] = 2;
				} else if (data >= 10) {
					app.scr_flg[166] = 1;
				}
			break;
		}
		// Runs after the flag may have changed, so exec can compare it with the byte saved by req.
		tropy_data_analytics_achivement_exec(app);
	}
}

/// <summary>
/// Clears the pending counter and saved flag byte; fidx is left as is, because exec only reads it
/// when hidx is set.
/// </summary>
void tropy_data_analytics_achivement_init(GameLib app){
	trppy_data_ana_ach_hidx = -1;
	trppy_data_ana_ach_fmem = -1;
}

/// <summary>
/// Saves the flag's low byte before the tier update, so exec can tell whether the tier changed.
/// </summary>
void tropy_data_analytics_achivement_req(GameLib app, int hidx, int fidx){
	trppy_data_ana_ach_hidx = hidx;
	trppy_data_ana_ach_fidx = fidx;
	trppy_data_ana_ach_fmem = app.scr_flg[fidx] & 0xFF;
}

/// <summary>
/// Analytics is handled before trophies; both read the same pending state.
/// </summary>
void tropy_data_analytics_achivement_exec(GameLib app){
	tropy_data_analytics_exec(app);
	tropy_data_achivement_exec(app);
}

// analytics
void tropy_data_analytics_exec(GameLib app){
int idx;
int[][] tbl = new int[][]{
	new int[]{-1,-1}
};
	
	// Each row pairs a counter index with a base event number, and a tier change to sta_no sends
	// base + sta_no - 1.
	if (trppy_data_ana_ach_hidx != -1) {
		for (int i = 0; i < tbl.Length; i++) {
			if (tbl[i][0] == trppy_data_ana_ach_hidx) {
				int sta_no = app.scr_flg[trppy_data_ana_ach_fidx] & 0xFF;
				if (trppy_data_ana_ach_fmem != sta_no && sta_no > 0) {
					idx = tbl[i][1] + sta_no - 1;
					analytics_send_idx(app, idx, 1);
					break;
				}
			}
		}
	}
}

// trophy
void tropy_data_achivement_exec(GameLib app){
int idx;
int i;
// Rows map a counter index to the first trophy id of its three tiers; the -1 row ends the table.
int[][] tbl = new int[][]{
	new int[]{1097, 7},
	new int[]{1105, 10},
	new int[]{1012, KEY_DIR_SC_DN},
	new int[]{1103, KEY_DIR_2},
	new int[]{1078, KEY_DIR_5},
	new int[]{1038, KEY_DIR_8},
	new int[]{1049, KEY_DIR_11},
	new int[]{-1, -1}
};
	
	// Acts only when the tier byte differs from the saved one and is positive, e.g. counter 1097
	// moving from 0 to 3 awards trophy 9.
	if (trppy_data_ana_ach_hidx != -1) {
		for (i = 0; i < tbl.Length; i++) {
			if (tbl[i][0] == trppy_data_ana_ach_hidx) {
				int sta_no = app.scr_flg[trppy_data_ana_ach_fidx] & 0xFF;
				if (trppy_data_ana_ach_fmem != sta_no && sta_no > 0) {
					idx = tbl[i][1] + sta_no - 1;
					int j;
					// Lower tiers whose bit in game_center_save is still clear are awarded first,
					// so a jump from 0 to 3 also sets trophies 7 and 8.
					for (j = 0; j < sta_no - 1; j++) {
						if (bit_data_get(game_center_save, (tbl[i][1] + j), KEY_DIR_20) == 0) {
							scr_trophy_set(app, 0, tbl[i][1] + j);
						}
					}
					scr_trophy_set(app, 0, idx);
					break;
				}
			}
		}
	}
}

/// <summary>
/// Rebuilds have_item_list from chr's learned skills, filtered by mode; a negative chr leaves the
/// list empty.
/// </summary>
void use_skill_list_set(GameLib app, int zoku, int chr, int mode){
int i, j, max, end_idx;
int[] sk_pos_tbl = new int[]{896, 904, 912, 920, 928};
int[] sk_zoku_use_tbl= new int[]{-1, -1, -1, -1, -1};

	app.have_item_list_max = 0;
	if (chr >= 0) {
		// For modes up to 2, sk_zoku_use_tbl gets the highest usable skill level per element,
		// built from the character's four element slots at 864..867 + chr * 4.
		if ((mode <= 2)) {
			// Slots 865 to 867 use -1 for empty; each one takes its stored level + 1, capped by
			// its own limit at 840, 848 or 856 + chr.
			if ((app.scr_hensu[865 + chr * 4]) != -1) {
				sk_zoku_use_tbl[(app.scr_hensu[865 + chr * 4])] = app.scr_hensu[(sk_pos_tbl[(app.scr_hensu[865 + chr * 4])]) + chr];
				sk_zoku_use_tbl[(app.scr_hensu[865 + chr * 4])]++;
				if (sk_zoku_use_tbl[(app.scr_hensu[865 + chr * 4])] > app.scr_hensu[840 + chr]) {
					sk_zoku_use_tbl[(app.scr_hensu[865 + chr * 4])] = app.scr_hensu[840 + chr];
				}
			}
			if ((app.scr_hensu[866 + chr * 4]) != -1) {
				// The second slot replaces the first only when it names another element or has a
				// higher cap than the first.
				if ((app.scr_hensu[866 + chr * 4]) != (app.scr_hensu[865 + chr * 4]) || app.scr_hensu[848 + chr] > app.scr_hensu[840 + chr]) {
					sk_zoku_use_tbl[(app.scr_hensu[866 + chr * 4])] = app.scr_hensu[sk_pos_tbl[(app.scr_hensu[866 + chr * 4])] + chr];
					sk_zoku_use_tbl[(app.scr_hensu[866 + chr * 4])]++;
					if (sk_zoku_use_tbl[(app.scr_hensu[866 + chr * 4])] > app.scr_hensu[848 + chr]) {
						sk_zoku_use_tbl[(app.scr_hensu[866 + chr * 4])] = app.scr_hensu[848 + chr];
					}
				}
			}
			if ((app.scr_hensu[867 + chr * 4]) != -1) {
				// The third slot applies to a new element, or to a shared element only when its
				// cap beats the cap of the slot it shares with.
				if (((app.scr_hensu[867 + chr * 4]) != (app.scr_hensu[865 + chr * 4]) && (app.scr_hensu[867 + chr * 4]) != (app.scr_hensu[866 + chr * 4])) ||
					(((app.scr_hensu[867 + chr * 4]) == (app.scr_hensu[865 + chr * 4]) && (app.scr_hensu[856 + chr]) > app.scr_hensu[840 + chr]) ||
					 ((app.scr_hensu[867 + chr * 4]) == (app.scr_hensu[866 + chr * 4]) && app.scr_hensu[856 + chr] > app.scr_hensu[848 + chr]))) {
					sk_zoku_use_tbl[(app.scr_hensu[867 + chr * 4])] = app.scr_hensu[(sk_pos_tbl[(app.scr_hensu[867 + chr * 4])]) + chr];
					sk_zoku_use_tbl[(app.scr_hensu[867 + chr * 4])]++;
					if (sk_zoku_use_tbl[(app.scr_hensu[867 + chr * 4])] > app.scr_hensu[856 + chr]) {
						sk_zoku_use_tbl[(app.scr_hensu[867 + chr * 4])] = app.scr_hensu[856 + chr];
					}
				}
			}
			// Slot 864 is written last with level + 1 and no cap, so it overrides whatever the
			// other slots set for its element.
			sk_zoku_use_tbl[(app.scr_hensu[864 + chr * 4])] = app.scr_hensu[(sk_pos_tbl[(app.scr_hensu[864 + chr * 4])]) + chr] + 1;
			// Equipment 242 or chr 1 opens elements 0 to 2 to every level; element 3 is always
			// opened.
			if (chr_soubi_chk(app, get_party_idx(app, chr), 242) != 0 || chr == 1) {
				sk_zoku_use_tbl[0] = 99;
				sk_zoku_use_tbl[1] = 99;
				sk_zoku_use_tbl[2] = 99;
			}
			sk_zoku_use_tbl[3] = 99;
			// zoku is a bit mask over the four elements, each scanning its own range from
			// skl_start_tbl and skl_max_tbl.
			for (i = 0; i < 4; i++) {
				if ((zoku & (1 << i)) != 0) {
					int st = skl_start_tbl[i];
					end_idx = st + (skl_max_tbl[i]);
					for (j = st; j < end_idx; j++) {
						// The learned bit for skill j is bit j + 1 of the character's block
						// starting at 602 + chr * KEY_DIR_1.
						if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, j+1) != 0) {
							if ((sk_zoku_use_tbl[i]) >= skill_data_tbl[j][6] || (mode == 2)) {
								// Mode 2 lists every learned skill regardless of level; mode 1
								// takes types below KEY_DIR_SC_UP; mode 0 takes types 10 and
								// KEY_DIR_SC_UP; other types also pass in any mode when field 8 or
								// 9 is 250 or 133.
								if ((mode == 2) ||
									((mode == 1 && skill_data_tbl[j][2] < KEY_DIR_SC_UP) ||
									((mode == 0 && (skill_data_tbl[j][2] == 10 || skill_data_tbl[j][2] == KEY_DIR_SC_UP)) ||
									((skill_data_tbl[j][2] != 10 && skill_data_tbl[j][2] != KEY_DIR_SC_UP) &&
										  ((skill_data_tbl[j][8] == 250 || skill_data_tbl[j][9] == 250) ||
											(skill_data_tbl[j][8] == 133 || skill_data_tbl[j][9] == 133)))))) {
									app.have_item_list[app.have_item_list_max++] = (short)j;
								}
							}
						}
					}
				}
			}
		} else if (mode == 4) {
			// Mode 4 scans skills 0..99 and mode 5 scans 68..99, both only types below
			// KEY_DIR_SC_UP.
			for (i = 0; i < 100; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0 && (skill_data_tbl[i][2] < KEY_DIR_SC_UP)) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else if (mode == 5) {
			for (i = 68; i < 100; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0 && (skill_data_tbl[i][2] < KEY_DIR_SC_UP)) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else if (mode >= 9 && mode <= KEY_DIR_SC_UP) {
			// Modes from 9 upward each take one range ending where the next begins, e.g. mode 9
			// covers skills 68..75 and the next mode 76..83.
			int[] sk_pos_tbl2 = new int[]{68, 76, 84, 92, 109};
			for (i = sk_pos_tbl2[mode - 9]; i < sk_pos_tbl2[(mode - 9) + 1]; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else if (mode == KEY_DIR_SC_DN) {
			// This mode joins two separate ranges, 109..146 and 183..227.
			for (i = 109; i < 147; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
			for (i = 183; i < 228; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else if (mode == 14) {
			for (i = 147; i < 183; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		} else if (mode == KEY_DIR_1) {
			// This mode fills the battle combo names and count instead of the list.
			bskill_data_chk(app);
			for (i = 0; i < 6; i++) {
				bcom_name_set(app, chr, i);
			}
			app.bcombo_save_max = (sbyte)bcom_set_max_get(app, chr);
		} else if (mode == KEY_DIR_2) {
			for (i = 0; i < 4; i++) {
				if ((zoku & (1 << i)) != 0) {
					int st = skl_start_tbl[i];
					end_idx = st + (skl_max_tbl[i]);
					for (j = st; j < end_idx; j++) {
						if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, j+1) != 0) {
							app.have_item_list[app.have_item_list_max++] = (short)j;
						} else {
							// Unlearned skills are kept as the negated index so the menu can show
							// them.
							app.have_item_list[app.have_item_list_max++] = (short)(j * -1);
						}
					}
				}
			}
		} else if (mode == KEY_DIR_3) {
			// Here zoku is a plain index from 0 to 3 rather than a mask, picking one eight-skill
			// range.
			int[] skw1 = new int[]{68, 76, 84, 92};
			int[] skw2 = new int[]{76, 84, 92, 100};
			for (i = skw1[zoku]; i < skw2[zoku]; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				} else {
					app.have_item_list[app.have_item_list_max++] = (short)(i * -1);
				}
			}
		} else {
			for (i = 68; i < 100; i++) {
				if (sint_bit_get(app, app.scr_hensu, 602 + chr * KEY_DIR_1, KEY_DIR_1, i+1) != 0) {
					app.have_item_list[app.have_item_list_max++] = (short)i;
				}
			}
		}
	}
}

/// <summary>
/// Copies name and replaces %Pn with player name n for n below 4, and %In with the name at the
/// index stored in scr_hensu[269 + n] for n below player_max; an empty name returns empty.
/// </summary>
string get_pname_chg(GameLib app, string name){
StringBuilder buf = new StringBuilder();
string str = string.Empty;
string rStr;
int no = -1;

	if (name != string.Empty) {
		int i;
		for (i = 0; i < name.Length; i++) {
			rStr = name.Substring(i, 1);
			// At a '%' the index moves onto the code letter and then onto the digit.
			if (rStr == "%") {
				i++;
				switch (name[i]) {
				case 'P': // %P0 to %P3
					i++;
					try {
						no = int.Parse(name.Substring(i, 1));
					} catch (Exception) {
						no = -1;
						// When no digit parses, stepping back two places outputs the '%' and lets
						// the loop copy the rest literally, so "%Px" stays "%Px".
						i -= 2;
					}
					if (no != -1 && no < 4) {
						rStr = app.ply_name_tbl[no];
					}
					break;
				case 'I': // %I0 to %I5
					i++;
					try {
						no = int.Parse(name.Substring(i, 1));
					} catch (Exception) {
						no = -1;
						i -= 2;
					}
					// A digit at or beyond the limit drops the placeholder: "%P7" outputs only the
					// "%".
					if (no != -1 && no < app.player_max) {
						no = app.scr_hensu[269 + no];
						rStr = app.ply_name_tbl[no];
					}
					break;
				default:
						// An unknown code letter also outputs the '%', and the letter follows as
						// normal text.
						i--;
					break;
				}
			}
			buf.Append(rStr);
		}
		str = buf.ToString();
	}
	return str;
}

string get_chr_name(GameLib app, int chr_no){
string str;

	// Indices below 6 come straight from the player name table; others use the Japanese or English
	// table chosen by japan, with placeholders expanded.
	if (chr_no < 6) {	// player name
		return app.ply_name_tbl[chr_no];
	} else {
		if (japan) {
			str = get_pname_chg(app, chr_name_tbl[chr_no]);
		} else {
			str = get_pname_chg(app, e_chr_name_tbl[chr_no]);
		}
		return str;
	}
}

/// <summary>
/// Rebuilds player name chr_no from ten 16-bit codes kept as byte pairs in scr_flg.
/// </summary>
void name_str_set(GameLib app, int chr_no){
int i;
short data;

	app.ply_name_tbl[chr_no] = string.Empty;
	// Each character uses 20 bytes, e.g. chr_no 1 starts at 1132.
	int pos = 1112 + chr_no * 10 * 2;
	for (i = 0; i < 10; i++) {
		// The low byte comes first; a pair of 0xFF bytes becomes -1 and is skipped.
		data = (short)(app.scr_flg[pos + i * 2] & 0xFF | ((app.scr_flg[pos + i * 2 + 1] & 0xFF) << 8));
		if (data != -1) {
			app.ply_name_tbl[chr_no] += name_str_tbl[data];
			// A code of 67 or above also skips the next code in the name.
			if (data >= 67) {
				i++;
			}
		}
	}
}
}
