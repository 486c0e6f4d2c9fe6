/*
 * Reads and writes the online learning settings kept as attributes on the project's skbsettings
 * element. The constructor checks that it was given a project element that has this child, and the
 * properties then work directly on that element. Flags are stored as "1" or "0", and the sample
 * limit is clamped when written.
 */
using System.Xml.Linq;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.ProjectManager
{
    /// <summary>
    /// Encapsulates the online learning settings
    /// </summary>
    public class OnlineLearning
    {
        private static readonly Logger Log = Logger.GetAssemblyLogger<OnlineLearning>();

        /// <summary>
        /// A missing or unreadable maxcount falls back to this value, which lies inside the 100 to
        /// 20000 range allowed by the setter.
        /// </summary>
        private const short DefaultMaxNewSamples = 2000;
        private const short MinimumMaxNewSamples = 100;
        private const short MaximumMaxNewSamples = 20000;

        private readonly XElement _onlineLearningSettingsElement;

        /// <summary>
        /// Contructor is given the root xml element of the project
        /// </summary>
        /// <param name="projectElement"></param>
        public OnlineLearning(XElement projectElement)
        {
            // Both failures are logged as warnings and thrown, so a constructed instance always
            // holds a non-null settings element.
            if (projectElement == null || projectElement.Name != "project")
            {
                Log.LogWarning("OnlineLearning: The <project> node must exist in a valid KTT project xml.");
                throw new InvalidProjectXmlException("The <project> node must exist in a valid KTT project xml.");
            }

            _onlineLearningSettingsElement = projectElement.Element("skbsettings");
            if (_onlineLearningSettingsElement == null)
            {
                Log.LogWarning(string.Format("OnlineLearning: The <{0}> node must exist in a valid KTT project xml.", "skbsettings"));
                throw new InvalidProjectXmlException(string.Format("The <{0}> node must exist in a valid KTT project xml.", "skbsettings"));
            }
        }

        /// <summary>
        /// Is the online (T2) learning enabled
        /// </summary>
        public bool IsOnlineLearningEnabled
        {
            get
            {
                XAttribute attribute = _onlineLearningSettingsElement.Attribute("enabled");
                // Only the exact text "1" counts as enabled; "true", " 1" or a missing attribute
                // all read as false.
                if (attribute != null && attribute.Value == "1")
                {
                    return true;
                }
                return false;
            }
            set
            {
                Log.LogInfo(string.Format("OnlineLearning::IsOnlineLearningEnabled: Online learning is set to {0}.", value ? "enabled" : "disabled"));
                _onlineLearningSettingsElement.SetAttributeValue("enabled", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Is the automatic online (T2) learning enabled
        /// </summary>
        public bool IsAutomaticOnlineLearningEnabled
        {
            get
            {
                XAttribute attribute = _onlineLearningSettingsElement.Attribute("auto");
                // Uses the same "1"-only rule as the enabled flag.
                return (attribute != null && attribute.Value == "1");
            }
            set
            {
                Log.LogInfo(string.Format("OnlineLearning::IsAutomaticOnlineLearningEnabled: Automatic online learning is set to {0}.", value ? "enabled" : "disabled"));
                _onlineLearningSettingsElement.SetAttributeValue("auto", value ? "1" : "0");
            }
        }

        /// <summary>
        /// The maximum number of new samples before online (T2) learning is triggered
        /// </summary>
        public short MaxNewSampleCount
        {
            get
            {
                XAttribute attribute = _onlineLearningSettingsElement.Attribute("maxcount");
                if (attribute != null)
                {
                    string value = attribute.Value;
                    short result;
                    // Text that is not a whole number, or that lies outside the short range, such
                    // as "40000", fails to parse and falls through to the default. A parsed value
                    // is returned as stored, without the setter's clamping.
                    if (short.TryParse(value, out result))
                    {
                        return result;
                    }
                }

                // Reading therefore has a side effect: the default is written back through the
                // setter and logged, so the attribute exists after the first read.
                MaxNewSampleCount = DefaultMaxNewSamples;
                return DefaultMaxNewSamples;
            }
            set
            {
                short newValue = value;
                // Clamps into the range 100 to 20000, for example 25000 becomes 20000 and 50
                // becomes 100.
                if (newValue > MaximumMaxNewSamples)
                {
                    newValue = MaximumMaxNewSamples;
                }
                else if (newValue < MinimumMaxNewSamples)
                {
                    newValue = MinimumMaxNewSamples;
                }
                Log.LogInfo(string.Format("OnlineLearning::MaxNewSampleCount: Maximum samples are set to {0}.", newValue));
                // SetAttributeValue stores the number as its string form, which the getter can
                // parse back.
                _onlineLearningSettingsElement.SetAttributeValue("maxcount", newValue);
            }
        }
    }
}
