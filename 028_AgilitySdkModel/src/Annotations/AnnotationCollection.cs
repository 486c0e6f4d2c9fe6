namespace Agility.Sdk.Model.Annotations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Annotations.AnnotationCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "AnnotationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AnnotationCollection : BaseCollection<Agility.Sdk.Model.Annotations.Annotation, DalsaTix.Core.Model.Annotations.Annotation>
    {
    }
}
