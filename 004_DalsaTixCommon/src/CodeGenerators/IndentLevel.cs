namespace DalsaTix.Common.CodeGenerators
{

	/// <summary>
	/// Represents indent level.
	/// </summary>
	public enum IndentLevel
	{
		/// <summary>
		/// Global Level [Code outside namespace]
		/// </summary>
		GlobalLevel,
		/// <summary>
		/// Namespace
		/// </summary>
		NamespaceLevel,
		/// <summary>
		/// Class
		/// </summary>
		ClassLevel,
		/// <summary>
		/// Method Level 1
		/// </summary>
		MethodLevel1,
		/// <summary>
		/// Method Level 2
		/// </summary>
		MethodLevel2,
		/// <summary>
		/// Method Level 3
		/// </summary>
		MethodLevel3,
		/// <summary>
		/// Method Level 4
		/// </summary>
		MethodLevel4,
		/// <summary>
		/// Method Level 5
		/// </summary>
		MethodLevel5	
	}

}
