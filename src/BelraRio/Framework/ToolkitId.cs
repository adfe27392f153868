namespace BelraRio.Framework
{
	/// <summary>
	/// 工具的标识，用作单次运行的互斥体名称
	/// </summary>
	public static class ToolkitId
	{
		/// <summary>
		/// 放大镜
		/// </summary>
		public const string Magnifier = "BelraRio.Magnifier";
	}
}
