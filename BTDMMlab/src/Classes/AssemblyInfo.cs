using System.Reflection;

namespace BTDMMlab
{
	/// <summary>
	/// The program's title, description, copyright and version, read from the attributes that
	/// the build puts on the assembly.
	/// </summary>
	public static class AssemblyInfo
	{
		private static Assembly assembly = typeof(AssemblyInfo).Assembly;

		public static string Title
		{
			get { return ((AssemblyTitleAttribute)assembly.GetCustomAttribute(typeof(AssemblyTitleAttribute))).Title; }
		}

		public static string Description
		{
			get { return ((AssemblyDescriptionAttribute)assembly.GetCustomAttribute(typeof(AssemblyDescriptionAttribute))).Description; }
		}

		public static string Copyright
		{
			get { return ((AssemblyCopyrightAttribute)assembly.GetCustomAttribute(typeof(AssemblyCopyrightAttribute))).Copyright; }
		}

		public static string AssemblyVersion
		{
			get { return assembly.GetName().Version.ToString(); }
		}
	}
}
