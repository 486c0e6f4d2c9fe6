using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Integration.AI;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// Represents the DocumentSetControl element.
    /// </summary>
    [DataContract(Name = "DocumentSetControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSetControl : FormControl, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Constructors
        /// <summary>
        /// Constructs a new instance of the DocumentSetControl class.
        /// </summary>
        public DocumentSetControl()
        {
            Initialize();
        }

        /// <summary>
        /// A control type for rendering Document Sets.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public DocumentSetControl(FormIdentity formIdentity)
            : base(formIdentity, (short)95)
        {
            Initialize();
        }
        #endregion

        #region Data contract members
        /// <summary>
        /// This member is used for XmlSerialization and DataContractSerialization purposes.
        /// </summary>
        [DataMember(Name = "Visible", Order = 0, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the session id related with the control instance.
        /// </summary>
        /// <value>The session id related with the control instance.</value>
        [DataMember(Name = "SessionId", Order = 1, IsRequired = false)]
        public MappedItem SessionId { get; set; }

		/// <summary>
		/// Gets or sets the job id related with the control instance.
		/// </summary>
		/// <value>The job id related with the control instance.</value>
		[DataMember(Name = "JobId", Order = 2, IsRequired = false)]
        public MappedItem JobId { get; set; }

        /// <summary>
        /// Gets or sets the case reference.
        /// </summary>
        [DataMember(Name = "CaseReference", Order = 3, IsRequired = false)]
        public MappedItem CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the header label.
        /// </summary>
        /// <value>The header label.</value>
        [DataMember(Name = "HeaderLabel", Order = 4, IsRequired = false)]
        public string HeaderLabel { get; set; }

        /// <summary>
        /// Allow File Upload
        /// </summary>
        [DataMember(Name = "AllowFileUpload", Order = 5, IsRequired = false)]
        public bool AllowFileUpload { get; set; }

        /// <summary>
        /// Allow selection of files in an external repository
        /// </summary>
        [DataMember(Name = "AllowExternalRepository", Order = 6, IsRequired = false)]
        public bool AllowExternalRepository { get; set; }

        /// <summary>
        /// Allow no files to be added, but don't check for required files
        /// </summary>
        [DataMember(Name = "AllowNoFileRequired", Order = 7, IsRequired = false)]
        public bool AllowNoFileRequired { get; set; }

        #endregion

        #region Public methods
        #region Converters
        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns></returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
    public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Builds a fresh core object on every call, using the converted FormIdentity. The
            // inherited overload copies the base members first, and the cast requires it to return
            // a core DocumentSetControl.
            DalsaTix.Core.Model.Forms.Controls.DocumentSetControl coreModelObject = new
                DalsaTix.Core.Model.Forms.Controls.DocumentSetControl(FormIdentity.ConvertToCoreModel());

            coreModelObject = (DalsaTix.Core.Model.Forms.Controls.DocumentSetControl)ConvertToCoreModel(coreModelObject);

            // Each MappedItem is converted only when set. A null leaves the core member at its
            // constructed value rather than clearing it.
            if (SessionId != null)
            {
                coreModelObject.SessionId = SessionId.ConvertToCoreModel();
            }
            if (JobId != null)
            {
                coreModelObject.JobId = JobId.ConvertToCoreModel();
            }
            if (CaseReference != null)
            {
                coreModelObject.CaseReference = CaseReference.ConvertToCoreModel();
            }
            // Plain values are copied unconditionally, so false and null are carried across as
            // they stand.
            coreModelObject.Visible = Visible;
            coreModelObject.HeaderLabel = HeaderLabel;
            coreModelObject.AllowFileUpload = AllowFileUpload;
            coreModelObject.AllowExternalRepository = AllowExternalRepository;
            coreModelObject.AllowNoFileRequired = AllowNoFileRequired;

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null is rejected before anything is read. The argument must be a core
            // DocumentSetControl, the only type that carries the members read below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.Controls.DocumentSetControl coreObject = coreModelObject as DalsaTix
                .Core.Model.Forms.Controls.DocumentSetControl;

            base.ConvertFromCoreModel(coreModelObject);

            // Core values are copied into the existing MappedItems (created here when absent), not
            // assigned over them. A null core member keeps the SDK value already there.
            if (coreObject.SessionId != null)
            {
                (SessionId ?? (SessionId = new MappedItem())).ConvertFromCoreModel(coreObject.SessionId);
            }
            if (coreObject.JobId != null)
            {
                (JobId ?? (JobId = new MappedItem())).ConvertFromCoreModel(coreObject.JobId);
            }
            if (coreObject.CaseReference != null)
            {
                (CaseReference ?? (CaseReference = new MappedItem())).ConvertFromCoreModel(coreObject.CaseReference);
            }

            Visible = coreObject.Visible;
            HeaderLabel = coreObject.HeaderLabel;
            AllowFileUpload = coreObject.AllowFileUpload;
            AllowExternalRepository = coreObject.AllowExternalRepository;
            AllowNoFileRequired = coreObject.AllowNoFileRequired;
        }
        #endregion Converters
        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }
        #endregion Public methods
        #region Private methods
        /// <summary>
        /// Initializes the control.
        /// </summary>
        private void Initialize()
        {
            // Enabled is inherited. It and Visible default to true, and the three MappedItems
            // start empty so ConvertFromCoreModel has instances to copy into.
            // DataContractSerializer runs no constructor, so a deserialized instance gets only
            // what the message carries.
            Enabled = true;
            Visible = true;
            SessionId = new MappedItem();
            JobId = new MappedItem();
            CaseReference = new MappedItem();
        }
        #endregion Private methods
    }
}
