using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	/// <summary>
	/// Enum for the Ai Prom message type
	/// </summary>
	[DataContract]
	public enum AIPromptMessageType
	{
		/// <summary>
		/// The json schema message type
		/// </summary>
		[EnumMember]
		JSONSchema,

		/// <summary>
		/// The Existing Json message type
		/// </summary>
		[EnumMember]
		ExistingJSON,

		/// <summary>
		/// The instruction message type
		/// </summary>
		[EnumMember]
		Instruction,

		/// <summary>
		/// The language placeholder message type
		/// </summary>
		[EnumMember]
		LanguagePlaceholder,
		[EnumMember]
		HistoryInstructions,
		[EnumMember]
		SchemaDefinition,
		[EnumMember]
		System,
		[EnumMember]
		SystemInstructions,
		[EnumMember]
		TranslationInstructions,
	}
}
