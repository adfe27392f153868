namespace BelraRio.Magnifier
{
	using System;
	using System.Windows;
	using System.Drawing;
    using System.Windows.Forms;

	using System.Windows.Interop;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Raw Input Event Arguments
	/// </summary>
	class RawInputPointArgs : EventArgs
	{
		public System.Windows.Point Point { get; set; }
	}

	/// <summary>
	/// Raw Input Receive
	/// </summary>
	class RawInputReceiveWindow : NativeWindow
	{
		public event EventHandler<RawInputPointArgs> RawInput;

		public RawInputReceiveWindow()
		{
            CreateParams cp = new CreateParams();
			// With default CreateParams the window is invisible and serves only to receive
			// WM_INPUT.
			this.CreateHandle(cp);
			Register();
		}


		private void Register()
		{
			// 设备初始化
			Win32.RAWINPUTDEVICE[] Rid = new Win32.RAWINPUTDEVICE[1];
			Rid[0].usUsagePage = 0x0D;
			Rid[0].usUsage = 0x04;
			// The flag 0x100 asks for input even when this window is not in the foreground.
			Rid[0].dwFlags = 0x100;
			Rid[0].hwndTarget = this.Handle;

			if (!Win32.RegisterRawInputDevices(Rid, (uint)Rid.Length, (uint)Marshal.SizeOf(Rid[0])))
			{
				// Registration failure is thrown from the constructor.
				throw new ApplicationException("Failed to register raw input device(s).");
			}

		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case Win32.WM_INPUT:
					ProcessInputMessage(m);
					break;
				default:
					break;
			}

			// Every message, WM_INPUT included, is still passed to the default processing.
			base.WndProc(ref m);
		}

		/// <summary>
		/// Gets the raw data from the RawInput event,
		/// parse it into .Net struct from unmanaged memory,
		/// stuffs it into a equivalent something we can use,
		/// and notifies anyone interested that we got a hit.
		/// </summary>
		/// <param name="message">Windows Message</param>
		private void ProcessInputMessage(Message message)
		{
			uint nBytes = 0;
			byte[] bytes = new byte[22];

			// The first call passes a null buffer and only writes the required size into nBytes.
			Win32.GetRawInputData(
				message.LParam, // Raw input handle to the WM_INPUT structure 
				(uint)Win32.RawInputCommandFlags.RID_INPUT, //Get the header information from the RAWINPUT structure 
				IntPtr.Zero, // No data, just get the byte size needed. 
				ref nBytes, // Byte size needed 
				(uint)Marshal.SizeOf(typeof(Win32.RAWINPUTHEADER)) // Size of the RAWINPUTHEADER structure 
				);

			IntPtr rawBuffer = Marshal.AllocHGlobal((int)nBytes);

			try
			{
				if (rawBuffer != IntPtr.Zero
					&& Win32.GetRawInputData(
					message.LParam, // Raw input handle to the WM_INPUT structure 
					(uint)Win32.RawInputCommandFlags.RID_INPUT, //Get the header information from the RAWINPUT structure 
					rawBuffer, // Pointer to the buffer we just initialized, cast it to IntPtr 
					ref nBytes, // Byte size we got from the first call to GetRawInputData 
					(uint)Marshal.SizeOf(typeof(Win32.RAWINPUTHEADER)) // Size of the RAWINPUTHEADER structure 
					) == nBytes)  // Was the raw data no different than the size we got from the first call? 
				{
					// We got the data; convert the unmanaged memory (pointed to by rawBuffer) into something we can use. 
					Win32.RAWINPUT rawData = (Win32.RAWINPUT)Marshal.PtrToStructure(rawBuffer, typeof(Win32.RAWINPUT));

					if (rawData.header.dwType == (uint)Win32.RawInputDeviceType.RIM_TYPEHID)
					{
						// Copies 22 bytes starting at offset 24 into the buffer.
						for (int i = 24; i < 24+22 ; ++i)
						{
							bytes[i-24] = Marshal.ReadByte(rawBuffer,i);
						}

						Win32.HID_TOUCH_REPORT rawInputBytes = (Win32.HID_TOUCH_REPORT)BytesToStuct(bytes,typeof(Win32.HID_TOUCH_REPORT));

						RawInputPointArgs args = new RawInputPointArgs();
						// The reported point is taken from the current cursor position, not from
						// the report.
						args.Point = GetPoint(rawInputBytes);

						OnRawInput(this, args);
					}
				}
			}

			finally
			{
				Marshal.FreeHGlobal(rawBuffer);
			}
		}

		private System.Windows.Point GetPoint(Win32.HID_TOUCH_REPORT data)
		{
            Win32.POINT mousePoint = new Win32.POINT();
            Win32.GetCursorPos(ref mousePoint);
			return new System.Windows.Point(mousePoint.x, mousePoint.y);
		}

		private void OnRawInput(object sender, RawInputPointArgs e)
		{
			if (this.RawInput != null)
			{
				this.RawInput(sender, e);
			}
		}

		private static object BytesToStuct(byte[] bytes, Type type) 
		{
			int size = Marshal.SizeOf(type);
			// Returns null if the buffer is shorter than the struct.
			if (size > bytes.Length)
			{
				return null;
			}

			IntPtr structPtr = Marshal.AllocHGlobal(size);

			Marshal.Copy(bytes, 0, structPtr, size);

			object obj = Marshal.PtrToStructure(structPtr, type);

			Marshal.FreeHGlobal(structPtr);
			return obj;
		}
	}
}
