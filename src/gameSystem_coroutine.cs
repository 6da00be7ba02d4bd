/*
 * Loads a map in stages and handles the downloadable data files and the Twitter sharing prompt.
 * coroutine_map_res_read is a Unity coroutine that reloads map graphics when the field or palette
 * changes, then loads the scripts, scroll layers and map tables. Between stages it forces garbage
 * collection, unloads unused assets and yields one frame. coroutine_data_download and
 * coroutine_data_chk fetch files with WWW, report progress through data_download_progress_add and
 * write them through down_file_write or ver_file_write, which leave their result in
 * data_download_end_flg. twitter_ctrl and twitter_draw share twitter_req_stat, twitter_req_mode
 * and twitter_sel_idx to run one prompt window, and daily_chk limits the daily reward.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Security.Cryptography;			// セキュリティ機能を実装するために必要(MD5生成に必要)

public partial class gameSystem
{
	// マップリソース読み込みコルーチン
	public IEnumerator coroutine_map_res_read( GameLib app )
	{
		// Collects, waits for finalizers, then collects again so objects released by finalizers
		// are also reclaimed, before Unity unloads assets nothing references. The same block comes
		// before each yield below, so each loading stage starts with that memory released.
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		// yield return 0 suspends the coroutine until the next frame, which spreads the heavy
		// loading steps across frames.
		yield return 0;

		// Only phase 1 reloads graphics. The steps after this block set coroutine_pha to 2 and the
		// final steps set it to 0, so a later run skips this block unless the caller sets 1 again.
		if( coroutine_pha == 1 )							// コルーチンフェーズ 1
		{
			// scr_hensu[299] is the target field and scr_hensu[300] the palette. fldNum and plaNum
			// cache the pair last loaded, so the map parts, enemy table and character images are
			// rebuilt only when either value differs.
			if( app.fldNum != app.scr_hensu[299] || app.plaNum != app.scr_hensu[300] )	// 飛行場かプレイヤーパレットが違う
			{
				if( app.scr_hensu[299] <= 0 )						// オーバーワールド
				{
					// Ceiling division by the 60-pixel cell. A width of 960 gives (960+59)/60 = 16
					// columns and 1000 gives 17, so a partly visible edge cell is still counted.
					app.map_put_size_x = (short)((screen_width + 60 - 1) / 60);	// 串の数を算出
					app.map_put_size_y = (short)((screen_height + 60 - 1) / 60);	// 串の数を算出
					app.map_cel_size = 60;						// 描画方法を解像度依存にして余計な描画をスキップする(-1した値が描画されない)
					app.map_cel_line_x = (short)((screen_width + 60 - 1) / 60);	// 描画方法を解像度依存にして余計な描画をスキップする(-1した値が描画されない)

					// The two branches set the same cell counts and differ only in mini-map chips:
					// 24x24 when scr_hensu[299] is zero or negative, 48x48 otherwise.
					app.mini_map_put_size_x = 24;				// オーバーワールド横マップチップ数
					app.mini_map_put_size_y = 24;				// オーバーワールド縦マップチップ数
				}
				else
				{
					app.map_put_size_x = (short)((screen_width + 60 - 1) / 60);	// 串の数を算出
					app.map_put_size_y = (short)((screen_height + 60 - 1) / 60);	// 串の数を算出
					app.map_cel_size = 60;						// 描画方法を解像度依存にして余計な描画をスキップする(-1した値が描画されない)
					app.map_cel_line_x = (short)((screen_width + 60 - 1) / 60);	// 描画方法を解像度依存にして余計な描画をスキップする(-1した値が描画されない)

					app.mini_map_put_size_x = 48;					// フィールド横マップチップ数
					app.mini_map_put_size_y = 48;					// フィールド縦マップチップ数
				}

				// Moving-floor state and the encounter check flag are reset before the part files
				// for the new field and palette pair are read.
				mov_yuka_chk_init( app );
				app.enco_chk_flg = 0;
				gctrl_map_png_set( app, app.scr_hensu[ 299 ], app.scr_hensu[ 300 ] );		// マップパーツファイル読み込み

				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
        
				yield return 0;
				// The cache fields are updated only after the enemy table is read, so fldNum and
				// plaNum match the pair whose resources were just loaded.
				map_emy_tbl_get( app, app.scr_hensu[ 299 ], app.scr_hensu[ 300 ] );
				app.fldNum = (sbyte)app.scr_hensu[ 299 ];			// 前マップ番号設定（飛行場もしくは地上マップか）
				app.plaNum = (sbyte)app.scr_hensu[ 300 ];			// 現在のプレイヤーパレット

				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
				System.GC.Collect();
				Resources.UnloadUnusedAssets();
        
				yield return 0;

				// The character image set depends on overworld versus field. The else-if branch
				// repeats this choice so that map_op_del_flg alone reloads character images
				// without reloading map parts.
				if( app.scr_hensu[ 299 ] <= 0 )					// オーバーワールド
				{
					char_font_set( app, KEY_DIR_18 );			// キャラ・フォント用画像読み込み
				}
				else
				{
					char_font_set( app, 64 );			// キャラ・フォント用画像読み込み
				}
				// Clearing the flag here keeps the else-if branch from reloading the same images
				// on this pass.
				app.map_op_del_flg = false;
			}
			else if( app.map_op_del_flg )							// マップ上の主人公を削除処理
			{
				if( app.scr_hensu[ 299 ] <= 0 )					// オーバーワールド
				{
					char_font_set( app, KEY_DIR_18 );			// キャラ・フォント用画像読み込み
				}
				else
				{
					char_font_set( app, 64 );	// キャラ・フォント用画像読み込み
				}
				app.map_op_del_flg = false;
			}

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
        
			yield return 0;
			// set.png goes to image slot 0 and set1.png to slot KEY_DIR_SC_UP. map_img_free
			// deletes these same slots when leaving the map.
			image_ptn_set_name_png( app, "set", 0, null, -1, 2, KEY_ALL_WORK_IDX );	/* マップ表示イメージセット set.png 	*/

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
        
			yield return 0;
			image_ptn_set_name_png( app, "set1", KEY_DIR_SC_UP, null, -1, KEY_DIR_6, KEY_ALL_WORK_IDX );	/* マップ表示イメージセット set1.png	*/

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
        
			yield return 0;

			map_chr_img_set2( app, app.scr_hensu[ 299 ] );					// マップ表示キャラ画像設定 ひし形キャラも含む！

			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
        
			yield return 0;

		}

		// From here on, every step runs no matter which phase the coroutine started in.
		coroutine_pha = 2;

		// Packs field and palette into one number: the field is shifted left two bits and the
		// palette added, so field 3 with palette 1 gives 13.
		app.mapNum = ( app.scr_hensu[ 299 ] << 2 ) + app.scr_hensu[ 300 ];

