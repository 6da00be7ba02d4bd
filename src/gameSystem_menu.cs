// The menu stack: each open submenu is a control, a draw and a return delegate.
public partial class gameSystem
{
	// The stack depth: 0 when no submenu is open.
	public static int delegate_idx;
	static Delegate[][] menu_stack = new Delegate[16][];

	/// <summary>
	/// Opens a submenu on top of the current one.
	/// </summary>
	void add_menu(Delegate ctrl, Delegate draw, Delegate ret)
	{
		menu_stack[delegate_idx] = new Delegate[] { ctrl, draw, ret };
		delegate_idx++;
	}

	/// <summary>
	/// Runs the top submenu's control (mode 0), draw (1) or return (2). The control gets UP back
	/// in bit 1 of joyTrg (key_ctrl, joyNowTrg).
	/// </summary>
	void menu_exec(GameLib app, int mode)
	{
		if (delegate_idx > 0)
		{
			if (mode == 0)
			{
				app.joyTrg |= app.joyNowTrg & 1;
			}
			menu_stack[delegate_idx - 1][mode](app);
		}
	}

	// Closes the top submenu.
	void kill_menu()
	{
		if (delegate_idx > 0)
		{
			delegate_idx--;
			menu_stack[delegate_idx] = null;
		}
	}

	// Closes every submenu.
	void kill_menu_ret_all(GameLib app)
	{
		while (delegate_idx > 0)
		{
			kill_menu();
		}
	}
}
