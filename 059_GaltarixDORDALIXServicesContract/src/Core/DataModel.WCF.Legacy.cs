/*
 * Payload types shared by the legacy Java and RESTful device responses. They describe index fields
 * with their values, limits and display flags, scan settings with a flag for whether the user may
 * change each one, and shortcut destinations that nest their own JavaIndexField lists. The RESTful
 * types here carry a much smaller set of shortcut data. All members are plain auto-properties with
 * no checks.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Legacy
{
    /// <summary>
    /// MaxLength is a plain int, but MinLength is nullable, so "no minimum length" (null) stays
    /// distinct from a minimum of 0. Max and Min are strings and are not parsed here.
    /// </summary>
    public class AdminDestinationFieldConstraints
    {
        public int MaxLength { get; set; }
        public string Max { get; set; }
        public string Min { get; set; }
        public int Width { get; set; }
        public int Scale { get; set; }
        public int? MinLength { get; set; }
    }

    /// <summary>
    /// Keeps three value slots, Value, DefaultValue and UserValue, side by side. Its limit
    /// properties parallel AdminDestinationFieldConstraints, with MaxValue and MinValue also held
    /// as strings.
    /// </summary>
    public class JavaIndexField
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public string UserValue { get; set; }
        public string Dordalix4DataType { get; set; }
        public bool Validated { get; set; }
        public string DisplayLabel { get; set; }
        public bool Hidden { get; set; }
        public bool SelectOnly { get; set; }
        public bool Obscured { get; set; }
        public bool ReadOnly { get; set; }
        public bool Required { get; set; }
        public string LookupType { get; set; }
        public string ErrorMessage { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Setup.JavaMfpSuggested> SuggestedValues { get; set; }
        public bool ForBatchClass { get; set; }
        public int MaxLength { get; set; }
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public int Width { get; set; }
        public int Scale { get; set; }
        public bool IsLabel { get; set; }
        public string Color { get; set; }
        public string DataType { get; set; }
    }

    /// <summary>
    /// Each setting is a string paired with a bool for whether the user may change it. Resolution
    /// has two dpi strings but only one changeable flag, so horizontal and vertical are locked or
    /// unlocked together.
    /// </summary>
    public class JavaScanSettings
    {
        public string ColorMode { get; set; }
        public bool ColorModeUserChangeable { get; set; }
        public string HorizontalDpi { get; set; }
        public string VerticalDpi { get; set; }
        public bool ResolutionUserChangeable { get; set; }
        public string SideMode { get; set; }
        public bool SidesUserChangeable { get; set; }
        public string PaperSize { get; set; }
        public bool PageSizeUserChangeable { get; set; }
    }

    public class JavaShortcutDestination
    {
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public string IconUri { get; set; }
        public string Name { get; set; }
        public string DisplayLabel { get; set; }
        public string BatchClass { get; set; }
        public string FormType { get; set; }
        public string IconName { get; set; }
        public int DestinationType { get; set; }
        public bool NotificationEnabled { get; set; }
        public int ShortcutTypeOrdinal { get; set; }
        public string FormVersion { get; set; }
        public bool HasValidationScript { get; set; }
        public string[] CategoryPath { get; set; }
        public string[] DisplayPath { get; set; }
        public int LoginMethod { get; set; }
    }

    /// <summary>
    /// Carries only the shortcut type as a plain int, the validation-script flag and the form
    /// version. JavaShortcutDestination has the same flag and version, with its type as
    /// ShortcutTypeOrdinal.
    /// </summary>
    public class RESTfulShortcutDestination
    {
        public int ShortcutType { get; set; }
        public bool HasValidationScript { get; set; }
        public string FormVersion { get; set; }
    }

    public class RESTfulStatusTypeItem
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
