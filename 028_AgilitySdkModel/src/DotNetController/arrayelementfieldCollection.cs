namespace Agility.Sdk.Model.DotNetController
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using CoreModel = DalsaTix.Core.Model.DotNetController;

    /// <summary>
    /// arrayelementfield.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.NamingRules", 
        "SA1300:ElementMustBeginWithUpperCaseLetter", 
        Justification = "it is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", 
        "CA1704:Correctthespelling", 
        Justification = "arrayelement is a proper name for us.")]
    [SuppressMessage("Microsoft.Naming", 
        "CA1709:CorrectTheCasing", 
        Justification = "arrayelement is a proper name for us.")]
    [CollectionDataContract(Name = "arrayelementfieldCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class arrayelementfieldCollection : BaseCollection<arrayelementfield, CoreModel.arrayelementfield>
    {
    }
}
