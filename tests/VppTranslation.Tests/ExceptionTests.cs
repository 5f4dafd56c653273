/*
 * Checks that the three parse and translate exceptions keep their message, file name, line number
 * and inner exception across a serialization round trip. It also checks that a failing name pass
 * marks the function out of the target, writes its message to the log and then throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;
using static VppTranslation.Tests.TestDriver;

namespace VppTranslation.Tests
{
	public class ExceptionTests
	{
		/// <summary>
		/// Writes the exception through GetObjectData and reads it back through its serialization
		/// constructor, as a formatter does.
		/// </summary>
		static T RoundTrip<T>(T exception) where T : Exception
		{
			// GetObjectData fills the info, which is then handed to the (info, context)
			// constructor. The lookup asks only for non-public instance constructors; a public one
			// would not be found, and Invoke would fail on null.
			SerializationInfo info = new SerializationInfo(typeof(T), new FormatterConverter());
			exception.GetObjectData(info, new StreamingContext(StreamingContextStates.All));
			ConstructorInfo constructor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic,
				new Type[] {typeof(SerializationInfo), typeof(StreamingContext)});
			return (T)constructor.Invoke(new object[] {info, new StreamingContext(StreamingContextStates.All)});
		}

		[Fact]
		public void Exceptions_KeepFileAndLineAfterSerialization()
		{
			VxipnpParseIncludeFileException include = RoundTrip(new VxipnpParseIncludeFileException("bad define", 42, "xy.h"));
			VxipnpParseFpFileException panel = RoundTrip(new VxipnpParseFpFileException("bad panel", "xy.fp", new IOException("gone")));
			VxipnpTranslateException translate = RoundTrip(new VxipnpTranslateException("bad name", new FormatException()));

			Assert.Equal("bad define", include.Message);
			Assert.Equal(42, include.LineNumber);
			Assert.Equal("xy.h", include.FileName);
			Assert.Equal("bad panel", panel.Message);
			Assert.Equal("xy.fp", panel.FileName);
			Assert.IsType<IOException>(panel.InnerException);
			Assert.Equal("bad name", translate.Message);
			Assert.IsType<FormatException>(translate.InnerException);
			// Without a line number LineNumber is -1, and without a file name FileName is null,
			// even after the round trip.
			Assert.Equal(-1, RoundTrip(new VxipnpParseIncludeFileException("no line")).LineNumber);
			Assert.Null(RoundTrip(new VxipnpParseFpFileException("no file")).FileName);
		}

		[Fact]
		public void TranslateFailure_ExcludesTheFunctionLogsAndThrows()
		{
			VppFunction broken = Function("xy_broken", "ViInt32 value");
			// An empty parameter name is expected to make the name pass fail with an internal
			// error.
			Parameter(broken, 0).OriginalName = "";
			VppLibrary library = Library("xy", VppDriverType.Vxipnp, broken);
			StringWriter log = new StringWriter();

			VxipnpTranslateException e = Assert.Throws<VxipnpTranslateException>(() => VppTranslator.TranslateParameterNamesToDotNet(library, log));

			Assert.False(broken.IncludeInTarget);
			// The log must hold exactly the message followed by one newline, and nothing else.
			Assert.Equal(e.Message + Environment.NewLine, log.ToString());
			Assert.Contains("Internal error", e.Message);
		}
	}
}
