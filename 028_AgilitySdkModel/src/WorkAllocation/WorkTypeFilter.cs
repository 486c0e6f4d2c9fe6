/*
 * Holds one work type filter condition (a field name, an operator and a value) and converts it to
 * and from the core work type filter. The value is typed as object here but converted to a string
 * for the core model, using the invariant culture. The three-argument constructor fills all parts
 * at once.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkTypeFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkTypeFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkTypeFilter>
    {
        #region Constructors
        public WorkTypeFilter()
        {
        }

        public WorkTypeFilter(string name, string fieldOperator, string value)
        {
            Name = name;
            Operator = fieldOperator;
            Value = value;
        }
        #endregion
        
        #region Properties

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Operator", Order = 2, IsRequired = false)]
        public string Operator { get; set; }

        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public object Value { get; set; }
        #endregion

        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkTypeFilter ConvertToCoreModel()
        {
            // Convert.ToString with the invariant culture gives text that doesn't depend on the
            // machine's culture: 1.5 becomes "1.5" everywhere, and a null Value becomes an empty
            // string.
            var workTypeFilter = new DalsaTix.Core.Model.WorkAllocation.WorkTypeFilter
                {
                    Name = Name, 
                    Operator = Operator, 
                    Value = Convert.ToString(Value, CultureInfo.InvariantCulture)
                };

            return workTypeFilter;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkTypeFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Operator = coreModelObject.Operator;
            // The core value is stored back into the object property, so after a round trip Value
            // holds a string; for example, 5 comes back as "5".
            this.Value = coreModelObject.Value;
        }
        #endregion
    }
}
