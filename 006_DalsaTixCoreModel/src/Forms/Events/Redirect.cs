/*
 * Describes a redirect as a data contract whose string fields Source, Target and RedirectType are
 * paired with typed properties that convert to and from enums on every access. Getters parse the
 * stored string and fall back to a default when it is missing or unknown. Setters write the enum
 * name back into the string, so the string is the only stored state. The remaining members are
 * plain settings for the page, popup size, internal form identity, confirmation and breadcrumb
 * behaviour.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class Redirect
    {
        [DataMember]
        public bool IsModalWindow { get; set; }

        [DataMember]
        public string Page { get; set; }

        [DataMember]
        public string Source { get; set; }

        /// <summary>
        /// XmlSerializer ignores this member and carries only Source, while DataContractSerializer
        /// sees both.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public ParameterSource DynamicUrlSource
        {
            get
            {
                // A null Source gives NotSpecified. Otherwise the text is parsed ignoring case,
                // and text that names no ParameterSource member makes Enum.Parse throw.
                ParameterSource dynamicUrlSource = ParameterSource.NotSpecified;
                if (Source != null)
                {
                    dynamicUrlSource = (ParameterSource)Enum.Parse(typeof(ParameterSource), Source, true);
                }

                return dynamicUrlSource;
            }

            set
            {
                ParameterSource dynamicUrlSource = value;
                // The enum name is stored, and the getter parses it back to the same value.
                Source = dynamicUrlSource.ToString();
            }
        }

        [DataMember]
        public string Target { get; set; }

        [XmlIgnore]
        [DataMember]
        public RedirectEventTarget RedirectTarget
        {
            get
            {
                // Matching is exact and case-sensitive, so null, empty or unknown text such as
                // "samebrowser" falls to the default SameBrowser.
                switch (Target)
                {
                    case "SameBrowser":
                        return RedirectEventTarget.SameBrowser;

                    case "PopupWindow":
                        return RedirectEventTarget.PopupWindow;
                    case "NewWindow":
                        return RedirectEventTarget.NewWindow;
                    case "CurrentView":
                        return RedirectEventTarget.CurrentView;

                    default:
                        return RedirectEventTarget.SameBrowser;
                }
            }

            set
            {
                switch (value)
                {
                    case RedirectEventTarget.SameBrowser:
                        Target = "SameBrowser";
                        break;
                    case RedirectEventTarget.PopupWindow:
                        Target = "PopupWindow";
                        break;
                    case RedirectEventTarget.NewWindow:
                        Target = "NewWindow";
                        break;
                    case RedirectEventTarget.CurrentView:
                        Target = "CurrentView";
                        break;
                    // Values outside the four named cases leave Target as it was.
                    default:
                        break;
                }
            }
        }

        [DataMember]
        public string RedirectType { get; set; }

        [XmlIgnore]
        [DataMember]
        public RedirectEventType RedirectFormType
        {
            get
            {
                // Case-sensitive matches for the four names come first. Any other text, null
                // included, goes to Enum.TryParse, which also accepts other member names and gives
                // Internal when parsing fails.
                switch (RedirectType)
                {
                    case "Internal":
                        return RedirectEventType.Internal;

                    case "External":
                        return RedirectEventType.External;
                    case "Origin":
                        return RedirectEventType.Origin;
                    case "Dynamic":
                        return RedirectEventType.Dynamic;
                    default:
                        // The other names of the type (Back, which Origin is written as, among them).
                        RedirectEventType redirectEventType;
                        return Enum.TryParse(RedirectType, out redirectEventType) ? redirectEventType : RedirectEventType.Internal;
                }
            }

            set
            {
                switch (value)
                {
                    case RedirectEventType.Internal:
                        RedirectType = "Internal";
                        break;

                    case RedirectEventType.External:
                        RedirectType = "External";
                        break;
                    case RedirectEventType.Origin:
                        RedirectType = "Origin";
                        break;
                    case RedirectEventType.Dynamic:
                        RedirectType = "Dynamic";
                        break;
                    // Only the four named values are written. Setting any other member leaves
                    // RedirectType unchanged, so it will not read back as that member.
                    default:
                        break;
                }
            }
        }

        [DataMember]
        public double PopupWidth { get; set; }

        [DataMember]
        public double PopupHeight { get; set; }

        [DataMember]
        public FormIdentity InternalRedirectFormIdentity { get; set; }

        [DataMember]
        public bool IgnoreRedirectConfirmation { get; set; }

        [DataMember]
        public bool UseBreadcrumbTrail { get; set; }
    }
}
