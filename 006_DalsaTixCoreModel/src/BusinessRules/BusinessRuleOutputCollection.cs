/*
 * Holds BusinessRuleOutput items, serialized by data contracts as a plain list.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessRules
{
    [CollectionDataContract]
    public class BusinessRuleOutputCollection : BaseCollection<BusinessRuleOutput>
    {
        #region Constructors

        public BusinessRuleOutputCollection() : base()
        {
        }

        #endregion
    }
}
