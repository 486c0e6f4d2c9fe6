namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents a parameter mapping for class type.
    /// </summary>
    public class ClassMappingConverter : MappingConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassMappingConverter"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public ClassMappingConverter(Form form)
            : base(form)
        {            
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void ConvertMapping(Parameter parameter)
        {
            // Class parameters are never collapsed as a whole; unlike the array converter, each
            // member decides for itself, whatever the parameter's source.
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Get the data members
            if ((parameter.Member != null) && (parameter.Member.Count > 0))
            {
                foreach (Member member in parameter.Member)
                {
                    // The factory gives no converter for an unknown member type, which is then
                    // skipped.
                    MappingConverter converter = MappingConverterFactory.CreateMappingConverter(member.MemberType, member.MemberSource, this.Form);

                    converter?.ConvertMapping(member);
                }
            }            
        }

        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="member">The member.</param>
        public override void ConvertMapping(Member member)
        {
            ArgumentValidator.ValidateForNotNull("member", member);

            if ((member.SubMember != null) && (member.SubMember.Count > 0))
            {
                // A bound member is flattened: its sub-members become those of its first
                // sub-member, and the rest are discarded.
                if (this.IsMapped(member.MemberSource))
                {
                    // Replace the member members with this member
                    member.SubMember = member.SubMember[0].SubMember;

                    return;
                }
                else
                {
                    // Unbound members recurse so deeper members can be flattened on their own.
                    foreach (Member submember in member.SubMember)
                    {
                        MappingConverter converter = MappingConverterFactory.CreateMappingConverter(submember.MemberType, submember.MemberSource, this.Form);

                        converter?.ConvertMapping(submember);
                    }
                }
            }
        }
    }
}
