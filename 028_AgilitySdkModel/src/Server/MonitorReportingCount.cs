namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the monitor reporting counts
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "MonitorReportingCount")]
    public class MonitorReportingCount : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.MonitorReportingCount>
    {
        /// <summary>
        /// Gets or sets the WSA messages count.
        /// </summary>
        /// <value>
        /// The WSA messages count.
        /// </value>
        [DataMember(Name = "WsaMessagesCount", IsRequired = false, Order = 0)]
        public int WsaMessagesCount { get; set; }

        /// <summary>
        /// Gets or sets the object audit fact count.
        /// </summary>
        /// <value>
        /// The object audit fact count.
        /// </value>
        [DataMember(Name = "ObjectAuditFactCount", IsRequired = false, Order = 1)]
        public int ObjectAuditFactCount { get; set; }

        /// <summary>
        /// Gets or sets the event data dimension count.
        /// </summary>
        /// <value>
        /// The event data dimension count.
        /// </value>
        [DataMember(Name = "EventDataDimCount", IsRequired = false, Order = 2)]
        public int EventDataDimCount { get; set; }

        /// <summary>
        /// Gets or sets the document session snapshot fact count.
        /// </summary>
        /// <value>
        /// The document session snapshot fact count.
        /// </value>
        [DataMember(Name = "DocSessSnapshotFactCount", IsRequired = false, Order = 3)]
        public int DocSessSnapshotFactCount { get; set; }

        /// <summary>
        /// Gets or sets the field accumulation fact count.
        /// </summary>
        /// <value>
        /// The field accumulation fact count.
        /// </value>
        [DataMember(Name = "FieldAccumFactCount", IsRequired = false, Order = 4)]
        public int FieldAccumFactCount { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The creation date.
        /// </value>
        [DataMember(Name = "CreationDate", IsRequired = false, Order = 5)]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.MonitorReportingCount ConvertToCoreModel()
        {
            // Every counter and the creation date are value types, so the core object shares no
            // state with this one. A field added to the contract must also be added here and in
            // ConvertFromCoreModel, or it is lost on a round trip.
            return new DalsaTix.Core.Model.Server.MonitorReportingCount()
                       {
                           WsaMessagesCount = this.WsaMessagesCount,
                           DocSessSnapshotFactCount = this.DocSessSnapshotFactCount,
                           CreationDate = this.CreationDate,
                           EventDataDimCount = this.EventDataDimCount,
                           ObjectAuditFactCount = this.ObjectAuditFactCount,
                           FieldAccumFactCount = this.FieldAccumFactCount
                       };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="T:System.ArgumentNullException">If argument is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.MonitorReportingCount coreModelObject)
        {
            // Throws before any assignment, so a null argument leaves this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Members missing from an incoming message deserialize as 0 and DateTime.MinValue,
            // since IsRequired is false. Those defaults are copied both ways like real values. The
            // assignment order here does not follow the contract Order and does not need to,
            // because each assignment is independent.
            this.WsaMessagesCount = coreModelObject.WsaMessagesCount;
            this.DocSessSnapshotFactCount = coreModelObject.DocSessSnapshotFactCount;
            this.CreationDate = coreModelObject.CreationDate;
            this.EventDataDimCount = coreModelObject.EventDataDimCount;
            this.ObjectAuditFactCount = coreModelObject.ObjectAuditFactCount;
            this.FieldAccumFactCount = coreModelObject.FieldAccumFactCount;
        }
    }
}
