/*
 * Holds one instrument-driver parameter read from a header: its original and translated name and
 * type and, when it can become an enumeration, index-aligned arrays of labels and values. MakeEnum
 * checks a set of label/value pairs against the original type and resolves define names through
 * the VppLibrary. It then derives identifier-safe labels, decides whether values need mapping and
 * marks the defines it used; the enum accessors are meaningful only after it succeeds. Static
 * helpers convert a VppParameterType to its name, .NET Type, CodeDom reference or parameter
 * direction, and turn a base type plus star/bracket counts into a pointer or array type. A shared
 * Hashtable built on first need maps header type names, aliases included, to VppParameterType, and
 * a ResourceManager created on first use supplies message text.
 */
using System;
using System.Text;
using System.CodeDom;
using System.Resources;
using System.Collections;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
public class VppParameter
{
    /// <summary>
    /// Upper bound on the label/value pairs MakeEnum accepts; since a single pair is also refused,
    /// valid counts run from 2 through 100.
    /// </summary>
    const int maxFields = 100;
    /// <summary>
    /// SanitizeEnumerationLabel adds it to a label that starts with a digit; the underscore
    /// stripping in TranslateEnumLabels runs earlier, so this prefix survives.
    /// </summary>
    const string numericEscape = "_";  /* leading char if numeric */

	/// <summary>
	/// Shared by every instance and built the first time either the constructor or
	/// VppParmTypeFromString finds it null.
	/// </summary>
	static Hashtable s_vppParmTypeFromString = null; // Hashtable.String-VppParameterType

	/// <summary>
	/// Created on first use by ThrowException or GetResManString and reused afterwards.
	/// </summary>
	static ResourceManager s_rm = null;

	private String m_originalName;
	private String m_translatedName;
	private VppParameterType m_originalType;
	private VppParameterType m_translatedType;
    /// <summary>
    /// Stays -1 until a caller assigns FpParameterIndex.
    /// </summary>
    private int m_fpIndex = -1;
	private bool m_isEnum = false;			// fields below are for enumerations
	private String m_typeHelp = null;
	private String[] m_enumLabels = null;
	private String[] m_enumValues = null;
	private String[] m_origEnumLabels = null;
	private String[] m_origEnumValues = null;
	/// <summary>
	/// One flag per enum value, true where TranslateDefinesInEnumValues resolved the value through
	/// a define; CommittDefinesToEnum reads it to find the defines to mark.
	/// </summary>
	private bool[] m_valueFromDefine = null;
	/// <summary>
	/// True for string types, and for other types when any translated value fails Int32.Parse.
	/// </summary>
	private bool m_mustMapEnumValues = false;
	private String m_rawParmName = null;	// for Vpp .h files, ""ParameterName"" -> ParameterName
	private VppEnum m_publicEnum = null;	// this field for VCC source only; see VppFunction.HelpMakeNewEnum


	/// <summary>
	/// Leaves the translated name and type unset until callers assign them.
	/// </summary>
	public VppParameter (String name, VppParameterType type)
	{
		this.m_originalName = name;
		this.m_originalType = type;
		if (s_vppParmTypeFromString == null)
		{
			s_vppParmTypeFromString = CreateHashtableOfVppParameterTypeStringsValues();
		}
	}
	
	
	public String OriginalName
	{
		get
		{
			return this.m_originalName;
		}
		set
		{
			this.m_originalName = value;
		}
	}

	public String TranslatedName
	{
		get
		{
			return this.m_translatedName;
		}
		set
		{
			this.m_translatedName = value;
		}
	}

	public VppParameterType OriginalType
	{
		get
		{
			return this.m_originalType;
		}
		set
		{
			this.m_originalType = value;
		}
	}

	public VppParameterType TranslatedType
	{
		get
		{
			return this.m_translatedType;
		}
		set
		{
			this.m_translatedType = value;
		}
	}

	public FieldDirection FieldDirection
	{
		get
		{
            // Prefers the translated type once it is no longer Uninitialized, else falls back to
            // the original. If the chosen type is Uninitialized, Char or IUnknown,
            // FieldDirectionForVppParameterType throws.
            VppParameterType type;
            if (this.m_translatedType != VppParameterType.Uninitialized)
            {
                type = this.m_translatedType;
            }
            else
            {
                type = this.m_originalType;
            }
			return VppParameter.FieldDirectionForVppParameterType (type);
		}
	}

	public bool IsEnum
	{
		get
		{
			return this.m_isEnum;
		}
	}


	public int NumberOfEnumValues									// fields below are for enumerations
	{
		get
		{
			// Zero until MakeEnum succeeds, because the label array is null before then; after
			// success it equals the numberOfFields passed in.
			int ret = 0;
			if (this.m_enumLabels != null)
				ret = this.m_enumLabels.Length;
			return ret;
		}
	}

	public bool MapEnumValues
	{
		get
		{
			return this.m_mustMapEnumValues;
		}
	}
	// Labels and values are translated for cosmetic purposes

