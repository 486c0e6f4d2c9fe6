/*
 * Describes an import connection and converts it to and from the core model's
 * ImportConnectionSummary. It holds two numeric codes, a connector type and a connection mode,
 * plus an optional message connector pool identity and a collection of message connectors.
 * ConvertToCoreModel copies the codes, converts each non-null nested part and appends the
 * converted connectors to the core object's collection. ConvertFromCoreModel copies the codes and
 * replaces each nested part with a freshly built instance whenever the core object supplies one.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Import
{
    using Agility.Common.Validation;
    using Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Capture.Import;


    /// <summary>
    /// This class represents the ImportConnectionSummary
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportConnectionSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary>
    {
        /// <summary>
        /// Only the connector collection is created up front. The pool identity stays null until it
        /// is set or loaded from a core object.
        /// </summary>
        public ImportConnectionSummary()
        {
            this.MessageConnectorCollection = new ImportMessageConnectorCollection();
        }

        /// <summary>
        /// Gets or sets the ConnectorType
        /// </summary>
        [DataMember(Name = "ConnectorType", Order = 0, IsRequired = false)]
        public short ConnectorType { get; set; }  
        
        /// <summary>
        /// Gets or sets the ConnectionMode
        /// </summary>
        [DataMember(Name = "ConnectionMode", Order = 1, IsRequired = false)]
        public short ConnectionMode { get; set; }

        /// <summary>
        /// Gets or sets the MessageConnectorPoolIdentity
        /// </summary>
        [DataMember(Name = "MessageConnectorPoolIdentity", Order = 2, IsRequired = false)]
        public MessageConnectorPoolIdentity MessageConnectorPoolIdentity { get; set; }
        
        /// <summary>
        /// Gets or sets the MessageConnectorCollection
        /// </summary>
        [DataMember(Name = "MessageConnectorCollection", Order = 3, IsRequired = false)]
        public ImportMessageConnectorCollection MessageConnectorCollection { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps members that are not declared by this contract, so they are written out again on
        /// the next serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary> Members

        /// <summary>
        /// Converts this object to an equivalent core model object
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary ConvertToCoreModel()
        {
            // The numeric codes go across as they are. The nested parts are handled below only
            // when they are present.
            DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary obj = new DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary()
            {
                ConnectionMode = this.ConnectionMode,
                ConnectorType = this.ConnectorType
            };

            // A missing pool identity is simply not set on the core object.
            if (this.MessageConnectorPoolIdentity != null)
                obj.MessageConnectorPoolIdentity = this.MessageConnectorPoolIdentity.ConvertToCoreModel();

            if (this.MessageConnectorCollection != null)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.Import.ImportMessageConnector> msgConnectors = this.MessageConnectorCollection.ConvertToCoreModel();
                // The converted collection is also checked for null before its connectors are
                // appended, one at a time, to the core object's own collection.
                if (msgConnectors != null)
                    foreach (DalsaTix.Core.Model.Capture.Import.ImportMessageConnector msgConnector in msgConnectors)
                        obj.MessageConnectorCollection.Add(msgConnector);
            }

            return obj;
        }

        /// <summary>
        /// Converts from an equivilant core model object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportConnectionSummary coreModelObject)
        {
            // The argument is checked before any property is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ConnectionMode = coreModelObject.ConnectionMode;
            this.ConnectorType = coreModelObject.ConnectorType;

            // A new collection is built before loading, so connectors held before the call are
            // dropped rather than merged. When the core collection is null, the current one is
            // kept.
            if (coreModelObject.MessageConnectorCollection != null)
            {
                this.MessageConnectorCollection = new ImportMessageConnectorCollection();
                this.MessageConnectorCollection.ConvertFromCoreModel(coreModelObject.MessageConnectorCollection);
            }

            // The pool identity is also rebuilt from scratch whenever the core object has one. A
            // null core identity leaves the current value in place.
            if (coreModelObject.MessageConnectorPoolIdentity != null)
            {
                this.MessageConnectorPoolIdentity = new MessageConnectorPoolIdentity();
                this.MessageConnectorPoolIdentity.ConvertFromCoreModel(coreModelObject.MessageConnectorPoolIdentity);
            }
        }
        #endregion
    }
}
