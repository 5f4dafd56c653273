using System;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// An enum of the wrapper class, made from a parameter's translated labels and values.
	/// </summary>
	public class VppEnum
	{
		string m_name;
		string[] m_labels;
		string[] m_values;


		public VppEnum(string[] labels, string[] values)
		{
			this.m_labels = labels;
			this.m_values = values;
		}

		/// <summary>
		/// Empty until VppTranslator.TranslateIncludeDefinesToEnums names the enum.
		/// </summary>
		public string Name
		{
			get
			{
				return this.m_name;
			}
			set
			{
				this.m_name = value;
			}
		}

		// tied to Values[i]
		public string[] Labels
		{
			get
			{
				return this.m_labels;
			}
		}

		// tied to Labels[i]
		public string[] Values
		{
			get
			{
				return this.m_values;
			}
		}
	}
}
