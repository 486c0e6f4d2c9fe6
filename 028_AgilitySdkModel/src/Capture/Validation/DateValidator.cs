/*
 * Describes a field validator that checks a date against a reference date. It has optional day
 * offsets before and after that date, a reference-date kind, a fixed date and an optional
 * formatter identity. Conversion to the core model builds a new core DateValidator, passes it to
 * the inherited overload, then copies each date setting. Conversion back casts the core Validator,
 * lets the base class read its part, then copies the settings in. The reference-date kind travels
 * as a short here and as the core ReferenceDateType enumeration there.
 */
using DalsaTix.Core.Model.Capture.Validation;
using System.Runtime.Serialization;
using System;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture.Validation
{
    [ DataContractAttribute( Name="DateValidator" , Namespace="http://www.galtarix.com/agility/services/sdk" ) ]
    public class DateValidator : FieldValidator , Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        /// <summary>
        /// The constructor leaves this null, which is why both conversion methods check it before
        /// use.
        /// </summary>
        private global::Agility.Sdk.Model.Capture.Formatting.FormatterIdentity formatterIdentity ;
        private bool checkBeforeReferenceDate ;
        private bool checkAfterReferenceDate ;
        /// <summary>
        /// The day counts are copied as plain integers; nothing here checks their sign or range.
        /// </summary>
        private int noOfDaysBeforeReferenceDate ;
        private int noOfDaysAfterReferenceDate ;
        /// <summary>
        /// Numeric value of the core ReferenceDateType enumeration.
        /// </summary>
        private short referenceDateType ;
        private System.DateTime referenceFixedDate ;

        [ DataMember( Name="FormatterIdentity" , Order=0 , IsRequired=false ) ]
        public global::Agility.Sdk.Model.Capture.Formatting.FormatterIdentity FormatterIdentity
        {
            get { return formatterIdentity ; }
            set { formatterIdentity = value ; OnPropertyChanged( "FormatterIdentity" ) ; }
        }

        [ DataMember( Name="CheckBeforeReferenceDate" , Order=1 , IsRequired=false ) ]
        public bool CheckBeforeReferenceDate
        {
            get { return checkBeforeReferenceDate ; }
            set { checkBeforeReferenceDate = value ; OnPropertyChanged( "CheckBeforeReferenceDate" ) ; }
        }

        [ DataMember( Name="CheckAfterReferenceDate" , Order=2 , IsRequired=false ) ]
        public bool CheckAfterReferenceDate
        {
            get { return checkAfterReferenceDate ; }
            set { checkAfterReferenceDate = value ; OnPropertyChanged( "CheckAfterReferenceDate" ) ; }
        }

        [ DataMember( Name="NoOfDaysBeforeReferenceDate" , Order=3 , IsRequired=false ) ]
        public int NoOfDaysBeforeReferenceDate
        {
            get { return noOfDaysBeforeReferenceDate ; }
            set { noOfDaysBeforeReferenceDate = value ; OnPropertyChanged( "NoOfDaysBeforeReferenceDate" ) ; }
        }

        [ DataMember( Name="NoOfDaysAfterReferenceDate" , Order=4 , IsRequired=false ) ]
        public int NoOfDaysAfterReferenceDate
        {
            get { return noOfDaysAfterReferenceDate ; }
            set { noOfDaysAfterReferenceDate = value ; OnPropertyChanged( "NoOfDaysAfterReferenceDate" ) ; }
        }

        [ DataMember( Name="ReferenceDateType" , Order=5 , IsRequired=false ) ]
        public short ReferenceDateType
        {
            get { return referenceDateType ; }
            set { referenceDateType = value ; OnPropertyChanged( "ReferenceDateType" ) ; }
        }

        [ DataMember( Name="ReferenceFixedDate" , Order=6 , IsRequired=false ) ]
        public System.DateTime ReferenceFixedDate
        {
            get { return referenceFixedDate ; }
            set { referenceFixedDate = value ; OnPropertyChanged( "ReferenceFixedDate" ) ; }
        }

        public DateValidator()
        {
            Identity = new global::Agility.Sdk.Model.Capture.Validation.ValidatorIdentity() ;
            // A new validator starts with the local clock time at construction, time of day
            // included, rather than DateTime.MinValue.
            ReferenceFixedDate = System.DateTime.Now ;
        }

        public override global::DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            global::DalsaTix.Core.Model.Capture.Validation.DateValidator coreDateValidator = new global::DalsaTix.Core.Model.Capture.Validation.DateValidator() ;
            // The inherited overload returns a Validator, so the result is cast back to reach the
            // date members set below.
            coreDateValidator = ( global::DalsaTix.Core.Model.Capture.Validation.DateValidator ) ConvertToCoreModel( coreDateValidator ) ;

            if ( FormatterIdentity != null )
            {
                coreDateValidator.FormatterIdentity = FormatterIdentity.ConvertToCoreModel() ;
            }

            coreDateValidator.CheckBeforeReferenceDate = CheckBeforeReferenceDate;
            coreDateValidator.CheckAfterReferenceDate = CheckAfterReferenceDate;
            coreDateValidator.NoOfDaysBeforeReferenceDate = NoOfDaysBeforeReferenceDate;
            coreDateValidator.NoOfDaysAfterReferenceDate = NoOfDaysAfterReferenceDate;
            coreDateValidator.ReferenceFixedDate = ReferenceFixedDate;
            // The short-to-enumeration cast keeps the number with no check, so 2 becomes
            // ReferenceDateType value 2 even if no member has that value.
            coreDateValidator.ReferenceDateType = ( global::DalsaTix.Core.Model.Enumerations.ReferenceDateType ) ReferenceDateType ;

            return coreDateValidator ;
        }

        public override void ConvertFromCoreModel( global::DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject )
        {
            ArgumentValidator.ValidateForNotNull( "coreModelObject" , coreModelObject ) ;

            // A core Validator of any other runtime type makes this cast throw
            // InvalidCastException before the base class reads anything.
            global::DalsaTix.Core.Model.Capture.Validation.DateValidator coreDateValidator = ( global::DalsaTix.Core.Model.Capture.Validation.DateValidator ) coreModelObject ;

            base.ConvertFromCoreModel( coreDateValidator ) ;

            // When the core formatter is null, the current FormatterIdentity stays as it was;
            // otherwise a fresh identity replaces it and is then filled from the core one.
            if ( coreDateValidator.FormatterIdentity != null )
            {
                // conversion
                FormatterIdentity = new global::Agility.Sdk.Model.Capture.Formatting.FormatterIdentity() ;
                FormatterIdentity.ConvertFromCoreModel( coreDateValidator.FormatterIdentity ) ;
            }

            CheckBeforeReferenceDate = coreDateValidator.CheckBeforeReferenceDate;
            CheckAfterReferenceDate = coreDateValidator.CheckAfterReferenceDate;
            NoOfDaysBeforeReferenceDate = coreDateValidator.NoOfDaysBeforeReferenceDate;
            NoOfDaysAfterReferenceDate = coreDateValidator.NoOfDaysAfterReferenceDate;
            ReferenceFixedDate = coreDateValidator.ReferenceFixedDate;
            // Casting the enumeration back to short keeps its underlying number.
            ReferenceDateType = ( short ) coreDateValidator.ReferenceDateType;
        }
    }
}
