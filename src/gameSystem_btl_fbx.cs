/*
 * Restores colour, alpha, position and camera for battle characters after effects. It also shows a
 * help chart, counts living and treasure enemies, and picks the first occupied battle area. It
 * releases and reloads battle models and textures. Release and reload are paired through
 * GSYS.btl_release_tex_flg: the in-battle release sets it, and btl_fbx_tex_reset then reloads the
 * party with btl_chr_fbx_road mode 1, rebuilds enemies, calls btl_alpha_pos_rreset and clears the
 * flag. btl_chart_draw_chk saves btl_pha into kepp_btl_pha, and btl_chart_draw puts it back when a
 * button is pressed. All state lives on the GameLib app and the shared GSYS tables.
 */
using System;
using UnityEngine;

public partial class gameSystem
{
	/* restores colour, position and rotation of the visible battle characters */
	void btl_alpha_pos_rreset(gameSystem.GameLib app)
	{
		int act_chr=app.btl_act_que_tbl[0];
		// For these three camera types only the acting character, the first entry of the action
		// queue, gets its stored RGB back at alpha 1. Otherwise, only in phase 6, every visible
		// party member is restored.
		if(app.btl_gcam_type==KEY_DIR_17||app.btl_gcam_type==KEY_DIR_22||app.btl_gcam_type==KEY_DIR_21)
		{
			g3d_col_set_chr(app,act_chr,app.btl_chr_col[act_chr,0],app.btl_chr_col[act_chr,1],app.btl_chr_col[act_chr,2],1f,0);
		}
		else if(app.btl_pha==6)
		{
			for(int chr=0;chr<app.btl_ply_max;chr++)
			{
				// Members with alpha 0 are left untouched, so hidden characters stay hidden.
				if(app.btl_chr_alpha[chr]==0)continue;

				// Each member gets its own colour back; flag 524288 only chooses a blue of 1 or 0.
				if((app.btl_chr_flg[chr]&524288)==0)
				{
					g3d_col_set_chr(app,chr,app.btl_chr_col[chr,0],app.btl_chr_col[chr,1],1f,1f,0);
				}
				else
				{
					g3d_col_set_chr(app,chr,app.btl_chr_col[chr,0],app.btl_chr_col[chr,1],0f,1f,0);
				}

				// Position and scale are reset only when flag 16777216 is clear. The offset is
				// btl_chr_pos times -0.5, so a pos of 2 places the member at -1.
				if((app.btl_chr_flg[chr]&16777216)==0)
				{
					btl_chr_pos_reset(app,chr,1,app.btl_chr_pos[chr]*-0.5f,app.btl_chr_scale[chr,0],app.btl_chr_scale[chr,1],app.btl_chr_scale[chr,2]);
					if(app.btl_efe_cam_roll_flg&&chr==act_chr)
					{
						btl_chr_rotate_req_set(app,chr,new Vector3(app.btl_chr_pos_dat[chr,3],app.btl_chr_pos_dat[chr,4],app.btl_chr_pos_dat[chr,5]),8,0);
					}
				}
			}
		}
	}

