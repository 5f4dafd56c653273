/*
 * Tests how panel controls become enums of the wrapper class. Helpers fill ring, slide and binary
 * controls onto functions. Translate runs the name, conflict and enum passes with no log. The
 * remaining tests call MakeEnum directly on a parameter, or read #define values from a VppLibrary.
 */
using System;
using System.IO;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;
using static VppTranslation.Tests.TestDriver;

namespace VppTranslation.Tests
{
	public class EnumTests
	{
		/// <summary>
		/// Replaces whatever controls the function's panel held with this one control. FpPanel must
		/// already be set.
		/// </summary>
		static VppFunction WithControl(VppFunction func, VppFpControl control)
		{
			func.FpPanel.Controls = new VppFpControl[] {control};
			return func;
		}

		/// <summary>
		/// Takes the instance so that a VppFpSlideControl, a ring subclass, is filled the same way.
		/// NumPairs comes from labels.Length.
		/// </summary>
		static VppFpRingControl Ring(VppFpRingControl ring, int position, string[] labels, string[] values)
		{
			ring.ParameterPosition = position;
			ring.NumPairs = labels.Length;
			ring.Labels = labels;
			ring.Values = values;
			return ring;
		}

		static VppFpBinaryControl Binary(int position)
		{
			VppFpBinaryControl binary = new VppFpBinaryControl();
			binary.ParameterPosition = position;
			binary.OffLabel = "Off";
			binary.OffValue = "0";
			binary.OnLabel = "On";
			binary.OnValue = "1";
			return binary;
		}

		/// <summary>
		/// Leaves out TranslatePrefixToDotNet and passes null for every log.
		/// </summary>
		static VppLibrary Translate(VppLibrary library)
		{
			VppTranslator.TranslateFunctionNameToDotNet(library, null);
			VppTranslator.TranslateParameterNamesToDotNet(library, null);
			VppTranslator.ResolveIdentifierConflicts(library, null);
			VppTranslator.TranslateIncludeDefinesToEnums(library, null);
			return library;
		}

		/// <summary>
		/// Each call gets a fresh library whose XY_NAME define is a quoted string, so MakeEnum can
		/// resolve that name. The pair count passed is always the number of labels.
		/// </summary>
		static VppParameter Enum(VppParameterType type, string[] labels, string[] values)
		{
			VppLibrary library = Library("xy", VppDriverType.Vxipnp);
			library.AddVppDefine("XY_NAME", "\"Bus\"");
			VppParameter parm = new VppParameter("mode", type);
			parm.MakeEnum(labels.Length, labels, values, library);
			return parm;
		}

		[Fact]
		public void TranslateIncludeDefinesToEnums_MakesNamedEnumsFromControls()
		{
			string[] labels = {"XY_IMMEDIATE", "XY_EXTERNAL", "XY_BUS"};
			// XY_TRIG_BUS is a define name; the test expects it to be replaced by its value "4".
			string[] values = {"0", "1", "XY_TRIG_BUS"};
			VppFpRingControl ring = Ring(new VppFpRingControl(), 1, labels, values);
			ring.HelpText = "The trigger source.";
			VppFunction configure = WithControl(Function("xy_configure", "ViSession vi", "ViInt16 trigger_source"), ring);
			// This is a separate ring object with the same label and value arrays. The test
			// expects it to share configure's enum instance.
			VppFunction arm = WithControl(Function("xy_arm", "ViSession vi", "ViInt16 trigger_source"), Ring(new VppFpRingControl(), 1, labels, values));
			VppFunction output = WithControl(Function("xy_output", "ViSession vi", "ViInt32 output"), Binary(1));
			VppFunction level = WithControl(Function("xy_level", "ViSession vi", "ViInt32 level"), Ring(new VppFpSlideControl(), 1, new string[] {"Low", "High"}, new string[] {"1", "10"}));
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, configure, arm, output, level);
			library.AddVppDefine("XY_TRIG_BUS", "4");

			Translate(library);

