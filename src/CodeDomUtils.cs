using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;

namespace Agilent.TMFramework.InternalUtils.CodeGen
{
	/// <summary>
	/// Identifier checks and unique names for the code that is generated.
	/// </summary>
	public abstract class CodeDomUtils
	{
		static CodeDomProvider s_csharp = new Microsoft.CSharp.CSharpCodeProvider();
		static CodeDomProvider s_visualBasic = new Microsoft.VisualBasic.VBCodeProvider();

		private CodeDomUtils()
		{
		}

		/// <summary>
		/// True for a valid identifier that is no C# keyword and, when checkVisualBasic is true, no
		/// Visual Basic keyword either.
		/// </summary>
		public static bool IsValidIdentifier(string name, bool checkVisualBasic)
		{
			if (!s_csharp.IsValidIdentifier(name))
			{
				return false;
			}
			return !checkVisualBasic || s_visualBasic.IsValidIdentifier(name);
		}

		/// <summary>
		/// The first of name + "1", name + "2", ... that taken does not hold. Nothing is added.
		/// </summary>
		public static string CreateUniqueIdentifier(string name, StringDictionary taken)
		{
			int index = 1;
			while (taken.ContainsKey(name + index.ToString()))
			{
				index++;
			}
			return name + index.ToString();
		}

		/// <summary>
		/// name + N for the first N at which neither name + N nor rawName + N is taken. Nothing
		/// is added.
		/// </summary>
		public static string CreateUniqueIdentifiers(string name, string rawName, StringDictionary taken)
		{
			int index = 1;
			while (taken.ContainsKey(name + index.ToString()) || taken.ContainsKey(rawName + index.ToString()))
			{
				index++;
			}
			return name + index.ToString();
		}
	}
}
