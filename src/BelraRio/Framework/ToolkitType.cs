namespace BelraRio.Framework
{
	/// <summary>
	/// 工具类型
	/// </summary>
	public enum ToolkitType
	{
		/// <summary>
		/// 放大镜
		/// </summary>
		Magnifier
	}
}