			// The enum name comes from the parameter name trigger_source. The labels lose their
			// "XY_" prefix and get Pascal casing, so XY_IMMEDIATE becomes Immediate.
			VppEnum trigger = Parameter(configure, 1).PublicEnum;
			Assert.Equal("TriggerSourceEnum", trigger.Name);
			Assert.Equal(new string[] {"Immediate", "External", "Bus"}, trigger.Labels);
			Assert.Equal(new string[] {"0", "1", "4"}, trigger.Values);
			Assert.Equal("The trigger source.", Parameter(configure, 1).TypeHelp);
			// Resolving the define marks it as used by a class enum.
			Assert.True(library.VppDefineFor("XY_TRIG_BUS").IsUsedInClassEnum);
			Assert.Same(trigger, Parameter(arm, 1).PublicEnum);
			Assert.Equal("OutputEnum", Parameter(output, 1).PublicEnum.Name);
			Assert.Equal(new string[] {"Off", "On"}, Parameter(output, 1).PublicEnum.Labels);
			Assert.Equal("LevelEnum", Parameter(level, 1).PublicEnum.Name);
			// vi has no control, so it gets no enum.
			Assert.Null(Parameter(configure, 0).PublicEnum);
			// The enum does not change the parameter's translated type.
			Assert.Equal(VppParameterType.ViInt16, Parameter(configure, 1).TranslatedType);
		}

		[Fact]
		public void TranslateIncludeDefinesToEnums_SkipsBooleansAndStandardFunctionsAndAvoidsMethodNames()
		{
			// A ViBoolean with a binary control stays a plain ViBoolean and is not made an enum.
			VppFunction flag = WithControl(Function("xy_flag", "ViSession vi", "ViBoolean state"), Binary(1));
			VppFunction close = WithControl(Function("xy_close", "ViSession vi", "ViInt32 mode"), Binary(1));
			// xy_mode_enum translates to ModeEnum, which is the name set's mode enum would
			// otherwise take, so that enum is expected to become ModeEnum1.
			VppFunction method = Function("xy_mode_enum");
			VppFunction set = WithControl(Function("xy_set", "ViSession vi", "ViInt32 mode"), Binary(1));
			VppLibrary library = Translate(Library("xy", VppDriverType.Vxipnp, flag, close, method, set));

			Assert.False(Parameter(flag, 1).IsEnum);
			Assert.Equal(VppParameterType.ViBoolean, Parameter(flag, 1).TranslatedType);
			Assert.False(Parameter(close, 1).IsEnum);
			Assert.Equal("ModeEnum", method.TranslatedFunctionName);
			Assert.Equal("ModeEnum1", Parameter(set, 1).PublicEnum.Name);
		}

		[Fact]
		public void MakeEnum_RefusesFieldsThatDoNotFit()
		{
			// Refused cases in order: one pair only; an empty value; non-numeric values for
			// ViInt16 and for ViReal64; a ViBoolean value other than 0 or 1; a ViBoolean value
			// that is not a number; and a pointer type.
			Assert.False(Enum(VppParameterType.ViInt32, new string[] {"A"}, new string[] {"1"}).IsEnum);
			Assert.False(Enum(VppParameterType.ViInt32, new string[] {"A", "B"}, new string[] {"1", ""}).IsEnum);
			Assert.False(Enum(VppParameterType.ViInt16, new string[] {"A", "B"}, new string[] {"1", "abc"}).IsEnum);
			Assert.False(Enum(VppParameterType.ViReal64, new string[] {"A", "B"}, new string[] {"1", "abc"}).IsEnum);
			Assert.False(Enum(VppParameterType.ViBoolean, new string[] {"A", "B"}, new string[] {"0", "2"}).IsEnum);
			Assert.False(Enum(VppParameterType.ViBoolean, new string[] {"A", "B"}, new string[] {"0", "yes"}).IsEnum);
			Assert.False(Enum(VppParameterType.ViPInt32, new string[] {"A", "B"}, new string[] {"0", "1"}).IsEnum);
			VppParameter parm = new VppParameter("mode", VppParameterType.ViInt32);
			// A pair count of 3 against arrays of 2 makes MakeEnum return false.
			Assert.False(parm.MakeEnum(3, new string[] {"A", "B"}, new string[] {"1", "2"}, Library("xy", VppDriverType.Vxipnp)));
		}

