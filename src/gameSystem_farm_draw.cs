/*
 * Draws the farm menu, handles leaving it, and checks whether any pot is ready to harvest. It also
 * runs the battle-character tween queues for colour, alpha, position, rotation and scale. Each
 * *_req_set method writes a request into the first free row of a KEY_DIR_16-row table on app,
 * where column 0 set to -1 marks a free row. The matching *_req_chk method, called once per frame,
 * first counts down the request's wait, then advances its elapsed counter until it reaches the
 * duration. At that point it snaps to the target and frees the row. A target index equal to
 * KEY_DIR_8 drives the camera fields _cam, _rot and field_of_view instead of a scene object.
 */
using UnityEngine;
using System;
public partial class gameSystem
{
			/// <summary>
			/// Draws one frame of the farm screen. When genCnt is 0 it shows the three-pot view;
			/// otherwise it shows the item list. Bit 0x20000000 of mnuFlg means a dialog is open:
			/// the screen is dimmed, the dialog is drawn, and the same bit is set in clrDrw.
			/// </summary>
			private void menu_farm_draw (GameLib app){
				int	a	;int	a1	;int	j	;int	l	;
	int	k	;int	m	;string	str	;int[]	x_tbl	=new int[]{KEY_DIR_28,101,KEY_DIR_16,62,KEY_DIR_11,96,14,KEY_DIR_ANA_ALL4};
	if(app.genCnt == 0){
	
	window_draw( app, 6, 8, 948, 102, 4, 1, 100 )
	;window_draw( app, 710, 110, 244, 74, 1, 2, 100 )
	;draw_ptn( app, 293, 751, 116 )
	;__setColor( app, 0x00FFFFFF )
	;setShadowColor( app, 0x00000000 )
	;draw_kazu_str_sub( app, sint_get( app, app.kakin_hensu, 0 ), 1, 892, 121, 1, 8, KEY_DIR_5 )
	;if( japan ){
		drawString_sub( app, "成長剤Ｚ", 752, 151, 8 )
		;draw_kazu_str_sub( app, get_have_item_num( app, 339, 1 ), 1, 892, 151, 1, 8, KEY_DIR_5 )
		;drawString_sub( app, "■　ＦＡＲＭ　■", 480, KEY_DIR_1, 9 )
		;drawString_sub( app, "植えたい鉢を選択して豆を植えると、一定時間で収穫出来ます。", 480, KEY_DIR_ASTER, 9 )
		;drawString_sub( app, "「すぐに収穫！！」を選択すると成長剤Ｚを消費してすぐに収穫も可能です。", 480, 79, 9 )
		;
	}
	else{
		drawString_sub( app, "Potion Z", 752, 151, 8 )
		;draw_kazu_str_sub( app, get_have_item_num( app, 339, 1 ), 1, 892, 151, 1, 8, KEY_DIR_5 )
		;drawString_sub( app, "The Farm: Select a plant pot and plant a bean. You will be able to", 480, KEY_DIR_1, 9 )
		;drawString_sub( app, "harvest it after a certain period of time. If you select 'Harvest now!',", 480, KEY_DIR_ASTER, 9 )
		;drawString_sub( app, "by using Growth Potion Z you will be able to harvest the fruit immediately.", 480, 79, 9 )
		;
	}
	// The three pots sit 280 px apart, so a1 is 116, 396 and 676.
	;for( a=0 ; a<3 ; a++ ){
	a1 = 116 + (a * 280)
	;window_draw( app, a1 - 2, 446, 160, 78, 4, 6, 100 )
	;draw_ptn( app, 318, a1 + 10, 294 )
	;if( app.selCurPos == a ){
	// Only the cursor pot's button is tinted with the colour from icade_col_par_get; the others
	// are drawn plainly.
	draw_ptn_sub2( app, 326, a1 - KEY_DIR_9, 536, 100, 100, 0, 100,( icade_col_par_get( ) ), 0, 0, 0, 0, 0, 0 )
	;}
	else{
	draw_ptn( app, 326, a1 - KEY_DIR_9, 536 )
	;}
	;if( app.sys_save[130+a] == 0 ){
	// Values from KEY_DIR_14 upward mean a bean is planted. The value minus KEY_DIR_14 picks the
	// growing sprite and the row of ueki_syuukaku_time; lower values show "Plant bean".
	if( app.scr_hensu[3594+a] >= KEY_DIR_14 ){
	draw_ptn( app, 328 + ( app.scr_hensu[3594+a] - KEY_DIR_14 ), a1 + 10 + KEY_DIR_7, 371 )
	;__setColor( app, 0x00FFFF00 )
	;if( japan ){
	drawString_sub( app, "残り時間", a1 - 2 + 80 + 5, 458, 9 )
	;}
	else{
	drawString_sub( app, "Time left", a1 - 2 + 80 + 5, 458, 9 )
	;}
	// The three fields from ueki_time_get are shown as two-digit groups, so 1, 5, 9 becomes
	// "01:05:09".
	j = ueki_time_get( app, a, 0 )
	;k = ueki_time_get( app, a, 1 )
	;m = ueki_time_get( app, a, 2 )
	;if( japan ){
	str = string.Format( "{0:D2}：{1:D2}：{2:D2}", j, k, m )
	;}
	else{
	str = string.Format( "{0:D2}:{1:D2}:{2:D2}", j, k, m )
	;}
	drawString_sub( app, str, a1 - 2 + 80 + 5, 488, 9 )
	;if( ( k == 0 ) && ( j == 0 ) && ( m == 0 ) ){
	if( ( app.farm_efe_set != 0 ) && ( req_efe_idx != 0 ) && ( a == app.selCurPos ) ){
	__setColor( app, 0x00FFFF00 )
	;setShadowColor( app, 0x00000000 )
	;if( japan ){
	drawString_sub( app, "収穫中・・・", a1 - KEY_DIR_9 + 105, 563, 9 )
	;}
	else{
	drawString_sub( app, "Harvesting...", a1 - KEY_DIR_9 + 105, 563, 9 )
	;}
	}
	else{
	draw_ptn( app, 339, a1 - KEY_DIR_9 + KEY_DIR_22, 559 )
	;}
	// A value below 100 draws the default sprite 321. Otherwise it is an item id, and
	// item_dat_tbl[id][1] picks both sprite 322+n and the x_tbl offset pair.
	if( app.scr_hensu[3597+a] < 100 ){
	draw_ptn( app, 321, a1 + 14, 181 )
	;
	}
	else{
	draw_ptn( app, 322 + item_dat_tbl[app.scr_hensu[3597+a]][1],a1 + 10 + x_tbl[item_dat_tbl[app.scr_hensu[3597+a]][1] * 2],294 - x_tbl[item_dat_tbl[app.scr_hensu[3597+a]][1] * 2 + 1] )
	;}
	// Registers touch region 14+a for this pot; here this happens even while a dialog is open.
	sys_key_req( 14 + a, a1 - KEY_DIR_9, 536, 211, 77, 1, 2 )
	;}
	else{
	draw_ptn( app, 338, a1 - KEY_DIR_9 + KEY_DIR_22, 543 )
	;l = j
	;if( ( k != 0 ) ||  ( m != 0 ) ){
	l = l + 1
	;}
	;if( japan ){
	str = "成長剤Ｚ" + get_str_large_num( app, l, 1 ) + "個"
	;drawString_sub( app, str, a1 - KEY_DIR_9 + 105, 578, 9 )
	;}
	else{
	str = "Growth Potion Z " + get_str_large_num( app, l, 1 ) + " "
	;drawString_sub( app, str, a1 - KEY_DIR_9 + 105, 578, 9 )
	;}
	// Compares the remaining time against three quarters of the full growth time, with the
	// division done before the multiply. A growth time of 8 gives 480/4*3 = 360; a growth time of
	// 5 gives 300/4 = 75 (truncated), times 3 = 225. More time left than that draws sprite 327,
	// otherwise sprite 320.
	if( ( j*60+k ) > ( ueki_syuukaku_time[app.scr_hensu[3594+a]-KEY_DIR_14]*60/4*3 ) ){
	draw_ptn( app, 327, a1 + 8 + KEY_DIR_ANA_ALL4, 326 )
	;}
	else{
	draw_ptn( app, 320, a1 - KEY_DIR_SC_UP + KEY_DIR_ANA_ALL2, 281 )
	;}
	// A growing pot only takes touches when no dialog is open.
	if( ( app.mnuFlg & 0x20000000 ) == 0 ){
	sys_key_req( 14 + a, a1 - KEY_DIR_9, 536, 211, 77, 1, 2 )
	;}
	}
	}
	else{
	__setColor( app, 0x00FFFFFF )
	;setShadowColor( app, 0x00000000 )
	;if( japan ){
	drawString_sub( app, "豆を植える", a1 - KEY_DIR_9 + 105, 563, 9 )
	;}
	else{
	drawString_sub( app, "Plant bean", a1 - KEY_DIR_9 + 105, 563, 9 )
	;}
	sys_key_req( 14 + a, a1 - KEY_DIR_9, 536, 211, 77, 1, 2 )
	;}
	}
	else{
	draw_ptn( app, 319, a1 - 1, 319 )
	;draw_ptn( app, 340, a1 - KEY_DIR_9 + KEY_DIR_22, 544 )
	;draw_ptn( app, 293, a1 - KEY_DIR_9 + 66, 577 )
	;__setColor( app, 0x00FFFFFF )
	;setShadowColor( app, 0x00000000 )
	;draw_kazu_str_sub( app, 50, 1, a1 - KEY_DIR_9 + 67 + 60, 579, 1, 8, KEY_DIR_5 )
	;if( ( app.mnuFlg & 0x20000000 ) == 0 ){
	sys_key_req( 14 + a, a1 - KEY_DIR_9, 536, 211, 77, 1, 2 )
	;}
	}
	}
	// The full 960x640 fill with 0x7F000000 dims everything drawn so far behind the dialog. selAsk
	// 1 is the yes/no question and selAsk 2 is the result message.
	;if( ( app.mnuFlg & 0x20000000 ) != 0 ){
	fillRectRGB( 0, 0, 960, 640, 0x7F000000, 0, 1 )
	;if( app.selAsk == 1 ){
	l = 2
	;string[] str_tbl = new string[l] ;
	if( app.selOpt == 1 ){
	// Recomputes the potion cost for the cursor pot with the same round-up rule, so the {0} in the
	// question matches the figure shown under the pot.
	j = ueki_time_get( app, app.selCurPos, 0 )
	;k = ueki_time_get( app, app.selCurPos, 1 )
	;m = ueki_time_get( app, app.selCurPos, 2 )
	;l = j
	;if( ( k != 0 ) ||  ( m != 0 ) ){
	l = l + 1
	;}
	;if( japan ){
	str_tbl[0] = string.Format( menu_sel_str_tbl[KEY_DIR_ANA_ALL4][0], l )
	;str_tbl[1] = menu_sel_str_tbl[KEY_DIR_ANA_ALL4][1]
	;sel_window_draw( app, 8, 205, str_tbl, menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL4], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	else{
	str_tbl[0] = string.Format( e_menu_sel_str_tbl[KEY_DIR_ANA_ALL4][0], l )
	;str_tbl[1] = e_menu_sel_str_tbl[KEY_DIR_ANA_ALL4][1]
	;sel_window_draw( app, 8, 205, str_tbl, e_menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL4], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	}
	else if( app.selOpt == 2 ){
	// selOpt 2 uses the KEY_SENSOR_INIT row of the question tables, the same option that later
	// reports a pot purchase.
	if( japan ){
	sel_window_draw( app, 8, 205, menu_sel_str_tbl[KEY_SENSOR_INIT],menu_sel_ans_str_tbl[KEY_SENSOR_INIT], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	else{
	sel_window_draw( app, 8, 205, e_menu_sel_str_tbl[KEY_SENSOR_INIT],e_menu_sel_ans_str_tbl[KEY_SENSOR_INIT], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	}
	}
	else if( app.selAsk == 2 ){
	// Result message window; it is dismissed through the full-screen touch region KEY_DIR_9
	// registered below.
	window_draw( app, 8, 205, 944, 230, 1, 5, 100 )
	;__setColor( app, 0x00FFFFFF )
	;setShadowColor( app, 0x00000000 )
	;if( japan ){
	if( app.selOpt == 1 ){
	drawString_sub( app, "成長剤Ｚで急速に成長した！", 480, 307, 9 )
	;}
	else if( app.selOpt == 2 ){
	drawString_sub( app, "植木鉢を購入しました！", 480, 307, 9 )
	;}
	}
	else{
	if( app.selOpt == 1 ){
	drawString_sub( app, "Growth Potion Z used for speedy ripening!", 480, 307, 9 )
	;}
	else if( app.selOpt == 2 ){
	drawString_sub( app, "Plant pot purchased!", 480, 307, 9 )
	;}
	}
	// The prompt sprite moves down through y 355 to 359, stepping every 4 ticks of sysTim, so it
	// cycles every 20 ticks.
	;draw_ptn( app, 225, 902, 355 + ((app.sysTim / 4) % 5) )
	;sys_key_req( KEY_DIR_9, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2 )
	;}
	// Set on every frame a dialog is open, in both views.
	app.clrDrw |= 0x20000000
	;}
	draw_2d_req_draw_sub( app, 3 )
	;}
	else{
	// Item list view. The two description lines come from rows (id<<1) and (id<<1)+1 of the
	// description table, so id 5 reads rows 10 and 11. They are skipped when the list is empty,
	// since have_item_list[itemIdx] would have no item to show.
	window_draw( app, 6, 8, 948, 74, 4, 1, 100 )
	;if( app.have_item_list_max != 0 ){
	__setColor( app, 0x00FFFFFF )
	;setShadowColor( app, 0x00000000 )
	;for( a=0 ; a<2 ; a++ ){
	if( japan ){
	drawString_sub( app, get_quest_setumei_chg( app, item_setumei_tbl[(app.have_item_list[app.itemIdx]<<1)+a]), 480, KEY_DIR_2 +a*KEY_DIR_16, 9 )
	;}
	else{
	drawString_sub( app, get_quest_setumei_chg( app, e_item_setumei_tbl[(app.have_item_list[app.itemIdx]<<1)+a]), 480, KEY_DIR_2 +a*KEY_DIR_16, 9 )
	;}
	}
	}
	// While the confirmation is open, the list is drawn with arguments 2,0,0,-1 instead of
	// 0,0,0,14 and is dimmed beneath the question.
	if( ( app.mnuFlg & 0x20000000 ) != 0 ){
	if( japan ){
	item_list_draw2( app, 69,156, 400,76, 421,82, app.have_item_list, item_nam_tbl, app.itemIdxSta, 10, app.have_item_list_max,2, app.itemIdx, 2,0,0, -1 )
	;}
	else{
	item_list_draw2( app, 69,156, 400,76, 421,82, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 10, app.have_item_list_max,2, app.itemIdx, 2,0,0, -1 )
	;}
	fillRectRGB( 0, 0, 960, 640, 0x7F000000, 0, 1 )
	;if( japan ){
	sel_window_draw( app, 8, 205, menu_sel_str_tbl[KEY_DIR_ANA_ALL3],menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL3], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	else{
	sel_window_draw( app, 8, 205, e_menu_sel_str_tbl[KEY_DIR_ANA_ALL3],e_menu_sel_ans_str_tbl[KEY_DIR_ANA_ALL3], 2, app.selOdr, KEY_DIR_7, 0 )
	;}
	app.clrDrw |= 0x20000000
	;}
	else{
	if( japan ){
	item_list_draw2( app, 69,156, 400,76, 421,82, app.have_item_list, item_nam_tbl, app.itemIdxSta, 10, app.have_item_list_max, 2, app.itemIdx, 0,0,0, 10+4 )
	;}
	else{
	item_list_draw2( app, 69,156, 400,76, 421,82, app.have_item_list, e_item_nam_tbl, app.itemIdxSta, 10, app.have_item_list_max, 2, app.itemIdx, 0,0,0, 10+4 )
	;}
	}
	}
	}
		/// <summary>
		/// Handles back input in three steps. An open dialog is closed first by clearing the mnuFlg
		/// bit. Otherwise a nonzero genCnt steps back one level. At genCnt 0 the menu is left:
		/// soft-key state and title are reset, selection returns to selMnu, image KEY_DIR_31 is
		/// dropped, and unloading is requested. syuukaku_time_err_chk runs in every case.
		/// </summary>
		private void menu_farm_ret (GameLib app){
			if( ( app.mnuFlg & 0x20000000 ) != 0 ){
	app.mnuFlg = app.mnuFlg & ~0x20000000
	;}
	else{
	if( app.genCnt != 0 ){
	app.genCnt--
	;}
	else{
	app.sftKeyChg = 3
	;app.sftKeyChg2 = 0
	;app.sub_cock_draw_cancel_flg = 0
	;app.genCnt = 0
	;if( japan ){
	app.menu_title = "MENU"
	;}
	else{
	app.menu_title = "Menu"
	;}
	sel_ctrl_sub_init( app, 2, app.selMnu, KEY_DIR_SC_UP,6,1 )
	;kill_menu(  )
	;image_delete( app, KEY_DIR_31 )
	;GSYS.res_unload_req_flg = 1
	;System.GC.Collect()
	;System.GC.WaitForPendingFinalizers()
	;System.GC.Collect()
	;}
	}
	syuukaku_time_err_chk( app )
	;}
		/// <summary>
		/// Returns 1 as soon as one usable, planted pot has all three time fields at zero, the same
		/// test the draw code uses for "ready"; otherwise it returns 0.
		/// </summary>
		private int farm_syuukaku_chk (GameLib app){
			int	i	;int	w;int	j;int	k;int	m;w = 0
	;for( i=0 ; i<3 ; i++ ){
	if( ( app.sys_save[130+i] == 0 ) && ( app.scr_hensu[3594+i] >= KEY_DIR_14 ) ){
	j = ueki_time_get( app, i, 0 )
	;k = ueki_time_get( app, i, 1 )
	;m = ueki_time_get( app, i, 2 )
	;if( ( k == 0 ) && ( j == 0 ) && ( m == 0 ) ){
	w = 1
	;break
	;}
	}
	}
	return w
	;}
		private void set_3d_camera (GameLib app, int type , int mode , int time , int wait ){
			set_3d_camera_sub( app, type, mode, time, wait, Vector3.zero )
	;}
		/// <summary>
		/// Loads position, Euler angles and field of view from row type of btl_cam_dat. This
		/// happens only when type differs from btl_gcam_type, so repeating the same type does not
		/// reset a camera that has since been moved.
		/// </summary>
		private void set_3d_camera_sub (GameLib app, int type , int mode , int time , int wait , Vector3 ofs_tvec){
			float	b	;if( app.btl_gcam_type != type ){
	b = ( 0 )
	;_cam.x = btl_cam_dat[type,0] + b
	;_cam.y = btl_cam_dat[type,1] + b
	;_cam.z = btl_cam_dat[type,2] + b
	;_rot = Quaternion.Euler( btl_cam_dat[type,3], btl_cam_dat[type,4], btl_cam_dat[type,5] )
	;field_of_view = btl_cam_dat[type,6]
	;app.btl_gcam_type = type
	;}
	}
		/// <summary>
		/// Area numbers start at 4, so subtracting 4 gives the table index. size 4 writes that cell
		/// and the cell three further on, so area 5 writes indices 1 and 4. size 2 fills all nine
		/// cells, and any other size writes one cell.
		/// </summary>
		private void area_emy_idx_set (GameLib app, int area , int idx , int size ){
			area = (area - 4)
	;if( size == 4 ){
	app.area_emy_idx_tbl[area] = ( sbyte )( idx )
	;app.area_emy_idx_tbl[area+3] = ( sbyte )( idx )
	;
	}
	else if( size == 2 ){
	for( int i=0 ; i<9 ; i++ ){
	app.area_emy_idx_tbl[i] = ( sbyte )( idx )
	;}
	}
	else{
	app.area_emy_idx_tbl[area] = ( sbyte )( idx )
	;}
	;}
		/// <summary>
		/// Returns 1 if a free cell is found for the size, checked with area_chr_chk(...,1)==0.
		/// Cells 0 to 8 are scanned, skipping every i%3==2, and sizes 4 and 2 only scan the first
		/// six. size 4 also needs i in 0 to 2 and the cell three further on to be free; size 1
		/// never accepts cell 7. Finding a cell breaks early, so i != c means success.
		/// </summary>
		private int area_free_chk (GameLib app, int size , int cnt){
			int w = 0 ;
	int i	;
	int	c	=	9 ;if( ( size == 4 ) || ( size == 2 ) ){
	c = 6
	;}
	for( i=0 ; i<c ; i++ ){
	if( ( i % 3 ) != 2 ){
	if( size == 4 ){
	if( ( ( i / 3 ) == 0 ) && ( area_chr_chk( app, 4+i, 1 ) == 0 ) && ( area_chr_chk( app, 4+i+3, 1 ) == 0 ) ){
	break
	;}
	}
	else if( size == 1 ){
	if( ( i != 7 ) && ( area_chr_chk( app, 4+i, 1 ) == 0 ) ){
	break
	;}
	}
	else{
	if( area_chr_chk( app, 4+i, 1 ) == 0 ){
	break
	;}
	}
	}
	}
	if( i != c ){
	w = 1
	;}
	return w
	;}
		/// <summary>
		/// Clears entries matching idx, or every entry when idx is -1, but only in indices 0 to 3.
		/// </summary>
		private void area_data_del (GameLib app, int idx ){
			int	i	;for( i=0 ; i<4 ; i++ ){
	if( ( app.area_emy_idx_tbl[i] == idx ) || ( idx == -1 ) ){
	app.area_emy_idx_tbl[i] = -1
	;}
	}
	}
		/// <summary>
		/// Columns are: 0 character, 1 to 3 target RGB on a 0 to 255 scale, 4 duration in frames, 5
		/// wait, 6 elapsed. When every row is taken, the request is dropped without notice.
		/// </summary>
		private void btl_chr_color_req_set (GameLib app, int idx , int r , int g , int b , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_color_req[a, 0] == -1 ){
	app.btl_chr_color_req[a, 0] = ( short )( idx )
	;app.btl_chr_color_req[a, 1] = ( short )( r )
	;app.btl_chr_color_req[a, 2] = ( short )( g )
	;app.btl_chr_color_req[a, 3] = ( short )( b )
	;app.btl_chr_color_req[a, 4] = ( short )( time )
	;app.btl_chr_color_req[a, 5] = ( short )( wait )
	;app.btl_chr_color_req[a, 6] = ( 0 )
	;break
	;}
	}
	}
		/// <summary>
		/// btl_chr_col is left unchanged until the fade ends, so the lerp base stays fixed and the
		/// fade is linear. With duration 10 and elapsed 5, rate is 0.5. On completion the target is
		/// stored (only when b &lt; btl_chr_max) and the row is freed. The colour is pushed through
		/// g3d_col_set_chr on every active frame.
		/// </summary>
		private void btl_chr_color_req_chk (GameLib app){
			int	a	;int	b	;Color	wrk_col	;float	time	;float	rate	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_color_req[a, 0] != -1 ){
	if( app.btl_chr_color_req[a, 5] == 0 ){
	b = app.btl_chr_color_req[a, 0]
	;time = 1.0f / app.btl_chr_color_req[a, 4]
	;rate = ( float )( time * app.btl_chr_color_req[a, 6] )
	;wrk_col = new Color( app.btl_chr_col[b, 0], app.btl_chr_col[b, 1], app.btl_chr_col[b, 2], app.btl_chr_alpha[b] / 100.0f )
	;Color	tmp_col = new Color( app.btl_chr_color_req[a, 1] / 255.0f, app.btl_chr_color_req[a, 2] / 255.0f, app.btl_chr_color_req[a, 3] / 255.0f, app.btl_chr_alpha[b] / 100.0f ) ;wrk_col = Color.Lerp( wrk_col, tmp_col, rate )
	;if( app.btl_chr_color_req[a, 6] >= app.btl_chr_color_req[a, 4] ){
	if( b < app.btl_chr_max ){
	app.btl_chr_col[b, 0] = tmp_col.r
	;app.btl_chr_col[b, 1] = tmp_col.g
	;app.btl_chr_col[b, 2] = tmp_col.b
	;}
	app.btl_chr_color_req[a, 0] = -1
	;app.btl_chr_color_req[a, 1] = -1
	;app.btl_chr_color_req[a, 2] = -1
	;app.btl_chr_color_req[a, 3] = -1
	;app.btl_chr_color_req[a, 4] = -1
	;app.btl_chr_color_req[a, 5] = -1
	;app.btl_chr_color_req[a, 6] = 0
	;}
	else{
	app.btl_chr_color_req[a, 6]++;
	}
	g3d_col_set_chr( app, b, wrk_col.r, wrk_col.g, wrk_col.b, app.btl_chr_alpha[b] / 100.0f, 0 )
	;}
	else{
	app.btl_chr_color_req[a, 5]--;
	}
	}
	}
	}
		/// <summary>
		/// Alpha uses a 0 to 100 scale; columns are 0 character, 1 target, 2 duration, 3 wait, 4
		/// elapsed.
		/// </summary>
		private void btl_chr_alpha_req_set (GameLib app, int idx , int alpha , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_alpha_req[a, 0] == -1 ){
	app.btl_chr_alpha_req[a, 0] = ( short )( idx )
	;app.btl_chr_alpha_req[a, 1] = ( short )( alpha )
	;app.btl_chr_alpha_req[a, 2] = ( short )( time )
	;app.btl_chr_alpha_req[a, 3] = ( short )( wait )
	;app.btl_chr_alpha_req[a, 4] = ( 0 )
	;break
	;}
	}
	}
		private void btl_chr_alpha_req_chk (GameLib app){
			int	a	;int	b	;int	c	;float	aa;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_alpha_req[a, 0] != -1 ){
	if( app.btl_chr_alpha_req[a, 3] == 0 ){
	c = app.btl_chr_alpha_req[a, 0]
	;if( c < app.btl_chr_max ){
	// Integer interpolation from the unchanged stored alpha. Start 100, target 0, duration 4,
	// elapsed 1 gives b = -25, so aa = 0.75. Characters at or above btl_chr_max start from 100.
	b = (app.btl_chr_alpha_req[a, 1] - app.btl_chr_alpha[c]) * app.btl_chr_alpha_req[a, 4] / app.btl_chr_alpha_req[a, 2]
	;aa = ( ( app.btl_chr_alpha[c] + b ) ) / 100.0f
	;}
	else{
	b = (app.btl_chr_alpha_req[a, 1] - (100)) * app.btl_chr_alpha_req[a, 4] / app.btl_chr_alpha_req[a, 2]
	;aa = ( ( (100) + b ) ) / 100.0f
	;}
	if( app.btl_chr_alpha_req[a, 4] >= app.btl_chr_alpha_req[a, 2] ){
	aa = ( ( app.btl_chr_alpha_req[a, 1] ) ) / 100.0f
	;if( c < app.btl_chr_max ){
	app.btl_chr_alpha[c] = app.btl_chr_alpha_req[a, 1]
	;}
	app.btl_chr_alpha_req[a, 0] = -1
	;app.btl_chr_alpha_req[a, 1] = -1
	;app.btl_chr_alpha_req[a, 2] = -1
	;app.btl_chr_alpha_req[a, 3] = -1
	;app.btl_chr_alpha_req[a, 4] = 0
	;}
	else{
	app.btl_chr_alpha_req[a, 4]++;
	}
	g3d_col_set_chr( app, c, app.btl_chr_col[c, 0], app.btl_chr_col[c, 1], app.btl_chr_col[c, 2], aa, 0 )
	;}
	else{
	app.btl_chr_alpha_req[a, 3]--;
	}
	}
	}
	}
		/// <summary>
		/// The target goes in reqf[a,0]. The start point is captured by the check on its first
		/// active frame, not here. fov is kept as a short scaled by 100.
		/// </summary>
		private void btl_chr_trans_req_set (GameLib app, int idx , Vector3 vec , float fov , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_trans_req[a, 0] == -1 ){
	app.btl_chr_trans_req[a, 0] = ( short )( idx )
	;app.btl_chr_trans_req[a, 1] = ( short )( time )
	;app.btl_chr_trans_req[a, 2] = ( short )( wait )
	;app.btl_chr_trans_req[a, 4] = ( short )( fov * 100.0f )
	;app.btl_chr_trans_req[a, 3] = ( 0 )
	;app.btl_chr_trans_reqf[a, 0] = vec
	;app.btl_chr_trans_reqf[a, 1].x = 0.0f
	;app.btl_chr_trans_reqf[a, 1].y = 0.0f
	;app.btl_chr_trans_reqf[a, 1].z = 0.0f
	;app.chr_move_flg = true
	;break
	;}
	}
	}
		/// <summary>
		/// The start position is taken on the first active frame from kp_cam (camera) or the
		/// object's current position. Players map through scr_hensu[269+c], and others map to 9 + c
		/// - btl_ply_max. For the camera, column 5 stores the per-frame fov step ×100, truncated to
		/// a short.
		/// </summary>
		private void btl_chr_trans_req_chk (GameLib app){
			int	a	;int	b	;int	c	;float	time;float	rate;int	idx	=	0	;Vector3	vec	=new Vector3(0,0,0);for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_trans_req[a, 0] != -1 ){
	app.chr_move_flg = true
	;if( app.btl_chr_trans_req[a, 2] == 0 ){
	c = app.btl_chr_trans_req[a, 0]
	;if( c == KEY_DIR_8 ){
	if( app.btl_chr_trans_req[a, 3] == 0 ){
	app.btl_chr_trans_reqf[a, 1] = app.kp_cam
	;app.btl_chr_trans_req[a, 5] = ( short )( ( app.btl_chr_trans_req[a, 4] - field_of_view * 100.0f ) / app.btl_chr_trans_req[a, 1] )
	;}
	}
	else{
	if( c < app.btl_ply_max ){
	idx = 0 + app.scr_hensu[269+c]
	;}
	else{
	idx = 9 + c - app.btl_ply_max
	;}
	if( ( app.btl_chr_trans_req[a, 3] == 0 ) && ( GSYS.cobj_data_obj[idx] != null ) ){
	app.btl_chr_trans_reqf[a, 1] = GSYS.cobj_data_obj[idx].transform.position
	;}
	}
	time = 1.0f / app.btl_chr_trans_req[a, 1]
	;rate = 0.0f
	;for( b=0 ; b<app.btl_chr_trans_req[a, 3] ; b++ ){
	rate += ( time * 1.5f - (time * b) / app.btl_chr_trans_req[a, 1] )
	;}
	vec = Vector3.Lerp( app.btl_chr_trans_reqf[a, 1], app.btl_chr_trans_reqf[a, 0], rate )
	;if( c == KEY_DIR_8 && app.btl_chr_trans_req[a, 5] != 0 ){
	time = app.btl_chr_trans_req[a, 5] / 100.0f
	;field_of_view += time
	;}
	if( app.btl_chr_trans_req[a, 3] >= app.btl_chr_trans_req[a, 1] ){
	vec = app.btl_chr_trans_reqf[a, 0]
	;if( c == KEY_DIR_8 ){
	// Setting the stored target exactly undoes any drift from the truncated per-frame fov steps.
	field_of_view = app.btl_chr_trans_req[a, 4] / 100.0f
	;}
	app.btl_chr_trans_req[a, 0] = -1
	;app.btl_chr_trans_req[a, 1] = -1
	;app.btl_chr_trans_req[a, 2] = -1
	;app.btl_chr_trans_req[a, 3] = -1
	;app.btl_chr_trans_reqf[a, 0].x = 0.0f
	;app.btl_chr_trans_reqf[a, 0].y = 0.0f
	;app.btl_chr_trans_reqf[a, 0].z = 0.0f
	;app.btl_chr_trans_reqf[a, 1].x = 0.0f
	;app.btl_chr_trans_reqf[a, 1].y = 0.0f
	;app.btl_chr_trans_reqf[a, 1].z = 0.0f
	;}
	else{
	// chr_move_flg stays true on every frame any row is active.
	app.btl_chr_trans_req[a, 3]++;
	}
	if( c == KEY_DIR_8 ){
	_cam = vec
	;}
	else if( GSYS.cobj_data_obj[idx] != null ){
	GSYS.cobj_data_obj[idx].transform.position = vec
	;}
	}
	else{
	app.btl_chr_trans_req[a, 2]--;
	}
	}
	}
	}
		private void btl_chr_rotate_req_set (GameLib app, int idx , Vector3 vec , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_rotate_req[a, 0] == -1 ){
	app.btl_chr_rotate_req[a, 0] = ( short )( idx )
	;app.btl_chr_rotate_req[a, 1] = ( short )( time )
	;app.btl_chr_rotate_req[a, 2] = ( short )( wait )
	;app.btl_chr_rotate_req[a, 3] = ( 0 )
	;app.btl_chr_rotate_reqf[a, 0] = Quaternion.Euler( vec )
	;app.btl_chr_rotate_reqf[a, 1] = Quaternion.identity
	;app.chr_move_flg = true
	;break
	;}
	}
	}
		/// <summary>
		/// Same as btl_chr_rotate_req_set, but takes a ready-made quaternion instead of Euler
		/// angles.
		/// </summary>
		private void btl_chr_rotate_req_set2 (GameLib app, int idx , Quaternion qua , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_rotate_req[a, 0] == -1 ){
	app.btl_chr_rotate_req[a, 0] = ( short )( idx )
	;app.btl_chr_rotate_req[a, 1] = ( short )( time )
	;app.btl_chr_rotate_req[a, 2] = ( short )( wait )
	;app.btl_chr_rotate_req[a, 3] = ( 0 )
	;app.btl_chr_rotate_reqf[a, 0] = qua
	;app.btl_chr_rotate_reqf[a, 1] = Quaternion.identity
	;app.chr_move_flg = true
	;break
	;}
	}
	}
		/// <summary>
		/// Uses the same slot layout, start capture and ease-out rate as the position check, with
		/// Quaternion.Lerp (clamped). The start comes from kp_qua for the camera or the object's
		/// rotation, and completion snaps to the target.
		/// </summary>
		private void btl_chr_rotate_req_chk (GameLib app){
			int	a	;int	b	;int	c	;int	idx	=	0	;float	time	;float	rate	;Quaternion	a_qua	=Quaternion.identity;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_rotate_req[a, 0] != -1 ){
	app.chr_move_flg = true
	;if( app.btl_chr_rotate_req[a, 2] == 0 ){
	c = app.btl_chr_rotate_req[a, 0]
	;if( c == KEY_DIR_8 ){
	if( app.btl_chr_rotate_req[a, 3] == 0 ){
	app.btl_chr_rotate_reqf[a, 1] = app.kp_qua
	;}
	}
	else{
	if( c < app.btl_ply_max ){
	idx = 0 + app.scr_hensu[269+c]
	;}
	else{
	idx = 9 + c - app.btl_ply_max
	;}
	if( ( app.btl_chr_rotate_req[a, 3] == 0 ) && ( GSYS.cobj_data_obj[idx] != null ) ){
	app.btl_chr_rotate_reqf[a, 1] = GSYS.cobj_data_obj[idx].transform.rotation
	;}
	}
	time = 1.0f / app.btl_chr_rotate_req[a, 1]
	;rate = 0.0f
	;for( b=0 ; b<app.btl_chr_rotate_req[a, 3] ; b++ ){
	rate += ( time * 1.5f - (time * b) / app.btl_chr_rotate_req[a, 1] )
	;}
	a_qua = Quaternion.Lerp( app.btl_chr_rotate_reqf[a, 1], app.btl_chr_rotate_reqf[a, 0], rate )
	;if( app.btl_chr_rotate_req[a, 3] >= app.btl_chr_rotate_req[a, 1] ){
	a_qua = app.btl_chr_rotate_reqf[a, 0]
	;app.btl_chr_rotate_req[a, 0] = -1
	;app.btl_chr_rotate_req[a, 1] = -1
	;app.btl_chr_rotate_req[a, 2] = -1
	;app.btl_chr_rotate_req[a, 3] = -1
	;app.btl_chr_rotate_reqf[a, 0] = Quaternion.identity ;app.btl_chr_rotate_reqf[a, 1] = Quaternion.identity ;}
	else{
	app.btl_chr_rotate_req[a, 3]++;
	}
	if( c == KEY_DIR_8 ){
	_rot = a_qua
	;}
	else if( GSYS.cobj_data_obj[idx] != null ){
	GSYS.cobj_data_obj[idx].transform.rotation = a_qua
	;}
	}
	else{
	app.btl_chr_rotate_req[a, 2]--;
	}
	}
	}
	}
		/// <summary>
		/// Stores the target scale as an integer. The starting scale is btl_chr_scale[idx,0] ×100,
		/// read at request time rather than on the first active frame.
		/// </summary>
		private void btl_chr_scale_req_set (GameLib app, int idx , int scale , int time , int wait ){
			int	a	;for( a=0 ; a<KEY_DIR_16 ; a++ ){
	if( app.btl_chr_scale_req[a, 0] == -1 ){
	app.btl_chr_scale_req[a, 0] = ( short )( idx )
	;app.btl_chr_scale_req[a, 1] = ( short )( time )
	;app.btl_chr_scale_req[a, 2] = ( short )( wait )
	;app.btl_chr_scale_req[a, 3] = ( 0 )
	;app.btl_chr_scale_req[a, 4] = ( short )( scale )
	;app.btl_chr_scale_req[a, 5] = ( short )( app.btl_chr_scale[idx,0] * 100.0f )
	;app.chr_move_flg = true
	;break
	;}
	}
	}
}
