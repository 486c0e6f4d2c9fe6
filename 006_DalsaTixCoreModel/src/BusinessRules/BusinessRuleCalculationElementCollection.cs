/*
 * Holds BusinessRuleCalculationElement items; CollectionDataContract makes data contract
 * serialization write it as a plain list of its elements, not as an object.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Collection of <c>BusinessRuleCalculationElement</c> objects.
    /// </summary>
    [CollectionDataContract]
    public class BusinessRuleCalculationElementCollection : BaseCollection<BusinessRuleCalculationElement>
    {
        #region Constructors

        public BusinessRuleCalculationElementCollection() : base()
        {
        }

        #endregion
    }
}
