// Stand-in for DraleDex.LocalizableAttributes (the maker's localisation library, not served by any
// registry). It does no localisation: each text is the key it is given.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DraleDex.LocalizableAttributes
{
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		public LocalizableDescriptionAttribute(Type resourceType, string key) : base(key) { }
	}

	public class LocalizableDisplayNameAttribute : DisplayNameAttribute
	{
		public LocalizableDisplayNameAttribute(Type resourceType, string key) : base(key) { }
	}

	public class LocalizableCategoryAttribute : CategoryAttribute
	{
		public LocalizableCategoryAttribute(Type resourceType, string key) : base(key) { }
	}

	public class LocalizableEnumConverter : EnumConverter
	{
		public LocalizableEnumConverter(Type type) : base(type) { }
	}

	public class FormattedFloatConverter : DoubleConverter
	{
	}

	public class LocalizableBooleanConverter : BooleanConverter
	{
	}

	public class LocalizableCollectionTypeConverter : CollectionConverter
	{
	}

	[AttributeUsage(AttributeTargets.All)]
	public class FloatFormatAttribute : Attribute
	{
		private readonly string _floatFormat;

		public FloatFormatAttribute(string floatFormat) { _floatFormat = floatFormat; }

		public string FloatFormat { get { return _floatFormat; } }

		/// <summary>
		/// count fixed-point placeholders with the culture's number of decimals, joined by "; ".
		/// </summary>
		public static string GetFixedNumberFormat(CultureInfo culture, int count)
		{
			int digits = (culture ?? CultureInfo.CurrentCulture).NumberFormat.NumberDecimalDigits;
			return string.Join("; ", Enumerable.Range(0, count).Select(i => "{" + i + ":F" + digits + "}"));
		}
	}
}
