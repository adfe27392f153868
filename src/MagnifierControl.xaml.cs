/*
 * A draggable, resizable magnifier panel. ShowMagnifier captures the screen area around a point,
 * sized as the panel size divided by the slider zoom, and paints it as MagnifyShape's background.
 * Position is applied as the control's margin. Dragging the root grid moves the panel within
 * screen bounds and suspends capture while it moves. The grip changes Width and Height directly,
 * and the close button raises Closed.
 */
namespace BelraRio.Magnifier
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;


	/// <summary>
	/// Interaction logic for MagnifierControl.xaml
	/// </summary>
	public partial class MagnifierControl : UserControl
	{
		/// <summary>
		/// 放大镜移出屏幕时至少保留在屏幕内的距离
		/// </summary>
		private static readonly double magnifierOverflowOffset = 50;

		/// <summary>
		/// Primary screen size, read once at construction; Move clamps against it.
		/// </summary>
		private Size screenSize;
		private Point position;
		/// <summary>
		/// Copied into RatioSlider when set and again on Loaded. The zoom used for capture is
		/// always read from the slider.
		/// </summary>
		private double scaleRatio;

		private double Zoom
		{
			get { return this.RatioSlider.Value; }
		}

		private double currentRegionWidth;
		private double currentRegionHeight;

		/// <summary>
		/// 放大镜位置
		/// </summary>
		public Point Position
		{
			get { return this.position; }
			set
			{
				// An equal point is ignored, so the margin is rewritten only on change.
				if (this.position != value)
				{
					this.position = value;
					this.ChangePosition();
				}
			}
		}


		/// <summary>
		/// 放大系数
		/// </summary>
		public double ScaleRatio
		{
			get { return this.scaleRatio; }
			set
			{
				if (this.scaleRatio != value)
				{
					this.scaleRatio = value;
					this.ChangedScalRatio();
				}
			}
		}

		/// <summary>
		/// 关闭
		/// </summary>
		public event EventHandler Closed;

		public MagnifierControl()
		{
			this.screenSize = new Size(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);

			this.isMoving = false;
			this.InitializeComponent();
			// Set after InitializeComponent so the slider exists, starting the zoom at 2.
			this.ScaleRatio = 2;
		}

		/// <summary>
		/// 显示放大镜图片，如果鼠标在放放大镜内，则不显示
		/// </summary>
		/// <param name="mousePoint">鼠标位置</param>
		public void ShowMagnifier(Point mousePoint)
		{
			// No image is captured while the panel is being dragged.
			if (this.isMoving)
			{
				return;
			}


			Point localMousePoint = this.MagnifyShape.PointFromScreen(mousePoint);
			// When the pointer is over the panel itself, a plain background and the move image are
			// shown instead of a capture.
			if (this.MagnifyShape.InputHitTest(localMousePoint) != null)
			{
				this.MagnifyShape.Background = new SolidColorBrush(Color.FromRgb(222, 228, 238));
				this.MoveImage.Visibility = System.Windows.Visibility.Visible;
				return;
			}

			this.MoveImage.Visibility = System.Windows.Visibility.Hidden;

			// Example: a 300x200 shape at zoom 2 gives a 150x100 region with its top-left at the
			// mouse point minus (75, 50), so the cursor sits at the image centre.
			this.currentRegionWidth = this.MagnifyShape.ActualWidth / this.Zoom;
			this.currentRegionHeight = this.MagnifyShape.ActualHeight / this.Zoom;
			Point point = new Point(mousePoint.X - (this.currentRegionWidth / 2.0d), mousePoint.Y - (this.currentRegionHeight / 2.0d));
			BitmapSource bitmapSource =
				(BitmapSource)ImageSourceCreater.CreateMagnifierImage(point, this.currentRegionWidth, this.currentRegionHeight);
			if (bitmapSource != null)
			{
				// Freezing makes the bitmap immutable, so the brush needs no change tracking.
				if (bitmapSource.CanFreeze)
					bitmapSource.Freeze();
				this.MagnifyShape.Background = new ImageBrush(bitmapSource);
				bitmapSource = null;
			}
		}

		/// <summary>
		/// 更改坐标
		/// </summary>
		private void ChangePosition()
		{
			// Only the left and top margins carry the position; right and bottom stay 0.
			this.Margin = new Thickness(this.Position.X, this.Position.Y, 0, 0);
		}

		/// <summary>
		/// 更改缩放比例
		/// </summary>
		private void ChangedScalRatio()
		{
			if (this.RatioSlider != null)
			{
				this.RatioSlider.Value = this.ScaleRatio;
			}
		}

		/// <summary>
		/// 移动
		/// </summary>
		/// <param name="delta">偏移量</param>
		private void Move(Vector delta)
		{
			double x = this.Position.X + delta.X;
			double y = this.Position.Y + delta.Y;

			// The clamps keep at least 50 units of the panel on screen. With Width 300, x stays
			// between -250 and the screen width minus 50; y is bounded the same way using Height.
			if (x < MagnifierControl.magnifierOverflowOffset - this.Width)
			{
				x = MagnifierControl.magnifierOverflowOffset - this.Width;
			}

			if (x > this.screenSize.Width - MagnifierControl.magnifierOverflowOffset)
			{
				x = this.screenSize.Width - MagnifierControl.magnifierOverflowOffset;
			}

			// y 正向为下
			if (y > this.screenSize.Height - magnifierOverflowOffset)
			{
				y = this.screenSize.Height - magnifierOverflowOffset;
			}

			if (y < MagnifierControl.magnifierOverflowOffset - this.Height)
			{
				y = MagnifierControl.magnifierOverflowOffset - this.Height;
			}

			this.Position = new Point(x, y);
		}

		private void MagnifierControl_Loaded(object sender, RoutedEventArgs e)
		{
			this.ChangePosition();
			this.ChangedScalRatio();
		}

		#region 拖动放大镜尺寸

		private Point lastPoint;

		private void ResizeShape_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Held in control coordinates and replaced after each move, so every step adds only
			// the change since the previous event.
			this.lastPoint = e.GetPosition(this);
			// Capture keeps MouseMove arriving after the pointer leaves the small grip. Handled
			// stops the press from bubbling to outer handlers.
			this.ResizeShape.CaptureMouse();
			e.Handled = true;
		}

		private void ResizeShape_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed && this.ResizeShape.IsMouseCaptured)
			{
				Point mousePoint = e.GetPosition(this);
				Point delta = new Point(mousePoint.X - this.lastPoint.X, mousePoint.Y - this.lastPoint.Y);
				Size halfGripSize = new Size(this.ResizeShape.ActualWidth / 2.0d, this.ResizeShape.ActualHeight / 2.0d);

				// Width changes when shrinking, or when growing once the pointer is past the
				// grip's centre from the right edge, so the edge follows the pointer. A shrink
				// below MinWidth snaps to MinWidth.
				if (delta.X < 0 || mousePoint.X > this.Width - halfGripSize.Width)
				{
					if ((this.Width + delta.X) >= this.MinWidth)
					{
						this.Width += delta.X;
					}
					else
					{
						this.Width = this.MinWidth;
					}
				}

				if (delta.Y < 0 || mousePoint.Y > this.Height - halfGripSize.Height)
				{
					if ((this.Height + delta.Y) >= this.MinHeight)
					{
						this.Height += delta.Y;
					}
					else
					{
						this.Height = this.MinHeight;
					}
				}


				this.lastPoint = mousePoint;

				e.Handled = true;
			}
		}

		private void ResizeShape_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			this.ResizeShape.ReleaseMouseCapture();
			e.Handled = true;
		}


		#endregion

		#region 拖动放大镜位置

		private Point startPoint;
		private bool isMoving;

		private void RootGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// startPoint is not updated during the drag. Each Move shifts the control itself, so
			// the pointer's offset from startPoint is only the new drag amount.
			this.startPoint = e.GetPosition(this);
			this.RootGrid.CaptureMouse();
			this.isMoving = true;
		}

		private void RootGrid_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed && this.RootGrid.IsMouseCaptured)
			{
				Vector delta = Point.Subtract(e.GetPosition(this), this.startPoint);
				this.Move(delta);
			}
		}

		private void RootGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.RootGrid.IsMouseCaptured)
			{
				// Applies the final offset, then ends the drag so ShowMagnifier captures again.
				Vector delta = Point.Subtract(e.GetPosition(this), this.startPoint);
				this.Move(delta);
				this.RootGrid.ReleaseMouseCapture();
				this.isMoving = false;
			}
		}

		#endregion


		#region 点击缩小放大

		private void IncreaseButton_Click(object sender, RoutedEventArgs e)
		{
			// The slider coerces Value to its Minimum and Maximum, so repeated clicks stop at the
			// ends.
			this.RatioSlider.Value += this.RatioSlider.LargeChange;
		}

		private void DecreaseButton_Click(object sender, RoutedEventArgs e)
		{
			this.RatioSlider.Value -= this.RatioSlider.LargeChange;
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			if (this.Closed != null)
			{
				this.Closed(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Forwards a close with its original sender and arguments.
		/// </summary>
		private void OnClosed(object sender, EventArgs e)
		{
			if (this.Closed != null)
			{
				this.Closed(sender, e);
			}
		}


		#endregion

	}
}
