/*
 * Parses a query-style string into two enum values, the image processing and the image origin. The
 * text is uppercased and split on '&'. Each segment that starts with "IP=" or "SRC=" is converted
 * and assigned through a callback. Null or empty input leaves both at their defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Licensing
{
    [Serializable]
    [DataContract]
    public class ImageExtendedProperties
    {
        private const string IpPart = "IP=";
        private const string SrcPart = "SRC=";
        public static int ExtendedPropertiesTagId = 64812;


        [DataMember(Order = 1)]
        public ImageOrigin Origin { get; private set; }

        [DataMember(Order = 2)]
        public ImageProcessing ProcessedBy { get; private set; }


        public ImageExtendedProperties(string urlPart)
        {
            if (!string.IsNullOrEmpty(urlPart))
            {
                ParseParameters(ExtractAllParameters(urlPart));
            }
        }

        private string[] ExtractAllParameters(string urlPart)
        {
            return urlPart.ToUpperInvariant().Split('&');
        }

        private void ParseParameters(string[] parameters)
        {
            foreach (var item in parameters)
            {
                AssignFromPart(item, IpPart, (ImageProcessing processing) => { ProcessedBy = processing; });
                // Every segment is tried against both prefixes, so with "IP=A&IP=B" the later
                // value wins.
                AssignFromPart(item, SrcPart, (ImageOrigin origin) => { Origin = origin; });
            }
        }

        private void AssignFromPart<T>(string parameter, string expectedPart, Action<T> callAssignAction)
        {
            if (parameter.StartsWith(expectedPart))
            {
                var value = parameter.Substring(expectedPart.Length);
                // Enum.Parse is case-sensitive and throws for unknown names, so against uppercased
                // text only uppercase member names or numbers parse. A number with no member, such
                // as "SRC=999", parses but falls back to the default below.
                var valueT = (T)Enum.Parse(typeof(T), value);
                if (!Enum.IsDefined(typeof(T), valueT))
                {
                    valueT = default(T);
                }
                callAssignAction(valueT);
            }
        }
    }
}
