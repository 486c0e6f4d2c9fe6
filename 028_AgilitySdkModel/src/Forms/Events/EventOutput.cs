/*
 * Carries one event result as a data contract: an untyped data value, where it goes, column names,
 * a selection mode and a data type name. ConvertToCoreModel returns a new core object with every
 * value copied, turning the integer destination type and the short selection mode into the core
 * enums. ConvertFromCoreModel validates its argument and copies the values back, casting the enums
 * to short. Beyond the null check on the argument, neither method checks the values it copies.
 */
namespace Agility.Sdk.Model.Forms.Events
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    #endregion Using Directives

    /// <summary>
    /// OutputData is typed object, so the serializer must be told which runtime types it may hold;
    /// these attributes allow DBNull, object arrays and jagged object arrays.
    /// </summary>
    [DataContract(Name = "EventOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(DBNull))]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(object[][]))]
    public class EventOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.EventOutput>
    {
        #region Fields

        private ExtensionDataObject extensionDataObjectvalue;

        private object outputData;

        private string destination;

        /// <summary>
        /// Kept as a plain integer on the contract and cast to the core ParameterSource enum only
        /// during conversion.
        /// </summary>
        private int destinationType;

        private List<string> columnNames;

        /// <summary>
        /// Kept as a short and cast to the core SelectionMode enum during conversion.
        /// </summary>
        private short selectionMode;

        private string outputDataType;
        
        #endregion Fields

        #region Constructors and Destructors

        public EventOutput()
        {
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Holds members of incoming data that this contract does not declare, so they survive a
        /// serialize and deserialize round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        [DataMember(Name = "OutputData", Order = 1, IsRequired = false)]
        public object OutputData
        {
            get
            {
                return outputData;
            }
            set
            {
                if (outputData != value)
                {
                    outputData = value;
                }
            }
        }

        [DataMember(Name = "Destination", Order = 2, IsRequired = false)]
        public string Destination
        {
            get
            {
                return destination;
            }
            set
            {
                if (destination != value)
                {
                    destination = value;
                }
            }
        }

        [DataMember(Name = "DestinationType", Order = 3, IsRequired = false)]
        public int DestinationType
        {
            get
            {
                return destinationType;
            }
            set
            {
                // The comparison only skips assigning an equal value, so the setter behaves as a
                // plain assignment.
                if (destinationType != value)
                {
                    destinationType = value;
                }
            }
        }

        [DataMember(Name = "ColumnNames", Order = 4, IsRequired = false)]
        public List<string> ColumnNames
        {
            get
            {
                return columnNames;
            }
            set
            {
                if (columnNames != value)
                {
                    columnNames = value;
                }
            }
        }

        [DataMember(Name = "SelectionMode", Order = 5, IsRequired = false)]
        public short SelectionMode
        {
            get
            {
                return selectionMode;
            }
            set
            {
                if (selectionMode != value)
                {
                    selectionMode = value;
                }
            }
        }

        [DataMember(Name = "OutputDataType", Order = 6, IsRequired = false)]
        public string OutputDataType
        {
            get
            {
                return outputDataType;
            }

            set
            {
                outputDataType = value;
            }
        }
        #endregion Public Properties
        #region Methods

        /// <summary>
        ///     Convert this API model into the API object.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.EventOutput ConvertToCoreModel()
        {
            // The enum casts do not check that the number is a defined member, so DestinationType
            // 7 becomes (ParameterSource)7 whether or not that value is named; null strings and a
            // null ColumnNames pass through as null.
            return new DalsaTix.Core.Model.Forms.Events.EventOutput
                       {
                           OutputData = OutputData,
                           Destination = Destination,
                           DestinationType = (ParameterSource)DestinationType,
                           SelectionMode = (DalsaTix.Core.Model.Enumerations.SelectionMode)SelectionMode,
                           OutputDataType = outputDataType,
                           ColumnNames = ColumnNames,
                       };
        }

        /// <summary>
        ///     Convert this API model from the API object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.EventOutput coreModelObject)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            OutputData = coreModelObject.OutputData;
            Destination = coreModelObject.Destination;
            // Casts the enum to short, which the assignment then widens to int for the property.
            DestinationType = (short)coreModelObject.DestinationType;
            // Writes the backing field directly; the setter would only compare and assign, so the
            // result is the same.
            selectionMode = (short)coreModelObject.SelectionMode;
            this.ColumnNames = coreModelObject.ColumnNames;
            this.outputDataType = coreModelObject.OutputDataType;
        }

        #endregion Methods
    }
}
