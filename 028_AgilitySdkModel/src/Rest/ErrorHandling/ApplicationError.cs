/*
 * Carries an error code and an error message as two settable properties.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Rest.ErrorHandling
{
    public class ApplicationError
    {
        public int ErrorCode { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }
    }
}
