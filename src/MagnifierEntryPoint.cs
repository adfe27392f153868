/*
 * Starts the magnifier as a WPF application under a named mutex. A second run starts only if it
 * acquires that mutex within 1 ms. On startup, the window is sized and placed from an optional
 * "width,height,left,top" argument, or from defaults measured from the primary screen's
 * bottom-right corner. The window is then shown, and a service host is opened for remote commands;
 * it is closed when the application exits.
 */
namespace BelraRio.Magnifier
{
	using System;
	using System.Windows;

	using System.Threading;
	using BelraRio.Framework;
	using System.ServiceModel;

	/// <summary>
	/// 外部调用的入口
	/// </summary>
	public static class MagnifierEntryPoint
	{
		/// <summary>
		/// 默认宽度
		/// </summary>
		private const double DefaultWidth = 335;

		/// <summary>
		/// 默认高度
		/// </summary>
		private const double DefaultHeight = 267;

		/// <summary>
		/// 默认右侧偏移
		/// </summary>
		private const double DefaultRight = 393;

		/// <summary>
		/// 默认底部偏移
		/// </summary>
		private const double DefaultBottom = 309;

		/// <summary>
		/// 左侧调整像素
		/// </summary>
		private static readonly double borderWidth = 41;

		/// <summary>
		/// 高度微调
		/// </summary>
		private static readonly double borderHeight = 55;

		/// <summary>
		/// 左偏移（默认为窗体阴影）
		/// </summary>
		private static readonly double leftBorder = 20;

		/// <summary>
		/// 上边偏移（默认为窗体阴影和标题栏）
		/// </summary>
		private static readonly double topBorder = 24;

		/// <summary>
		/// 单次运行 
		/// </summary>
		private static Mutex mutex;

		private static System.ServiceModel.ServiceHost host;

		public static void Run(string[] args)
		{
			bool first;
			bool waiting = false;

			// first is true only when this call created the mutex and therefore owns it.
			mutex = new Mutex(true, ToolkitId.Magnifier, out first);
			try
			{
				if (!first)
				{
					// Another process holds the mutex; WaitOne(1) succeeds only if it is released
					// within a millisecond.
					waiting = mutex.WaitOne(1);
				}

				if (first || waiting)
				{
					Application app = new System.Windows.Application();

					app.Startup += new StartupEventHandler(Application_Startup);
					app.Exit += new ExitEventHandler(Application_Exit);

					// Blocks until the application shuts down, so the finally block runs after
					// exit.
					app.Run();
				}

			}
			finally
			{
				if (first)
				{
					mutex.Close();
				}

				if (waiting)
				{
					mutex.ReleaseMutex();
				}
			}
		}


		private static void LoadServer(Window window)
		{
			ICommander commander = new MagnifierCommander(window);
			host = CommanderHelper.CreateServiceHost(ToolkitType.Magnifier, commander);
			if (host != null)
			{
				host.Open();
			}
		}
		private static void UnLoadServer()
		{
			// Only an opened host is closed, so a host that never opened or has faulted is left
			// alone.
			if (host != null && host.State == CommunicationState.Opened)
			{
				host.Close();
			}
		}

		private static void Application_Startup(object sender, StartupEventArgs e)
		{
			// Set before the window is built, so later parsing and resources use
			// Env.DefaultCultureName.
			System.Windows.Application.Current.Dispatcher.Thread.CurrentCulture =
				new System.Globalization.CultureInfo(Env.DefaultCultureName);

			MagnifierWindow magnifierWindow = new MagnifierWindow();
			
			double width, height, left, top;

			string[] commandArgs = e.Args;
			if (commandArgs != null && commandArgs.Length > 0)
			{
				string parameters = commandArgs[0];

				// At least four comma-separated numbers are expected. Fewer, or non-numeric ones,
				// throw from the indexer or double.Parse.
				string[] size = parameters.Split(',');

				#region 调整窗体的宽度和高度
				// Example: "300,200,500,400" gives a 341x255 window at (480, 376).
				width = double.Parse(size[0]) + borderWidth;
				height = double.Parse(size[1]) + borderHeight;
				#endregion

				#region 调整窗体的位置（左边和上边偏移）
				left = double.Parse(size[2]) - leftBorder;
				top = double.Parse(size[3]) - topBorder;
				#endregion

				magnifierWindow.SetSize(new Size(width, height));
				magnifierWindow.SetPosition(left, top);
			}
			else
			{
				// Default: 335x267, placed 393 left of and 309 above the primary screen's
				// bottom-right corner.
				magnifierWindow.SetSize(new Size(DefaultWidth, DefaultHeight));
				magnifierWindow.SetPosition(
					SystemParameters.PrimaryScreenWidth - DefaultRight,
					SystemParameters.PrimaryScreenHeight - DefaultBottom);
			}
			magnifierWindow.Show();

			// The host opens only after the window is shown. If CreateServiceHost returns null, no
			// remote commands are served.
			LoadServer(magnifierWindow);
		}

		private static void Application_Exit(object sender, ExitEventArgs e)
		{
			UnLoadServer();
		}

	}
}