	// tied to Values[i]	
	public String[] EnumLabels
	{
		get
		{
			return this.m_enumLabels;
		}
	}
	// tied to Labels[i]
	public String[] EnumValues
	{
		get
		{
			return this.m_enumValues;
		}
	}

	public String[] OriginalEnumLabels
	{
		get
		{
			return this.m_origEnumLabels;
		}
	}
	// tied to OriginalLabels[i]
	public String[] OriginalEnumValues
	{
		get
		{
			return this.m_origEnumValues;
		}
	}

	public String TypeHelp
	{
		get
		{
			return this.m_typeHelp;
		}
		set
		{
			this.m_typeHelp = value;
		}
	}

	public VppEnum PublicEnum
	{
		get
		{
			return this.m_publicEnum;
		}
        set
        {
            this.m_publicEnum = value;
        }
    }

    public int FpParameterIndex
    {
        get { return m_fpIndex; }
        set { m_fpIndex = value; }
    }


    public String RawParmName
    {
        get
        {
            return this.m_rawParmName;
        }
        set
        {
            this.m_rawParmName = value;
        }
    }


	/// <summary>
	/// Returns false without becoming an enum when the count is outside 2 through 100, either
	/// array's length differs from numberOfFields, the original type is Uninitialized, any original
	/// value is empty, or any translated value fails EnumValueMatchesType. Labels and values must
	/// be non-null, and labels[i] names values[i].
	/// </summary>
	public bool MakeEnum (Int32 numberOfFields, String[] labels, String[] values, VppLibrary vppLibrary)
	{
		if ( ( (numberOfFields <= 0) || (numberOfFields > VppParameter.maxFields)) ||
			 (labels.Length != numberOfFields) ||
			 (values.Length != numberOfFields) )
		{
			// for values: in an .h file there will always be at least a leading and a trailing quote as part of the value string
			return false;
		}
		if (VppParameterType.Uninitialized == this.OriginalType)
		{
			return false;
		}
		if (numberOfFields == 1)
		{
			return false;
		}
		// Must exist before TranslateDefinesInEnumValues, which writes one flag per value into it.
		// If a later check returns false, this array and m_enumValues stay replaced while IsEnum
		// keeps its earlier value.
		this.m_valueFromDefine = new Boolean[numberOfFields];

		// else this can become an enum
		// 
		// For VPP files the rhs might be a define not a number or string
		// fields, if already defined as enum, will become data member values
		this.m_enumValues = this.TranslateDefinesInEnumValues (values, vppLibrary);

		// return false if m_enumValues[i] is incorrectly matched with this.OriginalType
		Int32 i = 0;
		while (i < numberOfFields)
		{
			// Tests the untranslated value; the check below tests the translated one, e.g. a
			// define name resolved to "5" for a ViInt32 parameter.
			if (0 == values[i].Length)
			{
				return false;
			}
			if (!this.EnumValueMatchesType (this.m_enumValues[i]))
			{
				return false;
			}
			i++;
		}//end:while
		// ok, have enough information to fill in defaults and then set the outputs to valid fields
		this.m_isEnum = true;

		this.m_origEnumLabels = labels;
		this.m_enumLabels = this.TranslateEnumLabels(labels, values, vppLibrary);
		this.m_origEnumValues = values;
		// String types always map, since their values are text. For others, ViInt32 values "0",
		// "1", "2" all parse, so no mapping; ViReal64 values with a fractional part fail
		// Int32.Parse at the first such entry and turn mapping on.
		if (VppParameterType.ViString == this.OriginalType || VppParameterType.ViConstString == this.OriginalType)
		{
			this.m_mustMapEnumValues = true;
		}
		else
		{	// we are not mapping the enum values, do values start off as nice LabVIEW/TestStand/CVI values?
			i = 0;
			while (i < numberOfFields)
			{
				try
				{
					Int32.Parse(this.m_enumValues[i]);
			    }
				catch
				{
					this.m_mustMapEnumValues = true;
					break;
				}
				i++;
			}//end:while
		}
		// Runs last, so defines are marked as used only when MakeEnum succeeds; it reads
		// m_origEnumValues, which is assigned above.
		CommittDefinesToEnum(vppLibrary);
		return true;
	}


