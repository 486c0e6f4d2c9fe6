/*
 * Extends the session contract with two flags, serialized after the base members at orders 4 and
 * 5. In both directions it layers the copying of those flags on top of the base conversion.
 */
namespace Agility.Sdk.Model.Users
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Common.ErrorHandling;

    [DataContract(Name = "Session2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Session2 : Session
    {
        [DataMember(Name = "ReserveLicenseUsed", Order = 4, IsRequired = false)]
        public bool ReserveLicenseUsed { get; set; }

        [DataMember(Name = "SessionIdStoredAsCookie", Order = 5, IsRequired = false)]
        public bool SessionIdStoredAsCookie { get; set; }

        /// <summary>
        /// Declared with new, so it hides rather than overrides: only a call made through a
        /// Session2-typed reference, or a subclass, copies the two flags, while a call through a
        /// Session reference does not.
        /// </summary>
        public new DalsaTix.Core.Model.Users.Session ConvertToCoreModel()
        {
            var convertedModel = base.ConvertToCoreModel();
            convertedModel.ReserveLicenseUsed = ReserveLicenseUsed;
            convertedModel.SessionIdStoredAsCookie = SessionIdStoredAsCookie;
            return convertedModel;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Users.Session coreModelObject)
        {
            // Validation runs before the base conversion, so a null argument is reported here with
            // this parameter name.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            ReserveLicenseUsed = coreModelObject.ReserveLicenseUsed;
            SessionIdStoredAsCookie = coreModelObject.SessionIdStoredAsCookie;
        }
    }
}
