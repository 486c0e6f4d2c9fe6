/*
 * Collects the switches and payload for exporting a process. These cover resources, categories,
 * data models, server-variable activity XML, script settings, catalog and work-queue data, assets,
 * site details, SPA and skin data. Initialize sets the defaults; the constructor and the
 * deserialization callback both run it, so a payload missing a member gets the same default as a
 * new object. DeepCopy gives a copy whose ProcessIdentity is separate, while every other reference
 * member stays shared with the source.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessExportOptions
    {
        /// <summary>
        /// Construction goes through Initialize so the defaults match those applied when
        /// deserializing.
        /// </summary>
        public ProcessExportOptions()
        {
            Initialize();
        }
                
        [DataMember]
        public bool ExportResources { get; set; }

        [DataMember]
        public bool ExportGroupResourceMembers { get; set; }

        [DataMember]
        public bool ExportResourcesExtensions { get; set; }

        [DataMember]
        public bool ExportCategories { get; set; }

        [DataMember]
		public bool WithCategoryParentage { get; set; }
        
        [DataMember]
        public bool GeneralizedExport { get; set; }

        [DataMember]
        public bool ExportDotNetReferencesWithPath { get; set; }

        [DataMember]
        public bool ExportCaseFragments { get; set; }

        [DataMember]
        public bool ExportTemplateSkins { get; set; }

        [DataMember]
        public bool ExportExtractionClassificationData { get; set; }

        [DataMember]
        public bool ExportGlobalDataModels { get; set; }

        [DataMember]
        public bool ExportProcessDataModels { get; set; }
        
        /// <summary>
        /// Not set by Initialize, so it is null until assigned. DeepCopy reads its Id, Version and
        /// Name, so it must be set before DeepCopy is called.
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public ProcessExportType ExportType { get; set; }

        [DataMember]
        public double Version { get; set; }

        #region Export Server Variables Options

        [DataMember]
        public bool ExportServerVariables { get; set; }
        
        [DataMember]
        public XmlExpressionVariableCollection XmlExpressionVariables { get; set; }
        
        [DataMember]
        public string WebServiceActivityXml { get; set; }
        
        [DataMember]
        public string DotNetActivityXml { get; set; }
        
        [DataMember]
        public string CreateNewJobActivityXml { get; set; }
        
        [DataMember]
        public string ResourceActivityXml { get; set; }
        
        [DataMember]
        public string DataAccessActivityXml { get; set; }
        
        [DataMember]
        public string XmlActivityXml { get; set; }
        
        [DataMember]
        public string JobActivityXml { get; set; }
        
        [DataMember]
        public string JobVariableInfoActivityXml { get; set; }
        
        [DataMember]
        public string JobOwnerIdInfo { get; set; }
        
        [DataMember]
        public string JobOwnerVariableIdInfo { get; set; }

        #endregion

        #region Export Script Options
        
        [DataMember]
        public string Script { get; set; }
        
        [DataMember]
        public string StartMethod { get; set; }
        
        [DataMember]
        public string ClassNamespace { get; set; }
        
        [DataMember]
        public string ScriptProgId { get; set; }
        
        /// <summary>
        /// Initialize sets PreloadScript to "1" and SleepDuration to "0"; both are kept as strings,
        /// not numbers.
        /// </summary>
        [DataMember]
        public string PreloadScript { get; set; }
        
        [DataMember]
        public string SleepDuration { get; set; }

        #endregion

        #region Export for Process Catalog
        
        /// <summary>
        /// Initialize creates this empty; DocumentTemplates, by contrast, stays null.
        /// </summary>
        [DataMember]
        public StringCollection CategoryIds { get; set; }
        
        [DataMember]
        public bool ProcessDocument { get; set; }
        
        [DataMember]
        public bool ProcessViewer { get; set; }
        
        #endregion

        #region Export for V5 Plugin
        
        [DataMember]
        public short DotNetActivityType { get; set; }
        
        #endregion

        #region Export For Work Queue Management
        
        /// <summary>
        /// Initialize creates this empty, as it does AllProcessVariables, Assets and
        /// ProtectedItems.
        /// </summary>
        [DataMember]
        public CaptureProjectDataCollection Projects { get; set; }

        #endregion

        /// <summary>
		/// Contains list of variable summary for all variables present in Process
		/// This will be used for stamping metadata for the output url, name etc through 
		/// Batch Property Capture
		/// </summary>
		[DataMember]
		public VariableSummaryCollection AllProcessVariables { get; set; }

        #region  Export for Tenant Catalog

        [DataMember]
        public bool ExportOnlyDocumentGroupIdentityDetails { get; set; }

        #endregion

        #region Export site details for external systems

        [DataMember]
        public bool SiteDetailsRequired { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Cmis", Justification = "ok")]
        [DataMember]
        public bool CmisSiteDetailsRequired { get; set; }


        #endregion


        [DataMember]
        public StringCollection DocumentTemplates { get; set; }

        /// <summary>
        /// The assets.
        /// </summary>
        [DataMember]
        public AssetIdentityCollection Assets { get; set; }

        [DataMember]
        public bool PerceptiveSiteDetailsRequired { get; set; }

        /// <summary>
        /// To indicate if the Connector mapping has to be included for export.
        /// </summary>
        [DataMember]
        public bool IncludeExportConnectorMappings { get; set; }

        /// <summary>
        /// To Include the Doc Type Retention Policy
        /// </summary>
        [DataMember]
        public bool IncludeDocumentTypeRetentionPolicy { get; set; }

        /// <summary>
        /// To Include the Doc Type Chunking in Repack
        /// </summary>
        [DataMember]
        public bool IncludeDocumentTypeChunking { get; set; }

        /// <summary>
        /// Process datamodels - used to send the datamodel xml to asd
        /// </summary>
        [DataMember]
        public DataModelCollection ProcessDataModels { get; set; }

        /// <summary>
        /// Each read builds a new copy; there is no DataMember attribute, so it is not serialized.
        /// MemberwiseClone copies every field shallowly. Only ProcessIdentity is then replaced with
        /// a new identity holding the same Id, Version and Name. The collections (CategoryIds,
        /// Projects, Assets, ProtectedItems, AllProcessVariables) and other reference members stay
        /// shared. For example, copy.CategoryIds.Add("x") also shows up in the source's
        /// CategoryIds.
        /// </summary>
        public ProcessExportOptions DeepCopy
        {
            get
            {
                // The cast is needed because MemberwiseClone returns object; the clone carries the
                // source's values for every field.
                ProcessExportOptions result = (ProcessExportOptions)MemberwiseClone();
                // Replaces the shared reference so that edits to the copy's identity leave the
                // source's identity unchanged.
                result.ProcessIdentity = new ProcessIdentity
                                             {
                                                 Id = this.ProcessIdentity.Id,
                                                 Version = this.ProcessIdentity.Version,
                                                 Name = this.ProcessIdentity.Name
                                             };
                return result;
            }
        }

        [DataMember]
        public bool IsSpaExport { get; set; }

        [DataMember]
        public SpaPackages.SpaPackageExportHelper SpaPackageExportHelper { get; set; }

        [DataMember]
        public ProcessType ProcessType { get; set; }

        [DataMember]
        public Security.ProtectedItemCollection ProtectedItems { get; set; }

        [DataMember]
        public bool ExportPageRenditions { get; set; }

        [DataMember]
        public bool ExportReportingTags { get; set; }

        [DataMember]
        public bool ExportTestPlans { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public bool IncludeProcessAssociationsInPackage { get; set; }

        [DataMember]
        public bool IsGitExport { get; set; }

        [DataMember]
        public bool ExcludeCaptureProjectTrainingSets { get; set; }

        [DataMember]
        public Skins.SkinInfo SkinData { get; set; }

        /// <summary>
        /// Turns on ExportDotNetReferencesWithPath, ExportServerVariables and
        /// ExportExtractionClassificationData, and sets the listed switches to false. It creates
        /// five collections empty. XmlExpressionVariables, DocumentTemplates, ProcessDataModels,
        /// SpaPackageExportHelper, SkinData and ProcessIdentity are left null.
        /// </summary>
        private void Initialize()
        {
            // Combining associated maps is the default export type unless a caller or payload says
            // otherwise.
            ExportType = ProcessExportType.CombineAssociatedMaps;
            ExportDotNetReferencesWithPath = true;
            ExportResources = false;
            ExportServerVariables = true;
            SleepDuration = "0";
            PreloadScript = "1";
            CategoryIds = new StringCollection();
            Projects = new CaptureProjectDataCollection();
            AllProcessVariables = new VariableSummaryCollection();
            ExportExtractionClassificationData = true;
            IsSpaExport = false;
            Assets = new AssetIdentityCollection();
            ProtectedItems = new Security.ProtectedItemCollection();
            ExportPageRenditions = false;
            ExportReportingTags = false;
            IncludeProcessAssociationsInPackage = false;
            ExportProcessDataModels = false;
            ExportGlobalDataModels = false;
            ExportTestPlans = false;
            IncludeDocumentTypeRetentionPolicy = false;
            IncludeDocumentTypeChunking = false;
        }

        /// <summary>
        /// Data-contract deserialization skips the constructor, so this callback runs Initialize
        /// before members are read. Fields missing from the payload keep these defaults, such as
        /// ExportServerVariables staying true.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
