/*
 * Carries one email attachment (name, MIME type and raw bytes) as a data contract and converts it
 * to and from the core model's EmailAttachment. The collection type declared at the end groups
 * these items, and EmailInfo2 converts attachments through it.
 */
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Email
{
    /// <summary>
    /// The contract Name and Namespace, together with each DataMember Name and Order, fix the
    /// serialized shape, so changing any of them changes what existing clients send and receive.
    /// </summary>
    [DataContract(Name = "EmailAttachment2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmailAttachment2 : IExtensibleDataObject,
         Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailAttachment>
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members from a newer contract that this type does not know, so they survive a
        /// deserialize and serialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<EmailAttachment> Members

        public DalsaTix.Core.Model.Email.EmailAttachment ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Email.EmailAttachment ret = new DalsaTix.Core.Model.Email.EmailAttachment();
            ret.MimeType = MimeType;
            ret.Name = Name;
            // When Data is null, the core object's Attachment keeps whatever its constructor set.
            if (Data != null)
            {
                ret.Attachment = Data;
            }
            return ret;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailAttachment coreModelObject)
        {
            if (coreModelObject != null)
            {
                MimeType = coreModelObject.MimeType;
                Name = coreModelObject.Name;
                // Only a byte array is accepted, and any other Attachment object leaves Data
                // unchanged. The array reference is shared, not copied, so changes to its bytes
                // are seen on both sides.
                if (coreModelObject.Attachment != null && coreModelObject.Attachment is byte[])
                {
                    Data = ((byte[])coreModelObject.Attachment);
                }
            }
        }

        #endregion

        #region class properties

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }
        [DataMember(Name = "Data", Order = 2, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
            Justification="required")]
        public byte[] Data
        {
            get;
            set;
        }

        [DataMember(Name = "MimeType", Order = 3, IsRequired = false)]
        public string MimeType
        {
            get;
            set;
        }

        #endregion
    }

    [CollectionDataContract(Name = "EmailAttachment2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmailAttachment2Collection :
        BaseCollection<EmailAttachment2, DalsaTix.Core.Model.Email.EmailAttachment>
    {
    }
}
