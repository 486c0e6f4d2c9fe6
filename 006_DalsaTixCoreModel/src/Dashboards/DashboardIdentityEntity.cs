/*
 * Holds identifying data for dashboards as a data contract: a category identity, a status with a
 * UseStatus flag, design-time and access-type values, a resource identity and search text. Only
 * UseStatus gets an explicit default, set to false by Initialize at construction and again before
 * deserialization; the other members stay null or zero until assigned.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class DashboardIdentityEntity
    {
        public DashboardIdentityEntity()
        {
            Initialize();
        }
        /// <summary>
        /// Sets CategoryIdentity to a new identity holding categoryId and stores status. It skips
        /// Initialize, but UseStatus still starts false as a bool default, so the status only
        /// counts as in use once UseStatus is set to true.
        /// </summary>
        public DashboardIdentityEntity(string categoryId, DashboardStatus status)
        {
            CategoryIdentity = new CategoryIdentity();
            CategoryIdentity.Id = categoryId;
            this.Status = status;
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        [DataMember]
        public DashboardStatus Status
        {
            get;
            set;
        }

        [DataMember]
        public bool UseStatus
        {
            get;
            set;
        }

        [DataMember]
        public bool IsDesignTime
        {
            get;
            set;
        }

        [DataMember]
        public Int16 AccessType
        {
            get;
            set;
        }
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }
        [DataMember]
        public string SearchText { get; set; }

        private void Initialize()
        {
            // DO NOT USE PROPERTIES UNLESS ALL PROPERTIES INSIDE HAVE BEEN INITIALIZED
            UseStatus = false;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
