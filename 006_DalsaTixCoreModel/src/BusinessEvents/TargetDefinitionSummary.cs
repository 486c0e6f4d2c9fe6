/*
 * Serializable summary of a target definition that holds its identity, description and
 * last-modification details, with no behaviour beyond an empty constructor.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContract]
    public class TargetDefinitionSummary
    {
        #region Constructors

        public TargetDefinitionSummary()
        {
        }

        #endregion

        #region Propeties

        [DataMember]
        public TargetDefinitionIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// A DateTime, not nullable, so an unset value serializes as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        #endregion
    }
}
