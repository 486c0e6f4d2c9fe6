/*
 * Rule-based email description for the service contract, converted to and from the core EmailInfo.
 * Recipients, attachments, headers and the subject and body rules are SDK types that convert
 * themselves, and this class only moves their results between the two objects. Format and
 * importance travel both as numbers and as the DynamicFormat and DynamicImportance strings.
 * Setting most properties raises PropertyChanged, and both conversions assume the collections
 * created by the constructor are still in place.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.References.WebServices;
using Agility.Sdk.Model.Rules;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;

namespace Agility.Sdk.Model.Email
{
    [DataContract(Name = "EmailInfo3", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmailInfo3 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailInfo>
    {
        /// <summary>
        /// Every collection and both rules start as non-null objects because both conversion
        /// methods dereference most of them without null checks; DynamicFormat alone is left null.
        /// </summary>
        public EmailInfo3()
        {
            this.CCField = new RecipientCollection();
            this.BccField = new RecipientCollection();
            this.Attachments = new EmailAttachmentCollection();
            this.ToField = new RecipientCollection();
            this.FromField = new RecipientCollection();
            this.SubjectRule = new Rule();
            this.BodyRule = new Rule();
            this.DynamicImportance = string.Empty;
            this.CustomHeaders = new HttpHeaderCollection();
        }

        #region properties

        /// <summary>
        /// Raised by the setters of the recipient, attachment, importance and format properties.
        /// SubjectRule, BodyRule and CustomHeaders are auto-properties and raise nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private RecipientCollection fieldFrom;
        /// <summary>
        /// Order values here start at 0, and the serializer places members by Order before name, so
        /// these values fix the element order on the wire.
        /// </summary>
        [DataMember(Name = "FromField", Order = 0, IsRequired = false)]
        public RecipientCollection FromField
        {
            get { return this.fieldFrom; }
            set { this.fieldFrom = value; OnPropertyChanged("FromField"); }
        }

        private RecipientCollection fieldTo;
        [DataMember(Name = "ToField", Order = 1, IsRequired = false)]
        public RecipientCollection ToField
        {
            get { return this.fieldTo; }
            set { this.fieldTo = value; OnPropertyChanged("ToField");}
        }

        private RecipientCollection fieldCC;
        [DataMember(Name = "CCField", Order = 2, IsRequired = false)]
        public RecipientCollection CCField
        {
            get { return this.fieldCC; }
            set { this.fieldCC = value; OnPropertyChanged("CCField"); }
        }


        private RecipientCollection fieldBcc;
        [DataMember(Name = "BccField", Order = 3, IsRequired = false)]
        public RecipientCollection BccField
        {
            get { return this.fieldBcc; }
            set
            {this.fieldBcc = value; OnPropertyChanged("BccField"); }
        }

        private EmailAttachmentCollection attachments;
        [DataMember(Name = "Attachments", Order = 4, IsRequired = false)]
        public EmailAttachmentCollection Attachments
        {
            get { return attachments; }
            set { attachments = value; OnPropertyChanged("Attachments"); }
        }

        private short importance;
        [DataMember(Name = "Importance", Order = 5, IsRequired = false)]
        public short Importance
        {
            get { return importance; }
            set { importance = value; OnPropertyChanged("Importance"); }
        }

        private string dynamicImportance;
        /// <summary>
        /// Passed through unchanged to the core DynamicImportance, alongside the numeric
        /// Importance; the constructor starts it as an empty string.
        /// </summary>
        [DataMember(Name = "DynamicImportance", Order = 6, IsRequired = false)]
        public string DynamicImportance
        {
            get { return dynamicImportance; }
            set { dynamicImportance = value; OnPropertyChanged("DynamicImportance"); }
        }

        private short format;
        [DataMember(Name = "Format", Order = 7, IsRequired = false)]
        public short Format
        {
            get { return format; }
            set { format = value; OnPropertyChanged("Format"); }
        }

        private string dynamicFormat;
        [DataMember(Name = "DynamicFormat", Order = 8, IsRequired = false)]
        public string DynamicFormat
        {
            get { return dynamicFormat; }
            set { dynamicFormat = value; OnPropertyChanged("DynamicFormat"); }
        }

        [DataMember(Name = "SubjectRule", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Rules.Rule SubjectRule
        {
            get;
            set;
        }

        [DataMember(Name = "BodyRule", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Rules.Rule BodyRule
        {
            get;
            set;
        }

        [DataMember(Name = "CustomHeaders", Order = 11, IsRequired = false)]
        public HttpHeaderCollection CustomHeaders
        {
            get;
            set;
        }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailInfo> Members

        public DalsaTix.Core.Model.Email.EmailInfo ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Email.EmailInfo ret = new DalsaTix.Core.Model.Email.EmailInfo();
            // Converted items are appended to the lists the core EmailInfo already holds, so this
            // relies on the core constructor creating them as Lists of the item type. Attachments,
            // BccField, CCField, FromField and ToField must be non-null here.
            foreach (var attachment in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.EmailAttachment>)Attachments.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.EmailAttachment>)ret.Attachments).Add(attachment);
            }
            foreach (var bccRecipient in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)BccField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.BccField).Add(bccRecipient);
            }
            foreach (var ccRecipient in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)CCField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.CCField).Add(ccRecipient);
            }
            foreach (var fromRecipient in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)FromField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.FromField).Add(fromRecipient);
            }
            foreach (var toRecipient in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ToField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.ToField).Add(toRecipient);
            }
            // A null rule leaves the core Body or Subject as its constructor set it.
            if (BodyRule != null)
            {
                ret.Body = BodyRule.ConvertToCoreModel();
            }
            if (SubjectRule != null)
            {
                ret.Subject = SubjectRule.ConvertToCoreModel();
            }
            // Example: Format 2 becomes (EmailFormat)2, with no check that the number is a defined
            // value; DynamicFormat is copied beside it as text.
            ret.Format = (DalsaTix.Core.Model.Enumerations.EmailFormat)Format;
            ret.DynamicFormat = DynamicFormat;
            ret.Importance = (DalsaTix.Core.Model.Enumerations.EmailPriority)Importance;
            ret.DynamicImportance = DynamicImportance;
            // With CustomHeaders null, the core keeps its own CustomHeaders. Otherwise the core
            // gets a new collection holding the converted headers, replacing whatever its
            // constructor set.
            if (CustomHeaders != null)
            {
                ret.CustomHeaders = new DalsaTix.Core.Model.References.WebServices.HttpHeaderCollection();
                foreach (var header in (System.Collections.Generic.List<DalsaTix.Core.Model.References.WebServices.HttpHeader>)CustomHeaders.ConvertToCoreModel())
                {
                    ((System.Collections.Generic.List<DalsaTix.Core.Model.References.WebServices.HttpHeader>)ret.CustomHeaders).Add(header);
                }
            }

            return ret;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailInfo coreModelObject)
        {
            if (coreModelObject != null)
            {
                // The collections are filled in place rather than replaced, so no PropertyChanged
                // is raised for them, and their instances stay the ones any listener already
                // holds.
                Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
                BccField.ConvertFromCoreModel(coreModelObject.BccField);
                CCField.ConvertFromCoreModel(coreModelObject.CCField);
                // A rule is updated in place only when both this side and the core side are
                // non-null, so a null BodyRule or SubjectRule here stays null.
                if (BodyRule != null && coreModelObject.Body != null)
                {
                    BodyRule.ConvertFromCoreModel(coreModelObject.Body);
                }
                if (SubjectRule != null && coreModelObject.Subject != null)
                {
                    SubjectRule.ConvertFromCoreModel(coreModelObject.Subject);
                }
                // These four go through the setters, so listeners see Format, Importance,
                // DynamicFormat and DynamicImportance change in that order.
                Format = (short)coreModelObject.Format;
                Importance = (short)coreModelObject.Importance;
                DynamicFormat = coreModelObject.DynamicFormat;
                DynamicImportance = coreModelObject.DynamicImportance;
                FromField.ConvertFromCoreModel(coreModelObject.FromField);
                ToField.ConvertFromCoreModel(coreModelObject.ToField);
                // CustomHeaders is replaced with a newly filled collection only when the core has
                // one; otherwise the current headers stay.
                if (coreModelObject.CustomHeaders != null)
                {
                    CustomHeaders = new HttpHeaderCollection();
                    CustomHeaders.ConvertFromCoreModel(coreModelObject.CustomHeaders);
                }
            }
        }

        #endregion
        /// <summary>
        /// The local copy of the delegate keeps a concurrent unsubscribe from turning the checked
        /// handler into null before it is invoked.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    
}
