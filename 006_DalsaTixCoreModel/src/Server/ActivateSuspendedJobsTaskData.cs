using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// The DataXML of an activate suspended jobs worker task: the reason the jobs to resume were
    /// suspended with.
    /// </summary>
    public class ActivateSuspendedJobsTaskData
    {
        public string SuspendReason { get; set; }

        public string Serialize()
        {
            return XmlConverter.ConvertToXml(this);
        }

        /// <summary>
        /// Null or empty input leaves this instance unchanged.
        /// </summary>
        public void Deserialize(string xmlData)
        {
            if (!string.IsNullOrEmpty(xmlData))
            {
                this.SuspendReason = XmlConverter.ConvertFromXml<ActivateSuspendedJobsTaskData>(xmlData).SuspendReason;
            }
        }
    }
}
