/*
 * Describes one filter condition on a target definition: the data field it tests, by id and name,
 * a function, an operator and a comparison value. It holds data only and applies nothing itself.
 */
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.BusinessEvents
{

    /// <summary>
    /// Summary description for TargetDefinitionCriteria.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TargetDefinitionCriteria
    {
        [System.Runtime.Serialization.DataMember()]
        public string Id
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string DataId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string DataName
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public FunctionType Function
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as free text, so no operator value is validated here.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Typed as object, so nothing here ties the stored value's type to the data field, the
        /// function or the operator.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public object Value
        {
            get;
            set;
        }
    }
}
