/*
 * Holds a serializable request to update a complex variable: the action kind, a value, column
 * data, a row index, search criteria, the variable id and two process identities. Both the
 * constructor and the deserialization hook call Initialize, so each collection and identity member
 * starts as an empty instance rather than null.
 */
#region Using Directives

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class UpdateComplexVariableAction
    {
        #region Constructors

        public UpdateComplexVariableAction()
        {
            this.Initialize();
        }

        #endregion

        #region Data Members

        [DataMember]
        public UpdateComplexVariableActionType Action { get; set; }

        [DataMember]
        public object ComplexVariableValue { get; set; }

        [DataMember]
        public ComplexVarColumnCollection ColumnData { get; set; }

        [DataMember]
        public short RowIndex { get; set; }

        [DataMember]
        public ComplexVarColumnCollection SearchCriteria { get; set; }

        [DataMember]
        public string VariableId { get; set; }

        [DataMember]
        public ProcessIdentity CurrentProcessIdentity { get; set; }

        [DataMember]
        public ProcessIdentity AssociatedCaseProcessIdentity { get; set; }

        #endregion

        #region Context

        private void Initialize()
        {
            this.ColumnData = new ComplexVarColumnCollection();
            this.SearchCriteria = new ComplexVarColumnCollection();
            this.CurrentProcessIdentity = new ProcessIdentity();
            this.AssociatedCaseProcessIdentity = new ProcessIdentity();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook is what gives deserialized
        /// instances non-null collections and identities; members present in the payload then
        /// overwrite them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion
    }
}
