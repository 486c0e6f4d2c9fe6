namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents a parameter mapping for simple array type.
    /// </summary>
    public class SimpleArrayMappingConverter : MappingConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleArrayMappingConverter" /> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public SimpleArrayMappingConverter(Form form)
            : base(form)
        {            
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void ConvertMapping(Parameter parameter)
        {
            // Simple arrays keep their mapping as it is; only a null argument is rejected.
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="member">The member.</param>
        public override void ConvertMapping(Member member)
        {
            // Members of simple arrays are likewise left unchanged apart from the null check.
            ArgumentValidator.ValidateForNotNull("member", member);
        }
    }
}
