using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// InsightIdentity applies to the FormProperties.
		/// Only Standard and Responsive forms support Insight.
		/// All other form types do not support Insights as they are an embedded component in those view types.
	/// </summary>
	[DataContract]
	public class InsightIdentity
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InsightIdentity"/> class.
		/// </summary>
		public InsightIdentity()
		{
			// Both the constructor and deserialization go through Initialize.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the name of the form to load.  If supplying a Url, this value is ignored.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public string Name { get; set; }
		
		/// <summary>
		/// Gets or sets the URL to load.  If a name is supplied, this value is ignored.
		/// </summary>
		/// <value>The URL.</value>
		[DataMember]
		[SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "OK")]
		public string Url { get; set; }
		
		/// <summary>
		/// Gets or sets the type of form to load in the insight panel.  Only Textual and Portal Form types are supported.
		/// </summary>
		/// <value>The type of the item.</value>
		[DataMember]
		public InsightItemType ItemType { get; set; }

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// ItemType goes through Convert.ToString with the invariant culture, giving the enum's
			// text. A null Name or Url prints as empty text.
			return string.Format(CultureInfo.InvariantCulture, "Name:{0}, Url:{1}, ItemType:{2}", Name, Url, Convert.ToString(ItemType, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Sets nothing, so a deserialized instance keeps type defaults for members absent from the
		/// payload: null strings and the zero value of ItemType.
		/// </summary>
		private void Initialize()
		{
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		[OnSerializing]
		private void OnSerializing(StreamingContext context)
		{
		}
	}
}
