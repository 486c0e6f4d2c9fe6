namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Model object for JsonPayload
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "JsonPayload")]
    public class JsonPayload : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.JsonPayload>
    {
        /// <summary>
        /// Gets or sets the request.
        /// </summary>
        /// <value>The request.</value>
        [DataMember(Name = "Request", IsRequired = false, Order = 0)]
        public string Request { get; set; }

        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [DataMember(Name = "Response", IsRequired = false, Order = 1)]
        public string Response { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.JsonPayload ConvertToCoreModel()
        {
            // Request and Response are copied as raw strings without any check that they hold
            // valid JSON. Null and empty strings pass through in both directions.
            return new DalsaTix.Core.Model.Server.JsonPayload()
                       {
                           Request = Request,
                           Response = Response
                       };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="T:System.ArgumentNullException">If argument is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.JsonPayload coreModelObject)
        {
            // Throws before any assignment, so a null argument leaves Request and Response
            // unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Request = coreModelObject.Request;
            this.Response = coreModelObject.Response;
        }
    }
}
