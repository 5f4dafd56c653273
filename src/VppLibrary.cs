using System;
using System.Collections;
using System.Linq;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// The instrument driver being translated: its functions, its #define table and the enums
	/// made from its function panels.
	/// </summary>
	public class VppLibrary
	{
		ArrayList m_vppFunctions;
		string m_bestPrefix;
		string m_translatedPrefix;
		VppDriverType m_driverType;
		Hashtable m_vppDefines;		// Hashtable.String-VppDefineValue
		ArrayList m_vppEnums;


		public VppLibrary()
		{
			this.m_vppFunctions = new ArrayList();
			// The passes call string methods on the prefix, so it starts empty rather than null.
			this.m_bestPrefix = String.Empty;
			this.m_vppDefines = new Hashtable();
			this.m_vppEnums = new ArrayList();
		}

		/// <summary>
		/// The VppFunction list that every pass walks.
		/// </summary>
		public ArrayList VppFunctions
		{
			get
			{
				return this.m_vppFunctions;
			}
		}

		/// <summary>
		/// The C prefix of the driver's function names, e.g. "xy100".
		/// </summary>
		public string BestPrefix
		{
			get
			{
				return this.m_bestPrefix;
			}
			set
			{
				this.m_bestPrefix = value;
			}
		}

		/// <summary>
		/// The wrapper class name, written by VppTranslator.TranslatePrefixToDotNet.
		/// </summary>
		public string TranslatedPrefix
		{
			get
			{
				return this.m_translatedPrefix;
			}
			set
			{
				this.m_translatedPrefix = value;
			}
		}

		public VppDriverType DriverType
		{
			get
			{
				return this.m_driverType;
			}
			set
			{
				this.m_driverType = value;
			}
		}

		/// <summary>
		/// Adds a #define from its name and its value text as written in the header.
		/// </summary>
		public void AddVppDefine(string name, string valueText)
		{
			this.m_vppDefines[name] = new VppDefineValue(valueText);
		}

		/// <summary>
		/// True for a define of this exact name whose value was understood.
		/// </summary>
		public bool HasVppDefineFor(string name)
		{
			VppDefineValue define = this.VppDefineFor(name);
			return (define != null) && (define.Type != VppDefineValueType.Uninitialized);
		}

		/// <summary>
		/// Returns null when there is no define of this exact name.
		/// </summary>
		public VppDefineValue VppDefineFor(string name)
		{
			return (VppDefineValue)this.m_vppDefines[name];
		}

		/// <summary>
		/// Returns the kept enum with the parameter's labels and values, else keeps and returns a
		/// new unnamed one, so parameters with the same control share one enum.
		/// </summary>
		public VppEnum AddParameterEnum(VppParameter parm)
		{
			foreach (VppEnum kept in this.m_vppEnums)
			{
				if (Enumerable.SequenceEqual(kept.Labels, parm.EnumLabels) && Enumerable.SequenceEqual(kept.Values, parm.EnumValues))
				{
					return kept;
				}
			}
			VppEnum newEnum = new VppEnum(parm.EnumLabels, parm.EnumValues);
			this.m_vppEnums.Add(newEnum);
			return newEnum;
		}
	}
}
