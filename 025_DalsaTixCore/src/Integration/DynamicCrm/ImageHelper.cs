/*
 * Registers, updates and removes step images on a CRM server by mapping an XrmPluginImage to an
 * sdkmessageprocessingstepimage record in ToEntity. RegisterImage writes the new record's id and
 * an existence flag back onto the image, and UpdateImage and UnregisterImage rely on those two
 * values to find the record later. Each call opens its own organization service and disposes of it
 * once the call is done. GetMessagePropertyName gives the message property value that callers put
 * on an image before registering it.
 */
namespace DalsaTix.Core.Integration.DynamicCrm
{
    using System;
    using System.Collections.ObjectModel;

    using Agility.Common.Validation;
    using DalsaTix.Integration.Model;

    using Microsoft.Xrm.Sdk;

    /// <summary>
    /// Registers, updates and removes step images (sdkmessageprocessingstepimage) on a CRM server.
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// The logical name is used both to build records and to delete them through
        /// StepHelper.Delete.
        /// </summary>
        private const string ImageEntity = "sdkmessageprocessingstepimage";

        /// <summary>
        /// The message property an image is taken from: "Id" for Create, "EntityMoniker" for the
        /// SetState messages, "EmailId" for sending an e-mail activity, else "Target".
        /// </summary>
        public string GetMessagePropertyName(string messageName, ImageMerge imageMerge)
        {
            // Create is checked first and the names are compared without case. "Send" gives
            // "EmailId" only when the merge is EmailActivity, so "send" with any other merge falls
            // through to "Target".
            if (string.Equals(messageName, SdkMessageName.Create.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return "Id";
            }

            if (string.Equals(messageName, SdkMessageName.SetState.ToString(), StringComparison.OrdinalIgnoreCase)
                || string.Equals(messageName, SdkMessageName.SetStateDynamicEntity.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return "EntityMoniker";
            }

            if (imageMerge == ImageMerge.EmailActivity && string.Equals(messageName, "Send", StringComparison.OrdinalIgnoreCase))
            {
                return "EmailId";
            }

            return "Target";
        }

        public Guid RegisterImage(XrmServerDetails serverDetails, XrmPluginImage image)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            ArgumentValidator.ValidateForNotNull("image", image);

            using (XrmService service = PluginHelper.CreateService(serverDetails))
            {
                // The created id and Exists are written back so later updates and unregistering
                // target this record.
                image.ImageId = service.Create(ToEntity(image));
                image.Exists = true;
                return image.ImageId;
            }
        }

        public bool UpdateImage(XrmServerDetails serverDetails, XrmPluginImage image)
        {
            ArgumentValidator.ValidateForNotNull("serverDetails", serverDetails);
            ArgumentValidator.ValidateForNotNull("image", image);

            using (XrmService service = PluginHelper.CreateService(serverDetails))
            {
                Entity entity = ToEntity(image);
                // ToEntity sets no id, so it is copied here from the image; a fault from Update
                // propagates, and true is returned only when Update completes.
                entity.Id = image.ImageId;
                service.Update(entity);
                return true;
            }
        }

        /// <summary>
        /// Deletes the image; a CRM fault is added to errors and gives false.
        /// </summary>
        public bool UnregisterImage(XrmServerDetails serverDetails, XrmPluginImage image, Collection<string> errors, SolutionComponentType componentType)
        {
            ArgumentValidator.ValidateForNotNull("image", image);
            // An image that was never registered counts as removed without contacting the server;
            // serverDetails is checked only by the delete path.
            return image.Exists ? StepHelper.Delete(serverDetails, ImageEntity, image.ImageId, errors, componentType) : true;
        }

        private static Entity ToEntity(XrmPluginImage image)
        {
            Entity entity = new Entity(ImageEntity);
            // image.Step must be set and carry the step's id, since the image record references
            // that step.
            entity["sdkmessageprocessingstepid"] = new EntityReference("sdkmessageprocessingstep", image.Step.StepId);
            // The name and the alias are both taken from EntityAlias.
            entity["name"] = image.EntityAlias;
            entity["entityalias"] = image.EntityAlias;
            entity["messagepropertyname"] = image.MessagePropertyName;
            entity["imagetype"] = new OptionSetValue((int)image.ImageType);
            return entity;
        }
    }
}
