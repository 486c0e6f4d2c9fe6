namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents the base parameter mapping class.
    /// </summary>
    public class MappingConverter
    {
        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        /// <value>
        /// The form.
        /// </value>
        protected Form Form { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingConverter"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public MappingConverter(Form form)
        {
            // The form is kept so derived converters can pass it on when they ask the factory for
            // converters for nested members.
            this.Form = form;
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public virtual void ConvertMapping(Parameter parameter) 
        {
            // Intentionally blank
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="member">The member.</param>
        public virtual void ConvertMapping(Member member) 
        {
            // Intentionally blank
        }

        /// <summary>
        /// Checks to see if the source is mapped.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>True if the source is mapped.</returns>
        protected bool IsMapped(ParameterSource source)
        {
            // The same sources count as mapped in OutputProcessor.IsMapped and
            // TypeDeployer.IsMapped; change them together or the input and output sides will disagree.
            switch (source)
            {
                case ParameterSource.Mapped:
                case ParameterSource.Literal:
                case ParameterSource.CurrentContextValue:
                case ParameterSource.Control:
                case ParameterSource.FormVariable:
                case ParameterSource.Server:
                    // We dont need to convert in this case.
                    return true;

                // Every other source is treated as unmapped, so class converters recurse into
                // members instead of moving the binding.
                default:
                    return false;
            }
        }
    }
}