	/// <summary>
	/// Uses the label column if every label is a sanitizable symbol, otherwise the value column if
	/// every value is, otherwise "Value0", "Value1" and so on. Each candidate then loses the
	/// library prefix and leading underscores, is translated and sanitized, and duplicates are made
	/// distinct.
	/// </summary>
	string [] TranslateEnumLabels (String[] origLabels, String[] origValues, VppLibrary vppLib)
	{
		string[] ret = new string[origLabels.Length];

		Boolean hasValidOriginalValues = true;
		Boolean hasValidOriginalLabels = true;

		// empty enum values/labels are handled later in function.
		for (Int32 i = 0; i < origLabels.Length; i++)
		{
			// One non-sanitizable entry disqualifies its whole column; the flag never turns back
			// to true.
			if ( (hasValidOriginalLabels == true) && (VppTranslator.IsSanitizableSymbol (origLabels[i]) == false) )
			{
				hasValidOriginalLabels = false;
			}
		}
		for (Int32 j = 0; j< origValues.Length; j++)
		{
			if ( (hasValidOriginalValues == true) && (VppTranslator.IsSanitizableSymbol (origValues[j]) == false) )
			{
				hasValidOriginalValues = false;
			}
		}
		for (Int32 i = 0; i < origLabels.Length; i++)
		{
			String trialString = null;
			if ( (hasValidOriginalLabels == false) && (hasValidOriginalValues == false) )
			{
				// Example: when both columns fail, entry 2 becomes "Value2" before the prefix and
				// sanitizing steps below.
				trialString = "Value" + i.ToString();
			}
			// if we get here, at least some of the Labels or values are sanitizable symbols
			else if (true == hasValidOriginalLabels)
			{
				trialString = origLabels[i];
			}
			else //hasValidOriginalValues == true
			{
				trialString = origValues[i];
			}
			// The prefix match ignores case. With BestPrefix "MYDRV", "mydrv_VAL_ON" loses five
			// characters to give "_VAL_ON", which the loop below strips to "VAL_ON".
			if (trialString.ToLower().StartsWith(vppLib.BestPrefix.ToLower()))
			{
				trialString = trialString.Substring (vppLib.BestPrefix.Length);
			}
			while (trialString.StartsWith ("_"))
			{
				trialString = trialString.Substring (1);
			}
			trialString = trialString.Trim();						// remove whitespace not in middle of string.
            // Covers an empty label or value even when its whole column passed the check,
            // and one left empty once the prefix and underscores are removed.
            if (trialString.Length == 0)
            {
                trialString = "Value" + i.ToString();
            }
            trialString = VppTranslator.TranslateNameToDotNet(trialString, true); // remove illegal symbols, e.g. "5V" -> "V", "-3.1" -> "3.1"
            trialString = SanitizeEnumerationLabel(trialString);    // change leading symbol for numeric enums

			ret[i] = trialString;
		}

		// quick double check for uniqueness of labels. different values might have been truncated
		// by sanitization... :)
		for (int m = 0; m < (ret.Length - 1); m++)
		{
			for (int n = m + 1; n < ret.Length; n++)
			{
				if ( ret[m] == ret[n] )
				{
					// A duplicate gets its own index appended, e.g. two "AUTO" labels at 0 and 3
					// give "AUTO" and "AUTO3", and again while that matches another label.
					do
					{
						ret[n] = ret[n] + n.ToString();
					} while ( (Array.IndexOf(ret, ret[n]) != n) || (Array.LastIndexOf(ret, ret[n]) != n) );
				}
			}
		}

		return ret;
	}

    /// <summary>
    /// Replaces punctuation that cannot appear in an identifier with '_', turns '?' into 'Q', and
    /// prefixes numericEscape when the result starts with a digit. Example: "3.5V" becomes "3_5V"
    /// and then "_3_5V". An empty candidate is returned unchanged, which also keeps the clean[0]
    /// read below in range.
    /// </summary>
    string SanitizeEnumerationLabel(String candidate)
    {
        if (candidate.Length == 0)
        {
            return candidate;
        }
        StringBuilder clean = new StringBuilder(candidate);
        clean = clean.Replace(',', '_');
        clean = clean.Replace('.', '_');
        clean = clean.Replace('\'', '_');
        clean = clean.Replace('\"', '_');
        clean = clean.Replace('@', '_');
        clean = clean.Replace('#', '_');
        clean = clean.Replace('$', '_');
        clean = clean.Replace('%', '_');
        clean = clean.Replace('^', '_');
        clean = clean.Replace('&', '_');
        clean = clean.Replace(';', '_');
        clean = clean.Replace(':', '_');
        clean = clean.Replace('(', '_');
        clean = clean.Replace(')', '_');
        clean = clean.Replace('[', '_');
        clean = clean.Replace(']', '_');
        clean = clean.Replace('{', '_');
        clean = clean.Replace('}', '_');
        clean = clean.Replace('\n', '_');
        clean = clean.Replace('~', '_');
        clean = clean.Replace('!', '_');
        clean = clean.Replace('?', 'Q');
	    clean = clean.Replace ('`', '_');
	    clean = clean.Replace ('|', '_');
        switch (clean[0])
        {
	    case('0'):
	    case('1'):
	    case('2'):
	    case('3'):
	    case('4'):
	    case('5'):
	    case('6'):
	    case('7'):
	    case('8'):
	    case('9'):
            // StringBuilder.Insert changes the builder in place, so its return value need not be
            // kept.
            clean.Insert (0, numericEscape);
            break;
        }
        return clean.ToString();
    }
	/// <summary>
	/// Resolves each value that names a library define into that define's text: string defines lose
	/// all double quotes, and numeric ones become DoubleValue.ToString(), e.g. a define of 10 gives
	/// "10", which later parses as Int32. Other values pass through unchanged. The method fills
	/// m_valueFromDefine by index, so MakeEnum must first allocate it with the same length as
	/// origValues.
	/// </summary>
	string[] TranslateDefinesInEnumValues (String[] origValues, VppLibrary vppLibrary)
	{
		String[] rets = new string[ origValues.Length];

		// we might have #defines mixed in with plain old constants
		for (int i = 0; i < origValues.Length; i++)
		{
			if (vppLibrary.HasVppDefineFor (origValues[i]))
			{
				VppDefineValue temp = vppLibrary.VppDefineFor(origValues[i]);
				if (VppDefineValueType.StringType == temp.Type) // need to store original value for later
				{		// and use the "raw" double quotes for strings (e.g. define = "Yadda Yaddy".
						// removed, restore)
					rets[i] = temp.StringValue.Replace ("\"", "");
				}
				else
				{
					rets[i] = temp.DoubleValue.ToString();
				}
				this.m_valueFromDefine[i] = true;
			}
			else
			{
				rets[i] = origValues[i];
				this.m_valueFromDefine[i] = false;
			}
		}
		return rets;
	}

