/*
 * Hosts the magnifier control in a window that does not take focus. The image is refreshed from a
 * 100 ms timer that reads the cursor position and from raw input events of a hidden message
 * window; both paths call ShowMagnifier. Closing the control closes the window, which stops the
 * timer and destroys the raw input window.
 */
namespace BelraRio.Magnifier
{
	using System;
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Controls;
	using System.Windows.Threading;

	/// <summary>
	/// 放大窗体
	/// </summary>
	public partial class MagnifierWindow : Window
	{
		private DispatcherTimer timer;
		private RawInputReceiveWindow rawInputWindow;

		public MagnifierWindow()
		{
			this.InitializeComponent();

			this.MagnifierControl.Closed += new EventHandler(MagnifierControl_Closed);

			this.timer = new DispatcherTimer();

			this.timer.Tick += this.Timer_Tick;
			// At 100 ms the image refreshes about ten times a second even without input events.
			this.timer.Interval = TimeSpan.FromMilliseconds(100);
		}

		/// <summary>
		/// 设置位置
		/// </summary>
		public void SetPosition(double left, double top)
		{
			this.MagnifierControl.Position = new Point(left, top);
		}

		/// <summary>
		/// 设置窗体尺寸
		/// </summary>
		public void SetSize(Size size)
		{
			this.MagnifierControl.Width = size.Width;
			this.MagnifierControl.Height = size.Height;
		}


		#region 重载

		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			// 窗体不获取焦点
			WindowInteropHelper wih = new WindowInteropHelper(this);
			// WS_EX_NOACTIVATE can be added only once the native handle exists. It keeps clicks on
			// the magnifier from taking focus away from the application being magnified.
			Win32.SetWindowLong(wih.Handle, (int)Win32.WindowLongs.GWL_EXSTYLE, (Win32.GetWindowLong(wih.Handle, (int)Win32.WindowLongs.GWL_EXSTYLE) | (int)Win32.WindowStylesEx.WS_EX_NOACTIVATE));

			this.timer.Start();

			// Created on the UI thread once the window has a handle, so its events reach the
			// control on that thread.
			this.rawInputWindow = new RawInputReceiveWindow();
			this.rawInputWindow.RawInput += this.RawInputWindow_RawInput;
		}

		protected override void OnClosed(EventArgs e) 
		{
			base.OnClosed(e);

			if (this.timer != null)
			{
				this.timer.Stop();
				this.timer.Tick -= this.Timer_Tick;
				this.timer = null;
			}

			if (this.rawInputWindow != null)
			{
				this.rawInputWindow.RawInput -= this.RawInputWindow_RawInput;
				// Handlers are detached first, then the native window is destroyed so no further
				// input reaches this closed window.
				this.rawInputWindow.DestroyHandle();
				this.rawInputWindow = null;
			}
		}

		#endregion
		 

		#region Show

		/// <summary>
		/// 不断显示放大镜
		/// </summary>
		private void Show(Point p)
		{
			this.MagnifierControl.ShowMagnifier(p);
		}

		#endregion


		#region MagnifierControl 事件

		private void MagnifierControl_Closed(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Timer 事件

		private void Timer_Tick(object sender, EventArgs e)
		{
            Win32.POINT pt = new Win32.POINT();
            Win32.GetCursorPos(ref pt);
            Point point = new Point(pt.x, pt.y);
            this.Show(point);
		}

		#endregion

		#region RawInput 事件

		private void RawInputWindow_RawInput(object sender, RawInputPointArgs e)
		{
			this.Show(e.Point);
		}

		#endregion

	}
}
