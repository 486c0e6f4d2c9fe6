using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Events
{
	/// <summary>
	/// Class to identify Form Action Name, Id, Type.
	/// </summary>
	[DataContract]
	public class FormActionIdentity
	{
		/// <summary>
		/// Initializes a new instance of FormActionIdentity class.
		/// </summary>
		public FormActionIdentity()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of FormActionIdentity class.
		/// </summary>
		/// <param name="formActionIdentity">Other FormActionIdentity Instance to copy data from.</param>
		public FormActionIdentity(FormActionIdentity formActionIdentity)
		{
			// A null source throws before any member is copied. Strings are immutable, so sharing
			// Id and Name with the source is harmless.
			ArgumentValidator.ValidateForNotNull("formActionIdentity", formActionIdentity);
			Id = formActionIdentity.Id;
			Name = formActionIdentity.Name;
			ActionType = formActionIdentity.ActionType;
		}

		#region Public
		/// <summary>
		/// Gets or Sets Identity for FormAction.
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// Gets or Sets name for FormAction.
		/// </summary>
		[DataMember]
		public string Name { get; set; }
		/// <summary>
		/// Gets or Sets Action Type for FormAction.
		/// </summary>
		[DataMember]
		public FormActionType ActionType { get; set; }


		/// <summary>
		/// Gets a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Convert.ToString gives the enum member's name, or its number if the value is
			// undefined. Invariant culture keeps the output stable, and null Id or Name print as
			// empty.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}, ActionType:{2}", Id, Name, Convert.ToString(ActionType, CultureInfo.InvariantCulture));
		}

		#endregion

		#region Private

		private void Initialize()
		{

		}

		/// <summary>
		/// Deserialization skips the constructor, so this hook runs Initialize instead. Members
		/// missing from the payload keep their defaults.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion
	}
}
