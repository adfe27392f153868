/*
 * Looks up localized strings by name in the resource set BelraRio.Magnifier.Utilities.Resources of
 * the executing assembly. The ResourceManager is created on first use.
 */
namespace BelraRio.AddIns
{
	using System.Text;
	using System.Resources;
	using System.Reflection;

	/// <summary>
	/// 资源文件 
	/// </summary>
	static class SR
	{
		/// <summary>
		/// 资源管理器
		/// </summary>
		static ResourceManager reader;

		/// <summary>
		/// BaseName
		/// </summary>
		static readonly string BaseName = "BelraRio.Magnifier.Utilities.Resources";

		public static string Get(string name)
		{
			return Reader.GetString(name);
		}

		public static string Get(string name, params object[] args)
		{
			// The looked-up string is the format pattern. If GetString finds no entry, it returns
			// null and string.Format throws.
			return string.Format(Get(name), args);
		}

		public static ResourceManager Reader
		{
			get
			{
				if (reader == null)
					reader = new ResourceManager(BaseName, Assembly.GetExecutingAssembly());
				return reader;
			}
		}
	}
}
