/*
 * Enumerations for instrument driver metadata: the value type of a define, the driver kind,
 * parameter data types, function-tree node kinds, front-panel control kinds and numeric display
 * formats, each with fixed integer values.
 */
namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
    public enum VppDefineValueType 
    {
        /// <summary>
        /// Uninitialized, 0, is the default value of a field of this type.
        /// </summary>
        Uninitialized = 0,
        StringType = 1,
        Double = 2,
        Float = 3,
        Int32 = 4,
        Int16 = 5
    }

    public enum VppDriverType 
    {
        /// <summary>
        /// VppTranslator reads this to pick driver-specific reserved names and rules: IviC adds
        /// IviCConstants, OptionString and the RequiredIviCFunctionNames entries, while Vxipnp adds
        /// VxipnpConstants.
        /// </summary>
        Vxipnp = 0,
        IviC = 1
    }

    public enum VppParameterType
    {
        Uninitialized = 0,
        Char = 1,
        ViBoolean = 2,
        ViPBoolean = 3,
        ViABoolean = 4,
        ViInt16 = 5,
        ViPInt16 = 6,
        ViAInt16 = 7,
        ViInt32 = 8,
        ViPInt32 = 9,
        ViAInt32 = 10,
        ViReal32 = 11,
        ViPReal32 = 12,
        ViAReal32 = 13,
        ViReal64 = 14,
        ViPReal64 = 15,
        ViAReal64 = 16,
        ViString = 17,
        ViPString = 18,
        ViAChar = 19,
        ViSession = 20,
        ViPSession = 21,
        ViASession = 22,
        ViStatus = 23,
        ViConstString = 24,
        ViEnum = 25,
        IUnknown = 26	// The IUnknown pointer of another driver
    }

    /// <summary>
    /// Items in the sequencer to assist in identifying the
    /// type of item in the node.
    /// </summary>
    public enum VppFpNodeType
    {
        FuntreeRoot = 0,
        FuntreeClass = 1,
        FunctionPanelWindow = 2,
        FuntreePlaceholder = 3
    }

    public enum VppFpCtrlType 
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named member.
        /// </summary>
        FpCtrlTypeInput = 1,
        FpCtrlTypeOutput = 2,
        FpCtrlTypeRing = 3,
        FpCtrlTypeBinary = 4,
        FpCtrlTypeSlide = 5,
        FpCtrlTypeReturnValue = 6,
        FpCtrlTypeGlobal = 7,
        FpCtrlTypeMessage = 8,
        FpCtrlTypeIntegerVal = 9,
        FpCtrlTypeRealVal = 10
    }

    public enum VppFpNumericDisplayFormat
    {
        FpNumberFormatDecimal = 0,
        FpNumberFormatHex = 1,
        FpNumberFormatOctal = 2,
        FpNumberFormatAscii = 3,
        FpNumberFormatScientific = 4,
        FpNumberFormatFloating = 5,
        FpNumberFormatNone = 6
    }

}
