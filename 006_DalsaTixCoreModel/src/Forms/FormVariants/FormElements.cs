/*
 * Holds three name-only element lists, one each for desktop, tablet and phone. It has no
 * constructor, so each list is null until assigned or deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [DataContract]
    public class FormElements
    {
        #region Data Members

        [DataMember]
        public FormElementCollection DesktopFormElements
        {
            get;
            set;
        }
        [DataMember]
        public FormElementCollection TabletFormElements
        {
            get;
            set;
        }
        [DataMember]
        public FormElementCollection PhoneFormElements
        {
            get;
            set;
        }

        #endregion Data Members
    }
}
