using System;
using System.Globalization;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// The value of one #define, made from its value text as written in a header. A quoted string
	/// is StringType, a decimal or 0x hex integer Int32 and a real number Double; anything else
	/// stays Uninitialized.
	/// </summary>
	public class VppDefineValue
	{
		VppDefineValueType m_type;
		string m_stringValue;
		double m_doubleValue;
		bool m_usedInClassEnum;


		public VppDefineValue(string valueText)
		{
			string text = valueText.Trim();
			int intValue;
			uint hexValue;
			if ( (text.Length >= 2) && text.StartsWith("\"") && text.EndsWith("\"") )
			{
				// The quotes are kept; callers strip them.
				this.m_type = VppDefineValueType.StringType;
				this.m_stringValue = text;
			}
			else if (Int32.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out intValue))
			{
				this.m_type = VppDefineValueType.Int32;
				this.m_doubleValue = intValue;
			}
			else if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
				&& UInt32.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hexValue))
			{
				// Read as C reads it into a 32-bit int, so 0xBFFF0000 is negative.
				this.m_type = VppDefineValueType.Int32;
				this.m_doubleValue = unchecked((int)hexValue);
			}
			else if (Double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out this.m_doubleValue))
			{
				this.m_type = VppDefineValueType.Double;
			}
		}

		public VppDefineValueType Type
		{
			get
			{
				return this.m_type;
			}
		}

		/// <summary>
		/// The text with its quotes, for a StringType define.
		/// </summary>
		public string StringValue
		{
			get
			{
				return this.m_stringValue;
			}
		}

		/// <summary>
		/// The number, for an Int32 or Double define.
		/// </summary>
		public double DoubleValue
		{
			get
			{
				return this.m_doubleValue;
			}
		}

		/// <summary>
		/// True once a class enum uses this define.
		/// </summary>
		public bool IsUsedInClassEnum
		{
			get
			{
				return this.m_usedInClassEnum;
			}
		}

		public void UseInClassEnum()
		{
			this.m_usedInClassEnum = true;
		}
	}
}
