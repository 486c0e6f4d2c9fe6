/*
 * Wraps a list of event outputs as a data contract and maps it to and from the core-model object.
 * ConvertToCoreModel creates a new core object and appends each output that the collection
 * converts, skipping the loop when the collection is null. ConvertFromCoreModel validates its
 * argument and passes the core outputs to the existing collection to fill. The long known-type
 * list lets results of those types be serialized inside the outputs.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using DalsaTix.Core.Model.Forms.Events;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Activities;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Document = Agility.Sdk.Model.Capture.Document;
    using Folder = Agility.Sdk.Model.Capture.Folder;
    #endregion Using Directives

    // Known types declared here apply while this graph is serialized, so object-typed members
    // beneath it, such as EventOutput.OutputData, may hold DBNull or any of the types listed
    // below.
    [DataContract(Name = "EventOutputData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(DBNull))]
    #region Known Types
    [KnownType(typeof(JobActivitySummaryCollection))]
    [KnownType(typeof(JobActivitySummary2Collection))]
    [KnownType(typeof(JobProperties))]
    [KnownType(typeof(CaptureInitializationData))]
    [KnownType(typeof(ScanCNJInitializationData))]
    [KnownType(typeof(CaptureActivityInitializationData))]
    [KnownType(typeof(ValidationDataContainer))]
    [KnownType(typeof(BatchEditResults))]
    [KnownType(typeof(Document))]
    [KnownType(typeof(Folder))]
    #endregion Known Types
    public class EventOutputData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.EventOutputData>
    {
        #region Fields

        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// ConvertFromCoreModel dereferences this without a check, so it must hold a collection
        /// before that call; a null can also arrive through the setter.
        /// </summary>
        private EventOutputCollection eventOutputs;
        
        #endregion Fields

        #region Constructors and Destructors

        public EventOutputData()
        {
            // Starts with an empty collection; a deserialized instance may carry none, which
            // ConvertToCoreModel treats as empty.
            EventOutputs = new EventOutputCollection();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Keeps members of incoming data that this contract does not declare, so they are written
        /// back out on reserialization.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        [DataMember(Name = "EventOutputs", Order = 1, IsRequired = false)]
        public EventOutputCollection EventOutputs
        {
            get
            {
                return eventOutputs;
            }
            set
            {
                // Reference comparison; whether the same instance or a different one is given, the
                // field ends up holding the given value.
                if (eventOutputs != value)
                {
                    eventOutputs = value;
                }
            }
        }
        #endregion Public Properties

        #region Methods

        /// <summary>
        ///     Convert this API model into the API object.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.EventOutputData ConvertToCoreModel()
        {
            var coreModel = new DalsaTix.Core.Model.Forms.Events.EventOutputData();
            // Appends to the core model's own collection and does not assign a new one. A null
            // collection adds nothing.
            if (this.EventOutputs != null)
            {
                foreach (DalsaTix.Core.Model.Forms.Events.EventOutput eventOutput in this.EventOutputs.ConvertToCoreModel())
                {
                    coreModel.EventOutputs.Add(eventOutput);
                }
            }

            return coreModel;
        }

        /// <summary>
        ///     Convert this API model from the API object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.EventOutputData coreModelObject)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fills the collection already held instead of assigning a new one, so the core
            // collection's items reach this instance through BaseCollection's conversion.
            EventOutputs.ConvertFromCoreModel(coreModelObject.EventOutputs);
        }

        #endregion Methods
    }
}
