using System;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// The function panel of one function, as a caller reads it from the driver's .fp file.
	/// </summary>
	public class VppFpTreeNodePanel
	{
		VppFpControl[] m_controls;
		bool m_includeInTarget;


		public VppFpTreeNodePanel()
		{
			this.m_controls = new VppFpControl[0];
			// New panels are included in the target unless cleared later.
			this.m_includeInTarget = true;
		}

		public VppFpControl[] Controls
		{
			get
			{
				return this.m_controls;
			}
			set
			{
				this.m_controls = value;
			}
		}

		public bool IncludeInTarget
		{
			get
			{
				return this.m_includeInTarget;
			}
			set
			{
				this.m_includeInTarget = value;
			}
		}
	}


	/// <summary>
	/// One control of a function panel.
	/// </summary>
	public class VppFpControl
	{
		int m_parameterPosition;
		string m_helpText;

		/// <summary>
		/// The 0-based index of the function parameter that this control sets.
		/// </summary>
		public int ParameterPosition
		{
			get
			{
				return this.m_parameterPosition;
			}
			set
			{
				this.m_parameterPosition = value;
			}
		}

		public string HelpText
		{
			get
			{
				return this.m_helpText;
			}
			set
			{
				this.m_helpText = value;
			}
		}
	}


	/// <summary>
	/// A control with two choices, Off and On.
	/// </summary>
	public class VppFpBinaryControl : VppFpControl
	{
		string m_offLabel;
		string m_offValue;
		string m_onLabel;
		string m_onValue;

		public string OffLabel
		{
			get
			{
				return this.m_offLabel;
			}
			set
			{
				this.m_offLabel = value;
			}
		}

		public string OffValue
		{
			get
			{
				return this.m_offValue;
			}
			set
			{
				this.m_offValue = value;
			}
		}

		public string OnLabel
		{
			get
			{
				return this.m_onLabel;
			}
			set
			{
				this.m_onLabel = value;
			}
		}

		public string OnValue
		{
			get
			{
				return this.m_onValue;
			}
			set
			{
				this.m_onValue = value;
			}
		}
	}


	/// <summary>
	/// A control with a list of label and value pairs.
	/// </summary>
	public class VppFpRingControl : VppFpControl
	{
		int m_numPairs;
		string[] m_labels;
		string[] m_values;

		public int NumPairs
		{
			get
			{
				return this.m_numPairs;
			}
			set
			{
				this.m_numPairs = value;
			}
		}

		// tied to Values[i]
		public string[] Labels
		{
			get
			{
				return this.m_labels;
			}
			set
			{
				this.m_labels = value;
			}
		}

		// tied to Labels[i]
		public string[] Values
		{
			get
			{
				return this.m_values;
			}
			set
			{
				this.m_values = value;
			}
		}
	}


	/// <summary>
	/// A slide control, which holds its label and value pairs as a ring does.
	/// </summary>
	public class VppFpSlideControl : VppFpRingControl
	{
	}
}
