using UnityEngine;

// Battle, monster and pattern tables the battle and map code index. Plain neutral data:
// every index the code reads has an entry; values the code or its comments fix are kept.
public partial class gameSystem
{
	// Pattern tables handed to image_ptn_set_name_png: 4 shorts a pattern, the source
	// rectangle x, y, w, h in the image. They load at the pattern number the caller gives
	// (sys00 0-307, sys01 308-317, sys02 318-340, sys03 341-343, sys04 344-348, sys05 349-350,
	// kumo 351 or 354, bupNN 675 + 47 * NN). Every pattern covers the same blank 64 x 64
	// area, except pattern 11, the label box 184 px wide (btl_cock_draw scales it from 184).
	public short[] sys00_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,184,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] sys01_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64,
	};
	public short[] sys02_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] sys03_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] sys04_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] sys05_ptn = {
		0,0,64,64, 0,0,64,64,
	};
	public short[] kumo00_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] kumo01_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] kumo02_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	// Portrait sets 0-3 are also loaded as gameSystem.bupNN_ptn (menu_ctrl).
	public static short[] bup00_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public static short[] bup01_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public static short[] bup02_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public static short[] bup03_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup04_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup05_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup06_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup07_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup08_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};
	public short[] bup09_ptn = {
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
		0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64, 0,0,64,64,
	};

	// Monster names by monster number (0-239; 230-235 are the treasure enemies).
	public static string[] monster_name_tbl = {
		"モンスター0", "モンスター1", "モンスター2", "モンスター3", "モンスター4", "モンスター5", "モンスター6", "モンスター7",
		"モンスター8", "モンスター9", "モンスター10", "モンスター11", "モンスター12", "モンスター13", "モンスター14", "モンスター15",
		"モンスター16", "モンスター17", "モンスター18", "モンスター19", "モンスター20", "モンスター21", "モンスター22", "モンスター23",
		"モンスター24", "モンスター25", "モンスター26", "モンスター27", "モンスター28", "モンスター29", "モンスター30", "モンスター31",
		"モンスター32", "モンスター33", "モンスター34", "モンスター35", "モンスター36", "モンスター37", "モンスター38", "モンスター39",
		"モンスター40", "モンスター41", "モンスター42", "モンスター43", "モンスター44", "モンスター45", "モンスター46", "モンスター47",
		"モンスター48", "モンスター49", "モンスター50", "モンスター51", "モンスター52", "モンスター53", "モンスター54", "モンスター55",
		"モンスター56", "モンスター57", "モンスター58", "モンスター59", "モンスター60", "モンスター61", "モンスター62", "モンスター63",
		"モンスター64", "モンスター65", "モンスター66", "モンスター67", "モンスター68", "モンスター69", "モンスター70", "モンスター71",
		"モンスター72", "モンスター73", "モンスター74", "モンスター75", "モンスター76", "モンスター77", "モンスター78", "モンスター79",
		"モンスター80", "モンスター81", "モンスター82", "モンスター83", "モンスター84", "モンスター85", "モンスター86", "モンスター87",
		"モンスター88", "モンスター89", "モンスター90", "モンスター91", "モンスター92", "モンスター93", "モンスター94", "モンスター95",
		"モンスター96", "モンスター97", "モンスター98", "モンスター99", "モンスター100", "モンスター101", "モンスター102", "モンスター103",
		"モンスター104", "モンスター105", "モンスター106", "モンスター107", "モンスター108", "モンスター109", "モンスター110", "モンスター111",
		"モンスター112", "モンスター113", "モンスター114", "モンスター115", "モンスター116", "モンスター117", "モンスター118", "モンスター119",
		"モンスター120", "モンスター121", "モンスター122", "モンスター123", "モンスター124", "モンスター125", "モンスター126", "モンスター127",
		"モンスター128", "モンスター129", "モンスター130", "モンスター131", "モンスター132", "モンスター133", "モンスター134", "モンスター135",
		"モンスター136", "モンスター137", "モンスター138", "モンスター139", "モンスター140", "モンスター141", "モンスター142", "モンスター143",
		"モンスター144", "モンスター145", "モンスター146", "モンスター147", "モンスター148", "モンスター149", "モンスター150", "モンスター151",
		"モンスター152", "モンスター153", "モンスター154", "モンスター155", "モンスター156", "モンスター157", "モンスター158", "モンスター159",
		"モンスター160", "モンスター161", "モンスター162", "モンスター163", "モンスター164", "モンスター165", "モンスター166", "モンスター167",
		"モンスター168", "モンスター169", "モンスター170", "モンスター171", "モンスター172", "モンスター173", "モンスター174", "モンスター175",
		"モンスター176", "モンスター177", "モンスター178", "モンスター179", "モンスター180", "モンスター181", "モンスター182", "モンスター183",
		"モンスター184", "モンスター185", "モンスター186", "モンスター187", "モンスター188", "モンスター189", "モンスター190", "モンスター191",
		"モンスター192", "モンスター193", "モンスター194", "モンスター195", "モンスター196", "モンスター197", "モンスター198", "モンスター199",
		"モンスター200", "モンスター201", "モンスター202", "モンスター203", "モンスター204", "モンスター205", "モンスター206", "モンスター207",
		"モンスター208", "モンスター209", "モンスター210", "モンスター211", "モンスター212", "モンスター213", "モンスター214", "モンスター215",
		"モンスター216", "モンスター217", "モンスター218", "モンスター219", "モンスター220", "モンスター221", "モンスター222", "モンスター223",
		"モンスター224", "モンスター225", "モンスター226", "モンスター227", "モンスター228", "モンスター229", "モンスター230", "モンスター231",
		"モンスター232", "モンスター233", "モンスター234", "モンスター235", "モンスター236", "モンスター237", "モンスター238", "モンスター239",
	};
	public static string[] e_monster_name_tbl = {
		"Monster 0", "Monster 1", "Monster 2", "Monster 3", "Monster 4", "Monster 5", "Monster 6", "Monster 7",
		"Monster 8", "Monster 9", "Monster 10", "Monster 11", "Monster 12", "Monster 13", "Monster 14", "Monster 15",
		"Monster 16", "Monster 17", "Monster 18", "Monster 19", "Monster 20", "Monster 21", "Monster 22", "Monster 23",
		"Monster 24", "Monster 25", "Monster 26", "Monster 27", "Monster 28", "Monster 29", "Monster 30", "Monster 31",
		"Monster 32", "Monster 33", "Monster 34", "Monster 35", "Monster 36", "Monster 37", "Monster 38", "Monster 39",
		"Monster 40", "Monster 41", "Monster 42", "Monster 43", "Monster 44", "Monster 45", "Monster 46", "Monster 47",
		"Monster 48", "Monster 49", "Monster 50", "Monster 51", "Monster 52", "Monster 53", "Monster 54", "Monster 55",
		"Monster 56", "Monster 57", "Monster 58", "Monster 59", "Monster 60", "Monster 61", "Monster 62", "Monster 63",
		"Monster 64", "Monster 65", "Monster 66", "Monster 67", "Monster 68", "Monster 69", "Monster 70", "Monster 71",
		"Monster 72", "Monster 73", "Monster 74", "Monster 75", "Monster 76", "Monster 77", "Monster 78", "Monster 79",
		"Monster 80", "Monster 81", "Monster 82", "Monster 83", "Monster 84", "Monster 85", "Monster 86", "Monster 87",
		"Monster 88", "Monster 89", "Monster 90", "Monster 91", "Monster 92", "Monster 93", "Monster 94", "Monster 95",
		"Monster 96", "Monster 97", "Monster 98", "Monster 99", "Monster 100", "Monster 101", "Monster 102", "Monster 103",
		"Monster 104", "Monster 105", "Monster 106", "Monster 107", "Monster 108", "Monster 109", "Monster 110", "Monster 111",
		"Monster 112", "Monster 113", "Monster 114", "Monster 115", "Monster 116", "Monster 117", "Monster 118", "Monster 119",
		"Monster 120", "Monster 121", "Monster 122", "Monster 123", "Monster 124", "Monster 125", "Monster 126", "Monster 127",
		"Monster 128", "Monster 129", "Monster 130", "Monster 131", "Monster 132", "Monster 133", "Monster 134", "Monster 135",
		"Monster 136", "Monster 137", "Monster 138", "Monster 139", "Monster 140", "Monster 141", "Monster 142", "Monster 143",
		"Monster 144", "Monster 145", "Monster 146", "Monster 147", "Monster 148", "Monster 149", "Monster 150", "Monster 151",
		"Monster 152", "Monster 153", "Monster 154", "Monster 155", "Monster 156", "Monster 157", "Monster 158", "Monster 159",
		"Monster 160", "Monster 161", "Monster 162", "Monster 163", "Monster 164", "Monster 165", "Monster 166", "Monster 167",
		"Monster 168", "Monster 169", "Monster 170", "Monster 171", "Monster 172", "Monster 173", "Monster 174", "Monster 175",
		"Monster 176", "Monster 177", "Monster 178", "Monster 179", "Monster 180", "Monster 181", "Monster 182", "Monster 183",
		"Monster 184", "Monster 185", "Monster 186", "Monster 187", "Monster 188", "Monster 189", "Monster 190", "Monster 191",
		"Monster 192", "Monster 193", "Monster 194", "Monster 195", "Monster 196", "Monster 197", "Monster 198", "Monster 199",
		"Monster 200", "Monster 201", "Monster 202", "Monster 203", "Monster 204", "Monster 205", "Monster 206", "Monster 207",
		"Monster 208", "Monster 209", "Monster 210", "Monster 211", "Monster 212", "Monster 213", "Monster 214", "Monster 215",
		"Monster 216", "Monster 217", "Monster 218", "Monster 219", "Monster 220", "Monster 221", "Monster 222", "Monster 223",
		"Monster 224", "Monster 225", "Monster 226", "Monster 227", "Monster 228", "Monster 229", "Monster 230", "Monster 231",
		"Monster 232", "Monster 233", "Monster 234", "Monster 235", "Monster 236", "Monster 237", "Monster 238", "Monster 239",
	};
	// Timeline icon pattern by monster image number; the alternate icon is the next pattern.
	public int[] mon_icon_tbl = {
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
		170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170, 170,
	};
	// Hp bar offsets by monster image number: x, y, width added, (unused), y added when
	// the enemy carries flag2 4194304.
	public int[][] btl_mon_tap_aera_ofs_tbl = {
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
		new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0}, new int[] {0,0,0,0,0},
	};
	// Monster numbers non_jaaku_mon_chk counts as not evil: none.
	public int[] non_jaaku_mon_tbl = {};
	// Pairs of (skill number, model) for enemies that change model: none.
	public short[] emy_skill_chg_model = {};

	// Battle fields 0-9 (1 the default, 9 forced by scr_flg 37).
	// World map tiles lo..hi -> field; tiles no row covers also get field 1.
	public int[][] world_ptn_btl_btbg_tbl = {
		new int[] {0,65535,1},
	};
	// Background layouts (btbg_kousei_tbl_idx) to pick from, by field.
	public short[][] bt_map_kousei_dat_sub = {
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
	};
	// Field of each map 1-127 (index map - 1; map numbers are sbyte), all 0, and its own layouts.
	public int[] btl_btbg_tbl = new int[127];
	public short[][] bt_map_kousei_dat_sub2 = {
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
		new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0}, new short[] {0},
	};
	// Ambient light colour r, g, b, a of the companion model, by field.
	public float[][] btl_chr_amb_light_col_tbl = {
		new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f},
		new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f}, new float[] {1f,1f,1f,1f},
	};
	// Battle cameras 0-36 (0 the default; 31, 35 and 36 are tested by btl_alpha_pos_rreset):
	// position x, y, z, rotation x, y, z in degrees, field of view. All one plain camera
	// behind the party, looking along +z at the enemies.
	public float[,] btl_cam_dat = {
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f}, {0f,3f,-8f,15f,0f,0f,45f},
		{0f,3f,-8f,15f,0f,0f,45f},
	};
	// Party positions by party size 1-6: for each member x, y, z and rotation x, y, z.
	// Members stand 1.5 apart on z = -2, facing +z.
	public float[][][] btl_chr_pos_dat_sub = {
		new float[][] {new float[] {0f,0f,-2f,0f,0f,0f}},
		new float[][] {new float[] {-0.75f,0f,-2f,0f,0f,0f}, new float[] {0.75f,0f,-2f,0f,0f,0f}},
		new float[][] {new float[] {-1.5f,0f,-2f,0f,0f,0f}, new float[] {0f,0f,-2f,0f,0f,0f}, new float[] {1.5f,0f,-2f,0f,0f,0f}},
		new float[][] {new float[] {-2.25f,0f,-2f,0f,0f,0f}, new float[] {-0.75f,0f,-2f,0f,0f,0f}, new float[] {0.75f,0f,-2f,0f,0f,0f}, new float[] {2.25f,0f,-2f,0f,0f,0f}},
		new float[][] {new float[] {-3f,0f,-2f,0f,0f,0f}, new float[] {-1.5f,0f,-2f,0f,0f,0f}, new float[] {0f,0f,-2f,0f,0f,0f}, new float[] {1.5f,0f,-2f,0f,0f,0f}, new float[] {3f,0f,-2f,0f,0f,0f}},
		new float[][] {new float[] {-3.75f,0f,-2f,0f,0f,0f}, new float[] {-2.25f,0f,-2f,0f,0f,0f}, new float[] {-0.75f,0f,-2f,0f,0f,0f}, new float[] {0.75f,0f,-2f,0f,0f,0f}, new float[] {2.25f,0f,-2f,0f,0f,0f}, new float[] {3.75f,0f,-2f,0f,0f,0f}},
	};
	// Enemy areas (4-12, three to a row) behind the four target buttons of btl_cock_draw:
	// button i sits in row i % 2 and column i / 2.
	public sbyte[] b_chk_area = {4, 7, 5, 8};
	// Touch key ids of the command buttons: row 0 the right column (4), row 1 the left (3).
	public int[][] b_key_tbl = {
		new int[] {14, 15, 16, 17},
		new int[] {19, 20, 21},
	};
	// Help charts: scr_flg index, the value that opens the chart, set1 image. Row 0 opens
	// nothing (the flag is never -1).
	public int[][] chart_chk_tbl = {
		new int[] {0, -1, 0},
	};

	// Battle models. Motion clips of the party models (KEY_DIR_8 = 22 of them) and their
	// layers.
	public string[] anime_name_tbl = {
		"motion00", "motion01", "motion02", "motion03", "motion04", "motion05", "motion06", "motion07",
		"motion08", "motion09", "motion10", "motion11", "motion12", "motion13", "motion14", "motion15",
		"motion16", "motion17", "motion18", "motion19", "motion20", "motion21",
	};
	public int[] anime_layer_tbl = new int[22];
	// Motion clips of the companion and enemy models: 0 the looping one, 2 played once.
	public string[] emy_anime_name_tbl = {"emy_motion00", "emy_motion01", "emy_motion02"};
	public int[] emy_anime_layer_tbl = {0, 0};
	// Motion playing on each battle object slot.
	public byte[] cobj_ani_type = new byte[GSYS.OBJ_MAX];
	// Weapon model number by weapon (id - 100, weapons 100-179): all the default _w00.
	public int[] wep_fbx_idx = new int[80];
	// Texture variant of the character model by armour (id - 180, armour 180-229): all 0.
	public int[] amr_tex_chg_tbl = new int[50];
	// Accessory model name parts by item (id - 230, items 230-299 as tex_fbx_chg_soubi_chk and
	// the equipped accessories 242-299 index it; gems 230-241 have none), two entries an item;
	// a blank first entry means no model.
	public string[] ace_fbx_name = {
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
	};
	// Engine objects: the 2D layer objects (1 the battle layer) and loaded textures
	// (slots 100-123 battle models, 198-199 the fonts in tex_font_res).
	public GameObject[] gobj2d_tbl = {new GameObject("gobj2d_0"), new GameObject("gobj2d_1")};
	public Texture[] tex_tbl = new Texture[200];
	public Texture[] tex_font_res = new Texture[2];

	// Motion type by skill number (skills 0-227, as skill_data_tbl); both values lead to the
	// same motion in btl_skl_motion_reset.
	public byte[] skl_hatudou_motion_type = new byte[228];
	// Extra effects by skill: skill, effect, delay, 1 = delay in frames. None.
	public short[][] ran_efe_draw_tbl = {};
	public short[][] ran_end_efe_draw_tbl = {};
	// Damage display waits by skill: skill, then -1, start, step, or one wait a hit. None.
	public short[][] ran_dam_draw_wait = {};
	// 2D effect groups from 5100: pairs (effect, delay) ending at -1. Rows 28-32 are the
	// refining rarities, the effects ef_g removes on skip (gameSystem_kakin_ctrl.cs).
	public int[][] anime_link_tbl = {
		new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1},
		new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1},
		new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1},
		new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1}, new int[] {-1},
		new int[] {406,0, 407,0, 408,0, 409,0, 410,0, 411,0, 412,0, -1},
		new int[] {406,0, 407,0, 413,0, 414,0, 415,0, 416,0, 417,0, -1},
		new int[] {406,0, 407,0, 418,0, 419,0, 420,0, 421,0, 422,0, -1},
		new int[] {406,0, 407,0, 423,0, 424,0, 425,0, 426,0, 427,0, -1},
		new int[] {406,0, 407,0, 428,0, 429,0, 430,0, 431,0, 432,0, -1},
	};
	// Skills character 1 learns by stats, rows 0-41 (runa_master_chk reads 0-40 for skills
	// 1-33 and 77-84; the skill list reads up to row 41);
	// columns MaxHP, MaxMP, STR, VIT, INT, SPD needed (0 = no need).
	public int[][] runa_skill_get_param_tbl = {
		new int[] {100, 0, 0, 0, 0, 0},
		new int[] {0, 10, 0, 0, 0, 0},
		new int[] {0, 0, 10, 0, 0, 0},
		new int[] {0, 0, 0, 10, 0, 0},
		new int[] {0, 0, 0, 0, 10, 0},
		new int[] {0, 0, 0, 0, 0, 10},
		new int[] {200, 0, 0, 0, 0, 0},
		new int[] {0, 20, 0, 0, 0, 0},
		new int[] {0, 0, 20, 0, 0, 0},
		new int[] {0, 0, 0, 20, 0, 0},
		new int[] {0, 0, 0, 0, 20, 0},
		new int[] {0, 0, 0, 0, 0, 20},
		new int[] {300, 0, 0, 0, 0, 0},
		new int[] {0, 30, 0, 0, 0, 0},
		new int[] {0, 0, 30, 0, 0, 0},
		new int[] {0, 0, 0, 30, 0, 0},
		new int[] {0, 0, 0, 0, 30, 0},
		new int[] {0, 0, 0, 0, 0, 30},
		new int[] {400, 0, 0, 0, 0, 0},
		new int[] {0, 40, 0, 0, 0, 0},
		new int[] {0, 0, 40, 0, 0, 0},
		new int[] {0, 0, 0, 40, 0, 0},
		new int[] {0, 0, 0, 0, 40, 0},
		new int[] {0, 0, 0, 0, 0, 40},
		new int[] {500, 0, 0, 0, 0, 0},
		new int[] {0, 50, 0, 0, 0, 0},
		new int[] {0, 0, 50, 0, 0, 0},
		new int[] {0, 0, 0, 50, 0, 0},
		new int[] {0, 0, 0, 0, 50, 0},
		new int[] {0, 0, 0, 0, 0, 50},
		new int[] {600, 0, 0, 0, 0, 0},
		new int[] {0, 60, 0, 0, 0, 0},
		new int[] {0, 0, 60, 0, 0, 0},
		new int[] {0, 0, 0, 60, 0, 0},
		new int[] {0, 0, 0, 0, 60, 0},
		new int[] {0, 0, 0, 0, 0, 60},
		new int[] {700, 0, 0, 0, 0, 0},
		new int[] {0, 70, 0, 0, 0, 0},
		new int[] {0, 0, 70, 0, 0, 0},
		new int[] {0, 0, 0, 70, 0, 0},
		new int[] {0, 0, 0, 0, 70, 0},
		new int[] {0, 0, 0, 0, 0, 70},
	};

	// Damage taken in percent by character (0-7): physical and magic.
	public int[] buturi_dam_bairitu = {100, 100, 100, 100, 100, 100, 100, 100};
	public int[] mahou_dam_bairitu = {100, 100, 100, 100, 100, 100, 100, 100};
	// Buff and debuff bits of btl_chr_stat and the icon pattern of each, for SPD, STR, VIT, INT
	// (the order of btl_chr_add_agl, _str, _def, _mnd).
	public int[] stat_up_flg_list = {1 << 17, 1 << 18, 1 << 19, 1 << 20};
	public int[] stat_down_flg_list = {1 << 21, 1 << 22, 1 << 23, 1 << 24};
	public int[] stat_icon_list = {218, 219, 220, 221};

	// Experience to the next level by level 0-97: 10 * (L + 1) * (L + 2).
	public int[] ply_next_lv = {
		20, 60, 120, 200, 300, 420, 560, 720, 900, 1100,
		1320, 1560, 1820, 2100, 2400, 2720, 3060, 3420, 3800, 4200,
		4620, 5060, 5520, 6000, 6500, 7020, 7560, 8120, 8700, 9300,
		9920, 10560, 11220, 11900, 12600, 13320, 14060, 14820, 15600, 16400,
		17220, 18060, 18920, 19800, 20700, 21620, 22560, 23520, 24500, 25500,
		26520, 27560, 28620, 29700, 30800, 31920, 33060, 34220, 35400, 36600,
		37820, 39060, 40320, 41600, 42900, 44220, 45560, 46920, 48300, 49700,
		51120, 52560, 54020, 55500, 57000, 58520, 60060, 61620, 63200, 64800,
		66420, 68060, 69720, 71400, 73100, 74820, 76560, 78320, 80100, 81900,
		83720, 85560, 87420, 89300, 91200, 93120, 95060, 97020,
	};
	// Above level 98, one value a hundred levels (99-198, 199-298, ... 899-998).
	public int[] ply_next_lv2 = {
		100000, 150000, 200000, 250000, 300000, 350000, 400000, 450000, 500000,
	};
	// Skill points to the next skill rank by rank 0-98: 10 + 5 * R. Short, as magic_lv_up_chk
	// subtracts it from a scr_hensu short.
	public static short[] ply_next_skill_lv = {
		10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100, 105,
		110, 115, 120, 125, 130, 135, 140, 145, 150, 155, 160, 165, 170, 175, 180, 185, 190, 195, 200, 205,
		210, 215, 220, 225, 230, 235, 240, 245, 250, 255, 260, 265, 270, 275, 280, 285, 290, 295, 300, 305,
		310, 315, 320, 325, 330, 335, 340, 345, 350, 355, 360, 365, 370, 375, 380, 385, 390, 395, 400, 405,
		410, 415, 420, 425, 430, 435, 440, 445, 450, 455, 460, 465, 470, 475, 480, 485, 490, 495, 500,
	};

	// Weapon drop slots. Chance in percent, rolled in turn, of 0-4 filled slots: one in five each.
	public int[] slot_rnd_tbl = {20, 25, 33, 50, 100};
	// Slot options 1-11 (as add_para_name): pairs (roll below this out of 140 picks the option,
	// used flag), one in eleven each.
	// The used flags are cleared and set by btl_wep_get.
	public int[] slot_param_mode_rnd_tbl = {
		12,0, 25,0, 38,0, 50,0, 63,0, 76,0, 89,0, 101,0, 114,0, 127,0, 140,0,
	};

	// Defeat choices: 0 revive (50 Alchemy Stones), 1 retry, 2 return to the map.
	public string[] retry_str = {"全回復で復活する（錬金石５０個）", "戦闘をやり直す", "マップに戻る"};
	public string[] e_retry_str = {"Revive fully restored (50 Alchemy Stones)", "Retry the battle", "Return to the map"};
	// Result screen tips, two lines a tip; the k tables are shown every sixth result.
	public static string[] result_mame_chishiki = {
		"その1　１行目", "その1　２行目",
		"その2　１行目", "その2　２行目",
		"その3　１行目", "その3　２行目",
		"その4　１行目", "その4　２行目",
		"その5　１行目", "その5　２行目",
	};
	public static string[] e_result_mame_chishiki = {
		"No. 1, line 1", "No. 1, line 2",
		"No. 2, line 1", "No. 2, line 2",
		"No. 3, line 1", "No. 3, line 2",
		"No. 4, line 1", "No. 4, line 2",
		"No. 5, line 1", "No. 5, line 2",
	};
	public static string[] result_kmame_chishiki = {
		"ショップ その1　１行目", "ショップ その1　２行目",
		"ショップ その2　１行目", "ショップ その2　２行目",
		"ショップ その3　１行目", "ショップ その3　２行目",
	};
	public static string[] e_result_kmame_chishiki = {
		"Shop No. 1, line 1", "Shop No. 1, line 2",
		"Shop No. 2, line 1", "Shop No. 2, line 2",
		"Shop No. 3, line 1", "Shop No. 3, line 2",
	};

	// Monster data by monster number (0-239), copied into monster_dat_tbl when a battle starts:
	// [0] level, [1] max HP, [2] max MP, [3] STR, [4] VIT, [5] INT, [6] SPD, [7] experience,
	// [8] gold, [9] skill points, [10] element (btl_mst_zoku, 0 none), [11] image number,
	// [12] item dropped, [13] drop chance %, [21] flags (KEY_DIR_7; none of the special kinds).
	// Level 1 + number / 2, the rest grows with the level; every monster drops a Potion.
	public int[][] mon_para_tbl = mon_para_make(240);
	static int[][] mon_para_make(int n)
	{
		int[][] tbl = new int[n][];
		for (int m = 0; m < n; m++)
		{
			int lv = 1 + m / 2;
			tbl[m] = new int[24];
			int[] v = {lv, 20 + 10 * lv, 5 + 2 * lv, 6 + 6 * lv, 3 + 2 * lv, 4 + 3 * lv, 5 + lv, 15 + 10 * lv, 10 + 5 * lv, 1 + lv / 2, m % 4, m, 1, 100};
			v.CopyTo(tbl[m], 0);
		}
		return tbl;
	}
	// Enemy groups btl_start takes (monster numbers, up to 4): 0-15 the field's (0 one weak
	// monster, 1 two, 2 one far too strong for a new party), 16-63 the colosseum's teams,
	// 16 + cup * 12 + level * 4 + round: two monsters of the level tougijyou_info_tbl names
	// for the cup and level, plus the round.
	public short[][] btl_emy_grp_tbl = btl_emy_grp_make();
	static short[][] btl_emy_grp_make()
	{
		short[][] tbl = new short[64][];
		for (int g = 0; g < 16; g++)
		{
			tbl[g] = new short[] {0};
		}
		tbl[1] = new short[] {0, 1};
		tbl[2] = new short[] {200};
		for (int t = 0; t < 48; t++)
		{
			short m = (short)(2 * (5 * (t / 4 + 1) + t % 4 - 1));
			tbl[16 + t] = new short[] {m, m};
		}
		return tbl;
	}
}