	/* resets alpha, positions and camera after an effect */
	void btl_cam_alpha_tra_reset(gameSystem.GameLib app,int mode)
	{
		// First pass sets an alpha request for every character, party and enemies alike.
		for(int chr=0;chr<app.btl_chr_max;chr++)
		{
			// When btl_short_cut_num has reached KEY_DIR_2, enemies get no alpha request at all.
			if(app.btl_short_cut_num>=KEY_DIR_2&&chr>=app.btl_ply_max)continue;

			// A party member is shown even at 0 HP, but an enemy only while alive. Either is
			// hidden when flag 524288 is set. Mode 1 keeps the current alpha; other modes force
			// 100.
			if((app.btl_chr_flg[chr]&524288)==0&&(app.btl_chr_hp[chr]>0||chr<app.btl_ply_max))
			{
				if(mode!=1)
				{
					btl_chr_alpha_req_set(app,chr,100,1,0);
				}
				else
				{
					btl_chr_alpha_req_set(app,chr,app.btl_chr_alpha[chr],1,0);
				}
			}
			else
			{
				btl_chr_alpha_req_set(app,chr,0,1,0);
			}
		}

		for(int chr=0;chr<app.btl_ply_max;chr++)
		{
			// 17301504 is 16777216 plus 524288, so either of the two flags tested above skips the
			// position reset here.
			if(app.btl_chr_alpha[chr]!=0&&(app.btl_chr_flg[chr]&17301504)==0)
			{
				btl_chr_pos_reset(app,chr,1,app.btl_chr_pos[chr]*-0.5f,app.btl_chr_scale[chr,0],app.btl_chr_scale[chr,1],app.btl_chr_scale[chr,2]);
				if(app.btl_efe_cam_roll_flg&&chr==app.btl_act_que_tbl[0])
				{
					btl_chr_rotate_req_set(app,chr,new Vector3(app.btl_chr_pos_dat[chr,3],app.btl_chr_pos_dat[chr,4],app.btl_chr_pos_dat[chr,5]),8,0);
				}
			}
		}

		if(app.btl_short_cut_num<KEY_DIR_2)
		{
			for(int chr=app.btl_ply_max;chr<app.btl_chr_max;chr++)
			{
				// Enemies use scene objects from 9 upward; with btl_ply_max 4, character 4 maps to
				// object 9 and character 5 to object 10.
				int obj_no=9+chr-app.btl_ply_max;
				float pos_y=emy_pos_get(app,chr,app.btl_chr_area[chr]-4,1);
				// Dead enemies and enemies with flag 524288 are placed 7 units higher on y than
				// their area position.
				if(app.btl_chr_hp[chr]<=0||(app.btl_chr_flg[chr]&524288)!=0)
				{
					pos_y+=7f;
				}
				M_postTranslate2(obj_no,emy_pos_get(app,chr,app.btl_chr_area[chr]-4,0),pos_y,emy_pos_get(app,chr,app.btl_chr_area[chr]-4,2)+app.btl_chr_pos_ofsz[chr]);
				// The float offset and the status icon timer are cleared per enemy; the icon array
				// is indexed from 0 for the first enemy.
				app.kp_add_fuyuu_ofs_y[chr]=0f;
				app.stat_icon_draw_time[chr-app.btl_ply_max]=0;
			}
		}

		int act_chr=app.btl_act_que_tbl[0];
		// A pending attack rotation is applied once, only for a party actor and only while
		// other_flg lacks the KEY_DIR_2 bit, then the request is cleared.
		if((app.other_flg&KEY_DIR_2)==0&&app.atk_rot_req_flg&&act_chr<app.btl_ply_max)
		{
			btl_chr_rotate_req_set(app,act_chr,new Vector3(app.btl_chr_pos_dat[act_chr,3],app.btl_chr_pos_dat[act_chr,4],app.btl_chr_pos_dat[act_chr,5]),5,0);
			app.atk_rot_req_flg=false;
		}

		if(mode!=1)
		{
			int old_cam_type=app.now_def_cam_type;
			// btl_default_cam_type_get as shown returns 0, so cam_type is 0 here.
			int cam_type=btl_default_cam_type_get(app,1);
			// With the effect camera roll active, the camera turns back through a rotate request
			// on index KEY_DIR_8 using row cam_type of btl_cam_dat, and btl_gcam_type is updated.
			// Mode 2 with a changed type passes 1 as the second set_3d_camera argument; every
			// other case passes 0.
			if(app.btl_efe_cam_roll_flg)
			{
				btl_chr_rotate_req_set(app,KEY_DIR_8,new Vector3(btl_cam_dat[cam_type,3],btl_cam_dat[cam_type,4],btl_cam_dat[cam_type,5]),8,0);
				app.btl_efe_cam_roll_flg=false;
				app.btl_gcam_type=cam_type;
			}
			else if(mode==2&&cam_type!=old_cam_type)
			{
				set_3d_camera(app,cam_type,1,0,0);
			}
			else
			{
				set_3d_camera(app,cam_type,0,0,0);
			}
		}

		// The ambient light timer is set to 10 only if a skill effect was on; the flag is cleared
		// either way.
		if(app.skl_effect_on)
		{
			app.ambient_light_chg_tim=10;
		}
		app.skl_effect_on=false;
	}

	void skl_item_act_set(gameSystem.GameLib app,int mode,byte top_target_flg,int skl_tag,int wait)
	{
	}

	/// <summary>
	/// Returns scale 1 for every index.
	/// </summary>
	float btl_efe_size_get(gameSystem.GameLib app,int idx)
	{
		return 1f;
	}

