using System;
using System.Resources;
using System.Runtime.Serialization;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	/// <summary>
	/// This is a failure that, at 'design' or productization time, should be 'handled' by the code generator.
	/// It represents the VXIplug&amp;play Style Code Generator encountering something it has not been told yet
	/// to expect, or encountering that which is in error from a VXIplug&amp;play point of view.
	/// Installers of instrument drivers should not get this failure.
	/// </summary>
	[Serializable()] public sealed class VxipnpParseIncludeFileException : ApplicationException, ISerializable
    {
        #region Internal Data
        /// <summary>Holds value of property LineNumber.</summary>
        private int m_lineNumber = -1;
        /// <summary>Holds value of property FileName.</summary>
        private string m_fileName;
        #endregion

        #region Constructors

        /// <summary>
        /// This basic constructor does little more than your basic Exception
        /// </summary>
		public VxipnpParseIncludeFileException() : base() { }

        /// <summary>
        /// This parameterized constructor allows you to make an Exception with the
        /// given string as the Message property.
        /// </summary>
        /// <param name = "message">
        /// The value of this is what the property Message will take on when this
        /// Exception is constructed.
        /// </param>
		public VxipnpParseIncludeFileException(string message) : base(message) { }

        /// <summary>
        /// This parameterized constructor allows you to make an Exception with the
        /// given string as the Message property.  Also this Exception stores away the
        /// InnerException, which is believed to be the True Cause of this Exception.
        /// </summary>
        /// <param name = "message">
        /// The value of this is what the property Message will take on when this
        /// Exception is constructed.
        /// </param>
        /// <param name="inner">
        /// Put the 'truer' cause of this Exception here.
        /// </param>
		public VxipnpParseIncludeFileException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>
        /// This parameterized constructor allows you to make an Exception with the
        /// given string as the Message property.  Also, it is generated when file
        /// parsing is involved.  So, you may specify the line number and file name
        /// where the file parsing encountered this Exception.
        /// </summary>
        /// <param name = "message">
        /// This parameter holds the value that will be the Message property.
        /// </param>
        /// <param name="lineNum">
        /// This parameter is intended for 'line number' style parsers as a
        /// hint to which line in a source file this Exception occurred at.
        /// This value will be available from the LineNumber property.
        /// </param>
        /// <param name="fileName">
        /// This parameter also helps identify where this Exception was
        /// generated from.  This parameter is intended to be the full path and
        /// name of the file where you detected the Exception.
        /// This value will be available from the FileName property.
        /// </param>
        public VxipnpParseIncludeFileException (string message, int lineNum, string fileName) : base(message)
        {
            // LineNumber stays -1 in every other constructor, so -1 means no line was given.
            this.m_lineNumber = lineNum;
            this.m_fileName = fileName;
        }

        /// <summary>
        /// Supports serialization, for restoring a serialized instance.  Not likely to used directly.
        /// </summary>
        /// <param name="info">This holds the serialized object data.</param>
        /// <param name="context">This holds the contextual information about the source or destination.</param>
		private VxipnpParseIncludeFileException(SerializationInfo info, StreamingContext context)
            : base (info, context)
        {
			// The keys must match those written in GetObjectData; GetInt32 throws if "LineNumber"
			// is missing from the data.
			this.m_lineNumber = info.GetInt32 ("LineNumber");
			this.m_fileName = info.GetString ("FileName");
		}
		#endregion

        #region Public Properties
        /// <summary>
        /// Place in code where this exception was generated.  
        /// </summary>
        /// <value>Read only.<para>An integer number representing a 'line number' in a parsable file.  
        /// This value is not required to be filled in by anyone/anything but is designed to be an informative 
        /// aid to a developer who is debugging the code generator or who is simply curious where in the code 
        /// generator a certain kind of exception is thrown.  
        /// If and when code generator output is displayed to the end-user, say in a dialog box 
        /// at time of encountering an exception, this is a number that may or may not be useful.
        /// </para></value>
        public int LineNumber
        {
            get { return this.m_lineNumber; }
        }

        /// <summary>
        /// Place in code base where this exception was generated.
        /// </summary>
        /// <value>Read only.<para>A string representing the full path (and normally the file name) 
        /// of where this exception was thrown.  This value is not required to be filled in by anyone/anything but is
        /// designed to be an informative aid to a developer who is debugging the code generator or who is simply
        /// curious where in the code generator a certain kind of exception is thrown.  If and when code generator 
        /// output is displayed to the end-user, say in a dialog box at time of encountering an exception, 
        /// this is a value that may or may not be useful.
        /// </para></value>
        public string FileName
        {
            get { return this.m_fileName; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// This method aids in the serialization of this class.
        /// </summary>
        /// <param name="info">This holds the serialized object data.</param>
        /// <param name="context">This holds the contextual information about the source or destination.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first, so that Message and the inner exception are restored
			// by the base constructor.
			base.GetObjectData (info, context);
			// Both fields must be written under these exact names, because the deserialization
			// constructor reads them back by name.
			info.AddValue ("LineNumber", this.m_lineNumber);
			info.AddValue ("FileName", this.m_fileName);
		}
        #endregion
    }
}
