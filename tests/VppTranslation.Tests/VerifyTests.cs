/*
 * Runs the VXIplug&play and IVI-C verification passes over small libraries built with TestDriver
 * and checks which functions each pass leaves in the target and what it logs for the others. Log
 * lines come out in the order the functions were added, one line per excluded function.
 */
using System;
using System.IO;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;
using static VppTranslation.Tests.TestDriver;

namespace VppTranslation.Tests
{
	public class VerifyTests
	{
		/// <summary>
		/// Blank entries are dropped so only message lines are counted.
		/// </summary>
		static string[] Lines(StringWriter log)
		{
			return log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		}

		[Fact]
		public void VerifyVpp_ExcludesFunctionsThatBreakARuleAndLogsWhy()
		{
			// Only init may take ViPSession, and only as its fourth parameter. A ViSession that is
			// not first or an extra ViPSession excludes a function, and so does a ViString return.
			VppFunction init = Function("xy_init", "ViRsrc resourceName", "ViBoolean idQuery", "ViBoolean reset", "ViPSession vi");
			VppFunction gain = Function("xy_set_gain", "ViSession vi", "ViReal32 gain");
			VppFunction late = Function("xy_late", "ViInt32 count", "ViSession vi");
			VppFunction open = Function("xy_open", "ViSession vi", "ViPSession other");
			VppFunction count = Function("xy_count", "ViSession vi");
			// A ViInt32 return is accepted and rewritten to ViStatus, as asserted below.
			count.ReturnType = VppParameterType.ViInt32;
			VppFunction name = Function("xy_name", "ViSession vi");
			name.ReturnType = VppParameterType.ViString;
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, init, gain, late, open, count, name);
			StringWriter log = new StringWriter();

			VppTranslator.VerifyVppRequirements(library, log, false);

			Assert.True(init.IncludeInTarget);
			Assert.True(count.IncludeInTarget);
			Assert.Equal(VppParameterType.ViStatus, count.ReturnType);
			Assert.True(count.HasViSessionAsFirstParameter);
			Assert.False(gain.IncludeInTarget);
			Assert.False(late.IncludeInTarget);
			Assert.False(open.IncludeInTarget);
			Assert.False(name.IncludeInTarget);
			string[] lines = Lines(log);
			// Four lines for the four excluded functions: gain, late, open and name, in that
			// order.
			Assert.Equal(4, lines.Length);
			Assert.Equal("Function xy_set_gain is not generated: parameter gain has type ViReal32, which is not allowed.", lines[0]);
			Assert.Contains("ViSession parameter vi", lines[1]);
			Assert.Contains("ViPSession parameter other", lines[2]);
			Assert.Contains("xy_name", lines[3]);
			Assert.Contains("ViString", lines[3]);
		}

		[Fact]
		public void VerifyVpp_Real32AllowedSessionArrayNeverAndViPSessionOnlyFourthInInit()
		{
			// ViPReal32 passes although plain ViReal32 is refused.
			VppFunction gain = Function("xy_set_gain", "ViSession vi", "ViPReal32 gain");
			VppFunction array = Function("xy_group", "ViSession vi", "ViASession others");
			// The upper-case init name is still recognised, while an init with ViPSession second
			// is excluded.
			VppFunction upper = Function("XY_INIT", "ViRsrc r", "ViBoolean q", "ViBoolean s", "ViPSession vi");
			VppFunction early = Function("xy_init", "ViRsrc r", "ViPSession vi");
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, gain, array, upper, early);

			// Runs with no log writer.
			VppTranslator.VerifyVppRequirements(library, null, true);

			Assert.True(gain.IncludeInTarget);
			Assert.False(array.IncludeInTarget);
			Assert.True(upper.IncludeInTarget);
			Assert.False(early.IncludeInTarget);
		}

		[Fact]
		public void VerifyIviC_AllowsSessionAnywhereAndViPSessionByExactName()
		{
			// Under IVI-C, InitWithOptions keeps ViPSession as its fifth parameter, and a
			// ViSession that is not first is allowed.
			VppFunction init = Function("xy_InitWithOptions", "ViRsrc r", "ViBoolean q", "ViBoolean s", "ViString options", "ViPSession vi");
			VppFunction late = Function("xy_late", "ViInt32 count", "ViSession vi");
			// The name must match exactly, so the lower-case spelling is excluded.
			VppFunction lower = Function("xy_initwithoptions", "ViRsrc r", "ViPSession vi");
			VppFunction gain = Function("xy_set_gain", "ViSession vi", "ViReal32 gain");
			VppLibrary library = Library("xy", VppDriverType.IviC, init, late, lower, gain);
			StringWriter log = new StringWriter();

			VppTranslator.VerifyIviCRequirements(library, log, false);

			Assert.True(init.IncludeInTarget);
			Assert.True(late.IncludeInTarget);
			Assert.False(late.HasViSessionAsFirstParameter);
			Assert.False(lower.IncludeInTarget);
			Assert.False(gain.IncludeInTarget);
			string[] lines = Lines(log);
			// Two lines, one each for the lower-case init and the ViReal32 function.
			Assert.Equal(2, lines.Length);
			Assert.Contains("xy_initwithoptions", lines[0]);
			Assert.Contains("xy_set_gain", lines[1]);
		}
	}
}
