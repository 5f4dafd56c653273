/*
 * Tests how C names become .NET names. The cases cover the wrapper class name from the prefix,
 * function and parameter names, the casing and enum-name helpers, the symbol check, and the
 * renaming that makes names unique and free of keywords. Each expected value below is the result
 * for the input beside it.
 */
using System;
using System.IO;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;
using static VppTranslation.Tests.TestDriver;

namespace VppTranslation.Tests
{
	public class NameTests
	{
		/// <summary>
		/// The keyword object gains a 1, and so does clear_error for an IVI-C driver. An empty
		/// prefix gives "Prefix".
		/// </summary>
		[Theory]
		[InlineData("xy100", VppDriverType.Vxipnp, "Xy100")]
		[InlineData("object", VppDriverType.Vxipnp, "Object1")]
		[InlineData("clear_error", VppDriverType.IviC, "ClearError1")]
		[InlineData("", VppDriverType.Vxipnp, "Prefix")]
		public void TranslatePrefix_NamesTheClassAwayFromReservedNames(string prefix, VppDriverType driverType, string className)
		{
			VppLibrary library = Library(prefix, driverType);

			Assert.Equal(className, library.TranslatedPrefix);
		}

		[Fact]
		public void TranslateNames_GiveDotNetCasing()
		{
			// MEAS_VOLT DC expects its capitals folded and both the underscore and the space
			// dropped, giving measVoltDc.
			VppFunction read = Function("xy_read_value", "ViSession vi", "ViInt16 trigger_source", "ViReal64 MEAS_VOLT DC");
			// A name that is only the prefix translates to Function. A name without the prefix
			// still gets Pascal casing. A null name excludes that function and logs an internal
			// error.
			VppFunction bare = Function("xy_");
			VppFunction other = Function("other_fn");
			VppFunction broken = Function(null);
			VppFunction excluded = Function("xy_excluded", "ViInt32 some_value");
			// An excluded function keeps null translated names, since both passes leave it alone.
			excluded.IncludeInTarget = false;
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, read, bare, other, broken, excluded);
			StringWriter log = new StringWriter();

			VppTranslator.TranslateFunctionNameToDotNet(library, log);
			VppTranslator.TranslateParameterNamesToDotNet(library, log);

			Assert.Equal("ReadValue", read.TranslatedFunctionName);
			Assert.Equal("Function", bare.TranslatedFunctionName);
			Assert.Equal("OtherFn", other.TranslatedFunctionName);
			Assert.False(broken.IncludeInTarget);
			Assert.Null(excluded.TranslatedFunctionName);
			Assert.Null(Parameter(excluded, 0).TranslatedName);
			Assert.Equal("vi", Parameter(read, 0).TranslatedName);
			Assert.Equal("triggerSource", Parameter(read, 1).TranslatedName);
			Assert.Equal("measVoltDc", Parameter(read, 2).TranslatedName);
			Assert.Contains("Function xy_read_value translated to ReadValue.", log.ToString());
			Assert.Contains("Internal error", log.ToString());
		}

		/// <summary>
		/// Pascal casing raises the first letter and camel casing lowers it. Underscores and spaces
		/// between words are folded out. In "a -b" only the first letter changes.
		/// </summary>
		[Theory]
		[InlineData("VOLT_level", true, "VoltLevel")]
		[InlineData("value_1", false, "value1")]
		[InlineData("Range Auto", false, "rangeAuto")]
		[InlineData("a -b", true, "A -b")]
		public void TranslateNameToDotNet_FoldsCapitalsUnderscoresAndSpaces(string name, bool pascalCasing, string translated)
		{
			Assert.Equal(translated, VppTranslator.TranslateNameToDotNet(name, pascalCasing));
		}

		/// <summary>
		/// The method name is not doubled when the parameter name already starts with it. An empty
		/// method name leaves only the parameter part.
		/// </summary>
		[Theory]
		[InlineData("Configure", "trigger_source", "ConfigureTriggerSource")]
		[InlineData("Configure", "Configure_mode", "ConfigureMode")]
		[InlineData("", "trigger_source", "TriggerSource")]
		public void FormEnumName_PrefixesTheMethodNameOnce(string methodName, string parmName, string enumName)
		{
			Assert.Equal(enumName, VppTranslator.FormEnumName(methodName, parmName));
		}

		/// <summary>
		/// Letters, digits, spaces, underscores and periods pass; a hyphen or an empty string
		/// fails.
		/// </summary>
		[Theory]
		[InlineData("Range 1.5_V", true)]
		[InlineData("a-b", false)]
		[InlineData("", false)]
		public void IsSanitizableSymbol_AcceptsLettersDigitsSpacesUnderscoresAndPeriods(string symbol, bool sanitizable)
		{
			Assert.Equal(sanitizable, VppTranslator.IsSanitizableSymbol(symbol));
		}

		[Fact]
		public void ResolveIdentifierConflicts_MakesNamesUniqueAndFreeOfKeywords()
		{
			// Parameter cases: a repeated value becomes value1; class, a C# keyword, and step, a
			// Visual Basic keyword, each gain a 1; 1st cannot start an identifier and becomes
			// param.
			VppFunction read = Function("xy_read", "ViInt32 value", "ViInt32 value", "ViInt32 class", "ViInt32 step", "ViInt32 1st");
			// xy_READ also translates to Read, so it takes Read1 and the rename is logged.
			VppFunction readAgain = Function("xy_READ");
			VppFunction rawRead = Function("xy_raw_read");
			// Equals collides with the Object method and Stop is a Visual Basic keyword, so both
			// gain a 1. xy_xy translates to the class name Xy and becomes Xy1.
			VppFunction equals = Function("xy_equals");
			VppFunction stop = Function("xy_stop");
			VppFunction prefix = Function("xy_xy");
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, read, readAgain, rawRead, equals, stop, prefix);
			VppTranslator.TranslateFunctionNameToDotNet(library, null);
			VppTranslator.TranslateParameterNamesToDotNet(library, null);
			StringWriter log = new StringWriter();

			VppTranslator.ResolveIdentifierConflicts(library, log);

			Assert.Equal("Read", read.TranslatedFunctionName);
			Assert.Equal("Read1", readAgain.TranslatedFunctionName);
			Assert.Equal("RawRead2", rawRead.TranslatedFunctionName);
			Assert.Equal("Equals1", equals.TranslatedFunctionName);
			Assert.Equal("Stop1", stop.TranslatedFunctionName);
			Assert.Equal("Xy1", prefix.TranslatedFunctionName);
			Assert.Equal("value", Parameter(read, 0).TranslatedName);
			Assert.Equal("value1", Parameter(read, 1).TranslatedName);
			Assert.Equal("class1", Parameter(read, 2).TranslatedName);
			Assert.Equal("step1", Parameter(read, 3).TranslatedName);
			Assert.Equal("param", Parameter(read, 4).TranslatedName);
			Assert.Contains("Function xy_READ renamed to Read1", log.ToString());
			Assert.Contains("Function xy_read: parameter class renamed to class1", log.ToString());
		}
	}
}
