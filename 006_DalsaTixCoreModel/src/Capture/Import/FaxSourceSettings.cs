/*
 * Fax-specific import source settings with no members beyond its base type.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class FaxSourceSettings : ImportSourceSettings
    {
    }
}
