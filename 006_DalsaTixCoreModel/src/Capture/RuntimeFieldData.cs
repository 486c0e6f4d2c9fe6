using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture.Formatting;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	///     A class encompasing an instance of a single field.
	/// </summary>
	[DataContract]
	public class RuntimeFieldData : RuntimeField
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldData" /> class.
		/// </summary>
		public RuntimeFieldData()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldData" /> class.
		/// </summary>
		/// <param name="fieldDataCopy">The field data copy.</param>
		public RuntimeFieldData(RuntimeFieldData fieldDataCopy)
		{
			ArgumentValidator.ValidateForNotNull("fieldDataCopy", fieldDataCopy);
			Initialize();
			// This is a shallow copy of the listed properties. Table is the same object as in the
			// source, so changes to it show in both. RuntimeFieldValidationData,
			// RuntimeFormattingResult and AlwaysValid are not copied and keep their defaults.
			Id = fieldDataCopy.Id;
			Value = fieldDataCopy.Value;
			Confidence = fieldDataCopy.Confidence;
			DateValue = fieldDataCopy.DateValue;
			DoubleValue = fieldDataCopy.DoubleValue;
			ErrorDescription = fieldDataCopy.ErrorDescription;
			ExtractionConfident = fieldDataCopy.ExtractionConfident;
			ForcedValid = fieldDataCopy.ForcedValid;
			ForcedValidDescription = fieldDataCopy.ForcedValidDescription;
			IsFolder = fieldDataCopy.IsFolder;
			IsReadOnly = fieldDataCopy.IsReadOnly;
			Inherited = fieldDataCopy.Inherited;
			Name = fieldDataCopy.Name;
			NumKeyStrokes = fieldDataCopy.NumKeyStrokes;
			PageIndex = fieldDataCopy.PageIndex;
			Valid = fieldDataCopy.Valid;
			ValidValue = fieldDataCopy.ValidValue;
			Verified = fieldDataCopy.Verified;
			FieldType = fieldDataCopy.FieldType;
			Table = fieldDataCopy.Table;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RuntimeFieldData" /> class.
		/// </summary>
		/// <param name="field">The field.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "field",
			Justification = "required")]
		public RuntimeFieldData(Field field)
		{
			// Unlike the copy constructor, this one leaves ForcedValidDescription unset, because
			// it is not taken from Field.
			ArgumentValidator.ValidateForNotNull("field", field);
			Initialize();
			Id = field.Id;
			Value = field.Value;
			Confidence = field.Confidence;
			DateValue = field.DateValue;
			DoubleValue = field.DoubleValue;
			ErrorDescription = field.ErrorDescription;
			ExtractionConfident = field.ExtractionConfident;
			ForcedValid = field.ForcedValid;
			// Field exposes these two flags under lower-case names.
			IsFolder = field.isFolder;
			IsReadOnly = field.isReadOnly;
			Inherited = field.Inherited;
			Name = field.Name;
			NumKeyStrokes = field.NumKeyStrokes;
			PageIndex = field.PageIndex;
			Valid = field.Valid;
			ValidValue = field.ValidValue.ToString();
			Verified = field.Verified;
			// The field type is stored as its short value so it can travel through the data
			// contract. Its meaning depends on Field.Type's enum values.
			FieldType = (short) field.Type;
			// Table is wrapped in a new RuntimeTableField rather than shared with the source
			// Field.
			Table = new RuntimeTableField(field.Table);
		}

		/// <summary>
		/// Gets or sets the confidence.
		/// </summary>
		/// <value>The confidence.</value>
		[DataMember]
		public double Confidence { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="RuntimeFieldData"/> is inherited.
		/// </summary>
		/// <value>
		///   <c>true</c> if inherited; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Inherited { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is folder.
		/// </summary>
		[DataMember]
		public bool IsFolder { get; set; }

		/// <summary>
		///     Gets or sets a value indicating whether this <see cref="RuntimeField" /> is read only.
		/// </summary>
		[DataMember]
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets or sets NumKeyStrokes value.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Num",
			Justification = "required")]
		[SuppressMessage(
			"Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "KeyStrokes",
			Justification = "required")]
		[DataMember]
		public int NumKeyStrokes { get; set; }

		/// <summary>
		/// Gets or sets the Table value.
		/// </summary>
		[DataMember]
		public RuntimeTableField Table { get; set; }

		/// <summary>
		/// Gets or sets the FieldType value.
		/// </summary>
		[DataMember]
		public short FieldType { get; set; }

		/// <summary>
		/// Gets or sets the valid value.
		/// </summary>
		/// <value>The valid value.</value>
		[DataMember]
		public string ValidValue { get; set; }

		/// <summary>
		/// Gets or sets the date value.
		/// </summary>
		/// <value>The date value.</value>
		[DataMember]
		public DateTime? DateValue { get; set; }

		/// <summary>
		/// Gets or sets the double value.
		/// </summary>
		/// <value>The double value.</value>
		[DataMember]
		public double? DoubleValue { get; set; }

		/// <summary>
		/// Gets or sets the error description.
		/// </summary>
		/// <value>The error description.</value>
		[DataMember]
		public string ErrorDescription { get; set; }

		/// <summary>
		///     Gets a value indicating whether this <see cref="RuntimeField" /> is confident.
		/// </summary>
		[DataMember]
		public bool ExtractionConfident { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [forced valid].
		/// </summary>
		/// <value><c>true</c> if [forced valid]; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool ForcedValid { get; set; }

		/// <summary>
		/// Gets or sets the forced valid description.
		/// </summary>
		/// <value>The forced valid description.</value>
		[DataMember]
		public string ForcedValidDescription { get; set; }

		/// <summary>
		/// Gets or sets the index of the page.
		/// </summary>
		/// <value>The index of the page.</value>
		[DataMember]
		public int PageIndex { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is valid.
		/// </summary>
		/// <value><c>true</c> if [valid]ity; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool Valid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Field" /> is verified.
		/// </summary>
		/// <value><c>true</c> if verified; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool Verified { get; set; }

		/// <summary>
		/// Gets or sets the runtime field validation data.
		/// </summary>
		/// <value>The runtime field validation data.</value>
		[DataMember]
		public RuntimeFieldValidationData RuntimeFieldValidationData { get; set; }

		/// <summary>
		/// Gets or sets the runtime formatting results.
		/// </summary>
		/// <value>The Runtime Formatting Result data.</value>
		[DataMember]
		public FormattingResult RuntimeFormattingResult { get; set; }

		/// <summary>
		///     Gets or sets a value indicating whether this <see cref="RuntimeField" /> is validated.
		/// </summary>
		/// <value><c>true</c> if always valid; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool AlwaysValid { get; set; }

		/// <summary>
		/// Gets the system property value.
		/// </summary>
		/// <param name="systemPropertyId">The system property id.</param>
		/// <returns>Returns the value of system property.</returns>
		public object GetSystemPropertyValue(string systemPropertyId)
		{
			object objectValue = null;
			var flag = false;
			// The lookup is an exact, case-sensitive string match against fixed ids. An unknown,
			// null or differently cased id returns null, the same as a known property whose value
			// is null. Callers therefore cannot tell the two apart. Value-type properties come
			// back boxed.
			switch (systemPropertyId)
			{
				case "F938266C4CC640FC8C289D1FE732CD3E":
					objectValue = Id;
					flag = true;
					break;
				case "AC1929D2A30444979E0E2205BCC5F533":
					objectValue = Name;
					flag = true;
					break;
				case "D0D4F7EB416C4E91BD8A10FC805D5390":
					objectValue = ErrorDescription;
					flag = true;
					break;
				case "079B5DD225E94E1FA058999481DE8023":
					objectValue = Confidence;
					flag = true;
					break;
				case "384FA246ECF1459AADB808396B01E9A7":
					objectValue = ExtractionConfident;
					flag = true;
					break;
				case "524C9361F40F47B299F0C2D02AE388DC":
					objectValue = ForcedValid;
					flag = true;
					break;
				case "5B83535412F142669762C8C08CFE690F":
					objectValue = Valid;
					flag = true;
					break;
				case "037EE38EF08F48B485DD62F0214E5C34":
					objectValue = Verified;
					flag = true;
					break;
				case "7C873B47BBD14B4EA4D63FAE3236808F":
					objectValue = ForcedValidDescription;
					flag = true;
					break;
			}

			if (!flag)
			{
				return null;
			}

			return objectValue;
		}

		/// <summary>
		/// Initializes the specified required instance for this type.
		/// </summary>
		private void Initialize()
		{ }

		/// <summary>
		/// Called when [deserializing].
		/// </summary>
		/// <param name="context">The context.</param>
		[OnDeserializing]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "context is passed by .net")]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContract deserialization skips constructors, so this is where a deserialized
			// instance runs the same setup as a constructed one.
			Initialize();
		}
	}
}
