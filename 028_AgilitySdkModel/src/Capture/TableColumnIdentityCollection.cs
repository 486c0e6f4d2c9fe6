using System.Runtime.Serialization;
using CoreCM = DalsaTix.Core.Model.Capture;
using SdkCM = Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A collection of <see cref="SdkCM.TableColumnIdentity">TableColumnIdentity</see> objects.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a TableColumnIdentityCollection data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "items":
    ///     [
    ///       ... /* More Serialized TableColumnIdentity */
    ///     ]
    ///   }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the TableColumnIdentityCollection object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C# so the TableColumnIdentityCollection object is converted into a C# 
    ///   object called TableColumnIdentityCollection.  Below is an example of a C# TableColumnIdentityCollection 
    ///   represented as a string.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   TableColumnIdentityCollection tableColumnIds = new TableColumnIdentityCollection();
    ///   for (int i = 0; i &lt; resultSearchSet.ColumnCount; i++)
    ///   {
    ///     if (resultSearchSet.Columns[i].IsVisible)
    ///       tableColumnIds.Add(resultSearchSet.Columns[i].Identity);
    ///   }
    /// </code>
    /// </example>
    [CollectionDataContract(Name = "TableColumnIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableColumnIdentityCollection : BaseCollection<SdkCM.TableColumnIdentity, CoreCM.TableColumnIdentity>
    {

    }
}
