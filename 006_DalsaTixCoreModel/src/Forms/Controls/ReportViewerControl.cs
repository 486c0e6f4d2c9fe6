using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// ReportViewer represents the ReportViewer Control
    ///</summary>
    [DataContract]
    public class ReportViewerControl : FormControl
    {
        /// <summary>
        /// Default ReportViewer Constructor
        /// </summary>
        public ReportViewerControl()
        {

            // Keeps new instances and deserialized ones on the same, currently empty, defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of ReportViewerControl for the given form
        /// </summary>
        public ReportViewerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.ReportViewer)
        {

        }

        /// <summary>
        /// Gets or Sets the ReportId that is used to configure the report embedded in this control
        /// </summary>
        [DataMember]
        public string ReportId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ReportName that is used to identify to which report this control is linked to
        /// </summary>
        [DataMember]
        public string ReportName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets if the ReportViewerControl is visible or hidden
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets if the ReportViewerControl has the toolbar shown
        /// </summary>
        [DataMember]
        public bool ShowToolBar
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets if the ReportViewerControl has the selection criteria shown
        /// </summary>
        [DataMember]
        public bool ShowSelectionCriteria
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets if the ReportViewerControl has a target wherein the content can be refreshed to
        /// </summary>
        [DataMember]
        public bool ViewTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the target type if the ReportViewerControl is configured to refresh its content in a DocumentViewer
        /// </summary>
        [DataMember]
        public TargetDisplayType TargetDisplayType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the refresh interval wherein the ReportViewerControl will refresh its contents
        /// </summary>
        [DataMember]
        public int RefreshInterval
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the background color of the ReportViewerControl
        /// </summary>
        [DataMember]
        public string BackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the foreground color of the ReportViewerControl
        /// </summary>
        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the header background of the ReportViewerControl
        /// </summary>
        [DataMember]
        public string HeaderBackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the header foreground color of the ReportViewerControl
        /// </summary>
        [DataMember]
        public string HeaderForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the alternate row color of the ReportViewerControl
        /// </summary>
        [DataMember]
        public string AlternateRowColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the SessionId mapped to the ReportViewer Control
        /// </summary>
        [DataMember]
        public MappedItem SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the dynamic filters
        /// </summary>
        [DataMember]
        public Server.FilterFieldCollection DynamicFilters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the list of targets where the contents of the ReportViewerControl can be viewed in
        /// </summary>
        [DataMember]
        public TargetDefinitionIdentityCollection Targets
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing is created here, so DynamicFilters, Targets and SessionId stay null unless a
        /// caller or the payload sets them.
        /// </summary>
        private void Initialize()
        {

        }

        /// <summary>
        /// The serializer does not call constructors, so this hook applies the same defaults the
        /// default constructor does.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
