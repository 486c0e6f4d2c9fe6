using System.Runtime.Serialization;
using CoreCM = DalsaTix.Core.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A collection of <see cref="SdkCM.ClassificationGroup">ClassificationGroup</see> objects.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroupCollection data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "items": [
    ///       ... /* More Serialized SDK ClassificationGroup objects */
    ///     ]
    ///   }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroupCollection object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C# so the ClassificationGroupCollection object is converted into a C# 
    ///   object called ClassificationGroupCollection.  Below is an example of a C# ClassificationGroupCollection
    ///   data object represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroupCollection groups = new ClassificationGroupCollection();
    ///   ... /* More Additions */
    /// </code>
    /// </example>
    [CollectionDataContract(Name = "ClassificationGroupCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupCollection : BaseCollection<SdkCM.ClassificationGroup, CoreCM.ClassificationGroup>
    {

    }
}
