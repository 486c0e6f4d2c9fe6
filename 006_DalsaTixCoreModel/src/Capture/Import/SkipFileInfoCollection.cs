using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture.Import
{
    /// <summary>
    /// The skipFileInfo Collection
    /// </summary>
    [CollectionDataContract]
    public class SkipFileInfoCollection : BaseCollection<SkipFileInfo>
    {

    }

    /// <summary>
    /// SkipFileBasedOnFileSizeAndExtension Info
    /// </summary>
    [DataContract]
    public class SkipFileInfo
    {
        /// <summary>
        /// FileExtension
        /// </summary>
        [DataMember]
        public string FileExtension { get; set; }

        /// <summary>
        /// OperatorValue
        /// </summary>
        [DataMember]
        public DocumentConversionOperatorType OperatorValue { get; set; }

        /// <summary>
        /// Size
        /// </summary>
        [DataMember]
        public long Size { get; set; }
    }
}
