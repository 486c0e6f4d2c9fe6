/*
 * Reads the package-wide default lead time and default activity duration from an XPDL header, and
 * turns raw short timespans into Duration values in a given unit. ConvertFromXpdl should run
 * first: it stores the unit and fills both defaults. GetActivityDuration and GetActivityLeadTime
 * fall back to those defaults when they are given a timespan of zero or less. Every conversion
 * goes through ConvertDuration, which writes the number into one Duration field chosen by the
 * unit.
 */
namespace DalsaTix.Core.Model.Integration.Xpdl;

using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Targets;
using Agility.Common.Validation;

/// <summary>
/// XpdlDefaultProperties class.
/// </summary>
[DataContract]
[SuppressMessage(
    "Microsoft.Naming",
    "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Xpdl",
    Justification = "ok")]
public class XpdlDefaultProperties
{
    /// <summary>
    /// Keeps its default value until ConvertFromXpdl finds a non-empty WaitingTime element, so
    /// DefaultLeadTime and the fallback in GetActivityLeadTime return that default when the header
    /// has none.
    /// </summary>
    private Duration defaultLeadTime;
    private Duration defaultActivityDuration;
    /// <summary>
    /// Hours is the unit used by the Get methods if ConvertFromXpdl is never called.
    /// </summary>
    private XpdlDurationUnit durationUnit = XpdlDurationUnit.h;

    /// <summary>
    /// Initializes a new instance of the <see cref="XpdlDefaultProperties"/> class.
    /// </summary>
    public XpdlDefaultProperties()
    {
        durationUnit = XpdlDurationUnit.h;
    }

    /// <summary>
    /// Gets the default lead time.
    /// </summary>
    /// <value>The default lead time.</value>
    public Duration DefaultLeadTime
    {
        get { return defaultLeadTime; }
    }

    /// <summary>
    /// Gets the default activity duration.
    /// </summary>
    /// <value>The default activity duration.</value>
    public Duration DefaultActivityDuration
    {
        get { return defaultActivityDuration; }
    }

    /// <summary>
    /// Converts from Xpdl.
    /// </summary>
    /// <param name="headerNode">The header node.</param>
    /// <param name="currentDurationUnit">The current duration unit.</param>
    /// <param name="packageLevelElements">The package level elements.</param>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Xpdl",
        Justification = "ok")]
    [SuppressMessage(
        "Microsoft.Design",
        "CA1059:MembersShouldNotExposeCertainConcreteTypes",
        MessageId = "System.Xml.XmlNode",
        Justification = "ok")]
    public void ConvertFromXpdl(XmlNode headerNode, XpdlDurationUnit currentDurationUnit, XpdlPackageLevelElement packageLevelElements)
    {
        ArgumentValidator.ValidateForNotNull("packageLevelElements", packageLevelElements);
        // The unit is stored before any parsing because both Get methods later convert
        // per-activity timespans with it.
        this.durationUnit = currentDurationUnit;
        XmlNode waitingTimeNode = XpdlUtilityMethods.SelectNode(headerNode, XpdlUtilityMethods.ConstructXPath("TimeEstimation", "WaitingTime"), packageLevelElements);
        if (waitingTimeNode != null && !string.IsNullOrEmpty(waitingTimeNode.InnerText))
        {
            // short.Parse throws on text that is not a whole number or lies outside -32768 to
            // 32767, and nothing here catches it.
            short waitingTime = short.Parse(waitingTimeNode.InnerText, CultureInfo.InvariantCulture);
            this.defaultLeadTime = this.ConvertDuration(this.durationUnit, waitingTime);
        }

        XmlNode durationNode = XpdlUtilityMethods.SelectNode(headerNode, XpdlUtilityMethods.ConstructXPath("TimeEstimation", "Duration"), packageLevelElements);
        if (durationNode != null && !string.IsNullOrEmpty(durationNode.InnerText))
        {
            short duration = short.Parse(durationNode.InnerText, CultureInfo.InvariantCulture);
            this.defaultActivityDuration = this.ConvertDuration(this.durationUnit, duration);
        }
    }

    /// <summary>
    /// Gets the activity duration.
    /// </summary>
    /// <param name="timespan">The timespan.</param>
    /// <returns>The timespan.</returns>
    public Duration GetActivityDuration(short timespan)
    {
        // A positive timespan is converted in the stored unit, while zero or a negative value is
        // treated as absent and the package default is returned.
        if (timespan > 0)
        {
            return this.ConvertDuration(this.durationUnit, timespan);
        }

        return this.defaultActivityDuration;
    }

    /// <summary>
    /// Gets the activity lead time.
    /// </summary>
    /// <param name="timespan">The timespan.</param>
    /// <returns>The timespan.</returns>
    public Duration GetActivityLeadTime(short timespan)
    {
        if (timespan > 0)
        {
            return this.ConvertDuration(this.durationUnit, timespan);
        }

        return this.defaultLeadTime;
    }

    /// <summary>
    /// Converts the duration.
    /// </summary>
    /// <param name="unit">The unit.</param>
    /// <param name="timespan">The timespan.</param>
    /// <returns>The Duration.</returns>
    public Duration ConvertDuration(XpdlDurationUnit unit, short timespan)
    {
        ArgumentValidator.ValidateForNotNull("durationUnit", unit);
        short days = 0;
        var duration = new Duration();
        // An undefined enum value, such as an integer cast to the enum, is treated as minutes.
        if (System.Enum.IsDefined(typeof(XpdlDurationUnit), unit))
        {
            switch (unit)
            {
                case XpdlDurationUnit.Y:
                    // checked makes the cast throw OverflowException instead of wrapping: 89 years
                    // gives 32485 days, but 90 years gives 32850, which is above short.MaxValue of
                    // 32767 and throws.
                    days = checked((short)(timespan * 365));
                    duration.Days = days;
                    break;
                case XpdlDurationUnit.M:
                    // A month counts as 30 days, so 3 months become 90 days; 1093 months or more
                    // overflows and throws.
                    days = checked((short)(timespan * 30));
                    duration.Days = days;
                    break;
                case XpdlDurationUnit.D:
                    duration.Days = timespan;
                    break;
                case XpdlDurationUnit.h:
                    duration.Hours = timespan;
                    break;
                // None maps to minutes, the same as an undefined unit.
                case XpdlDurationUnit.None:
                    duration.Minutes = timespan;
                    break;
                case XpdlDurationUnit.s:
                    duration.Seconds = timespan;
                    break;
                // A defined unit not listed here leaves every field of the returned Duration at
                // its default.
                default:
                    break;
            }
        }
        else
        {
            duration.Minutes = timespan;
        }

        return duration;
    }
}
