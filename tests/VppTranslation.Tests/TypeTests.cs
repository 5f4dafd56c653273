/*
 * Checks how header type names become VppParameterType values, how star and bracket counts turn a
 * base type into its pointer or array form, and how those types map to .NET types, CodeDom type
 * references and parameter directions. Type combinations the method refuses come back as
 * Uninitialized with a reason in the ref string, while internal misuse throws instead.
 */
using System;
using System.CodeDom;
using Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils;
using Xunit;

namespace VppTranslation.Tests
{
	public class TypeTests
	{
		[Fact]
		public void HeaderTypes_MapToParameterAndDotNetTypes()
		{
			// The unsigned header name "ViUInt32" reads as ViInt32, as the first assertion shows.
			VppParameterType type = VppParameter.VppParmTypeFromString("ViUInt32");
			// Starts null so the later Assert.Null shows that neither accepted translation wrote a
			// reason.
			string badTypeStr = null;

			// Star count comes first, then bracket count: one star gives the P form and one
			// bracket gives the A form.
			VppParameterType pointer = VppParameter.TranslateTypeStarBracketToVppParameterType(1, 0, type, ref badTypeStr);
			VppParameterType array = VppParameter.TranslateTypeStarBracketToVppParameterType(0, 1, type, ref badTypeStr);

			Assert.Equal(VppParameterType.ViInt32, type);
			Assert.Equal(VppParameterType.ViPInt32, pointer);
			Assert.Equal(VppParameterType.ViAInt32, array);
			Assert.Null(badTypeStr);
			Assert.Equal(typeof(Int32), VppParameter.TypeForVppParameterType(type));
			// A pointer maps to Ref and its type reference is the plain System.Int32, not a
			// pointer type.
			Assert.Equal(FieldDirection.Ref, VppParameter.FieldDirectionForVppParameterType(pointer));
			Assert.Equal("System.Int32", VppParameter.CodeTypeReferenceForVppParameterType(pointer).BaseType);
			// An array maps to a rank-1 array of System.Int32, passed In rather than Ref.
			CodeTypeReference arrayType = VppParameter.CodeTypeReferenceForVppParameterType(array);
			Assert.Equal(1, arrayType.ArrayRank);
			Assert.Equal("System.Int32", arrayType.ArrayElementType.BaseType);
			Assert.Equal(FieldDirection.In, VppParameter.FieldDirectionForVppParameterType(array));
			Assert.Equal("ViAInt32", VppParameter.StringForVppParameterType(array));
		}

		/// <summary>
		/// ViStatus with one star gives ViPInt32, so it combines like ViInt32, and ViRsrc with no
		/// marks reads as ViString.
		/// </summary>
		[Theory]
		[InlineData("ViStatus", 1, 0, VppParameterType.ViPInt32)]
		[InlineData("ViChar", 0, 1, VppParameterType.ViAChar)]
		[InlineData("ViRsrc", 0, 0, VppParameterType.ViString)]
		public void TranslateTypeStarBracket_CombinesTheBaseTypeWithItsStarsAndBrackets(string header, int stars, int brackets, VppParameterType expected)
		{
			string badTypeStr = null;

			Assert.Equal(expected, VppParameter.TranslateTypeStarBracketToVppParameterType(stars, brackets, VppParameter.VppParmTypeFromString(header), ref badTypeStr));
		}

		/// <summary>
		/// Each reason only has to appear within the message, for example "ViInt32**" for two stars
		/// on ViInt32.
		/// </summary>
		[Theory]
		[InlineData("ViChar", 0, 0, "char")]
		[InlineData("ViInt32", 2, 0, "ViInt32**")]
		[InlineData("ViInt32", 0, 2, "ViInt32[][]")]
		[InlineData("ViInt32", 1, 1, "ViInt32*[]")]
		[InlineData("ViPInt32", 1, 0, "ViPInt32 is already")]
		[InlineData("ViString", 0, 1, "ViString")]
		[InlineData("IUnknown", 0, 0, "IUnknown")]
		public void TranslateTypeStarBracket_RefusesWithTheReason(string header, int stars, int brackets, string reason)
		{
			string badTypeStr = null;

			VppParameterType type = VppParameter.TranslateTypeStarBracketToVppParameterType(stars, brackets, VppParameter.VppParmTypeFromString(header), ref badTypeStr);

			// A refusal returns Uninitialized rather than throwing.
			Assert.Equal(VppParameterType.Uninitialized, type);
			Assert.Contains(reason, badTypeStr);
		}

		[Fact]
		public void TypeMapping_ThrowsOnInternalErrors()
		{
			string badTypeStr = null;

			// An unknown header name gives Uninitialized, but passing Uninitialized, a negative
			// star count or a star on ViEnum throws a plain Exception.
			Assert.Equal(VppParameterType.Uninitialized, VppParameter.VppParmTypeFromString("ViFoo"));
			Exception uninit = Assert.Throws<Exception>(() => VppParameter.TranslateTypeStarBracketToVppParameterType(0, 0, VppParameterType.Uninitialized, ref badTypeStr));
			Assert.Contains("uninitialized", uninit.Message);
			Assert.Throws<Exception>(() => VppParameter.TranslateTypeStarBracketToVppParameterType(-1, 0, VppParameterType.ViInt32, ref badTypeStr));
			Assert.Throws<Exception>(() => VppParameter.TranslateTypeStarBracketToVppParameterType(1, 0, VppParameterType.ViEnum, ref badTypeStr));
			// Asking for the .NET type of a pointer type, or a type reference for Char, throws
			// VxipnpTranslateException instead.
			Assert.Throws<VxipnpTranslateException>(() => VppParameter.TypeForVppParameterType(VppParameterType.ViPInt32));
			Assert.Throws<VxipnpTranslateException>(() => VppParameter.CodeTypeReferenceForVppParameterType(VppParameterType.Char));
		}

		[Fact]
		public void FieldDirection_PrefersTheTranslatedType()
		{
			// FieldDirection follows the declared type until TranslatedType is set, then follows
			// that.
			VppParameter parm = new VppParameter("value", VppParameterType.ViPInt32);
			Assert.Equal(FieldDirection.Ref, parm.FieldDirection);

			parm.TranslatedType = VppParameterType.ViInt32;

			Assert.Equal(FieldDirection.In, parm.FieldDirection);
		}
	}
}
