/*
 * Defines the message and data contracts that carry package import and export requests across a
 * service boundary. An import can arrive in three shapes: a streamed body with flat header flags
 * (PackageDataImportOptions), a streamed body with a nested PackageImportOptions header
 * (StreamPackageImportOptions), or a byte array with the same nested options
 * (ImportPackageParameter). PackageInformation and PackageImportOptions create their child
 * collections and option objects both in the constructor and in an OnDeserializing callback,
 * because the data contract serializer does not run constructors. The other classes have empty
 * Initialize methods, so their members stay null or default until set. Only
 * PackageDataImportOptions implements IDisposable, and it closes its stream on Dispose.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkAllocation;
namespace DalsaTix.Core.Model.Package
{
    /// <summary>
    /// This class contains the data to import the package. It will
    /// contain file stream of the zip file. In the web service it will
    /// extract the stream first.
    /// </summary>
    [MessageContract]
    public class PackageDataImportOptions : IDisposable
    {
        #region Constructors
        /// <summary>
        /// Initialize is empty, so a new instance starts with a null SessionId, Locale and
        /// PackageData, all flags false and both enum headers at their zero value.
        /// </summary>
        public PackageDataImportOptions()
        {
            Initialize();
        }

        #region Data Members

        #region Message Headers
        
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [MessageHeader]
        public string SessionId { get; set; }

        #endregion

        #region Message Body Members

        /// <summary> 
        /// Gets or sets the package data.
        /// </summary>
        /// <value>The package data.</value>
        [MessageBodyMember]
        public Stream PackageData { get; set; }

        /// <summary> 
        /// Gets or sets the package import type.
        /// </summary>
        /// <value>The package import type.</value>
        [MessageHeader]
        public PackageImportType PackageImportType { get; set; }

        
        /// <summary>
        /// Get/Set is quick capture solution
        /// </summary>
        [MessageHeader]
        public bool IsQuickCaptureSolutionPackage { get; set; }

        /// <summary>
        /// Get/Set is quick app
        /// </summary>
        [MessageHeader]
        public bool IsQuickApp { get; set; }

        /// <summary>
        /// Get/Set quick app type
        /// </summary>
        [MessageHeader]
        public QuickAppType QuickAppType{ get; set; }

        /// <summary>
        /// get/set locale
        /// </summary>
        [MessageHeader]
        public string Locale { get; set; }

        /// <summary>
        /// Get/Set Is IDP Header
        /// </summary>
        [MessageHeader]
        public bool IsIdpHeader { get; set; }

        #endregion

        #endregion

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Both public Dispose and any derived override go through Dispose(bool), so the stream
            // cleanup lives in one place.
            Dispose(true);
            // Suppressing finalization keeps a finalizer added by a derived class from repeating
            // the cleanup after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Work is done only when disposing is true. When it is false, nothing is touched, because
        /// the stream is a managed object that may already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check makes repeated Dispose calls harmless: the first call clears the
                // property, and any later call finds null and does nothing.
                if (PackageData != null)
                {
                    // Disposing this object closes the stream it holds. A caller that passed in
                    // its own stream must not read it after disposing the options.
                    PackageData.Close();
                    // Clearing the property means later reads see null instead of a closed stream
                    // that would throw on use.
                    PackageData = null;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Empty, so neither the constructor nor the deserialization hook assigns any property.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before a serializer that honours this attribute fills the members. Since
        /// constructors are skipped in that path, this is the only hook that could set defaults
        /// there.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }

    /// <summary>
    /// This class contains the data to import the package. It is the streaming
    /// version of the PackageImportOptions
    /// </summary>
    [MessageContract]
    public class StreamPackageImportOptions
    {
        #region Constructors
        public StreamPackageImportOptions()
        {
            // Initialize does nothing, so the nested PackageImportOptions header and the stream
            // both start as null and must be set by the sender.
            Initialize();
        }

        #region Data Members

        #region Message Headers
        /// <summary>
        /// Gets or sets the package import options.
        /// </summary>
        /// <value>The package import options.</value>
        [MessageHeader]
        public PackageImportOptions PackageImportOptions { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [MessageHeader]
        public string SessionId { get; set; }

        #endregion

        #region Message Body Members
        /// <summary> 
        /// Gets or sets the package data.
        /// </summary>
        /// <value>The package data.</value>
        [MessageBodyMember]
        public Stream PackageData { get; set; }
        #endregion

        #endregion

        #endregion

        #region Private Methods
        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }

    #region class : PackageInformation
    /// <summary>
    /// Describes what a package contains, one collection per kind of exported item, and each starts
    /// as an empty collection rather than null.
    /// </summary>
    [DataContract]
    public class PackageInformation
    {
        #region Constructors
        public PackageInformation()
        {
            // Fills all fourteen collections, so a freshly built instance can be enumerated and
            // added to without null checks.
            Initialize();
        }

        #region Data Members
        [DataMember]
        public ExportedProcessCollection ExportedProcessCollection { get; set; }

        [DataMember]
        public ExportedAlertCollection AlertCollection { get; set; }

        [DataMember]
        public ExportedEventCollection EventCollection { get; set; }

        [DataMember]
        public ExportedTargetCollection TargetCollection { get; set; }

        [DataMember]
        public StringCollection DashboardCollection { get; set; }

        [DataMember]
        public ExportedFormInfo ExportedFormInfo { get; set; }

        [DataMember]
        public CaptureProjectDataCollection ExportedCaptureProjects { get; set; }

        /// <summary>
        /// Skins are held in an ExportedProcessCollection, the same collection type used for
        /// ExportedProcessCollection, so both share one item type.
        /// </summary>
        [DataMember]
        public ExportedProcessCollection ExportedSkinsCollection { get; set; }

        [DataMember]
        public ExportedWorkAllocationRuleCollection ExportedWorkAllocationRuleCollection { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Localisation", Justification = "Valid Data")]
        public ExportedLocalisationStringsCollection ExportedLocalisationStringsCollection { get; set; }

        [DataMember]
        public PageRenditionCollection ExportedPageRenditionCollection { get; set; }

        [DataMember]
        public ReportingTagCollection ExportedReportingTagCollection { get; set; }

        [DataMember]
        public TestSuiteCollection ExportedTestSuiteCollection { get; set; }

        [DataMember]
        public TextCodeCollection ExportedTextCodeCollection { get; set; }

        #endregion

        #region Init
        /// <summary>
        /// Each property gets its own new instance. In particular, ExportedProcessCollection and
        /// ExportedSkinsCollection are separate objects even though they share a type, so adding to
        /// one does not affect the other.
        /// </summary>
        private void Initialize()
        {
            ExportedProcessCollection = new ExportedProcessCollection();
            AlertCollection = new ExportedAlertCollection();
            DashboardCollection = new StringCollection();
            EventCollection = new ExportedEventCollection();
            ExportedCaptureProjects = new CaptureProjectDataCollection();
            ExportedFormInfo = new ExportedFormInfo();
            ExportedWorkAllocationRuleCollection = new ExportedWorkAllocationRuleCollection();
            TargetCollection = new ExportedTargetCollection();
            ExportedSkinsCollection = new ExportedProcessCollection();
            ExportedLocalisationStringsCollection = new ExportedLocalisationStringsCollection();
            ExportedPageRenditionCollection = new PageRenditionCollection();
            ExportedReportingTagCollection = new ReportingTagCollection();
            ExportedTestSuiteCollection = new TestSuiteCollection();
            ExportedTextCodeCollection = new TextCodeCollection();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Because this runs before member values are read, collections present in the payload
            // replace these empty ones. Any member missing from the payload keeps its empty
            // collection instead of ending up null.
            Initialize();
        }
        #endregion
        #endregion

    }
    #endregion

    #region class : ImportPackageParameter

    /// <summary>
    /// Marked as both a message contract and a data contract, so the same type can serve as a whole
    /// service message or be serialized as a nested data object.
    /// </summary>
    [MessageContract, DataContract]
    public class ImportPackageParameter
    {
        #region Constructors
        public ImportPackageParameter()
        {
            Initialize();
        }

        #region Data Members

        #region Message Body Members

        /// <summary>
        /// The whole package travels as one byte array, so its full size is held in memory at once,
        /// unlike the Stream-based import contracts.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Not required")]
        [MessageBodyMember, DataMember]
        public Byte[] StreamData { get; set; }

        #endregion

        #region Custom Headers/Members

        [MessageHeader, DataMember]
        public string SessionId { get; set; }

        #region Message Headers
        /// <summary>
        /// With Initialize empty, this stays null unless the sender sets it; receivers get no
        /// default options object here.
        /// </summary>
        [MessageHeader, DataMember]
        public PackageImportOptions PackageImportOptions { get; set; }
        #endregion

        #endregion

        #endregion

        #endregion

        #region Private Methods
        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }

    /// <summary>
    /// Selects what to export as pairs of identity collections and option objects per item kind.
    /// Since Initialize is empty, every collection and option object is null until set, and export
    /// code must treat null as nothing selected or no options given.
    /// </summary>
    [DataContract]
    public class PackageExportOptions
    {
        #region Constructors
        public PackageExportOptions()
        {
            Initialize();
        }

        #region Data Members

        [DataMember]
        public ProcessIdentityCollection Processes { get; set; }
        [DataMember]
        public ProcessExportOptions ProcessExportOption { get; set; }

        [DataMember]
        public DashboardRefEntityCollection DashboardRefEntityCollection { get; set; }
        [DataMember]
        public DashboardExportImportOptions DashboardExportImportOptions { get; set; }

        [DataMember]
        public AlertDefinitionIdentityCollection Alerts { get; set; }
        [DataMember]
        public AlertExportOptions AlertExportOption { get; set; }

        [DataMember]
        public TargetDefinitionIdentityCollection Targets { get; set; }

        [DataMember]
        public EventDefinitionIdentityCollection Events { get; set; }

        [DataMember]
        public FormIdentityCollection Forms { get; set; }
        [DataMember]
        public FormTemplateIdentityCollection FormTemplates { get; set; }

        [DataMember]
        public SkinIdentityCollection Skins { get; set; }

        [DataMember]
        public WorkAllocationRuleIdentityCollection WorkAllocationRules { get; set; }

        [DataMember]
        public ReportIdentityCollection Reports { get; set; }

        [DataMember]
        public ReportExportOptions ReportExportOptions { get; set; }

        [DataMember]
        public FormExportOptions FormExportOptions { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Localisationstrings", Justification = "Valid Data")]
        public LocalisationIdentityCollection Localisationstrings { get; set; }
        [DataMember]
        public bool IsSpaExport { get; set; }

        [DataMember]
        public SpaPackageExportHelper SpaPackageExportHelper { get; set; }

        /// <summary>
        /// Unlike the import contracts, SessionId is an ordinary data member here rather than a
        /// message header.
        /// </summary>
        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public TestSuiteIdentityCollection TestSuites { get; set; }
        
        #endregion

        #endregion

        #region Private Methods
        private void Initialize()
        {
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

    }
    /// <summary>
    /// Groups the per-kind import settings. The four option objects are always created, so import
    /// code can read them even when the sender omitted them.
    /// </summary>
    [DataContract]
    public class PackageImportOptions
    {
        #region Constructors
        public PackageImportOptions()
        {
            Initialize();
        }

        [DataMember]
        public ProcessImportOptions ProcessImportOptions { get; set; }

        [DataMember]
        public FormImportOptions FormImportOptions { get; set; }

        [DataMember]
        public DashboardExportImportOptions DashboardImportOptions { get; set; }

        [DataMember]
        public ReportImportOptions ReportImportOptions { get; set; }
        /// <summary>
        /// Creates one default instance for each of the four option properties. These defaults
        /// stand in for any options the payload leaves out.
        /// </summary>
        private void Initialize()
        {
            ProcessImportOptions = new ProcessImportOptions();
            DashboardImportOptions = new DashboardExportImportOptions();
            ReportImportOptions = new ReportImportOptions();
            FormImportOptions = new FormImportOptions();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Deserialization skips the constructor, so this call is what keeps missing option
            // objects non-null; values present in the payload overwrite these defaults afterwards.
            Initialize();
        }
        #endregion
    }

    #endregion
}