	/* opens the help chart once when its flag is set */
	int btl_chart_draw_chk(gameSystem.GameLib app,int chk_no)
	{
		// Row layout of chart_chk_tbl: [0] is an scr_flg index, [1] the value it must hold, [2]
		// the image pattern to load. Returns 0 and does nothing unless the flag matches.
		int[] chk=chart_chk_tbl[chk_no];
		if(app.scr_flg[chk[0]]!=chk[1])return 0;

		app.soft_label[0]=string.Empty;
		app.c_menu_return[0]=0;
		// The current phase is saved so btl_chart_draw can return to it, and the countdown of 5
		// drives the zoom-in.
		app.kepp_btl_pha=app.btl_pha;
		app.btl_pha=KEY_DIR_24;
		app.btl_chart_draw_cnt=5;
		// Writing 1 blocks a second opening whenever the row's required value is not 1.
		app.scr_flg[chk[0]]=1;
		image_ptn_set_name_png(app,"set1",KEY_DIR_16,null,-1,chk[2],KEY_ALL_WORK_IDX);
		return 1;
	}

	/* zooms the help chart in and closes it on a button press */
	void btl_chart_draw(gameSystem.GameLib app)
	{
		// rate grows as the countdown falls and reaches 100 at count 0. Width and height are
		// scaled by that percentage and centred on 480,320.
		int rate=100-KEY_DIR_6*app.btl_chart_draw_cnt;
		int w=SYS_KEY_BUTTON_MOVE_END*rate/100;
		int h=SYS_KEY_BUTTON_OFF*rate/100;
		SprReq(shared_data.all_img[KEY_DIR_16],480-w/2,320-h/2,-1,-1,-1,-1,0,0,rate,rate,0,-1,0);

		// Each call while counting down only draws and decrements. Input is read only once the
		// count is 0.
		if(app.btl_chart_draw_cnt!=0)
		{
			app.btl_chart_draw_cnt--;
			return;
		}

		sys_key_req(14,-screen_ofx,-screen_ofy,screen_width,screen_height,1,2);
		// The prompt icon sits near the chart's lower right corner and bobs 0 to 4 pixels as
		// sysTim/4%5 cycles.
		draw_ptn(app,225,480+w/2-88,320+h/2-70+app.sysTim/4%5);
		// On a press in mask 17408 the soft key state is swapped, the chart image freed, the saved
		// phase restored and a sound requested.
		if((app.joyTrg&17408L)!=0L)
		{
			app.sftKeyChg=app.sftKeyNum;
			app.sftKeyNum=0;
			image_delete(app,KEY_DIR_16);
			app.btl_pha=app.kepp_btl_pha;
			app.not_flip_cnt=1;
			snd_req_sub(app,KEY_DIR_9,1);
		}
	}

	/* counts living enemies and treasure enemies; returns 1 when the counts changed */
	int emy_zenmetu_chk(gameSystem.GameLib app)
	{
		int chg_flg=0;
		short alive_num=0;
		short takara_cnt=0;
		short death_num=0;

		// death_num counts every character at 0 HP or below, party members included.
		for(int chr=0;chr<app.btl_chr_max;chr++)
		{
			if(app.btl_chr_hp[chr]<=0)
			{
				death_num++;
			}
		}

		for(int chr=app.btl_ply_max;chr<app.btl_chr_max;chr++)
		{
			if(app.btl_chr_hp[chr]<=0)continue;

			alive_num++;
			int emy=chr-app.btl_ply_max;
			// An enemy with bit SYS_KEY_BUTTON_ON counts as treasure. Enemy numbers 230 to 235
			// count only while their btl_chr_agl is 0.
			if((app.monster_dat_tbl[emy][KEY_DIR_7]&SYS_KEY_BUTTON_ON)!=0)
			{
				int emy_no=app.btl_emy_no[emy];
				if(emy_no<230||emy_no>=236||app.btl_chr_agl[chr]==0)
				{
					takara_cnt++;
				}
			}
		}

		// btl_chr_death is refreshed only when the living enemy count changed.
		if(app.btl_mst_max!=alive_num)
		{
			app.btl_mst_max=alive_num;
			if(app.btl_chr_death!=death_num)
			{
				app.btl_chr_death=death_num;
			}
			chg_flg=1;
		}

		if(app.takara_num!=takara_cnt)
		{
			app.takara_num=(sbyte)takara_cnt;
			chg_flg=1;
		}

		// No change is reported when every living enemy is treasure or none is alive; for example,
		// 2 alive and 2 treasure gives 0.
		if(chg_flg!=0&&app.btl_mst_max-app.takara_num<=0)
		{
			chg_flg=0;
		}
		return chg_flg;
	}

