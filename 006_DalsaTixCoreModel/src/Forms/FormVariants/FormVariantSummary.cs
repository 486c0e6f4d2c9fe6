/*
 * Pairs a variant identity with the identity of its form. The constructor creates empty ones, and
 * deserialization, which skips constructors, takes both from the data. A new FormIdentity makes no
 * service call until its Name is set.
 */
using DalsaTix.Core.Model.Capture.Variant;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [DataContract]
    public class FormVariantSummary
    {
        public FormVariantSummary()
        {
            this.VariantIdentity = new VariantIdentity();
            this.FormIdentity = new FormIdentity();
        }

        #region Data Members

        [DataMember]
        public VariantIdentity VariantIdentity
        {
            get;
            set;
        }

        [DataMember]
        public FormIdentity FormIdentity
        {
            get;
            set;
        }
        #endregion Data Members
    }
}
