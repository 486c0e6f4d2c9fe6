namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using DalsaTix.Core.Model;
    using Agility.Common.Validation;

    /// <summary>
    /// Provides information on how the response output of an service is mapped to the file datalist variable.
    /// </summary>
    [DataContract]
    public class DataListVariableActionOutput : ICoreModelConvertible<DalsaTix.Core.Model.Variables.DataListVariableActionOutput>
    {
        #region Constructor

        /// <summary>
        /// <para>Initialises a new instance of the <see cref="DataListVariableActionOutput"/> class.</para>
        /// </summary>
        public DataListVariableActionOutput()
        {
            // VariableMappings must stay non-null: both conversions call into it directly, and
            // neither checks it or creates it again.
            this.VariableMappings = new DataListFieldMappingCollection();
        }

        #endregion Constructor

        /// <summary>
        /// Sets up the mappings collection before the deserializer fills the members.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.VariableMappings = new DataListFieldMappingCollection();
        }

        /// <summary>
        /// Gets or sets the value of the datalist variable.
        /// </summary>  
        [DataMember(Name = "DataListVariableValue", Order = 0, IsRequired = false)]
        public object DataListVariableValue { get; set; }
        
        /// <summary>
        /// Gets or sets the Row Count.
        /// </summary>  
        [DataMember(Name = "RowCount", Order = 1, IsRequired = false)]
        public int RowCount { get; set; }

        /// <summary>
        /// Gets or sets a list of mappings for the datalist variable.
        /// </summary>
        [DataMember(Name = "VariableMappings", Order = 2, IsRequired=false)]
        public DataListFieldMappingCollection VariableMappings { get; set; }

        #region ICoreModelConvertible<DataListVariableActionOutput> Implementation

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public DalsaTix.Core.Model.Variables.DataListVariableActionOutput ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Variables.DataListVariableActionOutput output = new DalsaTix.Core.Model.Variables.DataListVariableActionOutput();

            output.RowCount = this.RowCount;
            output.DataListVariableValue = this.DataListVariableValue;
            // Mappings are copied into the collection the new core object already holds, and are
            // not assigned as a new one. DataListVariableValue is the same object on both sides,
            // not a copy.
            this.VariableMappings.ConvertCollectionToCoreModel(output.VariableMappings);
            
            return output;
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.DataListVariableActionOutput coreModelObject)
        {
            // Throws before any member is touched, so a null argument leaves this instance as it
            // was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Fills the existing mappings collection in place, so a replaced collection is not
            // picked up unless it is set on this property.
            this.VariableMappings.ConvertFromCoreModel(coreModelObject.VariableMappings);
            this.RowCount = coreModelObject.RowCount;
            this.DataListVariableValue = coreModelObject.DataListVariableValue;
        }

        #endregion ICoreModelConvertible<DataListVariableActionOutput> Implementation
    }
}
