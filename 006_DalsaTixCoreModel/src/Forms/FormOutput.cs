using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Where a forms server put a deployed form: its HTML page and its script.
    /// </summary>
    [DataContract]
    public class FormOutput
    {
        [DataMember]
        public string HtmlFilePath { get; set; }

        [DataMember]
        public string FormJSPath { get; set; }
    }
}