	/* first character found in the player or enemy areas */
	int get_fast_chr_idx(gameSystem.GameLib app,int idx_mode,int chk_mode)
	{
		int chr_idx=-1;
		int area_top=0;
		int area_end=4;
		// idx_mode 0 searches areas 0 to 3; any other value searches 4 up to KEY_DIR_4-1. Returns
		// -1 if no area holds a character.
		if(idx_mode!=0)
		{
			area_top=4;
			area_end=KEY_DIR_4;
		}

		// chk_mode 0 takes the first occupied area counting up. Otherwise the search counts down
		// and applies target filters.
		if(chk_mode==0)
		{
			for(int area=area_top;area<area_end;area++)
			{
				chr_idx=area_chr_idx_get(app,area);
				if(chr_idx!=-1)break;
			}
		}
		else
		{
			for(int area=area_end-1;area>=area_top;area--)
			{
				chr_idx=area_chr_idx_get(app,area);
				// Command 3 bypasses both filters. A rejected character sets chr_idx back to -1 so
				// the loop moves to the next area.
				if(chr_idx!=-1&&app.btl_com_dat!=3)
				{
					// Rejected when the command is 1 or the skill type is 5 and btl_atk_chk
					// returns 0.
					bool no_atk=(app.btl_com_dat==1||skill_data_tbl[app.skillIdxSta][3]==5)&&btl_atk_chk(app,chr_idx)==0;
					// Rejected for skill types 4 or 6 when the target is not size 2 and its
					// btl_chr_pos is not 0.
					bool out_of_range=app.btl_com_dat!=1&&app.btl_chr_size[chr_idx]!=2
						&&(skill_data_tbl[app.skillIdxSta][3]==4||skill_data_tbl[app.skillIdxSta][3]==6)
						&&app.btl_chr_pos[chr_idx]!=0;
					if(no_atk||out_of_range)
					{
						chr_idx=-1;
					}
				}
				if(chr_idx!=-1)break;
			}
		}
		return chr_idx;
	}

	int btl_default_cam_type_get(gameSystem.GameLib app,int mode)
	{
		return 0;
	}

	/* releases battle models and textures */
	public void btl_fbx_tex_release(gameSystem.GameLib app)
	{
		if(GSYS.game_btl_flg)
		{
			// In battle, unless non_tex_load_flg is set, frees textures 108 to 113 and 114 to 123
			// and enemy objects 9 to 14. Shadow objects KEY_DIR_MAX to 61 are freed only when
			// shadow_use_flg is false.
			if(!app.non_tex_load_flg)
			{
				for(int i=108;i<=113;i++)
				{
					if(tex_tbl[i]!=null)
					{
						Resources.UnloadAsset(tex_tbl[i]);
						tex_tbl[i]=null;
					}
				}

				for(int i=9;i<=14;i++)
				{
					// gobj3d_tbl entries are only set to null, while cobj_data_obj instances are
					// destroyed. The cached file name and motion name are reset as well.
					if(GSYS.gobj3d_tbl[i]!=null)
					{
						GSYS.gobj3d_tbl[i]=null;
					}
					if(GSYS.cobj_data_obj[i]!=null)
					{
						UnityEngine.Object.Destroy(GSYS.cobj_data_obj[i]);
						GSYS.cobj_data_obj[i]=null;
					}
					GSYS.keep_read_fbx_name[i]="\0";
					GSYS.cobj_ply_motion_name[i]=string.Empty;
				}

				for(int i=114;i<124;i++)
				{
					if(tex_tbl[i]!=null)
					{
						Resources.UnloadAsset(tex_tbl[i]);
						tex_tbl[i]=null;
					}
				}

				if(!app.shadow_use_flg)
				{
					for(int i=KEY_DIR_MAX;i<=61;i++)
					{
						if(GSYS.gobj3d_tbl[i]!=null)
						{
							GSYS.gobj3d_tbl[i]=null;
						}
						if(GSYS.cobj_data_obj[i]!=null)
						{
							UnityEngine.Object.Destroy(GSYS.cobj_data_obj[i]);
							GSYS.cobj_data_obj[i]=null;
						}
						GSYS.keep_read_fbx_name[i]="\0";
					}
				}
			}

			// Setting btl_release_tex_flg makes the next btl_fbx_tex_reset take its full reload
			// branch.
			keep_read_tex_name_reset();
			GSYS.btl_release_tex_flg=true;
			GSYS.btl_release_tex_flg2=false;
			GSYS.emy_tex_png_flg=false;
		}
		else
		{
			// Outside battle, slots 0 up to sys_save[KEY_DIR_29]-1 are cleared instead.
			for(int i=0;i<app.sys_save[KEY_DIR_29];i++)
			{
				if(GSYS.gobj3d_tbl[i]!=null)
				{
					GSYS.gobj3d_tbl[i]=null;
				}
				if(GSYS.cobj_data_obj[i]!=null)
				{
					UnityEngine.Object.Destroy(GSYS.cobj_data_obj[i]);
					GSYS.cobj_data_obj[i]=null;
				}
				GSYS.keep_read_fbx_name[i]="\0";
				GSYS.cobj_ply_motion_name[i]=string.Empty;
				if(!app.shadow_use_flg)
				{
					GSYS.keep_read_fbx_name[i]="\0";
				}
			}
		}

		// Collecting twice around WaitForPendingFinalizers lets the second pass reclaim objects
		// released by finalizers.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		System.GC.Collect();
	}

