/*
 * Holds one email's senders, recipients, attachments, subject, body, importance and format for
 * data-contract transport, and converts it to and from the core email model. Every property setter
 * stores the value and raises PropertyChanged with the property's name. ConvertToCoreModel turns
 * the subject and body text into core Rule objects: each text becomes a Script, and its input
 * variables become RuleInputs. ConvertFromCoreModel copies the scripts and inputs back into text
 * and variable collections. Recipient and attachment collections are not replaced on the way back;
 * they are updated in place through the collections' own conversion methods, so they must already
 * exist.
 */
namespace Agility.Sdk.Model.Email
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;

    using Core = DalsaTix.Core.Model;

    /// <summary>
    /// Email information class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "EmailData")]
    public class EmailInfo : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailInfo>
    {
        /// <summary>
        /// The from field.
        /// </summary>
        private RecipientCollection fieldFrom;

        /// <summary>
        /// The to field.
        /// </summary>
        private RecipientCollection fieldTo;

        /// <summary>
        /// The c c field.
        /// </summary>
        private RecipientCollection fieldCC;

        /// <summary>
        /// The bcc field.
        /// </summary>
        private RecipientCollection fieldBcc;

        /// <summary>
        /// The attachments.
        /// </summary>
        private EmailAttachmentCollection attachments;

        /// <summary>
        ///  Input body variables
        /// </summary>
        private InputVariableCollection bodyVariables;

        /// <summary>
        /// Email subject
        /// </summary>
        private string subject;

        /// <summary>
        /// Email body
        /// </summary>
        private string body;

        /// <summary>
        /// Email importance
        /// </summary>
        private short importance;

        /// <summary>
        /// Dynamic email importance
        /// </summary>
        private string dynamicImportance;

        /// <summary>
        /// Email format
        /// </summary>
        private short format;

        /// <summary>
        /// Dynamic email format
        /// </summary>
        private string dynamicFormat;

        /// <summary>
        /// Input subject variables
        /// </summary>
        private InputVariableCollection subjectVariables;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailInfo"/> class.
        /// </summary>
        public EmailInfo()
        {
            // Every collection and the subject, body and dynamic importance strings are assigned
            // through their setters, so each fires PropertyChanged, but no handler can be attached
            // yet. Importance and Format stay 0, and DynamicFormat stays null because it is never
            // set here. Example: new EmailInfo() gives Subject "", Format 0, DynamicFormat null,
            // and an empty ToField.
            this.CCField = new RecipientCollection();
            this.BccField = new RecipientCollection();
            this.Attachments = new EmailAttachmentCollection();
            this.BodyVariables = new InputVariableCollection();
            this.SubjectVariables = new InputVariableCollection();
            this.ToField = new RecipientCollection();
            this.FromField = new RecipientCollection();
            this.Subject = string.Empty;
            this.Body = string.Empty;
            this.DynamicImportance = string.Empty;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets list of "from" recipients
        /// </summary>
        [DataMember(Name = "FromField", Order = 1, IsRequired = false)]
        public RecipientCollection FromField
        {
            get
            {
                return this.fieldFrom;
            }

            set
            {
                this.fieldFrom = value;
                // The reference is stored as given, with no copy of the items. The event fires
                // even when the same collection is assigned again, and a null value is accepted.
                this.OnPropertyChanged("FromField");
            }
        }

        /// <summary>
        /// Gets or sets list of "to" recipients
        /// </summary>
        [DataMember(Name = "ToField", Order = 2, IsRequired = false)]
        public RecipientCollection ToField
        {
            get
            {
                return this.fieldTo;
            }

            set
            {
                this.fieldTo = value;
                this.OnPropertyChanged("ToField");
            }
        }

        /// <summary>
        /// Gets or sets list of "CC" recipients
        /// </summary>
        [DataMember(Name = "CCField", Order = 3, IsRequired = false)]
        public RecipientCollection CCField
        {
            get
            {
                return this.fieldCC;
            }

            set
            {
                this.fieldCC = value;
                this.OnPropertyChanged("CCField");
            }
        }

        /// <summary>
        /// Gets or sets list of "BCC" recipients
        /// </summary>
        [DataMember(Name = "BccField", Order = 4, IsRequired = false)]
        public RecipientCollection BccField
        {
            get
            {
                return this.fieldBcc;
            }

            set
            {
                this.fieldBcc = value;
                this.OnPropertyChanged("BccField");
            }
        }

        /// <summary>
        /// Gets or sets list of attachments
        /// </summary>
        [DataMember(Name = "Attachments", Order = 5, IsRequired = false)]
        public EmailAttachmentCollection Attachments
        {
            get
            {
                return this.attachments;
            }

            set
            {
                this.attachments = value;
                this.OnPropertyChanged("Attachments");
            }
        }

        /// <summary>
        /// Gets or sets the body variables.
        /// </summary>
        [DataMember(Name = "BodyVariables", Order = 6, IsRequired = false)]
        public InputVariableCollection BodyVariables
        {
            get
            {
                return this.bodyVariables;
            }

            set
            {
                this.bodyVariables = value;
                this.OnPropertyChanged("BodyVariables");
            }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        [DataMember(Name = "Subject", Order = 7, IsRequired = false)]
        public string Subject
        {
            get
            {
                return this.subject;
            }

            set
            {
                this.subject = value;
                this.OnPropertyChanged("Subject");
            }
        }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        [DataMember(Name = "Body", Order = 8, IsRequired = false)]
        public string Body
        {
            get
            {
                return this.body;
            }

            set
            {
                this.body = value;
                this.OnPropertyChanged("Body");
            }
        }

        /// <summary>
        /// Gets or sets email importance.
        /// 0 for low, 1 for normal and 2 for high
        /// </summary>
        [DataMember(Name = "Importance", Order = 9, IsRequired = false)]
        public short Importance
        {
            get
            {
                return this.importance;
            }

            set
            {
                this.importance = value;
                this.OnPropertyChanged("Importance");
            }
        }

        /// <summary>
        /// Gets or sets the dynamic importance.
        /// </summary>
        [DataMember(Name = "DynamicImportance", Order = 10, IsRequired = false)]
        public string DynamicImportance
        {
            get
            {
                return this.dynamicImportance;
            }

            set
            {
                this.dynamicImportance = value;
                this.OnPropertyChanged("DynamicImportance");
            }
        }

        /// <summary>
        /// Gets or sets the email format.
        /// 0 for text, 1 for html.
        /// </summary>
        [DataMember(Name = "Format", Order = 11, IsRequired = false)]
        public short Format
        {
            get
            {
                return this.format;
            }

            set
            {
                this.format = value;
                this.OnPropertyChanged("Format");
            }
        }

        /// <summary>
        /// Gets or sets the dynamic format.
        /// </summary>
        [DataMember(Name = "DynamicFormat", Order = 12, IsRequired = false)]
        public string DynamicFormat
        {
            get
            {
                return this.dynamicFormat;
            }

            set
            {
                this.dynamicFormat = value;
                this.OnPropertyChanged("DynamicFormat");
            }
        }

        /// <summary>
        /// Gets or sets the subject variables.
        /// </summary>
        [DataMember(Name = "SubjectVariables", Order = 13, IsRequired = false)]
        public InputVariableCollection SubjectVariables
        {
            get
            {
                return this.subjectVariables;
            }

            set
            {
                this.subjectVariables = value;
                this.OnPropertyChanged("SubjectVariables");
            }
        }

        /// <summary>
        /// Extension data object
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            // Holds data members that this contract does not know, so they survive a deserialize
            // and serialize round trip. Unlike the other properties, it raises no PropertyChanged.
            get;
            set;
        }

        /// <summary>
        /// Convert from EmailInfo to DalsaTix.Core.Model.Email.EmailInfo
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Email.EmailInfo</returns>
        public DalsaTix.Core.Model.Email.EmailInfo ConvertToCoreModel()
        {
            // Core items are added to the new core object's collections directly, so the core
            // constructor must create those collections. The result shares no collection instances
            // with this object.
            DalsaTix.Core.Model.Email.EmailInfo coreModelObject = new DalsaTix.Core.Model.Email.EmailInfo();

            // The five recipient and attachment collections are dereferenced without a null check,
            // so all of them must be non-null here. Each BaseCollection conversion yields core
            // items, which are appended in the same order.
            foreach (DalsaTix.Core.Model.Email.EmailAttachment coreItem in this.Attachments.ConvertToCoreModel())
            {
                coreModelObject.Attachments.Add(coreItem);
            }

            foreach (DalsaTix.Core.Model.Email.Recipient coreItem in this.BccField.ConvertToCoreModel())
            {
                coreModelObject.BccField.Add(coreItem);
            }

            foreach (DalsaTix.Core.Model.Email.Recipient coreItem in this.CCField.ConvertToCoreModel())
            {
                coreModelObject.CCField.Add(coreItem);
            }

            foreach (DalsaTix.Core.Model.Email.Recipient coreItem in this.FromField.ConvertToCoreModel())
            {
                coreModelObject.FromField.Add(coreItem);
            }

            foreach (DalsaTix.Core.Model.Email.Recipient coreItem in this.ToField.ConvertToCoreModel())
            {
                coreModelObject.ToField.Add(coreItem);
            }

            // The body text becomes the Script of a new Rule. RuleInputs is always set to a fresh
            // collection, so the core body has a non-null input list even when BodyVariables is
            // null. Example: Body "Hello" with one variable (Id "n", Value "5") gives Script
            // "Hello" and one RuleInput with Id "n" and Value "5".
            coreModelObject.Body = new DalsaTix.Core.Model.Rules.Rule { Script = this.Body };
            coreModelObject.Body.RuleInputs = new DalsaTix.Core.Model.Rules.RuleInputCollection();

            if (this.BodyVariables != null)
            {
                foreach (InputVariable variable in this.BodyVariables)
                {
                    coreModelObject.Body.RuleInputs.Add(new DalsaTix.Core.Model.Rules.RuleInput { Id = variable.Id, Value = variable.Value });
                }
            }

            // The subject follows the same pattern as the body: its text becomes the Script, and
            // SubjectVariables become RuleInputs, skipped when the collection is null.
            coreModelObject.Subject = new DalsaTix.Core.Model.Rules.Rule { Script = this.Subject };
            coreModelObject.Subject.RuleInputs = new DalsaTix.Core.Model.Rules.RuleInputCollection();

            if (this.SubjectVariables != null)
            {
                foreach (InputVariable variable in this.SubjectVariables)
                {
                    coreModelObject.Subject.RuleInputs.Add(new DalsaTix.Core.Model.Rules.RuleInput { Id = variable.Id, Value = variable.Value });
                }
            }

            // The short values are cast straight to the core enums without checking them against
            // defined members. Example: Format 7 becomes an EmailFormat holding 7.
            // DocumentFileOptions checks its short against the enum values before casting.
            coreModelObject.Format = (DalsaTix.Core.Model.Enumerations.EmailFormat)this.Format;
            coreModelObject.DynamicFormat = this.DynamicFormat;
            coreModelObject.Importance = (DalsaTix.Core.Model.Enumerations.EmailPriority)this.Importance;
            coreModelObject.DynamicImportance = this.DynamicImportance;

            return coreModelObject;
        }

        /// <summary>
        /// Convert from DalsaTix.Core.Model.Email.EmailInfo to EmailInfo
        /// </summary>
        /// <param name="coreModelObject">DalsaTix.Core.Model.Email.EmailInfo</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailInfo coreModelObject)
        {
            // A null core object leaves this instance untouched and raises no error or event.
            // Several other converters call ValidateForNotNull at this point instead.
            if (coreModelObject != null)
            {
                // These collections are filled in place through their own ConvertFromCoreModel,
                // not reassigned. No PropertyChanged is raised for Attachments, BccField or
                // CCField, and each must be non-null beforehand.
                this.Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
                this.BccField.ConvertFromCoreModel(coreModelObject.BccField);
                this.CCField.ConvertFromCoreModel(coreModelObject.CCField);

                // When the core body is null, Body and BodyVariables keep their current values.
                // When the body exists but its RuleInputs is null, Body is updated and
                // BodyVariables is kept.
                if (coreModelObject.Body != null)
                {
                    this.Body = coreModelObject.Body.Script;
                    if (coreModelObject.Body.RuleInputs != null)
                    {
                        // A fresh collection replaces the old one, so earlier variables are
                        // dropped. Each new variable gets the RuleInput Id and Value.
                        this.BodyVariables = new InputVariableCollection();
                        foreach (DalsaTix.Core.Model.Rules.RuleInput i in coreModelObject.Body.RuleInputs)
                        {
                            // Each RuleInput maps to one InputVariable carrying only Id and Value,
                            // the two fields ConvertToCoreModel writes back.
                            InputVariable coreItem = new InputVariable();
                            coreItem.Id = i.Id;
                            coreItem.Value = i.Value;
                            this.BodyVariables.Add(coreItem);
                        }
                    }
                }

                // The enums are cast back to short unchanged, so an undefined value such as 7 also
                // round-trips as 7. DynamicFormat and DynamicImportance are copied even when null,
                // which replaces the empty-string default set by the constructor.
                this.Format = (short)coreModelObject.Format;
                this.Importance = (short)coreModelObject.Importance;
                this.DynamicFormat = coreModelObject.DynamicFormat;
                this.DynamicImportance = coreModelObject.DynamicImportance;

                // Subject mirrors the body handling. A null core subject keeps both Subject and
                // SubjectVariables, and null RuleInputs keep only SubjectVariables.
                if (coreModelObject.Subject != null)
                {
                    this.Subject = coreModelObject.Subject.Script;
                    if (coreModelObject.Subject.RuleInputs != null)
                    {
                        this.SubjectVariables = new InputVariableCollection();
                        foreach (DalsaTix.Core.Model.Rules.RuleInput i in coreModelObject.Subject.RuleInputs)
                        {
                            InputVariable coreItem = new InputVariable();
                            coreItem.Id = i.Id;
                            coreItem.Value = i.Value;
                            this.SubjectVariables.Add(coreItem);
                        }
                    }
                }

                // From and To are converted last, in place like the other collections, so handlers
                // see the scalar and variable PropertyChanged events before these lists change. No
                // event fires for the two lists themselves.
                this.FromField.ConvertFromCoreModel(coreModelObject.FromField);
                this.ToField.ConvertFromCoreModel(coreModelObject.ToField);
            }
        }

        /// <summary>
        /// Called when a property value changes.
        /// </summary>
        /// <param name="propertyName">Name of the property value that changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no handler attached nothing is raised. Each raise creates new event args naming
            // the property and passes this instance as the sender.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
