// Stands in for the COM interop of the page and zone recognition engine (recognition profiles and
// the AI recognizer's profile settings). The engine can't run here; these are the members the code calls.
using System.Collections.Generic;

namespace Galtarix.Memphis.Forms
{
    public interface IMpsRecogProfile
    {
        string GUID { get; }

        string Name { get; }

        string Description { get; }
    }

    public interface IMpsRecogProfiles
    {
        int Count { get; }

        IMpsRecogProfile this[int index] { get; }
    }

    public interface IMpsPageRecogProfile : IMpsRecogProfile
    {
    }

    public interface IMpsZoneRecogProfile : IMpsRecogProfile
    {
    }
}

namespace Galtarix.Memphis.AzureAI
{
    public interface IMpsRecogProfile : Galtarix.Memphis.Forms.IMpsRecogProfile
    {
    }

    public interface IMpsPageRecogProfileAzureAI : Galtarix.Memphis.Forms.IMpsPageRecogProfile, IMpsRecogProfile
    {
        string FallbackProfileGuid { get; }

        IMpsRecogProfile FallbackProfile { get; set; }

        IEnumerable<string> SupportedApiVersions { get; }

        bool UseVolumeLicense { get; }

        string ApiVersion { get; set; }

        bool RemoveVerticalText { get; set; }

        bool RawDataExtractionEnabled { get; set; }

        string WordSeparators { get; set; }
    }

    public interface IMpsZoneRecogProfileAzureAI : Galtarix.Memphis.Forms.IMpsZoneRecogProfile, IMpsRecogProfile
    {
        string FallbackProfileGuid { get; }

        IMpsRecogProfile FallbackProfile { get; set; }

        IEnumerable<string> SupportedApiVersions { get; }

        bool UseVolumeLicense { get; }

        string ApiVersion { get; set; }
    }
}
