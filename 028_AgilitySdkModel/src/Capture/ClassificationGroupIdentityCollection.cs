using System.Runtime.Serialization;
using CoreCM = DalsaTix.Core.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A collection of <see cref="SdkCM.ClassificationGroupIdentity">ClassificationGroupIdentity</see> objects.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroupIdentityCollection data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "items":
    ///     [
    ///       ... /* More Serialized SDK ClassificationGroupIdentity Objects */
    ///     ]
    ///   }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroupIdentityCollection object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C# so the ClassificationGroupIdentityCollection object is converted into a C# 
    ///   object called ClassificationGroupIdentityCollection.  Below is an example of a C# 
    ///   ClassificationGroupIdentityCollection represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroupIdentityCollection identityCollection = new ClassificationGroupIdentityCollection();
    ///   ... /* More Additions */
    /// </code>
    /// </example>
    [CollectionDataContract(Name = "ClassificationGroupIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupIdentityCollection : BaseCollection<SdkCM.ClassificationGroupIdentity, CoreCM.ClassificationGroupIdentity>
    {

    }
}
