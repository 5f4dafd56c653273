/*
 * Holds the functions parsed from an instrument driver and tracks C include files while a header
 * is being read. VppFunction is a mutable record: parameters build up in call order through
 * AddParameter, and new functions start out included in the target. VppIncludeStack saves the
 * including file's name, line and stream as an IncludeContext before descending into an include,
 * and popInclude hands that context back so reading can resume. LocateIncludeFile turns an include
 * name into a path, and IncludeContext equality compares only file names, which is how the stack
 * spots a file already stacked.
 */
using System;
using System.Collections;
using System.IO;
using Agilent.TMFramework.InternalUtils;
namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// Each instance reflects a function in the instrument driver.
	/// </summary>
	public class VppFunction
	{
		VppLibrary m_library;
		bool m_includeInTarget;
		string m_originalFunctionName;
		string m_translatedFunctionName;
		System.Runtime.InteropServices.CallingConvention m_callingConvention;
		System.Collections.ArrayList m_vppParameters;
		bool m_hasViSessionAsFirstParm;
		VppParameterType m_returnType;
		VppFpTreeNodePanel m_panel;


		/// <summary>
		/// The list starts empty so NumParameters is 0 and AddParameter works without further
		/// setup.
		/// </summary>
		public VppFunction()
		{
			this.m_vppParameters = new ArrayList();
			m_includeInTarget = true;
		}

		public string OriginalFunctionName
		{
			get
			{
				return this.m_originalFunctionName;
			}
			set
			{
				this.m_originalFunctionName = value;
			}
		}
		public string TranslatedFunctionName
		{
			get
			{
				return this.m_translatedFunctionName;
			}
			set
			{
				this.m_translatedFunctionName = value;
			}
		}
		public ArrayList VppParameters
		{
			get
			{
				return this.m_vppParameters;
			}
			set
			{
				this.m_vppParameters = value;
			}
		}

		/// <summary>
		/// Counts whatever list VppParameters currently holds, so replacing the list through that
		/// setter changes this count.
		/// </summary>
		public int NumParameters
		{
			get
			{
				return this.m_vppParameters.Count;
			}
		}

		public VppParameterType ReturnType
		{
			get
			{
				return this.m_returnType;
			}
			set
			{
				this.m_returnType = value;
			}
		}

		public System.Runtime.InteropServices.CallingConvention CallingConvention
		{
			get
			{
				return this.m_callingConvention;
			}
			set
			{
				this.m_callingConvention = value;
			}
		}

		/// <summary>
		/// Parameters are appended, so their order is the order of the AddParameter calls.
		/// </summary>
		public void AddParameter(string parmName, VppParameterType type)
		{
			VppParameter p = new VppParameter(parmName, type);
			m_vppParameters.Add(p);
		}

		public void AddParameter(VppParameter parm)
		{
			m_vppParameters.Add(parm);
		}

		public VppLibrary Library
		{
			get
			{
				return this.m_library;
			}
			set
			{
				this.m_library = value;
			}
		}

		public bool HasViSessionAsFirstParameter
		{
			get
			{
				return this.m_hasViSessionAsFirstParm;
			}

			set
			{
				this.m_hasViSessionAsFirstParm = value;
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

		public VppFpTreeNodePanel FpPanel
		{
			get
			{
				return this.m_panel;
			}
			set
			{
				this.m_panel = value;
			}
		}
	}




	/// <summary>
	/// Functions associated with c include file processing.
	/// </summary>
	public class VppIncludeStack
	{
		// The number of elements in the stack is the same as the depth
		Stack m_includes;


		public VppIncludeStack()
		{
			m_includes = new Stack();
		}


		/// <summary>
		/// IsSkipped compares against these names exactly and case-sensitively, so "Windows.h"
		/// would not match "windows.h".
		/// </summary>
		static string[] m_filteredFiles = {	"windows.h" , "types.h"	,	"stat.h"	,	"timeb.h"	,
												"ctype.h"	,	"Danim.h"		,	"new.h"		,	"stdarg.h"	,
												"stdexcpt.h",	"stdio.h"		,	"stdlib.h"	,	"tchar.h"	,
												"time.h",	"typeinfo.h"	,	"varargs.h"	,	"wchar.h"	,
												"yvals.h"	,	"cvidef.h",	 "IviVisaType.h",	"unknwn.h"};

		public static bool IsSkipped(string fileName)
		{
			// Array.IndexOf matches whole strings, so callers must pass only the file name without
			// its directory.
			int existing = Array.IndexOf(m_filteredFiles, fileName);
			if (existing < 0)
				return false;
			else
				return true;
		}


		/// <summary>
		/// Put an include file on the stack.  Return true 
		/// if successfull or false if there was a problem (like a recursive include).
		/// </summary>
		public bool pushInclude(string oldFileName, string newFileName, int lineNumber, int stream)
		{
			// Only the file name of this probe matters, because IncludeContext equality ignores
			// line and stream.
			IncludeContext newInclude = new IncludeContext(newFileName, 0, 0);
			// The stack holds includers, so a cycle is caught when an include names one of them: A
			// includes B pushes A, then B including A finds A and returns false. A filtered file
			// also returns false, and nothing is pushed in either case.
			if (m_includes.Contains(newInclude))
				return false;
			else if (VppIncludeStack.IsSkipped(System.IO.Path.GetFileName(newFileName)))
				return false;

			// The pushed entry is the including file and its position, so popInclude returns the
			// place to resume reading.
			IncludeContext f = new IncludeContext(oldFileName, lineNumber, stream);

			m_includes.Push(f);
			return true;
		}


		public IncludeContext popInclude()
		{
			IncludeContext f;
			// An empty stack yields null rather than letting Stack.Pop throw, which tells the
			// caller there is no outer file left.
			if (m_includes.Count > 0)
				f = (IncludeContext)m_includes.Pop();
			else
				f = null;
			return f;
		}


		/// <summary>
		/// Candidates are tried in order, and the first existing file wins: a rooted name as given,
		/// the driver's directory, each INCLUDE entry, the IVI include directory, then the
		/// VXIplug&amp;play include directory. Returns null if none exists.
		/// </summary>
		public static string LocateIncludeFile(string fileName, string originalPath)
		{
			string driverDirectory = System.IO.Path.GetDirectoryName(originalPath);

			// need to check if its rooted
			if (System.IO.Path.IsPathRooted(fileName))
			{// check to see if its findable
				if (System.IO.File.Exists(fileName))
					return fileName;
				return null;
			}

			string pathnfile;

			// need to check local foloder
			pathnfile = System.IO.Path.Combine(driverDirectory, fileName);
			if (System.IO.File.Exists(pathnfile))
				return pathnfile;

			// need to check INCLUDE directories
			string includePath = System.Environment.GetEnvironmentVariable("INCLUDE");
			if (includePath != null)
			{
				// An empty entry, such as one after a trailing semicolon, combines to the bare
				// file name, which File.Exists checks relative to the current directory.
				string[] paths = includePath.Split(';');

				foreach(string path in paths)
				{
					pathnfile = System.IO.Path.Combine(path, fileName);
					if (System.IO.File.Exists(pathnfile))
						return pathnfile;
				}
			}

			// VXIplug&play
			pathnfile = System.IO.Path.Combine(IviCDriverFinder.IviCDriverBaseDir, "include");
			pathnfile = System.IO.Path.Combine(pathnfile, fileName);
			if (System.IO.File.Exists(pathnfile))
				return pathnfile;

			pathnfile = System.IO.Path.Combine(VxipnpDriverFinder.VxipnpDriverBaseDir, "include");
			pathnfile = System.IO.Path.Combine(pathnfile, fileName);
			if (System.IO.File.Exists(pathnfile))
				return pathnfile;

			return null;
		}

				
	}
	public class IncludeContext
	{
		public IncludeContext(string fileName, int lineNumber, int stream)
		{
			m_fileName = fileName;
			m_lineNumber = lineNumber;
			m_stream = stream;
		}

		string m_fileName;
		int m_lineNumber;
		int m_stream;


		public string fileName
		{
			get {return m_fileName;}
		}

		public int lineNumber
		{
			get { return m_lineNumber; }
		}

		public int stream
		{
			get { return m_stream; }
		}

		/// <summary>
		/// A string argument is also accepted and compared with the file name, which lets a plain
		/// name match a context. Comparison is ordinal and case-sensitive.
		/// </summary>
		public override bool Equals(object o)
		{
			if (o.GetType() == this.GetType())
			{
				return ((IncludeContext)o).fileName == this.fileName;
			}
			else if (o.GetType() == typeof(String))
			{
				return (string)o == this.fileName;
			}
			else
				return false;
		}
		public override int GetHashCode()
		{
			// Hashes the file name alone so that it stays consistent with Equals.
			return this.fileName.GetHashCode();
		}
	}
}
