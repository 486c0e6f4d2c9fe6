/*
 * Base type for the FOIP and SMTP import source settings, registered so both XML and data-contract
 * serializers accept those subclasses wherever this base is declared.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace DalsaTix.Core.Model.Capture.Import
{
    [XmlInclude(typeof(FOIPImportSourceSettings))]
    [XmlInclude(typeof(SMTPImportSourceSettings))]
    [KnownType(typeof(SMTPImportSourceSettings))]
    [KnownType(typeof(FOIPImportSourceSettings))]
    [DataContract]
    public class ActiveImportSourceSettings : ImportSourceSettings
    {
    }
}
