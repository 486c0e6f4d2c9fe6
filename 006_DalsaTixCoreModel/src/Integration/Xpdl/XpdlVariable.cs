using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Integration.Xpdl
{
    /// <summary>
    /// A data field or formal parameter read from XPDL, and the direction of a formal parameter.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpdl", Justification = "ok")]
    public class XpdlVariable
    {
        public XpdlVariable()
        {
            this.Variable = new Variable();
            this.Mode = XpdlModeType.NONE;
        }

        public Variable Variable { get; set; }

        public XpdlModeType Mode { get; set; }

        /// <summary>
        /// The owner (server) of a package level variable; empty for process level ones.
        /// </summary>
        public string OwnerId { get; set; }
    }
}