	/* reloads battle models and textures after a release */
	public void btl_fbx_tex_reset(gameSystem.GameLib app)
	{
		if(GSYS.btl_release_tex_flg)
		{
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			System.GC.Collect();

			// Mode 1 recolours and replays the stored animation of each party model rather than
			// reading files.
			btl_chr_fbx_road(app,1);

			for(int chr=0;chr<app.btl_ply_max;chr++)
			{
				g3d_col_set_chr(app,chr,app.btl_chr_col[chr,0],app.btl_chr_col[chr,1],app.btl_chr_col[chr,2],app.btl_chr_alpha_now[chr],0);
			}

			for(int chr=app.btl_ply_max;chr<app.btl_chr_max;chr++)
			{
				int emy=chr-app.btl_ply_max;
				int obj_no=9+emy;
				btl_emy_model_set(app,chr,app.btl_chr_area[chr],app.monster_dat_tbl[emy][KEY_DIR_7]);
				// Enemies with flag 16384 play animation 2 and queue animation 0 for when it ends.
				if((app.monster_dat_tbl[emy][KEY_DIR_7]&16384)!=0)
				{
					btl_obj_animation_req(obj_no,emy_anime_name_tbl[2],0f,0);
					obj_ani_end_set(app,obj_no,emy_anime_name_tbl[0]);
					cobj_ani_type[obj_no]=2;
				}

				M_postTranslate2(obj_no,emy_pos_get(app,chr,app.btl_chr_area[chr]-4,0),emy_pos_get(app,chr,app.btl_chr_area[chr]-4,1),emy_pos_get(app,chr,app.btl_chr_area[chr]-4,2)+app.btl_chr_pos_ofsz[chr]);

				// A nonzero btl_chr_vector mirrors the enemy by negating its X scale.
				if(app.btl_chr_vector[chr]==0)
				{
					M_postScale(obj_no,app.btl_chr_scale[chr,0],app.btl_chr_scale[chr,1],app.btl_chr_scale[chr,2]);
				}
				else
				{
					M_postScale(obj_no,app.btl_chr_scale[chr,0]*-1f,app.btl_chr_scale[chr,1],app.btl_chr_scale[chr,2]);
				}

				g3d_col_set_chr(app,chr,app.btl_chr_col[chr,0],app.btl_chr_col[chr,1],app.btl_chr_col[chr,2],app.btl_chr_alpha_now[chr],0);
			}

			// btl_alpha_pos_rreset runs after every model is back, so its colour and position work
			// applies to the reloaded objects.
			btl_map_png_set(app,app.keep_btl_field);
			btl_alpha_pos_rreset(app);
			GSYS.btl_release_tex_flg=false;
		}
		else
		{
			// Without a prior release, each slot is read again by number; slot 3 reads "cha/cha03"
			// and slot 12 reads "cha/cha012".
			for(int i=0;i<app.sys_save[KEY_DIR_29];i++)
			{
				GSYS.fbx_data_read(i,"cha/cha0"+i);
				btl_animation_gobj_set(i);
			}
		}
	}

