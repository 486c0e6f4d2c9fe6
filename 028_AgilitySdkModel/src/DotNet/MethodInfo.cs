/*
 * Holds a name, a return type, a return parameter and a parameter-info collection, and converts
 * each of them to and from the core MethodInfo. Nested objects are converted only when they are
 * non-null, so a null on one side stays null on the other. ConvertFromCoreModel replaces each
 * nested object the core side has with a fresh one. It leaves the others as they were.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.DotNet;

using Corecollection = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;



namespace Agility.Sdk.Model.DotNet
{
    using Core = DalsaTix.Core.Model.DotNet;
    [DataContract(Name = "MethodInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MethodInfo : IExtensibleDataObject, ICoreModelConvertible<Core.MethodInfo>
    {
        /// <summary>
        /// These members have no Name or Order, so the property names are used.
        /// DataContractSerializer then orders them alphabetically.
        /// </summary>
        [DataMember]
        public string Name
        {
            get; set;
        }

         [DataMember]
        public ParameterInfo ReturnType
        {
            get; set;
        }

         [DataMember]
         public ParameterInfo ReturnParameter
         {
             get; set;
         }


         [DataMember]
         public ParameterInfoCollection Parameters
         {
             get; set;
         }

         public ExtensionDataObject ExtensionData
         {
             get; set;
         }

         public Core.MethodInfo ConvertToCoreModel()
         {
             Core.MethodInfo obj = new Core.MethodInfo();
             obj.Name = this.Name;

             
             // The core collection is created first and then filled. An empty SDK collection
             // therefore gives an empty, non-null core collection, unlike Method, where an empty
             // collection adds nothing.
             if (this.Parameters != null)
             {
                 obj.Parameters = new Core.ParameterInfoCollection();
                 this.Parameters.ConvertCollectionToCoreModel(obj.Parameters);
             }

             // A null ReturnParameter or ReturnType is left unset on the core object.
             if (this.ReturnParameter != null)
             {
                 obj.ReturnParameter = new Core.ParameterInfo();
                 Core.ParameterInfo parameterInfo = this.ReturnParameter.ConvertToCoreModel();
                 obj.ReturnParameter = parameterInfo;
             }

             if (this.ReturnType != null)
             {
                 obj.ReturnType = new Core.ParameterInfo();
                 obj.ReturnType = this.ReturnType.ConvertToCoreModel();
             }

             return obj;
         }

         /// <summary>
         /// A null argument is ignored and leaves this instance unchanged.
         /// </summary>
         public void ConvertFromCoreModel(Core.MethodInfo coreModelObject)
         {
             if (coreModelObject != null)
             {
                 this.Name = coreModelObject.Name;
                 if (coreModelObject.Parameters != null)
                 {
                     // A fresh collection is assigned each time, so entries from an earlier
                     // conversion are not mixed in. When the core Parameters is null, the old
                     // collection is kept.
                     this.Parameters = new ParameterInfoCollection();
                     this.Parameters.ConvertFromCoreModel(coreModelObject.Parameters);

                 }

                 if (coreModelObject.ReturnParameter != null)
                 {
                     this.ReturnParameter = new ParameterInfo();
                     this.ReturnParameter.ConvertFromCoreModel(coreModelObject.ReturnParameter);
                 }

                 if (coreModelObject.ReturnType != null)
                 {
                     this.ReturnType = new ParameterInfo();
                     this.ReturnType.ConvertFromCoreModel(coreModelObject.ReturnType);
                 }
             }
         }
    }
}
