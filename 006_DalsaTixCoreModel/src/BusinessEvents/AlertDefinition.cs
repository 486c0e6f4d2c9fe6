/*
 * Holds an alert's settings as a data contract: its identity, the event it watches, an extra
 * filter-criteria collection, its condition and value, frequency, function, process and audit
 * fields. Name and Id are not stored separately; they read and write through the Identity object.
 * EventId likewise goes through EventDefinitionIdentity. Those nested objects must therefore exist
 * before any of these members is touched. Initialize creates them, and it runs both from the
 * constructor and before data-contract deserialization, which does not call constructors.
 */
using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContractAttribute]
    public class AlertDefinition
    {
        #region Constructors

        /// <summary>
        /// Instantiates the class.
        /// </summary>
        public AlertDefinition()
        {
            this.Initialize();
        }

        #endregion

        #region DataMembers

        [DataMember]
        public AlertDefinitionIdentity Identity { get; set; }

        [DataMember]
        public AlertDefinitionCriteriaCollection AdditionalFilterCriteria { get; set; }

        [DataMember]
        public string AlertCondition { get; set; }

        [DataMember]
        public object AlertValue { get; set; }

        [DataMember]
        public string CategoryId { get; set; }

        [DataMember]
        public bool CreateNewJob {get; set;}

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string FieldId { get; set; }

        [DataMember]
        public short Frequency { get; set; }

        [DataMember]
        public short Function { get; set; }

        [DataMember]
        public string GeneratedSql { get; set; }

        [DataMember]
        public string LastModifiedBy { get; set; }

        [DataMember]
        public string LastModifiedById { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// A get or set goes to Identity.Name, so it throws a NullReferenceException if Identity
        /// has been set to null.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                return this.Identity.Name;
            }
            set
            {
                this.Identity.Name = value;
            }
        }

        [DataMember]
        public string Id
        {
            get
            {
                return this.Identity.Id;
            }
            set
            {
                this.Identity.Id = value;
            }
        }

        [DataMember]
        public string ProcessCategoryId
        {
            get;
            set;
        }

        [DataMember]
        public string ProcessId
        {
            get;
            set;
        }

        [DataMember]
        public EventDefinitionIdentity EventDefinitionIdentity { get; set; }

        /// <summary>
        /// Goes to EventDefinitionIdentity.Id, the same value ExportTargetsAndEvents.ConvertToXml
        /// writes as the alert's EventId element.
        /// </summary>
        [DataMember]
        public string EventId
        {
            get
            {
                return this.EventDefinitionIdentity.Id;
            }
            set
            {
                this.EventDefinitionIdentity.Id = value;
            }
        }

        #endregion

        #region Private members

        private void Initialize()
        {
            this.Identity = new AlertDefinitionIdentity();
            this.AdditionalFilterCriteria = new AlertDefinitionCriteriaCollection();
            this.EventDefinitionIdentity = new EventDefinitionIdentity();
        }

        /// <summary>
        /// The serializer builds the object without running the constructor, so this hook recreates
        /// the nested objects before member values are assigned; without it the Name, Id and
        /// EventId setters would dereference null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
