/*
 * Data contract for a report definition: identity and version, audit fields, filter and display
 * field lists, access entries, layout and chart settings, and generated SQL. The constructor and
 * the OnDeserializing callback both call Initialize, so new and deserialized instances start from
 * the same defaults before any data member is set. Status and ReportFlavour are raw shorts whose
 * numbers the nested ReportStatus and ReportType enums name. GetReportIdentity copies ID, Name and
 * Version into a ReportIdentity.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class Report
    {
        /// <summary>
        /// Status of a report (REPORT.STATUS, <see cref="Status"/>): a draft being designed or a
        /// published report.
        /// </summary>
        public enum ReportStatus : short
        {
            /// <summary>
            /// Takes its number from the Save member of the shared enumeration, cast to short to
            /// fit this enum's short base and the Int16 Status property.
            /// </summary>
            Draft = (short)DalsaTix.Core.Model.Enumerations.ReportStatus.Save,
            Publish = (short)DalsaTix.Core.Model.Enumerations.ReportStatus.Publish,
        }

        /// <summary>
        /// Kind of report as held in the ReportFlavour property.
        /// </summary>
        public enum ReportType : short
        {
            /// <summary>
            /// Numbers come from the ReportFlavour enumeration, matching what the Int16
            /// ReportFlavour property stores.
            /// </summary>
            Report = (short)DalsaTix.Core.Model.Server.ReportFlavour.Standard,
            Subordinate = (short)DalsaTix.Core.Model.Server.ReportFlavour.Subordinate,
        }

        public Report()
        {
            Initialize();
        }

        [DataMember]
        public string LinkedReportName
        {
            get;
            set;
        }

        [DataMember]
        public string LinkedReportID
        {
            get;
            set;
        }

        [DataMember]
        public string PrimaryResource
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DateTimeCreated
        {
            get;
            set;
        }

        [DataMember]
        public string CreatedBy
        {
            get;
            set;
        }

        [DataMember]
        public DateTime DateTimeModified
        {
            get;
            set;
        }

        [DataMember]
        public string LastModifiedBy
        {
            get;
            set;
        }

        [DataMember]
        public string WQDefId
        {
            get;
            set;
        }

        [DataMember]
        public string WQDefName
        {
            get;
            set;
        }

        [DataMember]
        public FilterFieldCollection RuntimeFilterFields
        {
            get;
            set;
        }

        [DataMember]
        public FilterFieldCollection FilterFields
        {
            get;
            set;
        }

        [DataMember]
        public DisplayFieldCollection DisplayFields
        {
            get;
            set;
        }

        [DataMember]
        public ReportACLsCollection ReportACL
        {
            get;
            set;
        }

        [DataMember]
        public string ID
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public string Purpose
        {
            get;
            set;
        }

        [DataMember]
        public string ReportStructure
        {
            get;
            set;
        }

        [DataMember]
        public string GeneratedSQL
        {
            get;
            set;
        }

        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        [DataMember]
        public double Version
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the number, not the enum: Initialize sets 0, and a check needs a cast such as
        /// Status == (short)ReportStatus.Publish.
        /// </summary>
        [DataMember]
        public Int16 Status
        {
            get;
            set;
        }

        [DataMember]
        public string ProcessID
        {
            get;
            set;
        }

        [DataMember]
        public string ProcessName
        {
            get;
            set;
        }

        [DataMember]
        public string TypeOfReport
        {
            get;
            set;
        }

        [DataMember]
        public string OutputType
        {
            get;
            set;
        }

        [DataMember]
        public DisplayField LegendField
        {
            get;
            set;
        }

        [DataMember]
        public DisplayField ValueField
        {
            get;
            set;
        }

        [DataMember]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", 
            Justification = "For Now no change in property name")]
        public Int16 ReportFlavour
        {
            get;
            set;
        }

        [DataMember]
        public Int16 ReportTemplate
        {
            get;
            set;
        }

        [DataMember]
        public Int16 GroupingLevel
        {
            get;
            set;
        }

        [DataMember]
        public Int16 ReportColour
        {
            get;
            set;
        }

        [DataMember]
        public Int16 Summarized
        {
            get;
            set;
        }

        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate",
                Justification = "need to be a method")]
        public ReportIdentity GetReportIdentity()
        {
            return new ReportIdentity
            {
                Id = this.ID,
                Name = this.Name,
                Version = this.Version
            };
        }

        /// <summary>
        /// Strings get empty text except GeneratedSQL, the field lists and ACL get null, and
        /// LockedBy and CategoryIdentity get fresh objects. The date, author, linked report and
        /// PrimaryResource members are not touched, so they stay null or DateTime.MinValue unless
        /// supplied.
        /// </summary>
        private void Initialize()
        {
            ID = string.Empty;
            Name = string.Empty;
            Description = string.Empty;
            Purpose = string.Empty;
            Version = 0;
            ReportStructure = string.Empty;
            // GeneratedSQL stays null, unlike the other strings, so readers must handle null as
            // well as empty text.
            GeneratedSQL = null;
            // The three field lists and ReportACL start null; code must create a collection before
            // adding to it.
            DisplayFields = null;
            FilterFields = null;
            RuntimeFilterFields = null;
            WQDefId = string.Empty;
            WQDefName = string.Empty;
            Status = 0;
            ReportACL = null;
            ProcessID = string.Empty;
            ProcessName = string.Empty;
            // New reports default to a textual type and bar chart output, and ReportTemplate
            // starts at 2 while the other shorts start at 0.
            TypeOfReport = "Textual";
            OutputType = "Bar Chart";
            LegendField = null;
            ValueField = null;
            // LockedBy starts as an empty ResourceIdentity rather than null.
            LockedBy = new ResourceIdentity();
            ReportFlavour = 0;
            ReportTemplate = 2;
            GroupingLevel = 0;
            ReportColour = 0;
            Summarized = 0;
            CategoryIdentity = new CategoryIdentity();
        }

        /// <summary>
        /// DataContractSerializer creates the object without running the constructor, so this
        /// callback is what applies Initialize's defaults; it runs before members are read, so
        /// payload values overwrite them and absent members keep the defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
