namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Collection of <see cref="ComplexVariableRow"/>s.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVariableRowCollection")]
    public class ComplexVariableRowCollection : BaseCollection<ComplexVariableRow, ServerModel.ComplexVariableRow>
    {
        /// <summary>
        /// <para>Initialises a new instance of the <see cref="ComplexVariableRowCollection"/> class.</para>
        /// </summary>
       
        public ComplexVariableRowCollection()
        {

        }
    }
}
