/*
 * Carries a page's width and height as two integers for data contract serialization; this type
 * does not set the units.
 */
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.CloudOCR
{    
    [DataContract]
    public class PageSize
    {
        /// <summary>
        /// Width.
        /// </summary>
        [DataMember]
        public int Width { get; set; }
        /// <summary>
        /// Height.
        /// </summary>
        [DataMember]
        public int Height { get; set; }
    }
}
