using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.CCM;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is used to interact with the CCM server
    /// </summary>
    [DataContract]
    public class CCMControl : FormControl
    {
        /// <summary>
        /// Constructs the <see cref="CCMControl"/>
        /// </summary>
        public CCMControl()
        {
            // Both constructors create empty Recipients and OrganisationalMetaData collections.
            // There is no OnDeserializing callback here, so a deserialized instance keeps whatever
            // the message holds, including null.
            this.Initialize();
        }

        /// <summary>
        /// Constructs the <see cref="CCMControl"/>
        /// </summary>
        /// <param name="formIdentity">The identity of the form that the control belongs to</param>
        public CCMControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CCMControl)
        {
            this.Initialize();
        }

        /// <summary>
        /// The identity of the data backbone project, this is used to construct the data backbone which will be sent to the CCM server
        /// </summary>
        [DataMember]
        public CCMProjectIdentity DataBackboneProject { get; set; }

        /// <summary>
        /// This is the type of communication distribution that will be executed with the recipients, this can either be email or SAUP
        /// </summary>
        [DataMember]
        public CCMDistributionType DistributionType { get; set; }

        /// <summary>
        /// This is the recipient collection DataContract
        /// NOTE* due to Service Reference issues we cannot use the IRecipientCollection interface Type
        /// </summary>
        [DataMember]
        public RecipientCollection Recipients { get; set; }

        /// <summary>
        /// This is the organisational meta data collection the CCM server will update or acquire depending on the ModeOfOperation
        /// on the server
        /// NOTE* due to Service Reference issues we cannot use the IOrganisationalMetaDataCollection interface Type
        /// </summary>
        [DataMember]
        public OrganisationalMetaDataCollection OrganisationalMetaData { get; set; }

        /// <summary>
        /// This represents either a session variable or a hard coded value that is a string that represents the data backbone XML
        /// </summary>
        [DataMember]
        public MappedItem DataBackboneXml { get; set; }

        /// <summary>
        /// The session id of the session we should use to act upon
        /// </summary>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// The server identity of the CCM site containing the CCM server we should communicate with
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity ServerIdentity { get; set; }

        /// <summary>
        /// This is the collection of document forms that we should query against the submission to see if we need to execure them
        /// against the CCM server
        /// </summary>
        [DataMember]
        public CCMDocumentFormConfigurationCollection DocumentsConfiguration { get; set; }

        /// <summary>
        /// The tracking id we should include in the data backbone XML
        /// </summary>
        [DataMember]
        public MappedItem TrackingId { get; set; }

        /// <summary>
        /// When true, the CCM control will call the method on the CCM server and tell it to store the package. When false it is assumed that the package has allready been stored on the CCM server
        /// </summary>
        [DataMember]
        public Boolean StorePackage { get; set; }

        /// <summary>
        /// The package id we should include in the request to the CCM server to identify the package we should fetch
        /// </summary>
        [DataMember]
        public MappedItem PackageId { get; set; }

        /// <summary>
        /// When true, the CCM control will distribute the package via the distribution type property
        /// </summary>
        [DataMember]
        public Boolean Distribute { get; set; }

        /// <summary>
        /// This will contain the template identity which the package is based on
        /// </summary>
        [DataMember]
        public CCMTemplateIdentity Template { get; set; }

        /// <summary>
        /// This is the mode of operation we should use when updating the CCM server with the relevant information
        /// </summary>
        [DataMember]
        public CCMModeOfOperation ModeOfOperation { get; set; }

        /// <summary>
        /// When true, the control display
        /// </summary>
        [DataMember]
        public Boolean Visible { get; set; }

        /// <summary>
        /// This defines the border size of the control that gets rendered
        /// </summary>
        [DataMember]
        public Int16 Border { get; set; }

        /// <summary>
        /// This defines the color of the border of the control that gets rendered
        /// </summary>
        [DataMember]
        public String BorderColor { get; set; }

        /// <summary>
        /// Builds the default control events available to the CCM control
        /// </summary>
        public override void CreateEvents()
        {
            // OnCompleted is appended after the base events and is the only control-specific
            // event.
            base.CreateEvents();

            FormEvent onCompleted = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.OnCompleted
            };
            FormControlEvents.Add(onCompleted);
        }

        /// <summary>
        /// Custom control specific logic to determine the session variables this instance references
        /// </summary>
        /// <param name="sessionVariables">The session variables used on this form control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The incoming collection must be non-null even though it is replaced on the next
            // line, so callers have to pass an initialized instance.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // The caller's reference is replaced by a new collection, so any entries it held
            // before the call are discarded, not merged.
            sessionVariables = new StringCollection();

            // SessionId counts only when it is non-null and comes from the session. Its Name is
            // added even when it is null.
            if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(this.SessionId.Name);
            }
            // The other mapped items count only when they are non-null, come from the session, and
            // have a name. Duplicate names are added again if two items share a variable.
            if (this.TrackingId != null && this.TrackingId.Source == ParameterSource.Session && this.TrackingId.Name != null)
            {
                sessionVariables.Add(this.TrackingId.Name);
            }
            if (this.PackageId != null && this.PackageId.Source == ParameterSource.Session && this.PackageId.Name != null)
            {
                sessionVariables.Add(this.PackageId.Name);
            }
            if (this.DataBackboneXml != null && this.DataBackboneXml.Source == ParameterSource.Session && this.DataBackboneXml.Name != null)
            {
                sessionVariables.Add(this.DataBackboneXml.Name);
            }
        }

        /// <summary>
        /// Initializes the control
        /// </summary>
        private void Initialize()
        {
            // Collections start empty so that callers can add to them without null checks on newly
            // constructed controls.
            this.Recipients = new RecipientCollection();
            this.OrganisationalMetaData = new OrganisationalMetaDataCollection();
        }
    }
}
