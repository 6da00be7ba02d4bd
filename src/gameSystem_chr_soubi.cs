/*
 * Draws the character skill menu and supports the equipment screen, all through shared `GameLib`
 * state, mainly the `scr_hensu` array and `have_item_list`. `chr_skill_draw` reads the menu mode
 * and focus fields and lays out, in order, the attribute button row, the page indicator, the
 * description or status strip, the item list, the scroll arrows and an optional world map overlay.
 * `get_skill_icon` maps a skill number to an icon pattern through range rows, and `player_num_get`
 * counts filled party slots. `soubi_para_draw` previews stat changes by trial-equipping a
 * candidate with `item_soubi_sub`, diffing the stat sums and re-equipping the old item.
 * `saikyou_soubi_set` scores each listed candidate the same way and equips the best one.
 */
using UnityEngine;

public partial class gameSystem{
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------

	// キャラクター戦闘スキル全体表示
	private void chr_skill_draw( GameLib app, int m_mode )
		{
		// Draws one frame of the skill list; m_mode sets the layout and which focus fields
		// (selSys, selPos, selOptSta) decide highlighting, and nothing here handles input beyond
		// registering touch areas.
		int		i;
		
		int		chr=0;
		int		x=0;
		int		y=0;
		int		add=0;
		int		col=0;
		int		col_on=0;
		// Set only in mode 1 and passed straight to item_list_draw2.
		int		show_detail=0;	// 表示追加フラグ

		// When this stays 0, col_on becomes 2 further down, so the list is drawn in its third
		// colour state.
		int		left_ok_flg	=0		;
		// page_size is the number of rows per page, used for the page count and for deciding
		// whether scroll arrows appear; a yoko_size of 10 or 11 switches item_list_draw2 to the
		// wide single-column layout.
		int		page_size	=8		;	
		int		yoko_size	=1		;

		// zoku_wep_tbl is indexed by use_zoku_tbl[i] for attribute buttons, while zoku_dwp_tbl is
		// indexed by chr for the extra button, so chr must be 0 to 3 here.
		int[] zoku_wep_tbl={		75	,76		,77		,78 };
		int[] zoku_dwp_tbl={	KEY_SENSOR_INIT,KEY_DIR_ALL	,KEY_DIR_MAX,	57};
		
		// The party slot value is read from the block starting at 269, offset by show_chr;
		// player_num_get scans the same six slots.
		chr = app.scr_hensu[269+app.show_chr];
		
		if((m_mode==0)||(m_mode==1))
			{	
			left_ok_flg = 1;
			if(m_mode==0)
				{
				yoko_size = 2;
				// The mnuFlg bit 0x2000 turns off left_ok_flg in modes 0 and 4 only.
				if((app.mnuFlg & 0x2000)!=0)
					{left_ok_flg=0;}
				}
			else if(m_mode==1)
				{
				show_detail=1;
				if(app.item_show_mode==6)
					{
					// 10+1 gives 11, which selects the wide layout in every item_list_draw2 branch
					// below.
					yoko_size = 10+1;
					page_size = 3;
					}
				else if(app.selGrp < app.use_zoku_max)
					{
					yoko_size = 2;
					}
				}
			}
		else if(m_mode==4)
			{
			page_size	=  8;
			yoko_size	=  3;
			if(app.selSys==2)
				{
				yoko_size	=  10+1;
				page_size	=  6;
				}

			left_ok_flg = 1;
			if((app.mnuFlg & 0x2000)!=0)
				{left_ok_flg=0;}
			}
		else if(m_mode==14)
			{
			yoko_size = 6+4;
			page_size = 6;
			left_ok_flg = 1;
			}
		else if(m_mode==15)
			{
			yoko_size = 18;
			page_size = 8;
			left_ok_flg = 1;
			}
		
		if(m_mode==1)
			{
			// Mode 1 shows use_zoku_max attribute buttons plus one extra; a second extra button,
			// drawn with pattern 68, appears only for chr 0 when scr_hensu[KEY_DIR_6] reaches
			// KEY_ALL_WORK_IDX.
			int m_com_size = app.use_zoku_max+1;	// デフォルト値
			if((chr == 0)&&(app.scr_hensu[KEY_DIR_6]>=KEY_ALL_WORK_IDX))
				{
				m_com_size = app.use_zoku_max+2;
				}

			for(i=0;i<m_com_size;i+=1)
				{
				col = 100;
				add =100;
				// The row is shifted left by (count-1)*KEY_DIR_ASTER from 448 and then steps 95 px
				// per button, so adding a button moves the whole row left.
				x = ((448-(m_com_size-1) *KEY_DIR_ASTER) )	;
				y = (559)	;

				// The selected button gets an 80x80 frame drawn 6 px up and left of its icon; the
				// pulsing colour is used only while sys_save[KEY_DIR_17] is set and focus is on
				// the button row (selSys 0).
				if(i==app.selGrp)
					{
					if((app.sys_save[KEY_DIR_17]!=0)&&(app.selSys==0))
						{col = icade_col_par_get();}
					window_draw( app, x+ i*95           -6, y -6, 80, 80, SYS_KEY_BUTTON_ON, 11, 100 );
					}

				if(app.use_zoku_max==i)
					{
					draw_ptn_sub2( app, zoku_dwp_tbl[chr], (x+ i*95), y, (add), add,0 , 100, col,0,0,0,0,0,0);
					// Button i registers touch id 14+i, sized from the pattern size scaled by add
					// percent, which is 100 here and so leaves the size unchanged.
					sys_key_req( 14+i, (x+ i*95), y, (get_ptn_width(app,zoku_dwp_tbl[chr])*add/100), (get_ptn_height(app,zoku_dwp_tbl[chr])*add/100),1,2);
					}
				else if(app.use_zoku_max+1==i)
					{
					draw_ptn_sub2( app, 68, (x+ i*95), y, (add), add,0 , 100, col,0,0,0,0,0,0);
					sys_key_req( 14+i, (x+ i*95), y, (get_ptn_width(app,zoku_dwp_tbl[chr])*add/100), (get_ptn_height(app,zoku_dwp_tbl[chr])*add/100),1,2);
					}
				else
					{
					draw_ptn_sub2( app, zoku_wep_tbl[app.use_zoku_tbl[i]], (x+ i*95), y, (add), add,0 , 100, col,0,0,0,0,0,0);
					sys_key_req( 14+i, (x+ i*95), y,( get_ptn_width(app,zoku_wep_tbl[app.use_zoku_tbl[i]])*add/100), (get_ptn_height(app,zoku_wep_tbl[app.use_zoku_tbl[i]])*add/100),1,2);
					}
				}
			draw_ptn( app, 90, 10, 550);
			}
		else
			{
			// Outside mode 1, the button row is skipped in mode 14 and in mode 4 once selSys is 2
			// or more.
			if(( m_mode!=4 ) || (app.selSys<2))
				{
				if( m_mode!=14)
					{
					// Only mode 4 adds the extra button; in other modes the loop stops before i
					// reaches use_zoku_max, so only attribute buttons appear.
					int m_com_size=app.use_zoku_max;
					if(m_mode==4)
						{
						 m_com_size=app.use_zoku_max+1;
						}
					for(i=0;i<m_com_size;i+=1)
						{
						//下ステータス
						col = 100;
						add =100;
						// This row steps 96 px instead of 95 and sits at y KEY_DIR_6.
						x = ((446-(m_com_size-1) *KEY_DIR_SHARP) )	;
	 					y = (KEY_DIR_6)	;

						if(i==app.selGrp)
							{
							if(app.sys_save[KEY_DIR_17]!=0)
								{
								if(((m_mode!=4)&&(app.selSys==0)) || ((m_mode==4)&&(app.selPos==2)) )
									{
									if(app.dialogFlg==0)
										{col = icade_col_par_get();}
									else {col = icade_col_par_get_sub(1,app.diaTim);}
									}
								}
							window_draw( app, x+ i*96           -6, y -6, 80, 80, SYS_KEY_BUTTON_ON, 11, 100 );
							}

						if(app.use_zoku_max==i)
							{
							draw_ptn_sub2( app,zoku_dwp_tbl[chr] , (x+ i*96), y, (add), add,0 , 100, col,0,0,0,0,0,0);
							// Touch areas are registered only while none of the mnuFlg bits in
							// 0x8102080 are set, no dialog is open and the menu is not sliding, so
							// buttons stay visible but cannot be tapped during those states.
							if((app.mnuFlg & 0x8102080)==0 && (app.dialogFlg==0) && (app.menu_pos_spd_x==0) )
								{
								sys_key_req( 14+i, (x+ i*96), y, (get_ptn_width(app,zoku_dwp_tbl[chr])*add/100), (get_ptn_height(app,zoku_dwp_tbl[chr])*add/100),1,2);
								}
							}
						else
							{
							draw_ptn_sub2( app, zoku_wep_tbl[app.use_zoku_tbl[i]], (x+ i*96), y, (add), add,0 , 100, col,0,0,0,0,0,0);
							if((app.mnuFlg & 0x8102080)==0 && (app.dialogFlg==0)  && (app.menu_pos_spd_x==0) )
								{
								sys_key_req( 14+i, (x+ i*96), y,( get_ptn_width(app,zoku_wep_tbl[app.use_zoku_tbl[i]])*add/100), (get_ptn_height(app,zoku_wep_tbl[app.use_zoku_tbl[i]])*add/100),1,2);
								}
							}
						}
					draw_ptn( app, 90, 10, 550);
					}
				}
			}

		// The page indicator follows the same mode rules as the button row, and is also hidden in
		// mode 1 when selBtl is 99.
		if(( m_mode!=4 ) || (app.selSys<2))
			{
			if( m_mode!=14)
				{
				if(m_mode!=1 || app.selBtl!=99)
					{
					if(app.menu_flick_jump_idx>=0)
						{
						// The page count is rounded up, e.g. 17 items at 8 per page gives (17+7)/8
						// = 3; during a flick jump the page comes from menu_flick_jump_idx with no
						// slide offset, otherwise from itemIdxSta with menu_pos_add_x.
						page_window_draw( app, 480, 184, KEY_DIR_14, KEY_DIR_22, ((app.have_item_list_max+page_size-1)/(page_size)) -0, (app.menu_flick_jump_idx/page_size)-0, 0, 960);
						}
					else
						{
						page_window_draw( app, 480, 184, KEY_DIR_14, KEY_DIR_22, ((app.have_item_list_max+page_size-1)/(page_size)) -0, (app.itemIdxSta/page_size)-0, app.menu_pos_add_x, 960);
						}
					}
				}
			}
		window_draw( app, 6, 102, 948, 74, 4, 1, 100);
		// Registers drag area 0 over the whole screen, offset by the screen origin.
		drag_area_set( 0, -screen_ofx, -screen_ofy, (screen_width), (screen_height), 0,0,0,0,0,0,0,0);

		// The strip above the list is filled only when the list has entries and no slide is in
		// progress, which also keeps itemIdx a valid list index.
		if((app.have_item_list_max>0)&&(app.menu_pos_spd_x==0))
			{			
			// The text appears only while the list has focus (selSys 1, or selPos 1 in mode 4); in
			// mode 4 with a wide layout, an entry value of 0 hides it.
			if(( m_mode!=4 && app.selSys==1)||( m_mode==4 && app.selPos==1 && (  ((yoko_size!=11) && (yoko_size!=10))||(app.have_item_list[app.itemIdx]!=0))  ) )
				{
				__setColor( app,  16777215);
				setShadowColor( app,  0);
		
				// A non-negative entry shows two description lines taken from rows entry*2 and
				// entry*2+1 and passed through skl_setumei_chk; a negative entry shows a status
				// summary, and only for chr 1.
				if(app.have_item_list[app.itemIdx]>=0)
					{
					for(i=0;i<2;i+=1)
						{
						if(japan==true)
							{drawString_sub( app, skl_setumei_chk(app,chr,skill_setumei_tbl[app.have_item_list[app.itemIdx]*2+i],app.have_item_list[app.itemIdx]) , 480,   111+i*KEY_DIR_18, 9);}
						else
							{drawString_sub( app, skl_setumei_chk(app,chr,e_skill_setumei_tbl[app.have_item_list[app.itemIdx]*2+i],app.have_item_list[app.itemIdx]) , 480,   111+i*KEY_DIR_18, 9);}
						}
					}
				
				else
					{
					if(chr == 1)
						{
						if(japan==true)
							{
							__setColor( app, 16776960);	// 黄色
							drawString_sub( app, "現在のステータス" , 71 , 111, 8);

							__setColor( app,  16777215);
							drawString_sub( app, "ＭＡＸＨＰ" , 287 , 111, 8);
							// Max HP comes from chr_para_get, while each other value sums several
							// scr_hensu blocks offset by chr: four blocks for STR and VIT, three
							// for MP, INT and SPD; soubi_para_draw uses the same sums.
							draw_kazu_str_sub( app,	chr_para_get(app,chr,8), 1, 503, 111, 1, 8, KEY_DIR_10 ); // HP

							drawString_sub( app, "ＭＡＸＭＰ" , 647,  111, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[418+chr]
													+app.scr_hensu[554+chr]
													+app.scr_hensu[730+chr], 1, 863, 111, 1, 8, KEY_DIR_10 ); // MP
							
							drawString_sub( app, "ＳＴＲ" , 71 ,143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[474+chr]
													+app.scr_hensu[562+chr]
													+app.scr_hensu[936+chr]
													+app.scr_hensu[968+chr], 1, 215, 143, 1, 8, KEY_DIR_10 ); // STR

							drawString_sub( app, "ＶＩＴ" , 287,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[490+chr]
													+app.scr_hensu[570+chr]
													+app.scr_hensu[944+chr]
													+app.scr_hensu[976+chr], 1, 431, 143, 1, 8, KEY_DIR_10 ); // VIT

							drawString_sub( app, "ＩＮＴ" , 503,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[498+chr]
													+app.scr_hensu[586+chr]
													+app.scr_hensu[960+chr], 1, 647, 143, 1, 8, KEY_DIR_10 ); // INT

							drawString_sub( app, "ＳＰＤ" , 719,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[506+chr]
													+app.scr_hensu[578+chr]
													+app.scr_hensu[952+chr], 1, 863, 143, 1, 8, KEY_DIR_10 ); // SPD
							}
						else
							{
							// This header keeps the colour set before the branch, unlike the
							// Japanese header, which is drawn in the yellow set just above it.
							drawString_sub( app, "Current statuses" , 71 , 111, 8);
							__setColor( app,  16777215);

							drawString_sub( app, "Max HP" , 287 , 111, 8);
							draw_kazu_str_sub( app,	chr_para_get(app,chr,8), 1, 503, 111, 1, 8, KEY_DIR_10 ); // HP

							drawString_sub( app, "Max MP" , 647,  111, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[418+chr]
													+app.scr_hensu[554+chr]
													+app.scr_hensu[730+chr], 1, 863, 111, 1, 8, KEY_DIR_10 ); // MP

							drawString_sub( app, "STR" , 71 ,143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[474+chr]
													+app.scr_hensu[562+chr]
													+app.scr_hensu[936+chr]
													+app.scr_hensu[968+chr], 1, 215, 143, 1, 8, KEY_DIR_10 ); // STR

							drawString_sub( app, "VIT" , 287,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[490+chr]
													+app.scr_hensu[570+chr]
													+app.scr_hensu[944+chr]
													+app.scr_hensu[976+chr], 1, 431, 143, 1, 8, KEY_DIR_10 ); // VIT

							drawString_sub( app, "INT" , 503,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[498+chr]
													+app.scr_hensu[586+chr]
													+app.scr_hensu[960+chr], 1, 647, 143, 1, 8, KEY_DIR_10 ); // INT

							drawString_sub( app, "SPD" , 719,   143, 8);
							draw_kazu_str_sub( app,	app.scr_hensu[506+chr]
													+app.scr_hensu[578+chr]
													+app.scr_hensu[952+chr], 1, 863, 143, 1, 8, KEY_DIR_10 ); // SPD
							}
						}
					}
				}
			}
		
		// col_on is 2 when left_ok_flg is 0, 1 when focus is off the list (mode 14 checks
		// selOptSta, mode 4 checks selPos, other modes check selSys), and 0 while the list is
		// focused.
		col_on	= 0;
		if(( left_ok_flg==0))
			{col_on = 2;}
		else if(( m_mode!=4 && m_mode!=14 && app.selSys!=1)||( m_mode==4 && app.selPos!=1)||( m_mode==14 && app.selOptSta!=0))
			{col_on = 1;}
			
		// In mode 1 with selBtl 99 only yoko_size 11 picks the wide layout, placed at y 312;
		// elsewhere both 10 and 11 pick it, placed at y 219.
		if((m_mode==1)&& app.selBtl==99)
			{
			if(japan==true)
				{
				if(yoko_size!=11)
					{
					item_list_draw2( app, 86, 221, 383, 74,  404,  80 , app.have_item_list, skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,2, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);
					}
				else	{item_list_draw2(	app, 86, 312, 786, 60,    0, 93 , app.have_item_list, skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,1, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);}
				}
			else
				{
				if(yoko_size!=11)
					{
					item_list_draw2( app, 86, 221, 383, 74,  404,  80 , app.have_item_list, e_skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,2, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);
					}
				else	{item_list_draw2(	app, 86, 312, 786, 60,    0, 93 , app.have_item_list, e_skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,1, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);}
				}
			}
		else
			{
			if(japan==true)
				{
				if(yoko_size!=11 && yoko_size!=10)
					{
					item_list_draw2( app, 86, 221, 383, 74,  404,  80 , app.have_item_list, skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,2, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);
					}
				else	{item_list_draw2( app, 86, 219, 786, 60,    0,  93 , app.have_item_list, skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,1, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);}
				}
			else
				{
				if(yoko_size!=11 && yoko_size!=10)
					{
					item_list_draw2( app, 86, 221, 383, 74,  404,  80 , app.have_item_list, e_skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,2, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);
					}
				else	{item_list_draw2( app, 86, 219, 786, 60,    0,  93 , app.have_item_list, e_skill_name_tbl, app.itemIdxSta, page_size, app.have_item_list_max,1, app.itemIdx,col_on,yoko_size,show_detail, KEY_DIR_6);}
				}

			}

		{
		// Arrows appear only when the list is longer than one page and the current mode and focus
		// fields match one of the listed cases.
		if(app.have_item_list_max>page_size)
			{
			if((m_mode==14&& (app.selAsk!=0||app.selEqu!=0))||(m_mode==0&&app.selSys==1) || ((m_mode==4 && app.selPos==1) || ( ((m_mode==1)&&app.selSys==1)||(m_mode==15) ) ))
				{	// 矢印
				// sysTim/4%4 cycles 0 to 3 every four ticks, so the left arrow moves left and the
				// right arrow right by up to 3 px, each with a 60 px tall touch area.
				draw_ptn_sub2( app, 265, (10-(app.sysTim/4%4)), 288, 100, 100,0, 70 ,100,0,0,0,0,0,0);
				sys_key_req( KEY_DIR_SC_UP,10, 290, KEY_DIR_ANA_ALL, 60, 1, 2);

				draw_ptn_sub2( app, 266, (900+(app.sysTim/4%4)), 288, 100, 100,0, 70 ,100,0,0,0,0,0,0);
				sys_key_req( KEY_DIR_SC_DN,895, 290, KEY_DIR_ANA_ALL, 60, 1, 2);
				}
			}
		}

		// The world map is drawn after the menu, so it covers it while mnuFlg bit 0x100000 is set.
		if((app.mnuFlg & 0x100000) != 0)
			{// 世界地図表示
			world_map_show( app);
			if(app.efe_draw_flg!=0)
				{efe_draw( app);}

			}
		}

