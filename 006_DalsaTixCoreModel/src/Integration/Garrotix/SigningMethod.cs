/*
 * Maps the signing methods chosen for a generated-document template to short signature-mode codes.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [CollectionDataContract]
    public class SigningMethodCollection : BaseCollection<SigningMethodFilter>
    {
        /// <summary>
        /// Builds a new collection on every read, with one code per entry in list order: Click2Sign
        /// gives C2S, Handwritten HW, Photo PH and Image IMG. Other method values add nothing, and
        /// repeated methods repeat their code, so [Photo, Click2Sign, Photo] yields [PH, C2S, PH].
        /// </summary>
        public StringCollection SignatureModes
        {
            get
            {
                StringCollection signatureModes = new StringCollection();
                foreach (var signingMethod in this)
                {
                    switch (signingMethod.SigningMethodType)
                    {
                        case GarrotixDocumentSigningMethod.Click2Sign:
                            signatureModes.Add("C2S");
                            break;
                        case GarrotixDocumentSigningMethod.Handwritten:
                            signatureModes.Add("HW");
                            break;
                        case GarrotixDocumentSigningMethod.Photo:
                            signatureModes.Add("PH");
                            break;
                        case GarrotixDocumentSigningMethod.Image:
                            signatureModes.Add("IMG");
                            break;
                    }
                }

                return signatureModes;
            }
        }
    }

    [DataContract]
    public class SigningMethodFilter
    {
        public SigningMethodFilter()
        {
        }

        /// <summary>
        /// SigningMethodType is the only member SignatureModes reads when building the code list.
        /// </summary>
        [DataMember]
        public GarrotixDocumentSigningMethod SigningMethodType { get; set; }
    }
}
