/*
 * Carries the help topic number for a show-help request in a public field.
 */
using Galtarix.Memphis.Forms;

namespace Galtarix.Recognizer.Interfaces
{
    public class ShowHelpEventArgs
    {
        public int TopicId;

        public ShowHelpEventArgs(int topicId)
        {
            TopicId = topicId;
        }
    }
}
