using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [CollectionDataContract]
    public class DaxAttributeCollection : BaseCollection<DaxAttribute>
    {
        /// <summary>
        /// The attributes read as find conditions: the attribute name is the field, its operator
        /// the AX query operator (equal when empty), and its value the value; a range value
        /// "from..to" gives both bounds.
        /// </summary>
        public DaxSearchCriteriaCollection SearchCriteria
        {
            get
            {
                DaxSearchCriteriaCollection criteria = new DaxSearchCriteriaCollection();
                foreach (DaxAttribute attribute in this)
                {
                    int op;
                    int.TryParse(attribute.AttributeOperator, out op);
                    string value = attribute.AttributeValue == null ? null : attribute.AttributeValue.ToString();
                    string value2 = null;
                    int range = value == null ? -1 : value.IndexOf("..", System.StringComparison.Ordinal);
                    if (op == 6 && range >= 0)
                    {
                        value2 = value.Substring(range + 2);
                        value = value.Substring(0, range);
                    }

                    criteria.Add(new DaxSearchCriteria { FieldName = attribute.AttributeName, Operator = op, Value1 = value, Value2 = value2 });
                }

                return criteria;
            }
        }
    }
}
