namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents the mapping converter factory.
    /// </summary>
    public static class MappingConverterFactory
    {
        /// <summary>
        /// Creates the base parameter mapping concrete type based on the data type.
        /// </summary>
        /// <param name="dataType">The data type.</param>
        /// <param name="source">The source.</param>
        /// <param name="form">The form.</param>
        /// <returns>The mapping converter, or null if the data type is not supported.</returns>
        public static MappingConverter CreateMappingConverter(string dataType, ParameterSource source, Form form) 
        {
            // Stays null when no check below matches, and callers then skip the parameter or
            // member.
            MappingConverter converter = null;

            // Order matters: a type that passes more than one check gets the first converter that
            // matches. Simple and enumerated types get the base converter, which does nothing.
            if (ParameterTypeEvaluator.IsSimpleDataType(dataType))
            {
                converter= new MappingConverter(form);
            }
            else if (ParameterTypeEvaluator.IsEnumeratedType(dataType, source))
            {
                // Enumerated detection also looks at the source, so the same data type can fall
                // through to a later branch under another source.
                converter = new MappingConverter(form);
            }
            else if (ParameterTypeEvaluator.IsComplexType(dataType))
            {
                converter = new ClassMappingConverter(form);
            }
            else if (ParameterTypeEvaluator.IsSimpleArrayType(dataType))
            {
                converter = new SimpleArrayMappingConverter(form);
            }
            else if (ParameterTypeEvaluator.IsComplexArrayType(dataType))
            {
                converter = new ClassArrayMappingConverter(form);
            }
            else if (ParameterTypeEvaluator.IsDataSetType(dataType))
            {
                converter = new DataSetMappingConverter(form);
            }            

            return converter;
        }
    }
}