	private int get_skill_icon(int skill_no)
		{
		// Returns the icon of the first row whose half-open range [low, high) holds skill_no; e.g.
		// 70 falls in 68..76 and yields KEY_SENSOR_INIT, and a value matching no row, such as a
		// negative one or 100 or more, returns -1.
		int	i;
		int i_num=-1;
		int[,] skill_tbl={
			{75,			00,		11},
			{76,			11,		KEY_DIR_8},
			{77,			KEY_DIR_8,		KEY_DIR_19},
			{78,			KEY_DIR_19,		68},
			{KEY_SENSOR_INIT,			68,		76},
			{KEY_DIR_ALL,			76,		84},
			{KEY_DIR_MAX,			84,		92},
			{57,			92,		100},
		};

		for(i=0;i<skill_tbl.GetLength(0);i+=1)
			{
			if((skill_no>=skill_tbl[i,1])&&(skill_no<skill_tbl[i,2]))
				{
				i_num = skill_tbl[i,0];
				break;
				}
			}
		return i_num;		
		}
	//--------------------------------------------------------------------------------
	private int player_num_get(GameLib app)
		{
		// Counts party slots 269 to 274 that hold a non-negative value; slots set to a negative
		// value count as empty.
		int i,k;
		k=0;
		for(i=0;i<6;i+=1)
			{if(app.scr_hensu[269+i]>=0)
				{k+=1;}}
		return k;
		}
	//--------------------------------------------------------------------------------

private void soubi_para_draw( GameLib app, int chr, int i_idx, int x,int y, int mode )
	{
	// A mode of 150 or more means weapon mode with ha_firm = mode-150, an index into the packed
	// item block at 1700; mode is then reset to 0.
	int ha_firm=-1;
	int p;
	int hensu_num;
	int draw_col;
	int[] wep_tbl		={	2	,3	,4	,5	,6};

	p=wep_tbl[chr];
	__setColor( app,  16777215);
	setShadowColor( app,  0);

	int w_in_bak =i_idx;

	if(mode>=150)
		{
		ha_firm = mode-150;
		mode=0;
		}

	// Outside weapon mode, "Equipped" is shown when i_idx matches the item in slot
	// soubi_idx_tbl[mode]; mode 2 checks three consecutive slot entries, mode..mode+2.
	if(	((i_idx==app.scr_hensu[soubi_idx_tbl[mode]+chr])&&(mode!=0)&&(mode!=2)) ||
		((mode==2)&&((i_idx==app.scr_hensu[soubi_idx_tbl[mode]+chr])||(i_idx==app.scr_hensu[soubi_idx_tbl[mode+1]+chr])||(i_idx==app.scr_hensu[soubi_idx_tbl[mode+2]+chr])))
		)
		{
		if(japan==true)
			{drawString_sub( app, "装備中",			x+163,	y+KEY_DIR_18, 9);}
		else
			{drawString_sub( app, "Equipped",			x+163,	y+KEY_DIR_18, 9);}
		}
	else if((item_dat_tbl[i_idx][3] &( 1<<chr))==0)
		{
			draw_ptn( app, 95, x+131, 00+y+KEY_DIR_SC_UP );
		}
	else
		{
		setFont( 0, KEY_DIR_4);

		int wep_bak=0;
		int amr_bak=0;
		int sts_bak=0;
		int spd_bak=0;
		int atk=0;
		// These snapshots are taken before the trial equip so each stat line can show the
		// difference; the armour sum adds an amr_def_tbl bonus when scr_hensu[522+chr] is 180 or
		// more.
		wep_bak = get_equ_wep_atk( app,chr,0);
		amr_bak = app.scr_hensu[490+chr] + app.scr_hensu[570+chr] + app.scr_hensu[944+chr] + app.scr_hensu[976+chr] ;
		if(app.scr_hensu[522+chr]>=180){amr_bak+=amr_def_tbl[app.scr_hensu[522+chr]-180];}  // 武防御加算
		spd_bak = app.scr_hensu[506 +chr] + app.scr_hensu[578+chr] + app.scr_hensu[952+chr] ;
		sts_bak = app.scr_hensu[498+chr] + app.scr_hensu[586+chr] + app.scr_hensu[960+chr] ;

		hensu_num = app.scr_hensu[soubi_idx_tbl[mode]+chr];


		int elm_ex=0;
		if(mode==0)
			{
			elm_ex = app.scr_hensu[1694+chr];
			// 9999 passes through unchanged; otherwise bits 8 to 15 of the packed value move to
			// bits 16 to 23 and the low byte gets +100, e.g. 0x0305 becomes (3<<16)|105.
			if(w_in_bak!=9999)
				{
				if(ha_firm!=-1)
					{
					//計算として扱わせない為に、武器の値に100を足します
					w_in_bak = app.scr_hensu[1700+ha_firm] & 0xff;
					w_in_bak = ((((app.scr_hensu[1700+ha_firm]>>8)&0xff)&0xff)<<16)|((w_in_bak&0xff)+100);
					}
				}
			}
		// This trial equip changes scr_hensu, so every read after it sees the new values, and the
		// item_soubi_sub call at the end must run to put the original item back.
		item_soubi_sub(	app, mode, w_in_bak, chr, -1, 1,1);	// 装備変更後の値を計算

		int flg = 0;

		atk = get_equ_wep_atk( app,chr,0);
		// A weapon line appears when attack changes, or always for the slot at index 514 even with
		// a zero change; e.g. 120 before and 135 after prints a blue "+15".
		if(((atk - wep_bak)!=0)||(soubi_idx_tbl[mode]==514))
		{
			draw_col=3;
			if(((atk - wep_bak)/1000)!=0)
				{draw_col=4;}
			int x_dw_wep = atk - wep_bak;
			if( x_dw_wep<0)
				{x_dw_wep*=-1;
				}
			// The number is right-aligned at x+209 and the sign is placed digits*KEY_DIR_SC_UP
			// further left, so it stays next to the first digit.
			int x_dw_keta = get_num_keta(app,x_dw_wep);
			if(atk<wep_bak)
				{
				__setColor( app,  16711680);	// 赤
				if(japan==true)
					{
					drawString_sub( app, "－", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, y+3, 8);
					}
				else
					{
					drawString_sub( app, "-", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, y+3, 8);
					}
				}
			else
				{
				__setColor( app,  65535);	// 青
				if(japan==true)
					{
					drawString_sub( app, "＋", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, y+3, 8);
					}
				else
					{
					drawString_sub( app, "+", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, y+3, 8);
					}

				}
			draw_kazu_str_sub( app,	x_dw_wep, 1, x+101+108, 3+y, 1, 8, KEY_DIR_SC_UP );

			if(japan==true)
				{
				// Items below 230 are labelled ATK or DEF, and higher ones STR or VIT.
				if(i_idx<230)
					{
				drawString_sub( app, "ＡＴＫ", x+101, 3+y, 8, 14);
					}
				else
					{
					drawString_sub( app, "ＳＴＲ", x+101, 3+y, 8, 14);
					}
				}
			else
				{
				if(i_idx<230)
					{
				drawString_sub( app, "ATK", x+101, 3+y, 8, 14);
					}
				else
					{
					drawString_sub( app, "STR", x+101, 3+y, 8, 14);
					}
				}
			flg+=1;
			}

		// flg counts the lines already drawn, so each shown stat moves down by KEY_DIR_6 and
		// unchanged stats leave no gap.
		atk = app.scr_hensu[490+chr] + app.scr_hensu[570+chr] + app.scr_hensu[944+chr] + app.scr_hensu[976+chr] ;
		if(app.scr_hensu[522+chr]>=180){atk+=amr_def_tbl[app.scr_hensu[522+chr]-180];}  // 武防御加算
		if(((atk - amr_bak)!=0) || (soubi_idx_tbl[mode]==522))
			{
			draw_col=3;
			if(((atk - amr_bak)/1000)!=0)
				{draw_col=4;}
			int x_dw_wep = atk - amr_bak;
			if( x_dw_wep<0)
				{x_dw_wep*=-1;
				}
			int x_dw_keta = get_num_keta(app,x_dw_wep);
			if(atk<amr_bak)
				{
				__setColor( app,  16711680);	// 赤
				if(japan==true)
					{
					drawString_sub( app, "－", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "-", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				}
			else
				{
				__setColor( app,  65535);	// 青
				if(japan==true)
					{
					drawString_sub( app, "＋", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "+", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				}
			draw_kazu_str_sub( app,	x_dw_wep, 1, x+101+108, 3+y+flg*KEY_DIR_6, 1, 8, KEY_DIR_SC_UP );
			if(japan==true)
				{
				if(i_idx<230)
					{
					drawString_sub( app, "ＤＥＦ", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
					}
				else
					{
					drawString_sub( app, "ＶＩＴ", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
					}
				}
			else
				{
				if(i_idx<230)
					{
					drawString_sub( app, "DEF", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
					}
				else
					{
					drawString_sub( app, "VIT", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
					}
				}
			flg+=1;
			}

		atk = app.scr_hensu[506+chr] + app.scr_hensu[578+chr] + app.scr_hensu[952+chr] ;
		if(((atk - spd_bak)!=0))
			{
			draw_col=3;
			if(((atk - spd_bak)/1000)!=0)
				{draw_col=4;}
			int x_dw_wep = atk - spd_bak;
			if( x_dw_wep<0)
				{x_dw_wep*=-1;
				}
			int x_dw_keta = get_num_keta(app,x_dw_wep);
			if(atk<spd_bak)
				{
				__setColor( app,  16711680);	// 赤
				if(japan==true)
					{
					drawString_sub( app, "－", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "-", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				}
			else
				{
				__setColor( app,  65535);	// 青
				if(japan==true)
					{
					drawString_sub( app, "＋", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "+", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}

				}
			draw_kazu_str_sub( app,	x_dw_wep, 1, x+101+108, 3+y+flg*KEY_DIR_6, 1, 8, KEY_DIR_SC_UP );

			if(japan==true)
				{
				drawString_sub( app, "ＳＰＤ", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
				}
			else
				{
				drawString_sub( app, "SPD", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
				}

			flg+=1;
			}

		atk = app.scr_hensu[498+chr] + app.scr_hensu[586+chr] + app.scr_hensu[960+chr] ;
		if(((atk - sts_bak)!=0))
			{
			draw_col=3;
			if(((atk - sts_bak)/1000)!=0)
				{draw_col=4;}
			int x_dw_wep = atk - sts_bak;
			if( x_dw_wep<0)
				{x_dw_wep*=-1;
				}
			int x_dw_keta = get_num_keta(app,x_dw_wep);
			if(atk<sts_bak)
				{
				__setColor( app,  16711680);	// 赤
				if(japan==true)
					{
					drawString_sub( app, "－", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "-", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}

				}
			else
				{
				__setColor( app,  65535);	// 青
				if(japan==true)
					{
					drawString_sub( app, "＋", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}
				else
					{
					drawString_sub( app, "+", x+101+(108-x_dw_keta*KEY_DIR_SC_UP)-1, 3+y+flg*KEY_DIR_6, 8);
					}

				}
			draw_kazu_str_sub( app,	x_dw_wep, 1, x+101+108, 3+y+flg*KEY_DIR_6, 1, 8, KEY_DIR_SC_UP );
			if(japan==true)
				{
				drawString_sub( app, "ＩＮＴ", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
				}
			else
				{
				
				drawString_sub( app, "INT", x+101, 3+y+flg*KEY_DIR_6, 8, 14);
				}
			}

		setFont( 0, KEY_DIR_10);
		// The original item comes back: in weapon mode, an element value above 0 read before the
		// trial goes into bits 16 to 23 over the low 16 bits, and a negative slot value restores
		// nothing equipped as 9999.
		if(hensu_num>=0)
			{
			if(mode==0)
				{
				if(elm_ex>0)
					{	// 属性を付ける
					hensu_num = (elm_ex&0xff)<<16|(hensu_num&0xffff);
					
					}
				}
			item_soubi_sub(	app, mode, hensu_num, chr, -1, 1,1);
			}
		else
			{
			item_soubi_sub(	app, mode, (9999), chr, -1, 1,1);
			}
		}
	}

	//--------------------------------------------------------------------------------
	private void saikyou_soubi_set( GameLib app, int chr, int mode )
		{
		// Mode 0 runs slots 0 and 1, any other mode only slot 0 (weapons).
		int i,j,k,hit_per;
		int flg =2;
		if(mode!=0)
			{flg-=1;}

		for(k=0;k<flg;k+=1)
			{
			// soubi_list_set_sub fills have_item_list for slot k, and the candidates below are
			// read from it.
			soubi_list_set_sub( app, chr, k);
			if(app.have_item_list_max > 0)
				{			
				// The current item sets the baseline, and a candidate must beat it strictly, so on
				// a tie the current or earlier item is kept.
				if(k==0)
					{hit_per = get_equ_wep_atk( app, chr, 0);}
				else
					{hit_per = get_soubi_dat( app, app.scr_hensu[soubi_idx_tbl[k]+chr]);}
				int w_in_bak=-1;
				int in_bak=-1;
				int ha_firm_bak=-1;
				bool bAri=false;

				if(k==0)
					{
					w_in_bak = 		app.scr_hensu[514+chr];
					ha_firm_bak	=	app.scr_hensu[1694+chr];
					}

				for(i=0;i<app.have_item_list_max;i+=1)
					{
					// Entries equal to 9999 are skipped.
					if(app.have_item_list[i]!=9999)
						{
						if(k==0)
							{
							// Weapon entries index the packed block at 1700 and are unpacked as in
							// soubi_para_draw, then trial-equipped so get_equ_wep_atk can score
							// them.
							j = (short)(app.scr_hensu[1700+app.have_item_list[i]]&0xff);
							j = (((short)((app.scr_hensu[1700+app.have_item_list[i]]>>8)&0xff)&0xff)<<16)|((j&0xff)+100);
							item_soubi_sub(	app, 0, j, chr, -1, 1,1);
							j = get_equ_wep_atk( app, chr, 0);
							bAri = true;
							}
						else
							{
							j = get_soubi_dat(	app, app.have_item_list[i]);
							}
						if(j>hit_per)
							{
							in_bak	=	i;
							hit_per = j;
							}
						}
					}

				if(k==0)
					{
					// Once any weapon was tried, the original weapon and its element byte from
					// 1694 are re-equipped, or 9999 if none was equipped, before the final choice.
					if(bAri==true)
						{
						if(w_in_bak>=0)
							{
							item_soubi_sub(	app, 0, ((ha_firm_bak&0xff)<<16)|(w_in_bak&0xffff)  , chr, -1, 1,1);
							}
						else
							{
							item_soubi_sub(	app, 0, (9999), chr, -1, 1,1);
							}
						}
					}
				// Nothing is equipped when no candidate beat the baseline; a chosen weapon is
				// repacked the same way before item_soubi applies it with soubi_type_tbl2[k].
				if(in_bak >- 1)
					{
					j	= app.have_item_list[in_bak];
					if((k==0)&&(j!=9999))
						{
						j = (short)(app.scr_hensu[1700+app.have_item_list[in_bak]]&0xff);
						j = ((((short)((app.scr_hensu[1700+app.have_item_list[in_bak]]>>8)&0xff)&0xff))<<16)|((j&0xff)+100);
						}
					item_soubi(	app, soubi_type_tbl2[k], j, chr, -1, 0);
					}
				}
			}
		}
}
