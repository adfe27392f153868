namespace BelraRio.Magnifier.Tests
{
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.ServiceModel.Description;

	using BelraRio.Framework;
	using Xunit;

	/// <summary>
	/// 命令服务：启动工具的程序经 CommanderHelper 的宿主把命令送到工具
	/// </summary>
	public class CommanderServiceTests
	{
		/// <summary>
		/// 记录收到的命令（MagnifierCommander 持有 WPF 窗体，Mono 下无法加载）
		/// </summary>
		[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
		class RecordingCommander : ICommander
		{
			/// <summary>
			/// Only filled by calls that reach this exact instance, so the check below also proves
			/// the host uses the passed object, which Single mode permits.
			/// </summary>
			public readonly List<string> Received = new List<string>();

			public object Execute(string command, object args)
			{
				this.Received.Add(command + ":" + args);
				return command + " done";
			}

			public bool Query(string command, object args)
			{
				// Answers true for Hide only, so a true result shows the answer crossed the
				// channel.
				return command == ToolkitCommand.Hide;
			}
		}

		[Fact]
		public void CommandsReachTheCommanderAndAnswersComeBack()
		{
			RecordingCommander commander = new RecordingCommander();
			ServiceHost host = CommanderHelper.CreateServiceHost(ToolkitType.Magnifier, commander);
			host.Open();
			try
			{
				// Reusing the host's binding and address keeps the client matched to what
				// CommanderHelper configured.
				ServiceEndpoint endpoint = host.Description.Endpoints[0];
				ChannelFactory<ICommander> factory = new ChannelFactory<ICommander>(endpoint.Binding, endpoint.Address);
				ICommander client = factory.CreateChannel();

				Assert.Equal("Hide done", client.Execute(ToolkitCommand.Hide, "now"));
				Assert.True(client.Query(ToolkitCommand.Hide, null));
				Assert.Equal(new[] { "Hide:now" }, commander.Received);
				factory.Close();
			}
			finally
			{
				host.Close();
			}
		}
	}
}
