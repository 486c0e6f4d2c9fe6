/*
 * Data-contract form element that carries only a name.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [DataContract]
    public class FormElement
    {
        #region Data Members

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        #endregion Data Members
    }
}
