using System;

namespace Galtarix.TaldeRo.KCKTMConverter.Annotations
{
    /// <summary>
    /// Specifies assertion type.
    /// </summary>
    public enum AssertionConditionType
    {
        /// <summary>
        /// Indicates that marked expression should be <c>true</c>.
        /// </summary>
        IS_TRUE = 0,

        /// <summary>
        /// Indicates that marked expression should be <c>false</c>.
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Indicates that marked expression should be <c>null</c> value.
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Indicates that marked expression should be <c>not null</c> value.
        /// </summary>
        IS_NOT_NULL = 3
    }

    /// <summary>
    /// Specify usage context of an implicitly used element.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// <para>Default value. The element is used implicitly, for example, from the outside</para>
        /// <para>of the code. This is applicable to classes, methods, constructors, properties,
        /// fields, and events.</para>
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Indicates implicit assignment or call.  
        /// Applicable to classes and methods.
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// Applicable to classes.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type.
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    /// Specify what is considered used.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default value. Indicates that marked element should be considered as used.
        /// <para>Equals <c>Itself</c></para>
        /// </summary>
        Default = Itself,

        /// <summary> Entity marked with attribute is considered used. </summary>
        Itself = 1,

        /// <summary> Members of marked entity are considered used. </summary>
        Members = 2,

        /// <summary>
        /// Entity marked with attribute and all its members are considered used.
        /// <para>Equals <c>Itself | Members</c></para>
        /// </summary>
        WithMembers = 3
    }

    /// <summary>
    /// UpdatedContent includes ModifyExistingContent: 2 | 4 gives 6, so a test for
    /// ModifyExistingContent also matches UpdatedContent.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>
        /// The default
        /// </summary>
        None = 0,

        /// <summary>
        /// The read
        /// </summary>
        Read = 1,

        /// <summary>
        /// The modify existing content
        /// </summary>
        ModifyExistingContent = 2,

        /// <summary>
        /// The updated content
        /// </summary>
        UpdatedContent = ModifyExistingContent | 4
    }
}
