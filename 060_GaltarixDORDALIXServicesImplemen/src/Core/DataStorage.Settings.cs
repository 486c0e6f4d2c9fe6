namespace Galtarix.DORDALIX.DataStorage.Settings
{
    public class DisplaySettings
    {
    }

    public class GridDisplaySettings
    {
    }

    public class PreferenceScanSettings
    {
    }
}
