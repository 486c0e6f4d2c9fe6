/*
 * Flat, string-based email description for the service contract, converted to and from the core
 * EmailInfo. ConvertToCoreModel turns each address string into a Recipient and turns the subject
 * and body strings into rule scripts. ConvertFromCoreModel goes the other way and keeps only the
 * first sender. The constructor starts every collection and string empty, but
 * DataContractSerializer does not run constructors, so members absent from a message arrive null,
 * which is why the conversions null-check the collections.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Server;
using System.ComponentModel;

namespace Agility.Sdk.Model.Email
{
    [DataContract(Name="EmailInfo2", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class EmailInfo2: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailInfo>
    {
        #region constructor
        public EmailInfo2()
        {
            this.CCField = new Agility.Sdk.Model.Server.StringCollection();
            this.BccField = new Agility.Sdk.Model.Server.StringCollection();
            this.Attachments = new EmailAttachment2Collection();
            this.ToField = new Agility.Sdk.Model.Server.StringCollection();
            this.Subject = string.Empty;
            this.Body = string.Empty;
            this.FromField = string.Empty;
        }
        #endregion

        #region properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Holds a single sender address, which ConvertToCoreModel wraps as the only From
        /// recipient.
        /// </summary>
        [DataMember(Name = "FromField", Order = 1, IsRequired = false)]
        public string FromField
        {
            get;
            set;
        }
        /// <summary>
        /// Each string is one address and becomes one core Recipient, in list order.
        /// </summary>
        [DataMember(Name = "ToField", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection ToField
        {
            get;
            set;
        }
        
        [DataMember(Name = "CCField", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection CCField
        {
            get;
            set;
        }

        [DataMember(Name = "BccField", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Server.StringCollection BccField
        {
            get;
            set;
        }

        [DataMember(Name = "Attachments", Order = 5, IsRequired = false)]
        public EmailAttachment2Collection Attachments
        {
            get;
            set;
        }

        [DataMember(Name = "Subject", Order = 6, IsRequired = false)]
        public string Subject
        {
            get;
            set;
        }

        [DataMember(Name = "Body", Order = 7, IsRequired = false)]
        public string Body
        {
            get;
            set;
        }

        /// <summary>
        /// Importance and Format travel as raw short values and are cast to the core EmailPriority
        /// and EmailFormat enums without a range check, so an unknown number passes through as an
        /// undefined enum value.
        /// </summary>
        [DataMember(Name = "Importance", Order = 8, IsRequired = false)]
        public short Importance
        {
            get;
            set;
        }
        
        [DataMember(Name = "Format", Order = 9, IsRequired = false)]
        public short Format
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
            // The From recipient is always added, so the core From list holds exactly one entry;
            // for example, FromField "" yields one Recipient whose EmailTarget is "". The casts
            // assume each core recipient collection is a List<Recipient> and would throw
            // InvalidCastException otherwise.
            ret.FromField = new DalsaTix.Core.Model.Email.RecipientCollection();
            ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.FromField).Add(new DalsaTix.Core.Model.Email.Recipient() { EmailTarget = this.FromField });
            // A null list leaves the core ToField as the core constructor set it, while an empty
            // list gives an empty core collection. For example, ["a","b"] yields two Recipients in
            // that order; CC and Bcc follow the same rule.
            if (this.ToField != null)
            {
                ret.ToField = new DalsaTix.Core.Model.Email.RecipientCollection();
                foreach (var r in this.ToField)
                {
                    ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.ToField).Add(new DalsaTix.Core.Model.Email.Recipient() { EmailTarget = r });
                }
            }
            if (this.CCField != null)
            {
                ret.CCField = new DalsaTix.Core.Model.Email.RecipientCollection();
                foreach (var r in this.CCField)
                {
                    ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.CCField).Add(new DalsaTix.Core.Model.Email.Recipient() { EmailTarget = r });
                }
            }
            if (this.BccField != null)
            {
                ret.BccField = new DalsaTix.Core.Model.Email.RecipientCollection();
                foreach (var r in this.BccField)
                {
                    ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.BccField).Add(new DalsaTix.Core.Model.Email.Recipient() { EmailTarget = r });
                }
            }

            // Subject and body become rule objects whose Script is the plain text, and no other
            // Rule member is set.
            ret.Body = new DalsaTix.Core.Model.Rules.Rule() { Script = Body };
            // Example: Format 1 becomes (EmailFormat)1; the reverse cast in ConvertFromCoreModel
            // turns it back into 1.
            ret.Format = (DalsaTix.Core.Model.Enumerations.EmailFormat)this.Format;
            ret.Importance = (DalsaTix.Core.Model.Enumerations.EmailPriority)this.Importance;
            ret.Subject = new DalsaTix.Core.Model.Rules.Rule() { Script = Subject };
            if (this.Attachments != null)
            {
                ret.Attachments = new DalsaTix.Core.Model.Email.EmailAttachmentCollection();
                // The collection's own conversion produces core attachments, and each is copied
                // into a fresh EmailAttachment before being added. The returned list therefore
                // holds separate objects, though each Attachment value is still the same
                // reference.
                foreach (var attachment in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.EmailAttachment>)this.Attachments.ConvertToCoreModel())
                {
                    DalsaTix.Core.Model.Email.EmailAttachment att = new DalsaTix.Core.Model.Email.EmailAttachment();
                    att.Name = attachment.Name;
                    att.Attachment = attachment.Attachment;
                    att.MimeType = attachment.MimeType;
                    ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.EmailAttachment>)ret.Attachments).Add(att);
                }
            }

            return ret;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailInfo coreModelObject)
        {
            if (coreModelObject != null)
            {
                // Only the first sender is kept and any further From recipients are dropped. The
                // sender EmailTarget may be null; the To, CC and Bcc targets below must be non-null.
                if (coreModelObject.FromField != null && ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.FromField).Count > 0)
                {
                    this.FromField = System.Convert.ToString(((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.FromField)[0].EmailTarget);
                }
                // A To, CC or Bcc list is replaced only when the core list has at least one entry.
                // A null or empty core list leaves the current collection untouched, such as the
                // constructor's empty one or earlier contents.
                if (coreModelObject.ToField != null && ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.ToField).Count > 0)
                {
                    this.ToField = new StringCollection();
                    foreach (var t in ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.ToField))
                    {
                        this.ToField.Add(t.EmailTarget.ToString());
                    }
                }
                if (coreModelObject.CCField != null && ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.CCField).Count > 0)
                {
                    this.CCField = new StringCollection();
                    foreach (var t in ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.CCField))
                    {
                        this.CCField.Add(t.EmailTarget.ToString());
                    }
                }
                if (coreModelObject.BccField != null && ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.BccField).Count > 0)
                {
                    this.BccField = new StringCollection();
                    foreach (var t in ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)coreModelObject.BccField))
                    {
                        this.BccField.Add(t.EmailTarget.ToString());
                    }
                }
                // A null Body or Subject rule leaves the current string in place; otherwise the
                // rule's Script becomes the plain text.
                if (coreModelObject.Body != null)
                {
                    this.Body = coreModelObject.Body.Script;
                }
                if (coreModelObject.Subject != null)
                {
                    this.Subject = coreModelObject.Subject.Script;
                }
                this.Format = (short)coreModelObject.Format;
                this.Importance = (short)coreModelObject.Importance;
                // Attachments is always replaced by a new collection before being filled, so
                // attachments this object held before are dropped.
                this.Attachments = new EmailAttachment2Collection();
                this.Attachments.ConvertFromCoreModel(coreModelObject.Attachments);
            }
        }
        #endregion
        /// <summary>
        /// Copies the delegate to a local first, so an unsubscribe on another thread between the
        /// null check and the call cannot make the invocation hit null.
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