	/// <summary>
	/// Marks each define that supplied an enum value, looking it up again by its original value
	/// text. The loop bound comes from the label array, whose length equals the flag array's length
	/// after a successful MakeEnum.
	/// </summary>
	void CommittDefinesToEnum(VppLibrary vppLib)
	{
		for (int i = 0; i < this.NumberOfEnumValues; i++)
		{
			if (this.m_valueFromDefine[i])
			{
				VppDefineValue temp = vppLib.VppDefineFor(this.m_origEnumValues[i]);
				temp.UseInClassEnum();
			}
		}
	}

	// Be sure you want translated labels/values or orig labels/values
	public String GetEnumLabel (Int32 index)
	{
		// An out-of-range index gives null, but the array itself is null until MakeEnum succeeds,
		// so call this only on an enum parameter.
		if ( (index >= 0) && (index < this.m_enumLabels.Length) )
		{
			return this.m_enumLabels[index];
		}
		else
		{
			return null;
		}
	}

	public String GetOriginalEnumLabel (Int32 index)
	{
		// Same bounds rule as GetEnumLabel, applied to the untranslated labels.
		if ( (index >= 0) && (index < this.m_origEnumLabels.Length) )
		{
			return this.m_origEnumLabels[index];
		}
		return null;
	}

	public String GetEnumValue (Int32 index)
	{
		// Returns the translated value, i.e. a define's resolved text where one applied, not the
		// text from the header.
		if ( (index >= 0) && (index < this.m_enumValues.Length) )
		{
			return this.m_enumValues[index];
		}
		return null;
	}


	/// <summary>
	/// Returns the member's own name for each listed member and throws for any other value.
	/// CreateHashtableOfVppParameterTypeStringsValues uses these same names as keys, except Char
	/// and Uninitialized.
	/// </summary>
	static public String StringForVppParameterType (VppParameterType aType)
	{
		switch (aType)	// lots of types, so these "strings" should work in the debugger.
		{
		case (VppParameterType.Uninitialized):
			return "Uninitialized";
		case VppParameterType.Char:
			return "Char";
		case VppParameterType.ViBoolean:
			return "ViBoolean";
		case VppParameterType.ViInt16:
			return "ViInt16";
		case VppParameterType.ViInt32:
			return "ViInt32";
		case VppParameterType.ViReal32:
			return "ViReal32";
		case VppParameterType.ViReal64:
			return "ViReal64";
		case VppParameterType.ViString:
			return "ViString";
		case VppParameterType.ViSession:
			return "ViSession";
		case VppParameterType.ViStatus:
			return "ViStatus";
		case VppParameterType.ViConstString:
			return "ViConstString";
		case VppParameterType.ViPBoolean:
			return "ViPBoolean";
		case VppParameterType.ViPInt16:
			return "ViPInt16";
		case VppParameterType.ViPInt32:
			return "ViPInt32";
		case VppParameterType.ViPReal32:
			return "ViPReal32";
		case VppParameterType.ViPReal64:
			return "ViPReal64";
		case VppParameterType.ViPString:
			return "ViPString";
		case VppParameterType.ViPSession:
			return "ViPSession";
		case VppParameterType.ViABoolean:
			return "ViABoolean";
		case VppParameterType.ViAInt16:
			return "ViAInt16";
		case VppParameterType.ViAInt32:
			return "ViAInt32";
		case VppParameterType.ViAReal32:
			return "ViAReal32";
		case VppParameterType.ViAReal64:
			return "ViAReal64";
		case VppParameterType.ViAChar:
			return "ViAChar";
		case VppParameterType.ViASession:
			return "ViASession";
		case VppParameterType.ViEnum:
			return "ViEnum";
		case VppParameterType.IUnknown:
			return "IUnknown";
		default:
            throw new Exception("unknown value for VppParameter type");
		}
	}


