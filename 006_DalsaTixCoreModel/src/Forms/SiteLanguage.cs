/*
 * Holds a serializable culture name and neutral flag, and derives human-readable names from the
 * culture name through CultureInfo.
 */
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
namespace DalsaTix.Core.Model.Forms
{
    [DataContract(IsReference = true, Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class SiteLanguage
    {
        [DataMember]
        public string Language { get; set; }


        [DataMember]
        public bool IsNeutral { get; set; }

        public string DisplayName
        {
            get
               {
                   // A new CultureInfo is built on every read, so a null Language throws
                   // ArgumentNullException and an unknown name throws CultureNotFoundException.
                   return new CultureInfo(this.Language).DisplayName;
               }
        }
        public string NativeName
        {
            get
            {
                return new CultureInfo(this.Language).NativeName;
            }
        }
        public override string ToString()
        {
            // Returns the same text as NativeName.
            return new CultureInfo(this.Language).NativeName;
        }     
    }


}
