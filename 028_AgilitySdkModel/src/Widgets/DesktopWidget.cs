/*
 * Holds one widget's placement on a desktop as a data contract: its position, size, order and a
 * save flag. It copies these values to and from the matching core model object. ConvertToCoreModel
 * builds a new core object and nests a converted WidgetInfo in it. ConvertFromCoreModel overwrites
 * this object's values from a core object and reuses the existing WidgetInfo where one is present.
 * DesktopWidgetCollection holds these objects for a DesktopInfo.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Widgets
{
    /// <summary>
    /// The data contract serializer fills ExtensionData with members it does not recognise, so they
    /// survive a read and write of this object; neither conversion method copies it to or from the
    /// core model.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DesktopWidget : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Widgets.DesktopWidget>
    {
        #region Properties

        /// <summary>
        /// x position
        /// </summary>
        [DataMember]
        public double XPosition { get; set; }


        /// <summary>
        /// Y position
        /// </summary>
        [DataMember]
        public double YPosition { get; set; }


       /// <summary>
        /// Width
        /// </summary>
        [DataMember]
        public double Width { get; set; }

        /// <summary>
        /// widget
        /// </summary>
        [DataMember]
        public WidgetInfo Widget { get; set; }

        /// <summary>
        /// Height
        /// </summary>
        [DataMember]
        public double Height { get; set; }


        /// <summary>
        /// Order
        /// </summary>
        [DataMember]
        public int Order { get; set; }


       

        /// <summary>
        /// NeedsSaved
        /// </summary>
        [DataMember]
        public bool NeedsSaved { get; set; }


        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Widgets.DesktopWidget> Members

        /// <summary>
        /// converts to core model
        /// </summary>
        public DalsaTix.Core.Model.Widgets.DesktopWidget ConvertToCoreModel()
        {
            // Each value is copied across unchanged, so the split between the initializer and the
            // later assignments has no effect on the result.
            var result = new DalsaTix.Core.Model.Widgets.DesktopWidget
                             {
                                 Height = Height,
                                 NeedsSaved = NeedsSaved,
                                
                                 Order = Order
                             };



            // When Widget is null, result.Widget is never assigned and keeps whatever the core
            // type's constructor gives it.
            if (Widget != null) 
                result.Widget = Widget.ConvertToCoreModel();
          

        
          
        
            // Width and both positions are doubles passed through as they are, with no range check
            // or rounding, so negative or fractional values reach the core model unchanged.
            result.Width = Width;
            result.XPosition = XPosition;
            result.YPosition = YPosition;
            return result;
        }

        /// <summary>
        /// converts from core model
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Widgets.DesktopWidget coreModelObject)
        {
            // The argument is checked before any field is written, so nothing here is read from a
            // null core object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Height = coreModelObject.Height;
            NeedsSaved = coreModelObject.NeedsSaved;
        
            Order = coreModelObject.Order;
            // Widget is updated in place, or created when unset; a missing core widget leaves it
            // null.
            if (coreModelObject.Widget == null)
                Widget = null;
            else
            {
                // The existing WidgetInfo is kept when there is one, so any other reference to it
                // also sees the new values; for example, one WidgetInfo shared by two desktop
                // widgets changes for both.
                if (Widget == null)
                    Widget = new WidgetInfo();
                Widget.ConvertFromCoreModel(coreModelObject.Widget);
            }
            // These assignments complete the mirror of ConvertToCoreModel, so a round trip returns
            // the same seven values.
            Width = coreModelObject.Width;
            XPosition = coreModelObject.XPosition;
            YPosition = coreModelObject.YPosition;
        }

        #endregion
    }
}
