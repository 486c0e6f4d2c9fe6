using DalsaTix.Core.Model.Constants;
using System.Collections.Specialized;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Holds the attribute names, element names and fixed identifiers used when reading and writing
    /// localised form content, plus the locale fallback helpers. The attribute and element values
    /// are mostly lower case, but a few keep mixed case, such as "MobileDashboardChatTitleText",
    /// "gridDesigner" and "TitleText". Keep each value exactly as it is, because it is the key
    /// other code matches on.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid ")]
    public static class LocalisationConstants
    {
        /// <summary>
        /// ConfirmationMessage attribute constant
        /// </summary>
        public const string ConfirmationMessageText = "confirmationmessage";
        /// <summary>
        /// Text attribute constant
        /// </summary>
        public const string Text = "text";
        /// <summary>
        /// ToolTip attribute constant
        /// </summary>
        public const string ToolTip = "tooltip";

        /// <summary>
        /// ErrorMessage attribute constant
        /// </summary>
        public const string ErrorMessage = "errormessage";
        /// <summary>
        /// ValueWhenEmpty attribute constant
        /// </summary>
        public const string ValueWhenEmpty = "nullvalue";
        /// <summary>
        /// Hinttext attribute constant
        /// </summary>
        public const string HintText = "hinttext";
        /// <summary>
        /// AlternateText attribute constant
        /// </summary>
        public const string AlternateText = "alternatetext";
        /// <summary>
        /// DisplayText attribute constant
        /// </summary>
        public const string DisplayText = "displaytext";
        /// <summary>
        /// ColumnDisplayName attribute constant
        /// </summary>
        public const string ColumnDisplayName = "columndisplayname";
        /// <summary>
        /// ProgressIndicatorMessage attribute constant
        /// </summary>
        public const string ProgressIndicatorMessage = "progressmessagetext";
        /// <summary>
        /// SectionTitle attribute constant
        /// </summary>
        public const string SectionTitle = "sectiontitle";
        /// <summary>
        /// TitleText attribute constant
        /// </summary>
        public const string TitleText = "titletext";
        /// <summary>
        /// ZIndex attribute constant
        /// </summary>
        public const string ZIndex = "zindex";

        /// <summary>
        /// FormTitle attribute constant
        /// </summary>
        public const string FormTitle = "formtitle";
        /// <summary>
        /// NavigationMenuText attribute constant
        /// </summary>
        public const string NavigationMenuText = "navigationmenutext";

        /// <summary>
        /// MobileFormTitle attribute constant
        /// </summary>
        public const string MobileFormTitle = "mobileformtitle";
        /// <summary>
        /// TabletFormTitle attribute constant
        /// </summary>
        public const string TabletFormTitle = "tabletformtitle";

        /// <summary>
        /// MobileDashboardChatTitle attribute constant
        /// </summary>
        public const string MobileDashboardChatTitle = "MobileDashboardChatTitleText";
        /// <summary>
        /// TabletDashboardChatTitle attribute constant
        /// </summary>
        public const string TabletDashboardChatTitle = "TabletDashboardChatTitleText";

        /// <summary>
        /// Tab name constant
        /// </summary>
        public const string TabName = "tabname";
        /// <summary>
        /// Tab title constant
        /// </summary>
        public const string TabTitle = "tabtitle";
        /// <summary>
        /// StaticDataDisplayText constant
        /// </summary>
        public const string StaticDataDisplayText = "staticdatadisplaytext";
        /// <summary>
        /// RadioButtonOptionText constant
        /// </summary>
        public const string RadioButtonOptionText = "radiobuttonoption";
        /// <summary>
        /// DropDownDefaultSelectionText constant
        /// </summary>
        public const string DropDownDefaultSelectionText = "defaultselectiontext";
        /// <summary>
        /// Edit control element name
        /// </summary>
        public const string Edit = "edit";
        /// <summary>
        /// CSB Button element name
        /// </summary>
        public const string Button = "button";
        /// <summary>
        /// .Net button element name
        /// </summary>
        public const string DotNetButton = "dotnetbutton";
        /// <summary>
        /// Label element name
        /// </summary>
        public const string Label = "label";
        /// <summary>
        /// PageTitle element name
        /// </summary>
        public const string PageTitle = "pagetitle";
        /// <summary>
        /// TableHeader element name
        /// </summary>
        public const string TableHeader = "tableheader";
        /// <summary>
        /// CaptureTableHeader element name
        /// </summary>
        public const string CaptureTableHeader = "capturetableheader";
        /// <summary>
        /// ListView element name
        /// </summary>
        public const string ListView = "table";
        /// <summary>
        /// GridView element name
        /// </summary>
        public const string GridView = "gridview";
        /// <summary>
        /// DBQuery element name
        /// </summary>
        public const string DBQuery = "query";
        /// <summary>
        /// DropDown element name
        /// </summary>
        public const string DropDown = "dropdown";
        /// <summary>
        /// RedirectButton element name
        /// </summary>
        public const string RedirectButton = "redirectbutton";
        /// <summary>
        /// DBButton element name
        /// </summary>
        public const string DBButton = "dbbutton";
        /// <summary>
        /// Column element name
        /// </summary>
        public const string Column = "column";
        /// <summary>
        /// Tab element name
        /// </summary>
        public const string Tab = "tab";
        /// <summary>
        /// Image element name
        /// </summary>
        public const string Image = "image";
        /// <summary>
        /// ImageButton element name
        /// </summary>
        public const string ImageButton = "imagebutton";
        /// <summary>
        /// CheckBox element name
        /// </summary>
        public const string CheckBox = "checkbox";
        /// <summary>
        /// Hyperlink element name
        /// </summary>
        public const string Hyperlink = "hyperlink";
        /// <summary>
        /// HorizontalRule element name
        /// </summary>        
        public const string HorizontalRule = "horizontalrule";
        /// <summary>
        /// HorizontalRule element DisplayText
        /// </summary>
        public const string HorizontalRuleDisplayText = "Horizontal Rule";
        /// <summary>
        /// NavBar element name
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Nav", Justification = "Valid ")]
        public const string NavBar = "standard";
        /// <summary>
        /// ListBar element name
        /// </summary>
        public const string ListBar = "collapsible";
        /// <summary>
        /// Calendar element name
        /// </summary>
        public const string Calendar = "calendar";
        /// <summary>
        /// Chart element name
        /// </summary>
        public const string BamChart = "bamchart";
        /// <summary>
        /// RadioButtonList element name
        /// </summary>
        public const string RadioButtonList = "radiobuttonlist";
        /// <summary>
        /// RadioButtonListItem element name
        /// </summary>
        public const string RadioButtonListItem = "radiobuttonlistitem";
        /// <summary>
        /// Custom Control element name
        /// </summary>
        public const string FormCustomControl = "formcustomcontrol";
        /// <summary>
        /// EmbededPage element name
        /// </summary>
        public const string EmbedWebpage = "embedwebpage";
        /// <summary>
        /// Panel element name
        /// </summary>
        public const string Panel = "panel";
        /// <summary>
        /// SPPEntity element name
        /// </summary>
        public const string SPPEntity = "sppentity";
        /// <summary>
        /// SPPEntityInstance element name
        /// </summary>
        public const string SPPEntityInstance = "sppentityinstance";
        /// <summary>
        /// TabPage element name
        /// </summary>
        public const string TabPage = "tabpage";
        /// <summary>
        /// StaticDataItem element name
        /// </summary>
        public const string StaticDataItem = "staticdataitem";

        /// <summary>
        /// Layout element name
        /// </summary>
        public const string Layout = "layout";
        
        /// <summary>
        /// Grid Designer name
        /// </summary>
        public const string GridDesigner = "gridDesigner";

        /// <summary>
        /// String type constant
        /// </summary>
        public const string StringType = "String";
        /// <summary>
        /// Date type constant
        /// </summary>
        public const string DateType = "Date";

        /// <summary>
        /// The base language content
        /// </summary>
        public const string BaseLanguage = "base";

        /// <summary>
        /// ColumnDisplayText constant
        /// </summary>
        public const string ColumnDisplayText = "coldddisplaytext";
        /// <summary>
        /// Text title of custom control attribute
        /// </summary>
        public const string CustomControlsTitleText = "TitleText";

        /// <summary>
        /// The index in a content descriptor language id corresponding to the language part.
        /// </summary>
        public const int LanguagePart = 0;

        /// <summary>
        /// The index in a content descriptor language id corresponding to the script part.
        /// </summary>
        public const int ScriptPart = 1;

        /// <summary>
        /// The index in a content descriptor language id corresponding to the country code
        /// part.
        /// </summary>
        public const int CountryCodePart = 2;
 
        /// <summary>
        /// The default Base locale
        /// </summary>
        public const string DefaultLocale = "base";
 
        /// <summary>
        /// Document label name
        /// </summary>
        public const string DocumentDisplayText = "DocumentDisplayText";

        /// <summary>
        /// Folder label name
        /// </summary>
        public const string FolderDisplayText = "FolderDisplayText";

        /// <summary>
        /// Process label name
        /// </summary>
        public const string ProcessDisplayText = "ProcessDisplayText";

        /// <summary>
        /// Process name master Guid
        /// </summary>
        public const string ProcessNameGuid = "B0347283E9C40F3199BF3E9BE0999A6D";

        /// <summary>
        /// Process description master Guid
        /// </summary>
        public const string ProcessDescriptionGuid = "3EBFDFD911B7B5C16A111A1E54F10D99";

        /// <summary>
        /// Node name master Guid
        /// </summary>
        public const string NodeNameGuid = "6872619DA49CBE5350580E69AB303134";

        /// <summary>
        /// Node description master Guid
        /// </summary>
        public const string NodeDescriptionGuid = "40C7CE5E55ADAB174C9AEC0E68A9C8DA";

        /// <summary>
        /// Milestone master Guid
        /// </summary>
        public const string MilestoneGuid = "88C87C3CDCDFAC22E477C2159CA829C5";

        /// <summary>
        /// State name master Guid
        /// </summary>
        public const string StateGuid = "9218305A70D62891B5675856852A338B";

        /// <summary>
        /// Page Rendition master Guid
        /// </summary>
        public const string PageRenditionGuid = "1D3377C4DCCB4E70A11821459B00CD67";

        /// <summary>
        /// Category master Guid
        /// </summary>
        public const string CategoryNameGuid = "B0347283E9C40F3199BF3E9BE0999S6D";

        /// <summary>
        /// Work type master Guid
        /// </summary>
        public const string WorkTypeFieldGuid = "2DC76A1D9DC44733ADB01D7A07CDCA51";

        /// <summary>
        /// Service level agreement (SLA) constant
        /// </summary>
        public const string SlaGuid = "D85F44D44CFC4B5F9C71634D89D8AE29";

        /// <summary>
        /// Page Renditions constant
        /// </summary>
        public const string PageRenditionsGuid = "63BA6BE224DE427DA6827657C1D824D4";

        /// <summary>
        /// Alert name master Guid
        /// </summary>
        public const string AlertNameGuid = "EE84307FA25140A198533B91F89FD08F";

        /// <summary>
        /// Alert Description master Guid
        /// </summary>
        public const string AlertDescriptionGuid = "1430EC6D8C77415FA5DB6DE44916E07E";

        /// <summary>
        /// The base locale
        /// </summary>
        public const string BaseLocale = "en_US";

        /// <summary>
        /// Tile title defined in application details
        /// </summary>
        public const string TileTitle = "tiletitle";

        /// <summary>
        /// Tile description defined in application details
        /// </summary>
        public const string TileDescription = "tiledescription";

        /// <summary>
        /// Toast Action 1 Text defined in dashboard settings
        /// </summary>
        public const string ToastAction1Text = "toastAction1Text";

        /// <summary>
        /// Toast Action 2 Text defined in dashboard settings
        /// </summary>
        public const string ToastAction2Text = "toastAction2Text";

        /// <summary>
        /// GenAI Welcome Message Text defined in service settings
        /// </summary>
        public const string GenAiWelcomeMessageText = "welcomeMessageText";

        /// <summary>
        /// GenAI INPUT help text message defined in service settings
        /// </summary>
        public const string GenAIInputHelpText = "inputHelpText";

        /// <summary>
        /// This method extracts all possible locales for the specified language code.
        /// If PageLanguage = "it-IT-ITALIC" then the list would contain the following language codes:
        ///     it-IT-ITALIC (the exact value)
        ///     it-ITALIC
        ///     it-IT 
        ///     it
        ///     base
        /// </summary>
        /// <param name="language">The language identifier to find locales for.</param>
        /// <returns>A list of possible languages. </returns>
        public static StringCollection ExtractLocales(string language)
        {
            // The list is ordered from the most specific locale to the least specific one, so a
            // caller that takes the first match finds the closest translation. A new collection is
            // built on every call, so callers may change it freely.
            StringCollection possibleLocales = new StringCollection();

            // A null or empty language skips every specific entry. The result is then just
            // ["base"], because null and "" are never equal to "base" in the check below.
            if (!string.IsNullOrEmpty(language))
            {
                // The exact value always comes first, whatever its shape. This includes values
                // that do not split on '-', such as "en_US".
                possibleLocales.Add(language);

                // Only '-' counts as a separator. For example, "pt-BR" splits into 2 parts, while
                // "en_US" stays as 1 part and gets no shorter fallbacks.
                string[] parts = language.Split('-');
                // Three parts are read as language-script-country or language-country-script. For
                // "it-IT-ITALIC" this adds "it-ITALIC", then "it-IT", then "it", in that order. An
                // id with 4 or more parts matches neither branch, so it gets only the exact value
                // and "base".
                if (parts.Length == 3)
                {
                    // The first and third parts are joined before the first and second. This is
                    // the order the method summary documents for "it-IT-ITALIC".
                    possibleLocales.Add(parts[0] + "-" + parts[2]);
                    possibleLocales.Add(parts[0] + "-" + parts[1]);
                    possibleLocales.Add(parts[0]);
                }

                // For example, "pt-BR" adds "pt" after the exact value. A value of "-BR" would add
                // an empty string here, because parts[0] is "".
                if (parts.Length == 2)
                {
                    possibleLocales.Add(parts[0]);
                }
            }

            // "base" is appended last as the final fallback. It is skipped when the input already
            // is "base" in any letter case, so the list never holds it twice. An input of "BASE"
            // therefore returns only ["BASE"].
            if (!string.Equals(language, LocalisationConstants.BaseLanguage, System.StringComparison.OrdinalIgnoreCase))
            {
                // The lower-case "base" is always the one added here, whatever casing the other
                // entries use.
                possibleLocales.Add(LocalisationConstants.BaseLanguage);
            }

            // The list never comes back empty. At minimum it holds the input or "base".
            return possibleLocales;
        }

        /// <summary>
        /// A list of all the locales that are currently supported.
        /// </summary>
        /// <returns>A list of the supported locales.</returns>
        public static StringCollection SupportedLocales()
        {
            // A new collection is returned on each call, so a caller that adds or removes entries
            // does not change what later callers see. The entries mix full tags ("en-US", "pt-BR")
            // with bare language codes. Run through ExtractLocales, "pt-BR" falls back to "pt" and
            // then "base".
            return new StringCollection()
            {
                "en-US", // English - US
                "de", // Germany - German
                "fr", // France - French
                "it", // Italy - Italian
                "pt-BR", // Brazil - Portuguese
                "es", // Spain - Spanish
                "ja" // Japan - Japanese
            };
        }
    }
}
