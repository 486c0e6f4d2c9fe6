using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// Makes the buttons that clients show for destinations and shortcuts (context 2: a
    /// destination, context 1: a shortcut).
    /// </summary>
    public static class ClientButtonConverter
    {
        public static ClientButton Convert(Destination destination)
        {
            var options = destination.DestinationOptions;
            return new ClientButton
            {
                ButtonContext = DestinationContexts.Destination,
                ButtonID = destination.GlobalID.ToString(),
                Name = destination.Name,
                DisplayName = GetLocalizedDestinationName(destination.GlobalID.ToString(), destination.Name),
                IconUri = options.CustomIcon,
                HasValidationScript = HasValidationScript(destination),
            };
        }

        public static ClientButton Convert(Shortcut shortcut)
        {
            return new ClientButton
            {
                ButtonContext = DestinationContexts.Shortcut,
                ButtonID = shortcut.GlobalID.ToString(),
                Name = shortcut.Name,
                DisplayName = string.IsNullOrEmpty(shortcut.DisplayName) ? shortcut.Name : shortcut.DisplayName,
                IconUri = shortcut.ShortcutOptions.CustomIcon,
                HasValidationScript = HasValidationScript(shortcut),
            };
        }

        public static List<ClientButton> Convert(IEnumerable<Destination> destinations)
        {
            return destinations == null ? new List<ClientButton>() : destinations.Select(Convert).ToList();
        }

        public static List<ClientButton> Convert(IEnumerable<Shortcut> shortcuts)
        {
            return shortcuts == null ? new List<ClientButton>() : shortcuts.Select(Convert).ToList();
        }

        public static bool HasValidationScript(Shortcut shortcut)
        {
            return shortcut != null && shortcut.ShortcutOptions.HasValidationScript;
        }

        /// <summary>
        /// A destination validates by script when its fields are checked again on submission.
        /// </summary>
        public static bool HasValidationScript(Destination destination)
        {
            return destination != null && destination.DestinationOptions.Fields != null && destination.DestinationOptions.Fields.Any(f => f.IsValidated);
        }

        /// <summary>
        /// The name of a destination in the current culture: its stored name, or for a built-in
        /// destination (known by its ID) the name the resources give.
        /// </summary>
        public static string GetLocalizedDestinationName(System.Guid? destinationID, string name)
        {
            return GetLocalizedDestinationName(destinationID.HasValue ? destinationID.Value.ToString() : null, name);
        }

        public static string GetLocalizedDestinationName(string destinationID, string name)
        {
            if (string.IsNullOrEmpty(destinationID) || Resources.LegacyService.ResourceManager == null)
            {
                return name;
            }

            return Resources.LegacyService.ResourceManager.GetString("Destination_" + destinationID) ?? name;
        }
    }
}
