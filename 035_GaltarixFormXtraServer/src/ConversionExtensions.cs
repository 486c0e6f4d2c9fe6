/*
 * Converts the IPC protocol's request types into the engine's interface types through extension
 * methods that all share the name ToEngineInterface. Most are plain numeric enum casts, so a value
 * carries over by its number, not its member name. A number with no matching engine member passes
 * through unchanged instead of failing. ValidDates is the one structured conversion: it builds a
 * new engine object from its two dates.
 */
using IPC = Galtarix.FormXtra.Server.Interface;

namespace Galtarix.FormXtra.Server
{
    // Inside the namespace, so that Engine names the alias and not the namespace Galtarix.FormXtra.Engine.
    using Engine = Galtarix.FormXtra.Engine.Interface;

    /// <summary>
    /// Both enum sets must keep the same numeric values, because every cast below maps by number
    /// alone.
    /// </summary>
    internal static class ConversionExtensions
    {
        public static Engine.PixelFormat ToEngineInterface(this IPC.PixelFormat pixelFormat)
            => (Engine.PixelFormat) pixelFormat;

        public static Engine.Language ToEngineInterface(this IPC.Language language)
            => (Engine.Language) language;

        public static Engine.FieldType ToEngineInterface(this IPC.FieldType fieldType)
            => (Engine.FieldType) fieldType;

        public static Engine.WritingStyle ToEngineInterface(this IPC.WritingStyle writingStyle)
            => (Engine.WritingStyle) writingStyle;

        public static Engine.PhoneFormat ToEngineInterface(this IPC.PhoneFormat language)
            => (Engine.PhoneFormat) language;

        public static Engine.DateFormat ToEngineInterface(this IPC.DateFormat dateFormat)
            => (Engine.DateFormat) dateFormat;

        /// <summary>
        /// StartDate and EndDate are handed straight to the engine constructor, so any range check
        /// is left to that constructor.
        /// </summary>
        public static Engine.ValidDates ToEngineInterface(this IPC.ValidDates validDates)
            => new Engine.ValidDates(validDates.StartDate, validDates.EndDate);

        public static Engine.Country ToEngineInterface(this IPC.Country countryISO)
            => (Engine.Country) countryISO;

        public static Engine.SpeedAccuracyMode ToEngineInterface(this IPC.SpeedAccuracyMode mode)
            => (Engine.SpeedAccuracyMode) mode;

        public static Engine.FullNameFormat ToEngineInterface(this IPC.FullNameFormat fullNameFormat)
            => (Engine.FullNameFormat) fullNameFormat;

        public static Engine.LineRemovalMode ToEngineInterface(this IPC.LineRemovalMode lineRemovalMode)
            => (Engine.LineRemovalMode) lineRemovalMode;

        public static Engine.BoxRemovalMode ToEngineInterface(this IPC.BoxRemovalMode boxRemovalMode)
            => (Engine.BoxRemovalMode) boxRemovalMode;
    }
}
