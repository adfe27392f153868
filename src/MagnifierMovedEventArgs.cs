/*
 * Carries the offset a magnifier move applied; it is set once in the constructor and read-only
 * afterwards.
 */
namespace BelraRio.Magnifier
{
	using System;
	using System.Windows;

	/// <summary>
	/// 移动放大镜事件参数
	/// </summary>
	public class MagnifierMovedEventArgs : EventArgs
	{
		/// <summary>
		/// 偏移量
		/// </summary>
		public Vector Delta { get; private set; }

		public MagnifierMovedEventArgs(Vector delta)
		{
			this.Delta = delta;
		}

	}
}
