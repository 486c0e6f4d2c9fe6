/*
 * Represents one source control entry for the service contract and converts it to and from the
 * core item. The constructor gives identity, resource id, xml and comment non-null starting
 * values, so a newly built item can be converted at once. ConvertToCoreModel still checks the two
 * nested identities for null, since callers or the serializer can replace them with null. Nested
 * identities go through their own conversion methods, and the type is carried as an Int16 that is
 * cast to and from the core enumeration.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.SourceControl;
using System.ServiceModel;
using Agility.Sdk.Model.Resources;
namespace Agility.Sdk.Model.SourceControl
{
    /// <summary>
    /// Represents an item in SourceControl.
    /// </summary>
    [DataContract(Name = "SourceControlItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceControlItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SourceControl.SourceControlItem>
    {
        #region Constructors
        /// <summary>
        /// DataContractSerializer does not run this constructor when deserializing, so these
        /// defaults apply only to items built in code.
        /// </summary>
        public SourceControlItem()
        {
            this.Identity = new SourceControlItemIdentity();
            this.ItemXml = string.Empty;
            this.Comment = string.Empty;
            this.ResourceId = new ResourceIdentity();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the identity of the item.
        /// </summary> 
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public SourceControlItemIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the xml of the item.
        /// </summary>
        [DataMember(Name = "ItemXml", Order = 1, IsRequired = false)]       
        public string ItemXml { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        [DataMember(Name = "Type", Order = 2, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// Gets or sets the comment for the item.
        /// </summary>
        [DataMember(Name = "Comment", Order = 3, IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the identity of the resource which owns the item.
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 4, IsRequired = false)]
        public ResourceIdentity ResourceId { get; set; }
        #endregion
        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.SourceControl.SourceControlItem ConvertToCoreModel()
        {
            // The Type cast does no range check: an Int16 of, say, 7 becomes enumeration value 7
            // whether or not that value is defined.
            DalsaTix.Core.Model.SourceControl.SourceControlItem sourceControlItem = new DalsaTix.Core.Model.SourceControl.SourceControlItem()
            {
                Identity = Identity != null ? Identity.ConvertToCoreModel() : null,
                ItemXml = ItemXml,
                Type = (DalsaTix.Core.Model.Enumerations.SourceControlItemType)Type,
                Comment = Comment,
                ResourceId = ResourceId != null ? ResourceId.ConvertToCoreModel() : null
            };
            return sourceControlItem;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.SourceControl.SourceControlItem coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core identity is null the current Identity is kept, which for a new item is
            // the empty one from the constructor rather than null.
            if (coreModelObject.Identity != null)
            {
                Identity = new SourceControlItemIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.ResourceId != null)
            {
                ResourceId = new ResourceIdentity();
                ResourceId.ConvertFromCoreModel(coreModelObject.ResourceId);
            }
            ItemXml = coreModelObject.ItemXml;
            // This is an unchecked narrowing cast, so the core enumeration values are expected to
            // fit in the Int16 range.
            Type = (Int16)coreModelObject.Type;
            Comment = coreModelObject.Comment;
        }
        #endregion
    }
}