		[Fact]
		public void MakeEnum_MapsValuesThatAreNoIntegers()
		{
			// Integer values for ViInt32 are used as they are, while real or text values need
			// mapping. For ViString the define XY_NAME resolves to Bus with its quotes stripped.
			Assert.False(Enum(VppParameterType.ViInt32, new string[] {"A", "B"}, new string[] {"1", "2"}).MapEnumValues);
			Assert.True(Enum(VppParameterType.ViReal64, new string[] {"A", "B"}, new string[] {"1", "2.5"}).MapEnumValues);
			VppParameter text = Enum(VppParameterType.ViString, new string[] {"A", "B"}, new string[] {"Imm", "XY_NAME"});
			Assert.True(text.MapEnumValues);
			Assert.Equal(new string[] {"Imm", "Bus"}, text.EnumValues);
		}

		/// <summary>
		/// Labels that are not identifiers fall back to the values, as in ONE becoming One. If the
		/// values are no better, the labels become Value plus the 0-based index. A stripped prefix
		/// that leaves a leading digit gains an underscore, as in XY_5V becoming _5V. Labels that
		/// collide get a number, as in Auto and Auto1. The second A is expected as A33, not A3,
		/// which is already taken.
		/// </summary>
		[Theory]
		[InlineData("a-b,c+d", "ONE,TWO", "One,Two")]
		[InlineData("a-b,c+d", "1-,2-", "Value0,Value1")]
		[InlineData("XY_5V,xy_10", "1,2", "_5V,_10")]
		[InlineData("Auto,AUTO,B", "1,2,3", "Auto,Auto1,B")]
		[InlineData("A3,A,B,A", "1,2,3,4", "A3,A,B,A33")]
		public void MakeEnum_TranslatesLabelsIntoUniqueIdentifiers(string labels, string values, string translated)
		{
			VppParameter parm = Enum(VppParameterType.ViString, labels.Split(','), values.Split(','));

			Assert.Equal(translated.Split(','), parm.EnumLabels);
		}

		/// <summary>
		/// " -3 " is trimmed first. 0xBFFF0000 is 3221159936 unsigned; as a 32-bit int that is
		/// 3221159936 - 4294967296 = -1073807360. A string define keeps DoubleValue at 0.
		/// </summary>
		[Theory]
		[InlineData("\"Bus\"", VppDefineValueType.StringType, 0)]
		[InlineData(" -3 ", VppDefineValueType.Int32, -3)]
		[InlineData("0xBFFF0000", VppDefineValueType.Int32, -1073807360)]
		[InlineData("2.5e1", VppDefineValueType.Double, 25)]
		public void VppDefineValue_ReadsStringsIntegersAndReals(string text, VppDefineValueType type, double value)
		{
			VppLibrary library = new VppLibrary();
			library.AddVppDefine("XY_VALUE", text);

			Assert.True(library.HasVppDefineFor("XY_VALUE"));
			Assert.Equal(type, library.VppDefineFor("XY_VALUE").Type);
			Assert.Equal(value, library.VppDefineFor("XY_VALUE").DoubleValue);
		}

		[Fact]
		public void HasVppDefineFor_CountsOnlyUnderstoodDefinesByExactName()
		{
			VppLibrary library = new VppLibrary();
			// A macro expression parses as none of the value kinds and so stays Uninitialized.
			library.AddVppDefine("XY_MACRO", "(XY_BASE + 1)");
			library.AddVppDefine("XY_BUS", "4");

			Assert.False(library.HasVppDefineFor("XY_MACRO"));
			// Hashtable keys compare case-sensitively, so xy_bus does not find XY_BUS.
			Assert.False(library.HasVppDefineFor("xy_bus"));
			Assert.False(library.HasVppDefineFor("XY_OTHER"));
		}
	}
}
