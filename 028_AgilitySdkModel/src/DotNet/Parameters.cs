/*
 * Defines the data-contract types that describe parameters and array elements on the SDK side, and
 * converts each of them to and from its counterpart in the core model. ArrayElement converts by
 * asking its field collection to convert itself, then copies the results into a core collection
 * that it creates only when needed. ParameterInfo copies its scalar members and then recurses
 * through Members and SubParamType, so one call converts a whole nested type description. The
 * three collection classes add only contract names and get their conversion from BaseCollection,
 * typed with the SDK and core element types. ExtensionData on each contract lets data-contract
 * serialization carry unknown members through a round trip.
 */
using Agility.Common.Validation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CoreModel = DalsaTix.Core.Model.DotNet;

namespace Agility.Sdk.Model.DotNet
{
    [Serializable()]
    [SuppressMessage("Microsoft.Naming", "CA1709:CorrectTheCasing", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correctthespelling", Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
    [DataContract(Name = "parameters", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class parameters : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.parameters>
    {

        /// <summary>
        /// The XmlElement attribute makes XmlSerializer write each entry as an unqualified "param"
        /// element, and DataMember puts the same collection into the data contract.
        /// </summary>
        [XmlElement("param", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [SuppressMessage("Microsoft.Naming", "CA1709:CorrectTheCasing", Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correctthespelling", Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "it is a proper name for us.")]
        [DataMember]
        public ParameterCollection param { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.parameters ConvertToCoreModel()
        {
            return new CoreModel.parameters();
        }

        public void ConvertFromCoreModel(CoreModel.parameters coreModelObject)
        {
        }
    }

    [DataContract(Name = "ArrayElement", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
    public class ArrayElement : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.ArrayElement>
    {

        /// <summary>
        /// The member is not required, so input that lacks "arrayelementfield" leaves this property
        /// null.
        /// </summary>
        [DataMember(Name = "arrayelementfield", IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
        public ArrayElementFieldCollection ArrayElementFieldCollection { get; set; }

        [DataMember(Name = "type", IsRequired = false)]
        public string ElementType { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.ArrayElement ConvertToCoreModel()
        {
            CoreModel.ArrayElement coremodelObject = new CoreModel.ArrayElement();

            coremodelObject.ElementType = this.ElementType;
            // When there is no SDK field collection, nothing is added to the core object, and its
            // collection stays as the core constructor left it.
            if (this.ArrayElementFieldCollection != null)
            {
                foreach (CoreModel.ArrayElementField element in this.ArrayElementFieldCollection.ConvertToCoreModel())
                {
                    // The core collection is created only when the first converted field arrives,
                    // so an SDK collection that converts to zero fields allocates nothing here.
                    if (coremodelObject.ArrayElementFieldCollection == null)
                    {
                        coremodelObject.ArrayElementFieldCollection = new CoreModel.ArrayElementFieldCollection();
                    }
                    coremodelObject.ArrayElementFieldCollection.Add(element);
                }
            }
            return coremodelObject;
        }

        public void ConvertFromCoreModel(CoreModel.ArrayElement coreModelObject)
        {
            // A null source does nothing and leaves this object's current values as they are.
            if (coreModelObject != null)
            {
                this.ElementType = coreModelObject.ElementType;
                // Any existing collection is reused rather than replaced, and the core collection
                // is passed on even when it is null, so the BaseCollection conversion decides that
                // case.
                if (this.ArrayElementFieldCollection == null)
                {
                    this.ArrayElementFieldCollection = new ArrayElementFieldCollection();
                }
                this.ArrayElementFieldCollection.ConvertFromCoreModel(coreModelObject.ArrayElementFieldCollection);
            }
        }
    }

    [CollectionDataContract(Name = "ArrayElementCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
    public class ArrayElementCollection : BaseCollection<ArrayElement, CoreModel.ArrayElement>
    {
    }

    [CollectionDataContract(Name = "ArrayElementFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
    public class ArrayElementFieldCollection : BaseCollection<ArrayElementField, CoreModel.ArrayElementField>
    {
    }

    [CollectionDataContract(Name = "ParameterInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParameterInfoCollection : BaseCollection<ParameterInfo, CoreModel.ParameterInfo>
    {
    }

    [DataContract(Name = "ParameterInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ParameterInfo : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.ParameterInfo>
    {
        [DataMember]

        public string Name { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string ReturnType { get; set; }

        [DataMember]
        public bool IsByRef { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:Correctthespelling", Justification = "arrayelement is a proper name for us.")]
        [DataMember]
        public ParameterInfo SubParamType { get; set; }

        [DataMember]
        public ParameterInfoCollection Members { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public CoreModel.ParameterInfo ConvertToCoreModel()
        {
            CoreModel.ParameterInfo coreModel = new CoreModel.ParameterInfo();
            coreModel.FullName = this.FullName;
            coreModel.IsByRef = this.IsByRef;
            coreModel.Name = this.Name;
            coreModel.ReturnType = this.ReturnType;
            // A null Members stays null on the core object rather than becoming an empty
            // collection.
            if (Members != null)
            {
                coreModel.Members = new CoreModel.ParameterInfoCollection();
                // ConvertCollectionToCoreModel fills the collection it is handed, which is why the
                // core collection is created first.
                Members.ConvertCollectionToCoreModel(coreModel.Members);

            }
            if (SubParamType != null)
            {
                coreModel.SubParamType = new CoreModel.ParameterInfo();
                coreModel.SubParamType = this.SubParamType.ConvertToCoreModel();
            }
            return coreModel;
        }

        public void ConvertFromCoreModel(CoreModel.ParameterInfo coreModelObject)
        {
            if (coreModelObject != null)
            {


                this.FullName = coreModelObject.FullName;
                this.IsByRef = coreModelObject.IsByRef;

                this.Name = coreModelObject.Name;
                this.ReturnType = coreModelObject.ReturnType;
                // A null core Members leaves the current SDK Members untouched rather than
                // clearing it, and SubParamType below follows the same rule.
                if (coreModelObject.Members != null)
                {
                    Members = new ParameterInfoCollection();
                    Members.ConvertFromCoreModel(coreModelObject.Members);
                }

                if (coreModelObject.SubParamType != null)
                {
                    this.SubParamType = new ParameterInfo();
                    this.SubParamType.ConvertFromCoreModel(coreModelObject.SubParamType);
                }

            }
        }
    }
}
