#region Using Directives

using System;
using System.Data.SqlTypes ;

using System.Runtime.Serialization;
using System.Globalization;

#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// AddIn instance identity class.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class AddInIdentity
    {
        #region Variables

        private string _id;
        private string _name;

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The add in instance id.</value>
        [DataMember()]
        public string Id
        {
            get
            {
                // No default is set, so this is null until it is assigned or deserialised.
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets the add in instance name.
        /// </summary>
        /// <value>The add in instance name.</value>
        [DataMember()]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The IDispose interface is implemented in concrete classes - this is to ensure that no exceptions
        /// are raised when we call NULL on base class methods
        /// </summary>
        public virtual void Dispose()
        {
            //NOP
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Uses the invariant culture. A null Id or Name is written as an empty string, for
            // example "Id:, Name:".
            return string.Format( CultureInfo.InvariantCulture, "Id:{0}, Name:{1}",
                this.Id, this.Name );
        }

        #endregion

    }
}
