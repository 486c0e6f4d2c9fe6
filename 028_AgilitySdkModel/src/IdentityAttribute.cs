namespace Agility.Sdk.Model
{
    using System;

    /// <summary>
    /// Identity Attribute
    /// </summary>
    internal sealed class IdentityAttribute : Attribute
    {
    }
}
