/*
 * Turns dashboard view-model format settings into plain objects for the client, returning null
 * where no client format applies. DashboardFormatToJSFormat maps presentation units, numeric
 * formats and date-time group formats onto short strings and format objects. JSClientNumericFormat
 * exposes its settings as an indexed list of name/value pairs that leaves optional entries out, so
 * its count, names and values must agree index for index.
 */
using System;
using DevExpress.Web.ASPxClasses.Internal;
using DevExpress.DashboardCommon.ViewModel;
using DevExpress.DashboardCommon;

namespace DevExpress.XtraDashboard.Web.Rendering {
	public static class DashboardFormatToJSFormat {
		/// <summary>
		/// Only date-time arguments get a unit string; any other data type, or a unit other than
		/// the six listed, yields null.
		/// </summary>
		public static object ToPresentationUnit(ChartArgumentViewModel argumentViewModel) {
			if(argumentViewModel.DataType != ValueDataType.DateTime)
				return null;
			switch(argumentViewModel.DateTimePresentationUnit) {
				case DateTimePresentationUnit.Second:
					return "second";
				case DateTimePresentationUnit.Minute:
					return "minute";
				case DateTimePresentationUnit.Hour:
					return "hour";
				case DateTimePresentationUnit.Day:
					return "day";
				case DateTimePresentationUnit.Month:
					return "month";
				case DateTimePresentationUnit.Quarter:
					return "quarter";
				default:
					return null;
			}
		}
		/// <summary>
		/// A numeric format wins over a date-time format when both are set; a null model, or one
		/// with neither format, yields null.
		/// </summary>
		public static object ToJS(ValueFormatViewModel dashboardFormat) {
			if(dashboardFormat != null) {
				if(dashboardFormat.NumericFormat != null)
					return ToJS(dashboardFormat.NumericFormat);
				if(dashboardFormat.DateTimeFormat != null)
					return ToJS(dashboardFormat.DateTimeFormat);
			}
			return null;
		}
		static object ToJS(NumericFormatViewModel numericFormat) {
			if(numericFormat == null || numericFormat.FormatType == NumericFormatType.General)
				return null;
			JSClientNumericFormat clientFormat = new JSClientNumericFormat(GetJSNumericFormat(numericFormat.FormatType));
			// When the model has no currency culture, the name of the current thread's culture is
			// used, for example en-US.
			clientFormat.CurrencyCulture = numericFormat.CurrencyCulture ?? System.Threading.Thread.CurrentThread.CurrentCulture.Name;
			clientFormat.IncludeGroupSeparator = numericFormat.IncludeGroupSeparator;
			clientFormat.Plus = numericFormat.ForcePlusSing;
			clientFormat.Precision = numericFormat.Precision;
			clientFormat.SignificantDigits = numericFormat.SignificantDigits;
			// A unit is set only for Number and Currency, so Percent and Scientific keep a null
			// Unit and leave out both the unit and significantDigits entries.
			if(numericFormat.FormatType == NumericFormatType.Number || numericFormat.FormatType == NumericFormatType.Currency)
				clientFormat.Unit = GetJSNumericUnit(numericFormat.Unit);
			return clientFormat;
		}
		static object ToJS(DateTimeFormatViewModel dateFormat) {
			// Each group interval picks a client format name and a date type. For compound
			// intervals the matching setting gives long when it is Long and short otherwise, so
			// DayMonthYear with a Long DateFormat becomes dayMonthYear with long.
			switch(dateFormat.GroupInterval) {
				case DevExpress.DashboardCommon.DateTimeGroupInterval.MonthYear:
					return new JSClientDateTimeFormat() { format = "monthYear", dateType = "full" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.QuarterYear:
					return new JSClientDateTimeFormat() { format = "quarterYear", dateType = "full" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.DayMonthYear:
					return new JSClientDateTimeFormat() { format = "dayMonthYear", dateType = dateFormat.DateFormat == DashboardCommon.DateTimeFormat.Long ? "long" : "short" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.DateHour:
					return new JSClientDateTimeFormat() { format = "dateHour", dateType = dateFormat.DateHourFormat == DashboardCommon.DateTimeFormat.Long ? "long" : "short" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.DateHourMinute:
					return new JSClientDateTimeFormat() { format = "dateHourMinute", dateType = dateFormat.DateHourMinuteFormat == DashboardCommon.DateTimeFormat.Long ? "long" : "short" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.DateHourMinuteSecond:
					return new JSClientDateTimeFormat() { format = "dateHourMinuteSecond", dateType = dateFormat.DateTimeFormat == DashboardCommon.DateTimeFormat.Long ? "long" : "short" };

				case DevExpress.DashboardCommon.DateTimeGroupInterval.Year:
					JSClientDateTimeFormat format = new JSClientDateTimeFormat() {
						format = "year"
					};
					format.dateType = dateFormat.YearFormat == YearFormat.TwoDigit ? "abbr" : "full";
					return format;
				case DevExpress.DashboardCommon.DateTimeGroupInterval.Quarter:
					if(dateFormat.QuarterFormat == QuarterFormat.Ordinal) {
						return new JSClientDateTimeFormat() { format = "quarter", dateType = "num" };
					}
					return new JSClientDateTimeFormat() { format = "quarter", dateType = "full" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.Month:
					if(dateFormat.MonthFormat == MonthFormat.Number) {
						return new JSClientDateTimeFormat() { format = "month", dateType = "num" };
					}
					return new JSClientDateTimeFormat() { format = "month", dateType = dateFormat.MonthFormat == MonthFormat.Abbreviated ? "abbr" : "full" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.Hour:
					return new JSClientDateTimeFormat() { format = "hour", dateType = dateFormat.HourFormat == HourFormat.Hour12 ? "short" : "long" };
				case DevExpress.DashboardCommon.DateTimeGroupInterval.DayOfWeek:
					if(dateFormat.DayOfWeekFormat == DayOfWeekFormat.Number) {
						return new JSClientDateTimeFormat() { format = "dayOfWeek", dateType = "num" };
					}
					return new JSClientDateTimeFormat() { format = "dayOfWeek", dateType = dateFormat.DayOfWeekFormat == DayOfWeekFormat.Abbreviated ? "abbr" : "full" };
				default:
					// Intervals not listed keep their enum name as the format string, with a num
					// date type.
					return new JSClientDateTimeFormat() { format = dateFormat.GroupInterval.ToString(), dateType = "num" };
			}
		}
		/// <summary>
		/// Thousands, Millions and Billions become K, M and B. Any unit not listed gives an empty
		/// string, which the property accessors then treat as having no unit.
		/// </summary>
		static string GetJSNumericUnit(DataItemNumericUnit numericUnit) {
			switch(numericUnit) {
				case DataItemNumericUnit.Auto:
					return "auto";
				case DataItemNumericUnit.Thousands:
					return "K";
				case DataItemNumericUnit.Millions:
					return "M";
				case DataItemNumericUnit.Billions:
					return "B";
				default:
					return string.Empty;
			}
		}
		/// <summary>
		/// Number and Scientific both map to fixedPoint; any format type not listed gives an empty
		/// string.
		/// </summary>
		static string GetJSNumericFormat(NumericFormatType formatType) {
			switch(formatType) {
				case NumericFormatType.Number:
					return "fixedPoint";
				case NumericFormatType.Currency:
					return "currency";
				case NumericFormatType.Scientific:
					return "fixedPoint";
				case NumericFormatType.Percent:
					return "percent";
				default:
					return string.Empty;
			}
		}

	}
	public class JSClientNumericFormat : IJSONCustomObject {
		/// <summary>
		/// It is built once at type initialization, so its currency culture is taken from the
		/// thread that first uses the type. It overrides the constructor's precision of 2 with 0,
		/// and because Unit is auto it includes significantDigits of 3.
		/// </summary>
		public static JSClientNumericFormat DefaultJSClientNumericFormat = new JSClientNumericFormat("fixedPoint") {
			CurrencyCulture = System.Threading.Thread.CurrentThread.CurrentCulture.Name,
			Unit = "auto",
			Plus = false,
			Precision = 0,
			SignificantDigits = 3
		};
		readonly string format;

		public JSClientNumericFormat(string format) {
			this.format = format;
			Precision = 2;
		}

		public string CurrencyCulture { get; set; }
		public string Format { get { return format; } }
		public int Precision { get; set; }
		public string Unit { get; set; }
		public bool IncludeGroupSeparator { get; set; }
		public bool Plus { get; set; }
		public int SignificantDigits { get; set; }
		/// <summary>
		/// The check compares in lower case, so Auto or AUTO also count; a null or empty unit is
		/// never auto.
		/// </summary>
		bool IsUnitAuto { get { return !string.IsNullOrEmpty(Unit) && Unit.ToLower() == "auto"; } }
		/// <summary>
		/// Maps a property index to one of seven fixed slots by skipping the slots whose entry is
		/// absent. With Unit auto, Plus false and IncludeGroupSeparator true, the present flags are
		/// T,T,T,T,F,T,T, so index 4 skips slot 4 and lands on slot 5, includeGroupSeparator. An
		/// index past the last present slot returns -1.
		/// </summary>
		int GetSlot(int index) {
			bool[] present = { true, true, !string.IsNullOrEmpty(Unit), IsUnitAuto, Plus, IncludeGroupSeparator, true };
			for(int slot = 0; slot < present.Length; slot++) {
				if(present[slot] && index-- == 0)
					return slot;
			}
			return -1;
		}
		/// <summary>
		/// Counts the same present flags that GetSlot uses: three fixed entries plus one each for a
		/// non-empty unit, plus, group separator and auto unit. The Unit auto example above gives
		/// 6.
		/// </summary>
		public int PropertiesCount { get { return 3 + (string.IsNullOrEmpty(Unit) ? 0 : 1) + (Plus ? 1 : 0) + (IncludeGroupSeparator ? 1 : 0) + (IsUnitAuto ? 1 : 0); } }
		/// <summary>
		/// Valid indexes run from 0 to PropertiesCount - 1; the -1 that GetSlot returns for any
		/// other index lands in default and gives an empty name.
		/// </summary>
		public string GetPropertyName(int index) {
			switch(GetSlot(index)) {
				case 0:
					return "format";
				case 1:
					return "precision";
				case 2:
					if(!string.IsNullOrEmpty(Unit))
						return "unit";
					goto case 3;
				case 3:
					if(IsUnitAuto)
						return "significantDigits";
					goto case 4;
				case 4:
					if(Plus)
						return "plus";
					goto case 5;
				case 5:
					if(IncludeGroupSeparator)
						return "includeGroupSeparator";
					goto case 6;
				case 6:
					return "currencyCulture";
				default:
					return string.Empty;
			}
		}
		/// <summary>
		/// Uses the same slot order as GetPropertyName, so each value lines up with its name; an
		/// out-of-range index gives null.
		/// </summary>
		public object GetPropertyValue(int index) {
			switch(GetSlot(index)) {
				case 0:
					return Format;
				case 1:
					return Precision;
				case 2:
					if(!string.IsNullOrEmpty(Unit))
						return Unit;
					goto case 3;
				case 3:
					if(IsUnitAuto)
						return SignificantDigits;
					goto case 4;
				case 4:
					if(Plus)
						return Plus;
					goto case 5;
				case 5:
					if(IncludeGroupSeparator)
						return IncludeGroupSeparator;
					goto case 6;
				case 6:
					return CurrencyCulture;
				default:
					return null;
			}
		}
	}
	public class JSClientDateTimeFormat {
		public string format { get; set; }
		public string dateType { get; set; }
	}
}
