namespace BelraRio.Magnifier
{
	using System;

	/// <summary>
	/// 程序入口
	/// </summary>
	static class Program
	{
		/// <summary>
		/// 以命令行参数启动放大镜
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			MagnifierEntryPoint.Run(args);
		}
	}
}
