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
		MethodLevel5,
		Align,
		ButtonStatement,
		CodeOnReadyCode,
		ConditionAction,
		CurrentBlockLevel,
		Default,
		Eight,
		Field,
		Five,
		FiveTabs,
		Four,
		FourIndent,
		FourTabs,
		FourthLevel,
		Indent,
		Indent3,
		Indent4,
		Indent5,
		IndentFive,
		IndentFour,
		IndentLevel2,
		IndentLevel3,
		IndentLevel4,
		IndentOneLevel,
		IndentThree,
		IndentThrice,
		L5,
		Large,
		Largest,
		Level0,
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
		Level6,
		Level7,
		MethodLevel,
		NextBlockLevel,
		NoIndent,
		None,
		One,
		OutOfClassDef,
		OuterBody,
		OuterInit,
		Six,
		SixteenTabs,
		Ten,
		Third,
		ThirdLevel,
		Three,
		ThreeLevels,
		ThreeTabs,
		TwelveTabs,
		TwentyTabs,
		Two,
		TwoTabs,
		USING,
		Zero,
	}

}
