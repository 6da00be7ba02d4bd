public partial class gameSystem
{
	/// <summary>
	/// Draws one frame of the shop menu. The page depends on selSys, selGrp and selItm, and on
	/// whether title_jump is set. Nothing is drawn when flg has bit 0x1000.
	/// </summary>
	void kakin_menu_draw(GameLib app, int flg)
	{
		int i, i2, i3;
		int mode;
		int dat, dat_max;
		int y, f;
		int chk;
		int page_num, zen_idx, rare_idx, item_idx;
		int rare_dat;
		int ch, cw, cx, cy;
		int pg;
		// These two start as a forward step and a single page. Only the drag setup raises
		// f_ptn_add to 2, and only a positive drag offset turns add_pad_x to -1. Each call reaches
		// at most one of the two paged sections, so starting values never carry over within a
		// frame.
		int add_pad_x = 1;
		int f_ptn_add = 1;
		string str;
		
		// Five rows of two icons each, read at row*2 and row*2+1. The table size limits selMax to
		// 5.
		int[] kankin_ico = new int[10]{60,60,62,59,293,293,-1,-1,71,71};
		// Entries 2 and 3 are never drawn as they stand, because the row loop replaces them with
		// shorter labels.
		string[] kankin_sel_str_tbl = new string[5]{"アイテムを購入する","錬金に挑戦！！","広告の消去、錬金石を購入する","「広告消去」購入の復元/錬金石情報の更新","レビューを投稿する"};
		string[] e_kankin_sel_str_tbl = new string[5]{"Purchase Items","Try Refining!","Remove Ads, Purchase Alchemy Stones","'Remove ads' purchase restore/Alchemy Stone data refresh","Post a Review"};
		// Three help lines for each selGrp, read at selGrp*3 + 0..2. The 15 entries cover selGrp 0
		// to 4.
		string[] kankin_help_tbl = new string[15]{
			"錬金石を使用してアイテムを","購入します。セーブすると情報が","保存されます。",
			"タマテチケットや錬金石を使用して","強力な武器・魔石・ジェムを手に入れることができます。","データセーブ後に、錬金画面にうつります。",
			"データセーブ後に、購入画面にうつります。","錬金石の購入は有料コンテンツです。","",
			"データセーブ後に、情報取得のため通信を行い、","未反映の錬金石があればアプリへ反映させます。","",
			"Google Playにアクセスします。","",""};
		// Same selGrp*3 layout as kankin_help_tbl. The two tables must keep 15 entries in step, or
		// one language reads past the end.
		string[] e_kankin_help_tbl = new string[15]{
			"Use Alchemy Stones to purchase items.","When you save, the data will be saved."," ",
			"Use Pandora Tickets and Alchemy Stones","to obtain powerful weapons, meteorites, and gems.","After saving the data, you will be taken to the refining screen.",
			"After saving the data, you will be taken to the purchase screen.","Obtaining Alchemy Stones requires an in-app purchase.","",
			"After saving, the device will connect to the network to obtain data.","If necessary, data for Alchemy Stones will be updated in the app.","",
			"Access the Google Play store.","",""};
		// For selGrp 1 while scr_hensu[KEY_DIR_6] is below 0x58, these three lines replace the
		// selGrp 1 lines of the help tables. The third line is drawn in yellow.
		string[] kankin_new_help_tbl = new string[3]{"タマテチケットや錬金石で、強力な魔石・ジェムなどを","入手できます。データセーブ後に、錬金画面にうつります。","錬金石をつかった武器錬金は、後ほど解放されます。"};
		string[] e_kankin_new_help_tbl = new string[3]{"With Pandora Tickets and Alchemy Stones, you can obtain powerful meteorites and gems.","After saving the data, you will be taken to the refining screen.","Weapon Refining using Alchemy Stones will be released later."};
		string[] review_str_tbl = new string[2]{"レビューを書く","戻る"};
		string[] e_review_str_tbl = new string[2]{"Write a Review","Return"};
		// Entries 0 and 1 are the tab labels, and 2 and 3 are the two button labels for categories
		// other than 0 and 1.
		string[] gatya_help2 = new string[4]{"説明","リスト","タマテチケット１枚で１回挑戦！","タマテチケット１０枚で１１回挑戦！"};
		string[] e_gatya_help2 = new string[4]{"Details","List","Try once with 1 Pandora Ticket!","Try 11 times with 10 Pandora Tickets!"};
		
		if((flg & 0x1000) != 0)
		{
			return;
		}
		
		// The background goes first, so every window and string drawn later sits on top of it.
		draw_menu_back(app);
		
		// When title_jump is set, the header windows and the early return are both skipped, and
		// the page body is drawn in every state.
		if(app.title_jump == 0)
		{
			
			// The top window waits until the intro notice is accepted. That notice is drawn while
			// sys_save[KEY_DIR_ASTER] is zero.
			if(app.selSys == 0 && app.sys_save[KEY_DIR_ASTER] != 0)
			{
				// The top window appears only on the main shop list or the refining top page.
				if( app.kakin_shop_flg == 0 && app.mnuFlg == 0 ||
					app.kakin_shop_flg == 1 && app.kakin_gatya_flg == 0)
				{
					window_draw(app , 6 , 8 , 948 , 51*2 , 4 , 1 , 100 );
				}
			}
			
			// A value of 9 in scr_hensu[277] hides both stone boxes.
			if(app.scr_hensu[277] != 9)
			{
				// The stone balance box is hidden while the refining detail pages (selItm 3 and 4)
				// or the main list are showing.
				if( app.kakin_shop_flg == 1 && ( app.kakin_gatya_flg == 0 || (app.selGrp == 1 && app.selItm != 4 && app.selItm != 3 && app.selSys != 0)  ) ||
					app.kakin_shop_flg == 0 && app.mnuFlg == 0
				)
				{
					
					// Outside the refining pages the balance box sits at the bottom right. On a
					// refining page a smaller box goes to the top right instead, and only while no
					// drag offset is set.
					if( app.selGrp != 1 || app.kakin_gatya_flg == 0)
					{
						
						window_draw(app , 627 , 581 , 194 , KEY_DIR_ALL , 1 , 4 , 100 );
						
						
						draw_ptn(app , 293 , (640+15) , (580 + 13) );
						__setColor(app , 0xffffff);
						draw_kazu_str_sub(app , sint_get(app , app.kakin_hensu , 0) , 1 , (640+130) , (580 + 17) , 1 , 8 , KEY_DIR_5 );
						
					}
					else if( app.menu_pos_add_x == 0)
					{
						window_draw(app , 766 , 0 , 194 , 62 , 1 , 4 , 100 );
						
						i = 1;
						// Picks which row of gatya_category_tbl applies. Values of
						// scr_hensu[KEY_DIR_6] below 0x58 use row 0. The same rule sets rare_dat
						// further down.
						if(app.scr_hensu[KEY_DIR_6] < 0x58)	{	i = 0;}
						// Category 2 shows the count of item 340 with icon 294. The other
						// categories show the stone balance.
						if( gatya_category_tbl[i , app.itemIdxSta] == 2)
						{
							
							
							draw_ptn(app , 293+ 1 , (640+152) , KEY_DIR_3 );
							__setColor(app , 0xffffff);
							draw_kazu_str_sub(app , get_have_item_num(app , 340 , 0) , 1 , 878 , KEY_DIR_7 , 1 , 8 , KEY_DIR_5 );
							// The English side draws a blank instead of the counter suffix, so
							// both languages make the same number of calls at the same position.
							if(japan)
							{	drawString_sub(app , "枚" , (640+262) , KEY_DIR_7 , 8 );}
							else
							{	drawString_sub(app , " " , (640+262) , KEY_DIR_7 , 8 );}
						}
						else
						{
							draw_ptn(app , 293 , (640+152) , KEY_DIR_6 );
							__setColor(app , 0xffffff);
							draw_kazu_str_sub(app , sint_get(app , app.kakin_hensu , 0) , 1 , 902 , KEY_DIR_7 , 1 , 8 , KEY_DIR_5 );
						}
					}
				}
			}
			
			// In these states only the header windows above are drawn, and the rest of the menu is
			// skipped.
			if(app.kakin_shop_flg == 0 && app.mnuFlg != 0 ||
				app.kakin_shop_flg == 2 || app.kakin_shop_flg == 3 ||
				(app.selGrp == 1 && app.selItm == 0 && app.selSys == 0 && app.kakin_gatya_flg > 0)
			)
			{
				return;
			}
		}
		
		
		
		// selSys 0 draws the intro notice or the main list. selSys 1 draws the page for the chosen
		// selGrp. Any other value draws only the background and headers.
		if(app.selSys == 0)
		{
			// While sys_save[KEY_DIR_ASTER] is zero, this notice with a single OK button replaces
			// the list.
			if(app.sys_save[KEY_DIR_ASTER] == 0)			
			{
				__setColor(app , 0xffffff);
				
				setShadowColor(app , 0);
				if(japan)
				{
					
					drawString_sub(app , "ここでは、ゲームをより楽しんでいただくためのアイテムを入手できます。" , 480 , 106 , 9 );
					str = string.Format("アイテム入手には「{0}」を消費します。" , "錬金石" );
					drawString_sub(app , str , 480 , (106+26) , 9 );
					str = string.Format("「{0}」はゲーム内で入手されるほか、追加でご購入いただくこともできます。" , "錬金石" );
					drawString_sub(app , str , 480 , (106+26*2) , 9);
					
					__setColor(app , 0xff0000 );
					
					drawString_sub(app , "【ご注意】" , 480 , 210 , 9);
					
					__setColor(app , 0xffffff);
					str = string.Format("{0}ご購入時には通信が発生しますが、通信トラブルなどの原因により、" , "錬金石" );
					drawString_sub(app , str , 480 , 262 , 9);
					str = string.Format("まれに{0}の購入が失敗することがあります。" , "錬金石" );
					drawString_sub(app , str , 480 , (262+26) , 9);
					
					drawString_sub(app , "この場合はお手数ですが、タイトル画面の「攻略／お問い合わせ」などから" , 480 , (262+26*2) , 9);
					drawString_sub(app , "KEMCOユーザサポートにご連絡下さい。トラブル解決のご案内を致します。" , 480 , (262+26*3) , 9);
				}
				else
				{
					drawString_sub(app , "Here you can obtain items to make playing the game even more enjoyable." , 480 , 106 , 9 );
					// string.Format ignores the extra argument, because the English text has no
					// placeholder.
					str = string.Format("You will need Alchemy Stones in order to make purchases." , "錬金石" );
					drawString_sub(app , str , 480 , (106+26) , 9 );
					str = string.Format("Alchemy Stones can be gained in the game, or obtained by an in-app purchase." , "錬金石" );
					drawString_sub(app , str , 480 , (106+26*2) , 9);
					
					__setColor(app , 0xff0000 );
					
					drawString_sub(app , "【Caution】" , 480 , 210 , 9);
					
					__setColor(app , 0xffffff);
					str = string.Format("Purchasing Alchemy Stones requires a network connection, but if there is" , "錬金石" );
					drawString_sub(app , str , 480 , 262 , 9);
					str = string.Format("trouble with the connection, occasionally the purchase may fail." , "錬金石" );
					drawString_sub(app , str , 480 , (262+26) , 9);
					
					drawString_sub(app , "In this case, please contact PRIRITEC User Support using the 'Contact' button on" , 480 , (262+26*2) , 9);
					drawString_sub(app , "the title screen. We will be able to assist you with solving the problem." , 480 , (262+26*3) , 9);
				}
				
				// Mode 0x4010 includes the selection bit 0x4000, so the only button is always
				// drawn highlighted and registers key id 14.
				draw_win_cur_area(app , (640+-502) , (80+340) , 684 , 80 , 0x4010 , 4 , 100 , 14 );
				
				__setColor(app , 0xffff00);
				if(japan)
				{
					drawString_sub(app , "ＯＫ" , 480 , 448 , 9);
				}
				else
				{
					drawString_sub(app , "OK" , 480 , 448 , 9);
				}
				
			}
			else
			{
				// One row is drawn per selMax. It must stay at 5 or below, because the label and
				// icon tables hold five rows.
				dat_max = app.selMax;
				// Row pitch is 90 when there are five rows, otherwise KEY_ALL_WORK_IDX. For
				// example, with five rows, row 2 sits at y = 135 + 2*90 = 315.
				dat = (dat_max == 5 )? 90:KEY_ALL_WORK_IDX;
				
				for(i = 0 ; i < dat_max ; i++)
				{
					
					y = 135 + i*dat;
					
					
					mode  = KEY_DIR_2;
					
					// Rows start white, with i2 0 and i3 100. The selected row switches to yellow,
					// sets i2 to 4 and sets the 0x4000 bit.
					i2 = 0;
					
					__setColor(app , 0xffffff);
					i3 = 100;
					setShadowColor(app , 0);
					
					if(i == app.selGrp)
					{
						mode |= 0x4000;
						__setColor(app , 0xffff00);
						i2 = 4;
					}
					
					if(i == 2 ) // 錬金石の購入
					{
						// At 13000 or more, the purchase row is drawn greyed. Only the selection
						// bit 0x4000 is kept in mode, so the cursor still shows.
						if( sint_get(app , app.kakin_hensu , 0) >= 13000 )
						{
							__setColor(app , 0x949494);
							mode = KEY_DIR_2 | (mode & 0x4000);
							i3 = KEY_DIR_ANA_ALL;
						}
					}
					
					// A key area, id 14 + row, is registered only while no dialog is open.
					// Otherwise id 0 is passed.
					draw_win_cur_area(app , (640+-502) , y , 684 , 80 , mode , i2 , i3 , (app.dialogFlg == 0) ? 14 + i : 0 );
					
					// Rows 2 and 3 get shorter labels than the table holds. The icons below are
					// placed from the width of the label actually drawn.
					if(japan)
					{
						str = kankin_sel_str_tbl[i];
						
						if(i == 2)// 錬金石の購入
						{
							str = "錬金石を購入する";
						}
						if(i == 3)//錬金石情報の更新
						{
							str = "錬金石情報の更新";
						}
						
					}
					else
					{
						str = e_kankin_sel_str_tbl[i];
						
						if(i == 2)// 錬金石の購入
						{
							str = "Alchemy Stone Purchase";
						}
						if(i == 3)//錬金石情報の更新
						{
							str = "Alchemy Stone Data Refresh";
						}
						
					}
					
					// The label is drawn KEY_DIR_14 below the row top.
					drawString_sub(app , str , 480 , y + KEY_DIR_14 , 9 );
					
					// Icons come in pairs: index i*2 is drawn left of the label and i*2+1 right of
					// it. -1 means the row has no icons (row 3).
					if(kankin_ico[i*2+0] != -1)
					{
						if(i == 2)// 錬金石の購入
						{
							// The icons are placed from the label's measured width, so they stay
							// next to the text in either language. The purchase row uses larger
							// icons, at scale 130.
							draw_ptn_sub(app , kankin_ico[i*2+0] , 480 - str_getWidth(str) / 2 - KEY_SENSOR_INIT - 10 , y + KEY_DIR_4 , 130 , 130 , 0 );
							
							draw_ptn_sub(app , kankin_ico[i*2+1] , 480 + str_getWidth(str) / 2 + 10 , y + KEY_DIR_4 , 130 , 130 , 0 );
						}
						else
						{
							draw_ptn_sub(app , kankin_ico[i*2+0] , 480 - str_getWidth(str) / 2 - KEY_SENSOR_INIT - 10 , y + 10 , 80 , 80 , 0 );
							
							draw_ptn_sub(app , kankin_ico[i*2+1] , 480 + str_getWidth(str) / 2 + 10 , y + 10 , 80 , 80 , 0 );
						}
					}
					
				}
				
				// Colour and shadow are reset here because the last row may have left yellow or
				// grey set.
				__setColor(app , 0xffffff);
				setShadowColor(app , 0);
				
				// This text explains the greyed row, using the same 13000 limit as above.
				if( app.selGrp == 2 && sint_get(app , app.kakin_hensu , 0) >= 13000 ) // 錬金石の購入
				{
					if(japan)
					{
						drawString_sub(app , "錬金石の所持制限を超えています。" , 480 , KEY_DIR_1 , 9 );
						drawString_sub(app , "錬金石を消費した後、新たに錬金石を" , 480 , KEY_DIR_ASTER , 9 );
						drawString_sub(app , "ご購入ください。" , 480 , 79 , 9 );
					}
					else
					{
						drawString_sub(app , "You have more Alchemy Stones than" , 480 , KEY_DIR_1 , 9 );
						drawString_sub(app , "the limit allowed. Please use some of your stones" , 480 , KEY_DIR_ASTER , 9 );
						drawString_sub(app , "before purchasing any more." , 480 , 79 , 9 );
					}
				}
				else if(app.scr_hensu[KEY_DIR_6] < 0x58 && app.selGrp == 1 )
				{
					if(japan)
					{
						drawString_sub(app , kankin_new_help_tbl[0] , 480 , KEY_DIR_1 , 9 );
						drawString_sub(app , kankin_new_help_tbl[1] , 480 , KEY_DIR_ASTER , 9 );
						
						__setColor(app , 0xffff00);
						drawString_sub(app , kankin_new_help_tbl[2] , 480 , 79 , 9 );
					}
					else
					{
						drawString_sub(app , e_kankin_new_help_tbl[0] , 480 , KEY_DIR_1 , 9 );
						drawString_sub(app , e_kankin_new_help_tbl[1] , 480 , KEY_DIR_ASTER , 9 );
						
						__setColor(app , 0xffff00);
						drawString_sub(app , e_kankin_new_help_tbl[2] , 480 , 79 , 9 );
					}
				}
				else
				{
					if(japan)
					{
						drawString_sub(app , kankin_help_tbl[app.selGrp * 3  + 0] , 480 , KEY_DIR_1 , 9 );
					}
					else
					{
						drawString_sub(app , e_kankin_help_tbl[app.selGrp * 3  + 0] , 480 , KEY_DIR_1 , 9 );
					}
					
					// Groups 2 and up show their 2nd and 3rd help lines in a pale highlight
					// colour.
					if(app.selGrp > 1)
					{
						__setColor(app , 0xfff787);
					}
					
					if(japan)
					{
						drawString_sub(app , kankin_help_tbl[app.selGrp * 3  + 1] , 480 , KEY_DIR_ASTER , 9 );
						
						drawString_sub(app , kankin_help_tbl[app.selGrp * 3  + 2] , 480 , 79 , 9 );
					}
					else
					{
						drawString_sub(app , e_kankin_help_tbl[app.selGrp * 3  + 1] , 480 , KEY_DIR_ASTER , 9 );
						
						drawString_sub(app , e_kankin_help_tbl[app.selGrp * 3  + 2] , 480 , 79 , 9 );
					}
					
				}
				
			}
			
		}
		else if(app.selSys == 1)
		{
			
			string[] item_str_tbl = new string[2]{"Continue shopping","Finish shopping"};
			string[] item_str_tbl_j = new string[2]{"アイテム購入","買い物終了"};
			
			
			// selGrp 0 has four pages: selItm 0 is the notice, 1 is continue or finish, 5 is the
			// save question and 6 is the cancel notice. Any other selItm draws nothing here.
			if(app.selGrp == 0)//購入
			{
				if(app.selItm == 0)
				{
					
					// The height is 31*2 = 62, enough for the two notice lines at y 200 and 224.
					window_draw(app , 6 , 192 , 948 , 31*2 , 4 , 1 , 100 );
					__setColor(app , 0xffffff);
					if(japan)
					{
						drawStringCenter("錬金石での買い物終了後" , 480 , 200);
						drawStringCenter("データのセーブが必要となります｡" , 480 , 224);
					}
					else
					{
						drawStringCenter("After making purchases using Alchemy Stones," , 480 , 200);
						drawStringCenter("it is necessary to save the data." , 480 , 224);
					}
					
					
					// This is again a single highlighted button, with key id 14.
					mode = 0x4010;
					
					draw_win_cur_area(app , (640+-502) , 320 , 684 , 80 , mode , 4 , 100 , 14 );
					
					
					__setColor(app , 0xffff00);
					setShadowColor(app , 0);
					if(japan)
					{
						drawString_sub(app , "買い物画面へ進む" , 480 , 348 , 9 );
					}
					else
					{
						drawString_sub(app , "Go to the purchase screen" , 480 , 348 , 9 );
					}
					
				}
				else if(app.selItm == 1)
				{
					// selAsk marks the highlighted row. The rows register key ids 14 and 15.
					for(i = 0 ; i < 2 ; i++ )
					{
						i2 = 0;
						i3 = KEY_DIR_2;
						__setColor(app , 0xffffff);
						setShadowColor(app , 0);
						if(app.selAsk == i)
						{
							__setColor(app , 0xffff00);
							i3 |= 0x4000;
							i2 = 4;
						}
						// The rows start at 270 and 360. Each label is 28 px lower, at 298 and
						// 388.
						draw_win_cur_area(app , (640+-502) , (340-70)+i*90 , 684 , 80 , i3 , i2 , 100 , 14 + i );
						if(japan)
						{
							drawString_sub(app , item_str_tbl_j[i] , 480 , (340-42) + i *90 , 9 );
						}
						else
						{
							drawString_sub(app , item_str_tbl[i] , 480 , (340-42) + i *90 , 9 );
						}
					}
					
				}
				else if(app.selItm == 5)
				{
					__setColor(app , 0xffffff);
					
					if(japan)
					{
						drawStringCenter("現在のデータをセーブします｡" , 480 , 150 );
						drawStringCenter("｢いいえ｣を選ぶと購入結果は" , 480 , 280 );
						drawStringCenter("全てキャンセルされます。　" , 480 , 304 );
					}
					else
					{
						drawStringCenter("The current data will be saved." , 480 , 150 );
						drawStringCenter("If you select 'No', the results of your current purchase(s)" , 480 , 280 );
						drawStringCenter("will all be canceled." , 480 , 304 );
					}
					
					for(i = 0 ; i < 2 ; i++ )
					{
						i2 = 0;
						i3 = KEY_DIR_2;
						__setColor(app , 0xffffff);
						setShadowColor(app , 0);
						if(app.selAsk == i)
						{
							__setColor(app , 0xffff00);
							i3 |= 0x4000;
							i2 = 4;
						}
						// ask_str is read in reverse (1 - i), so row 0 shows entry 1.
						dat = 1-i;
						// The rows start at 370 and 460, with labels at 398 and 488.
						draw_win_cur_area(app , (640+-502) , (400-30)+i*90 , 684 , 80 , i3 , i2 , 100 , 14 + i );
						if(japan)
						{
							drawString_sub(app , ask_str[dat] , 480 , (428-30) + i *90 , 9 );
						}
						else
						{
							drawString_sub(app , e_ask_str[dat] , 480 , (428-30) + i *90 , 9 );
						}
					}
				}
				else if(app.selItm == 6)
				{
					__setColor(app , 0xffffff);
					if(japan)
					{
						drawStringCenter("データのセーブを" , 480 , 150 );
						drawStringCenter("キャンセルしました｡" , 480 , 174 );
					
						__setColor(app , 0xffff00);
					
						setHutiColor(app , 0 );
						int val = 5;
						drawString_sub(app , "アイテムの購入は" , 480 , 250 , val );
						drawString_sub(app , "キャンセルされました｡" , 480 , 274 , val );
					}
					else
					{
						drawStringCenter("Data save" , 480 , 150 );
						drawStringCenter("canceled." , 480 , 174 );
					
						__setColor(app , 0xffff00);
					
						setHutiColor(app , 0 );
						int val = 5;
						drawString_sub(app , "Item purchase" , 480 , 250 , val );
						drawString_sub(app , "canceled." , 480 , 274 , val );
					}
					
					
					// A single highlighted button with key id 14 returns to the purchase
					// selection.
					draw_win_cur_area(app , (640+-502) , 420 , 684 , 80 , 0x4010 , 4 , 100 , 14 );
					
					
					__setColor(app , 0xffff00);
					setHutiColor(app , 0 );
					if(japan)
					{
						drawString_sub(app , "購入選択画面に戻る" , 480 , 448 , 5 );
					}
					else
					{
						drawString_sub(app , "Return to the purchase selection screen" , 480 , 448 ,5 );
					}
				}
			}
			else if(app.selGrp == 1)//錬金
			{
				// selItm 8 draws nothing in the refining group.
				if(app.selItm != 8 )
				{
					// The same rule as the header: scr_hensu[KEY_DIR_6] below 0x58 selects row 0
					// of gatya_category_tbl.
					rare_dat=1;
					if(app.scr_hensu[KEY_DIR_6] < 0x58)
					{
						rare_dat=0;
					}
					
					
					if(app.selItm == 3)
					{
						__setColor(app , 0xffffff);
						setShadowColor(app , 0);
						// Category 1 uses the gatya_ace_help text. Every other category uses
						// gatya_help.
						if(gatya_category_tbl[rare_dat , app.itemIdxSta] != 1)
						{
							if(japan)
							{
								for(i = 0 ; i < gatya_help.Length ; i++)
								{
									drawString_sub(app , gatya_help[i] , 480 , (80-4 + i*KEY_DIR_16) , 9 );
								}
							}
							else
							{
								for(i = 0 ; i < e_gatya_help.Length ; i++)
								{
									drawString_sub(app , e_gatya_help[i] , 480 , (80-4 + i*KEY_DIR_16) , 9 );
								}
							}
							
							if(app.gatya_event_flg != 0)
							{
								__setColor(app , 0xffff00);
								if(japan)
								{
									drawString_sub(app , "初回サービスの錬金ではレアのアイテムしか当たりません。" , 480 , (500-4) , 9 );
								}
								else
								{
									drawString_sub(app , "In the first free refining, you will only win rare items." , 480 , (500-4) , 9 );
								}
							}
						}
						else
						{
							if(japan)
							{
								for(i = 0 ; i < gatya_ace_help.Length ; i++)
								{
									drawString_sub(app , gatya_ace_help[i] , 480 , (80-4 + i*KEY_DIR_16) , 9 );
								}
							}
							else
							{
								for(i = 0 ; i < e_gatya_ace_help.Length ; i++)
								{
									drawString_sub(app , e_gatya_ace_help[i] , 480 , (80-4 + i*KEY_DIR_16) , 9 );
								}
							}
							
							if(app.gatya_event_flg != 0)
							{
								__setColor(app, 0xffff00);
								if(japan)
								{
									// 0x178 is 376, so this line sits at y 372, higher than the
									// 496 used for the other categories.
									drawString_sub(app, "初回サービスの錬金ではレアのアイテムしか当たりません。", 480, (0x178 - 4), 9);
								}
								else
								{
									drawString_sub(app, "In the first free refining, you will only win rare items.", 480, (0x178 - 4), 9);
								}
							}
						}
					}
					else if(app.selItm == 4)
					{
						// mnuMax gives the number of pages shown in the page indicator.
						page_num = app.mnuMax;
						
						
						// A flick jump index of 0 or more is pending. A negative value means there
						// is none.
						if(app.menu_flick_jump_idx >= 0)
						{
							page_window_draw(app , 480 , KEY_DIR_9 , KEY_DIR_14 , KEY_DIR_22 , page_num , app.menu_flick_jump_idx , 0 , 960);
						}
						else
						{
							// With no flick jump pending, the page indicator follows the current
							// page and the drag offset.
							page_window_draw(app , 480 , KEY_DIR_9 , KEY_DIR_14 , KEY_DIR_22 , page_num , app.itemIdxSta , app.menu_pos_add_x , 960);
						}
						
						window_draw(app , 6 , USER_KEY_BUTTON_MAX , 948 , 480 , 4 , 1 , 100 );
						
						// These offsets stay zero unless a drag is in progress, and then only ch
						// and f change.
						cw=ch=0;
						cx=f=0;
						
						// The drag area covers the whole screen. Its origin is moved back by the
						// screen offset so it lines up with the visible area.
						drag_area_set(0 , -(0 + screen_ofx) , -screen_ofy , screen_width , screen_height , 0,0,0,0,  0,0,0,0);
						
						
						
						// While dragging, the queued 2D draws are flushed and the layer is
						// re-based by the screen offset. Clipping is turned off so both pages can
						// draw outside the viewport. ch and f take the negated offset so drawn
						// positions match.
						if(app.menu_pos_add_x != 0)
						{
							req_flush(1);
							
							g2d_req_init(layer_zoom[cam_layer] , (ch+(0+screen_ofx)) , (f-(0+screen_ofy)) , 
							960f , 640f , 480f , 320f );
							clip_enable_flg = false;
							ch -=(0+screen_ofx);
							f -=(0+screen_ofy);
							
							f_ptn_add=2;
						}
						
						__setColor(app , 0xffffff);
						setShadowColor(app , 0);
						
						// cy is the page index. On the weapon pages, 0 lists weapons, 1 lists
						// effects, and any other page lists strength and rarity.
						cy = app.itemIdxSta;
						
						// Draws one page, or two while a horizontal drag is in progress (f_ptn_add
						// is 2 then). Page 0 is shifted by menu_pos_add_x. Page 1 is the
						// neighbour, 960 px to one side.
						for(pg = 0 ; pg < f_ptn_add ; pg++)
						{
							
							
							cw= ch +  app.menu_pos_add_x;
							
							// A positive drag offset means the neighbour is the previous page, so
							// the step becomes -1. For example, with offset 200, page 1 gets cw =
							// 200 - 960 = -760 and cy = itemIdxSta - 1.
							if(pg != 0 && app.menu_pos_add_x > 0)
							{
								add_pad_x = -1;
							}
							
							// A pending flick jump makes the jump target the second page, instead
							// of the adjacent index.
							if(app.menu_flick_jump_idx >= 0 && pg > 0)
							{
								cy = app.menu_flick_jump_idx;
							}
							else
							{
								cy+= (pg * add_pad_x);
							}
							
							cw+=960*(pg*add_pad_x);
							
							cx=f;
							
							// The category is read at selEqu here, not at the page index cy.
							if(gatya_category_tbl[rare_dat , app.selEqu] != 1)
							{
								if(cy == 0)
								{
									__setColor(app , 0xffff00);
									if(japan)
									{
										drawString_sub(app , "出現する武器" , cw + 480 , cx+76 - 2 , 9 );
									}
									else
									{
										drawString_sub(app , "Appearing weapons: " , cw + 480 , cx+76 - 2 , 9 );
									}
									
									
									// cy is 0 in this branch, so the tier counts come from
									// shop_price_list[0] to [3].
									zen_idx=cy;
									
									chk=0;
									// Four rarity tiers. For each tier, shop_price_list holds the
									// number of items to list, and zero skips the tier. Tier items
									// start every KEY_DIR_6 entries in have_item_list.
									for(int rare_cnt = 0 ; rare_cnt < 4 ; rare_cnt ++)
									{
										if(app.shop_price_list[zen_idx + rare_cnt] > 0)
										{
											if(japan)
											{	str = gatya_rare_str_tbl[rare_cnt];}
											else
											{	str = e_gatya_rare_str_tbl[rare_cnt];}
											
											
											// Category 0 labels its tiers one rarity name higher
											// than the other categories.
											if(gatya_category_tbl[rare_dat , app.selEqu] == 0)
											{
												if(japan)
												{	str = gatya_rare_str_tbl[1+rare_cnt];}
												else
												{	str = e_gatya_rare_str_tbl[1+rare_cnt];}
											}
											
											__setColor(app , 0xffff00);
								
											
											
											if(japan)
											{
												// chk counts cells in a 4-column grid: chk/4 is the
												// row and chk%4 the column, 205 px wide. The tier
												// heading takes a whole row, so chk advances by 4.
												drawString_sub(app , str + "出現確率【" + get_str_large_num(app , gatya_rare_tbl[0][app.selOpt ][rare_cnt]  , 1 ) + 
													"％】" , 	cw + 480 , cx + 102 - 2 +  chk/4 * KEY_DIR_14 , 9 );
											}
											else
											{
												drawString_sub(app , str + " appearance possibility: 【" + get_str_large_num(app , gatya_rare_tbl[0][app.selOpt ][rare_cnt]  , 1 ) + 
													"％】" , 	cw + 480 , cx + 102 - 2 +  chk/4 * KEY_DIR_14 , 9 );
											}
											
											chk += 4;
											
											// Item names use font setting KEY_DIR_4. Setting
											// KEY_DIR_10 is restored after each tier so the next
											// heading uses it.
											setFont(0 , KEY_DIR_4);
											__setColor(app , 0xffffff);
											
											for(i2 = 0 ; i2 < app.shop_price_list[zen_idx + rare_cnt] ; i2++)
											{
												if(japan)
												{
													// The name tables are indexed by the item id stored
													// in have_item_list, cast to int. Every id stored
													// there must be within the table.
													drawString_sub(app , item_nam_tbl[(int)app.have_item_list[rare_cnt * KEY_DIR_6 + i2]]  , 
													cw + 80 + chk % 4 * 205 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 , 8 );
													
												}
												else
												{
													drawString_sub(app , e_item_nam_tbl[(int)app.have_item_list[rare_cnt * KEY_DIR_6 + i2]]  , 
													cw + 80 + chk % 4 * 205 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 , 8 );
												}
												
												// Items that pass this check get the KEY_DIR_20 mark
												// just left of their name. The legend near the
												// bottom of the page explains this mark.
												if(tex_fbx_chg_soubi_chk(app.have_item_list[rare_cnt * KEY_DIR_6 + i2]) != 0 )
												{
													draw_ptn_sub2(app , KEY_DIR_20 , cw + 80 + chk % 4 * 205 - KEY_DIR_6 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 + 1 , 70 , 70 , 0 , 100,100, 0,0,0,0,0,0);
												}
												chk++;
											}
											
											setFont(0 , KEY_DIR_10);
											
											// Rounds chk up to a multiple of 4 so the next tier
											// heading starts on a fresh row. For example, 10
											// becomes 12.
											chk=(chk+3)/4*4;
											
										}
									}
									
									
								}
								else if(cy == 1 )
								{
									__setColor(app , 0xffff00);
									
									if(japan)
									{
										drawString_sub(app , "付与される効果" , cw + 536 - KEY_DIR_MAX , cx+76 , 9 );
									}
									else
									{
										drawString_sub(app , "Applied effects:" , cw + 536 - KEY_DIR_MAX , cx+76 , 9 );
									}
									
									
									
									chk=0;
									// Each effect group needs a rate at the same index in
									// gatya_rare_tbl[1][selOpt]. That table must hold at least as
									// many entries as gatya_op_tbl[selOpt] has groups.
									for(i = 0 ; i < gatya_op_tbl[app.selOpt].Length ; i++)
									{
										__setColor(app , 0xffff00);
										
										
										
										if(japan)
										{
											// The y adds i*KEY_DIR_15 on top of the grid row, so
											// each earlier group pushes later rows down by one
											// more step.
											drawString_sub(app ,
											"付与確率【" + get_str_large_num(app , gatya_rare_tbl[1][app.selOpt ][i]  , 1 ) + 
											"％】" , 
											cw + 536 - KEY_DIR_MAX , cx + 102 + chk/3 * KEY_DIR_15 + i*KEY_DIR_15 , 9);
										}
										else
										{
											drawString_sub(app ,
											"Possibility: 【" + get_str_large_num(app , gatya_rare_tbl[1][app.selOpt ][i]  , 1 ) + 
											"％】" , 
											cw + 536 - KEY_DIR_MAX , cx + 102 + chk/3 * KEY_DIR_15 + i*KEY_DIR_15 , 9);
										}
										
										// The rate heading fills a whole row of the 3-column grid.
										chk += 3;
										
										
										
										for(i2 = 0 ; i2 < gatya_op_tbl[app.selOpt][i].Length ; i2++)
										{
											__setColor(app , 0xffffff);
											
											// Option ids 9, 10 and 11 are drawn in cyan. The name
											// tables are indexed by id - 1, so ids start at 1.
											if( gatya_op_tbl[app.selOpt][i][i2] == 9 ||
												gatya_op_tbl[app.selOpt][i][i2] == 10 ||
												gatya_op_tbl[app.selOpt][i][i2] == 11
											)
											{
												__setColor(app , 0xffff);
											}
											
											if(japan)
											{
												// The three columns sit at the base x minus 200, the
												// base x and the base x plus 200. For example, with
												// chk % 3 equal to 0 the name starts 200 px left of
												// the base.
												drawString_sub(app , add_para_name[gatya_op_tbl[app.selOpt][i][i2] - 1] , 
												cw + 536 - KEY_DIR_MAX - 200 + (chk % 3) * 200  ,
												 cx + 102 + chk/3 * KEY_DIR_15 + i*KEY_DIR_15   , 9 );
											}
											else
											{
												drawString_sub(app , e_add_para_name[gatya_op_tbl[app.selOpt][i][i2] - 1] , 
												cw + 536 - KEY_DIR_MAX - 200 + (chk % 3) * 200  ,
												 cx + 102 + chk/3 * KEY_DIR_15 + i*KEY_DIR_15   , 9 );
											}
											
											chk++;
										}
										
										
										chk=(chk+1)/3 * 3;
										
									}
									
									
								}
								else
								{
									__setColor(app , 0xffff00);
									
									if(japan)
									{
										drawString_sub(app , "付与される強さ" , cw + 400 - KEY_DIR_ANA_ALL , cx+76 , 9);
										drawString_sub(app , "付与されるレア度" , cw + 400 - KEY_DIR_ANA_ALL + 260 , cx+76 , 9);
									}
									else
									{
										drawString_sub(app , "Applied strength:" , cw + 400 - KEY_DIR_ANA_ALL , cx+76 , 9);
										drawString_sub(app , "Rarity:" , cw + 400 - KEY_DIR_ANA_ALL + 260 , cx+76 , 9);
									}
									
									
									
									
									chk=0;
									// Category 0 shifts the rarity names by one here as well, to
									// match the weapon list.
									if(gatya_category_tbl[rare_dat , app.selEqu] == 0)
									{
										chk=1;
									}
									
									__setColor(app , 0xffffff);
									
									// gatya_rare_str_tbl must hold gatya_atk_tbl[selOpt].Length +
									// chk names, one more when category 0 sets chk to 1.
									for(i = 0 ; i < gatya_atk_tbl[app.selOpt].Length ; i++)
									{
										if(japan)
										{
											// The rarity name goes in the right column, 260 px
											// from the strength value, on the same row.
											drawString_sub(app , gatya_rare_str_tbl[i + chk] , cw + 400 - KEY_DIR_ANA_ALL + 260 ,
											 cx + 76 + KEY_DIR_15 + i * KEY_DIR_15 , 9 );
											
											drawString_sub(app , 
												string.Format("＋{0}" , get_str_large_num(app , gatya_atk_tbl[app.selOpt][i] , 1 )) , 
											 cw + 400 - KEY_DIR_ANA_ALL ,
											 cx + 76 + KEY_DIR_15 + i * KEY_DIR_15 , 9 );
											
										}
										else
										{
											drawString_sub(app , e_gatya_rare_str_tbl[i + chk] , cw + 400 - KEY_DIR_ANA_ALL + 260 ,
											 cx + 76 + KEY_DIR_15 + i * KEY_DIR_15 , 9 );
											
											drawString_sub(app , 
												string.Format(" + {0}" , get_str_large_num(app , gatya_atk_tbl[app.selOpt][i] , 1 )) , 
											 cw + 400 - KEY_DIR_ANA_ALL ,
											 cx + 76 + KEY_DIR_15 + i * KEY_DIR_15 , 9 );
										}
									}
									
									__setColor(app , 0xffff00);
									
									if(japan)
									{
										// The second table's heading is 174 px below the first,
										// and its rows start at 203.
										drawString_sub(app , "付与される効果の数値" , cw + 400 - KEY_DIR_ANA_ALL , (cx+76 + 174) , 9 );
										drawString_sub(app , "付与確率" ,	cw + 400 - KEY_DIR_ANA_ALL + 260 , (cx+76 + 174) , 9 );
									}
									else
									{
										drawString_sub(app , "Applied effect value:" , cw + 400 - KEY_DIR_ANA_ALL , (cx+76 + 174) , 9 );
										drawString_sub(app , "Possibility: " , cw + 400 - KEY_DIR_ANA_ALL + 260 , (cx+76 + 174) , 9 );
									}
									
									
									__setColor(app , 0xffffff);
									
									// gatya_op_lv_tbl[selOpt] is read at the same index, so it
									// must be at least as long as gatya_rare_tbl[2][selOpt].
									for(i = 0 ; i < gatya_rare_tbl[2][app.selOpt].Length ; i++)
									{
										drawString_sub(app , 
											get_str_large_num(app , gatya_rare_tbl[2][app.selOpt][i] , 1 ) + "％" ,
										 cw + 400 - KEY_DIR_ANA_ALL + 260 , cx + 76 + 203 + i * KEY_DIR_15  , 9);
										
										drawString_sub(app , 
											string.Format("{0}" , get_str_large_num(app , gatya_op_lv_tbl[app.selOpt][i] , 1) ) ,
											 cw + 400 - KEY_DIR_ANA_ALL ,
											 cx + 76 + 203 + i * KEY_DIR_15  , 9);
									}
									
									
								}
							}
							else
							{
								
								// In accessory lists each item takes 7 entries of have_item_list.
								// rare_idx collects the item counts of earlier tiers. So (rare_idx
								// + i2) * 7 is the item's slot: with 3 items in tier 0, the first
								// item of tier 1 is at 21.
								zen_idx=0;
								chk = 0;
								rare_idx = 0;
								
								for(int rare_cnt = 0 ; rare_cnt < 4 ; rare_cnt ++)
								{
									if(app.shop_price_list[zen_idx + rare_cnt] > 0)
									{
										
										__setColor(app , 0xffff00);
										
										if(japan)
										{
											drawString_sub(app , "出現するアクセサリ" , cw + 480 , cx+76 - 2 , 9 );
										}
										else
										{
											drawString_sub(app , "Appearing accessories: " , cw + 480 , cx+76 - 2 , 9 );
										}
										
										
										if(japan)
										{
											// The rarity name index is shifted by selOpt. For
											// example, selOpt 1 labels tier 0 with name 1.
											str = gatya_rare_str_tbl[app.selOpt + rare_cnt];
											
											drawString_sub(app , str + "の出現確率【" + get_str_large_num(app , gatya_rare_tbl[3][app.selOpt ][rare_cnt]  , 1 ) + 
											"％】" , 	cw + 480 , cx + 102 - 2 +  chk/4 * KEY_DIR_14 , 9 );
										}
										else
										{
											str = e_gatya_rare_str_tbl[app.selOpt + rare_cnt];
											
											drawString_sub(app , str + " appearance possibility: 【" + get_str_large_num(app , gatya_rare_tbl[3][app.selOpt ][rare_cnt]  , 1 ) + 
											"％】" , 	cw + 480 , cx + 102 - 2 +  chk/4 * KEY_DIR_14 , 9 );
										}
										
										chk += 4;
										
										__setColor(app , 0xffffff);
										
										setFont(0 , KEY_DIR_4);
										for(i2 = 0 ; i2 < app.shop_price_list[zen_idx + rare_cnt] ; i2++)
										{
											if(japan)
											{
												drawString_sub(app , item_nam_tbl[(int)app.have_item_list[rare_idx * 7 + i2 * 7]]  , 
												cw + 80 + chk % 4 * 205 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 , 8 );
												
											}
											else
											{
												drawString_sub(app , e_item_nam_tbl[(int)app.have_item_list[rare_idx * 7 + i2 * 7]]  , 
												cw + 80 + chk % 4 * 205 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 , 8 );
											}
											
											if(tex_fbx_chg_soubi_chk(app.have_item_list[rare_idx * 7 + i2 * 7]) != 0 )
											{
												draw_ptn_sub2(app , KEY_DIR_20 , cw + 80 + chk % 4 * 205 - KEY_DIR_6 , cx + 102 - 2 + chk / 4 * KEY_DIR_14 + 1 , 70 , 70 , 0 , 100,100, 0,0,0,0,0,0);
											}
											
											chk++;
										}
										
										// Adds this tier's item count, which is the final i2, so
										// the next tier continues where this one stopped.
										rare_idx += i2;
										
										setFont(0 , KEY_DIR_10 );
										
										chk=(chk+3)/4*4;
										
									}
								}
							}
						}
						
						
						// Flushes again and restores the default layer and clipping after the
						// paged content. This must pair with the block above.
						if(app.menu_pos_add_x != 0)
						{
							req_flush(1);
							
							g2d_req_init(layer_zoom[cam_layer]);
							clip_enable_flg = true;
						}
							
						
						
						if(japan)
						{
							// The legend starts with a full-width blank, which leaves room for the
							// KEY_DIR_20 mark drawn in front of it.
							str="　付きのものは、装備時に戦闘中のキャラの見た目が変わります。";
						}
						else
						{
							str=" 　items change the character's appearance in battle when equipped.";
						}
						
						if(gatya_category_tbl[rare_dat , app.selEqu] != 1)
						{
							__setColor(app , 0xffffff);
							if(japan)
							{
								// These two strings are drawn on top of each other. The white one
								// leaves blanks where the red one has its words, so both must keep
								// the same character positions.
								drawString_sub(app, "「　　」は「　　　　　　　　　　」が「　　　　」になります。", 480, 565, 9);
								__setColor(app, 0xff7676);
								drawString_sub(app, "　気絶　　　付与される効果の数値　　　４分の１　　　　　　　", 480, 565, 9);
							}
							else
							{
								__setColor(app, 0xff7676);
								// The English note has no white frame line, only the red text.
								drawString_sub(app, "Fainting applied effect value 1/4.", 480, 565, 9);
							}
							
							if(gatya_category_tbl[rare_dat , app.selEqu] == 0)
							{
								__setColor(app , 0xffffff);
								drawString_sub(app , str , 480 , 595 , 9 );
								// The mark's x is 480 minus half the legend's measured width,
								// minus 5. For a 500 px legend that is 480 - 250 - 5 = 225.
								draw_ptn_sub2(app , KEY_DIR_20 , 480 - get_str_width(str) / 2 - 5 , 595 , 
								100,100, 0,100,100, 0,0,0,0,0,0);
							}
							
							// The arrows bob by sysTim/4 % 4 pixels, so their position moves each
							// frame.
							draw_ptn_sub2(app , 265 , 10-app.sysTim/4 % 4 , 288 , 100,100, 0,70,100, 0,0,0,0,0,0);
							// The scroll arrow key areas are a little larger than the arrow
							// images.
							sys_key_req( KEY_DIR_SC_UP , 10 , 290 , KEY_DIR_ANA_ALL , 60 , 1,2);
							
							draw_ptn_sub2(app , 266 , 900+app.sysTim/4 % 4 , 288 , 100,100, 0,70,100, 0,0,0,0,0,0);
							sys_key_req( KEY_DIR_SC_DN , 895 , 290 , KEY_DIR_ANA_ALL , 60 , 1,2);
						}
						else
						{
							__setColor(app , 0xffffff);
							drawString_sub(app , str , 480 , 565 , 9 );
							draw_ptn_sub2(app , KEY_DIR_20 , 480 - get_str_width(str) / 2 - 5 , 565 , 
							100,100, 0,100,100, 0,0,0,0,0,0);
						}
						
					}
					else if(app.selItm == 5 || app.selItm == 6)
					{
						// The "Refining" label shows behind both selItm 5 and selItm 6. The
						// full-screen message for 6 is drawn over it.
						if(japan)
						{
							drawString_sub(app , "錬金中････" , 480 , KEY_DIR_ASTER , 9 );
						}
						else
						{
							drawString_sub(app , "Refining..." , 480 , KEY_DIR_ASTER , 9 );
						}
						
						if(app.selItm == 6)
						{
							// Half-transparent black cover (alpha 0x7f) over the whole 960x640
							// screen, behind the message window.
							fillRectRGB(0 , 0 , 960 , 640 , 0x7f000000 , 0 , 1 );
							// The message window is drawn after the cover, so it stays at full
							// brightness.
							window_draw(app , 8 , 205 , 944 , 230 , 1 , 5 , 100 );
							
							__setColor(app , 0xffffff);
							if(japan)
							{
								drawString_sub(app , "武器がいっぱいなので武器錬金を終了します。" , 480 , 307 , 9 );
							}
							else
							{
								drawString_sub(app , "Weapons full: Weapon Refining will end." , 480 , 307 , 9 );
							}
							
							// The prompt icon bobs 0 to 4 px, one step every 4 ticks. For example,
							// sysTim 22 gives 22/4 = 5 and 5 % 5 = 0.
							draw_ptn(app , 225 , 860 , 355 + app.sysTim /4 % 5 );
							// The whole screen is one key area, so any tap dismisses the message.
							sys_key_req( 14 , -screen_ofx , -screen_ofy , screen_width , screen_height , 1 , 2 );
						}
						else
						{
							// genCnt 0 shows the Skip button, and genCnt 1 shows the result. Any
							// other value asks whether to continue, but only while no dialog is
							// open.
							if(app.genCnt == 0)
							{
								i2 = 0;
								mode = KEY_DIR_2;
								__setColor(app , 0xffffff );
								setShadowColor(app , 0);
								if(app.sys_save[KEY_DIR_17] != 0)
								{
									__setColor(app , 0xffff00);
									mode |= 0x4000;
									i2 = 4;
								}
								// The Skip button is highlighted only when sys_save[KEY_DIR_17] is
								// set.
								draw_win_cur_area(app , 750 , 480 , 200 , 70 , mode , i2 , 100 , 18 );
								if(japan)
								{
									drawString_sub(app , "スキップ" , 850 , 502 , 9 );
								}
								else
								{
									drawString_sub(app , "Skip" , 850 , 502 , 9 );
								}
								
							}
							else if(app.genCnt == 1)
							{
								// The half-transparent cover goes under the result window.
								fillRectRGB(0 , 0 , 960 , 640 , 0x7f000000 , 0 , 1 );
								
								window_draw(app , 8 , 205 , 944 , 230 , 1 , 5 , 100 );
								
								i = 0;
								// The rarity-name and pattern offset is 0 for ticket refining
								// (kakin_gatya_flg 1) and 1 otherwise.
								if(app.kakin_gatya_flg != 1)
								{
									i=1;
								}
								
								
								__setColor(app , 0xffff00);
								
								if(japan)
								{
									drawString_sub(app , "【" + ( gatya_rare_str_tbl[app.gatya_rare + i]  ) + "】" , 
									480 , 227 , 9);
								}
								else
								{
									drawString_sub(app , "【" + ( e_gatya_rare_str_tbl[app.gatya_rare + i]  ) + "】" , 
									480 , 227 , 9);
								}
								
								// The pattern index uses the same offset as the rarity name. With
								// i = 1 and gatya_rare 2, pattern 315 is drawn.
								draw_ptn(app , 312 + app.gatya_rare + i , KEY_DIR_MOVE , 281 );
								
								
								
								__setColor(app , 0xffffff);
								
								// Mode 0 shows one weapon with its slots and description. Other
								// modes list the gained lines.
								if(app.kakin_gatya_mode == 0)
								{
									
									_code_drawString2(app , app.code_put_work_str[0], 
									480 , 279 , 0 , 1, 0);
									
									draw_ptn(app , 225 , 860 , 355 + app.sysTim /4 % 5 );
									
									
									// scr_hensu[1700 + selUse] holds two values. Bits 8 to 15 are
									// what the slot and option calls receive. The low byte plus
									// 100 is the item index. For example, 0x0305 gives 3 and item
									// 105.
									i=get_wep_slot_num(app , (short)((app.scr_hensu[1700 + app.selUse]) >> 8 & 0xff) );
									if(i > 0)
									{
										// Centres the slot row on x = 480 with a 60 px half-step.
										// With 3 slots it starts at 480 - 2*60 = 360.
										wep_option_draw(app , 480 - (i-1)*60 , 316 , (short)((app.scr_hensu[1700 + app.selUse]) >> 8 & 0xff) , 3 );
									}
									
									// The description window is drawn at y 123, above the result
									// window, and holds two lines.
									window_draw(app , 6 , 123 , 948 , 74 , 4 , 1 , 100 );
									
									item_idx = (short)((app.scr_hensu[1700 + app.selUse]) & 0xff) + 100;
									
									for(i2 = 0 ; i2 < 2 ; i2 ++)
									{
										if(japan)
										{
											// Every item has two description lines, at (item_idx
											// << 1) and the next index. Item 105 uses entries 210
											// and 211.
											drawString_sub(app , get_quest_setumei_chg(app  , item_setumei_tbl[(item_idx << 1) + i2]) , 480 , (138 + i2*KEY_DIR_18 - 6 ) , 9 );
										}
										else
										{
											drawString_sub(app , get_quest_setumei_chg(app  , e_item_setumei_tbl[(item_idx << 1) + i2]) , 480 , (138 + i2*KEY_DIR_18 - 6 ) , 9 );
										}
										
									}
									
								}
								else
								{
									// generate_data[0] is the line count, so code_put_work_str
									// must hold at least that many strings.
									for(i = 0 ; i < app.generate_data[0] ; i++)
									{
										// The lines are centred vertically around y = 279: the
										// start moves up by KEY_DIR_2 for each extra line.
										drawString_sub(app , app.code_put_work_str[i]
										, 480 , (279 - (app.generate_data[0]-1)*KEY_DIR_2 + i * KEY_DIR_18) , 9 );
										
									}
									
									if(japan)
									{
										drawString_sub(app , "を手に入れました！" , 480 , 327 , 9 );
									}
									else
									{
										drawString_sub(app , " gained!" , 480 , 327 , 9 );
									}
									
									draw_ptn(app , 225 , 860 , 355 + app.sysTim /4 % 5 );
									
								}
								
								// Any tap on the screen dismisses the result, using key id 14.
								sys_key_req( 14 , -screen_ofx , -screen_ofy , screen_width , screen_height  ,1,2);
							}
							else if(app.dialogFlg == 0)
							{
								fillRectRGB(0 , 0 , 960 , 640 , 0x7f000000 , 0 , 1 );
								
								if(japan)
								{
									// A two-answer dialog with the cursor at selPos. Its keys
									// start at id 14.
									sel_window_draw(app , 8 , 205 , menu_sel_str_tbl[KEY_DIR_26] , menu_sel_ans_str_tbl[KEY_DIR_26] , 2 ,app.selPos , 14 , 0 );
								}
								else
								{
									sel_window_draw(app , 8 , 205 , e_menu_sel_str_tbl[KEY_DIR_26] , e_menu_sel_ans_str_tbl[KEY_DIR_26] , 2 ,app.selPos , 14 , 0 );
								}
								
								
								__setColor(app , 0xffffff);
								if(japan)
								{
									drawString_sub(app , "続けて、挑戦しますか？" , 480 , 227 , 9 );
								}
								else
								{
									drawString_sub(app , "Do you want to try again?" , 480 , 227 , 9 );
								}
								
								__setColor(app , 0xfff787);
								
								// The cost line follows the refining kind. Ticket refining reads
								// ticket prices. Mode 0 reads the selOpt price, or bulk price 1.
								// Other modes read price slot 3, or bulk price 2.
								if(app.kakin_gatya_flg == 1)
								{
									if(japan)
									{
										if(app.gatya_renzoku_flg != 0)
										{
											drawString_sub(app , 
											 string.Format("タマテチケット{0}枚消費" , get_str_large_num(app , gatya_10_price_tbl[0] , 1) ) , 
											  480 , 259 , 9 );
										}
										else
										{
											drawString_sub(app , 
											"タマテチケット１枚消費" , 
											  480 , 259 , 9 );
										}
										
										
									}
									else
									{
										// The English text uses selCurSubPos 1 to tell the bulk
										// ticket option from the single one.
										if(app.selCurSubPos == 1)
										{
											// gatya_10_price_tbl[0] is the ticket count for a bulk
											// try.
											if(app.gatya_renzoku_flg != 0)
											{
												drawString_sub(app , 
													string.Format("(You will use {0} Pandora Tickets.)" , get_str_large_num(app , gatya_10_price_tbl[0] , 1)
													) , 480 , 259 , 9 );
											}
											else
											{
												drawString_sub(app , 
													"(You will use 10 Pandora Tickets.)" , 480 , 259 , 9 );
											}
										}
										else
										{
											if(app.gatya_renzoku_flg != 0)
											{
													drawString_sub(app , 
													string.Format("(You will use {0} Pandora Ticket.)" , get_str_large_num(app , gatya_10_price_tbl[0] , 1)
													) , 480 , 259 , 9 );
											}
											else
											{
												drawString_sub(app , 
												"(You will use 1 Pandora Ticket.)" , 480 , 259 , 9 );
											}
										}
									}
									
								}
								else if(app.kakin_gatya_mode == 0)
								{
									if(japan)
									{
										if(app.gatya_renzoku_flg != 0)
										{
											drawString_sub(app , 
											 string.Format("{0}錬金石消費" , get_str_large_num(app , gatya_10_price_tbl[1] , 1)) 
											  , 480 , 259 , 9 );
										}
										else
										{
											drawString_sub(app , 
											 string.Format("{0}錬金石消費" , get_str_large_num(app , gatya_price_tbl[ app.selOpt ] , 1)) 
											  , 480 , 259 , 9 );
										}
									}
									else
									{
										if(app.gatya_renzoku_flg != 0)
										{
											drawString_sub(app , 
											 string.Format("(You will use {0} Alchemy Stones.)" , get_str_large_num(app , gatya_10_price_tbl[1] , 1)) 
											  , 480 , 259 , 9 );
										}
										else
										{
											drawString_sub(app , 
											 string.Format("(You will use {0} Alchemy Stones.)" , get_str_large_num(app , gatya_price_tbl[ app.selOpt ] , 1)) 
											  , 480 , 259 , 9 );
										}
									}
									
								}
								else
								{
									if(japan)
									{
										if(app.gatya_renzoku_flg != 0)
										{
											drawString_sub(app , 
											 string.Format("{0}錬金石消費" , get_str_large_num(app , gatya_10_price_tbl[2] , 1)) 
											  , 480 , 259 , 9 );
										}
										else
										{
											// This mode always uses price slot 3 for single tries,
											// whatever selOpt is.
											drawString_sub(app , 
											 string.Format("{0}錬金石消費" , get_str_large_num(app , gatya_price_tbl[3 + 0] , 1)) 
											  , 480 , 259 , 9 );
										}
									}
									else
									{
										if(app.gatya_renzoku_flg != 0)
										{
											drawString_sub(app , 
											 string.Format("(You will use {0} Alchemy Stones.)" , get_str_large_num(app , gatya_10_price_tbl[2] , 1)) 
											  , 480 , 259 , 9 );
										}
										else
										{
											drawString_sub(app , 
											 string.Format("(You will use {0} Alchemy Stones.)" , get_str_large_num(app , gatya_price_tbl[3 + 0] , 1)) 
											  , 480 , 259 , 9 );
										}
									}
								}
								
							}
							
							
							// Flushes the queued 2D draws so the overlays above appear this frame.
							draw_2d_req_draw(app);
						}
					}
					else
					{
						// The same rule as above picks the gatya_category_tbl row for this top
						// page.
						rare_dat=1;
						if(app.scr_hensu[KEY_DIR_6] < 0x58)
						{
							rare_dat=0;
						}
						
						
						
						cw=ch=0;
						cx=f=0;
						
						// The tabs are drawn only while no drag offset is set. They are not part
						// of the paged content.
						if(app.menu_pos_add_x == 0)
						{
							
							for(i = 0 ; i < 2 ; i++)
							{
								
								// In the first-free event only the first tab ("Details") is drawn.
								if(i != 0 && app.gatya_event_flg != 0)
								{
									break;
								}
								
								__setColor(app , 0xffffff);
								
								i3 = KEY_DIR_2;
								i2=0;
								// A tab is highlighted only when selBtl matches it, selCurSubPos
								// is 2 and sys_save[KEY_DIR_17] is set.
								if(app.selBtl == i && app.selCurSubPos == 2 && app.sys_save[KEY_DIR_17] != 0)
								{
									i2=4;
									i3|=0x4000;
									__setColor(app , 0xffff00);
								}
								// Tabs are spaced KEY_ALL_WORK_IDX apart, and their labels are
								// centred 58 px in.
								window_draw(app , 14 + i * KEY_ALL_WORK_IDX , KEY_DIR_SC_DN , 116 , 62 , i3 , i2 , 100 );
								if(japan)
								{
									drawString_sub(app , gatya_help2[i]  , 72 + i * KEY_ALL_WORK_IDX , KEY_DIR_17 , 9 );
								}
								else
								{
									drawString_sub(app , e_gatya_help2[i]  , 72 + i * KEY_ALL_WORK_IDX , KEY_DIR_17 , 9 );
								}
								
								// The tab key ids are KEY_DIR_2 + tab index.
								if(app.selItm == 0 && app.dialogFlg == 0)
								{
									sys_key_req(KEY_DIR_2 + i , 14 + i * KEY_ALL_WORK_IDX , KEY_DIR_SC_DN , 116 , 62 , 1 , 2 );
									
								}
							}
							
						}
						
						drag_area_set(0 , -(0 + screen_ofx) , -screen_ofy , screen_width , screen_height , 0,0,0,0,  0,0,0,0);
						
						if(app.menu_pos_add_x != 0)
						{
							req_flush(1);
							
							g2d_req_init(layer_zoom[cam_layer] , (0+screen_ofx) , (f-(0+screen_ofy)) , 
							960f , 640f , 480f , 320f );
							
							clip_enable_flg = false;
							ch -=(0+screen_ofx);
							f -=(0+screen_ofy);
							
							f_ptn_add=2;
						}
						
						__setColor(app , 0xffffff);
						setShadowColor(app , 0);
						
						cy = app.itemIdxSta;
						
						for(pg = 0 ; pg < f_ptn_add ; pg++)
						{
							cw= ch +  app.menu_pos_add_x;
							
							if(pg != 0 && app.menu_pos_add_x > 0)
							{
								add_pad_x = -1;
							}
							
							if(app.menu_flick_jump_idx >= 0 && pg > 0)
							{
								cy = app.menu_flick_jump_idx;
							}
							else
							{
								cy+= (pg * add_pad_x);
							}
							
							cw+=960*(pg*add_pad_x);
							cx=f;
							
							// The page banner is pattern 341 plus the page's category. cy must be
							// a valid column of gatya_category_tbl, including the neighbour page
							// during a drag.
							draw_ptn(app , 341 + gatya_category_tbl[rare_dat , cy] , cw + KEY_ALL_WORK_IDX , cx + 84 );
							
							if(gatya_category_tbl[rare_dat , cy] == 0)
							{
								for(i = 0 ; i < 2 ; i ++)
								{
									i2=100;
									if(app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0)
									{
										i2 = icade_col_par_get();
									}
									
									// In the event the second button is dimmed to KEY_DIR_16. It
									// gets no key area, because of the i == 0 check below.
									if(i == 1 && app.gatya_event_flg != 0 )
									{
										i2 = KEY_DIR_16;
									}
									
									i3 = 344 + i;
									// In the event the first button uses pattern 348 instead of
									// the normal single-try image.
									if(i == 0 && app.gatya_event_flg != 0)
									{
										i3 = 348;
									}
									
									
									draw_ptn_sub2(app , i3 , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 
									100,100, 0,i2,100, 0,0,0,0,0,0);
									
									// Touch areas are registered only when the page is idle:
									// selItm 0, no drag offset and no dialog.
									if(app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0)
									{
										if(i == 0 || app.gatya_event_flg == 0)
										{
											// The two buttons register key ids 14 and 15, and each
											// button is 616 by 100 px.
											sys_key_req(14 + i , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 616 , 100 , 1 , 2 );
										}
									}
								}
								
							}
							else if(gatya_category_tbl[rare_dat , cy] == 1)
							{
								for(i = 0 ; i < 2 ; i ++)
								{
									i2=100;
									if(app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0)
									{
										i2 = icade_col_par_get();
									}
									
									if(i == 1 && app.gatya_event_flg != 0)
									{
										i2 = KEY_DIR_16;
									}
									
									
									i3 = 346 + i;
									if(i == 0 && app.gatya_event_flg != 0 )
									{
										i3 = 348;
									}
									
									draw_ptn_sub2(app , i3 , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 
									100,100, 0,i2,100, 0,0,0,0,0,0);
									
									if(app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0)
									{
										if(i == 0 || app.gatya_event_flg == 0)
										{
											sys_key_req(14 + i , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 616 , 100 , 1 , 2 );
										}
									}
								}
								
								
							}
							else
							{
								// Categories other than 0 and 1 draw text buttons, using
								// gatya_help2 entries 2 and 3.
								for(i = 0 ; i < 2 ; i ++)
								{
									__setColor(app , 0xffffff);
									
									i3 = KEY_DIR_2;
									i2=0;
									if(app.selCurSubPos == i && app.sys_save[KEY_DIR_17] != 0)
									{
										i2 = 4;
										i3 |= 0x4000;
										__setColor(app , 0xffff00);
									}
									window_draw(app , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 616 , 100 , i3 , i2 , 100 );
									
									if(japan)
									{
										drawString_sub(app , gatya_help2[(2+i)]  , cw + 172 + 308 , cx + 390 + i * KEY_ALL_WORK_IDX + KEY_DIR_24 , 9 );
									}
									else
									{
										drawString_sub(app , e_gatya_help2[(2+i)]  , cw + 172 + 308 , cx + 390 + i * KEY_ALL_WORK_IDX + KEY_DIR_24 , 9 );
									}
									
									if(app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0)
									{
										sys_key_req(14 + i , cw + 172 , cx + 390 + i * KEY_ALL_WORK_IDX , 616 , 100 , 1 , 2 );
										
									}
								}
							}
							
						}
						
						// Restores the layer and clipping. This pairs with the drag setup above.
						if(app.menu_pos_add_x != 0)
						{
							req_flush(1);
							
							g2d_req_init(layer_zoom[cam_layer]);
							clip_enable_flg = true;
						}
						
						// The page arrows and their keys are hidden during the first-free event,
						// so the page cannot be changed then.
						if(app.gatya_event_flg == 0)
						{
							draw_ptn_sub2(app , 265 , 10-app.sysTim/4 % 4 , 170 , 100,100, 0,70,100, 0,0,0,0,0,0);
							
							draw_ptn_sub2(app , 266 , 900+app.sysTim/4 % 4 , 170 , 100,100, 0,70,100, 0,0,0,0,0,0);
							
							if(app.selItm == 0 && app.menu_pos_add_x == 0 && app.dialogFlg == 0)
							{
								sys_key_req( KEY_DIR_SC_UP , 10 , 172 , KEY_DIR_ANA_ALL , 60 , 1,2);
								
								sys_key_req( KEY_DIR_SC_DN , 895 , 172 , KEY_DIR_ANA_ALL , 60 , 1,2);
							}
						}
						
						// selItm 1 and 9 add a confirmation dialog over the page.
						if(app.selItm == 1 || app.selItm == 9)
						{
							if(app.dialogFlg == 0)
							{
								if(app.genFlg != 0)
								{
									fillRectRGB(0 , 0 , 960 , 640 , 0x7f000000 , 0 , 1 );
									
									if(app.kakin_gatya_flg == 1)
									{
										if(japan)
										{
											sel_window_draw(app , 8 , 205 , menu_sel_str_tbl[KEY_DIR_ASTER] , menu_sel_ans_str_tbl[KEY_DIR_ASTER] 
											, 2 ,app.selEqu , 14 , 0 );
										}
										else
										{
											sel_window_draw(app , 8 , 205 , e_menu_sel_str_tbl[KEY_DIR_ASTER] , e_menu_sel_ans_str_tbl[KEY_DIR_ASTER] 
											, 2 ,app.selEqu , 14 , 0 );
										}
										
										if(japan)
										{
											__setColor(app , 0xffffff);
											drawString_sub(app , "タマテチケットを消費して挑戦しますか？" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "（挑戦するを選択するとチケットを消費します。）" , 480 , 259 , 9 );
										}
										else if(app.selCurSubPos == 1)
										{
											__setColor(app , 0xffffff);
											
											drawString_sub(app , "Do you want to try, using 10 Pandora Tickets?" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "(If you choose 'Try', you will use 10 Pandora Tickets)" , 480 , 259 , 9 );
										}
										else
										{
											__setColor(app , 0xffffff);
											
											drawString_sub(app , "Do you want to try, using a Pandora Ticket?" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "(If you choose 'Try', you will use a Pandora Ticket)" , 480 , 259 , 9 );
										}
										
									}
								}
								else if(app.selItm == 9)
								{
									fillRectRGB(0 , 0 , 960 , 640 , 0x7f000000 , 0 , 1 );
									
									if(japan)
									{
										sel_window_draw(app , 8 , 205 , menu_sel_str_tbl[KEY_DIR_SHARP] , menu_sel_ans_str_tbl[KEY_DIR_SHARP] 
										, 2 ,app.selEqu , 14 , 0 );
									}
									else
									{
										sel_window_draw(app , 8 , 205 , e_menu_sel_str_tbl[KEY_DIR_SHARP] , e_menu_sel_ans_str_tbl[KEY_DIR_SHARP] 
										, 2 ,app.selEqu , 14 , 0 );
									}
									
									if(app.kakin_gatya_flg == 1)
									{
										__setColor(app , 0xffffff);
										if(japan)
										{
											drawString_sub(app , "タマテチケットを消費して挑戦しますか？" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "（挑戦するを選択するとチケットを消費します。）" , 480 , 259 , 9 );
										}
										else if(app.selCurSubPos == 1)
										{
											drawString_sub(app , "Do you want to try, using Pandora Tickets?" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "(If you choose 'Try', you will use Pandora Tickets)" , 480 , 259 , 9 );
										}
										else
										{
											drawString_sub(app , "Do you want to try, using a Pandora Ticket?" , 480 , 227 , 9 );
											__setColor(app , 0xffff00);
											drawString_sub(app , "(If you choose 'Try', you will use a Pandora Ticket)" , 480 , 259 , 9 );
										}
									}
									else
									{
										__setColor(app , 0xffffff);
										
										// During the event the question shows no price.
										if(app.gatya_event_flg == 0)
										{
											if(app.kakin_gatya_mode == 0)
											{
												if(japan)
												{
													if(app.gatya_renzoku_flg == 0)
													{
														
														str = string.Format("{0}錬金石を消費して１回挑戦しますか？" , 
														get_str_large_num(app , gatya_price_tbl[ app.selOpt ] , 1 ) );
													}
													else
													{
														
														// 1*10+1 gives 11 tries for the bulk price.
														str = string.Format("{0}錬金石を消費して{1}回挑戦しますか？" , 
														get_str_large_num(app , gatya_10_price_tbl[1] , 1 ) ,
														get_str_large_num(app , 1 * 10 +1 , 1 )
														);
													}
												}
												else
												{
													if(app.gatya_renzoku_flg == 0)
													{
														str = string.Format("Do you want to try once, using {0} Alchemy Stones?" , 
														get_str_large_num(app , gatya_price_tbl[ app.selOpt ] , 1 ) );
													}
													else
													{
														str = string.Format("Do you want to try {1} times, using {0} Alchemy Stones?" , 
														get_str_large_num(app , gatya_10_price_tbl[1] , 1 ) ,
														get_str_large_num(app , 1 * 10 +1 , 1 )
														);
													}
												}
												
											}
											else
											{
												if(japan)
												{
													if(app.gatya_renzoku_flg == 0)
													{
														
														str = string.Format("{0}錬金石を消費して１回挑戦しますか？" , 
														get_str_large_num(app , gatya_price_tbl[3] , 1 ) );
													}
													else
													{
														str = string.Format("{0}錬金石を消費して{1}回挑戦しますか？" , 
														get_str_large_num(app , gatya_10_price_tbl[2] , 1 ) ,
														get_str_large_num(app , 1 * 10 +1 , 1 )
														);
													}
												}
												else
												{
													if(app.gatya_renzoku_flg == 0)
													{
														
														str = string.Format("Do you want to try once, using {0} Alchemy Stones?" , 
														get_str_large_num(app , gatya_price_tbl[3] , 1 ) );
													}
													else
													{
														str = string.Format("Do you want to try {1} times, using {0} Alchemy Stones?" , 
														get_str_large_num(app , gatya_10_price_tbl[2] , 1 ) ,
														get_str_large_num(app , 1 * 10 +1 , 1 )
														);
													}
												}
											}
											
											drawString_sub(app , str , 480 , 227 , 9 );
										
											__setColor(app , 0xffff00);
											if(japan)
											{
												drawString_sub(app , "（挑戦するを選択すると錬金石を消費します。）" , 480 , 259 , 9 );
											}
											else
											{
												drawString_sub(app , "(If you choose 'Try', you will use Alchemy Stones)" , 480 , 259 , 9 );
											}
										}
										else
										{
											__setColor(app , 0xffffff);
											if(japan)
											{
												drawString_sub(app , "挑戦しますか？" , 480 , 243 , 9 );
											}
											else
											{
												drawString_sub(app , "Do you want to try?" , 480 , 243 , 9 );
											}
										}
									}
								}
							}
						}
						
					}
					
				}
			}
			else if(app.selGrp == 2)
			{
				// The window height of 290 covers the text from y 93 down to 345.
				window_draw(app , 6 , 85 , 948 , 290 , 4 , 1 , 100 );
				__setColor(app , 0xffffff);
				if(japan)
				{
					drawStringCenter("錬金石を購入するには､通信を行い" , 480 , 85+8);
					drawStringCenter("購入画面で手続きを行う必要があります。" , 480 , 85+38);
					drawStringCenter("｢は\u3000い｣を選択すると､セーブ画面に" , 480 , 153);
					drawStringCenter("移行し､セーブ完了後に通信を行います。" , 480 , 183);
					drawStringCenter("錬金石購入後に、錬金石の確認の為､" , 480 , 225);
					drawStringCenter("再度通信を行います。" , 480 , 255);
					drawStringCenter("通信後錬金石が確認できない場合" , 480 , 285);
					drawStringCenter("は｢錬金石情報の更新｣を選択し､" , 480 , 315);
					drawStringCenter("手動で行って下さい｡" , 480 , 345);
				}
				else
				{
					drawStringCenter("In order to purchase Alchemy Stones, you need to go to the purchase screen." , 480 , 85+8);
					drawStringCenter("Purchasing requires a network connection." , 480 , 85+38);
					drawStringCenter("If you choose 'Yes', you will be transferred to the save screen." , 480 , 153);
					drawStringCenter("After saving, your device will communicate with the network." , 480 , 183);
					drawStringCenter("After purchasing Alchemy Stones, your device will connect to the network" , 480 , 225);
					drawStringCenter("again, to confirm the data for the Alchemy Stones." , 480 , 255);
					drawStringCenter("If the data for the Alchemy Stones cannot be confirmed," , 480 , 285);
					drawStringCenter("please select 'Alchemy Stone data refresh'," , 480 , 315);
					drawStringCenter("and refresh the data manually." , 480 , 345);
				}
				
				// The rows start at 405 and 495, and their labels sit 28 px lower.
				for(i = 0 ; i < 2 ; i++ )
				{
					__setColor(app , 0xffffff);
					setShadowColor(app , 0);
					i2 = 0;
					i3 = KEY_DIR_2;
					if(app.selAsk == i)
					{
						__setColor(app , 0xffff00);
						i3 |= 0x4000;
						i2 = 4;
					}
					draw_win_cur_area(app , (640+-502) , 405+i*90 , 684 , 80 , i3 , i2 , 100 , 14 + i );
					if(japan)
					{
						// Reverse lookup again: the top row is entry 1 of ask_str.
						drawString_sub(app , ask_str[1-i] , 480 , 433 +i *90 , 9 );
					}
					else
					{
						drawString_sub(app , e_ask_str[1-i] , 480 , 433 +i *90 , 9 );
					}
				}
				
				
			}
			else if(app.selGrp == 3)//錬金石情報の更新
			{
				window_draw(app , 6 , 100 , 948 , 134 , 4 , 1 , 100 );
				__setColor(app , 0xffffff);
				
				if(japan)
				{
					drawStringCenter("錬金石情報の確認をするには" , 480 , 108);
					drawStringCenter("通信を行う必要があります｡" , 480 , 132);
					drawStringCenter("｢は\u3000い｣を選択すると､セーブ画面に" , 480 , 180);
					drawStringCenter("移行し､セーブ完了後に通信を行います。" , 480 , 204);
				}
				else
				{
					drawStringCenter("In order to confirm the data for the Alchemy Stones," , 480 , 108);
					drawStringCenter("a network connection is required." , 480 , 132);
					drawStringCenter("If you choose 'Yes', you will be transferred to the save screen." , 480 , 180);
					drawStringCenter("After saving, your device will communicate with the network." , 480 , 204);
				}
				
				for(i = 0 ; i < 2 ; i++ )
				{
					__setColor(app , 0xffffff);
					setShadowColor(app , 0);
					i2 = 0;
					i3 = KEY_DIR_2;
					if(app.selAsk == i)
					{
						__setColor(app , 0xffff00);
						i3 |= 0x4000;
						i2 = 4;
					}
					draw_win_cur_area(app , (640+-502) , 320+i*90 , 684 , 80 , i3 , i2 , 100 , 14 + i );
					if(japan)
					{
						drawString_sub(app , ask_str[1-i] , 480 , 348 + i *90 , 9 );
					}
					else
					{
						drawString_sub(app , e_ask_str[1-i] , 480 , 348 + i *90 , 9 );
					}
				}
				
			}
			else if(app.selGrp == 4)
			{
				
				// This page is drawn entirely by web_view_ctrl_draw.
				web_view_ctrl_draw(app);
				
			}
			else if(app.selGrp == 5)//レビューを書く
			{
				// Without title_jump the window is taller, so it holds the two save notice lines
				// at y 234 and 258.
				if(app.title_jump == 0)
				{
					window_draw(app , 6 , 130 , 948 , 158 , 4 , 1 , 100 );
				}
				else
				{
					window_draw(app , 6 , 130 , 948 , 62 , 4 , 1 , 100 );
				}
				
				__setColor(app , 0xffffff);
				
				if(japan)
				{
					drawStringCenter("このアプリのレビューを書いてみませんか？" , 480 , 138);
					drawStringCenter("あなたのご意見・ご感想はゲームの発展に役立てられます！" , 480 , 162);
				}
				else
				{
					drawStringCenter("How about writing a review of this app?" , 480 , 138);
					drawStringCenter("Your comments and opinions will help us to make even better games in the future!" , 480 , 162);
				}
				
				if(app.title_jump == 0)
				{
					if(japan)
					{
						drawStringCenter("｢レビューを書く｣を選択すると､セーブ画面に" , 480 , 234 );
						drawStringCenter("移行し､セーブ完了後に通信を行います。" , 480 , 258 );
					}
					else
					{
						drawStringCenter("If you select 'Write a Review', you will be taken to the save screen." , 480 , 234 );
						drawStringCenter("After saving, your device will connect to the network." , 480 , 258 );
					}
					
				}
				
				
				for(i = 0 ; i < 2 ; i++ )
				{
					__setColor(app , 0xffffff);
					setShadowColor(app , 0);
					i2 = 0;
					i3 = KEY_DIR_2;
					if(app.selAsk == i)
					{
						__setColor(app , 0xffff00 );
						i3 |= 0x4000;
						i2 = 4;
					}
					// The rows start at 320 and 410, with labels at 348 and 438.
					draw_win_cur_area(app , (640+-502) , (80+240)+i*90 , 684 , 80 , i3 , i2 , 100 , 14 + i );
					if(japan)
					{
						drawString_sub(app , review_str_tbl[i] , 480 , 348 +i *90 , 9 );
					}
					else
					{
						drawString_sub(app , e_review_str_tbl[i] , 480 , 348 +i *90 , 9 );
					}
				}
				
				
			}
		}
	}
	
}
