using System;
using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.Helpers;

namespace Galtarix.Common.Destinations
{
    /// <summary>
    /// A connection to a destination: it signs in, gives the fields it needs and checks them.
    /// </summary>
    public interface IDestination2 : IDisposable
    {
        bool AllowCustomExportSettings { get; }
        bool AllowEVRSExportSettings { get; }

        /// <summary>
        /// Whether the destination checks the fields again when a document is submitted.
        /// </summary>
        bool ValidateOnSubmission { get; }

        /// <summary>
        /// Whether the last field check ran a validation script.
        /// </summary>
        bool WasScript { get; }

        string connectError { get; }

        bool Connect(string userName, string password, ICollection<DestinationField> configurationFields, ICollection<DestinationField> runtimeFields);

        void Disconnect();

        ICollection<DestinationField> GetConnectionFields(ICollection<DestinationField> fields, DestinationField currentField);

        ICollection<DestinationField> GetRuntimeFields(ICollection<DestinationField> fields, DestinationField currentField);

        ICollection<DestinationField> DoValidateOnSubmission(ICollection<DestinationField> fields);
    }
}

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    using Galtarix.Common.Destinations;
    using Galtarix.DORDALIX.DataModel.Helpers;

    /// <summary>
    /// A kind of destination that the server can export to.
    /// </summary>
    public interface IDestinationFactory
    {
        string Name { get; }

        /// <summary>
        /// The id stored as the destination type of destinations of this kind.
        /// </summary>
        string UniqueName { get; }

        bool AllowSetupCredentials { get; }

        bool SupportEDoc { get; }

        IDestination2 InstantiateDestination(object context);

        /// <summary>
        /// Puts the display names of the fields into the current culture.
        /// </summary>
        void LocalizeDestinationFields(IEnumerable<DestinationField> fields);
    }

    /// <summary>
    /// The form types of the capture product that the server submits to.
    /// </summary>
    public interface IKFSFormType
    {
        string FormTypeName { get; }
        string BatchClassName { get; }
        bool IsLoosePages { get; }
    }

    public interface IKFSFormTypeManager
    {
        IList<IKFSFormType> RetrieveAllFormTypes();
    }

    public interface IKFSInterface
    {
        IKFSFormTypeManager FormTypeManager { get; }
    }
}
