/*
 * Holds three lists of id, name and type elements, one each for desktop, tablet and phone. It has
 * no constructor, so each list is null until assigned or deserialized.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [DataContract]
    public class FormElements2
    {
        #region Data Members

        [DataMember]
        public FormElement2Collection DesktopFormElements
        {
            get;
            set;
        }
        [DataMember]
        public FormElement2Collection TabletFormElements
        {
            get;
            set;
        }
        [DataMember]
        public FormElement2Collection PhoneFormElements
        {
            get;
            set;
        }

        #endregion Data Members
    }
}