	/// <summary>
	/// True for pointer types, ViConstString and array types; false for scalars, ViString, ViEnum
	/// and IUnknown. Uninitialized reaches the default and throws.
	/// TranslateTypeStarBracketToVppParameterType uses it to reject a star or bracket on a type
	/// that already has one.
	/// </summary>
	static public bool IsVppTypeAlreadyPtr(VppParameterType type)
	{
		bool  ret = true;
		switch (type)
		{
			case(VppParameterType.Char):
			case(VppParameterType.ViBoolean):
			case(VppParameterType.ViInt16):
			case(VppParameterType.ViInt32):
			case(VppParameterType.ViReal32):
			case(VppParameterType.ViReal64):
			case(VppParameterType.ViString):
			case(VppParameterType.ViSession):
			case(VppParameterType.ViStatus):
			case(VppParameterType.ViEnum):
			case(VppParameterType.IUnknown):
				ret = false;
				break;

			case (VppParameterType.ViPBoolean):
			case (VppParameterType.ViPInt16):
			case (VppParameterType.ViPInt32):
			case (VppParameterType.ViPReal32):
			case (VppParameterType.ViPReal64):
			case (VppParameterType.ViPString):
			case (VppParameterType.ViPSession):
			case (VppParameterType.ViConstString):
				ret = true;
				break;

			case (VppParameterType.ViABoolean):
			case (VppParameterType.ViAInt16):
			case (VppParameterType.ViAInt32):
			case (VppParameterType.ViAReal32):
			case (VppParameterType.ViAReal64):
			case (VppParameterType.ViAChar):
			case (VppParameterType.ViASession):
				ret = true;
				break;

			default:
				throw new Exception("Internal Error -- unknown data type????");
		}
		return ret;
	}


	/// <summary>
	/// Pointer types and ViAChar map to Ref. Scalars, ViConstString and the numeric, boolean and
	/// session arrays map to In. Char, IUnknown and Uninitialized have no case and throw.
	/// </summary>
	static public FieldDirection FieldDirectionForVppParameterType (VppParameterType aType)
	{
		FieldDirection ret = System.CodeDom.FieldDirection.In;
		switch (aType)
		{
			case (VppParameterType.ViBoolean):
			case (VppParameterType.ViInt16):
			case (VppParameterType.ViInt32):
			case (VppParameterType.ViReal32):
			case (VppParameterType.ViReal64):
			case (VppParameterType.ViString):
			case (VppParameterType.ViSession):
			case (VppParameterType.ViStatus):
			case (VppParameterType.ViConstString):
			case (VppParameterType.ViEnum):
				ret = FieldDirection.In;
				break;

			case (VppParameterType.ViPBoolean):
			case (VppParameterType.ViPInt16):
			case (VppParameterType.ViPInt32):
			case (VppParameterType.ViPReal32):
			case (VppParameterType.ViPReal64):
			case (VppParameterType.ViPString):
			case (VppParameterType.ViPSession):
				ret = FieldDirection.Ref;
				break;

			case (VppParameterType.ViABoolean):
			case (VppParameterType.ViAInt16):
			case (VppParameterType.ViAInt32):
			case (VppParameterType.ViAReal32):
			case (VppParameterType.ViAReal64):
				ret = FieldDirection.In;
				break;

			case (VppParameterType.ViAChar):
				ret = FieldDirection.Ref;
				break;

			case (VppParameterType.ViASession):
				ret = FieldDirection.In;
				break;

			default:
				throw new Exception("unknown value for VppParameter type");
		}
		return ret;
	}


	/// <summary>
	/// Covers only scalar types; ViSession, ViStatus and ViEnum all become Int32. Uninitialized,
	/// Char and every other value throw VxipnpTranslateException carrying a resource key.
	/// </summary>
	static public System.Type TypeForVppParameterType (VppParameterType aType)
	{
		System.Type newType;
		switch (aType)
		{
			case VppParameterType.Uninitialized:
				throw new VxipnpTranslateException ("NoGen_InternalError_Translate");

			case VppParameterType.Char:
				throw new VxipnpTranslateException ("NoGen_InternalError_Translate");

			case VppParameterType.ViBoolean:
				newType = typeof(Boolean);
				break;

			case VppParameterType.ViInt16:
				newType = typeof(Int16);
				break;

			case VppParameterType.ViInt32:
				newType = typeof(Int32);
				break;

			case VppParameterType.ViEnum:
				newType = typeof (Int32);
				break;

			case VppParameterType.ViReal32:
				newType = typeof(float);
				break;

			case VppParameterType.ViReal64:
				newType = typeof(double);
				break;

			case VppParameterType.ViString:
				newType = typeof(String);
				break;

			case VppParameterType.ViSession:
				newType = typeof(Int32);
				break;

			case VppParameterType.ViStatus:
				newType = typeof(Int32);
				break;

			case VppParameterType.ViConstString:
				newType = typeof(String);
				break;

			default:
				throw new VxipnpTranslateException ("NoGen_InternalError_Translate");
		}
		return newType;
	}


