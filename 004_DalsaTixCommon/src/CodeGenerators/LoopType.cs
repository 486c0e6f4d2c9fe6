namespace DalsaTix.Common.CodeGenerators
{

	/// <summary>
	/// Represents loop type.
	/// </summary>
	public enum LoopType
	{
		/// <summary>
		/// For loop
		/// </summary>
		For,
		/// <summary>
		/// While loop
		/// </summary>
		While,
		/// <summary>
		/// forEach loop
		/// </summary>
		ForEach	
	}

}
