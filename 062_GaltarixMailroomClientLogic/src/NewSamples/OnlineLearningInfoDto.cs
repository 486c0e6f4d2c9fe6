/*
 * Carries the user, station, comment and flag values of one online-learning info file; the
 * constructor sets the three strings to empty so they start non-null.
 */
namespace Galtarix.Mailroom.ClientLogic.NewSamples
{
    public class OnlineLearningInfoDto
    {
        public OnlineLearningInfoDto()
        {
            this.NtUser = string.Empty;
            this.NtStation = string.Empty;
            this.OlComment = string.Empty;
        }

        public string NtUser { get; set; }

        public string NtStation { get; set; }

        public bool OlSpecific { get; set; }

        public bool OlExtraction { get; set; }

        public bool OlClassification { get; set; }

        public string OlComment { get; set; }

        public bool OlSeparation { get; set; }
    }
}
