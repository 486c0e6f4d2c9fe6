namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Collection of <see cref="ComplexVariableCell"/>s.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableCellCollection")]
    public class ComplexVariableCellCollection : BaseCollection<ComplexVariableCell, ServerModel.ComplexVariableCell>
    {
        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariableCellCollection"/> class.</para>
        /// </summary>        
        public ComplexVariableCellCollection()
        {

        }
    }
}
