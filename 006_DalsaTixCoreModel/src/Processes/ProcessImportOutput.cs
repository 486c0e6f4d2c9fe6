using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// This class is to hold data during import operations.
    /// </summary>
    [DataContract]
    public class ProcessImportOutput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessImportOutput"/> class.
        /// </summary>
        public ProcessImportOutput()
        {
            // Every collection is created empty, so import steps can append messages without null
            // checks. ThreadPoolsImported starts false.
            Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether ThreadPoolsImported.
        /// </summary>
        [DataMember]
        public bool ThreadPoolsImported { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the web services that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection WebServicesWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the OAuth Servers that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection OAuthServersWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets CaptureImportResults.
        /// </summary>
        [DataMember]
        public Collection<CaptureImportResult> CaptureImportResults { get; set; }

        /// <summary>
        /// Gets or sets duplicate library items collection of strings.
        /// </summary>
        [DataMember]
        public StringCollection DuplicateLibraryItems { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the data groupings that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection DataGroupingsWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the business rules that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection BusinessRulesWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing errors linking the business rules
        /// that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection BusinessRulesErrorCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the entity definitions that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection EntityDefinitionsWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the checklists that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection ChecklistsWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the static data lists that were included
        /// in the import.
        /// </summary>
        [DataMember]
        public StringCollection StaticDataWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets the DocumentTypeVariantWarningCollection collection of messages describing the
        /// Document Type Variants that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection DocumentTypeVariantWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets the ClashingTypesVariables.
        /// </summary>
        [DataMember]
        public StringCollection ClashingTypesVariables { get; set; }

        /// <summary>
        /// Gets or sets the ClashingVariables.
        /// </summary>
        [DataMember]
        public StringCollection ClashingVariables { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing resource extensions that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection ResourceExtensionWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets warning messages for Personas related to the import.
        /// </summary>
        [DataMember]
        public StringCollection PersonasWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection of messages indicating items that were neither processed
        /// nor included in the import. This could be due to a variety of reasons.
        /// </summary>
        [DataMember]
        public IDictionary<ErrorCode, StringCollection> ResourceWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection of messages indicating items that were neither processed
        /// nor included in the import. This could be due to a variety of reasons.
        /// </summary>
        [DataMember]
        public StringCollection ProcessWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection messages describing the DataModels that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection DataModelWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection of messages describing the export connector mappings that were included in the import.
        /// </summary>
        [DataMember]
        public StringCollection ExportConnectorMappingWarningCollection { get; set; }

        /// <summary>
        /// Gets or sets a collection of strings representing additional .NET Assemblies to load as Local SDK Assemblies.
        /// </summary>
        [DataMember]
        public StringCollection LocalDotNetAssemblies { get; set; }

        /// <summary>
        /// Initializes ImportOutput data members.
        /// </summary>
        private void Initialize()
        {
            // Each collection property must be created here. One left out would be null both after
            // construction and after deserialization of a payload that omits it.
            this.BusinessRulesWarningCollection = new StringCollection();
            this.BusinessRulesErrorCollection = new StringCollection();
            this.ChecklistsWarningCollection = new StringCollection();
            this.ClashingTypesVariables = new StringCollection();
            this.ClashingVariables = new StringCollection();
            this.DataGroupingsWarningCollection = new StringCollection();
            this.DuplicateLibraryItems = new StringCollection();
            this.EntityDefinitionsWarningCollection = new StringCollection();
            this.StaticDataWarningCollection = new StringCollection();
            this.WebServicesWarningCollection = new StringCollection();
            this.OAuthServersWarningCollection = new StringCollection();
            this.ResourceExtensionWarningCollection = new StringCollection();
            // Keyed by ErrorCode, with one message list per code. The dictionary starts with no
            // keys, so a code's StringCollection must be added before messages go into it; reading
            // a missing key through the indexer throws KeyNotFoundException.
            this.ResourceWarningCollection = new Dictionary<ErrorCode, StringCollection>();
            this.CaptureImportResults = new Collection<CaptureImportResult>();
            this.PersonasWarningCollection = new StringCollection();
            this.ProcessWarningCollection = new StringCollection();
            this.DocumentTypeVariantWarningCollection = new StringCollection();
            this.ExportConnectorMappingWarningCollection = new StringCollection();
            this.DataModelWarningCollection = new StringCollection();
            this.LocalDotNetAssemblies = new StringCollection();
        }

        /// <summary>
        /// This method will be called when this instance is deserialized.
        /// </summary>
        /// <param name="context">StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor, so Initialize runs here first.
            // Collections present in the payload then replace these empty ones, and collections
            // absent from it stay empty rather than null.
            this.Initialize();
        }
    }
}
