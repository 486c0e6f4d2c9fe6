using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;

using DalsaTix.Core.Model.Package;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Options for importing a Spa package from stream.
	/// </summary>
	[MessageContract]
	public class SpaPackageImportStreamOptions
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SpaPackageImportStreamOptions"/> class.
		/// </summary>
		public SpaPackageImportStreamOptions()
		{
			// Inconsistent use of a parameterized constructor causes an exception
			// during deserialization because of the OnDeserializing() method.
			Initialize();
		}

		/// <summary>
		/// Spa package import and conflict resolution (overwrite, ignore, rename...) options.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "ok")]
		[MessageHeader]
		public SpaPackageImportOptions SpaPackageImportOptions { get; set; }

		/// <summary>
		/// Session id for uploaded package data.
		/// </summary>
		[MessageHeader]
		public string SessionId { get; set; }

        /// <summary>
        /// When true populate deployment aware preferences if they are not specified in the package.
        /// </summary>
        [MessageHeader]
		public bool PopulateDeployment { get; set; }

        /// <summary>
        /// Spa package data.
        /// </summary>
        [MessageBodyMember]
		public Stream PackageData { get; set; }

		/// <summary>
		/// Initialize an instance of the <see cref="SpaPackageImportStreamOptions"/> class.
		/// </summary>
		private void Initialize()
		{
		}

		/// <summary>
		/// Invoked before the object is deserialized.
		/// </summary>
		/// <param name="context">A context for serialization.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Inconsistent use of a parameterized constructor causes an exception
			Initialize();
		}
	}
}
