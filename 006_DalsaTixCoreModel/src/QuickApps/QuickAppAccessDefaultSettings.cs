using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    ///  This class holds the default access settings of a Quick app.
    /// </summary>
    [DataContract]
    public class QuickAppAccessDefaultSettings
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppAccessDefaultSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets who can use quick app
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection WhoCanUseQuickApp { get; set; }

        /// <summary>
        /// Gets or sets who can modify quick app
        /// </summary>
        [DataMember]
        public ResourceAccessCollection WhoCanModifyQuickApp { get; set; }

        /// <summary>
        /// Gets or sets whether to allow access permissions to be modified or not
        /// </summary>
        [DataMember]
        public bool AllowAccessPermissionsToBeModified { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            this.WhoCanModifyQuickApp = new ResourceAccessCollection();
            this.WhoCanUseQuickApp = new ResourceIdentityCollection();
            // A payload that omits this flag yields true, not the bool default false.
            this.AllowAccessPermissionsToBeModified = true;
        }

        /// <summary>
        /// Sets the default access settings for the view
        /// </summary>
        /// <param name="resourceIdentity">Resource Identity instance</param>
        /// <param name="isWhoCanUseQuickApp">Flag indicates whether the specified Resource Identity describes
        /// Who can use view(true) or Who can modify view(false)</param>
        public void SetDefaultAccessSettings(ResourceIdentity resourceIdentity, bool isWhoCanUseQuickApp)
        {
            // resourceIdentity is not read on this branch, so null is accepted here. Each call
            // appends another full-control Everyone entry, and nothing checks whether one is
            // already present.
            if (!isWhoCanUseQuickApp)
            {
                // Fill the Who can Modify view section with 'Every one' containing all rights.
                ResourceAccess resourceAccess = new ResourceAccess();
                // Built from constants, not from the argument, so the entry is the same on every
                // call.
                resourceAccess.ResourceIdentity = new ResourceIdentity();
                resourceAccess.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
                resourceAccess.ResourceIdentity.Name = "Everyone";
                resourceAccess.ResourceIdentity.ResourceType = ResourceType.GroupOfWorkers;
                resourceAccess.AccessType = AccessType.MaintenanceAccess;
                resourceAccess.PermissionType = PermissionType.FullControl;
                this.WhoCanModifyQuickApp.Add(resourceAccess);
            }

            if (isWhoCanUseQuickApp)
            {
                // The null check applies only on the branch that uses the identity.
                ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
                // A new instance holding only Id, Name and ResourceType is stored, so later
                // changes to the caller's object do not reach this list.
                ResourceIdentity r = new ResourceIdentity();
                r.Id = resourceIdentity.Id;
                r.Name = resourceIdentity.Name;
                r.ResourceType = resourceIdentity.ResourceType;

                this.WhoCanUseQuickApp.Add(r);
            }
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Rebuilds the empty collections and the true flag before members are read, since the
            // constructor is not run on deserialization.
            this.Initialize();
        }
    }
}
