/*
 * Serializable display settings for one variable: its identity, string display settings, min and
 * max bounds as strings and as nullable dates, decimal precision, label text and time and secure
 * flags.
 */
namespace DalsaTix.Core.Model.Variables
{
	#region Using Directives

	using System;
	using System.Runtime.Serialization;

	#endregion Using Directives

	[DataContract]
	public class VariableDisplayProperties
	{
		#region Constructors

		public VariableDisplayProperties()
		{
			this.Initialize();
		}

		#endregion Constructors

		#region Properties

		[DataMember]
		public VariableIdentity VariableIdentity { get; set; }

		[DataMember]
		public StringVariableDisplayProperties StringVariableDisplayProperties { get; set; }

		[DataMember]
		public string MinValue { get; set; }

		[DataMember]
		public string MaxValue { get; set; }

		[DataMember]
		public DateTime? MinDate { get; set; }

		[DataMember]
		public DateTime? MaxDate { get; set; }

		[DataMember]
		public Int32 DecimalPrecision { get; set; }

		[DataMember]
		public string LabelText { get; set; }

		[DataMember]
		public bool ShowTime { get; set; }

		[DataMember]
		public bool IsSecure { get; set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Only the two nested objects are created; bounds, label and flags keep their type
		/// defaults, so MinDate and MaxDate start as null.
		/// </summary>
		private void Initialize()
		{
			this.VariableIdentity = new VariableIdentity();
			this.StringVariableDisplayProperties = new StringVariableDisplayProperties();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}

		/// <summary>
		/// DataContract deserialization does not run the constructor, so the nested objects are
		/// created here first.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion Methods
	}
}
