using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// A component in the Forms subsystem entity model.
	/// </summary>
	[DataContract]
	public class CssClass
	{
        /// <summary>
        /// Gets or sets the name of the css class.
        /// </summary>
        /// <value>The name of the css class.</value>
        [DataMember]
        public string ClassName { get; set; }
    }   
}
