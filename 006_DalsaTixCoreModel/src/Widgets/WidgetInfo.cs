using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Widgets
{
	/// <summary>
	/// The widget info class.
	/// </summary>
	[DataContract]
    public class WidgetInfo
    {
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		[DataMember]
        public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember]
        public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember]
        public string Description { get; set; }

		/// <summary>
		/// Gets or sets the icon XML.
		/// </summary>
		[DataMember]
        public string IconXml { get; set; }

		/// <summary>
		/// Gets or sets the assembly URL.
		/// </summary>
		[DataMember]
        public Uri AssemblyUrl { get; set; }

		/// <summary>
		/// Gets or sets the assembly name.
		/// </summary>
		[DataMember]
        public string AssemblyName { get; set; }

		/// <summary>
		/// Gets or sets the parent TypeID.
		/// </summary>
		[DataMember]
        public string ParentTypeId { get; set; }

		/// <summary>
		/// Gets or sets the type name.
		/// </summary>
		[DataMember]
        public string TypeName { get; set; }

        /// <summary>
        /// Gets or sets the configuration XML.
        /// </summary>
        [DataMember]
        public string ConfigurationXml { get; set; }

    }
}
