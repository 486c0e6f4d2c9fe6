/*
 * Cacheable bundle of a runtime form summary, a capture layout and the form definition, which
 * RuntimeFormCache stores and copies.
 */
namespace DalsaTix.Core.Model.Forms
{
    using Integration;
    using System.Runtime.Serialization;
    using System.Security.Cryptography;

    [DataContract]
    public class FormCacheData
    {     
        public FormCacheData()
        {
        }

        [DataMember]
        public RuntimeFormSummary RuntimeFormSummary { get; set; }
        
        [DataMember]
        public FormCaptureLayoutData FormCaptureLayoutData { get; set; }
                
        [DataMember]
        public Form FormData { get; set; }

        /// <summary>
        /// MemberwiseClone produces a shallow copy: all three properties still reference the same
        /// objects as the original, so a caller must replace any member it intends to mutate.
        /// </summary>
        public FormCacheData ShallowCopy()
        {
            return (FormCacheData)this.MemberwiseClone();
        }
    }
}
