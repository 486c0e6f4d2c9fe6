using Galtarix.DORDALIX.KonicaMinolta.EventHandlers;
using Galtarix.DORDALIX.MFP.Server.Common.DataModel;
using KONICAMINOLTA.OpenAPISDK.CommonLibrary.Facade;

namespace Galtarix.DORDALIX.KonicaMinolta.Utility
{
    /// <summary>
    /// Utility class converting KMD culture language codes when needed for sending to target system
    /// </summary>
    public class LanguageUtil
    {
        /// <summary>
        /// Constant for English language, US.
        /// </summary>
        private const string CultureEn = "en-US";
        /// <summary>
        /// Constant for French language, France.
        /// </summary>
        private const string CultureFr = "fr-FR";
        /// <summary>
        /// Constant for German language, Germany.
        /// </summary>
        private const string CultureDe = "de-DE";
        /// <summary>
        /// Constant for Italian language, Italy.
        /// </summary>
        private const string CultureIt = "it-IT";
        /// <summary>
        /// Constant for Portugese language, Brazil.
        /// </summary>
        private const string CulturePt = "pt-BR";
        /// <summary>
        /// Constant for Spanish language, Spain.
        /// </summary>
        private const string CultureEs = "es-ES";
        /// <summary>
        /// Constant for Japanese language, Japan.
        /// </summary>
        private const string CultureJp = "ja-JP";

        /// <summary>
        /// Converts the language code from the way KMD specifies to the way .NET culture info does.
        /// </summary>
        /// <param name="panelLanguage">The language that the device is configured to use</param>
        /// <returns>Culture string that can be used by cultureinfo</returns>
        public static string GetCultureCode(PanelLanguage panelLanguage)
        {
            // Any panel language not listed, including ENGLISH, falls back to en-US.
            switch (panelLanguage)
            {
                case PanelLanguage.FRENCH:
                    return CultureFr;
                case PanelLanguage.GERMAN:
                    return CultureDe;
                case PanelLanguage.ITALIAN:
                    return CultureIt;
                case PanelLanguage.PORTUGUESE:
                    return CulturePt;
                case PanelLanguage.SPANISH:
                    return CultureEs;
                case PanelLanguage.JAPANESE:
                    return CultureJp;
                case PanelLanguage.ENGLISH:
                default:
                    return CultureEn;
            }
        }

        /// <summary>
        /// Converts the language code from the way .NET culture info specifies to the way KMD does
        /// </summary>
        /// <param name="cultureCode">Culture string from .NET</param>
        /// <returns>Panel language for translation in OpenContextFlow</returns>
        public static PanelLanguage GetPanelLanguage(string cultureCode)
        {
            // Only these exact strings match, and the comparison is case-sensitive. A neutral code
            // such as "fr" or any other culture returns ENGLISH.
            switch(cultureCode)
            {
                case CultureFr:
                    return PanelLanguage.FRENCH;
                case CultureDe:
                    return PanelLanguage.GERMAN;
                case CultureIt:
                    return PanelLanguage.ITALIAN;
                case CulturePt:
                    return PanelLanguage.PORTUGUESE;
                case CultureEs:
                    return PanelLanguage.SPANISH;
                case CultureJp:
                    return PanelLanguage.JAPANESE;
                default:
                    return PanelLanguage.ENGLISH;
            }
        }

        /// <summary>
        /// Gets the device language.
        /// </summary>
        /// <param name="deviceSessionID">The device session id.</param>
        /// <param name="requestLanguage">The requestLanguage.</param>
        /// <returns>Culture code representing selected KMD language</returns>
        public static string GetMfpLanguage(string deviceSessionID, PanelLanguage requestLanguage)
        {
            // The session language comes first. SessionHandler.MfpLanguage is used only when there
            // is no session, and the request language only when neither is available.
            SessionState session = SessionManager.GetSessionState(deviceSessionID);
            if (session != null)
            {
                return session.Language;
            }
            else
            {
                if (!string.IsNullOrEmpty(SessionHandler.MfpLanguage))
                {
                    return SessionHandler.MfpLanguage;
                }
                else
                {
                    // The panel language is mapped, so an unknown language returns "en-US".
                    return GetCultureCode(requestLanguage);
                }
            }
        }
    }
}
