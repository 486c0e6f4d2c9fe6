using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture.Import
{
	#region ResourceMailExtension

	/// <summary>
	///  Represents a mapping from a particular file extension to a resource identity, defined for an email import source.  This type is used during 
	/// instantiation of the type to determine where resources should be imported to when they are encountered. Duplicates of a resource identity are permitted
	/// with unique file extensions.
	/// </summary>
	[DataContract]
	public class ResourceMailExtension
	{
        /// <summary>
        /// Both members start non-null so callers building a mapping in code can set them without a
        /// null check; deserialization bypasses this constructor.
        /// </summary>
        public ResourceMailExtension()
        {
            this.Resource = new ResourceIdentity();
            // An empty extension is a valid value here and is not filtered out, so a matching rule
            // must decide what it matches.
            this.Extension = string.Empty;
        }

        /// <summary>
        ///  Gets or sets the resource that should be associated with the file extension.
        /// </summary>
        [DataMember]
		public ResourceIdentity Resource { get; set; }
        /// <summary>
        ///  Gets or sets the file extension that should be associated with the resource in the base class.  This extension will be checked against attachments
        /// in an email message as well as individual files inside of zip files provided by the user.
        /// </summary>
        [DataMember]
		public string Extension { get; set; }
    }
	#endregion ResourceMailExtension

	#region ResourceMailExtensionCollection

	/// <summary>
	///  This class acts as a collection of <see cref="DalsaTix.Core.Model.Capture.Import.ResourceMailExtension"/> types used to define the associations between resources
	/// and file extensions to use when an email import source encounters a file with a matching extension.  Duplicates of a resource are permitted with unique file extensions.
	/// </summary>
	[CollectionDataContract]
	public class ResourceMailExtensionCollection : BaseCollection<ResourceMailExtension>
	{
		/// <summary>
		/// Constructs a new instance of ResourceMailExtensionCollection.
		/// </summary>
		public ResourceMailExtensionCollection()
		{
		}
    }
#endregion ResourceMailExtensionCollection
}
