/*
 * Captures a rectangle of the desktop as a WPF ImageSource for the magnifier. GDI BitBlt copies
 * screen pixels into a memory bitmap, which goes through a System.Drawing bitmap into a
 * BitmapSource. All GDI objects the method created are released before it returns. The zoom
 * overload shrinks the requested size by the zoom factor, so a smaller screen area fills the
 * magnifier when stretched. Any failure yields null instead of an exception.
 */
namespace BelraRio.Magnifier 
{
	using System;

	using System.Drawing;
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Media.Imaging;



	#region 截取桌面

	internal static class ImageSourceCreater
	{
		internal static System.Windows.Media.ImageSource CreateMagnifierImage(
			System.Windows.Point p,
			double magnifierWidth,
			double magnifierHeight,
			double zoom)
		{
			// Example: a 300x200 magnifier at zoom 2 captures a 150x100 screen region.
			return CreateMagnifierImage(p, magnifierWidth * 1 / zoom, magnifierHeight * 1 / zoom);
		}

		/// <summary>
		/// 截取桌面的某个区域为当前Image控件的Source
		/// </summary>
		/// <param name="p">鼠标位置</param>
		internal static System.Windows.Media.ImageSource CreateMagnifierImage(System.Windows.Point p, double magnifierWidth, double magnifierHeight)
		{
			try
			{
				// The int cast truncates, so 10.7 becomes 10.
				System.Drawing.Point point = new System.Drawing.Point((int)p.X, (int)p.Y);

				IntPtr handle = Win32.GetDesktopWindow();
				IntPtr desk = Win32.GetWindowDC(handle.ToInt32());
				IntPtr srcDC = Win32.CreateCompatibleDC(desk);

				IntPtr memBitmap = Win32.CreateCompatibleBitmap(desk, (int)magnifierWidth, (int)magnifierHeight);
				// The previous bitmap is kept so the finally block can reselect it; GDI does not
				// delete a bitmap that is still selected into a DC.
				IntPtr oldBitmap = Win32.SelectObject(srcDC, memBitmap);

				IntPtr bitmapSourceHandler = IntPtr.Zero;


				#region 桌面抓图

				Bitmap noScalBitmap = null;

				try
				{
					// Copies the desktop from (point.X, point.Y) to the origin of srcDC.
					// CAPTUREBLT also includes layered windows in the copy.
					Win32.BitBlt(
						srcDC,
						0,
						0,
						(int)magnifierWidth,
						(int)magnifierHeight,
						desk,
						point.X,
						point.Y,
						Win32.TernaryRasterOperations.SRCCOPY | Win32.TernaryRasterOperations.CAPTUREBLT);

					noScalBitmap = System.Drawing.Image.FromHbitmap(memBitmap);
					// GetHbitmap makes a second GDI bitmap for the WPF conversion. That bitmap is
					// deleted in finally.
					bitmapSourceHandler = noScalBitmap.GetHbitmap();

					// The conversion copies the pixels, so the handle can be deleted afterwards.
					// Int32Rect.Empty takes the whole bitmap.
					System.Windows.Media.ImageSource imageSource =
						System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
						bitmapSourceHandler,
						IntPtr.Zero,
						Int32Rect.Empty,
						BitmapSizeOptions.FromEmptyOptions());

					return imageSource;
				}
				finally
				{
					Win32.SelectObject(srcDC, oldBitmap);
					Win32.DeleteObject(memBitmap);
					Win32.DeleteDC(srcDC);
					Win32.ReleaseDC(handle, desk);
					Win32.DeleteObject(bitmapSourceHandler);

					if (noScalBitmap != null)
					{
						noScalBitmap.Dispose();
						noScalBitmap = null;
					}
				}

				#endregion

			}
			catch
			{
				// Any failure, including one raised while cleaning up, becomes null; callers must
				// check for it.
				return null;
			}
		}

        /// <summary>
        /// Draws the cursor image at (x, y) only when the window under the cursor belongs to
        /// another thread. Attaching to that thread's input lets GetCursor see its cursor; the
        /// attachment is undone after drawing.
        /// </summary>
        private static void DrawCursor(Bitmap bmp, int x, int y)
        {
            Win32.POINT pt = new Win32.POINT();
            Win32.GetCursorPos(ref pt);
            int wndAtPoint = Win32.WindowFromPoint(pt.x, pt.y);
            int wndAtPointThread = Win32.GetWindowThreadProcessId(wndAtPoint, 0);
            int currentThreadId = Win32.GetCurrentThreadId();

            if (wndAtPointThread != currentThreadId)
            {
                bool isSuccessed = Win32.AttachThreadInput(currentThreadId, wndAtPointThread, true);
                if (isSuccessed)
                {
                    int cursorHandle = Win32.GetCursor();
                    int cursorCopy = Win32.CopyIcon(cursorHandle);

                    using (Icon cur = Icon.FromHandle(new IntPtr(cursorCopy)))
                    using (Bitmap curBmp = cur.ToBitmap())
                    using (Graphics g = Graphics.FromImage(bmp))
                        g.DrawImage(curBmp, new System.Drawing.Point(x, y));

                    Win32.AttachThreadInput(currentThreadId, wndAtPointThread, false);
                }
            }
		}


	}

	#endregion
}
