namespace Galtarix.Common.Destinations.FileSystem
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using Galtarix.DORDALIX.DataModel.Helpers;

    /// <summary>
    /// The destination that exports into a folder (the "Folder" field); it connects when the
    /// folder exists.
    /// </summary>
    public class FileSystemDestination : DestinationBase
    {
        private string _connectError;

        public override bool AllowCustomExportSettings { get { return true; } }
        public override bool AllowEVRSExportSettings { get { return true; } }
        public override bool ValidateOnSubmission { get { return false; } }
        public override bool WasScript { get { return false; } }
        public override string connectError { get { return _connectError; } }

        public override bool Connect(string userName, string password, ICollection<DestinationField> configurationFields, ICollection<DestinationField> runtimeFields)
        {
            var folder = (configurationFields ?? new List<DestinationField>()).Concat(runtimeFields ?? new List<DestinationField>())
                .Where(f => f.Name == "Folder" && f.Value != null).Select(f => f.Value.Value).LastOrDefault();
            _connectError = !string.IsNullOrEmpty(folder) && Directory.Exists(folder) ? null : "Folder not found: " + folder;
            return _connectError == null;
        }

        public override void Disconnect()
        {
        }

        public override ICollection<DestinationField> GetConnectionFields(ICollection<DestinationField> fields, DestinationField currentField)
        {
            return fields;
        }

        public override ICollection<DestinationField> GetRuntimeFields(ICollection<DestinationField> fields, DestinationField currentField)
        {
            return fields;
        }

        public override ICollection<DestinationField> DoValidateOnSubmission(ICollection<DestinationField> fields)
        {
            return fields;
        }
    }
}
