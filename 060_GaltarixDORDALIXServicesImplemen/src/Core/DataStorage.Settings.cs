namespace Galtarix.DORDALIX.DataStorage.Settings
{
    public class DisplaySettings
    {
        public string DateFormatDisplay { get; set; }
        public string DateFormatValue { get; set; }
        public string ToXml(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataStorage.Settings.DisplaySettings FromXml(params object[] a) { return null; }
    }

    public class GridDisplaySettings
    {
        public global::System.Collections.Generic.Dictionary<string, global::Galtarix.DORDALIX.DataModel.Common.Setup.GridSetting> GridSettings { get; set; }
        public string ToXml(params object[] a) { return null; }
        public static global::Galtarix.DORDALIX.DataStorage.Settings.GridDisplaySettings FromXml(params object[] a) { return null; }
    }

    public class PreferenceScanSettings
    {
        public static global::Galtarix.DORDALIX.DataStorage.Settings.PreferenceScanSettings FromXml(params object[] a) { return null; }
        public global::System.Collections.Generic.Dictionary<string, global::Galtarix.DORDALIX.DataModel.Common.Setup.PreferenceScanSetting> Preferences { get; set; }
        public string ToXml(params object[] a) { return null; }
    }
}
