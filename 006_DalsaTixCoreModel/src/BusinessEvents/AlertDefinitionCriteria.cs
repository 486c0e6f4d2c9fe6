/*
 * Serializable data contract for one criterion of an alert definition; every property is a plain,
 * unvalidated data member.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContract]
    public class AlertDefinitionCriteria
    {
        #region Constructors
        #endregion

        #region Public Properties

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string DataId { get; set; }

        [DataMember]
        public string DataName { get; set; }

        [DataMember]
        public Int16 Function { get; set; }

        [DataMember]
        public string Operator { get; set; }

        /// <summary>
        /// Declared as object, so DataContractSerializer must know the runtime type of any assigned
        /// value to serialize it.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        #endregion
    }
}
