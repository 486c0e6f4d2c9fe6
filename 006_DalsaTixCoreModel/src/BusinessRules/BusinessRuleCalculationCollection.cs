/*
 * Holds BusinessRuleCalculation items; CollectionDataContract lets data contract serialization
 * treat it as a plain list.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class BusinessRuleCalculationCollection : BaseCollection<BusinessRuleCalculation>
    {
        #region Constructors

        public BusinessRuleCalculationCollection() : base()
        {
        }

        #endregion
    }
}
