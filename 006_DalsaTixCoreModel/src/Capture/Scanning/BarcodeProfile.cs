/*
 * Declares an empty data-contract class with no serialized members.
 */
#region Using Directives...

using System.Runtime.Serialization;

#endregion Using Directives...

namespace DalsaTix.Core.Model.Capture.Scanning
{
    [DataContract]
    public class BarcodeProfile
    {
    }
}
