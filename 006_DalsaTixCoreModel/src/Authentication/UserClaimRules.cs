/*
 * Holds the list of claim rules plus default identities for a worker group, a category and a
 * working category, and a process identity. Explicit contract names and Order values fix the
 * element names and their sequence on the wire. Initialize creates the list and the three default
 * identities on construction and before deserialization, while OnResourceAddedProcess is left
 * null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class UserClaimRules
    {
        #region === [ Constructors/Destructors ] =========================================
        public UserClaimRules()
        {
            Initialize();
        }
        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        /// <summary>
        /// IsRequired = true makes DataContractSerializer reject a payload that lacks any of these
        /// five members. As a result, the values from Initialize matter mainly for objects built in
        /// code.
        /// </summary>
        [DataMember(Name = "Rules", Order = 1, IsRequired = true)]
        public UserClaimRuleCollection Rules { get; set; }

        [DataMember(Name = "DefaultWorkerGroup", Order = 2, IsRequired = true)]
        public ResourceIdentity DefaultWorkerGroup { get; set; }

        [DataMember(Name = "DefaultCategory", Order = 3, IsRequired = true)]
        public CategoryIdentity DefaultCategory { get; set; }

        [DataMember(Name = "DefaultWorkingCategory", Order = 4, IsRequired = true)]
        public CategoryIdentity DefaultWorkingCategory { get; set; }

        /// <summary>
        /// Unlike the other members, this one has no default from Initialize, so it is null on a
        /// newly constructed object.
        /// </summary>
        [DataMember(Name = "OnResourceAddedProcess", Order = 5, IsRequired = true)]
        public ProcessIdentity OnResourceAddedProcess { get; set; }

        private void Initialize()
        {
            Rules = new UserClaimRuleCollection();
            DefaultWorkerGroup = new ResourceIdentity();
            DefaultCategory = new CategoryIdentity();
            DefaultWorkingCategory = new CategoryIdentity();
        }

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
