using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents the Input Data that is required to build a Form
  /// </summary>
  [DataContract]
  public class BuildStandardFormData : BuildFormData
  {
    /// <summary>
		/// Gets or sets the form layout.
    /// </summary>
    /// <value>The form layout.</value>
    [DataMember]
    public FormLayout FormLayout { get; set; }
    /// <summary>
		/// Gets or sets the actual width.
    /// </summary>
    /// <value>The actual width.</value>
    [DataMember]
    public double ActualWidth { get; set; }
    /// <summary>
		/// Gets or sets the width in percentage.
    /// </summary>
    /// <value>The width in percentage.</value>
    [DataMember]
    public double PercentageWidth { get; set; }
    /// <summary>
		/// Gets or sets the height in percentage.
    /// </summary>
    /// <value>The  height in percentage.</value> 
    [DataMember]
    public double DesignHeight { get; set; }
    /// <summary>
		/// Gets or sets the target device
    /// </summary>
    /// <value>The target device</value> 
    [DataMember]
    public FormTargetDevice PrimaryForm { get; set; }
    /// <summary>
		/// Gets or sets a value indicating whether to horizontal navigation should be used
    /// </summary>
    /// <value><c>true</c> if horizontal navigation should be used; otherwise, <c>false</c>.</value> 
    [DataMember]
    public bool? UseHorizontalNavigation { get; set; }

    /// <summary>
		/// Gets or sets the horizontal navigation to use
    /// </summary>
    /// <value>The horizontal navigation to use</value>
    [DataMember]
    public NavigationMenuIdentity HorizontalNavigation { get; set; }

    /// <summary>
		/// Gets or sets a value indicating whether to vertical navigation should be used
    /// </summary>
    /// <value><c>true</c> if vertical navigation should be used; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool? UseVerticalNavigation{ get; set; }

    /// <summary>
		/// Gets or sets the vertical navigation to use
    /// </summary>
    /// <value>The vertical navigation to use</value>
    [DataMember]
    public NavigationMenuIdentity VerticalNavigation { get; set; }

    /// <summary>
		/// Gets or sets a value indicating whether this form should use a header
    /// </summary>
    /// <value><c>true</c> if this form should use a header; otherwise, <c>false</c>.</value>
    [DataMember]
    public bool? UseHeader { get; set; }

    /// <summary>
		/// Gets or sets the form to use as the header form
    /// </summary>
    /// <value>The form to use as the header form</value>
    [DataMember]
    public FormIdentity HeaderForm { get; set; }

    /// <summary>
		/// Gets or sets a value indicating if the form should use a template layout
    /// </summary>
    /// <value>The false to display normal build UI and true to use layout template</value>
    [DataMember]
    public bool UseTemplateLayout { get; set; }

    /// <summary>
    /// Gets or sets the layout template type.
    /// </summary>
    /// <value>The value contains layout row * layout column</value>
    [DataMember]
    public FormLayoutTemplateType LayoutType { get; set; }

    /// <summary>
    /// Gets or sets the number of rows.
    /// </summary>
    /// <value>The number of rows.</value>
    [DataMember]
    public short NumberOfRows { get; set; }

    /// <summary>
    /// Gets or sets the number of columns.
    /// </summary>
    /// <value>The number of columns.</value>
    [DataMember]
    public short NumberOfColumns { get; set; }
  }
}
