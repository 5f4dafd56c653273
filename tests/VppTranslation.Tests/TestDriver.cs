using System;
using System.IO;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;

namespace VppTranslation.Tests
{
	/// <summary>
	/// Builds made-up drivers as a caller of the library does.
	/// </summary>
	static class TestDriver
	{
		/// <summary>
		/// A library of the given functions, with the translator's resources loaded by its first
		/// pass.
		/// </summary>
		public static VppLibrary Library(string prefix, VppDriverType driverType, params VppFunction[] functions)
		{
			VppLibrary library = new VppLibrary();
			library.BestPrefix = prefix;
			library.DriverType = driverType;
			foreach (VppFunction func in functions)
			{
				func.Library = library;
				library.VppFunctions.Add(func);
			}
			VppTranslator.TranslatePrefixToDotNet(library, TextWriter.Null);
			return library;
		}

		/// <summary>
		/// A function returning ViStatus, each parameter given as header text "type name", with
		/// an empty panel.
		/// </summary>
		public static VppFunction Function(string name, params string[] parms)
		{
			VppFunction func = new VppFunction();
			func.OriginalFunctionName = name;
			func.ReturnType = VppParameterType.ViStatus;
			foreach (string parm in parms)
			{
				string[] typeAndName = parm.Split(' ', 2);
				func.AddParameter(typeAndName[1], VppParameter.VppParmTypeFromString(typeAndName[0]));
			}
			func.FpPanel = new VppFpTreeNodePanel();
			return func;
		}

		public static VppParameter Parameter(VppFunction func, int index)
		{
			return (VppParameter)func.VppParameters[index];
		}
	}
}