	/* loads or refreshes the models of the party */
	void btl_chr_fbx_road(gameSystem.GameLib app,int mode)
	{
		for(int chr=0;chr<6;chr++)
		{
			// Six party slots come from scr_hensu 269 to 274; -1 marks an empty slot.
			if(app.scr_hensu[269+chr]==-1)continue;

			int chr_no=app.scr_hensu[269+chr];

			if(app.btl_retry_flg==0)
			{
				if(mode==0)
				{
					GSYS.fbx_data_read(chr_no,"cha/cha0"+chr_no);
					btl_animation_gobj_set(chr_no);
				}
			}
			else if(GSYS.cobj_data_obj[chr_no]!=null)
			{
				// On a retry the model is not reread, only its rotation reset.
				GSYS.cobj_data_obj[chr_no].transform.rotation=Quaternion.identity;
			}

			// Mode 1 ends here for each member: colour with the current alpha and replay
			// cobj_ani_type.
			if(mode!=0)
			{
				g3d_col_set_chr(app,chr,app.btl_chr_col[chr,0],app.btl_chr_col[chr,1],app.btl_chr_col[chr,2],app.btl_chr_alpha_now[chr],2);
				btl_animation_req(chr_no,cobj_ani_type[chr_no],0f,3);
				continue;
			}

			// Slots 0 to 3 get the position offset; slots 4 and 5 sit at offset 0. Both use scale
			// 1.15.
			if(chr<4)
			{
				btl_chr_pos_reset(app,chr,0,app.btl_chr_pos[chr]*-0.5f,1.15f,1.15f,1.15f);
			}
			else
			{
				btl_chr_pos_reset(app,chr,0,0f,1.15f,1.15f,1.15f);
			}

			g3d_col_set_chr(app,chr,1f,1f,1f,1f,6);
			GameObject obj=GSYS.cobj_data_obj[chr_no];
			if(obj!=null)
			{
				obj.animation.playAutomatically=false;
				for(int ani=0;ani<KEY_DIR_8;ani++)
				{
					obj.animation[anime_name_tbl[ani]].layer=anime_layer_tbl[ani];
				}
			}

			// Slots 4 and 5 get a g3d_del_req and animate only while their renderers are visible.
			// Slots 0 to 3 always animate.
			if(chr>=4)
			{
				if(obj!=null)
				{
					g3d_del_req(obj);
					obj.animation.cullingType=AnimationCullingType.BasedOnRenderers;
				}
			}
			else
			{
				app.btl_chr_alpha_now[chr]=1f;
				btl_animation_req(chr_no,motion_chg_chk(app,chr,0),0f,3);
				// On a retry the motion is stored and played directly, and animation 8 is stopped.
				if(app.btl_retry_flg!=0)
				{
					cobj_ani_type[chr_no]=(byte)motion_chg_chk(app,chr,0);
					if(obj!=null)
					{
						obj.animation.Play(anime_name_tbl[motion_chg_chk(app,chr,0)]);
						obj.animation.Stop(anime_name_tbl[8]);
					}
				}
				if(obj!=null)
				{
					obj.animation.cullingType=AnimationCullingType.AlwaysAnimate;
				}
			}
		}
	}

