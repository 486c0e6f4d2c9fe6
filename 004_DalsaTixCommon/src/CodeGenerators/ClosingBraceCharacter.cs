namespace DalsaTix.Common.CodeGenerators
{

	/// <summary>
	/// Represents closing brace character.
	/// </summary>
	public enum ClosingBraceCharacter
	{
		/// <summary>
		/// BracketOnly
		/// </summary>
		BracketOnly,
		/// <summary>
		/// BracketWithSemicolon
		/// </summary>
		BracketWithSemicolon,
		/// <summary>
		/// BracketWithComma
		/// </summary>
		BracketWithComma
	}

}
