/*
 * Session contract published under the UserSession name. It adds no members and its conversions
 * forward to Session2, so it carries the same data as Session2 under a different contract name.
 */
namespace Agility.Sdk.Model.Users
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    ///     A session.
    /// </summary>
    [DataContract(Name = "UserSession", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserSession : Session2
    {
        public new DalsaTix.Core.Model.Users.Session ConvertToCoreModel()
        {
            return base.ConvertToCoreModel();
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Users.Session coreModelObject)
        {
            // Null is rejected here, before Session2 makes the same check.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
        }
    }
}
