namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Events;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    #endregion Using Directives

    /// <summary>
    /// The DotNetAction contract model provides users with the ability to execute .net class
    /// that implements custom logic.
    /// </summary>
    [DataContract(Name = "DotNetAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DotNetAction : FormAction, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.FormAction>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Parameterless constructor so the data contract serializer and callers can create an
        /// instance before its members are filled in.
        /// </summary>
        public DotNetAction()
        {
        }

        #endregion Constructors and Destructors

        #region Methods

        /// <summary>
        /// Builds a new server-side DotNetAction and lets the overload on the base class copy the
        /// shared action fields into it.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Events.FormAction ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.Forms.Events.DotNetAction();
            // The cast holds because the overload is given the same instance it returns; the
            // overload's return value is used rather than discarding it.
            result = (DalsaTix.Core.Model.Forms.Events.DotNetAction)this.ConvertToCoreModel(result);
            return result;
        }

        /// <summary>
        ///     Convert this API model from the API object.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.FormAction coreModelObject)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Adds no fields of its own, so after the null check all copying is left to the base
            // class.
            base.ConvertFromCoreModel(coreModelObject);
        }

        #endregion Methods
    }
}
