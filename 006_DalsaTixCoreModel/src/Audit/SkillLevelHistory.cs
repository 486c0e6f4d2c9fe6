/*
 * Records one change to a resource's skill level: the resource, who made the change, the related
 * process, when it happened and a comment. The constructor and the deserialization hook share
 * Initialize, so the three identity members start as empty objects on either path, while
 * DateModified and Comment keep their defaults until set.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Audit
{
    [DataContract]
    public class SkillLevelHistory
    {

        #region === [ Constructors/Destructors ] =========================================

        public SkillLevelHistory()
        {
            this.Initialize();
        }


        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public ResourceIdentity Identity { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public DateTime DateModified { get; set; }

        [DataMember]
        public string Comment { get; set; }

        private void Initialize()
        {
            Identity = new ResourceIdentity();
            LastModifiedBy = new ResourceIdentity();
            Process = new ProcessIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This hook runs before member values are read because DataContractSerializer skips
            // the constructor, so identities missing from the payload stay as empty objects
            // instead of null.
            Initialize();
        }

        #endregion
    }
}
