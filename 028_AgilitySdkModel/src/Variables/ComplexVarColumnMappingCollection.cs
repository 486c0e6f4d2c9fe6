namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using ServerModel = DalsaTix.Core.Model.Variables;
    
    /// <summary>
    /// Type-safe strongly typed collection of ComplexVarColumnMapping.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ComplexVarColumnMappingCollection")]
    public class ComplexVarColumnMappingCollection : BaseCollection<ComplexVarColumnMapping, ServerModel.ComplexVarColumnMapping>
    {
        /// <summary>
        /// Initialises a new instance of the ComplexVarColumnMappingCollection class.
        /// </summary>
        public ComplexVarColumnMappingCollection()
        {

        }
    }
}
