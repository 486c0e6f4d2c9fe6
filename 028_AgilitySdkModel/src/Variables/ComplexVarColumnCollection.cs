namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using ServerModel = DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Type-safe strongly typed collection of ComplexVarColumn.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVarColumnCollection")]
    public class ComplexVarColumnCollection : BaseCollection<ComplexVarColumn, ServerModel.ComplexVarColumn>
    {
        /// <summary>
        /// Initialises a new instance of the ComplexVarColumnCollection class.
        /// </summary>
        public ComplexVarColumnCollection()
        {

        }
    }

}
