/*
 * Data-contract element holding an id, a name and a control type. Form's tab and table walkers
 * create one per tab, page, cell, control and table column.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.FormVariants
{
    [DataContract]
    public class FormElement2
    {
        #region Data Members

        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public FormControlType ControlType
        {
            get;
            set;
        }

        #endregion Data Members
    }
}
