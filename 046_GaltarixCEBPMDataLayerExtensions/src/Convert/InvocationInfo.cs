using System;
using System.Diagnostics.CodeAnalysis;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
  /// <summary>
  /// Property setter/getter invocation info.
  /// </summary>
  internal class InvocationInfo
  {
    /// <summary>
    /// XML element name.
    /// </summary>
    private readonly string _xmlElementName;

    /// <summary>
    /// Member name.
    /// </summary>
    private readonly string _memberName;

    /// <summary>
    /// Invocation flags.
    /// </summary>
    private readonly InvocationFlags _invocationFlags;

    /// <summary>
    /// Default value.
    /// </summary>
    private readonly object _default;

    /// <summary>
    /// Invocation delegate.
    /// </summary>
    private readonly ConvertCallback _delegate;

    /// <summary>
    /// Initializes a new instance of the <see cref="InvocationInfo"/> class.
    /// </summary>
    /// <param name="xmlElementName">XML element name.</param>
    /// <param name="memberName">Member name.</param>
    public InvocationInfo(string xmlElementName, string memberName)
    {
      // With this constructor the flags stay at their zero value and the default and delegate stay
      // null.
      this._xmlElementName = xmlElementName;
      this._memberName = memberName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvocationInfo"/> class.
    /// </summary>
    /// <param name="xmlElementName">XML element name.</param>
    /// <param name="memberName">Member name.</param>
    /// <param name="flags">Invocation flags.</param>
    [SuppressMessage(
      "Microsoft.Naming",
      "CA1726",
      Justification = "Parameter flags should be named as flags.")]
    public InvocationInfo(string xmlElementName, string memberName, InvocationFlags flags)
    {
      // No default value is set here, so an entry built this way has a null Default.
      this._xmlElementName = xmlElementName;
      this._memberName = memberName;
      this._invocationFlags = flags;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvocationInfo"/> class.
    /// </summary>
    /// <param name="xmlElementName">XML element name.</param>
    /// <param name="memberName">Member name.</param>
    /// <param name="def">Default value.</param>
    /// <param name="flags">Invocation flags.</param>
    [SuppressMessage(
      "Microsoft.Naming",
      "CA1726",
      Justification = "Parameter flags should be named as flags.")]
    public InvocationInfo(string xmlElementName, string memberName, object def, InvocationFlags flags)
    {
      this._xmlElementName = xmlElementName;
      this._memberName = memberName;
      this._default = def;
      this._invocationFlags = flags;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvocationInfo"/> class.
    /// </summary>
    /// <param name="xmlElementName">XML element name.</param>
    /// <param name="memberName">Member name.</param>
    /// <param name="def">Default value.</param>
    /// <param name="flags">Invocation flags.</param>
    /// <param name="del">Invocation delegate.</param>
    [SuppressMessage(
      "Microsoft.Naming",
      "CA1726",
      Justification = "Parameter flags should be named as flags.")]
    public InvocationInfo(string xmlElementName, string memberName, object def, InvocationFlags flags, ConvertCallback del)
    {
      // This is the only public constructor that sets a conversion delegate together with a
      // default and flags.
      this._xmlElementName = xmlElementName;
      this._memberName = memberName;
      this._default = def;
      this._invocationFlags = flags;
      this._delegate = del;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InvocationInfo"/> class.
    /// </summary>
    /// <param name="xmlElementName">XML element name.</param>
    /// <param name="memberName">Member name.</param>
    /// <param name="del">Invocation delegate.</param>
    internal InvocationInfo(string xmlElementName, string memberName, ConvertCallback del)
    {
      // This internal constructor lets a conversion delegate handle both directions without flags
      // or a default, as the page rotation, size, split page and license entries do.
      this._xmlElementName = xmlElementName;
      this._memberName = memberName;
      this._delegate = del;
    }

    /// <summary>
    /// Gets the XML element name.
    /// </summary>
    /// <value>The XML element name.</value>
    public string XmlElementName
    {
      get
      {
        return this._xmlElementName;
      }
    }

    /// <summary>
    /// Gets the member name.
    /// </summary>
    /// <value>The member name.</value>
    public string MemberName
    {
      get
      {
        return this._memberName;
      }
    }

    /// <summary>
    /// Gets the invocation flags.
    /// </summary>
    /// <value>The invocation flags.</value>
    [SuppressMessage(
      "Microsoft.Naming",
      "CA1726",
      Justification = "Call it Flags.")]
    public InvocationFlags Flags
    {
      get
      {
        return this._invocationFlags;
      }
    }

    /// <summary>
    /// Gets the default value.
    /// </summary>
    /// <value>The default value.</value>
    public object Default
    {
      get
      {
        return this._default;
      }
    }

    /// <summary>
    /// Gets the invocation delegate.
    /// </summary>
    /// <value>The invocation delegate.</value>
    internal ConvertCallback Delegate
    {
      get
      {
        return this._delegate;
      }
    }
  }
}
