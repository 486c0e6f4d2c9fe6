using System.Security;

namespace DalsaTix.Common.Assemblies
{
	/// <summary>
	/// Specifies target Framework for which assembly was built.
	/// </summary>
	[SecurityCritical]
	public enum TargetFramework
	{
		/// <summary>
		/// Default (Full CLR)
		/// </summary>
		Default = 0,
		/// <summary>
		/// Silverlight
		/// </summary>
		Silverlight = 1
	}
}
