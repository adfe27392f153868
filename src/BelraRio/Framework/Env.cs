namespace BelraRio.Framework
{
	/// <summary>
	/// 运行环境
	/// </summary>
	public static class Env
	{
		/// <summary>
		/// 默认区域名称，小数点为“.”
		/// </summary>
		public const string DefaultCultureName = "en-US";
	}
}
