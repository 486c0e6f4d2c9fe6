/*
 * Carries an access control list type across the SDK data contract as a plain short. It converts
 * that value to and from the core model's AclInfo by numeric cast to and from the core AclType
 * enumeration.
 */
using System.Xml.Schema;
using System.Runtime.Serialization;

using Agility.Sdk.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Defines access control list details for the processes.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AclInfo : IExtensibleDataObject
    {
        [DataMember(
            Name = "AclType",
            Order = 1,
            IsRequired = false)]
        public short AclType { get; set; }


        /// <summary>
        /// Holds members the serializer received but this contract does not declare, so they
        /// survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        public DalsaTix.Core.Model.Processes.AclInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.AclInfo coreAclInfo = new DalsaTix.Core.Model.Processes.AclInfo();
            // The explicit cast keeps the numeric value as is, so a short with no matching
            // enumeration member passes through unchecked.
            coreAclInfo.AclType = (DalsaTix.Core.Model.Enumerations.AclType)this.AclType;
            return coreAclInfo;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.AclInfo coreModelObject)
        {
            // A null core object throws here before AclType is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AclType = (short)coreModelObject.AclType;
        }
    }
}