	/// <summary>
	/// Pointer types map to their element type, with the by-reference part coming from
	/// FieldDirectionForVppParameterType. Array types become rank-one arrays, e.g. ViAReal64 gives
	/// double[], while ViAChar maps to String. Uninitialized and Char throw
	/// VxipnpTranslateException, and IUnknown or an unlisted value throws a plain Exception.
	/// </summary>
	static public CodeTypeReference CodeTypeReferenceForVppParameterType (VppParameterType aType)
	{
		CodeTypeReference newType;
		switch (aType)
		{
			case VppParameterType.Uninitialized:
				throw new VxipnpTranslateException ("NoGen_InternalError_Translate");

			case VppParameterType.Char:
				throw new VxipnpTranslateException ("NoGen_InternalError_Translate");

			case VppParameterType.ViBoolean:
				newType = new CodeTypeReference(typeof(Boolean));
				break;

			case VppParameterType.ViInt16:
				newType = new CodeTypeReference(typeof(Int16));
				break;

			case VppParameterType.ViInt32:
				newType = new CodeTypeReference(typeof(System.Int32));
				break;

			case VppParameterType.ViEnum:
				newType = new CodeTypeReference(typeof (Int32));
				break;

			case VppParameterType.ViReal32:
				newType = new CodeTypeReference(typeof(float));
				break;

			case VppParameterType.ViReal64:
				newType = new CodeTypeReference(typeof(double));
				break;

			case VppParameterType.ViString:
				newType = new CodeTypeReference(typeof(System.String));
				break;

			case VppParameterType.ViSession:
				newType = new CodeTypeReference(typeof(System.Int32));
				break;

			case VppParameterType.ViStatus:
				newType = new CodeTypeReference(typeof(System.Int32));
				break;

			case VppParameterType.ViConstString:
				newType = new CodeTypeReference(typeof(String));
				break;

			case VppParameterType.ViPBoolean:
				newType = new CodeTypeReference(typeof(Boolean));
				break;

			case VppParameterType.ViPInt16:
				newType = new CodeTypeReference(typeof(Int16));
				break;

			case VppParameterType.ViPInt32:
				newType = new CodeTypeReference(typeof(Int32));
				break;

			case VppParameterType.ViPReal32:
				newType = new CodeTypeReference(typeof(float));
				break;

			case VppParameterType.ViPReal64:
				newType = new CodeTypeReference(typeof(double));
				break;

			case VppParameterType.ViPString:
				newType = new CodeTypeReference(typeof(String));
				break;

			case VppParameterType.ViPSession:
				newType = new CodeTypeReference(typeof(Int32));
				break;

			case VppParameterType.ViABoolean:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(bool)),1);
				break;

