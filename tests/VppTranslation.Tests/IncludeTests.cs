/*
 * Tests VppIncludeStack in two parts. One part covers pushing and popping nested includes,
 * including the refusal of recursive includes and skipped headers. The other covers
 * LocateIncludeFile, which searches beside the driver, then the INCLUDE folders, then the IVI and
 * VXIplug&play include folders taken from environment variables.
 */
using System;
using System.IO;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;

namespace VppTranslation.Tests
{
	public class IncludeTests
	{
		[Fact]
		public void IncludeStack_RefusesRecursionAndSystemHeadersAndResumesTheIncludingFile()
		{
			VppIncludeStack stack = new VppIncludeStack();

			// Arguments are the including file, the included file, a line number and a stream
			// number. The pops below show where reading resumes.
			Assert.True(stack.pushInclude("xy.h", "xy_types.h", 12, 1));
			Assert.True(stack.pushInclude("xy_types.h", "xy_more.h", 3, 2));
			// xy.h is already open lower in the stack, so this push is refused.
			Assert.False(stack.pushInclude("xy_more.h", "xy.h", 7, 3));
			Assert.False(stack.pushInclude("xy_more.h", "sys/windows.h", 8, 3));
			// The bare name Windows.h is not on the skip list, although sys/windows.h was refused
			// above.
			Assert.False(VppIncludeStack.IsSkipped("Windows.h"));

			IncludeContext resume = stack.popInclude();
			Assert.True(resume.Equals("xy_types.h"));
			Assert.Equal(3, resume.lineNumber);
			Assert.Equal(2, resume.stream);
			Assert.Equal(new IncludeContext("xy.h", 0, 0), stack.popInclude());
			// An emptied stack returns null.
			Assert.Null(stack.popInclude());
		}

		[Fact]
		public void LocateIncludeFile_SearchesBesideTheDriverThenTheEnvironmentFolders()
		{
			string root = Directory.CreateTempSubdirectory().FullName;
			string driver = Directory.CreateDirectory(Path.Combine(root, "driver")).FullName;
			string include = Directory.CreateDirectory(Path.Combine(root, "include")).FullName;
			string ivi = Directory.CreateDirectory(Path.Combine(root, "ivi", "include")).FullName;
			string vxipnp = Directory.CreateDirectory(Path.Combine(root, "vxipnp", "WinNT", "include")).FullName;
			File.WriteAllText(Path.Combine(driver, "local.h"), "");
			File.WriteAllText(Path.Combine(include, "listed.h"), "");
			File.WriteAllText(Path.Combine(ivi, "ivi.h"), "");
			File.WriteAllText(Path.Combine(vxipnp, "visa.h"), "");
			string original = Path.Combine(driver, "xy.h");
			try
			{
				// The first INCLUDE entry does not exist, so the search must pass over it. The two
				// driver folders come from these variables, with VXIPNPPATH gaining "WinNT" as
				// VxipnpDriverBaseDir does.
				Environment.SetEnvironmentVariable("INCLUDE", "nowhere;" + include);
				Environment.SetEnvironmentVariable("IVIROOTDIR32", Path.Combine(root, "ivi"));
				Environment.SetEnvironmentVariable("VXIPNPPATH", Path.Combine(root, "vxipnp"));

				Assert.Equal(Path.Combine(driver, "local.h"), VppIncludeStack.LocateIncludeFile("local.h", original));
				Assert.Equal(Path.Combine(include, "listed.h"), VppIncludeStack.LocateIncludeFile("listed.h", original));
				Assert.Equal(Path.Combine(ivi, "ivi.h"), VppIncludeStack.LocateIncludeFile("ivi.h", original));
				Assert.Equal(Path.Combine(vxipnp, "visa.h"), VppIncludeStack.LocateIncludeFile("visa.h", original));
				// A full path that exists comes back unchanged; a missing one gives null.
				Assert.Equal(Path.Combine(include, "listed.h"), VppIncludeStack.LocateIncludeFile(Path.Combine(include, "listed.h"), original));
				Assert.Null(VppIncludeStack.LocateIncludeFile(Path.Combine(root, "missing.h"), original));

				// With both variables cleared their base folders become empty, so visa.h is no
				// longer found.
				Environment.SetEnvironmentVariable("IVIROOTDIR32", null);
				Environment.SetEnvironmentVariable("VXIPNPPATH", null);
				Assert.Null(VppIncludeStack.LocateIncludeFile("visa.h", original));
			}
			finally
			{
				// Environment variables belong to the whole process, so they are removed again
				// even if an assertion fails.
				Environment.SetEnvironmentVariable("INCLUDE", null);
				Environment.SetEnvironmentVariable("IVIROOTDIR32", null);
				Environment.SetEnvironmentVariable("VXIPNPPATH", null);
				Directory.Delete(root, true);
			}
		}
	}
}
