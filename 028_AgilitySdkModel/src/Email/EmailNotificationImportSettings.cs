/*
 * Email notification settings exposed as a data contract and converted to and from the core
 * EmailNotificationImportSettings. Recipients and the subject and body rules are SDK types that
 * convert themselves, while format is a number and three flags are copied as booleans. The
 * constructor creates every collection and rule because both conversions call into them without
 * null checks. None of the properties raise change notifications.
 */
using Agility.Common.Validation;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Rules;

namespace Agility.Sdk.Model.Email
{
    /// <summary>
    /// Serializable makes the private fields the serialized state for formatters that use it, so
    /// renaming them changes that format. The data contract names are not affected.
    /// </summary>
    [Serializable]
    [DataContract(Name="EmailNotificationImportSettings", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public class EmailNotificationImportSettings : IExtensibleDataObject,
        Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailNotificationImportSettings>
    {
        /// <summary>
        /// The three flags start false, and each recipient collection and rule starts as an empty
        /// object so the conversions can call into it.
        /// </summary>
        public EmailNotificationImportSettings()
        {
            this.ToField = new RecipientCollection();
            this.FromField = new RecipientCollection();
            this.CCField = new RecipientCollection();
            this.BccField = new RecipientCollection();
            this.Subject = new Rule();
            this.Body = new Rule();
            this.originatorField = false;
            this.possibilityToAttachOriginalMessageAsEML = false;
            this.possibilityToIncludeExcludeAttachments = false;
        }

        /// <summary>
        /// Plain field-backed property; assigning null here makes both conversions throw
        /// NullReferenceException on this member, and the same holds for the other recipient fields
        /// and both rules.
        /// </summary>
        private RecipientCollection fieldTo;
        [DataMember(Name="ToField", Order=0, IsRequired= false)]
        public RecipientCollection ToField
        {
            get
            {
                return this.fieldTo;
            }
            set
            {
                this.fieldTo = value;
            }
        }

        private RecipientCollection fieldFrom;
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
            }
        }

        private RecipientCollection fieldCC;
        [DataMember(Name = "CCField", Order = 2, IsRequired = false)]
        public RecipientCollection CCField
        {
            get
            {
                return this.fieldCC;
            }
            set
            {
                this.fieldCC = value;
            }
        }

        private RecipientCollection fieldBcc;
        [DataMember(Name = "BccField", Order = 3, IsRequired = false)]
        public RecipientCollection BccField
        {
            get
            {
                return this.fieldBcc;
            }
            set
            {
                this.fieldBcc = value;
            }
        }

        private Agility.Sdk.Model.Rules.Rule subject;
        [DataMember(Name = "Subject", Order = 4, IsRequired = false)]
        public Rules.Rule Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                this.subject = value;
            }
        }

       
        private Agility.Sdk.Model.Rules.Rule body;
        [DataMember(Name = "Body", Order = 5, IsRequired = false)]
        public Rules.Rule Body
        {
            get
            {
                return this.body;
            }
            set
            {
                this.body = value;
            }
        }

        private short format;
        [DataMember(Name = "Format", Order = 6, IsRequired = false)]
        public short Format
        {
            get
            {
                return this.format;
            }
            set
            {
                this.format = value;
            }
        }

        /// <summary>
        /// Copied to and from the core OriginatorField unchanged, as are the two Possibility flags.
        /// </summary>
        private bool originatorField;
        [DataMember(Name = "OriginatorField", Order = 7, IsRequired = false)]
        public bool OriginatorField
        {
            get
            {
                return this.originatorField;
            }
            set
            {
                this.originatorField = value;
            }
        }

        private bool possibilityToIncludeExcludeAttachments;

        [DataMember(Name = "PossibilityToIncludeExcludeAttachments", Order = 8, IsRequired = false)]
        public bool PossibilityToIncludeExcludeAttachments
        {
            get { return this.possibilityToIncludeExcludeAttachments; }
            set { this.possibilityToIncludeExcludeAttachments = value; }
        }

        private bool possibilityToAttachOriginalMessageAsEML;

        [DataMember(Name = "PossibilityToAttachOriginalMessageAsEML", Order = 9, IsRequired = false)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Naming", 
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "EML",
            Justification="ok")]
        public bool PossibilityToAttachOriginalMessageAsEML
        {
            get { return this.possibilityToAttachOriginalMessageAsEML; }
            set { this.possibilityToAttachOriginalMessageAsEML = value; }
        }
        
        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Email.EmailNotificationImportSettings> Members

        public DalsaTix.Core.Model.Email.EmailNotificationImportSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Email.EmailNotificationImportSettings ret
                = new DalsaTix.Core.Model.Email.EmailNotificationImportSettings();
            // Each converted recipient is appended to the list the core settings already hold.
            // This relies on the core constructor creating ToField, FromField, CCField and
            // BccField as List<Recipient> instances.
            foreach (var rec in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ToField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.ToField).Add(rec);
            }
            foreach (var rec in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)FromField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.FromField).Add(rec);
            }
            foreach (var rec in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)CCField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.CCField).Add(rec);
            }
            foreach (var rec in (System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)BccField.ConvertToCoreModel())
            {
                ((System.Collections.Generic.List<DalsaTix.Core.Model.Email.Recipient>)ret.BccField).Add(rec);
            }
            // Subject and Body must be non-null here, unlike EmailInfo3, where a null rule is
            // skipped.
            ret.Subject = Subject.ConvertToCoreModel();
            ret.Body = Body.ConvertToCoreModel();
            // Format is cast to the core EmailFormat without range checking; for example, 1
            // becomes (EmailFormat)1.
            ret.Format = (DalsaTix.Core.Model.Enumerations.EmailFormat)Format;
            ret.OriginatorField = OriginatorField;
            ret.PossibilityToIncludeExcludeAttachments = PossibilityToIncludeExcludeAttachments;
            ret.PossibilityToAttachOriginalMessageAsEML = PossibilityToAttachOriginalMessageAsEML;
            return ret;
        }
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Email.EmailNotificationImportSettings coreModelObject)
        {
            if (coreModelObject != null)
            {
                // Recipient collections are filled in place, so their instances are kept. A null
                // input skips every assignment and leaves the current settings as they were.
                ToField.ConvertFromCoreModel(coreModelObject.ToField);
                FromField.ConvertFromCoreModel(coreModelObject.FromField);
                BccField.ConvertFromCoreModel(coreModelObject.BccField);
                CCField.ConvertFromCoreModel(coreModelObject.CCField);
                // A null core Body or Subject leaves the current rule as it is rather than
                // clearing it.
                if (coreModelObject.Body != null)
                {
                    Body.ConvertFromCoreModel(coreModelObject.Body);
                }
                if (coreModelObject.Subject != null)
                {
                    Subject.ConvertFromCoreModel(coreModelObject.Subject);
                }
                Format = (short)coreModelObject.Format;
                // Writing the field directly is equivalent to the setter here, since the setter
                // does nothing else.
                this.originatorField = coreModelObject.OriginatorField;
                PossibilityToIncludeExcludeAttachments
                    = coreModelObject.PossibilityToIncludeExcludeAttachments;
                PossibilityToAttachOriginalMessageAsEML
                    = coreModelObject.PossibilityToAttachOriginalMessageAsEML;
            }
        }
        #endregion
    }
}
