/*
 * Accumulates log messages in an untyped list, with two flags for errors and warnings that callers
 * set apart from adding messages.
 */
using System.Collections;
namespace Galtarix.TaldeRo.Install.Common
{
    public class LoggingEntity
    {
        /// <summary>
        /// Starts empty so callers can Add at once; the setter can still replace it, even with
        /// null.
        /// </summary>
        private ArrayList messages = new ArrayList();
        public ArrayList Messages
        {
            get { return messages; }
            set { messages = value; }
        }

        public bool ErrorsOccurred { get; set; }

        public bool WarningsOccurred { get; set; }

        public LoggingEntity()
        {
            // Do nothing.
        }
    }
}
