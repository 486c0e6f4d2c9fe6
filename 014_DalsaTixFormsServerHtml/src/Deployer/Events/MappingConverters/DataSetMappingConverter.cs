namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents a parameter mapping for dataset data type.
    /// </summary>
    public class DataSetMappingConverter : MappingConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataSetMappingConverter"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public DataSetMappingConverter(Form form) : base(form) {}


        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void ConvertMapping(Parameter parameter)
        {
            // Dataset mappings are used as they are; only a null argument is rejected, so the
            // factory can still hand back a converter for this type.
            ArgumentValidator.ValidateForNotNull("parameter", parameter);
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="member">The member.</param>
        public override void ConvertMapping(Member member)
        {
            // Same rule for members: throw on null, otherwise leave the mapping unchanged.
            ArgumentValidator.ValidateForNotNull("member", member);
        }
    }
}
