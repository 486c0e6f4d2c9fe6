/*
 * Defines five logging choices with readable Description labels, and an entity pairing a chosen
 * one with an extension-exists flag; the choice defaults to NoLogging, which is zero.
 */
using System.ComponentModel;

namespace Galtarix.TaldeRo.Install.Common
{
    public enum UnityLogging
    {
        [Description("No logging")]
        NoLogging = 0,

        [Description("Logging with I/O")]
        LoggingWithIO = 1,

        [Description("Logging without I/O")]
        LoggingWithoutIO = 2,

        [Description("Default logging")]
        Default = 3,

        [Description("Custom logging")]
        Custom = 4
    }
}

namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class UnityLoggingEntity
    {
        public bool DoesExtensionExist { get; set; }

        public UnityLogging UnityLoggingType { get; set; }
    }
}
