using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.Destinations;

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

        /// <summary>
        /// A category button (a list page); its path leads to it.
        /// </summary>
        public static ClientButton Convert(Category category)
        {
            return new ClientButton
            {
                ButtonContext = (int)DordalixDestinationContext.ListPage,
                ButtonID = category.GlobalID.ToString("N"),
                Name = category.DisplayName,
                DisplayName = category.DisplayName,
                Path = category.Path,
                DisplayPath = category.DisplayPath,
            };
        }

        public static List<ClientButton> Convert(IEnumerable<Category> categories)
        {
            return categories == null ? new List<ClientButton>() : categories.Select(Convert).ToList();
        }

        /// <summary>
        /// Gives each category the path of its parent (IDs and display names) followed by itself.
        /// </summary>
        public static void CreatePathForCategory(IEnumerable<Category> categories, IEnumerable<string> parentPath, IEnumerable<string> parentDisplayPath)
        {
            foreach (var category in categories)
            {
                category.Path = parentPath.Concat(new[] { category.GlobalID.ToString("N") }).ToArray();
                category.DisplayPath = parentDisplayPath.Concat(new[] { category.DisplayName }).ToArray();
            }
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
