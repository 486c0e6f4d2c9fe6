namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The reference type numbers under which process references are stored, for the callers that pass them as numbers.
    /// </summary>
    public static class ReferenceTypesNumber
    {
        /// <summary>A .NET assembly held by the server (business rules are run as such assemblies).</summary>
        public const ProcessReferenceType DotNetReference = ProcessReferenceType.StoreDotNetAssembly;

        /// <summary>A web service.</summary>
        public const ProcessReferenceType WebService = ProcessReferenceType.WebService;
    }
}
