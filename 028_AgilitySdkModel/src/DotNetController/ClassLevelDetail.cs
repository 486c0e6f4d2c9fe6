namespace Agility.Sdk.Model.DotNetController
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// The class level detail response model.
    /// </summary>
    [DataContract(Name = "ClassLevelDetail", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class ClassLevelDetail : IExtensibleDataObject, ICoreModelConvertible<CoreModel.ClassLevelDetail>
    {
        /// <summary>
        /// Gets or sets the class name.
        /// </summary>
        [DataMember]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the member level.
        /// </summary>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the member name.
        /// </summary>
        [DataMember]
        public string MemberName { get; set; }

        /// <summary>
        /// Gets or sets ExtensionData.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The ConvertToCoreModel.
        /// </summary>
        /// <returns>returns CoreModel object.</returns>
        public CoreModel.ClassLevelDetail ConvertToCoreModel()
        {
            // None of ClassName, Level or MemberName sets IsRequired, so a message without them
            // still deserializes. The strings come out null and Level comes out 0, which cannot be
            // told apart from an explicit level of 0. Without an Order, the elements travel
            // alphabetically as ClassName, Level, MemberName.
            var result = new CoreModel.ClassLevelDetail();

            return result;
        }

        /// <summary>
        /// The ConvertFromCoreModel.
        /// </summary>
        /// <param name="coreModelObject">CoreModel object.</param>
        public void ConvertFromCoreModel(CoreModel.ClassLevelDetail coreModelObject)
        {
        }
    }
}
