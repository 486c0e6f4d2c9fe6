/*
 * Holds a single serializable FormStatus value as the options for reverting a form.
 */
namespace DalsaTix.Core.Model.Forms
{
    using System.Runtime.Serialization;
    using Model.Enumerations;

    [DataContract(Namespace = DataContractNamespace.Platform.Type.Value)]
    public class RevertFormOptions
    {
        [DataMember]
        public FormStatus FormStatus { get; set; }
    }
}