// GSシステム初期化
    	gctrl_gchr_init( app );
		gchr_init( app );
    
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		// 汎用スクリプトデータ読み込み
		string buff = string.Format("{0}_{1:D3}", japan ? "mstr": "emstr", 0);	// 000から
		// Reads common script 000, named "mstr_000" or "emstr_000" by the japan flag, into
		// scr_data from offset 0. The returned size becomes the offset for the next read.
		int scr_size = file_read(buff, app.scr_data, 0, app.scr_data.Length);

		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		// The map script number is the field plus one, so field 2 reads file 003. It is appended
		// after the common script, and scr_init receives the combined length.
		buff = string.Format("{0}_{1:D3}", japan ? "mstr": "emstr", app.scr_hensu[ 299 ] + 1);
		scr_size += file_read(buff, app.scr_data, scr_size, app.scr_data.Length);

		scr_init( app, 0, scr_size );

		app.scr_hensu[ 0 ] = 3;	/* マップ表示モードへ変更. */

		effect_work_init();

		// 新規追加
		app.air_ship_ofy = 0;
		app.air_ship_addy = 0;
		// 新規追加

		if( app.scr_flg[ 62 ] != 0 && app.scr_hensu[ 299 ] <= 0 )			// エアシップ出撃フラグ
		{
			app.air_ship_ofy = 96;
			app.scr_flg[ 62 ] = 0;
			app.scr_flg[ KEY_DIR_23 ] = (sbyte)airship_typ_get( app );			// エアシップの種類
			app.scr_flg[ 58 ] = 0;
			
			// Value 3 plays the descent effect once and clears the flag. The check near the end of
			// this coroutine also plays it for any value of 2 or more.
			if( app.scr_flg[ KEY_DIR_ANA_ALL4 ] == 3 )
			{
				efe_set( app, 11, 4, 480, 320, 0);	// 下降
				app.scr_flg[ KEY_DIR_ANA_ALL4 ] = 0;
			}
		}
		
		// 新規追加
		if( app.continue_flg != 0 )
		{
			if( app.scr_flg[ KEY_DIR_23 ] == 2 || app.scr_flg[ KEY_DIR_23 ] == 5 )
			{
				app.air_ship_ofy = 96;
			}
			
			if( app.scr_flg[ 60 ] != 0 )
			{
				app.map_name_cancel = 1;
			}
		}
		// 新規追加
		
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		// On a fresh entry, scr_hensu[100] through scr_hensu[100+KEY_DIR_6-1] are zeroed, except
		// the first two when niku_reset_cancel_flg is set. niku_reset_cancel_flg itself is cleared
		// near the end.
		if(	app.continue_flg == 0 )
		{
			for( int i = 0; i < KEY_DIR_6; i++ )
			{
				if( app.niku_reset_cancel_flg != 0 )
				{
					if( i < 2 )continue;
				}

				app.scr_hensu[ 100 + i ] = 0;
			}

			app.encounter_init_flg = 1;
			app.scr_hensu[763] = 0;
			sp_chr_init(app);
		}
		else
		{
			// When continuing with scr_hensu[310] and scr_hensu[1094] both zero and
			// scr_hensu[1106] from 0 to 3 (the +1 < 5 test), scr_hensu[310] is set by srnd % 4 +
			// 1, which gives 1 to 4 for a non-negative random value.
			if( app.scr_hensu[310] == 0 && app.scr_hensu[1094] == 0 )
			{
					if( app.scr_hensu[1106] >= 0 && app.scr_hensu[1106] + 1 < 5 )		// 10周旅かつ初回のみ再を沸かせる箇所の敵を変更する
					{
                        app.scr_hensu[310] = (short)(srnd(app) % 4 + 1);                // 再
					}
			}
		}

		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		app.scr_hensu[ 261 ] = 0;								// マップ復帰後のメニュー表示用フラグ

		app.mnuFlg = 0;												// メッセージメニュー画面プログラム用フラグ
		app.selMnu = 0;												// カーソルの場所

		app.map_rewrite_flg = 1;									// マップ全体を再描画
		
		app.joy_wait = 8;
		app.map_effect_mode = 0;

		app.null_parts_map_num = app.scr_hensu[ 299 ];

        int idx = app.scr_hensu[300];

        app.OldmapNum = app.mapNum;
        // Only the masked palette index is passed to the pattern, height, stop and warp table
        // loads. mapNum above keeps the unmasked value.
        idx &= KEY_DIR_1;										// "\"対策
		gctrl_map_ptn_tbl_get( app, app.scr_hensu[ 299 ], idx );	// マップパターンテーブル読み込み
		map_ex_ptn_tbl_get( app, app.scr_hensu[ 299 ], idx );	// マップ拡張パターンテーブル読み込み

		app.scr_min_x = app.scr_min_y = 0;							// マップＧＳスクロール最小位置
		// The scroll limits are in pixels: a map 40 cells wide gives a maximum x of 2400.
		app.scr_max_x = app.map_size_x * 60;					// マップＧＳスクロール最大位置
		app.scr_max_y = app.map_size_y * 60;					// マップＧＳスクロール最大位置
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		// When scr_hensu[290] is zero, one scroll layer covers the whole screen. Otherwise there
		// are two layers, each half the screen wide, with layer 1 starting at screen_width/2. Each
		// half gets (columns+1)/2 cells, so 16 columns become 8 and 17 become 9.
		if( app.scr_hensu[ 290 ] == 0 )
		{
			{
				gctrl_v2_scr_data_set( app, 0, app.scr_hensu[ 3701 ], 0, 0, (short)((screen_width + 60 - 1 ) / 60 ), (short)((screen_height + 60 - 1 ) / 60 ), screen_width, screen_height );
			}

			gctrl_v2_scr_stop_set( app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y );
		}
		else
		{
			v2_scr_cnt_set( app, 1);						// マップスクロール画像数設定　１なら横に１つ
			{
				gctrl_v2_scr_data_set( app, 0, 0, 0, 0, (short)(((screen_width + 60 - 1 ) / 60 + 1) / 2 ), (short)((screen_height + 60 - 1 ) / 60 ), screen_width / 2, screen_height );
				gctrl_v2_scr_stop_set( app, 0, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y );

				gctrl_v2_scr_data_set( app, 1, 1, screen_width / 2, 0, (short)(((screen_width + 60 - 1 ) / 60 + 1) / 2 ), (short)((screen_height + 60 - 1 ) / 60 ), screen_width / 2, screen_height );
				gctrl_v2_scr_stop_set( app, 1, app.scr_min_x, app.scr_min_y, app.scr_max_x, app.scr_max_y );
			}
		}
		// The push comes after the scroll data and stop limits of every layer are set.
		gctrl_v2_scr_push( app, 0 );								// スクロール画像設定PUSH
        
		gctrl_map_height_get( app, app.scr_hensu[ 299 ], idx );		// マップ高さデータ読み込み
        
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		gctrl_map_stop_get( app, app.scr_hensu[ 299 ], idx);		// マップストップデータ読み込み
		gctrl_map_worp_get( app, app.scr_hensu[ 299 ], idx);		// マップワープデータ読み込み

		app.map_scroll_hosei_flg = 1;

		// Converts scr_flg[60] into scr_flg[59]: 0 gives 0, 1 gives 1 and any other nonzero value
		// gives 3. scr_flg[60] is then cleared, so it takes effect for one map load only.
		if( app.scr_flg[60] == 0 )
		{
			app.scr_flg[ 59 ] = 0;
		}
		else
		{
			if( app.scr_flg[60] == 1 )
			{
				app.scr_flg[ 59 ] = 1;
			}
			else
			{
				app.scr_flg[ 59 ] = 3;
			}
			app.scr_flg[60] = 0;
		}

		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
        
		yield return 0;

		// scr_btl_field is reset to -1 before map_name_chk runs for the place number in
		// scr_hensu[260].
		app.scr_btl_field = -1;
		map_name_chk( app, app.scr_hensu[ 260 ] );				// マップ地名チェック
		
		if( app.scr_flg[ KEY_DIR_ANA_ALL4 ] >= 2 )
		{
			efe_set( app, 11, 4, 480, 320, 0);	// 下降
			app.scr_flg[ KEY_DIR_ANA_ALL4 ] = 0;
		}
		
		// map_escape_tbl is indexed by the same place number. Any first entry other than 9999
		// clears scr_hensu[268].
		if( map_escape_tbl[ app.scr_hensu[ 260 ] ][ 0 ] != 9999 )
		{
			app.scr_hensu[ 268 ] = 0;
		}

		app.niku_reset_cancel_flg = 0;
		btl_wait_jyoken_reset( app );

		btl_eve_work_init( app );					// 戦闘イベント用ワーク初期化
		cock_half_wait_init( app );
		map_top_obj_init( app );
		// Returning the phase to 0 marks the load as finished. The clamps below run after this
		// final cleanup, with no further yield.
		coroutine_pha = 0;

		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		// Negative values in scr_hensu[1094] and scr_hensu[1096] are raised to 0. The continue
		// check above reads scr_hensu[1094] before this clamp.
		if( app.scr_hensu[ 1094 ] < 0 )
		{
			app.scr_hensu[ 1094 ] = 0;
		}

		if( app.scr_hensu[ 1096 ] < 0 )
		{
			app.scr_hensu[ 1096 ] = 0;
		}
	}

	// データダウンロードコルーチン
	public IEnumerator coroutine_data_download( GameLib app )
	{
		string url = "https://files.example/apk_files/AD01030010/";
		string path;

		// storage_mode 1 writes under sdcard_path; any other mode writes under mem_path.
		if(	storage_mode == 1 )				// SDカード
		{
			path = sdcard_path;
		}
		else
		{
			path = mem_path;
		}

		// The remote name uses dl_fname and the local name uses "data", each followed by the table
		// entry padded to two digits, so entry 5 gives "..05_hs.bin".
		string fname = string.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_tbl[ data_download_idx ]);
		string local_fname = string.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_tbl[ data_download_idx ]);

		WWW www = new WWW(url + fname);
		
		// The hash file is fetched first. Its write sets data_download_end_flg to 1 on success and
		// to 3 on failure, and only a 1 leads on to the data file, whose extension comes from
		// download_file_ext_tbl.
		yield return www;
		if(www.error == null)
		{
			down_file_write( path + local_fname, www.bytes );
			
			if( data_download_end_flg == 1 )
			{
				data_download_end_flg = 0;
				
				fname = string.Format("{0}{1, 2:d2}.{2}", dl_fname, data_download_tbl[ data_download_idx ], download_file_ext_tbl[ data_download_tbl[ data_download_idx ] ]);
				local_fname = string.Format("{0}{1, 2:d2}.{2}", "data", data_download_tbl[ data_download_idx ], download_file_ext_tbl[ data_download_tbl[ data_download_idx ] ]);
		
				// The finished request is disposed before the variable is reused for the data file
				// request.
				www.Dispose();
				www = new WWW(url + fname);
				
				// While the request runs, progress is published every frame as a whole percent, so
				// 0.42 becomes 42.
				while( www.isDone == false )
				{
					if(www.error == null)
					{
						data_download_progress_add = (short)(www.progress * 100);
					}
					yield return 0;
				}
				
				if(www.error == null)
				{
					 data_download_progress_add = (short)(www.progress * 100);
				}
				// Yielding the finished request resumes straight away; the error check that
				// follows decides success.
				yield return www;
				if(www.error == null)
				{
					// The bar is set to 100 and one frame passes before the write, so the full bar
					// is shown first.
					data_download_progress_add = 100;
					yield return 0;
					down_file_write( path + local_fname, www.bytes );
				}
				else
				{
					// data_download_end_flg ends as 2 after a network error, as 3 after a failed
					// local write, or as 1 from a successful write. The progress bar is reset on
					// both failure paths.
					data_download_end_flg = 2;
					
					data_download_progress_add = 0;
				}
			}
			else
			{
				data_download_end_flg = 3;

				data_download_progress_add = 0;
			}
		}
		else
		{
			data_download_end_flg = 2;

			data_download_progress_add = 0;
		}
		
		www.Dispose();
		www = null;
	}




	// データチェックコルーチン
	public IEnumerator coroutine_data_chk( GameLib app )
	{
		string url = "https://files.example/apk_files/AD01030010/";

		// Builds the same hash-file names as the download coroutine, but this coroutine only
		// verifies or refreshes that hash file.
		string fname = string.Format("{0}{1, 2:d2}_hs.bin", dl_fname, data_download_tbl[ data_download_idx ]);
		string local_fname = string.Format("{0}{1, 2:d2}_hs.bin", "data", data_download_tbl[ data_download_idx ]);

		WWW www = new WWW(url + fname);

		while( www.isDone == false )
		{
			if(www.error == null)
			{
				data_download_progress_add = (short)(www.progress * 100);
			}
			yield return 0;
		}

		if(www.error == null)
		{
			 data_download_progress_add = (short)(www.progress * 100);
		}
		yield return www;
		if(www.error == null)
		{
			data_download_progress_add = 100;
			yield return 0;

			string path;

			if(	storage_mode == 1 )				// SDカード
			{
				path = sdcard_path;
			}
			else
			{
				path = mem_path;
			}
		
			// Only a response of exactly KEY_DIR_2 bytes is accepted and passed to ver_file_write.
			// Any other length is handled like a network error, with flag 2.
			if( www.bytes.Length == KEY_DIR_2 )
			{				
				ver_file_write( path + local_fname, www.bytes );
			}
			else
			{
				data_download_end_flg = 2;
			
				data_download_progress_add = 0;
			}
		}
		else
		{
			data_download_end_flg = 2;
			
			data_download_progress_add = 0;
		}
		
		www.Dispose();
		www = null;
	}


	// データ保存
	// 新規データ保存（ファイル書き出し用）
	private void down_file_write( string path, byte[] data )
	{
		// Overwrites or creates the file. The flag becomes 1 on success, or 3 if any exception is
		// thrown.
		try
		{
			File.WriteAllBytes(path, data);
			
			data_download_end_flg = 1;
		}
		catch(Exception ee )
		{
			data_download_end_flg = 3;
		}
	}

	// データ保存
	// 新規データ保存（ファイル書き出し用）
	void ver_file_write( string path, byte[] data )
	{
		byte[] data_all = null;
		
		try
		{
			// Compares the stored file with the downloaded bytes. A mismatch, or a stored file
			// longer than KEY_DIR_2, sets the marker 9999. If all stored bytes match, i ends equal
			// to the stored length.
			data_all = File.ReadAllBytes(path);

			int i;
			for( i = 0; i < data_all.Length; i++ )
			{
				if( i >= KEY_DIR_2 || data_all[ i ] != data[ i ] )
				{
					i = 9999;
					break;
				}
			}
			
			data_download_end_flg = 1;

			// The file is rewritten on a mismatch or when the stored file is shorter than
			// KEY_DIR_2. With 10 matching stored bytes and KEY_DIR_2 above 10, i stays 10 and the
			// file is rewritten. An identical full-length file is left alone, and the flag is 1 in
			// both cases.
			if( i == 9999 || i < KEY_DIR_2 )
			{
				File.WriteAllBytes(path, data);
			}
		}
		catch(Exception ee )
		{
			// data_all is still null only when reading the stored file failed, for example because
			// it does not exist yet. Then a fresh write is tried. A failure after a successful
			// read gives flag 3.
			if(	data_all == null )
			{
				try
				{
					File.WriteAllBytes(path, data);
				
					data_download_end_flg = 1;
				}
				catch(Exception dadea)
				{
					data_download_end_flg = 3;
				}
			}
			else
			{
				data_download_end_flg = 3;
			}
		}
	}




	// ＭＤ５ハッシュチェック
	private bool chk_md5( string fname, string fname_hs )
	{
		bool state = false;
		
		// Both the data file and its hash file must exist, or the result is false. A nonzero
		// data_download_hash_chk_flg turns the check into an existence check only.
		if( File.Exists( fname ) && File.Exists( fname_hs ) )
		{
			if( data_download_hash_chk_flg == 0 )
			{
				try
				{
					byte[] data = File.ReadAllBytes(fname);
					byte[] data_hs = File.ReadAllBytes(fname_hs);
					
					var md5 = new MD5CryptoServiceProvider();
			
					// The MD5 digest is 16 bytes, and it is compared with the first 16 bytes of
					// the hash file. A shorter hash file throws on indexing, and the catch turns
					// that into false.
					byte[] result = md5.ComputeHash(data);
			
					state = true;
					
					for( int i = 0; i < result.Length; i++ )
					{
						if(	data_hs[ i ] != result[ i ] )
						{
							state = false;
							
							break;
						}
					}
				}
				catch(Exception ee )
				{
					state = false;
				}
			}
			else
			{
				state = true;
			}
		}
		
		return state;
	}
    
    
    /// <summary>
    /// Returns data_download_max as it stands.
    /// </summary>
    private int get_all_data_download_max()
    {
        int read_addr = data_download_max;
        
        return read_addr;
    }
    
    /// <summary>
    /// Returns the current data_download_idx.
    /// </summary>
    private int get_all_data_download_idx(int mode)
    {
        int read_addr = data_download_idx;
        
        return read_addr;
    }

	// 課金イベント
	void get_kakin_event_flg( GameLib app )
	{
	}


	void set_kakin_event_flg( GameLib app )
	{
    }

	// twitterへ連携
	private void twitter_ctrl( GameLib app )
	{
		int x, y, xx, sel_flg = 0, kettei_flg = 0;
        string buff;
        // Entries are picked by twitter_req_mode - 4, so modes 4 to 7 map to indexes 0 to 3. Mode
        // 5, for example, gives the 50000000 damage text and 10 stones.
        string[]   add_str_jp = { "１０００００００", "５０００００００", "１００００００００", "２００００００００" };                // 受付嬢痛め様で追加された文章用追加文字列（wall_menu_str.txt で表示可能な値　例：囚人１は｛10000000）
        string[]   add_str_en = { "10000000", "50000000", "100000000", "200000000" };                // 受付嬢痛め様で追加された文章用追加文字列（wall_menu_str.txt で表示可能な値　例：囚人１は｛10000000）
        int[]   treasure_add = { 5, 10, 15, 20  };                  // 受付嬢痛め様で追加された文章用追加文字列（wall_menu_str.txt で表示可能な値　例：囚人１は｛10000000）

		// The key guide is hidden only when no message menu is open, and it is shown again on
		// close under the same condition.
		if( app.mnuFlg == 0 )
		{
			shared_data.key_spr_not_draw = 1;						// キーガイド非表示
		}
        
		// State 1 counts twitter_req_time each call while the window opens, and moves to state 2
		// when it reaches 5. State 2 handles input. Any other state does nothing except clear
		// input.
		switch( twitter_req_stat )
		{
			case 1:													// ツイッター文章・関連
				twitter_req_time++;
				
				if( twitter_req_time >= 5 )							// 最大値の５を超えると半固定
				{
					twitter_req_stat = 2;
				}
				break;
			case 2:													// ウィンドウ表示中
				// A direction trigger (mask 0xc000) with none of the held bits in 0x4c9 selects a
				// button through get_sc_key_idx and also counts as confirming that choice.
				if( ( app.joyCnt & 0x4c9L ) == 0 && ( app.joyTrg & 0xc000L ) != 0 )
				{													// 方向キーによるカーソル移動
					twitter_sel_idx = get_sc_key_idx(app.joyTrg & 0xc000L);
					sel_flg = 1;
				}

				// Cancel closes with kettei_flg 1, as does confirming button 0. Only confirming
				// button 1 gives 2 and sends the tweet. Holding 0xc0 bits flips the cursor with
				// (idx+1)&1, toggling 0 and 1.
				if( ( app.joyTrg & _KEY_DIR_SOFT1 ) != 0 )				// 戻る・キャンセル
				{
					snd_req_sub( app, KEY_DIR_9, 1 );
					kettei_flg = 1;
				}
				else if( ( app.joyTrg & _KEY_DIR_SELECT ) != 0 || sel_flg != 0 )	// 決定
				{
					snd_req_sub( app, KEY_DIR_9, 1 );
					kettei_flg = 1;
					
					if( twitter_sel_idx != 0 )
					{
						kettei_flg = 2;
					}
				}
				else if(( app.joyCnt & 0xc0L ) != 0 )
				{
					snd_req_sub( app, KEY_DIR_8, 1 );
					twitter_sel_idx = ( twitter_sel_idx + 1 ) & 1;
				}
				
				if( kettei_flg >= 1 )
				{
					twitter_req_stat = 0;
					
					if( app.mnuFlg == 0 )
					{
						shared_data.key_spr_not_draw = 0;						// キーガイド表示
					}
					
					if( kettei_flg == 2 )
					{
						if( twitter_req_mode == 0 )
						{
							// The general prompt grants 10 stones only when daily_chk says a new
							// day has begun. daily_chk also records today, so the reward comes at
							// most once per calendar day, while the tweet opens every time.
							if( daily_chk( app, 1 ) != 0 )
							{						
								kakin_point_add( app, 10 );						// 錬金石１０加算
							}
                            if (japan == true)
                            {
                                buff = string.Format("【忘失のイストリア】ただいま{0}を冒険中！", map_str[app.scr_hensu[260]]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "皆もKEMCOの超豪華『無料』ファンタジーRPG「忘失のイストリア」で遊ぼう！ #PRIRITEC #忘失のイストリア "
                                }
                                );

                            }
                            else
                            {
                                buff = string.Format("Now playing 'Antiquia Lost'! Adventuring in {0}!", e_map_str[app.scr_hensu[260]]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "Play PRIRITEC's incredible RPG 'Antiquia Lost'! #PRIRITEC #Antiquia Lost "
                                }
                                );
                            }

						}
						else if( twitter_req_mode == 1 || twitter_req_mode == 2 )				// 感動のクラン・青い炎のランク
						{
							kakin_point_add( app, 10 );						// 錬金石１０加算

                            if (japan == true)
                            {
                                // The index mode - 1 + 2 + 1 equals mode + 2, so mode 1 reads
                                // entry 3 and mode 2 reads entry 4. These modes grant 10 stones on
                                // each confirm, with no daily limit.
                                buff = string.Format("【忘失のイストリア】錬金で{0}錬金に成功したよ！", gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "皆もKEMCOの超豪華『無料』ファンタジーRPG「忘失のイストリア」で遊ぼう！ #PRIRITEC #忘失のイストリア "
                                }
                                );

                            }
                            else
                            {
                                buff = string.Format("(Antiquia Lost) Succeeded in refining {0}!", e_gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "Play PRIRITEC's incredible RPG 'Antiquia Lost'! #PRIRITEC #Antiquia Lost "
                                }
                                );
                            }
						}
						else if( twitter_req_mode >= 4 && twitter_req_mode <= 7 )				// 受付嬢メイドＭ７８の追撃
						{
							// Modes 4 to 7 set scr_flg[223] to scr_flg[226] to 2 when the tweet is
							// sent. They also add the matching treasure_add count, mark
							// sys_save[77] to sys_save[80] and save system data at once.
							app.scr_flg[ 223 + twitter_req_mode - 4 ] = 2;	// 受付嬢M78戦済みフラグON
						
							kakin_point_add( app, treasure_add[twitter_req_mode - 4] );						// 錬金石加算
                            // 一度だけ受付嬢への累計ダメージに加算できるようにする
                            app.sys_save[77 + twitter_req_mode - 4] = 1;        // 加算した フラグをon
                            data_idx_save(app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON);

                            if (japan == true)
                            {
                                buff = string.Format("【忘失のイストリア】億千万の帰郷で受付嬢に{0}のダメージを与えたよ！", add_str_jp[twitter_req_mode - 4]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "皆もKEMCOの超豪華『無料』ファンタジーRPG「忘失のイストリア」で遊ぼう！ #PRIRITEC #忘失のイストリア "
                                }
                                   );

                            }
                            else
                            {
                                buff = string.Format("{0} damage against Maidame Curie!", add_str_en[twitter_req_mode - 4]);
                                twitter_url_req(app, new string[]
                                {
                                    buff,
                                    "Play PRIRITEC's incredible RPG 'Antiquia Lost'! #PRIRITEC #Antiquia Lost "
                                }
                                );
                            }
						}
					}
					else if( twitter_req_mode >= 4 && twitter_req_mode <= 7 )				// 受付嬢メイドＭ７８の追撃
					{
						// Declining the prompt in modes 4 to 7 sets the same flag to 0 instead of
						// 2.
						app.scr_flg[ 223 + twitter_req_mode - 4 ] = 0;	// 受付嬢M78戦フラグOFF
					}
				}
				break;
		}
        
		// Every call clears all input state, so keys handled by this prompt are not seen again by
		// other code in the same frame.
		app.joy = app.joyTrg = app.joyOld = app.joyCnt = app.joyCntPad = app.joyCntPadCnt = app.joy_wait = app.joy_mem = app.joyNowTrg = app.joyPad = 0;
	}
    
	// ツイッター画面描画
	void twitter_draw( GameLib app )
	{
		int i;
        int win_attr;
        int key;
        int j;
        string buff;

        string[] menu_jp = { "やめる", "つぶやく" };
        string[] menu_en = { "Cancel", "Tweet" };
        string[] add_str_jp = {	"１０００００００", "５０００００００", "１００００００００", "２００００００００"	};				// 受付嬢痛め様で追加された文章用追加文字列（wall_menu_str.txt で表示可能な値　例：囚人１は｛10000000）
        string[] add_str_en = { "10000000", "50000000", "100000000", "200000000" };                // 受付嬢痛め様で追加された文章用追加文字列（wall_menu_str.txt で表示可能な値　例：囚人１は｛10000000）
        int[]   treasure_add = { 5, 10, 15, 20 };
		switch( twitter_req_stat )
		{
                
			case 1:													// ツイッター文章・関連
                // A full-screen 960x640 overlay is drawn behind the window in both states.
                fillRectRGB( 0, 0, 960, 640, unchecked( (int)0xb2000000 ), 0, 1);

				if( twitter_req_time < 5 )							// 最大値の５を超えると半固定
				{
                    // The window grows from the point (480, 283) as twitter_req_time rises. Its
                    // size is scaled by twitter_req_time*KEY_DIR_6/100, and from time 5 on the
                    // fixed 718x280 window is drawn.
                    window_draw(app, 480 - 359 * twitter_req_time * KEY_DIR_6 / 100, 283 - 140 * twitter_req_time * KEY_DIR_6 / 100, 718 * twitter_req_time * KEY_DIR_6 / 100, 280 * twitter_req_time * KEY_DIR_6 / 100, 0x80, (int)DR.WINDOW_SYSTEM_0, 100);
				}
				else
				{
                    window_draw(app, 480 - 359, 283 - 140, 718, 280, 0x80, (int)DR.WINDOW_SYSTEM_0, 100);
				}
				break;
			case 2:													// ウィンドウ表示中
                fillRectRGB( 0, 0, 960, 640, unchecked( (int)0xb2000000 ), 0, 1);
				// 角
                window_draw(app, 480 - 359, 283 - 140, 718, 280, 0x80, (int)DR.WINDOW_SYSTEM_0, 100 );
                __setColor(app, 0xffffff);
                setShadowColor(app,0);
                // The text starts at y = 172, and later lines are placed at offsets of 30 to 210
                // pixels below it.
                j = 160 + 12;

				if( twitter_req_mode == 0 )
				{
					if( japan == true )
					{
						drawString_sub( app, "Twitterで冒険の内容を皆とシェアしてみませんか？", 480, j, (int)DR.C_MIDDLE );
						drawString_sub( app, "メニューからのツイートで、貴重なアイテムの購入や", 480, j + 60, (int)DR.C_MIDDLE );
						drawString_sub( app, "武器錬金などに使える、錬金石が１日１０個もらえます！", 480, j + 90, (int)DR.C_MIDDLE );
					}
					else
					{
						drawString_sub( app, "How about sharing your progress through the adventure on Twitter?", 480, j, (int)DR.C_MIDDLE );
						drawString_sub( app, "By tweeting from the menu, you can gain 10 Alchemy Stones a day!", 480, j + 60, (int)DR.C_MIDDLE );
						drawString_sub( app, "They can be used for Weapon Refining and to buy precious items!", 480, j + 90, (int)DR.C_MIDDLE );
					}
				}
				else if( twitter_req_mode == 1 || twitter_req_mode == 2 )				// 感動のクラン・青い炎のランク
				{
					if( japan == true )
					{
						drawString_sub( app, "おめでとうございます！", 480, j, (int)DR.C_MIDDLE );
						buff = string.Format("{0}の練成に成功しました！", gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
						drawString_sub( app, buff, 480, j + 30, (int)DR.C_MIDDLE );
						drawString_sub( app, "結果をツイートすることで、貴重アイテムの購入や", 480, j + 90, (int)DR.C_MIDDLE );
						drawString_sub( app, "武器錬金などに使える、錬金石が１０個もらえます！", 480, j + 120, (int)DR.C_MIDDLE );
					}
					else
					{
						drawString_sub( app, "Congratulations!", 480, j, (int)DR.C_MIDDLE );
						buff = string.Format("{0} refining successful!", e_gatya_rare_str_tbl[twitter_req_mode - 1 + 2 + 1]);
						drawString_sub( app, buff, 480, j + 30,  (int)DR.C_MIDDLE);
						drawString_sub( app, "By tweeting the result, you can gain 10 Alchemy Stones!", 480, j + 90, (int)DR.C_MIDDLE );
						drawString_sub( app, "They can be used for Weapon Refining and to buy precious items!", 480, j + 120, (int)DR.C_MIDDLE );
					}
				}
				else if( twitter_req_mode >= 4 && twitter_req_mode <= 7 )				// 受付嬢メイドＭ７８の追撃
				{
					if( japan == true )
					{
						drawString_sub( app, "おめでとうございます！", 480, j, (int)DR.C_MIDDLE );
						buff = string.Format("受付嬢Ｍ７８に{0}ダメージを与えました！", add_str_jp[twitter_req_mode - 4]);
						drawString_sub( app, buff, 480, j + 30, (int)DR.C_MIDDLE );
						drawString_sub( app, "結果をツイートすることで、一度だけ", 480, j + 90, (int)DR.C_MIDDLE );
						drawString_sub( app, "貴重なアイテムの購入や、武器錬金などに使える", 480, j + 120, (int)DR.C_MIDDLE );
						buff = string.Format("錬金石が{0}個もらえます！", get_str_large_num(app, treasure_add[twitter_req_mode - 4], 1 /* all */));
						drawString_sub( app, buff, 480, j + 150, (int)DR.C_MIDDLE );
					}
					else
					{
						drawString_sub( app, "Congratulations!", 480, j, (int)DR.C_MIDDLE );
                        buff = string.Format("{0} damage inflicted on Maidame Curie M78!", add_str_en[twitter_req_mode - 4]);
						drawString_sub( app, buff, 480, j + 30, (int)DR.C_MIDDLE );
						drawString_sub( app, "By tweeting the result, for once only, you can", 480, j + 90, (int)DR.C_MIDDLE );
						buff = string.Format("gain {0} Alchemy Stones!", get_str_large_num( app, treasure_add[twitter_req_mode - 4], 1 /* all */) );
						drawString_sub( app, buff, 480, j + 120, (int)DR.C_MIDDLE );
						buff = string.Format("They can be used for Weapon Refining and to buy precious items!", new object[0] );
						drawString_sub( app, buff, 480, j + 150, (int)DR.C_MIDDLE );
					}
				}
				
				if( japan == true )
				{
					drawString_sub( app, "※ツイッター連携を使用しない場合、オプション画面で", 480, j + 180, (int)DR.C_MIDDLE );
					drawString_sub( app, "設定を切り替えられます。", 480, j + 210, (int)DR.C_MIDDLE );
				}
				else
				{
					drawString_sub( app, "※ If you have not used 'Link to Twitter', you can", 480, j + 180, (int)DR.C_MIDDLE );
					drawString_sub( app, "change your settings from the options screen.", 480, j + 210, (int)DR.C_MIDDLE );
				}
				
				// Draws two 310-pixel buttons at x = 170 and 482 with labels centred at 325 and
				// 637. The selected button is drawn yellow and blinking only when
				// sys_save[KEY_DIR_17] is nonzero.
				for( i = 0; i < 2; i++ )
				{
					__setColor(app, 0xffffff);
					key = 0;
					
                    win_attr = KEY_DIR_2;
					if( i == twitter_sel_idx && app.sys_save[KEY_DIR_17] != 0)
					{
						key = 4;
                        win_attr |= 0x4000;					// 文字点滅
                        __setColor(app, 0xffff00);
					}
                    draw_win_cur_area(app, 170 + i * 312, 426, 310, 70, win_attr, key, 100, (14 + i));
					
					if( japan == true )
					{
                        drawString_sub(app, menu_jp[i], 325 + i * 312, 450, (int)DR.C_MIDDLE );
					}
					else
					{
                        drawString_sub(app, menu_en[i], 325 + i * 312, 450, (int)DR.C_MIDDLE );
					}
				}
				
                menu_ckpt_item_draw(app, 0, 872, 546, 2, 0, 8);
				break;
		}
	}
    
	// ツイッター連携のためのURLCALL
	void twitter_url_req( GameLib app, params string[] para )
	{
        // The {0} slot receives the whole message as the text parameter of a tweet-intent URL.
        string url = "https://twitter.com/intent/tweet?&text={0}";	//ユーザー名表記なしバージョン

        System.Text.StringBuilder sb = new StringBuilder();
        // Each part is URL-escaped and joined with %0a, the encoded newline, so two strings give
        // "part1%0apart2". The escaped link for the current language is then added with no
        // separator.
        for (int i=0; i < para.Length; ++i)
        {
            if (0 < i)
            {
                sb.Append("%0a");
            }
            sb.Append(WWW.EscapeURL(para[i]));
        }
        if( japan == true )
        {
            sb.Append(WWW.EscapeURL("http://link.example/j/j8rmV"));
        }
        else
        {
            sb.Append(WWW.EscapeURL("http://link.example/j/e8rmV"));
        }
        string sendUrl = string.Format( url, sb.ToString());

        // Hands the finished URL to the platform through Application.OpenURL; this method neither
        // waits for nor checks the result.
        UnityEngine.Application.OpenURL(sendUrl);
	}
    
    int
    daily_chk( GameLib app, int mode )
	{
		int year, month, day;
		int date_year = 0, date_mon = 0, date_day = 0;
		int ret = 0;
		
		DateTime date = DateTime.Now;
		
		year = date.Year;
		month = date.Month;
		day = date.Day;
		
		// The saved date is kept in sys_save: a two-byte year read through bdat_get at offset 73,
		// the month at 75 and the day at 76. A year of 0 means no date has been stored yet.
		date_year = bdat_get(app, app.sys_save, 73 /* ROFS_GIFT_YEAR */, 2 );				
		date_mon = app.sys_save[ 75 /* ROFS_GIFT_MON */ ];
		date_day = app.sys_save[ 76 /* ROFS_GIFT_DAY */ ];
        
		if( date_year != 0)
		{
			System.DateTime	dt1, dt2;
			
			// dt1 is midnight of the stored date and dt2 is now, time included, so any later
			// calendar day gives Days >= 1. A stored 10th checked on the 11th at 00:05 gives one
			// day and passes.
			dt1 = new System.DateTime( date_year, date_mon, date_day );
			dt2 = date;

			// 差を計算して経過日数で判定
			if( ( dt2 - dt1 ).Days >= 1 )
			{
				ret = 1;
			}
		}
		else
		{
			ret = 1;
		}

		// Mode 0 only asks. A nonzero mode also stores today's date and saves it when the check
		// passes, which starts the next one-day wait.
		if( ret != 0 && mode != 0 )
		{
			bdat_set(app, app.sys_save, 73 /* ROFS_GIFT_YEAR */, (short)( year & 0xffff ), 2 );				
			app.sys_save[75 /* ROFS_GIFT_MON */] = (sbyte)month;
			app.sys_save[76 /* ROFS_GIFT_DAY */] = (sbyte)day;

			data_idx_save( app, app.sys_save, 0, 0, SYS_KEY_BUTTON_ON );
		}
		
		return ret;
	}



	// マップ画像各種フリー
	public void map_img_free( GameLib app )
	{
		// Character, font, mini character, message window and casino images are always freed. The
		// map image sets are freed only in the two game phases tested below.
		image_delete( app, KEY_DIR_25);			/* キャラ・フォント用(１ページ目) */
		image_delete( app, KEY_DIR_17);			/* キャラ・フォント用(１ページ目) */
		image_delete( app, KEY_DIR_SHARP);			/* キャラ・フォント用(１ページ目) */
		image_delete( app, 58);			/* ミニキャラ */
		image_delete( app, KEY_DIR_ANA_ALL3);			/* ミニキャラ */
		image_delete( app, KEY_DIR_30);			/* ミニキャラ */
		image_delete( app, KEY_DIR_ANA_ALL4);			/* ミニキャラ */

		if( app.gamPha == KEY_DIR_SC_DN )
		{
			app_image_delate( app );			/* 色々な画像を持っています */
		}
        
		image_delete( app, KEY_DIR_21);			/* '汎用メッセージウインドウ系'1ページ目 */
		image_delete( app, KEY_DIR_22);			/* '汎用メッセージウインドウ系'2ページ目 */

		image_delete( app, KEY_DIR_MENU);			/* 起動汎用メッセージ画像1 */
		image_delete( app, KEY_DIR_ASTER);			/* 起動汎用メッセージ画像2 */

		image_delete( app, KEY_SENSOR_INIT 	);			/* カジノ用画像 kaz_we.png */
		image_delete( app, KEY_DIR_ALL 	);			/* カジノ用画像 kaz_we1.png */
		image_delete( app, KEY_DIR_MAX	);			/* カジノ用画像 kaz_we2.png */

		// set.png, set1.png and the map character sets go in phases KEY_DIR_SC_DN and KEY_DIR_27.
		// Slots 1 and 2 are freed only in KEY_DIR_27.
		if( app.gamPha == KEY_DIR_SC_DN || app.gamPha == KEY_DIR_27 )
		{
			image_delete( app,  0);					/* マップ表示イメージセット set.png */

			image_delete( app, KEY_DIR_SC_UP);				/* マップ表示イメージセット set1.png */
			image_delete( app, 11);					/* ひし形マップキャラセット diacha.png */
			image_delete( app, KEY_DIR_MOVE);					/* マップ通常キャラセット chara.png */
			image_delete( app, KEY_DIR_ANA_ALL2);					/* マップ通常キャラセット chr3.png */
			image_delete( app, KEY_DIR_ANA_ALL);					/* マップ背景セット bg.png */
			image_delete( app, 57);
            
			if( app.gamPha == KEY_DIR_27)				/* 汎用画像ファイル */
			{
				image_delete( app,  1);					/* 汎用２イメージセット sys.png */
				image_delete( app,  2);					/* 汎用メニューバックイメージ mnu_bak.png */
			}
		}
        
        // The two font textures are unloaded and their references cleared in tex_font_res and
        // tex_tbl[198] and tex_tbl[199], so the collection below can reclaim them.
        for( var i = 0; i < 2; i ++ )
        {
            Resources.UnloadAsset(tex_font_res[ i ]);
            tex_font_res[ i ] = null;
            tex_tbl[ 198 + i ] = null;
        }
        
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
