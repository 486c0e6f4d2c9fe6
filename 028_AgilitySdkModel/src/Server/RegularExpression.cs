namespace Agility.Sdk.Model.Server
{

    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the RegularExpression class.
    /// </summary>
   [DataContract(Name = "RegularExpression", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class RegularExpression : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.RegularExpression>
   {
      /// <summary>
      /// Field for Expression
      /// </summary>
      private string expression;

        /// <summary>
      /// Gets or sets the Name.
      /// </summary>
      /// <value>
      /// The Name.
      /// </value>
      [DataMember(Name = "Name", Order = 1, IsRequired = false)]
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the Expression.
      /// </summary>
      /// <value>
      /// The Expression.
      /// </value>
      [DataMember(Name = "Expression", Order = 2, IsRequired = false)]
      public string Expression
      {
         get { return this.expression; }
         set { this.expression = value; }
      }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.RegularExpression ConvertToCoreModel()
        {
            // The nested Identity initializer sets Name on the Identity the core model already
            // holds rather than assigning a new object, so it relies on that constructor creating
            // one. Expression and Name pass through as given, including null.
            return new DalsaTix.Core.Model.Server.RegularExpression()
            {
                Expression = this.Expression,
                Identity =
            {
                Name = this.Name
            }
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.RegularExpression coreModelObject)
        {
            // Only the argument itself is checked. A core model whose Identity is null still fails
            // on the Name read below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Expression = coreModelObject.Expression;
            // Name lives under Identity in the core model but sits flat on this contract, so the
            // two shapes are mapped by hand here.
            this.Name = coreModelObject.Identity.Name;
        }
   }
}
