using System;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Variables;
using CoreScoreFilterInfo = DalsaTix.Core.Model.Activities.ScoreFilterInfo;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the ScoreFilterInfo properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScoreFilterInfo : ICoreModelConvertible<CoreScoreFilterInfo>
    {
        /// <summary>
        /// Set or get Value
        /// Identifies the threshold value to apply for the operator
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public Int32 Value { get; set; }

        /// <summary>
        /// Set or get Operator
        /// Identifies the operator to be applied between the Score and the Value to filter the result
        /// </summary>
        [DataMember(Name = "Operator", Order = 2, IsRequired = false)]
        public Int16 Operator { get; set; }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public CoreScoreFilterInfo ConvertToCoreModel()
        {
            // Value is passed through as is; Operator is cast to OperatorType with no check that
            // the number names a defined member.
            return new CoreScoreFilterInfo
            {
                Value = this.Value,
                Operator = (DalsaTix.Core.Model.Enumerations.OperatorType)this.Operator
            };
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(CoreScoreFilterInfo coreModelObject)
        {
            // A null argument is rejected up front, so the two reads below never see null.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Value = coreModelObject.Value;
            // Casting back to Int16 keeps the enum's numeric value, so a round trip returns the
            // same number.
            this.Operator = (Int16)coreModelObject.Operator;
        }
    }
}
