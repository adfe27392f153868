namespace BelraRio.Framework
{
	using System.ServiceModel;

	/// <summary>
	/// 工具的命令服务契约，启动工具的程序通过它控制工具
	/// </summary>
	[ServiceContract]
	public interface ICommander
	{
		/// <summary>
		/// 执行命令，返回命令的结果
		/// </summary>
		[OperationContract]
		object Execute(string command, object args);

		/// <summary>
		/// 查询是否支持该命令
		/// </summary>
		[OperationContract]
		bool Query(string command, object args);
	}
}
