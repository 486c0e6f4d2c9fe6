/*
 * Converts a destination's administrative scan settings, whose values arrive as text inside
 * destination fields, into typed color, resolution and side choices plus two user-changeable
 * flags. FromAdminScanSetting reads each field through Value, and the generic Parse helpers match
 * that text to enum members without regard to case. When the text is missing or matches no member,
 * the helpers return a per-setting default.
 */
using System;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;

namespace Galtarix.DORDALIX.MFP.Server.Common.DataModel
{
    /// <summary>The scan settings of a button as an MFP client applies them.</summary>
    public class ScanSetting
    {
        public enum ColorType { AutoColor, Monochrome, Grayscale, FullColor }

        public enum ResolutionSetting { AsScanned, Res100Dpi, Res150Dpi, Res200Dpi, Res240Dpi, Res300Dpi, Res400Dpi, Res600Dpi }

        public enum SideType { Simplex, LongEdgeDuplex, ShortEdgeDuplex }

        public ColorType Color { get; set; }
        public ResolutionSetting Resolution { get; set; }
        public SideType Side { get; set; }
        public bool ColorModeUserChangeable { get; set; }
        public bool ResolutionUserChangeable { get; set; }

        /// <summary>Reads the color mode, resolution and sides from the destination's scan settings.</summary>
        public static ScanSetting FromAdminScanSetting(AdminScanSetting admin)
        {
            var setting = new ScanSetting();
            // With no admin settings the object keeps its zero values: AutoColor, AsScanned,
            // Simplex, and both flags false.
            if (admin == null)
                return setting;
            setting.ColorModeUserChangeable = admin.ColorModeUserChangeable;
            setting.ResolutionUserChangeable = admin.ResolutionUserChangeable;
            setting.Color = Parse(admin.ScanColorMode, ColorType.AutoColor);
            setting.Side = Parse(admin.SideMode, SideType.Simplex);
            string dpi = Value(admin.ScanDpi);
            // The stored text is normalised to a member name: "300dpi", "300 Dpi" and "300" all
            // become "Res300Dpi". A value with no member, such as "250", falls back to AsScanned.
            setting.Resolution = string.IsNullOrEmpty(dpi) ? ResolutionSetting.AsScanned
                : Parse("Res" + dpi.Replace("dpi", string.Empty).Replace("Dpi", string.Empty).Trim() + "Dpi", ResolutionSetting.AsScanned);
            return setting;
        }

        private static string Value(AdminDestinationField field)
        {
            // A missing field and a field with no value both give null, which Parse treats as
            // absent.
            return field == null || field.Value == null ? null : field.Value.Value;
        }

        private static T Parse<T>(AdminDestinationField field, T fallback) where T : struct
        {
            return Parse(Value(field), fallback);
        }

        private static T Parse<T>(string value, T fallback) where T : struct
        {
            T result;
            // Enum.TryParse ignores case here. It also accepts numeric text, so "1" yields the
            // member whose value is 1.
            return value != null && Enum.TryParse(value, true, out result) ? result : fallback;
        }
    }
}
