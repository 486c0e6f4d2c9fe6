using DalsaTix.Core.Model.Enumerations;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to hold an Id, Name and Type of an Object or Control.
	/// </summary>
	[DataContract]
	public class ControlIdentity
	{
		/// <summary>
		/// Initializes a new empty instance of ControlIdentity class.
		/// </summary>
		public ControlIdentity()
		{
			// Leaves both strings null and ControlType at its enum's zero value.
			Initialize();
		}

		/// <summary>
		/// Initializes a new ControlIdentity class with given Id and Name.
		/// </summary>
		/// <param name="controlId">The Object or Control GUID.</param>
		/// <param name="controlName">The Object or Control display name.</param>
		public ControlIdentity(string controlId, string controlName)
		{
			// ControlId has no DataMember, so it is never serialized. After deserialization it is
			// null, while ControlName and ControlType come from the payload.
			ControlId = controlId;
			ControlName = controlName;
		}

		/// <summary>
		/// GUID of Object or Control
		/// </summary>
		public string ControlId { get; set; }

		/// <summary>
		/// Gets or Sets Display Name of Object or Control
		/// </summary>
		[DataMember]
		public string ControlName { get; set; }

		/// <summary>
		/// Gets or Sets Control Type Viewer or Processor
		/// </summary>
		[DataMember]
		public ParameterSource ControlType { get; set; }
		#region Private

		private void Initialize()
		{
		}
		#endregion
		/// <summary>
		/// Gets a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Invariant culture keeps the text the same under any thread culture. Null members
			// print as empty, as in "ControlId:, ControlName:".
			return string.Format(CultureInfo.InvariantCulture, "ControlId:{0}, ControlName:{1}", ControlId, ControlName);
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
