using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// PageProperties identity
	/// </summary>
	public class PagePropertiesIdentity
	{
		#region Constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public PagePropertiesIdentity()
		{
			// Id starts empty and SystemProperties starts as an empty collection, so callers and
			// ToString never meet null members on a new instance.
			Id = string.Empty;
			SystemProperties = new FieldSystemPropertyIdentityCollection();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Id
		/// </summary>
		[DataMember]
		public string Id { get; set; }

		/// <summary>
		/// System properties to request
		/// </summary>
		[DataMember]
		public FieldSystemPropertyIdentityCollection SystemProperties { get; set; }
		#endregion

		#region Public Methods
		/// <summary>
		/// To string
		/// </summary>
		/// <returns>Text describing the id and the system properties</returns>
		public override string ToString()
		{
			// Invariant culture keeps the text the same on every server locale.
			return string.Format(CultureInfo.InvariantCulture, "Id:{0}, SystemProperties:{1}", Id, Convert.ToString(SystemProperties, CultureInfo.InvariantCulture));
		}
		#endregion
	}
}
