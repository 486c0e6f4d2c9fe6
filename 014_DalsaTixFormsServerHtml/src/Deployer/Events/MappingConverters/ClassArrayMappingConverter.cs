namespace DalsaTix.FormsServer.Html.Deployer.Events.MappingConverters
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;

    /// <summary>
    /// Represents a parameter mapping for class array.
    /// </summary>
    public class ClassArrayMappingConverter : MappingConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassArrayMappingConverter"/> class.
        /// </summary>
        /// <param name="form">The form.</param>
        public ClassArrayMappingConverter(Form form)
            : base(form)
        {
        }


        /// <summary>
        /// Converts the parameter mappings.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void ConvertMapping(Parameter parameter)
        {
            // Throws on a null parameter before Member is read.
            ArgumentValidator.ValidateForNotNull("parameter", parameter);

            // Check if there is at least one member.
            if ((parameter.Member != null) && (parameter.Member.Count > 0))
            {
                // When the whole array is bound as one value, the binding moves onto the first
                // member and nested members are not visited.
                if (this.IsMapped(parameter.ParamSource))
                {
                    // Replace the parameter not the member, but first let's update the mapping to the first member
                    parameter.Member[0].Field       = parameter.Field;
                    // Field and Selection are copied together so the first member keeps the
                    // parameter's selection mode along with its field.
                    parameter.Member[0].Selection   = parameter.Selection;

                    // Let's get rid of the data binding in the parameter 
                    parameter.Field = string.Empty;

                    // Returning here skips the member loop, so only Member[0] changes; with an
                    // empty or null Member list nothing changes and the parameter keeps its Field.
                    return;
                }
                else
                {
                    foreach (Member member in parameter.Member)
                    {
                        // The factory returns null for a type it does not recognise, and that
                        // member is then skipped.
                        MappingConverter converter = MappingConverterFactory.CreateMappingConverter(member.MemberType, member.MemberSource, this.Form);

                        converter?.ConvertMapping(member);
                    }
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

            // A member with no sub-members is left as it is.
            if ((member.SubMember != null) && (member.SubMember.Count > 0))
            {
                // A bound member takes the sub-members of its first sub-member, lifting one level;
                // any other sub-members are dropped.
                if (this.IsMapped(member.MemberSource))
                {
                    // Replace the member members with this member
                    member.SubMember = member.SubMember[0].SubMember;

                    return;
                }
                else
                {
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
