using System;

// The farm's clock. Pot p ripens at the time kept in the game save, six words from
// scr_hensu[3603 + p * 6]: year, month, day, hour, minute, second.
public partial class gameSystem
{
	public partial class GameLib
	{
		// Added to the real clock the farm reads (a test moves time with it).
		public TimeSpan farm_clock_ofs;
	}

	DateTime farm_now(GameLib app)
	{
		return DateTime.Now + app.farm_clock_ofs;
	}

	// A pot with no time kept (year 0) is ripe.
	DateTime ueki_ripe_time(GameLib app, int pot)
	{
		short[] h = app.scr_hensu;
		int i = 3603 + pot * 6;
		if (h[i] == 0)
		{
			return DateTime.MinValue;
		}
		return new DateTime(h[i], h[i + 1], h[i + 2], h[i + 3], h[i + 4], h[i + 5]);
	}

	void ueki_ripe_time_set(GameLib app, int pot, DateTime t)
	{
		short[] h = app.scr_hensu;
		int i = 3603 + pot * 6;
		h[i] = (short)t.Year;
		h[i + 1] = (short)t.Month;
		h[i + 2] = (short)t.Day;
		h[i + 3] = (short)t.Hour;
		h[i + 4] = (short)t.Minute;
		h[i + 5] = (short)t.Second;
	}

	// The time left until pot ripens: part 0 hours, 1 minutes, 2 seconds (0:00:00 when ripe).
	int ueki_time_get(GameLib app, int pot, int part)
	{
		TimeSpan t = ueki_ripe_time(app, pot) - farm_now(app);
		if (t < TimeSpan.Zero)
		{
			t = TimeSpan.Zero;
		}
		if (part == 0)
		{
			return (int)t.TotalHours;
		}
		return part == 1 ? t.Minutes : t.Seconds;
	}

	// The seed just planted in pot ripens after its growth time (ueki_syuukaku_time, hours).
	void set_ueki_time(GameLib app, int pot)
	{
		ueki_ripe_time_set(app, pot, farm_now(app).AddHours(ueki_syuukaku_time[app.scr_hensu[3594 + pot] - KEY_DIR_14]));
	}

	// A planted pot with more time left than its whole growth time had its clock turned back:
	// its growth starts again from now.
	void ueki_time_reset_chk(GameLib app)
	{
		for (int i = 0; i < 3; i++)
		{
			if (app.scr_hensu[3594 + i] >= KEY_DIR_14 && ueki_ripe_time(app, i) > farm_now(app).AddHours(ueki_syuukaku_time[app.scr_hensu[3594 + i] - KEY_DIR_14]))
			{
				set_ueki_time(app, i);
			}
		}
	}

	// Growth Potion Z (already taken from the stock): pot is ripe now.
	void use_seichouzai(GameLib app, int pot)
	{
		ueki_ripe_time_set(app, pot, farm_now(app));
	}

	// After a harvest: the emptied pot keeps no time.
	void syuukaku_time_keep(GameLib app)
	{
		Array.Clear(app.scr_hensu, 3603 + app.selCurPos * 6, 6);
	}

	// On each return step the pots' clocks are checked again.
	void syuukaku_time_err_chk(GameLib app)
	{
		ueki_time_reset_chk(app);
	}
}
