/*
 * Makes the magnifier window a command target for a service host. Each command name maps to a
 * handler in a dictionary. Execute runs the matching handler, and Query reports whether a name is
 * known. The Single instance mode means one object serves every call.
 */
namespace BelraRio.Magnifier
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using System.Windows;
	using System.Windows.Interop;
	using System.ServiceModel;

	using Framework;

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
	class MagnifierCommander : ICommander
	{
		IntPtr windHandle;
		Window window;
		Dictionary<string, CommandExecuteHandler> commands;

		public MagnifierCommander(Window wnd)
		{
			this.commands = new Dictionary<string, CommandExecuteHandler>();
			this.commands.Add(ToolkitCommand.Topmost, this.TopMost);
			this.commands.Add(ToolkitCommand.Quit, this.Quit);
			this.commands.Add(ToolkitCommand.Hide, this.Hide);
			this.commands.Add(ToolkitCommand.UnHide, this.UnHide);

			this.window = wnd;
		}

		/// <summary>
		/// The handle is read on demand and cached once nonzero. Until the window has a native
		/// handle it stays zero, and TopMost then does nothing.
		/// </summary>
		private IntPtr WindowHandle
		{
			get
			{
				if (this.windHandle == IntPtr.Zero)
				{
					WindowInteropHelper wih = new WindowInteropHelper(this.window);
					this.windHandle = wih.Handle;
				}
				return this.windHandle;
			}
		}

		public object Execute(string command, object args)
		{
			CommandExecuteHandler handler;
			// Unknown commands return null rather than throwing. Args are passed to the handler
			// unchanged.
			if (this.commands.TryGetValue(command, out handler))
				return handler(args);
			return null;
		}

		public bool Query(string command, object args)
		{
			// Only the name is checked; args are ignored.
			return this.commands.ContainsKey(command);
		}

		#region Operation

		private delegate object CommandExecuteHandler(object para);

		private object TopMost(object para)
		{
			if (this.WindowHandle != IntPtr.Zero)
			{
				// -1 is HWND_TOPMOST. The flags keep size and position and do not activate the
				// window, so focus stays where it was.
				Win32.SetWindowPos(this.WindowHandle, new IntPtr(-1), 0, 0, 0, 0,
					(uint)(Win32.SetWindowPosFlags.SWP_NOSIZE | Win32.SetWindowPosFlags.SWP_NOMOVE
					| Win32.SetWindowPosFlags.SWP_NOACTIVATE));
			}
			return null;
		}

		private object Quit(object para)
		{
			this.window.Close();
			return null;
		}

		private object Hide(object para)
		{
			this.window.Visibility = Visibility.Hidden;
			return null;
		}

		private object UnHide(object para)
		{
			this.window.Visibility = Visibility.Visible;
			return null;
		}

		#endregion

	}
}
