// Stand-in for the capture product's server (not here): no form types, capture destinations are
// filtered out and never connect.
namespace Galtarix.Common.Destinations.GaltarixCapture
{
    using System.Collections.Generic;
    using System.Linq;
    using Galtarix.DORDALIX.DataModel.Common.Document;
    using Galtarix.DORDALIX.DataModel.Common.Setup;
    using Galtarix.DORDALIX.DataModel.Helpers;
    using Galtarix.DORDALIX.DataModel.WCF.Administrative;
    using Galtarix.DORDALIX.Destinations;

    /// <summary>
    /// Stand-in for the destination of the capture product (its form types and batch classes
    /// live on a capture server that is not here): there are no form types, and destinations
    /// and shortcuts of the capture type are taken out of the lists; it never connects.
    /// </summary>
    public class GaltarixCaptureDestination : DestinationBase
    {
        /// <summary>
        /// The destination type of the capture product.
        /// </summary>
        public const string UniqueTypeName = "{2928510F-A5BD-4919-A840-35E9661E1F63}";

        public GaltarixCaptureDestination(DordalixDestinationContext context)
        {
            Context = context;
        }

        public DordalixDestinationContext Context { get; private set; }

        public override bool AllowCustomExportSettings { get { return false; } }
        public override bool AllowEVRSExportSettings { get { return false; } }
        public override bool ValidateOnSubmission { get { return false; } }
        public override bool WasScript { get { return false; } }
        public override string connectError { get { return "The capture server is not available."; } }

        public static List<AdminForm> GetAllFormTypes()
        {
            return new List<AdminForm>();
        }

        /// <summary>
        /// The name of a form type within its batch class.
        /// </summary>
        public static string QualifiedFormTypeName(string formTypeName, string batchClassName)
        {
            return string.IsNullOrEmpty(batchClassName) ? formTypeName : batchClassName + "\\" + formTypeName;
        }

        public void FilterDestinations(IList<Destination> destinations)
        {
            foreach (var destination in destinations.Where(d => d.UniqueTypeName == UniqueTypeName).ToList())
            {
                destinations.Remove(destination);
            }
        }

        public void FilterShortcuts(IList<Shortcut> shortcuts)
        {
            foreach (var shortcut in shortcuts.Where(s => s.Destination != null && s.Destination.UniqueTypeName == UniqueTypeName).ToList())
            {
                shortcuts.Remove(shortcut);
            }
        }

        /// <summary>
        /// The barcodes of the pages given, page by page.
        /// </summary>
        public List<string> GetPageLevelBarcodes(List<Page> pages, ICollection<DestinationField> fields)
        {
            return ReadBarcodes(pages);
        }

        public override bool Connect(string userName, string password, ICollection<DestinationField> configurationFields, ICollection<DestinationField> runtimeFields)
        {
            return false;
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

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using System.Collections.Generic;

    public interface IKFSInterfaceManager
    {
        IKFSInterface DORDALIXInterface { get; }
    }

    /// <summary>
    /// Stand-in for the connection to the capture server (not here): its form type manager has no
    /// form types.
    /// </summary>
    public class DORDALIXInterfaceManager : IKFSInterfaceManager, IKFSInterface, IKFSFormTypeManager
    {
        public IKFSInterface DORDALIXInterface
        {
            get { return this; }
        }

        public IKFSFormTypeManager FormTypeManager
        {
            get { return this; }
        }

        public IList<IKFSFormType> RetrieveAllFormTypes()
        {
            return new List<IKFSFormType>();
        }
    }
}
