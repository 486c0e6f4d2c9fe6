/*
 * Carries one named input for a business-rule validator: a name, an untyped value, a numeric
 * variable type and an inline flag, with a change notification from every setter.
 * ConvertToCoreModel and ConvertFromCoreModel copy these four members one by one. Along the way
 * they translate Type between a short on this side and the core SimpleVariableType enumeration on
 * the other.
 */
using DalsaTix.Core.Model.Capture.Validation;
using System.Runtime.Serialization;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// These known-type and XML-include entries let both serializers accept CaptureField,
    /// SimpleField and TableField instances, which matters because Value is typed as object.
    /// </summary>
    [ XmlInclude(typeof(CaptureField)) ]
    [ KnownType(typeof(CaptureField)) ]
    [ XmlInclude(typeof(SimpleField)) ]
    [ KnownType(typeof(SimpleField)) ]
    [ XmlInclude(typeof(TableField)) ]
    [ KnownType(typeof(TableField)) ]
    [ DataContractAttribute( Name="BusinessRuleValidatorInput" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class BusinessRuleValidatorInput : INotifyPropertyChanged, ICoreModelConvertible< global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput >
    {
        #pragma warning disable 0169, 0414

        private string businessRuleInputName ;
        private object inputValue ;
        /// <summary>
        /// Holds the numeric value of a SimpleVariableType, so the contract carries a plain number.
        /// </summary>
        private short type ;
        private bool isInline ;

        public event PropertyChangedEventHandler PropertyChanged ;

        [ DataMember( Name="BusinessRuleInputName" , Order=0 , IsRequired=false ) ]
        public string BusinessRuleInputName
        {
            get { return businessRuleInputName ; }
            set { businessRuleInputName = value ; OnPropertyChanged( "BusinessRuleInputName" ) ; }
        }

        [ DataMember( Name="Value" , Order=1 , IsRequired=false ) ]
        public object Value
        {
            get { return inputValue ; }
            set { inputValue = value ; OnPropertyChanged( "Value" ) ; }
        }

        [ SuppressMessage( "Microsoft.Naming" , "CA1721:PropertyNamesShouldNotMatchGetMethods" , Justification= "needed" ) ]
        [ DataMember( Name="Type" , Order=2 , IsRequired=false ) ]
        public short Type
        {
            get { return type ; }
            set { type = value ; OnPropertyChanged( "Type" ) ; }
        }

        [ DataMember( Name="IsInline" , Order=3 , IsRequired=false ) ]
        public bool IsInline
        {
            get { return isInline ; }
            set { isInline = value ; OnPropertyChanged( "IsInline" ) ; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public virtual global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput ConvertToCoreModel()
        {
            return new global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput()
                       {
                           // The cast from short to the enumeration keeps the number with no range
                           // check, so 3 becomes SimpleVariableType value 3 whether or not that
                           // value is defined; Value is passed on as the same reference.
                           BusinessRuleInputName = BusinessRuleInputName,
                           Type = ( SimpleVariableType ) Type,
                           Value = Value,
                           IsInline = isInline
                       } ;
        }

        public virtual void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.BusinessRuleValidatorInput coreModelObject )
        {
            ArgumentValidator.ValidateForNotNull( "coreModelObject" , coreModelObject ) ;

            // Assigning through the properties raises PropertyChanged once per member, four events
            // per call, in the order name, type, value, inline flag.
            BusinessRuleInputName = coreModelObject.BusinessRuleInputName ;
            Type = ( short ) coreModelObject.Type ;
            Value = coreModelObject.Value ;
            IsInline = coreModelObject.IsInline ;
        }

        protected void OnPropertyChanged( string propertyName )
        {
            // Copying the delegate to a local keeps a handler that is removed on another thread,
            // between the null check and the call, from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged ;
            if ( handler != null )
            {
                handler( this , new global::System.ComponentModel.PropertyChangedEventArgs( propertyName ) ) ;
            }
        }

#pragma warning restore 0169, 0414

    }
}
