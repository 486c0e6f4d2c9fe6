namespace Agility.Common.Validation
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A Custom attribute to indicate that a variable or argument has already been checked for not being null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
