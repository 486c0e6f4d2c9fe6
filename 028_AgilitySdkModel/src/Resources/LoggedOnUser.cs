using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// holds information about logon user 
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LoggedOnUserCollection")]
    public class LoggedOnUserCollection : BaseCollection<LoggedOnUser, DalsaTix.Core.Model.Resources.LoggedOnUser>
    {
    }

    /// <summary>
    /// holds information about logon user
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "LoggedOnUser")]
    public class LoggedOnUser : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.LoggedOnUser>
    {
        /// <summary>
        /// ResourceIdentity class
        /// Equivalent Resource Name
        /// </summary>
        [DataMember(Name = "Resource", Order = 1, IsRequired = false)]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// NT Domain User Name used to log the user
        /// </summary>
        [DataMember(Name = "UserId", Order = 2, IsRequired = false)]
        public string UserId { get; set; }

        /// <summary>
        /// session Id of the user
        /// </summary>
        [DataMember(Name = "SessionId", Order = 3, IsRequired = false)]
        public string SessionId { get; set; }

        /// <summary>
        /// Origin of Login For web login this is serialized instance of LogOnProtocol class
        /// </summary>
        [DataMember(Name = "LogOnProtocol", Order = 4, IsRequired = false)]
        public LogOnProtocol LogOnProtocol { get; set; }

        /// <summary>
        /// last active time
        /// </summary>
        [DataMember(Name = "LastActiveTime", Order = 5, IsRequired = false)]
        public DateTime? LastActiveTime { get; set; }

        /// <summary>
        /// last access time
        /// </summary>
        [DataMember(Name = "LastAccessTime", Order = 6, IsRequired = false)]
        public DateTime? LastAccessTime { get; set; }

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible Mapping

        /// <summary>
        /// Core Object Mapping - To Convert SDK object into Core object
        /// </summary>
        /// <returns>Returns Object of DalsaTix.Core.Model.Resources.LoggedOnUser</returns>
        public DalsaTix.Core.Model.Resources.LoggedOnUser ConvertToCoreModel()
        {
            // Resource and LogOnProtocol are dereferenced without a null check, so a user missing
            // either one throws here. The core model receives the resource name, id and type.
            DalsaTix.Core.Model.Resources.LoggedOnUser coreModelObject = new DalsaTix.Core.Model.Resources.LoggedOnUser()
            {
                ResourceName = this.Resource.ConvertToCoreModel().Name,
                ResourceId = this.Resource.Id,
                ResourceType = (DalsaTix.Core.Model.Enumerations.ResourceType)this.Resource.ResourceType,
                NTName = this.UserId,
                SessionId = this.SessionId,
                LogOnProtocol = this.LogOnProtocol.ConvertToCoreModel(),
                LastActiveTime = this.LastActiveTime,
                LastAccessTime = this.LastAccessTime
            };

            return coreModelObject;
        }

        /// <summary>
        /// Core Object Mapping - To Convert Core object into SDK object
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Resources.LoggedOnUser object</param>
        /// <returns>void</returns>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.LoggedOnUser coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A new identity is built from the core name, id and type, with the type narrowed to
            // short, so the core value must fit in a short.
            this.Resource = new ResourceIdentity()
            {
                Name = coreModelObject.ResourceName,
                Id = coreModelObject.ResourceId,
                ResourceType = (short)coreModelObject.ResourceType
            };
            this.UserId = coreModelObject.NTName;
            this.SessionId = coreModelObject.SessionId;
            // A fresh LogOnProtocol is always created, so any earlier value is replaced even when
            // the core protocol is null.
            this.LogOnProtocol = new Resources.LogOnProtocol();
            this.LogOnProtocol.ConvertFromCoreModel(coreModelObject.LogOnProtocol);
            this.LastActiveTime = coreModelObject.LastActiveTime;
            this.LastAccessTime = coreModelObject.LastAccessTime;
        }
        #endregion
    }
}
