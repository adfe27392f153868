namespace BelraRio.Framework
{
	/// <summary>
	/// 工具的命令名称
	/// </summary>
	public static class ToolkitCommand
	{
		/// <summary>
		/// 置顶
		/// </summary>
		public const string Topmost = "Topmost";

		/// <summary>
		/// 退出
		/// </summary>
		public const string Quit = "Quit";

		/// <summary>
		/// 隐藏
		/// </summary>
		public const string Hide = "Hide";

		/// <summary>
		/// 取消隐藏
		/// </summary>
		public const string UnHide = "UnHide";
	}
}