	/* loads one party member with texture, shadow, weapon and accessories */
	void btl_chr_fbx_road_idx(gameSystem.GameLib app,int mode,int idx,int read_mode)
	{
		int tex_chg=0;

		if(app.scr_hensu[269+idx]!=-1)
		{
			int chr_no=app.scr_hensu[269+idx];

			if(app.btl_retry_flg==0)
			{
				// read_mode 1 keeps the already loaded model, but animations are still bound.
				if(read_mode!=1&&mode==0)
				{
					GSYS.fbx_data_read(chr_no,"cha/cha0"+chr_no);
				}
				btl_animation_gobj_set(chr_no);

				// An armour value of 180 or more picks a texture variant from amr_tex_chg_tbl; 183
				// uses entry 3. Otherwise variant 0 gives "cha/cha0Np0" for character N.
				if(app.scr_hensu[522+chr_no]>=180)
				{
					tex_chg=amr_tex_chg_tbl[app.scr_hensu[522+chr_no]-180];
				}
				// The texture goes to slot 100 plus the party index, not the character number.
				makeTexture_png_sub(chr_no,100+idx,"cha/cha0"+chr_no+"p"+tex_chg,0,1,mode);

				if(!app.shadow_use_flg)
				{
					GSYS.fbx_data_read(KEY_DIR_SHARP+chr_no,"cha/S");
					GSYS.obj_parent_set(chr_no,KEY_DIR_SHARP+chr_no,"shadow");
				}

				int wep_no=app.scr_hensu[514+chr_no];
				// Weapon ids start at 100 in wep_fbx_idx; -1 loads the "_w00" model.
				if(wep_no!=-1)
				{
					GSYS.fbx_data_read(KEY_DIR_1+chr_no,"weapon/cha0"+chr_no+"_w0"+wep_fbx_idx[wep_no-100]);
				}
				else
				{
					GSYS.fbx_data_read(KEY_DIR_1+chr_no,"weapon/cha0"+chr_no+"_w00");
				}
				GSYS.obj_parent_set(chr_no,KEY_DIR_1+chr_no,"cha0"+chr_no+"_w");

				int ace_no=app.scr_hensu[530+chr_no];
				// Three accessory slots, scr_hensu 530, 466 and 594, load into objects KEY_DIR_7,
				// KEY_DIR_8 and KEY_DIR_9 plus chr_no*3. They attach at points ending "0", "1" and
				// "2". Names come in pairs from (ace_no-230)*2, so 231 uses entries 2 and 3; an
				// empty first entry skips loading.
				if(ace_no!=-1&&ace_fbx_name[(ace_no-230)*2]!=string.Empty)
				{
					string ace_name=ace_fbx_name[(ace_no-230)*2];
					GSYS.fbx_data_read(KEY_DIR_7+chr_no*3,"weapon/cha0"+chr_no+ace_name+ace_fbx_name[(ace_no-230)*2+1]);
					GSYS.obj_parent_set(chr_no,KEY_DIR_7+chr_no*3,"cha0"+chr_no+ace_name+"0");
				}

				ace_no=app.scr_hensu[466+chr_no];
				if(ace_no!=-1&&ace_fbx_name[(ace_no-230)*2]!=string.Empty)
				{
					string ace_name=ace_fbx_name[(ace_no-230)*2];
					GSYS.fbx_data_read(KEY_DIR_8+chr_no*3,"weapon/cha0"+chr_no+ace_name+ace_fbx_name[(ace_no-230)*2+1]);
					GSYS.obj_parent_set(chr_no,KEY_DIR_8+chr_no*3,"cha0"+chr_no+ace_name+"1");
				}

				ace_no=app.scr_hensu[594+chr_no];
				if(ace_no!=-1&&ace_fbx_name[(ace_no-230)*2]!=string.Empty)
				{
					string ace_name=ace_fbx_name[(ace_no-230)*2];
					GSYS.fbx_data_read(KEY_DIR_9+chr_no*3,"weapon/cha0"+chr_no+ace_name+ace_fbx_name[(ace_no-230)*2+1]);
					GSYS.obj_parent_set(chr_no,KEY_DIR_9+chr_no*3,"cha0"+chr_no+ace_name+"2");
				}
			}
			else
			{
				btl_animation_req(chr_no,motion_chg_chk(app,idx,0),0f,3);
				if(GSYS.cobj_data_obj[chr_no]!=null)
				{
					GSYS.cobj_data_obj[chr_no].transform.rotation=Quaternion.identity;
				}
			}

			// Character number 1 also brings in the companion model in slot 8.
			if(chr_no==1)
			{
				btl_sho_fbx_road(app,idx);
			}

			// read_mode 0 stops after loading, leaving placement, colour and animation as they
			// are.
			if(read_mode!=0)
			{
				if(mode==0)
				{
					if(idx<4)
					{
						btl_chr_pos_reset(app,idx,0,app.btl_chr_pos[idx]*-0.5f,1.15f,1.15f,1.15f);
					}
					else
					{
						btl_chr_pos_reset(app,idx,0,0f,1.15f,1.15f,1.15f);
					}
					g3d_col_set_chr(app,idx,1f,1f,1f,1f,6);

					GameObject obj=GSYS.cobj_data_obj[chr_no];
					if(obj!=null)
					{
						obj.animation.playAutomatically=false;
						for(int ani=0;ani<KEY_DIR_8;ani++)
						{
							obj.animation[anime_name_tbl[ani]].layer=anime_layer_tbl[ani];
						}
					}

					if(idx>=4)
					{
						if(obj!=null)
						{
							g3d_del_req(obj);
							obj.animation.cullingType=AnimationCullingType.BasedOnRenderers;
						}
					}
					else
					{
						app.btl_chr_alpha_now[idx]=1f;
						if(app.btl_retry_flg!=0)
						{
							cobj_ani_type[chr_no]=(byte)motion_chg_chk(app,idx,0);
							if(obj!=null)
							{
								obj.animation.Play(anime_name_tbl[motion_chg_chk(app,idx,0)]);
								obj.animation.Stop(anime_name_tbl[8]);
							}
						}
						else
						{
							btl_animation_req(chr_no,motion_chg_chk(app,idx,0),0f,3);
						}

						if(obj!=null)
						{
							obj.animation.cullingType=AnimationCullingType.AlwaysAnimate;
							// Front-row renderers neither cast nor receive shadows.
							Renderer[] renderers=obj.GetComponentsInChildren<Renderer>();
							for(int i=0;i<renderers.Length;i++)
							{
								renderers[i].castShadows=false;
								renderers[i].receiveShadows=false;
							}
						}
					}
				}
				else
				{
					g3d_col_set_chr(app,idx,app.btl_chr_col[idx,0],app.btl_chr_col[idx,1],app.btl_chr_col[idx,2],app.btl_chr_alpha_now[idx],2);
					btl_animation_req(chr_no,motion_chg_chk(app,idx,0),0f,3);
				}
			}
		}

		// The unload request is raised even when the slot was empty.
		GSYS.res_unload_req_flg=1;
	}

