/*
 * Collection and identity types for work allocation rules. The entity collection turns rules into
 * summaries and adds a rule only when no rule with the same Identity.Id is present.
 * WorkAllocationRuleIdentity fills in a missing Id on read by asking the server service while
 * AutomaticallyPopulate is on; serializing switches that off and deserializing restores the
 * defaults. The identity collection deduplicates by that Id, so adding can trigger the same
 * lookup.
 */
#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

#endregion

namespace DalsaTix.Core.Model.WorkAllocation
{
    [CollectionDataContractAttribute]
    public class WorkAllocationRuleDataCollection : BaseCollection<WorkAllocationRuleData>
    {

    }

    [CollectionDataContractAttribute]
    public class WorkAllocationRuleEntityCollection : BaseCollection<WorkAllocationRuleEntity>
    {
        /// <summary>
        /// Builds one summary per rule in enumeration order, copying category id, description,
        /// identity, last modified date and the last modifying resource's id and name; an empty
        /// collection gives an empty result.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property")]
        public WorkAllocationRuleSummaryCollection GetWorkAllocationRuleSummaryCollection()
        {
            WorkAllocationRuleSummaryCollection returnCollection =
                new WorkAllocationRuleSummaryCollection();

            foreach (WorkAllocationRuleEntity rule in this)
            {
                WorkAllocationRuleSummary workAllocationRuleSummary =
                    new WorkAllocationRuleSummary();

                // Category and LastModifiedResource are written into, not replaced, so a new
                // WorkAllocationRuleSummary must already hold non-null instances of them.
                workAllocationRuleSummary.Category.Id = rule.CategoryID;
                workAllocationRuleSummary.Description =
                    rule.Description;
                workAllocationRuleSummary.Identity =
                    rule.Identity;
                workAllocationRuleSummary.LastModifiedDate =
                    rule.LastModifiedDate;
                workAllocationRuleSummary.LastModifiedResource.Id = rule.LastModifiedResourceId;
                workAllocationRuleSummary.LastModifiedResource.Name =
                    rule.LastModifiedResourceName;

                returnCollection.Add(workAllocationRuleSummary);
            }

            return returnCollection;
        }

        /// <summary>
        /// Adds the rule only when Find returns null for a rule with the same Identity.Id, so the
        /// first rule with a given id is kept and later ones are dropped.
        /// </summary>
        public void AddUnique(WorkAllocationRuleEntity workAllocationRuleEntity)
        {
            if (this.Find(tempRule => tempRule.Identity.Id == workAllocationRuleEntity.Identity.Id) == null)
            {
                this.Add(workAllocationRuleEntity);
            }
        }
        /// <summary>
        /// A null or empty argument adds nothing; otherwise each rule goes through AddUnique, so
        /// duplicates inside the argument are dropped as well.
        /// </summary>
        public void AddUniqueRange(WorkAllocationRuleEntityCollection workAllocationRules)
        {
            if (workAllocationRules != null && workAllocationRules.Count > 0)
            {
                foreach (WorkAllocationRuleEntity workAllocationRuleEntity in workAllocationRules)
                {
                    AddUnique(workAllocationRuleEntity);
                }
            }
        }
    }

    [DataContractAttribute]
    public class WorkAllocationRuleIdentity
    {
        #region Private fields

        private string id;
        private string name;
        /// <summary>
        /// Starts true; OnSerializing sets it to false and it stays false on that instance, so an
        /// identity that has been serialized no longer looks up its Id.
        /// </summary>
        private bool automaticallyPopulate = true;
        #endregion

        #region Constructors

        public WorkAllocationRuleIdentity()
        {
            Initialize();
        }


        #endregion

        #region Public properties

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "automaticallyPopulate", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is required for logging")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "WorkAllocationRuleIdentity", Justification = "This is required for logging")]
        public string Id
        {
            get
            {
                // The lookup runs only when auto population is on, id is null or empty and Name
                // holds text; for example an empty Id with Name set calls the server, while an Id
                // already set returns at once.
                if (automaticallyPopulate && string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name))
                {
                    Logger.LogMessage("WorkAllocationRuleIdentity.Id - get Id via automaticallyPopulate");
                    // The channel factory is disposed when the using block ends; this identity
                    // itself is sent as the request together with the system session id.
                    using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        WorkAllocationRuleIdentity populatedWorkAllocationRuleIdentity = channelFactory.CreateChannel().
                            GetWorkAllocationRuleIdentity(GlobalSettings.SystemSessionId, this);

                        // A null reply leaves id empty, so each later read repeats the service
                        // call.
                        if (populatedWorkAllocationRuleIdentity != null)
                        {
                            Id = populatedWorkAllocationRuleIdentity.Id;
                        }
                    }
                }

                return id;
            }
            set
            {
                id = value;
            }
        }

        public bool AutomaticallyPopulate
        {
            get
            {
                return automaticallyPopulate;
            }
            set
            {
                automaticallyPopulate = value;
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Formats the id field rather than the Id property, so ToString never triggers the server
        /// lookup.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "Id:{0}, Name:{1}, AutomaticallyPopulate:{2}",
                id, Name, AutomaticallyPopulate);
        }

        #endregion

        #region Serialization methods

        private void Initialize()
        {
            id = string.Empty;
            name = string.Empty;
            automaticallyPopulate = true;
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so Initialize sets the defaults
        /// here; AutomaticallyPopulate is not a data member, so the received copy always starts
        /// with it on.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Serializing reads the Id getter; clearing the flag first keeps serialization from
        /// calling the server.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            automaticallyPopulate = false;
        }

        #endregion
    }

    public class WorkAllocationRuleIdentityCollection : BaseCollection<WorkAllocationRuleIdentity>
    {
        /// <summary>
        /// Null is ignored; matching reads both x.Id and the new identity's Id, so either read may
        /// contact the server for identities that have only a name.
        /// </summary>
        public void AddUnique(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            if (workAllocationRuleIdentity != null
                && this.Find(x => x.Id == workAllocationRuleIdentity.Id) == null)
            {
                this.Add(workAllocationRuleIdentity);
            }
        }
        public void AddUniqueRange(WorkAllocationRuleIdentityCollection workAllocations)
        {
            if (workAllocations != null && workAllocations.Count > 0)
            {
                foreach (WorkAllocationRuleIdentity workAllocation in workAllocations)
                {
                    AddUnique(workAllocation);
                }
            }
        }
    }

    public class WorkAllocationRuleSummaryCollection : BaseCollection<WorkAllocationRuleSummary>
    {

    }

    [CollectionDataContractAttribute]
    public class WorkTypeFilterCollection : BaseCollection<WorkTypeFilter>
    {

    }
}
