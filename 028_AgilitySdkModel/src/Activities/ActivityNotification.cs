namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.ActivityNotification"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ActivityNotification", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityNotification : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivityNotification>
    {
        /// <summary>
        /// Gets or sets the send email.
        /// </summary>
        [DataMember(Name = "SendEmail", Order = 1, IsRequired = false)]
        public bool SendEmail { get; set; }

        /// <summary>
        /// Gets or sets the send to.
        /// </summary>
        [DataMember(Name = "SendTo", Order = 2, IsRequired = false)]
        public Int16 SendTo { get; set; }

        /// <summary>
        /// Gets or sets the subject text.
        /// </summary>
        [DataMember(Name = "SubjectText", Order = 3, IsRequired = false)]
        public string SubjectText { get; set; }

        /// <summary>
        /// Gets or sets the subject variable.
        /// </summary>
        [DataMember(Name = "SubjectVariable", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity SubjectVariable { get; set; }

        /// <summary>
        /// Gets or sets the content text.
        /// </summary>
        [DataMember(Name = "ContentText", Order = 5, IsRequired = false)]
        public string ContentText { get; set; }

        /// <summary>
        /// Gets or sets the content variable.
        /// </summary>
        [DataMember(Name = "ContentVariable", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity ContentVariable { get; set; }

        /// <summary>
        /// Gets or sets the url text.
        /// </summary>
        [DataMember(Name = "UrlText", Order = 7, IsRequired = false)]
        public string UrlText { get; set; }

        /// <summary>
        /// Gets or sets the url variable.
        /// </summary>
        [DataMember(Name = "UrlVariable", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity UrlVariable { get; set; }

        /// <summary>
        /// Gets or sets the append associated file.
        /// </summary>
        [DataMember(Name = "AppendAssociatedFile", Order = 9, IsRequired = false)]
        public bool AppendAssociatedFile { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.ActivityNotification ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.ActivityNotification();
            coreModelObject.SendEmail = this.SendEmail;
            coreModelObject.SendTo = (DalsaTix.Core.Model.Enumerations.EmailToType)this.SendTo;
            coreModelObject.SubjectText = this.SubjectText;
            if (this.SubjectVariable != null)
            {
                coreModelObject.SubjectVariable = this.SubjectVariable.ConvertToCoreModel();
            }
            coreModelObject.ContentText = this.ContentText;
            if (this.ContentVariable != null)
            {
                coreModelObject.ContentVariable = this.ContentVariable.ConvertToCoreModel();
            }
            coreModelObject.UrlText = this.UrlText;
            if (this.UrlVariable != null)
            {
                coreModelObject.UrlVariable = this.UrlVariable.ConvertToCoreModel();
            }
            coreModelObject.AppendAssociatedFile = this.AppendAssociatedFile;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivityNotification coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SendEmail = coreModelObject.SendEmail;
            this.SendTo = (Int16)coreModelObject.SendTo;
            this.SubjectText = coreModelObject.SubjectText;
            if (coreModelObject.SubjectVariable != null)
            {
                this.SubjectVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.SubjectVariable.ConvertFromCoreModel(coreModelObject.SubjectVariable);
            }
            this.ContentText = coreModelObject.ContentText;
            if (coreModelObject.ContentVariable != null)
            {
                this.ContentVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.ContentVariable.ConvertFromCoreModel(coreModelObject.ContentVariable);
            }
            this.UrlText = coreModelObject.UrlText;
            if (coreModelObject.UrlVariable != null)
            {
                this.UrlVariable = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.UrlVariable.ConvertFromCoreModel(coreModelObject.UrlVariable);
            }
            this.AppendAssociatedFile = coreModelObject.AppendAssociatedFile;
        }
    }
}
