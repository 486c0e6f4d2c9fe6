/*
 * Defines the data contracts for connectors, connector pools and their identities, plus
 * collections that compare two connector sets. The three Get methods treat this collection as the
 * new set and the argument as the old one. Added and deleted connectors are found through
 * Contains, which for connectors means matching on Identity.Id. Updated connectors are paired by
 * Identity.Name and checked with a JSON-based value comparison. The pool collection keeps at most
 * one pool per Identity.Id when filled through its AddUnique methods.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Common;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class ImportMessageConnectorCollection : BaseCollection<ImportMessageConnector>
    {
        #region Public Functions

        /// <summary>
        /// Returns the members of this collection that the argument lacks. Example: this {A, B} and
        /// argument {B, C} gives {A}.
        /// </summary>
        public ImportMessageConnectorCollection GetNewlyAddedMessageConnectors(ImportMessageConnectorCollection importMessageConnectors)
        {
            var result = new ImportMessageConnectorCollection();
            // A null argument yields an empty result, not every connector in this collection.
            if (importMessageConnectors != null)
            {
                foreach (var connector in this)
                {
                    if (!importMessageConnectors.Contains(connector))
                    {
                        result.Add(connector);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The reverse direction: members of the argument that this collection lacks. With this {A,
        /// B} and argument {B, C} the result is {C}.
        /// </summary>
        public ImportMessageConnectorCollection GetDeletedMessageConnectors(ImportMessageConnectorCollection importMessageConnectors)
        {
            ImportMessageConnectorCollection result = new ImportMessageConnectorCollection();
            if (importMessageConnectors != null)
            {
                foreach (ImportMessageConnector connector in importMessageConnectors)
                {
                    if (!Contains(connector))
                    {
                        result.Add(connector);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Pairs connectors by Identity.Name rather than Id and returns the version from this
        /// collection whenever the pair's values differ. Unlike the other two methods, it has no
        /// null check on the argument.
        /// </summary>
        public ImportMessageConnectorCollection GetUpdatedMessageConnectors(ImportMessageConnectorCollection importMessageConnectors)
        {
            ImportMessageConnectorCollection result = new ImportMessageConnectorCollection();
            foreach (ImportMessageConnector connector in this)
            {
                // If several old connectors share a name, only the first one is compared.
                var connectorUpdated = importMessageConnectors.FirstOrDefault(a => a.Identity.Name == connector.Identity.Name);
                if ((connectorUpdated != null) && !JsonConverter.CompareComplexValues(connector, connectorUpdated))
                {
                    result.Add(connector);
                }
            }
            return result;
        }

        #endregion
    }

    [DataContract(Name = "MessageConnectorIdentity")]
    public class MessageConnectorIdentity
    {
        #region Properties

        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }

        #endregion
    }

    [DataContract(Name = "MessageConnectorPool")]
    public class MessageConnectorPool
    {
        #region Constructors

        /// <summary>
        /// Fills Identity and the connector list so callers can add to them at once.
        /// DataCenterIdentity stays null.
        /// </summary>
        public MessageConnectorPool()
        {
            Identity = new MessageConnectorPoolIdentity();
            MessageConnectorCollection = new ImportMessageConnectorCollection();
        }

        #endregion

        #region Properties

        [DataMember]
        public MessageConnectorPoolIdentity Identity { get; set; }
        [DataMember]
        public DataCenterIdentity DataCenterIdentity { get; set; }
        [DataMember]
        public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }
        [DataMember]
        public MessageConnectorPoolStatus Status { get; set; }

        #endregion
    }

    [CollectionDataContract]
    public class MessageConnectorPoolCollection : BaseCollection<MessageConnectorPool>
    {
        #region Public Functions

        public void AddUnique(MessageConnectorPool messageConnectorPool)
        {
            // Find returns null when no pool has this Id, so the first pool added with a given Id
            // is kept and later duplicates are dropped.
            if (Find(x => x.Identity.Id == messageConnectorPool.Identity.Id) == null)
            {
                Add(messageConnectorPool);
            }
        }

        public void AddUniqueRange(MessageConnectorPoolCollection messageConnectorPoolCollection)
        {
            // A null or empty source leaves this collection unchanged.
            if (messageConnectorPoolCollection != null && messageConnectorPoolCollection.Count > 0)
            {
                foreach (var item in messageConnectorPoolCollection)
                {
                    this.AddUnique(item);
                }
            }
        }

        #endregion
    }

    [DataContract(Name = "MessageConnectorPoolIdentity")]
    public class MessageConnectorPoolIdentity
    {
        #region Properties

        /// <summary>
        /// Order fixes the element order in the serialized form, and IsRequired = false lets either
        /// element be missing.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        #endregion
    }

    [CollectionDataContract]
    public class MessageConnectorPoolIdentityCollection : BaseCollection<MessageConnectorPoolIdentity> { }

    /// <summary>
    /// Pairs a conversion profile identity with its description.
    /// </summary>
    [DataContract]
    public class DocConversionProfileSummary
    {
        #region Properties

        [DataMember]
        public DocumentConversionProfileIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        #endregion
    }
}
