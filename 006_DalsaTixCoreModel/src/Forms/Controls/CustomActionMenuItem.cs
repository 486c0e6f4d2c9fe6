using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is a collection of CustomActionMenuItems
    /// </summary>
    [CollectionDataContract]
    public class CustomActionMenuItemCollection : BaseCollection<CustomActionMenuItem> 
    {
    }

    /// <summary>
    /// A class representing a menu item on a form
    /// </summary>
    [DataContract]
    public class CustomActionMenuItemIdentity
    {
        /// <summary>
        /// Identification of the menu item.
        /// </summary>   
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Name of the menu item.
        /// </summary>        
        [DataMember]
        public string Name { get; set; }


        /// <summary>
        /// A representation of this instance of a CustomActionMenuItemIdentity as a <see cref="System.String"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance of a 
        /// CustomActionMenuItemIdentity.
        /// </returns>
        
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every locale, for example "Id:7,
            // Name:Approve"; a null Id or Name appears as an empty string.
            return string.Format(CultureInfo.InvariantCulture, "Id:{0}, Name:{1}", Id, Name);
        }
    }
}
