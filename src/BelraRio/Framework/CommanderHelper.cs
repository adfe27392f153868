namespace BelraRio.Framework
{
	using System.ServiceModel;

	/// <summary>
	/// 命令服务的帮助类
	/// </summary>
	public static class CommanderHelper
	{
		/// <summary>
		/// 第一个工具类型的端口，其余类型依次加一
		/// </summary>
		private const int BasePort = 18620;

		/// <summary>
		/// 创建服务宿主，所有调用都由同一个命令对象处理
		/// </summary>
		/// <param name="type">工具类型</param>
		/// <param name="commander">命令对象，InstanceContextMode 须为 Single</param>
		public static ServiceHost CreateServiceHost(ToolkitType type, ICommander commander)
		{
			ServiceHost host = new ServiceHost(commander);
			// 每种工具一个端口，例如放大镜为 net.tcp://localhost:18620/BelraRio/Magnifier
			string address = string.Format("net.tcp://localhost:{0}/BelraRio/{1}", BasePort + (int)type, type);
			host.AddServiceEndpoint(typeof(ICommander), new NetTcpBinding(SecurityMode.None), address);
			return host;
		}
	}
}
