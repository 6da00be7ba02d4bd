using System;
using System.IO;
using UnityEngine;

// Guarded numbers, save files, the random number, the one-line notice and small helpers.
public partial class gameBase
{
	static System.Random rnd = new System.Random();

	// A random number from 0 up to int.MaxValue (exclusive); callers take % range.
	public int srnd(gameSystem.GameLib app)
	{
		return rnd.Next();
	}

	/// <summary>
	/// Opens the notice with line s (diaSubStr and dia_sub_str, set by the caller first, go below it).
	/// It stays up, taking the input, until confirm, back or a tap closes it.
	/// </summary>
	public void dialog(gameSystem.GameLib app, string s)
	{
		app.dia_str = s;
		app.diaTim = 0;
		if (app.dialogFlg == 0)
		{
			app.dialogFlg = 1;
		}
	}

	// num with thousands separators: 1234567 gives "1,234,567".
	public string get_str_large_num(gameSystem.GameLib app, long num, int mode)
	{
		return num.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	// A 32-bit value in data[idx] (low 16 bits) and data[idx + 1] (high 16 bits).
	public int sint_get(gameSystem.GameLib app, short[] data, int idx)
	{
		return sint_get2(app, data, idx, idx + 1);
	}

	public void sint_set(gameSystem.GameLib app, short[] data, int idx, int num)
	{
		sint_set2(app, data, idx, idx + 1, num);
	}

	public void sint_add(gameSystem.GameLib app, short[] data, int idx, int num)
	{
		sint_set2(app, data, idx, idx + 1, sint_get2(app, data, idx, idx + 1) + num);
	}

	// -1, 0 or 1 as the value at idx is below, equal to or above num.
	public int sint_cmp(gameSystem.GameLib app, short[] data, int idx, int num)
	{
		return sint_get(app, data, idx).CompareTo(num);
	}

	// A 32-bit value in two words anywhere: data[lo] the low 16 bits, data[hi] the high 16 bits.
	public int sint_get2(gameSystem.GameLib app, short[] data, int lo, int hi)
	{
		return (data[hi] << 16) | (data[lo] & 0xFFFF);
	}

	// A 48-bit value in three words, lowest first (the counter at 1079-1081).
	public long sint_get2(gameSystem.GameLib app, short[] data, int lo, int mid, int hi)
	{
		return ((long)data[hi] << 32) | ((long)(data[mid] & 0xFFFF) << 16) | (long)(data[lo] & 0xFFFF);
	}

	public void sint_set2(gameSystem.GameLib app, short[] data, int lo, int hi, int num)
	{
		data[lo] = (short)num;
		data[hi] = (short)(num >> 16);
	}

	public void sint_add2(gameSystem.GameLib app, short[] data, int lo, int hi, int num)
	{
		sint_set2(app, data, lo, hi, sint_get2(app, data, lo, hi) + num);
	}

	// Bit no of the bit field of len words from data[idx] (16 bits a word, lowest first).
	public int sint_bit_get(gameSystem.GameLib app, short[] data, int idx, int len, int no)
	{
		return (data[idx + no / 16] >> (no % 16)) & 1;
	}

	public void sint_bit_set(gameSystem.GameLib app, short[] data, int idx, int len, int no, int flg)
	{
		if (flg != 0)
		{
			data[idx + no / 16] |= (short)(1 << (no % 16));
		}
		else
		{
			data[idx + no / 16] &= (short)~(1 << (no % 16));
		}
	}

	// The chests opened on map map: bit s for chest slot s (tbox_map_idx_tbl), kept in scr_hensu[3700 + map].
	public int tbx_bit_data_get(gameSystem.GameLib app, int map)
	{
		return app.scr_hensu[3700 + map] & 0xFFFF;
	}
}

public partial class gameSystem
{
	public partial class GameLib
	{
		// The notice's line (dialog).
		public string dia_str = "";
	}

	// Bit no of a bit field packed in bytes, lowest bit first.
	int bit_data_get(byte[] data, int no, int max)
	{
		return (data[no / 8] >> (no % 8)) & 1;
	}

	// A number of len bytes at data[idx], highest byte first.
	int bdat_get(GameLib app, sbyte[] data, int idx, int len)
	{
		int num = 0;
		for (int i = 0; i < len; i++)
		{
			num = (num << 8) | (data[idx + i] & 0xFF);
		}
		return num;
	}

	void bdat_set(GameLib app, sbyte[] data, int idx, int num, int len)
	{
		for (int i = len - 1; i >= 0; i--)
		{
			data[idx + i] = (sbyte)num;
			num >>= 8;
		}
	}