	/* loads the companion model that belongs to character 1 */
	void btl_sho_fbx_road(gameSystem.GameLib app,int c_idx)
	{
		// Integer division picks the companion model, so any remainder is dropped.
		int sho_no=app.scr_hensu[KEY_DIR_25]/KEY_DIR_26;

		if(app.btl_retry_flg==0)
		{
			// With shadow_use_flg false, shadow objects 62 to 64 attach to three points on the
			// companion.
			string[] shadow_name=new string[] {"shadow","shadow_1","shadow_2"};
			GSYS.fbx_data_read(8,"sho/sho0"+sho_no);
			for(int i=0;i<3;i++)
			{
				if(!app.shadow_use_flg)
				{
					GSYS.fbx_data_read(62+i,"cha/S");
					GSYS.obj_parent_set(8,62+i,shadow_name[i]);
				}
			}
		}
		else
		{
			btl_obj_animation_req(8,emy_anime_name_tbl[0],0f,3);
			if(GSYS.cobj_data_obj[8]!=null)
			{
				GSYS.cobj_data_obj[8].transform.rotation=Quaternion.identity;
			}
		}

		// Placed at the owner's stored position plus the same -0.5 times btl_chr_pos offset used
		// for party members.
		M_postTranslate2(8,app.btl_chr_pos_dat[c_idx,0]+app.btl_chr_pos[c_idx]*-0.5f,app.btl_chr_pos_dat[c_idx,1],app.btl_chr_pos_dat[c_idx,2]);

		// Tinted with the ambient colour row for the current field.
		float[] light_col=btl_chr_amb_light_col_tbl[app.keep_btl_field];
		g3d_col_set(8,new Color(light_col[0],light_col[1],light_col[2],light_col[3]));

		GameObject obj=GSYS.cobj_data_obj[8];
		if(obj!=null)
		{
			obj.animation.playAutomatically=false;
			for(int ani=0;ani<2;ani++)
			{
				obj.animation[emy_anime_name_tbl[ani]].layer=emy_anime_layer_tbl[ani];
			}
		}

		if(app.btl_retry_flg!=0)
		{
			if(obj!=null)
			{
				obj.animation.Play(emy_anime_name_tbl[0]);
			}
		}
		else
		{
			btl_obj_animation_req(8,emy_anime_name_tbl[0],0f,2);
		}

		if(obj!=null)
		{
			obj.animation.cullingType=AnimationCullingType.AlwaysAnimate;
			Renderer[] renderers=obj.GetComponentsInChildren<Renderer>();
			for(int i=0;i<renderers.Length;i++)
			{
				renderers[i].castShadows=false;
				renderers[i].receiveShadows=false;
			}
			// The companion ends loaded, placed and animating but inactive.
			obj.active=false;
		}

		GSYS.res_unload_req_flg=1;
	}
}
