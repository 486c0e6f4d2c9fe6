using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureDesign
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;

	/// <summary>
	/// Represents a grouping of logically related basic document types, usually used for categorization in a UI.
	/// </summary>
	/// <remarks>
	/// Basic Document Groups are incredibly simple in the way that they don't actually do anything to the underlying
	/// basic document types.  They're usually used for categorization in a UI or for some other specific use case that
	/// you can think of.
	/// </remarks>
	[DataContract(Name = "BasicDocumentGroup", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class BasicDocumentGroup : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BasicDocumentGroup"/> class.
		/// </summary>
		public BasicDocumentGroup()
		{
			// Name is left null even though the contract marks it required, so the caller must set
			// it before sending.
			this.BasicDocumentTypes = new BasicDocumentTypeCollection();

			this.Description = string.Empty;
		}
		
		/// <summary>
		/// Gets or sets an object's unique identification number that can be used to interact with
		/// the object via the services.
		/// </summary>
		/// <remarks>
		/// This property is ignored for insertions, as ids are always auto-generated and a new
		/// unique id is always returned to the caller via the referenced new instance. Adding a
		/// non-empty id for an insertion will have no effect.
		/// </remarks>
		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name of the basic document group.
		/// </summary>
		[DataMember(Name = "Name", Order = 2, IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets a Notes field for DocumentGroups
		/// </summary>
		[DataMember(Name = "Description", Order = 3, IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets a collection of Basic Document Types in the Basic Document Group.
		/// </summary>
		[DataMember(Name = "BasicDocumentTypes", Order = 4, IsRequired = false)]
		public BasicDocumentTypeCollection BasicDocumentTypes { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		#region ICoreModelConvertible Methods
		/// <summary>
		/// Converts the current object to a new instance of the corresponding
		/// core model type.
		/// </summary>
		/// <returns>
		/// A new instance of the corresponding core model type.
		/// </returns>
		public DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup ConvertToCoreModel()
		{
			// Id is copied even for a new group. The Id remarks say the service ignores it on
			// insert.
			var basicDocumentGroup = new DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup
			{
				Id = this.Id,
				Name = this.Name,
				Description = this.Description,
			};
			// Recreates the type list on this instance if deserialization left it null, so
			// conversion never fails on a missing list.
			if (null == this.BasicDocumentTypes)
				this.BasicDocumentTypes = new BasicDocumentTypeCollection();
			var documentTypes = this.BasicDocumentTypes.ConvertToCoreModel();
			// Appended to the core group's own collection, which the core constructor is expected
			// to create.
			basicDocumentGroup.BasicDocumentTypes.AddRange(documentTypes);
			return basicDocumentGroup;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK
		/// model representation.
		/// </summary>
		/// <param name="coreModelObject">
		/// The core model object to convert from.
		/// </param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Id = coreModelObject.Id;
			this.Name = coreModelObject.Name;
			this.Description = coreModelObject.Description;
			// Neither collection is null-checked here. Types are added to whatever the list
			// already holds, so converting into a reused group duplicates entries.
			this.BasicDocumentTypes.ConvertFromCoreModel(coreModelObject.BasicDocumentTypes);
		}
		#endregion
	}
}