	// Save file no: data_NN.dat in the save folder (0 sys_save, 6 kakin_hensu).
	static string data_idx_file(int no)
	{
		return Path.Combine(Application.persistentDataPath, string.Format("data_{0:D2}.dat", no));
	}

	// The bytes of save file no, at least size long (zeros where the file has none).
	static byte[] data_idx_read(int no, int size)
	{
		string path = data_idx_file(no);
		byte[] buf = new byte[size];
		if (File.Exists(path))
		{
			byte[] data = File.ReadAllBytes(path);
			if (data.Length > size)
			{
				buf = new byte[data.Length];
			}
			Array.Copy(data, buf, data.Length);
		}
		return buf;
	}

	/// <summary>
	/// Writes data[sta .. sta + len) to the same place of save file no.
	/// </summary>
	void data_idx_save(GameLib app, sbyte[] data, int no, int sta, int len)
	{
		byte[] buf = data_idx_read(no, sta + len);
		for (int i = sta; i < sta + len; i++)
		{
			buf[i] = (byte)data[i];
		}
		File.WriteAllBytes(data_idx_file(no), buf);
	}

	// As data_idx_save for words, two bytes each, high byte first.
	void data_idx_save_short(GameLib app, short[] data, int no, int sta, int len)
	{
		byte[] buf = data_idx_read(no, (sta + len) * 2);
		for (int i = sta; i < sta + len; i++)
		{
			buf[i * 2] = (byte)(data[i] >> 8);
			buf[i * 2 + 1] = (byte)data[i];
		}
		File.WriteAllBytes(data_idx_file(no), buf);
	}

	/// <summary>
	/// Reads back at start what data_idx_save and data_idx_save_short wrote: sys_save (file 0)
	/// and the Alchemy Stones, kakin_hensu (file 6). A missing file leaves the array as it is.
	/// </summary>
	public void data_idx_load(GameLib app)
	{
		if (File.Exists(data_idx_file(0)))
		{
			byte[] buf = data_idx_read(0, app.sys_save.Length);
			for (int i = 0; i < app.sys_save.Length; i++)
			{
				app.sys_save[i] = (sbyte)buf[i];
			}
		}
		if (File.Exists(data_idx_file(6)))
		{
			byte[] buf = data_idx_read(6, app.kakin_hensu.Length * 2);
			for (int i = 0; i < app.kakin_hensu.Length; i++)
			{
				app.kakin_hensu[i] = (short)((buf[i * 2] << 8) | buf[i * 2 + 1]);
			}
		}
	}

	// The power of two of a single-bit mask: 8 gives 3.
	int math_log(int num)
	{
		int i = 0;
		while ((num >>= 1) != 0)
		{
			i++;
		}
		return i;
	}

	float get_distance(float x1, float y1, float x2, float y2)
	{
		return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
	}

	// Closes the notice (key_ctrl, on confirm, back or a tap) and clears its lines.
	void dialog_close(GameLib app)
	{
		app.dialogFlg = 0;
		app.dia_str = "";
		app.diaSubStr = null;
		for (int i = 0; i < app.dia_sub_str.Length; i++)
		{
			app.dia_sub_str[i] = null;
		}
		app.dia_str_col_num = 0;
	}

	/// <summary>
	/// Draws the open notice over the screen: its line, then diaSubStr and dia_sub_str below
	/// (yellow when dia_str_col_num is set), the advance arrow, and a touch area over the screen
	/// that closes it. Called last in the frame's draw.
	/// </summary>
	public void dialog_draw(GameLib app)
	{
		string[] sub = new string[1 + app.dia_sub_str.Length];
		int num = 0;
		if (app.dialogFlg == 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(app.diaSubStr))
		{
			sub[num++] = app.diaSubStr;
		}
		for (int i = 0; i < app.dia_sub_str.Length; i++)
		{
			if (!string.IsNullOrEmpty(app.dia_sub_str[i]))
			{
				sub[num++] = app.dia_sub_str[i];
			}
		}
		int y = 307 - num * 20;
		fillRectRGB(0, 0, 960, 640, 0x7F000000, 0, 1);
		window_draw(app, 8, 205, 944, 230, 8, 5, 100);
		setFont(0, KEY_DIR_10);
		setShadowColor(app, 0);
		__setColor(app, 0xFFFFFF);
		drawString_sub(app, app.dia_str, 480, y, 9);
		if (app.dia_str_col_num != 0)
		{
			__setColor(app, 0xFFFF00);
		}
		for (int i = 0; i < num; i++)
		{
			drawString_sub(app, sub[i], 480, y + 40 + i * 36, 9);
		}
		draw_ptn(app, 225, 860, 355 + app.sysTim / 4 % 5);
		sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		app.diaTim++;
	}
}
