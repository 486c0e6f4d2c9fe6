namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;

	/// <summary>
	/// Fixed value constants for unattended execution of business rules
	/// </summary>
	public static class BusinessRuleConstants
	{
		/// <summary>
		/// The business rule input parameter
		/// </summary>
		public const string InputParameter = "iInput";

		/// <summary>
		/// The number of output parameters from a business rule execution
		/// </summary>
		public const int BusinessRuleOutParamCountFour = 4;

		/// <summary>
		/// The method which allows for an unattended execution of a business rule
		/// </summary>
		public const string EvaluateBusinessRule = "EvaluateBusinessRule";

		/// <summary>
		/// The method which allows for an unattended execution of a business rule
		/// </summary>
		public const string EvaluateBusinessRule3MethodId = "EvaluateBusinessRule3";

		/// <summary>
		/// The namespace to use when finding the BusinessRuleService service
		/// </summary>
		public const string BusinessRuleNamespace = "TaldeRo.Sdk.BusinessRuleService";

		/// <summary>
		/// The assembly to use when finding the BusinessRuleService service
		/// </summary>
		public const string AssemblyId = "TaldeRo.Sdk.dll";
	}
}
