using System;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// ProcessViewer represents the ProcessViewer Control
    ///</summary>
    [DataContract]
    public class ProcessViewerControl : FormControl
    {
        /// <summary>
        /// Default ProcessViewer Constructor
        /// </summary>
        public ProcessViewerControl()
            : base()
        {
            // Keeps new instances and deserialized ones (see OnDeserializing) on the same
            // defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DalsaTix.Core.Model.Forms.Controls.ProcessViewerControl"/> class for the given form
        /// </summary>
        public ProcessViewerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.ProcessViewer)
        {
        }

        /// <summary>
        /// If true, the Process viewer is disabled - no interactions are enabled.
        /// </summary>
        [DataMember]
        public bool IsReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the orientation of the Process viewer
        /// </summary>
        [DataMember]
        public ProcessViewerOrientation Orientation
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates the mapped location of the session id
        /// </summary>
        [DataMember]
        public MappedItem SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates the mapped location to the version
        /// </summary>
        [DataMember]
        public MappedItem Version
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates type of view to display.
        /// </summary>
        [DataMember]
        public ProcessViewerViewType View
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates mapped location of the view Id
        /// </summary>
        [DataMember]
        public MappedItem ViewId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the AssociatedJobs.
        /// </summary>
        [DataMember]
        public bool AssociatedJobs
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Zoom.
        /// </summary>
        [DataMember]
        public int Zoom
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Border Color
        /// </summary>
        [DataMember]
        public string BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Border Width
        /// </summary>
        [DataMember]
        public short BorderWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Border Style
        /// </summary>
        [DataMember]
        public BorderStyle BorderStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Font Info
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Visible
        /// </summary>
        [DataMember]
        public bool Visible
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ClientIdMode
        /// </summary>
        [DataMember]
        public ClientIdMode ClientIdMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the EnableTheming
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704", Justification = "This name should be required")]
        [DataMember]
        public bool EnableTheming
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the EnableViewState
        /// </summary>
        [DataMember]
        public bool EnableViewState
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ViewStateMode
        /// </summary>
        [DataMember]
        public ViewStateMode ViewStateMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the BackColor.
        /// </summary>
        [DataMember]
        public string BackColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ForeColor.
        /// </summary>
        [DataMember]
        public string ForeColor
        {
            get;
            set;
        }

        /// <summary>
        /// Adds a Refreshed event with an empty action list after the base events, so a viewer
        /// always offers that event for actions to be attached to.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent refreshedEvent = new FormEvent();
            refreshedEvent.Actions = new FormActionSummaryCollection();
            refreshedEvent.EventType = FormEventType.Refreshed;
            this.FormControlEvents.Add(refreshedEvent);
        }

        /// <summary>
        /// Collects the names of session variables that SessionId, ViewId and Version read from.
        /// The caller's collection must not be null. It is then replaced by a new one, so entries
        /// the caller added earlier are not kept.
        /// </summary>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            sessionVariables = new StringCollection();

            // A mapping is listed only when its source is Session. Mappings that are null or come
            // from another source add nothing.
            if (SessionId != null && SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(SessionId.Name);
            }

            // For ViewId and Version a null Name is also skipped, so no null entry is added for
            // them.
            if (ViewId != null)
            {
                if (ViewId.Source == ParameterSource.Session && ViewId.Name != null)
                {
                    sessionVariables.Add(ViewId.Name);
                }
            }

            if (Version != null)
            {
                if (Version.Source == ParameterSource.Session && Version.Name != null)
                {
                    sessionVariables.Add(Version.Name);
                }
            }

        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Runs before member values are read, because the serializer does not call the
        /// constructor.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
