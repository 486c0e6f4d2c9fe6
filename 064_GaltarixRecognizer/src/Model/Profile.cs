/*
 * Holds a recognition profile's identifier, name and display name; the text it shows depends on
 * whether an identifier is set.
 */
namespace Galtarix.Recognizer.Model
{
    public class Profile
    {
        private string _displayName;

        #region Public Properties
        public string Guid { get; set; }
        /// <summary>
        /// Reading DisplayName returns ToString() rather than the stored value, so a value that is
        /// set can read back differently.
        /// </summary>
        public string DisplayName { get { return ToString(); } set { _displayName = value; } }
        public string Name { get; set; }
        #endregion Public Properties

        #region CTOR
        public Profile(string guid, string displayName, string name)
        {
            Guid = guid;
            _displayName = displayName;
            Name = name;
        }

        /// <summary>
        /// Guid stays null here, so ToString returns only the display name.
        /// </summary>
        public Profile(string displayName)
        {
            _displayName = displayName;
        }
        #endregion CTOR

        #region Public methods
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Guid))
            {
                return _displayName;
            }

            // Example: Name "Fax", display name "Default" and a non-empty Guid give "Fax
            // (Default)", with three spaces.
            return Name + "   (" + _displayName + ")";
        }
        #endregion Public methods
    }
}
