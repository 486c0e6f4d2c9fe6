/*
 * Holds a document field's value and validation state in a serializable form and copies it into
 * data-layer cell objects. UpdateDataLayer writes the page and geometry and hands the value to
 * UpdateDataLayerFieldValue. That method turns the untyped value, plus an optional typed date or
 * double, into the cell's typed value and text according to the field type. Two tables keyed by
 * the same opaque ids give generic read and write access to cell properties through
 * GetSystemPropertyValue and SetSystemPropertyValue. Validity writes go through SetValid and
 * SetForcedValid so the valid, forced-valid and error-description flags stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;


namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
	[KnownType(typeof(Field))]
	[KnownType(typeof(TableCell))]
	[DataContract]
	[Serializable]
	public class BaseField : Layout
	{
		// A base class for Field and TableCell.
		//
		// getField APIs return this base class as either a Field or a Tablecell. To support polymorhphism
		// during deserialization (into a Field or a TableCell object) this base class is decorated with
		// the right knowntypes.

		private static readonly Logger Logger = Logger.GetInstance();

		/// <summary>
		/// Canonical text stored for boolean fields; every spelling accepted by BooleanValueMap
		/// maps to one of these two.
		/// </summary>
		private const string FalseValue = "0";
		private const string TrueValue = "1";
		/// <summary>
		/// Keys are upper case because lookups use the trimmed, upper-cased input; e.g. " on "
		/// becomes "ON" and maps to TrueValue.
		/// </summary>
		private static readonly Dictionary<string, string> BooleanValueMap = new Dictionary<string, string>
		{
			{ FalseValue, FalseValue },
			{ TrueValue, TrueValue },
			{ "OFF", FalseValue },
			{ "ON", TrueValue },
			{ "FALSE", FalseValue },
			{ "TRUE", TrueValue }
		};

		/// <summary>
		/// Getters keyed by opaque property ids; GetSystemPropertyValue passes this table to Utils.
		/// It has 14 entries, one more than DLSetters, because the ForcedValidDescription key has a
		/// getter but no setter.
		/// </summary>
		private static readonly Dictionary<string, Func<ICellData, object>> DLGetters = new Dictionary<string, Func<ICellData, object>>
		{
			{ "7B49061284174B879EA932DB4C281B37", f => f.DateValue },
			{ "83F76FDE24BB497FAD36D8F5A55758D0", f => f.DoubleValue },
			{ "D0D4F7EB416C4E91BD8A10FC805D5390", f => f.ErrorDescription },
			{ "384FA246ECF1459AADB808396B01E9A7", f => f.ExtractionConfident },
			{ "524C9361F40F47B299F0C2D02AE388DC", f => f.ForcedValid },
			{ "34A487BEE68C4606AAF15658085CAEDA", f => f.ForcedValidDescription },
			{ "41BDC0FFE6B84814813567D39A06D883", f => f.PageIndex },
			{ "5B83535412F142669762C8C08CFE690F", f => f.Valid },
			{ "0B8889DC16EA4F32AFFED1A48E49A720", f => f.Text },
			{ "037EE38EF08F48B485DD62F0214E5C34", f => f.Verified },
			{ "0D5434EA13E643D19E84881202A74271", f => f.Height },
			{ "57491C9612194E639DBF85ECD794ECB2", f => f.Width },
			{ "BC0BFE7CE83D448D86EF1EBB1308415E", f => f.Top },
			{ "9B3664814F774B37A0E8BA94288EFF4C", f => f.Left }
		};
		/// <summary>
		/// Uses the same keys as DLGetters. Each setter converts the untyped value to the cell
		/// property's type, so a value Convert cannot handle throws, while Convert turns null into
		/// false or 0. The DateValue cast needs a boxed DateTime or null. Valid and ForcedValid go
		/// through SetValid and SetForcedValid instead of being assigned directly.
		/// </summary>
		private static readonly Dictionary<string, Action<ICellData, object>> DLSetters = new Dictionary<string, Action<ICellData, object>>
		{
			{ "7B49061284174B879EA932DB4C281B37", (f, v) => f.DateValue = (DateTime?)v },
			{ "83F76FDE24BB497FAD36D8F5A55758D0", (f, v) => f.DoubleValue = v == null ? (double?)null : Convert.ToDouble(v) },
			{ "D0D4F7EB416C4E91BD8A10FC805D5390", (f, v) => f.ErrorDescription = v as string },
			{ "384FA246ECF1459AADB808396B01E9A7", (f, v) => f.ExtractionConfident = Convert.ToBoolean(v) },
			{ "524C9361F40F47B299F0C2D02AE388DC", (f, v) => SetForcedValid(f, Convert.ToBoolean(v)) },
			{ "41BDC0FFE6B84814813567D39A06D883", (f, v) => f.PageIndex = Convert.ToInt32(v) },
			{ "5B83535412F142669762C8C08CFE690F", (f, v) => SetValid(f, Convert.ToBoolean(v)) },
			{ "0B8889DC16EA4F32AFFED1A48E49A720", (f, v) => f.Text = v == null ? null : v.ToString() },
			{ "037EE38EF08F48B485DD62F0214E5C34", (f, v) => f.Verified = Convert.ToBoolean(v) },
			{ "0D5434EA13E643D19E84881202A74271", (f, v) => f.Height = Convert.ToInt32(v) },
			{ "57491C9612194E639DBF85ECD794ECB2", (f, v) => f.Width = Convert.ToInt32(v) },
			{ "BC0BFE7CE83D448D86EF1EBB1308415E", (f, v) => f.Top = Convert.ToInt32(v) },
			{ "9B3664814F774B37A0E8BA94288EFF4C", (f, v) => f.Left = Convert.ToInt32(v) }
		};

		/// <summary>
		/// Untyped value as entered or extracted. It is the only value member serialized: DateValue
		/// and DoubleValue below carry no DataMember and are lost on a round trip.
		/// </summary>
		[DataMember(Name = "value", Order = 1)]
		public object Value { get; set; }

		public DateTime? DateValue { get; set; }
		public double? DoubleValue { get; set; }

		[DataMember(Name = "p", Order = 2)]
		public int PageIndex { get; set; }

		/// <summary>
		/// ErrorDescription and Valid have private setters, so outside the class they are set only
		/// by the constructors or by deserialization.
		/// </summary>
		[DataMember(Name = "errorMsg", Order = 3)]
		public string ErrorDescription { get; private set; }

		[DataMember(Name = "valid", Order = 4)]
		public bool Valid { get; private set; }

		[DataMember(Name = "verified", Order = 5)]
		public bool Verified { get; set; }

		[DataMember(Name = "forced", Order = 6)]
		public bool ForcedValid { get; set; }

		[DataMember(Name = "confident", Order = 7)]
		public bool ExtractionConfident { get; set; }

		[DataMember(Name = "numKeyStrokes", Order = 8)]
		public int NumKeyStrokes { get; set; }

		/// <summary>
		/// Parameterless constructor for subclasses; every value stays at its default.
		/// </summary>
		protected BaseField() { }

		/// <summary>
		/// Sets the value and validation state only; page index, confidence and the verified flag
		/// keep their defaults, and no layout numbers are passed to the base.
		/// </summary>
		protected BaseField(object value, DateTime? dateValue, double? doubleValue, string errorDesc, bool valid, bool forcedValid)
		{
			Value = value;
			DateValue = dateValue;
			DoubleValue = doubleValue;
			ErrorDescription = errorDesc;
			Valid = valid;
			ForcedValid = forcedValid;
		}

		/// <summary>
		/// Full constructor; the layout numbers go to the Layout base. NumKeyStrokes is not taken
		/// and stays 0.
		/// </summary>
		public BaseField(object value, DateTime? dateValue, double? doubleValue, int pageIndex,
			string errorDesc, bool valid, bool forcedValid,
			bool extractionConfident, int height, int width, int left, int top, bool verified) : base(height, width, left, top)
		{
			Value = value;
			DateValue = dateValue;
			DoubleValue = doubleValue;
			PageIndex = pageIndex;
			ErrorDescription = errorDesc;
			Valid = valid;
			ForcedValid = forcedValid;
			ExtractionConfident = extractionConfident;
			Verified = verified;
		}

		public override string ToString()
		{
			return new StringBuilder().Append("[BaseField:")
				.Append(ToIncludeString())
				.Append(":BaseField]")
				.ToString();
		}

		public string ToIncludeString()
		{
			return new StringBuilder().Append("value=").Append(Utils.ToString(Value))
				.Append(",dateValue=").Append(Utils.ToString(DateValue))
				.Append(",doubleValue=").Append(DoubleValue)
				.Append(",p=").Append(PageIndex)
				.Append(",errMsg=").Append(ErrorDescription)
				.Append(",valid=").Append(Valid)
				.Append(",forced=").Append(ForcedValid)
				.Append(",verified=").Append(Verified)
				.Append(",extractConfident=").Append(ExtractionConfident)
				.ToString();
		}


		/// <summary>
		/// Clears the typed date or double on both the cell and this object. For any other field
		/// type it does nothing, and Text and Value are never touched.
		/// </summary>
		internal void ClearTypedValue(ICellData dlField, FieldType fieldType)
		{
			switch (fieldType)
			{
				case FieldType.FIELD_DATETIME:
					dlField.DateValue = null;
					DateValue = null;
					break;
				case FieldType.FIELD_DOUBLE:
					dlField.DoubleValue = null;
					DoubleValue = null;
					break;
			}
		}

		/// <summary>
		/// Copies page index, value, geometry and ForcedValid into the given cell and returns that
		/// same cell. ForcedValid is assigned directly rather than through SetForcedValid, so the
		/// cell's Valid and ErrorDescription stay as they were; Valid and Verified are not copied.
		/// </summary>
		internal ICellData UpdateDataLayer(ICellData dlField, FieldType fieldType, bool setExtractionConfident = false)
		{
			if (Logger.IsDebug()) Logger.LogDebug("BaseField.UpdateDataLayer: type=" + fieldType + " : field=" + this);

			dlField.PageIndex = PageIndex;
			UpdateDataLayerFieldValue(dlField, fieldType, setExtractionConfident);
			dlField.Height = Height;
			dlField.Left = Left;
			dlField.Top = Top;
			dlField.Width = Width;
			dlField.ForcedValid = ForcedValid;

			return dlField;
		}

		internal void UpdateDataLayerFieldValue(ICellData dlField, FieldType type, bool setExtractionConfident = false)
		{
			UpdateDataLayerFieldValue(dlField, type, Value, DateValue, DoubleValue, setExtractionConfident);
		}

		/// <summary>
		/// Static so a value can be written without a BaseField instance. The typed arguments take
		/// precedence for the typed property, while objValue, when present, decides Text.
		/// </summary>
		internal static void UpdateDataLayerFieldValue(ICellData dlField, FieldType type, object objValue, DateTime? dateValue = null, double? doubleValue = null, bool setExtractionConfident = false)
		{
			if (Logger.IsDebug()) Logger.LogDebug("BaseField.UpdateDataLayerFieldValue: type=" + type + " : objValue=" + objValue + ", " + (dateValue == null ? "null" : dateValue.ToString()) + ", " + (doubleValue == null ? "null" : doubleValue.ToString()) + " : setExtractionConfident=" + setExtractionConfident);

			try
			{
				// The cell is cleared only when all three inputs are null; ExtractionConfident is
				// not reset here.
				if (objValue == null && dateValue == null && doubleValue == null)
				{
					// clear all the fields of this cell - as this cell is cleared if objValue, dateValue, and doubleValue are null
					dlField.Text = null;
					dlField.DateValue = null;
					dlField.DoubleValue = null;
				}
				else
				{
					// The flag can only set confidence to true; passing false leaves the cell's
					// existing value.
					if (setExtractionConfident)
					{
						dlField.ExtractionConfident = true;
					}

					switch (type)
					{
						// If only doubleValue is supplied, a date field gets neither a date nor
						// text.
						case FieldType.FIELD_DATETIME:
							if (dateValue.HasValue)
							{
								dlField.DateValue = dateValue;
								dlField.Text = dateValue.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
							}

							// objValue overrides the Text written above; e.g. a typed date plus a
							// string objValue keeps the typed date but stores the string as the
							// text.
							if (objValue != null)
							{
								// The date is parsed from objValue only when no typed date was
								// given.
								if (dateValue == null)
								{
									DateTime? dtValue = Utils.GetDateValue(objValue, false);
									dlField.DateValue = dtValue;
								}

								dlField.Text = objValue is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : objValue.ToString();
							}
							break;

						case FieldType.FIELD_DOUBLE:
							if (doubleValue.HasValue)
							{
								dlField.DoubleValue = doubleValue;
								// Like the date case, this uses the invariant culture, so the
								// decimal separator is always ".".
								dlField.Text = doubleValue.Value.ToString(CultureInfo.InvariantCulture);
							}

							if (objValue != null)
							{
								// E.g. doubleValue 1.5 with objValue "1,5" leaves DoubleValue 1.5
								// and Text "1,5"; with doubleValue null, DoubleValue comes from
								// Utils.GetDoubleValue on objValue.
								if (doubleValue == null)
								{
									double? doubleVal = Utils.GetDoubleValue(objValue, false);
									dlField.DoubleValue = doubleVal;
								}

								dlField.Text = objValue is double d ? d.ToString(CultureInfo.InvariantCulture) : objValue.ToString();
							}
							break;

						case FieldType.FIELD_BOOLEAN:
							if (objValue != null)
							{
								// ToUpper uses the current culture. Unrecognized input such as
								// "yes" is stored as the original, untrimmed string.
								string val = objValue.ToString().Trim().ToUpper();
								String newValue;
								if (BooleanValueMap.TryGetValue(val, out newValue))
								{
									dlField.Text = newValue;
								}
								else
								{
									dlField.Text = objValue.ToString();
								}
							}
							break;
						case FieldType.FIELD_SIGNATURE:
							// Signature values are not written as text; nothing to do here.
							break;
						default:
							// Any other type stores objValue as text, or an empty string when only
							// a typed value was supplied.
							dlField.Text =  objValue == null ? "" : objValue.ToString();
							break;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.GetInstance().LogError ("BaseField.UpdateDataLayerFieldValue error=" + ex.Message + " : type=" + type + " : objValue=" + objValue + ", " + (dateValue == null ? "null" : dateValue.ToString()) + ", " + doubleValue, ex);
				// The bare throw rethrows with the original stack trace after logging.
				throw;
			}
		}

		/// <summary>
		/// Returns the Utils lookup result; value and type come from the matching DLGetters entry.
		/// </summary>
		public static bool GetSystemPropertyValue (ICellData dlField, string systemFieldId, out object value, out Type type)
		{
			return Utils.GetPropertyValueFromDict(DLGetters, dlField, systemFieldId, out value, out type);
		}

		public static bool SetSystemPropertyValue (ICellData dlField, string systemFieldId, object value)
		{
			return Utils.SetPropertyValueFromDict(DLSetters, dlField, systemFieldId, value);
		}

		/// <summary>
		/// Marking valid clears the error text; marking invalid also drops ForcedValid.
		/// </summary>
		internal static void SetValid(ICellData dlField, bool flag)
		{
			dlField.Valid = flag;
			if (flag)
			{
				dlField.ErrorDescription = string.Empty;
			}
			else
			{
				dlField.ForcedValid = false;
			}
		}

		/// <summary>
		/// Forcing valid also makes the cell valid with no error text; clearing the force leaves
		/// Valid and ErrorDescription unchanged.
		/// </summary>
		internal static void SetForcedValid(ICellData dlField, bool flag)
		{
			dlField.ForcedValid = flag;
			if (flag)
			{
				dlField.Valid = true;
				dlField.ErrorDescription = string.Empty;
			}
		}
	}
}
