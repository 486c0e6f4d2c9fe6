/*
 * Identifies a transformation server by ID and endpoint URL, with value equality over both fields.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class TransformationServer
    {
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "need url as string")]
        public TransformationServer(string id, string endpointUrl)
        {
            this.ID = id;
            this.EndpointUrl = endpointUrl;
        }

        [DataMember]
        public string ID { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "a string better servers purpose")]
        public string EndpointUrl { get; set; }

        /// <summary>
        /// Any object that is not a TransformationServer becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            TransformationServer typedObj = obj as TransformationServer;

            return this.Equals(typedObj);
        }

        /// <summary>
        /// Matches only when ID and EndpointUrl are both equal by ordinal, case-sensitive string
        /// comparison; two nulls count as equal.
        /// </summary>
        public bool Equals(TransformationServer typedObj)
        {
            if (typedObj == null)
            {
                return false;
            }

            return ((typedObj.ID == this.ID) && (typedObj.EndpointUrl == this.EndpointUrl));
        }

        /// <summary>
        /// Mixes both fields so equal servers hash alike; with both null the result is 2*1+0=2,
        /// then 7*2+0=14, and unchecked lets large values wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int result = 1;

                result = 2 * result + ((this.ID == null) ? 0 : this.ID.GetHashCode());
                result = 7 * result + ((this.EndpointUrl == null) ? 0 : this.EndpointUrl.GetHashCode());

                return result;
            }
        }
    }
}
