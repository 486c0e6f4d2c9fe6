using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Dashboards;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// SDK LayoutRect class
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutRect : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Dashboards.LayoutRect>
    {
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// LayoutRect Constructor
        /// </summary>
        public LayoutRect()
            : this(0, 0, 0, 0)
        {
        }

        /// <summary>
        /// LayoutRect Construnctor
        /// </summary>
        /// <param name="layoutRect">Layout Rect</param>
        public LayoutRect(LayoutRect layoutRect)
        {
            ArgumentValidator.ValidateForNotNull("layoutRect", layoutRect);
            this.Left = layoutRect.Left;
            this.Top = layoutRect.Top;
            this.Right = layoutRect.Right;
            this.Bottom = layoutRect.Bottom;

        }

        /// <summary>
        /// LayoutRect Construnctor
        /// </summary>
        /// <param name="left">left</param>
        /// <param name="top">top</param>
        /// <param name="right">right</param>
        /// <param name="bottom">bottom</param>
        public LayoutRect(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        [DataMember(Order = 1, IsRequired = false)]
        public double Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        [DataMember(Order = 2, IsRequired = false)]
        public double Top { get; set; }

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        [DataMember(Order = 3, IsRequired = false)]
        public double Right { get; set; }

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        [DataMember(Order = 4, IsRequired = false)]
        public double Bottom { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [DataMember(Order = 5, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [DataMember(Order = 6, IsRequired = false)]
        public double Height { get; set; }


        #region ICoreModelConvertible<CoreModel.Dashboards.LayoutRect> Members

        /// <summary>
        /// Gets or sets the extension data obj.
        /// </summary>
        /// <value>
        /// The extension data obj.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get { return this.extensionDataObjectvalue; }
            set { this.extensionDataObjectvalue = value; }
        }

        #endregion

        /// <summary>
        /// This methid to merge the rectA and rectB.
        /// </summary>
        /// <param name="rectA">The rect A.</param>
        /// <param name="rectB">The rect B.</param>
        /// <returns></returns>
        public static LayoutRect Merge(LayoutRect rectA, LayoutRect rectB)
        {
            // The bounds start inverted so the first rect always replaces them; coordinates beyond
            // plus or minus 9999 are not handled. Example: merging (0,0,10,10) and (5,5,20,30)
            // gives (0,0,20,30). Neither argument may be null.
            var retval = new LayoutRect(9999, 9999, -9999, -9999);
            foreach (var rect in new[] { rectA, rectB })
            {
                if (rect.Left < retval.Left)
                {
                    retval.Left = rect.Left;
                }
                if (rect.Top < retval.Top)
                {
                    retval.Top = rect.Top;
                }
                if (rect.Right > retval.Right)
                {
                    retval.Right = rect.Right;
                }
                if (rect.Bottom > retval.Bottom)
                {
                    retval.Bottom = rect.Bottom;
                }
            }
            return retval;
        }
/// <summary>
/// Determines whether the rect is valid.
/// </summary>
/// <returns></returns>
        public bool IsValid()
        {
            if (this.Left > this.Right)
                return false;
            if (this.Top > this.Bottom)
                return false;
            return true;
        }

        /// <summary>
        /// This method converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Dashboards.LayoutRect ConvertToCoreModel()
        {
            // Width and Height are not carried to the core model; only the four edges are.
            var retVal = new DalsaTix.Core.Model.Dashboards.LayoutRect()
                            {
                                Left = this.Left,
                                Top = this.Top,
                                Right = this.Right,
                                Bottom = this.Bottom
                            };
            return retVal;
        }

        /// <summary>
        /// This method converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Dashboards.LayoutRect coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Bottom = coreModelObject.Bottom;
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Right = coreModelObject.Right;
        }
    }
}
