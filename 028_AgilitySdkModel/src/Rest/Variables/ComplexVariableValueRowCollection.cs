/*
 * Holds deserialized complex-variable rows and turns them into the SDK row collection by copying
 * each row field by field into a new SDK row object. The result keeps the order of this
 * collection, this collection is left unchanged, and an empty collection yields an empty result.
 */
using System.Runtime.Serialization;

using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Rest.Variables
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableValueRowCollection")]
    public class ComplexVariableValueRowCollection : BaseCollection<ComplexVariableValueRow>
    {
        /// <summary>
        /// A new SDK collection is built on every call, so repeated calls return separate
        /// collections with equal contents.
        /// </summary>
        public Agility.Sdk.Model.Variables.ComplexVariableValueRowCollection ConvertToSdk()
        {
            Agility.Sdk.Model.Variables.ComplexVariableValueRowCollection values = new Agility.Sdk.Model.Variables.ComplexVariableValueRowCollection();

            // Rows are added in the order this collection enumerates them; a null entry throws on
            // the first column read.
            foreach (ComplexVariableValueRow complexVariableValueRow in this)
            {
                // All twenty columns are copied one to one with no trimming or defaults, so a null
                // column stays null; a column added to either row type needs a matching line here.
                Agility.Sdk.Model.Variables.ComplexVariableValueRow rowValue = new Agility.Sdk.Model.Variables.ComplexVariableValueRow();
                rowValue.Column1Value = complexVariableValueRow.Column1Value;
                rowValue.Column2Value = complexVariableValueRow.Column2Value;
                rowValue.Column3Value = complexVariableValueRow.Column3Value;
                rowValue.Column4Value = complexVariableValueRow.Column4Value;
                rowValue.Column5Value = complexVariableValueRow.Column5Value;
                rowValue.Column6Value = complexVariableValueRow.Column6Value;
                rowValue.Column7Value = complexVariableValueRow.Column7Value;
                rowValue.Column8Value = complexVariableValueRow.Column8Value;
                rowValue.Column9Value = complexVariableValueRow.Column9Value;
                rowValue.Column10Value = complexVariableValueRow.Column10Value;
                rowValue.Column11Value = complexVariableValueRow.Column11Value;
                rowValue.Column12Value = complexVariableValueRow.Column12Value;
                rowValue.Column13Value = complexVariableValueRow.Column13Value;
                rowValue.Column14Value = complexVariableValueRow.Column14Value;
                rowValue.Column15Value = complexVariableValueRow.Column15Value;
                rowValue.Column16Value = complexVariableValueRow.Column16Value;
                rowValue.Column17Value = complexVariableValueRow.Column17Value;
                rowValue.Column18Value = complexVariableValueRow.Column18Value;
                rowValue.Column19Value = complexVariableValueRow.Column19Value;
                rowValue.Column20Value = complexVariableValueRow.Column20Value;
                values.Add(rowValue);
            }

            return values;
        }
    }
}
