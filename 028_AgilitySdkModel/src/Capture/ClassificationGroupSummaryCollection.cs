using System.Runtime.Serialization;
using CoreCM = DalsaTix.Core.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A collection of <see cref="SdkCM.ClassificationGroupSummary">ClassificationGroupSummary</see> objects.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroupSummaryCollection data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "items":
    ///     [
    ///       ... /* More Serialized SDK ClassificationGroupSummary Objects */
    ///     ]
    ///   }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroupSummaryCollection object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C# so the ClassificationGroupSummaryCollection object is converted into a C# 
    ///   object called ClassificationGroupSummaryCollection.  Below is an example of a C# 
    ///   ClassificationGroupSummaryCollection represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroupSummaryCollection summaryCollection = new ClassificationGroupSummaryCollection();
    ///   ... /* More Additions */
    /// </code>
    /// </example>
    [CollectionDataContract(Name = "ClassificationGroupSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroupSummaryCollection : BaseCollection<SdkCM.ClassificationGroupSummary, CoreCM.ClassificationGroupSummary>
    {

    }
}