			case VppParameterType.ViAInt16:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(Int16)),1);
				break;

			case VppParameterType.ViAInt32:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(Int32)),1);
				break;

			case VppParameterType.ViAReal32:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(float)),1);
				break;

			case VppParameterType.ViAReal64:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(Double)),1);
				break;

			case VppParameterType.ViAChar:
				newType = new CodeTypeReference(typeof(String));
				break;

			case VppParameterType.ViASession:
				newType = new CodeTypeReference(new CodeTypeReference (typeof(Int32)),1);
				break;

			default:
                throw new Exception("unknown value for VppParameter type");
		}
		return newType;
	}

	
	/// <summary>
	/// Unknown names return Uninitialized rather than throwing. The lookup is by exact string, so
	/// "ViChar" gives Char while "Char" itself is absent and gives Uninitialized. A null key makes
	/// ContainsKey throw ArgumentNullException.
	/// </summary>
	static public VppParameterType VppParmTypeFromString(String key)
	{
		if (s_vppParmTypeFromString == null)
		{
			s_vppParmTypeFromString = CreateHashtableOfVppParameterTypeStringsValues();
		}

		Hashtable h = s_vppParmTypeFromString;

		if (h.ContainsKey(key))
		{
			return (VppParameterType)h[key];
		}
		else
		{
			return VppParameterType.Uninitialized;
		}
	}


	/// <summary>
	/// Throws the resource text for the key as a plain Exception, so callers never continue past
	/// this call.
	/// </summary>
	private static void ThrowException (String resx)
	{
		if (s_rm == null)
		{
			s_rm = new ResourceManager(typeof(VppParameter));
		}
		String s = s_rm.GetString (resx);
		throw new Exception ( s );
	}

	/// <summary>
	/// Shares the ResourceManager with ThrowException; the result is null when the key is absent
	/// from the resources.
	/// </summary>
	private static String GetResManString (String resx)
	{
		if (s_rm == null)
		{
			s_rm = new ResourceManager(typeof(VppParameter));
		}
		String str = s_rm.GetString(resx);
		return str;
	}

	
	/// <summary>
	/// Combines a base type with the counts of '*' and '[]' from a declaration. Uninitialized or
	/// negative counts throw. Unsupported shapes return Uninitialized and put a message in
	/// badTypeStr, which is left untouched on success. The checks run in order: IUnknown, no
	/// decoration, several stars, several brackets, star plus bracket, decoration on a type that is
	/// already a pointer, and a ViString array.
	/// </summary>
	public static VppParameterType TranslateTypeStarBracketToVppParameterType (Int32 numStars
		, Int32 numArrayBrackets, VppParameterType origType, ref String badTypeStr)
	{
		VppParameterType ret = VppParameterType.Uninitialized;
		if (VppParameterType.Uninitialized == origType)
		{
			ThrowException ("NoGen_InternalError_ParmTypeUninit");
		}
		if ( (numArrayBrackets < 0) || (numStars < 0) )
		{
			ThrowException ("NoGen_InternalError_BadValuesStarBrackets");
		}
		if (origType == VppParameterType.IUnknown)
		{
			badTypeStr = VppParameter.StringForVppParameterType (origType);
			return VppParameterType.Uninitialized;
		}

		if ( (numStars == 0) && (numArrayBrackets == 0) )
		{
			// A bare Char is rejected, while Char with one star or one bracket becomes ViAChar
			// below.
			if (VppParameterType.Char == origType)
			{
				badTypeStr = GetResManString ("BadTypeStr_Char");
				return VppParameterType.Uninitialized;
			}
			return origType;
		}

		if (numStars > 1)
		{
			string typeStr = VppParameter.StringForVppParameterType (origType);
			string fmt = GetResManString ("BadTypeStr_StarStar");
			badTypeStr = String.Format (fmt, typeStr, typeStr);
			return VppParameterType.Uninitialized; // should return valid symbol eventually
		}
		if (numArrayBrackets > 1)
		{
			string typeStr = VppParameter.StringForVppParameterType (origType);
			string fmt = GetResManString ("BadTypeStr_BracketBracket");
			badTypeStr = String.Format (fmt, typeStr, typeStr);
			return VppParameterType.Uninitialized; // should return valid symbol eventually
		}
		if ( (numArrayBrackets == 1) && (numStars == 1) )
		{
			string typeStr = VppParameter.StringForVppParameterType (origType);
			string fmt = GetResManString ("BadTypeStr_BracketAndStar");
			badTypeStr = String.Format (fmt, typeStr, typeStr, typeStr);
			return VppParameterType.Uninitialized; // could allow . . .
		}
		// Example: ViConstString with one star is rejected here, while ViString passes because
		// IsVppTypeAlreadyPtr is false for it.
		bool isAlreadyPtr = IsVppTypeAlreadyPtr (origType);
		if (isAlreadyPtr)
		{
			if ( (1 == numStars) || (1 == numArrayBrackets) )
			{
				string typeStr = VppParameter.StringForVppParameterType (origType);
				string fmt = GetResManString ("BadTypeStr_BracketStar");
				badTypeStr = String.Format (fmt, typeStr, typeStr, typeStr);
				return VppParameterType.Uninitialized;
			}
		}
		if ( (VppParameterType.ViString == origType) && (numArrayBrackets == 1) )
		{
			badTypeStr = GetResManString ("BadTypeStr_ViStringArray");
			return VppParameterType.Uninitialized;
		}
		// Reached with exactly one star and no bracket: ViInt32 and ViStatus both become ViPInt32,
		// and ViString becomes ViPString. ViEnum has no case and throws.
		if (1 == numStars)
		{
			switch (origType)
			{
				case (VppParameterType.ViBoolean):
					ret = VppParameterType.ViPBoolean;
					break;

				case (VppParameterType.ViInt16):
					ret = VppParameterType.ViPInt16;
					break;

				case (VppParameterType.ViInt32):
					ret = VppParameterType.ViPInt32;
					break;

				case (VppParameterType.ViReal32):
					ret = VppParameterType.ViPReal32;
					break;

				case (VppParameterType.ViReal64):
					ret = VppParameterType.ViPReal64;
					break;

				case (VppParameterType.ViString):
					ret = VppParameterType.ViPString;
					break;

				case (VppParameterType.ViSession):
					ret = VppParameterType.ViPSession;
					break;

				case (VppParameterType.ViStatus):
					ret = VppParameterType.ViPInt32;
					break;

				case (VppParameterType.Char):
					ret = VppParameterType.ViAChar;
					break;

				default:
					ThrowException ("NoGen_InternalError_UnknownParmType");
					// ThrowException always throws; the break is still needed for the switch to
					// compile.
					break;
			}
		}
		else
		{
			// Reached with exactly one bracket and no star: ViReal64 becomes ViAReal64 and
			// ViStatus becomes ViAInt32. ViString never gets here, because the check above rejects
			// it.
			switch (origType)
			{
				case (VppParameterType.ViBoolean):
					ret = VppParameterType.ViABoolean;
					break;

				case (VppParameterType.ViInt16):
					ret = VppParameterType.ViAInt16;
					break;

				case (VppParameterType.ViInt32):
					ret = VppParameterType.ViAInt32;
					break;

				case (VppParameterType.ViReal32):
					ret = VppParameterType.ViAReal32;
					break;

				case (VppParameterType.ViReal64):
					ret = VppParameterType.ViAReal64;
					break;

				case (VppParameterType.ViSession):
					ret = VppParameterType.ViASession;
					break;

				case (VppParameterType.ViStatus):
					ret = VppParameterType.ViAInt32;
					break;

				case (VppParameterType.Char):
					ret = VppParameterType.ViAChar;
					break;

				default:
					ThrowException ("NoGen_InternalError_UnknownParmType");
					break;
			}
		}
		return ret;
	}



	/// <summary>
	/// Creation of the Hashtable that maps type names found in .h files to VppParameterType values.
	/// </summary>

	private static Hashtable CreateHashtableOfVppParameterTypeStringsValues ()
	{
		// GetNames and GetValues return members in the same order, so typeNames[i] names the value
		// at index i.
		String [] typeNames		= System.Enum.GetNames (typeof(VppParameterType)); //string rep, such "ViString"

		Array temp = System.Enum.GetValues (typeof(VppParameterType));

        int maxEnumsValues = temp.Length;
		const int bidirectionalLookupsToAdd = 3 // Uninit, Char, Max
			+ 2 // ViRsrc, ViPRsrc
			+ 9 // ViChar, ViAttr, ViChar255, ViPChar, ViPUInt16, ViPUInt32, ViPUInt8, time_t, ViUInt16
			+ 1; // ViUInt32
		// Only the initial capacity; the Hashtable grows as entries are added, so this count need
		// not be exact.
		int bucketSize = ( maxEnumsValues - 2 + bidirectionalLookupsToAdd );
		Hashtable ret = new Hashtable(bucketSize);
		for (int i = 0; i < maxEnumsValues; i++)
		{
			String key = typeNames[i];
			VppParameterType val = (VppParameterType) temp.GetValue(i);

			// Char and Uninitialized stay out, so their bare names look up as Uninitialized; Char
			// is reachable only through the ViChar alias.
			if ( (VppParameterType.Char != val) && (VppParameterType.Uninitialized != val) )
			{
				ret.Add (key, val);
			}
		}
		//Add these string rep-to-enum looups to Hash:
		// e.g. these exist in some .h files
		ret.Add ("ViRsrc", VppParameterType.ViString);
		// Hashtable.Add throws on a duplicate key, so each alias must differ from every enum
		// member name and from the other aliases, or building the table fails. Unsigned and 8-bit
		// names fold onto signed types, e.g. ViUInt8 onto ViInt16 and ViPUInt8 onto ViPInt16.
		ret.Add ("ViPRsrc", VppParameterType.ViPString);
		ret.Add ("ViChar", VppParameterType.Char);
		ret.Add ("ViAttr", VppParameterType.ViInt32);
		ret.Add ("ViChar255", VppParameterType.ViConstString);
		ret.Add ("ViPChar", VppParameterType.ViAChar);
		ret.Add ("ViPUInt16", VppParameterType.ViPInt16);
		ret.Add ("ViPUInt32", VppParameterType.ViPInt32);
		ret.Add ("ViPUInt8", VppParameterType.ViPInt16);
		ret.Add ("time_t", VppParameterType.ViInt32);
		ret.Add ("ViUInt8", VppParameterType.ViInt16);
		ret.Add ("ViInt8", VppParameterType.ViInt16);
		ret.Add ("ViUInt16", VppParameterType.ViInt16);
		ret.Add ("ViUInt32", VppParameterType.ViInt32);
		ret.Add ("IviConfigStoreHandle", VppParameterType.ViInt32);

		return ret;
	}

	// N.B. when changing, see TranslateDATypeToDaObject if for VI6.0 or for CVI
	private bool EnumValueMatchesType (string trialValue)
	{
		// Decides which values MakeEnum accepts for the original type: string types take anything,
		// integer types need Int32.Parse to succeed, real types need Double.Parse, and ViBoolean
		// needs exactly 0 or 1. Every other type, including ViSession, ViEnum and pointer or array
		// types, returns false, so such parameters never become enums.
		switch (this.OriginalType)
		{
			case (VppParameterType.ViString):
			case (VppParameterType.ViConstString):
				return true;
			case (VppParameterType.ViInt16):
			case (VppParameterType.ViInt32):
				try
				{
					Int32.Parse(trialValue);
					return true;
				}
				catch
				{
					return false;
				}
			case (VppParameterType.ViReal32):
			case (VppParameterType.ViReal64):
				try
				{
					Double.Parse(trialValue);
					return true;
				}
				catch
				{
					return false;
				}
			case (VppParameterType.ViBoolean):
				try
				{
					// Example: "2" parses but fails the test below, and "true" fails to parse;
					// both are rejected.
					Int32 temp = Int32.Parse(trialValue); //must be 0 or 1
					if ( (0 == temp) || (1 == temp) )
					{
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			default:
				return false;
		}

	}

}
}
