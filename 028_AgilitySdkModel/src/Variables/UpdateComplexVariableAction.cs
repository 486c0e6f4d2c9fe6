namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents information on how to update a complex variable.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "UpdateComplexVariableAction")]
    public class UpdateComplexVariableAction : IExtensibleDataObject, ICoreModelConvertible<ServerModel.UpdateComplexVariableAction>
    {
        #region Private Fields

        /// <summary>
        /// Complex Variable Action Type
        /// </summary>
        private Int16 action;

        /// <summary>
        /// The index where the given row(s) change should be performed at
        /// </summary>
        private Int16 rowIndex;

        /// <summary>
        /// Value of Complex Variable
        /// </summary>
        private object complexVariableValue;

        /// <summary>
        /// Columns of data that should be set onto a ComplexVariable
        /// </summary>
        private ComplexVarColumnCollection columnData;

        /// <summary>
        /// Find critiria for row column values to perform update.
        /// </summary>
        private ComplexVarColumnCollection searchCriteria;

        /// <summary>
        /// Find critiria for Complex Variable Id to be updated with given column values.
        /// </summary>
        private string variableId;

        #endregion Private Fields

        #region Constructor

        /// <summary>
        /// Creates every member that the conversions fill in place. ConvertToCoreModel allows null
        /// ColumnData, SearchCriteria and process identities; ConvertFromCoreModel fills all four
        /// in place, so they must stay non-null for it.
        /// </summary>
        public UpdateComplexVariableAction()
        {
            this.ComplexVariableValue = null;
            this.ColumnData = new ComplexVarColumnCollection();
            this.SearchCriteria = new ComplexVarColumnCollection();
            this.CurrentProcessIdentity = new Processes.ProcessIdentity();
            this.AssociatedCaseProcessIdentity = new Processes.ProcessIdentity();
        }

        #endregion Constructor         

        /// <summary>
        /// <para>The action to perform on complex variable.</para>
        /// </summary>   
        [DataMember(Name = "Action", Order = 1, IsRequired = false)]
        public Int16 Action
        {
            get { return this.action; }
            set { this.action = value; }
        }        

        /// <summary>
        ///  <para>The Complex Variable Value.</para>
        /// </summary>  
        [DataMember(Name = "ComplexVariableValue", Order = 2, IsRequired = false)]
        public object ComplexVariableValue
        {
            get { return this.complexVariableValue; }
            set { this.complexVariableValue = value; }
        }

        /// <summary>
        /// <para>The Data to change in Complex Variable.</para>
        /// </summary>  
        [DataMember(Name = "ColumnData", Order = 3, IsRequired = false)]
        public ComplexVarColumnCollection ColumnData
        {
            get { return this.columnData; }
            set { this.columnData = value; }
        }        

        /// <summary>
        /// <para>Index of row where value should change</para>
        /// </summary>  
        [DataMember(Name = "RowIndex", Order = 4, IsRequired = false)]
        public Int16 RowIndex
        {
            get { return this.rowIndex; }
            set { this.rowIndex = value; }
        }       

        /// <summary>
        /// <para>Search according column value and indexes.</para>
        /// </summary>  
        [DataMember(Name = "SearchCriteria", Order = 5, IsRequired = false)]
        public ComplexVarColumnCollection SearchCriteria
        {
            get { return this.searchCriteria; }
            set { this.searchCriteria = value; }
        }

        /// <summary>
        /// <para>Search according to variable Id.</para>
        /// </summary>  
        [DataMember(Name = "VariableId", Order = 6, IsRequired = false)]
        public string VariableId
        {
            get { return this.variableId; }
            set { this.variableId = value; }
        }

        /// <summary>
        /// <para>Gets or sets the current process identity.</para>
        /// </summary>  
        [DataMember(Name = "CurrentProcessIdentity", Order = 7, IsRequired = false)]
        public Processes.ProcessIdentity CurrentProcessIdentity { get; set; }

        /// <summary>
        /// <para>Gets or sets the associated case process identity.</para>
        /// </summary>  
        [DataMember(Name = "AssociatedCaseProcessIdentity", Order = 8, IsRequired = false)]
        public Processes.ProcessIdentity AssociatedCaseProcessIdentity { get; set; }         

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #region ICoreModelConvertible<UpdateComplexVariableAction> Members

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.UpdateComplexVariableAction ConvertToCoreModel()
        {
            ServerModel.UpdateComplexVariableAction updateComplexVariableAction = new ServerModel.UpdateComplexVariableAction();

            // Action travels as an Int16 and is cast with no check into
            // UpdateComplexVariableActionType.
            updateComplexVariableAction.Action = (DalsaTix.Core.Model.Enumerations.UpdateComplexVariableActionType)this.Action;            

            // The value object is shared with the core object, not cloned.
            updateComplexVariableAction.ComplexVariableValue = this.ComplexVariableValue;

            // A null ColumnData is skipped. Otherwise each column is converted and appended, in
            // order, to the list the core constructor created, which must therefore exist.
            if (this.ColumnData != null)
            {
                foreach (ComplexVarColumn columnData in this.ColumnData)
                {
                    ServerModel.ComplexVarColumn item = new ServerModel.ComplexVarColumn();
                    item = columnData.ConvertToCoreModel();
                    updateComplexVariableAction.ColumnData.Add(item);
                }
            }
            
            // RowIndex is Int16 on both sides, so the highest row it can address is 32767.
            updateComplexVariableAction.RowIndex = this.RowIndex;

            // Search criteria follow the same rule as the column data: null is skipped, and
            // otherwise the order is kept.
            if (this.SearchCriteria != null)
            {
                foreach (ComplexVarColumn searchCriteria in this.SearchCriteria)
                {
                    ServerModel.ComplexVarColumn item = new ServerModel.ComplexVarColumn();
                    item = searchCriteria.ConvertToCoreModel();
                    updateComplexVariableAction.SearchCriteria.Add(item);
                }
            }

            updateComplexVariableAction.VariableId = this.VariableId;

            // A missing identity is converted as a new default one, the same as the constructor
            // creates, since deserialization does not run the constructor.
            updateComplexVariableAction.CurrentProcessIdentity = (this.CurrentProcessIdentity ?? new Processes.ProcessIdentity()).ConvertToCoreModel();
            updateComplexVariableAction.AssociatedCaseProcessIdentity = (this.AssociatedCaseProcessIdentity ?? new Processes.ProcessIdentity()).ConvertToCoreModel();

            return updateComplexVariableAction;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.UpdateComplexVariableAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The enum is narrowed back to the Int16 used by the data member.
            this.Action = (Int16)coreModelObject.Action;
            this.ComplexVariableValue = coreModelObject.ComplexVariableValue;
            // Both collections and both identities are filled in place. The core values are passed
            // on without a null check of their own.
            this.ColumnData.ConvertFromCoreModel(coreModelObject.ColumnData);
            this.RowIndex = coreModelObject.RowIndex;
            this.SearchCriteria.ConvertFromCoreModel(coreModelObject.SearchCriteria);
            this.VariableId = coreModelObject.VariableId;
            this.CurrentProcessIdentity.ConvertFromCoreModel(coreModelObject.CurrentProcessIdentity);
            this.AssociatedCaseProcessIdentity.ConvertFromCoreModel(coreModelObject.AssociatedCaseProcessIdentity);
        }

        #endregion

    }
}
