using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using CoreScoreFilter = DalsaTix.Core.Model.Activities.ScoreFilter;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the ScoreFilter properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScoreFilter : ICoreModelConvertible<CoreScoreFilter>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScoreFilter()
        {
            // Filter starts as an empty collection so ConvertFromCoreModel can fill it in place
            // without a null check of its own.
            this.Filter = new ScoreFilterInfoCollection();
        }

        /// <summary>
        /// Set or get ScoreOperator
        /// Identifies logical operators like greater than, less than, equal etc.
        /// </summary>
        [DataMember(Name = "ScoreOperator", Order = 1, IsRequired = false)]
        public Int16 ScoreOperator { get; set; }

        /// <summary>
        /// Set or get Filter
        /// Set or get ScoreFilterInfo
        /// </summary>
        [DataMember(Name = "Filter", Order = 2, IsRequired = false)]
        public ScoreFilterInfoCollection Filter { get; set; }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public CoreScoreFilter ConvertToCoreModel()
        {
            CoreScoreFilter returnObject = new CoreScoreFilter();
            // The Int16 is cast straight to LogicalOperatorType with no range check; an undefined
            // number becomes an undefined enum value.
            returnObject.ScoreOperator = (LogicalOperatorType)this.ScoreOperator;
            // A null Filter yields a core object with only the operator set.
            if (this.Filter != null)
            {
                foreach (var scoreFilterInfo in this.Filter.ConvertToCoreModel())
                {
                    returnObject.Filter.Add(scoreFilterInfo);
                }
            }            
            return returnObject;
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public void ConvertFromCoreModel(CoreScoreFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ScoreOperator = (Int16)coreModelObject.ScoreOperator;
            if (coreModelObject.Filter != null)
            {
                // This throws if Filter was set to null on this instance after construction.
                this.Filter.ConvertFromCoreModel(coreModelObject.Filter);
            }
        }
    }
}
