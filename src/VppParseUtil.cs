using System;
using System.Text;
using Agilent.TMFramework.InternalUtils;
using System.Runtime.Serialization;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	//--------------------------------------------------------------------
	/// <summary>
	/// This exception is thrown when the VppParseUtil.ParseFpFile method fails to
	/// read the specified .fp file.  For more information, use the Message
	/// property to see the error message and the FileName property to see
	/// the file that failed to load.
	/// </summary>
	//--------------------------------------------------------------------
    [Serializable]
	public sealed class VxipnpParseFpFileException : ApplicationException
	{
		/// <summary>
		/// This field is assigned only in constructors, so FileName never changes after the
		/// exception is built. It stays null for the parameterless, message-only and
		/// message-with-inner constructors.
		/// </summary>
		string m_fileName;

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpParseFpFileException class.
		/// </summary>
		//----------------------------------------------------------------
		public VxipnpParseFpFileException()
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpParseFpFileException class
		/// with the specified error message.
		/// </summary>
		/// <param name="message">
		/// The error message that explains the reason for the exception.
		/// </param>
		//----------------------------------------------------------------
		public VxipnpParseFpFileException(string message)
			: base(message)
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpParseFpFileException class
		/// with a specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">
		/// The error message that explains the reason for the exception.
		/// </param>
		/// <param name="inner">
		/// The exception that is the cause of the current exception.  If the inner
		/// parameter is not a null reference, the current exception is raised in
		/// a catch block that handles the inner exception.
		/// </param>
		//----------------------------------------------------------------
		public VxipnpParseFpFileException(string message, Exception inner)
			: base(message, inner)
		{
		}

        //----------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the VxipnpParseFpFileException class
        /// with a specified message and file.
        /// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
		/// <param name="fileName">
		/// The name of the .fp file.
		/// </param>
        //----------------------------------------------------------------
		public VxipnpParseFpFileException(string message, string fileName)
			: base(message)
        {
            // The name is stored as given, with no check for null, empty or a missing file. Only
            // the message goes to the base class, so the name does not appear in Message unless
            // the caller put it there.
            m_fileName = fileName;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the VxipnpParseFpFileException class
        /// with a specified error message, a file name, and a reference to the inner
        /// exception that is the cause of this exception.
		/// </summary>
        /// <param name="message">
        /// The error message that explains the reason for the exception.
        /// </param>
		/// <param name="fileName">
		/// The name of the .fp file.
		/// </param>
        /// <param name="inner">
        /// The exception that is the cause of the current exception.  If the inner
        /// parameter is not a null reference, the current exception is raised in
        /// a catch block that handles the inner exception.
        /// </param>
        //----------------------------------------------------------------
		public VxipnpParseFpFileException(string message, string fileName, Exception inner)
			: base(message, inner)
        {
            // This is the same as the two-argument form, but the inner exception also travels
            // through serialization by way of the base class.
            m_fileName = fileName;
        }

        // private constructor required for serialization
        private VxipnpParseFpFileException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
            // The formatter reaches this private constructor through reflection, which is allowed
            // because the class is sealed and has no subclasses needing a protected one. The base
            // constructor restores the message and inner exception first. Then the file name is
            // read under the same key GetObjectData wrote, so it survives crossing an application
            // domain or being serialized to a stream.
            this.m_fileName = info.GetString( "FileName" );
        }

		//----------------------------------------------------------------
		/// <summary>
		/// Gets the file that failed to load.
		/// </summary>
		//----------------------------------------------------------------
		public string FileName
		{
			// This may return null when the exception was built without a file name, so callers
			// that format it should allow for that.
			get {return m_fileName;}
		}

        /// <summary>
        /// Sets the System.Runtime.Serialization.SerializationInfo with information
        /// about the exception.
        /// <remarks>
        /// In the .NET Framework version 1.1, the overridden GetObjectData method is not
        /// decorated with the System.Security.Permissions.SecurityPermissionAttribute attribute;
        /// therefore, it is accessible to partially trusted code.
        /// In the .NET Framework version 1.0, any partially trusted code that overrode the GetObjectData
        /// method in a derived type was still required to call the base type implementation of the method
        /// in order to guarantee the integrity of the statements in the overriding method. However, any
        /// partially trusted code that called the GetObjectData method directly on the exception was not
        /// required to call the base type implementation of the method in order to ensure its integrity.
        /// The .NET Framework version 1.1 implementation of GetObjectData fixes this issue.
        /// </remarks>
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // The base call must stay, because it writes the message, inner exception and stack
            // data that the base serialization constructor expects. Without it, deserialization of
            // the whole exception fails, not just the file name.
            base.GetObjectData( info, context );
            // The key "FileName" must match the one read back in the serialization constructor.
            // Renaming it on one side only makes deserialization fail, because GetString throws a
            // SerializationException when the key is missing. A null file name is stored as null
            // and read back as null.
            info.AddValue( "FileName", this.m_fileName );
        }

	}

	//--------------------------------------------------------------------
	/// <summary>
	/// This exception is thrown when the VppParseUtil.Translate method fails to
	/// read the specified .fp file.  For more information, use the Message
	/// property to see the error message.  If InnerException is populated, 
	/// use that for more details.
	/// </summary>
	//--------------------------------------------------------------------
    [Serializable]
	public sealed class VxipnpTranslateException : ApplicationException
	{
		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpTranslateException class.
		/// </summary>
		//----------------------------------------------------------------
		public VxipnpTranslateException()
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpTranslateException class
		/// with the specified error message.
		/// </summary>
		/// <param name="message">
		/// The error message that explains the reason for the exception.
		/// </param>
		//----------------------------------------------------------------
		public VxipnpTranslateException(string message)
			: base(message)
		{
		}

		//----------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the VxipnpTranslateException class
		/// with a specified error message and a reference to the inner exception
		/// that is the cause of this exception.
		/// </summary>
		/// <param name="message">
		/// The error message that explains the reason for the exception.
		/// </param>
		/// <param name="inner">
		/// The exception that is the cause of the current exception.  If the inner
		/// parameter is not a null reference, the current exception is raised in
		/// a catch block that handles the inner exception.
		/// </param>
		//----------------------------------------------------------------
		public VxipnpTranslateException(string message, Exception inner)
			: base(message, inner)
		{
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <remarks>
        /// In the .NET Framework version 1.1, private constructors are invoked
        /// when attempting to deserialize an object that has additional or missing members
        /// compared to the original serialized object. In the .NET Framework version 1.0,
        /// the common language runtime was not able to locate a private serialization constructor,
        /// causing the constructor to be ignored and an empty object of the type being deserialized
        /// to be returned. The .NET Framework version 1.1 fixes this issue.
        /// </remarks>
        //----------------------------------------------------------------
        private VxipnpTranslateException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }
    }

}
