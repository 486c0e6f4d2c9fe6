using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Holds the validation results of a single runtime field.
	/// </summary>
	[DataContract]
	public class RuntimeFieldValidationData
	{
		/// <summary>
		/// Gets or sets a value indicating whether [make field valid].
		/// </summary>
		/// <value>
		///   <c>true</c> if [make field valid]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool MakeFieldValid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [rule failed].
		/// </summary>
		/// <value>
		///   <c>true</c> if [rule failed]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool RuleFailed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [rule executed].
		/// </summary>
		/// <value>
		///   <c>true</c> if [rule executed]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool RuleExecuted { get; set; }

		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error message.</value>
		[DataMember]
		public string ErrorMessage { get; set; }
	}
}
