/*
 * Builds a small VXIplug&play driver in memory, with one #define and five functions of which two
 * have a panel control, then runs the translator passes over it with logging to the console. After
 * the passes it prints the wrapper class name, one signature per function still included in the
 * target, and each distinct enum those signatures use with its label and value pairs. All passes
 * read and write the same VppLibrary, so the printout shows their combined result.
 */
using System;
using System.CodeDom;
using System.Collections;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;

namespace VppTranslationExample
{
	/// <summary>
	/// Builds a small made-up VXIplug&amp;play driver, runs the translator passes over it and prints
	/// the wrapper class that they describe.
	/// </summary>
	public class Program
	{
		public static void Main()
		{
			VppLibrary library = new VppLibrary();
			library.BestPrefix = "xy100";
			library.DriverType = VppDriverType.Vxipnp;
			// The ring control below refers to this define by name. VppDefineValue reads "4" as an
			// Int32, so the define can supply a number for that enum value.
			library.AddVppDefine("XY100_TRIG_BUS", "4");

			// A null control still gives the function an empty panel. Each parameter string is
			// split on its single space into type and name.
			AddFunction(library, "xy100_init", null, "ViRsrc resourceName", "ViBoolean id_query", "ViBoolean reset_device", "ViPSession vi");
			VppFpRingControl ring = new VppFpRingControl();
			// Positions are 0-based, so 1 selects trigger_source, not vi.
			ring.ParameterPosition = 1;
			// Three matches the lengths of Labels and Values, which pair up by index.
			ring.NumPairs = 3;
			ring.Labels = new string[] {"Immediate", "External", "Bus"};
			// The last value is the define's name rather than a number.
			ring.Values = new string[] {"0", "1", "XY100_TRIG_BUS"};
			ring.HelpText = "Selects the trigger source.";
			AddFunction(library, "xy100_configure_trigger", ring, "ViSession vi", "ViInt16 trigger_source");
			VppFpBinaryControl binary = new VppFpBinaryControl();
			binary.ParameterPosition = 1;
			binary.OffLabel = "Off";
			binary.OffValue = "0";
			binary.OnLabel = "On";
			binary.OnValue = "1";
			AddFunction(library, "xy100_set_output", binary, "ViSession vi", "ViInt32 output_state");
			AddFunction(library, "xy100_set_gain", null, "ViSession vi", "ViReal32 gain");
			AddFunction(library, "xy100_close", null, "ViSession vi");

			// TranslatePrefixToDotNet comes first, since it loads the resources the others log with.
			VppTranslator.TranslatePrefixToDotNet(library, Console.Out);
			// Names are translated and made unique before enums are formed, the same order
			// EnumTests.Translate uses.
			VppTranslator.VerifyVppRequirements(library, Console.Out, false);
			VppTranslator.TranslateFunctionNameToDotNet(library, Console.Out);
			VppTranslator.TranslateParameterNamesToDotNet(library, Console.Out);
			VppTranslator.ResolveIdentifierConflicts(library, Console.Out);
			VppTranslator.TranslateIncludeDefinesToEnums(library, Console.Out);

			Console.WriteLine();
			Console.WriteLine("class " + library.TranslatedPrefix);
			// Holds each enum once, in the order first seen. Parameters whose controls have equal
			// labels and values share one VppEnum instance through AddParameterEnum, so the
			// Contains check collapses them.
			ArrayList enums = new ArrayList();
			foreach (VppFunction func in library.VppFunctions)
			{
				// Skips functions that are marked out of the target, for example by a pass that
				// failed on them.
				if (!func.IncludeInTarget)
				{
					continue;
				}
				ArrayList parms = new ArrayList();
				foreach (VppParameter parm in func.VppParameters)
				{
					// Starts from the type name of the CodeDom reference for the translated VPP
					// type.
					string type = VppParameter.CodeTypeReferenceForVppParameterType(parm.TranslatedType).BaseType;
					// A parameter made into an enum prints the enum's name in place of its numeric
					// type.
					if (parm.PublicEnum != null)
					{
						type = parm.PublicEnum.Name;
						if (!enums.Contains(parm.PublicEnum))
						{
							enums.Add(parm.PublicEnum);
						}
					}
					string direction = (parm.FieldDirection == FieldDirection.Ref) ? "ref " : "";
					parms.Add(direction + type + " " + parm.TranslatedName);
				}
				// ToArray(typeof(string)) gives the string[] that String.Join needs. A function
				// with no parameters prints as "Name()".
				Console.WriteLine("  " + func.TranslatedFunctionName + "(" + String.Join(", ", (string[])parms.ToArray(typeof(string))) + ")");
			}
			foreach (VppEnum publicEnum in enums)
			{
				Console.WriteLine("enum " + publicEnum.Name);
				for (int i = 0; i < publicEnum.Labels.Length; i++)
				{
					Console.WriteLine("  " + publicEnum.Labels[i] + " = " + publicEnum.Values[i]);
				}
			}
		}

		/// <summary>
		/// Adds a function returning ViStatus, its parameters given as header text "type name", and
		/// its panel with the one control given, if any.
		/// </summary>
		static void AddFunction(VppLibrary library, string name, VppFpControl control, params string[] parms)
		{
			VppFunction func = new VppFunction();
			func.OriginalFunctionName = name;
			func.ReturnType = VppParameterType.ViStatus;
			func.Library = library;
			foreach (string parm in parms)
			{
				// Only the first two space-separated tokens are used, so a name that contains a
				// space would be cut at that space.
				string[] typeAndName = parm.Split(' ');
				func.AddParameter(typeAndName[1], VppParameter.VppParmTypeFromString(typeAndName[0]));
			}
			// Every function gets a panel, even one without controls. A new panel starts with an
			// empty control array.
			func.FpPanel = new VppFpTreeNodePanel();
			if (control != null)
			{
				func.FpPanel.Controls = new VppFpControl[] {control};
			}
			// The order in which functions are added is the order in which they are printed.
			library.VppFunctions.Add(func);
		}
	}
}
