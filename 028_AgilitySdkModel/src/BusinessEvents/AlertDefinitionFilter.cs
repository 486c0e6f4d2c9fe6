using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessEvents
{
   /// <summary>
   /// Alert Definition Filter
   /// </summary>
   [DataContract(Name = "AlertDefinitionFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class AlertDefinitionFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessEvents.AlertDefinitionFilter>
   {
      private CategoryIdentity categoryIdentity;

      /// <summary>
      /// CategoryIdentity is created in the constructor so ConvertFromCoreModel can fill it. The
      /// data contract serializer does not run constructors, so an instance produced by
      /// deserialization keeps null here if the incoming message omits the member.
      /// </summary>
      public AlertDefinitionFilter()
      {
         this.CategoryIdentity = new CategoryIdentity();
      }

      /// <summary>
      /// Gets or sets CategoryIdentity.
      /// </summary>
      [DataMember]
      public CategoryIdentity CategoryIdentity
      {
         get
         {
            return this.categoryIdentity;
         }
         set
         {
            this.categoryIdentity = value;
         }
      }

      /// <summary>
      /// Gets or sets SearchText.
      /// </summary>
      [DataMember]
      public string SearchText { get; set; }

      /// <summary>
      /// The extension data programmability construct enables you to explicitly round trip the fields 
      /// that are not defined on the data contract. 
      /// </summary>
      public ExtensionDataObject ExtensionData { get; set; }

      /// <summary>
      /// Converts the contract type to an object model type
      /// </summary>
      /// <returns>The alert definition filter in the core model representation</returns>
      public DalsaTix.Core.Model.BusinessEvents.AlertDefinitionFilter ConvertToCoreModel()
      {
         // A null CategoryIdentity, set directly or left by deserializing a message that lacks
         // the member, is converted as the empty one the constructor sets.
         return new DalsaTix.Core.Model.BusinessEvents.AlertDefinitionFilter
         {
            CategoryIdentity = (this.CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel(),
            SearchText = this.SearchText
         };
      }

      /// <summary>
      /// Converts a core model type to a contract type
      /// </summary>
      /// <param name="coreModelObject">The core model representation of the alert defnition filter object</param>
      public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessEvents.AlertDefinitionFilter coreModelObject)
      {
         ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
         // The existing CategoryIdentity instance is updated in place rather than replaced, so any
         // code holding a reference to it sees the new values. It must be non-null at this point.
         this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
         this.SearchText = coreModelObject.SearchText;
      }
   }
}
