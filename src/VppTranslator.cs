/*
 * Static passes that check and rename the functions, parameters and prefix of a parsed VppLibrary
 * so they become valid, unique .NET identifiers, logging each change to an optional TextWriter.
 * The verify passes mark unsupported functions by clearing IncludeInTarget, and every later pass
 * skips those functions. TranslatePrefixToDotNet has to run first: it is the only place that
 * creates the shared ResourceManager s_rm used for every log message, and its TranslatedPrefix
 * seeds the reserved-name dictionaries. The name passes turn C-style names into Pascal or camel
 * case, ResolveIdentifierConflicts then makes them unique, and TranslateIncludeDefinesToEnums
 * builds named enums from front-panel controls. Except in TranslateFunctionNameToDotNet and
 * TranslatePrefixToDotNet, which log and go on, a caught failure marks the function excluded and
 * throws VxipnpTranslateException, ending the pass.
 */
using System;
using System.IO;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Specialized;
using System.CodeDom.Compiler;

using Agilent.TMFramework.InternalUtils.CodeGen;

namespace Agilent.TMFramework.InstrumentDriverInterop.Design.InternalUtils
{
	public abstract class VppTranslator
	{
		/// <summary>
		/// A private constructor on an abstract class means the class can be neither instantiated
		/// nor derived from elsewhere, so all members are used statically.
		/// </summary>
		private VppTranslator()
		{
		}
        ////////////////////////////////////////////////////////////////
        // Translate exception.  Creates a message translated from
        // the resources and writes to both the log and as an exception.
        //
        private static void ThrowTransException(string resxName, TextWriter resultsLog)
        {
            // The message comes from s_rm by resource key, so s_rm must already exist; the same
            // text is written to the log and carried by the exception, so both show the same
            // message.
            string text = 
                String.Format(s_rm.GetString(resxName));

            resultsLog.WriteLine(text);
            throw new VxipnpTranslateException(text);
        }

        /// <summary>
        /// Checks each still-included function against return-type and parameter-type rules,
        /// clearing IncludeInTarget and logging a reason for any that break them. Excluding a
        /// function does not stop its parameter loop, so one function can log several reasons.
        /// </summary>
        public static void VerifyVppRequirements(VppLibrary vppLibrary, TextWriter resultsLog, bool allowReal32)
        {
            ArrayList functions = vppLibrary.VppFunctions;

            foreach(VppFunction func in functions)
            {
                try
                {
                    if (func.IncludeInTarget == false)
                        continue;

                    // return types can only be ViStatus
                    VppParameterType type = func.ReturnType;
                    if (type != VppParameterType.ViStatus)
                    {
                        // ViInt32 and ViInt16 returns are accepted by rewriting ReturnType to
                        // ViStatus on the function itself, so later passes see ViStatus; any other
                        // non-ViStatus return, e.g. ViReal64, excludes the function and skips its
                        // parameter checks.
                        if (type == VppParameterType.ViInt32 || type == VppParameterType.ViInt16)
                        {
                            func.ReturnType = VppParameterType.ViStatus;
                        }
                        else
                        {
                            func.IncludeInTarget = false;
                            if (resultsLog != null)
                            {
                                resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadReturnType"), 
                                                     func.OriginalFunctionName, 
                                                     VppParameter.StringForVppParameterType(type));
                            }
                            continue;
                        }
                    }

                    ArrayList parameters = func.VppParameters;
                    int numParms = parameters.Count;
                    // Reset before the scan so the flag reflects only this run: it ends true only
                    // when parameter 0 is a ViSession.
                    func.HasViSessionAsFirstParameter = false;
                    for (int i=0; i<numParms; i++)
                    {
                        VppParameter parm = (VppParameter)parameters[i];
                        VppParameterType parmType = parm.OriginalType;
                        // conditionally disallow Real32 parameters
                        if (!allowReal32)
                        {
                            // With allowReal32 false, any ViReal32, ViPReal32 or ViAReal32
                            // parameter excludes the function; the continue moves to the next
                            // parameter, so later parameters can still log further reasons.
                            if (parmType == VppParameterType.ViReal32
                                || parmType == VppParameterType.ViPReal32
                                || parmType == VppParameterType.ViAReal32)
                            {
                                func.IncludeInTarget = false;
                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadDataType"), 
                                                         func.OriginalFunctionName, 
                                                         VppParameter.StringForVppParameterType(parmType),
                                                         parm.OriginalName);
                                }
                                continue;
                            }
                        }

                        // ViSession parameters must only be allowed as the first parameter
                        if (parmType == VppParameterType.ViSession)
                        {
                            // A ViSession is accepted only at index 0; one at index 2, for
                            // example, excludes the function.
                            if (i == 0)
                            {
                                func.HasViSessionAsFirstParameter = true;
                            }
                            else
                            {
                                func.IncludeInTarget = false;
                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("DisallowFunc_ViSessionNotFirstParm"), 
                                                         func.OriginalFunctionName, 
                                                         parm.OriginalName);
                                }
                                continue;
                            }
                        }

                        // ViPSession parameters are only allowed in init methods
                        if (parmType == VppParameterType.ViPSession)
                        {
                            // A ViPSession passes only as the fourth parameter (index 3) of a
                            // function named init or BestPrefix_init, compared case-insensitively;
                            // with prefix xy, XY_INIT passes, while a ViPSession at index 1, or in
                            // xy_close, falls through to the exclusion below.
                            if (i == 3)
                            {
                                string funcName = func.OriginalFunctionName;
                                if (0 == String.Compare(funcName, "init", true))
                                    continue;

                                string bestPrefix = vppLibrary.BestPrefix;
                                string matchName = bestPrefix + "_init";
                                if (0 == String.Compare(funcName, matchName, true))
                                    continue;
                            }

                            func.IncludeInTarget = false;
                            if (resultsLog != null)
                            {
                                resultsLog.WriteLine(s_rm.GetString("DisallowFunc_ViPSessionNotInit"), 
                                                     func.OriginalFunctionName, 
                                                     parm.OriginalName);
                            }
                        }
                        else if (parmType == VppParameterType.ViASession)
                        {
                            // A ViASession parameter excludes the function wherever it appears.
                            func.IncludeInTarget = false;
                            if (resultsLog != null)
                            {
                                resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadDataType"), 
                                                     func.OriginalFunctionName, 
                                                     "ViASession",
                                                     parm.OriginalName);
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception marks the function excluded and rethrows as
                    // VxipnpTranslateException, leaving the remaining functions unchecked.
                    func.IncludeInTarget = false;
                    ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                }
            }
        }

        /// <summary>
        /// Same checks as VerifyVppRequirements with two differences: a ViSession after index 0 is
        /// allowed, and a ViPSession is allowed at any position but only in the names
        /// IsViPSessionAllowedInIviCFunction accepts, compared case-sensitively.
        /// </summary>
        public static void VerifyIviCRequirements(VppLibrary vppLibrary, TextWriter resultsLog, bool allowReal32)
        {
            ArrayList functions = vppLibrary.VppFunctions;

            foreach(VppFunction func in functions)
            {
                try
                {
                    if (func.IncludeInTarget == false)
                        continue;

                    // return types can only be ViStatus
                    VppParameterType type = func.ReturnType;
                    if (type != VppParameterType.ViStatus)
                    {
                        // As in the Vpp check, ViInt32 and ViInt16 returns are rewritten to
                        // ViStatus rather than excluded.
                        if (type == VppParameterType.ViInt32 || type == VppParameterType.ViInt16)
                        {
                            func.ReturnType = VppParameterType.ViStatus;
                        }
                        else
                        {
                            func.IncludeInTarget = false;
                            if (resultsLog != null)
                            {
                                resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadReturnType"), 
                                                     func.OriginalFunctionName, 
                                                     VppParameter.StringForVppParameterType(type));
                            }
                            continue;
                        }
                    }

                    ArrayList parameters = func.VppParameters;
                    int numParms = parameters.Count;
                    func.HasViSessionAsFirstParameter = false;
                    for (int i=0; i<numParms; i++)
                    {
                        VppParameter parm = (VppParameter)parameters[i];
                        VppParameterType parmType = parm.OriginalType;
                        // conditionally disallow Real32 parameters
                        if (!allowReal32)
                        {
                            if (parmType == VppParameterType.ViReal32
                                || parmType == VppParameterType.ViPReal32
                                || parmType == VppParameterType.ViAReal32)
                            {
                                func.IncludeInTarget = false;
                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadDataType"), 
                                                         func.OriginalFunctionName, 
                                                         VppParameter.StringForVppParameterType(parmType),
                                                         parm.OriginalName);
                                }
                                continue;
                            }
                        }

                        // ViSession parameters are used to tell us it is a valid IviC function.
                        // There currently in no restriction about adding additional support functions,
                        // but the function name must meet IviC's requirement about using one or more
                        // unique prefixes.
                        if (parmType == VppParameterType.ViSession)
                        {
                            // Only index 0 sets the flag; a ViSession elsewhere neither sets it
                            // nor excludes the function.
                            if (i == 0)
                            {
                                func.HasViSessionAsFirstParameter = true;
                            }
                        }

                        // ViPSession parameters are only supported in the init functions and
                        // the get function for extracting other ViSessions by attribute value.
                        if (parmType == VppParameterType.ViPSession)
                        {
                            // Unlike the Vpp check, the parameter's position plays no part here.
                            if (IsViPSessionAllowedInIviCFunction(func.OriginalFunctionName, vppLibrary.BestPrefix) == false)
                            {
                                func.IncludeInTarget = false;
                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("DisallowFunc_ViPSessionNotInit"), 
                                                         func.OriginalFunctionName, 
                                                         parm.OriginalName);
                                }
                            }
                        }
                        else if (parmType == VppParameterType.ViASession)
                        {
                            func.IncludeInTarget = false;
                            if (resultsLog != null)
                            {
                                resultsLog.WriteLine(s_rm.GetString("DisallowFunc_BadDataType"), 
                                                     func.OriginalFunctionName, 
                                                     "ViASession",
                                                     parm.OriginalName);
                            }
                        }
                    }
                }
                catch
                {
                    // Same handling as the Vpp check: exclude, log and throw, ending the pass.
                    func.IncludeInTarget = false;
                    ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                }
            }
        }

        /// <summary>
        /// Strips BestPrefix plus an underscore from each included function name and Pascal-cases
        /// the rest into TranslatedFunctionName; names without that prefix are converted whole,
        /// e.g. init becomes Init. A failure here only excludes the function and logs, then the
        /// loop moves on.
        /// </summary>
        public static void TranslateFunctionNameToDotNet(VppLibrary vppLibrary, TextWriter log)
        {
            ArrayList functions = vppLibrary.VppFunctions;
            // The raw BestPrefix, not TranslatedPrefix, is matched with a case-sensitive
            // StartsWith; with prefix xy, xy_read_DC_volts becomes read_DC_volts and then
            // ReadDcVolts.
            string removeThisPrefix = vppLibrary.BestPrefix + "_";
            int prefixLength = removeThisPrefix.Length;
            foreach(VppFunction func in functions)
            {
                try
                {
                    string originalFuncName = func.OriginalFunctionName;
                    string translatedFuncName = func.TranslatedFunctionName;

                    if (func.IncludeInTarget == false)
                    {
                        continue;
                    }

                    string functionName = originalFuncName;
                    if (originalFuncName.StartsWith(removeThisPrefix))
                    {
                        functionName = functionName.Substring(prefixLength);
                        // A name that is exactly the prefix, such as xy_, would leave an empty
                        // string, which TranslateNameToDotNet cannot index, so Function is used
                        // instead.
                        if (functionName == null || functionName == "")
                        {
                            functionName = "Function";
                        }
                    }
                    functionName = TranslateNameToDotNet(functionName, true);
                    translatedFuncName = functionName;
                    func.TranslatedFunctionName = translatedFuncName;

                    if (log != null && 
                        translatedFuncName != originalFuncName)
                    {
                        log.WriteLine(s_rm.GetString("Translated_FunctionName"), 
                                      func.OriginalFunctionName, func.TranslatedFunctionName);
                    }
                }
                catch
                {
                    func.IncludeInTarget = false;
                    if (log != null)
                    {
                        log.WriteLine(s_rm.GetString("NoGen_InternalError_Translate"));
                    }
                }
            }
        }


        /// <summary>
        /// Camel-cases every parameter name of each included function into TranslatedName, e.g.
        /// Trigger_Source becomes triggerSource; any failure excludes the function and throws,
        /// ending the pass.
        /// </summary>
        public static void TranslateParameterNamesToDotNet(VppLibrary vppLibrary, TextWriter resultsLog)
        {
            ArrayList functions = vppLibrary.VppFunctions;
            foreach(VppFunction func in functions)
            {
                if (func.IncludeInTarget)
                {
                    ArrayList parms = func.VppParameters;
                    foreach(VppParameter parm in parms)
                    {
                        try
                        {
                            string originalParmName = parm.OriginalName;
                            string translatedParmName = parm.TranslatedName;

                            string parmName = originalParmName;
                            parmName = TranslateNameToDotNet(parmName, false);
                            translatedParmName = parmName;
                            parm.TranslatedName = translatedParmName;

                            if (resultsLog != null && 
                                translatedParmName != originalParmName)
                            {
                                resultsLog.WriteLine(s_rm.GetString("Translated_ParameterName"), 
                                                     func.OriginalFunctionName, 
                                                     parm.OriginalName,
                                                     parm.TranslatedName);
                            }
                        }
                        catch
                        {
                            func.IncludeInTarget = false;
                            ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Converts a C-style name to .NET casing in four regex steps, then sets the case of the
        /// first character. Runs of capitals collapse, e.g. DC to Dc; an underscore before a letter
        /// is dropped and the letter upper-cased; spaces before a letter, digit or period are
        /// dropped and that character upper-cased; leftover underscores are deleted. Trace with
        /// pascalCasing true: read_DC_volts becomes read_Dc_volts, then readDcVolts, then
        /// ReadDcVolts.
        /// </summary>
        public static string TranslateNameToDotNet(string inputName, bool pascalCasing)
        {
            string outputName = inputName;

            if (Regex.IsMatch(outputName, "[A-Z][A-Z]+"))
            {
                MatchEvaluator evaluator = new MatchEvaluator(VppTranslateUpcasesEvaluator);
                // The match takes the whole run of capitals, so ABCdef becomes Abcdef, not ABcdef.
                outputName = Regex.Replace(outputName, "[A-Z][A-Z]+", evaluator);
            }

            if (outputName.IndexOf("_") != -1)
            {
                // IgnoreCase lets a lowercase letter after the underscore match too, and the
                // evaluator upper-cases it; an underscore before a digit, as in range_1, is not
                // matched here.
                Regex regEx = new Regex("_[A-Z]", RegexOptions.IgnoreCase);
                MatchEvaluator evaluator = new MatchEvaluator(VppTranslateUnderscoreEvaluator);
                outputName = regEx.Replace(outputName, evaluator);
            }

            if (outputName.IndexOf(" ") != -1)
            {
                // The + takes a whole run of spaces, so several spaces between trigger and source
                // still yield triggerSource; the period in the class lets a space before a dot be
                // removed as well.
                Regex regEx = new Regex(" +[A-Z0-9\\.]", RegexOptions.IgnoreCase);
                MatchEvaluator evaluator = new MatchEvaluator(VppTranslateSpaceEvaluator);
                outputName = regEx.Replace(outputName, evaluator);
            }

            if (outputName.IndexOf("_") != -1)
            {
                // Removes underscores the earlier step left, such as trailing ones or those before
                // digits: range_1 becomes range1.
                outputName = Regex.Replace(outputName, "_", "");
            }

            // An empty result, from an empty input or one made only of underscores, makes this
            // index throw; callers in this class substitute Function or Prefix before passing what
            // would be an empty name. Both branches test the original first character and change
            // only its case.
            char firstChar = outputName[0];
            if (!pascalCasing && Char.IsUpper(firstChar))
            {
                outputName = Char.ToLower(firstChar) + outputName.Substring(1);
            }
            if (pascalCasing && Char.IsLower(firstChar))
            {
                outputName = Char.ToUpper(firstChar) + outputName.Substring(1);
            }

            return outputName;
        }


        /// <summary>
        /// Pascal-cases parmName and puts methodName in front unless the raw parmName already
        /// starts with methodName. With Configure, range mode gives ConfigureRangeMode and
        /// ConfigureRange stays ConfigureRange; a null or empty methodName gives just RangeMode.
        /// </summary>
        public static string FormEnumName(string methodName, string parmName)
        {
            string enumName;

            string parmDotName = VppTranslator.TranslateNameToDotNet(parmName, true);

            // make sure the method name isn't null 
            bool hasName = true;
            if (methodName == null || methodName.Length == 0)
            {
                hasName = false;
            }

            // if we have a valid name then we have something to possible prefix on
            if (hasName)
            {
                // if the enum already starts with methodName then just use it
                if (parmName.StartsWith(methodName))
                {
                    enumName = parmDotName;
                }
                // if it doesn't start with methodName then prefix it with the methodName
                else
                {
                    enumName = methodName + parmDotName;
                }
            }
            // if we get here then we don't have a viable prefix to prepend and we just need to use raw enum value name
            else
            {
                enumName = parmDotName;
            }

            return enumName;
        }


        /// <summary>
        /// Returns true only for a non-empty string made entirely of ASCII letters, digits, spaces,
        /// underscores and periods; Range 1.5 gives true, Vpp-Max gives false because a hyphen is
        /// outside the set.
        /// </summary>
        public static bool IsSanitizableSymbol(string symbol)
        {
            if (symbol==null || symbol.Length==0) return false;

            // Regex.Escape escapes the space and the period but not the hyphens, so inside the
            // brackets A-Z, a-z and 0-9 still act as ranges.
            string charactersToKeep = Regex.Escape("A-Za-z0-9 _.");

            string rexString = "[^" + charactersToKeep + "]";
            if (Regex.IsMatch(symbol, rexString)) return false;

            return true;
        }


        /// <summary>
        /// Derives TranslatedPrefix from BestPrefix: an empty prefix becomes Prefix, the result is
        /// Pascal-cased, and 1 is appended when it matches a reserved class, base-class or required
        /// method name. E.g. object becomes Object, which is reserved, so the result is Object1.
        /// </summary>
        public static void TranslatePrefixToDotNet(VppLibrary vppLibrary, TextWriter log)
        {
            // s_rm is created only here, yet every other method reads it for log text, so this
            // method has to run before them.
            if (s_rm == null)
            {
                s_rm = new ResourceManager(typeof(VppTranslator));
            }

            string originalPrefix = vppLibrary.BestPrefix;
            try
            {
                string translatedPrefix = vppLibrary.TranslatedPrefix;

                string _prefix = originalPrefix;
                if (_prefix == "")
                {
                    _prefix = "Prefix";
                }
                _prefix = TranslateNameToDotNet(_prefix, true);

                string classIdentifier = _prefix.ToLower();
                // A local StringDictionary, whose keys compare case-insensitively, collects the
                // reserved names for this single check; the 1 suffix is appended once and not
                // checked again.
                StringDictionary funcExclusionDictionary = new StringDictionary();
                AddKnownClassNameIdentifiers(funcExclusionDictionary, vppLibrary);
                AddKnownBaseClassMethodIdentifiers(funcExclusionDictionary, vppLibrary);
                AddRequiredMethodIdentifiers(funcExclusionDictionary, vppLibrary);
                if (funcExclusionDictionary.ContainsKey(classIdentifier))
                {
                    _prefix = _prefix + "1";
                }

                translatedPrefix = _prefix;
                vppLibrary.TranslatedPrefix = translatedPrefix;

                if (log != null && 
                    translatedPrefix != originalPrefix)
                {
                    log.WriteLine(s_rm.GetString("Translated_Prefix"), 
                                  vppLibrary.BestPrefix, vppLibrary.TranslatedPrefix);
                }
            }
            catch
            {
                // On failure TranslatedPrefix keeps its previous value and only a log line is
                // written; nothing is thrown.
                if (log != null)
                {
                    log.WriteLine(s_rm.GetString("NoGen_InternalError_Translate"));
                }
            }
        }


        /// <summary>
        /// Evaluator for _[A-Z] matches: drops the leading underscore and upper-cases the letter,
        /// e.g. _v gives V.
        /// </summary>
        public static string VppTranslateUnderscoreEvaluator(Match match)
        {
            string retVal;

            retVal = match.ToString();
            retVal = retVal.Substring(1);
            retVal = retVal.ToUpper();

            return retVal;
        }


        /// <summary>
        /// Evaluator for space-run matches: removes the spaces and upper-cases the following
        /// character, so a space then s gives S, while a digit or period passes through unchanged.
        /// </summary>
        public static string VppTranslateSpaceEvaluator(Match match)
        {
            string retVal;

            retVal = match.ToString();
            retVal = retVal.Replace(" ", "");
            retVal = retVal.ToUpper();

            return retVal;
        }


        /// <summary>
        /// Evaluator for runs of two or more capitals: keeps the first and lower-cases the rest,
        /// e.g. DCV gives Dcv.
        /// </summary>
        public static string VppTranslateUpcasesEvaluator(Match match)
        {
            string retVal;
            string firstVal;

            retVal = match.ToString();

            firstVal = retVal[0] + retVal.Substring(1).ToLower();

            return firstVal;
        }


        /// <summary>
        /// Makes every included TranslatedFunctionName and each parameter TranslatedName valid and
        /// unique. Function names share one dictionary seeded with the translated prefix, class and
        /// base-class names, and each accepted function reserves both its name and Raw plus its
        /// name; parameter names only need to be unique within their own function. It starts from
        /// the translated names, so the name translation passes come first.
        /// </summary>
        public static void ResolveIdentifierConflicts(VppLibrary vppLibrary, TextWriter resultsLog)
        {
            ArrayList functions = vppLibrary.VppFunctions;
            StringDictionary funcNameDictionary = new StringDictionary();
            AddKnownFunctionIdentifiers(funcNameDictionary, vppLibrary);

            foreach(VppFunction func in functions)
            {
                try
                {
                    if (func.IncludeInTarget == false)
                        continue;

                    string funcName = func.TranslatedFunctionName;

                    // A name with characters not allowed in an identifier is replaced outright
                    // with Func, which then goes through the uniqueness check below like any other
                    // name.
                    if (!CodeGenerator.IsValidLanguageIndependentIdentifier(funcName) )
                    {
                        funcName = "Func";
                        if (resultsLog != null)
                        {
                            resultsLog.WriteLine(s_rm.GetString("Translated_FunctionName"), 
                                                 func.OriginalFunctionName, funcName);
                        }
                    }

                    bool funcIsValidIdentifier = CodeDomUtils.IsValidIdentifier(funcName, true);
                    // A name CodeDomUtils.IsValidIdentifier rejects is entered as taken, so the
                    // dictionary handed to CreateUniqueIdentifiers lists it.
                    if (!funcIsValidIdentifier && !funcNameDictionary.ContainsKey(funcName))
                    {
                        funcNameDictionary.Add(funcName, "");
                    }

                    string rawMethodName = "Raw" + funcName;
                    // A conflict on either the name or its Raw companion, e.g. a driver function
                    // translated to ToString, which is reserved, sends both through
                    // CreateUniqueIdentifiers, and the Raw name is rebuilt from the result.
                    if (!funcIsValidIdentifier 
                        || funcNameDictionary.ContainsKey(funcName) 
                        || funcNameDictionary.ContainsKey(rawMethodName))
                    {
                        funcName = CodeDomUtils.CreateUniqueIdentifiers(funcName, rawMethodName, funcNameDictionary);
                        rawMethodName = "Raw" + funcName;

                        if (resultsLog != null)
                        {
                            resultsLog.WriteLine(s_rm.GetString("Translated_FunctionNameConflictKeyword"), 
                                                 func.OriginalFunctionName, funcName);
                        }
                    }

                    func.TranslatedFunctionName = funcName;
                    // Both names are reserved for every accepted function so later functions
                    // cannot take either; StringDictionary.Add throws on a key already present,
                    // and the catch turns that into VxipnpTranslateException.
                    funcNameDictionary.Add(func.TranslatedFunctionName, null);
                    funcNameDictionary.Add(rawMethodName, null);


                    ArrayList parameters = func.VppParameters;
                    // A fresh dictionary per function: parameters are checked only against their
                    // siblings, not against function or reserved names.
                    StringDictionary parmDictionary = new StringDictionary();

                    // translate parameter names
                    foreach(VppParameter parm in parameters)
                    {
                        try
                        {
                            string translatedParmName = parm.TranslatedName;

                            // make sure the parameter name maps to something valid and not a keyword
                            if (!CodeGenerator.IsValidLanguageIndependentIdentifier(translatedParmName) )
                            {
                                // An invalid parameter name, such as one still holding a hyphen,
                                // becomes param; a second such parameter in the same function then
                                // collides and is made unique below.
                                translatedParmName = "param";
                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("Translated_ParameterName"), 
                                                         func.OriginalFunctionName,
                                                         parm.OriginalName, translatedParmName);
                                }
                            }                

                            // A rejected or repeated name is recorded as taken and passed to
                            // CreateUniqueIdentifier with this function's parameter dictionary.
                            if (!CodeDomUtils.IsValidIdentifier(translatedParmName, true) 
                                || parmDictionary.ContainsKey(translatedParmName))
                            {
                                if (!parmDictionary.ContainsKey(translatedParmName))
                                {
                                    parmDictionary.Add(translatedParmName, "");
                                }

                                translatedParmName = CodeDomUtils.CreateUniqueIdentifier(translatedParmName, parmDictionary);

                                if (resultsLog != null)
                                {
                                    resultsLog.WriteLine(s_rm.GetString("Translated_ParameterNameConflictKeyword"), 
                                                         func.OriginalFunctionName, 
                                                         parm.OriginalName, translatedParmName);
                                }
                            }

                            parm.TranslatedName = translatedParmName;
                            parmDictionary.Add(parm.TranslatedName, null);
                        }
                        catch
                        {
                            // The VxipnpTranslateException thrown here is caught by the outer
                            // catch, which throws another with the same text, so the message
                            // reaches the log twice.
                            func.IncludeInTarget = false;
                            ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                        }
                    }
                }
                catch
                {
                    func.IncludeInTarget = false;
                    ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                }
                finally
                {
                    // Flushing in finally writes out the log after each function, including those
                    // skipped by continue and those that threw.
                    if (resultsLog != null)
                    {
                        resultsLog.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Builds public enums for parameters tied to binary, ring or slide front-panel controls
        /// and gives each unnamed enum a unique name, checked against the reserved identifiers plus
        /// every included translated function name.
        /// </summary>
        public static void TranslateIncludeDefinesToEnums(VppLibrary vppLibrary, TextWriter resultsLog)
        {
            ArrayList functions = vppLibrary.VppFunctions;
            StringDictionary funcDictionary = new StringDictionary();
            AddKnownFunctionIdentifiers(funcDictionary, vppLibrary);

            ////////////////////////////////////////////////////////////////
            // Temporarily add the resulting method names that this function
            // will bind to so the processing of parameters can generate names that
            // won't cause conflicts.
            //
            foreach (VppFunction func in functions)
            {
                // funcDictionary.Add throws on a duplicate and this loop has no try, so included
                // functions must already carry distinct translated names that avoid the reserved
                // ones, as ResolveIdentifierConflicts ensures when run first.
                if (func.IncludeInTarget)
                {
                    string translatedFuncName = func.TranslatedFunctionName;
                    funcDictionary.Add(translatedFuncName, "");
                }
            }

            foreach(VppFunction func in functions)
            {
                if (func.IncludeInTarget)
                {
                    // we are going to more inclusive about this so that getting version and closing sessions
                    // don't have flags exposed, unless someone later complains
                    bool enumExclusionFunction = EnumExclusionFunction(func);
                    VppFpTreeNodePanel panel = func.FpPanel;
                    ArrayList parameters = func.VppParameters;

                    for (int i=0; i<parameters.Count; i++)
                    {
                        try
                        {
                            VppParameter parm = (VppParameter)parameters[i];
                            VppParameterType origType = parm.OriginalType;

                            // Set before any continue, so skipped parameters still carry their
                            // original type.
                            parm.TranslatedType = origType;

                            if (parm.OriginalType == VppParameterType.ViBoolean)
                            {
                                // explicitly do not check for numeric flags on
                                // functions that use ViBoolean's since bools need to
                                // remain ViBoolean and constants cannot be enums
                                continue;
                            }

                            if (enumExclusionFunction)
                            {
                                continue;
                            }

                            // Finds the panel control tied to parameter position i; a parameter
                            // without one keeps its plain type.
                            VppFpControl control = VppTranslator.GetFpControlForParameter(i, parm, panel);
                            if (control == null)
                            {
                                continue;
                            }

                            // Help text is copied for every control found, even when no enum
                            // results.
                            parm.TypeHelp = control.HelpText;

                            // if our control is a binary control then use "Off" and "On"
                            if (control.GetType() == typeof(VppFpBinaryControl))
                            {
                                // A binary control yields a two-member enum, off first and on
                                // second. The exact GetType comparisons mean a control whose type
                                // derives from these three matches none of the branches.
                                VppFpBinaryControl binary = (VppFpBinaryControl)control;
                                string[] labels = new string[2];
                                string[] values = new string[2];

                                labels[0] = binary.OffLabel;
                                values[0] = binary.OffValue;
                                labels[1] = binary.OnLabel;
                                values[1] = binary.OnValue;

                                parm.MakeEnum(2,labels, values, vppLibrary);
                            }
                            // if our control is a ring then use it's numPairs, Labels, and Values
                            else if (control.GetType() == typeof(VppFpRingControl))
                            {
                                // Ring and slide controls pass their own pair count and label and
                                // value arrays to MakeEnum.
                                VppFpRingControl ring = (VppFpRingControl)control;
                                // load the enum
                                parm.MakeEnum(ring.NumPairs, ring.Labels, ring.Values, vppLibrary);
                            }
                            // if our control is a slide then use it's numPairs, Labels, and Values
                            else if (control.GetType() == typeof(VppFpSlideControl))
                            {
                                VppFpSlideControl slide = (VppFpSlideControl)control;
                                // load the enum
                                parm.MakeEnum(slide.NumPairs, slide.Labels, slide.Values, vppLibrary);
                            }

                            // in all cases we final put the enum into the dictionary
                            if (parm.IsEnum)
                            {
                                // Only an enum whose Name is null or empty goes through the naming
                                // steps below; one that already has a name keeps it.
                                VppEnum publicEnum = vppLibrary.AddParameterEnum(parm);
                                parm.PublicEnum = publicEnum;

                                // we want to get as close to the msft style guds as possible, so we
                                // aren't going to bother with object prefixes on enums

                                // work on generating a valid and unique enum name. Needed mostly
                                // because of LAN and general drivers
                                if (publicEnum.Name == null || publicEnum.Name == String.Empty)
                                {
                                    // create a default name
                                    String name = FormEnumName(String.Empty, parm.OriginalName);
                                    // The default name is the Pascal-cased parameter name plus
                                    // Enum, e.g. range mode gives RangeModeEnum.
                                    name = name + "Enum";

                                    // see if that default name has a valid identifier or if it is a duplicate
                                    bool isValidIdentifier = CodeDomUtils.IsValidIdentifier(name, true);
                                    // Suffixes 1 to 199 are tried in order and the first free one
                                    // wins, e.g. RangeModeEnum1 when RangeModeEnum is taken;
                                    // suffixed candidates are checked only against the dictionary,
                                    // not for validity.
                                    if (!isValidIdentifier || funcDictionary.ContainsKey(name))
                                    {
                                        // if the enum name is invalid or a duplicate append the index on to it
                                        for (int nameIndex = 1; nameIndex < 200; nameIndex++)
                                        {
                                            String tempName = name + nameIndex.ToString();
                                            if (!funcDictionary.ContainsKey(tempName))
                                            {
                                                name = tempName;
                                                break;
                                            }
                                        }
                                    }
                                    // this is a little more convoluted, but is a good backup plan
                                    if (!isValidIdentifier || funcDictionary.ContainsKey(name))
                                    {
                                        // if the identifier is still invalid or any of the appended indexes
                                        // were dupicates using the index then try prepending the function name
                                        name = FormEnumName(func.TranslatedFunctionName, parm.OriginalName);
                                        // isValidIdentifier still describes the unsuffixed name,
                                        // so an invalid base name reaches this step even when a
                                        // suffix was free; this form drops the Enum ending, e.g.
                                        // Configure with range mode gives ConfigureRangeMode.
                                        isValidIdentifier = CodeDomUtils.IsValidIdentifier(name, true);
                                    }
                                    // finally make due use the code dom to find a valid name
                                    if (!isValidIdentifier || funcDictionary.ContainsKey(name))
                                    {
                                        // Last resort when the function-based name is still
                                        // invalid or taken.
                                        name = CodeDomUtils.CreateUniqueIdentifier(name, funcDictionary);
                                    }

                                    // set the name and keep track so we don't have a conflict
                                    publicEnum.Name = name;
                                    // Reserving the chosen name keeps later enums in this pass
                                    // from reusing it.
                                    funcDictionary.Add(name, "");
                                }
                            }
                        }
                        catch
                        {
                            // The function's front-panel entry is excluded as well before
                            // throwing, which ends the whole pass.
                            func.IncludeInTarget = false;
                            func.FpPanel.IncludeInTarget = false;
                            ThrowTransException("NoGen_InternalError_Translate", resultsLog);
                        }
                    }
                }
            }
        }

        ////////////////////////////////////////////////////////////////
        // Determines if function's enums should be exposed with the
        // IVI, VISA, and INSTR family of protocols
        //
        private static bool EnumExclusionFunction(VppFunction func)
        {
            // Returns true for names ending in _init, _close, _reset in any case, _revision_query,
            // _self_test, _error_message or _error_query, or in an underscore plus any
            // RequiredIviCFunctionNames entry, whatever the driver type. xy_Reset and
            // xy_InitWithOptions both return true; xy_Init does not, since _init is matched
            // case-sensitively.
            bool retVal = false;

            string funcName = func.OriginalFunctionName;

            if (funcName.EndsWith("_init") || funcName.EndsWith("_close"))
            {
                retVal = true;
            }
            else if (funcName.EndsWith("_reset", StringComparison.OrdinalIgnoreCase))
            {
                retVal = true;
            }
            else if (funcName.EndsWith("_revision_query"))
            {
                retVal = true;
            }
            else if (funcName.EndsWith("_self_test"))
            {
                retVal = true;
            }
            else if (funcName.EndsWith("_error_message"))
            {
                retVal = true;
            }
            else if (funcName.EndsWith("_error_query"))
            {
                retVal = true;
            }
            // The list is checked even after an earlier match; the result only ever changes from
            // false to true.
            string[] required = RequiredIviCFunctionNames;

            string searchKey;
            foreach(string str in required)
            {
                searchKey = "_" + str;
                if (funcName.EndsWith(searchKey))
                {
                    retVal = true;
                    break;
                }
            }            
            return retVal;
        }


        /// <summary>
        /// Seeds a reserved-name dictionary with the translated prefix plus the class and
        /// base-class names, without the required method names. The prefix is added first, so one
        /// equal to a reserved name would make a later Add throw; TranslatePrefixToDotNet appends 1
        /// to keep them apart.
        /// </summary>
        private static void AddKnownFunctionIdentifiers(StringDictionary funcDictionary, VppLibrary vppLibrary)
        {
            string translatedPrefix = vppLibrary.TranslatedPrefix;
            funcDictionary.Add(translatedPrefix, "");
            AddKnownClassNameIdentifiers(funcDictionary, vppLibrary);
            AddKnownBaseClassMethodIdentifiers(funcDictionary, vppLibrary);
        }

        /// <summary>
        /// Reserves seven fixed method names, plus all RequiredIviCFunctionNames entries for IviC
        /// drivers; only TranslatePrefixToDotNet uses it, so function names are not checked against
        /// these.
        /// </summary>
        private static void AddRequiredMethodIdentifiers(StringDictionary funcDictionary, VppLibrary vppLibrary)
        {
            funcDictionary.Add("Init", "");
            funcDictionary.Add("Close", "");
            funcDictionary.Add("Reset", "");
            funcDictionary.Add("SelfTest", "");
            funcDictionary.Add("ErrorMessage", "");
            funcDictionary.Add("ErrorQuery", "");
            funcDictionary.Add("RevisionQuery", "");

            if (vppLibrary.DriverType == VppDriverType.IviC)
            {
                string[] required = RequiredIviCFunctionNames;
                foreach(string str in required)
                {
                    funcDictionary.Add(str, "");
                }
            }
        }

        /// <summary>
        /// Reserves five class names and one more chosen by DriverType; any other driver type adds
        /// none.
        /// </summary>
        private static void AddKnownClassNameIdentifiers(StringDictionary funcDictionary, VppLibrary vppLibrary)
        {
            funcDictionary.Add("Object", "");
            funcDictionary.Add("VxipnpDriver", "");
            funcDictionary.Add("IviCDriver", "");
            funcDictionary.Add("MarshalByRefObject", "");
            funcDictionary.Add("Constants", "");
            if (vppLibrary.DriverType == VppDriverType.Vxipnp)
            {
                funcDictionary.Add("VxipnpConstants", "");
            }
            else if (vppLibrary.DriverType == VppDriverType.IviC)
            {
                funcDictionary.Add("IviCConstants", "");
            }
        }

        /// <summary>
        /// Reserves the System.Object and MarshalByRefObject members plus Dispose, then a further
        /// set of names, with OptionString added only for IviC drivers.
        /// </summary>
        private static void AddKnownBaseClassMethodIdentifiers(StringDictionary funcDictionary, VppLibrary vppLibrary)
        {
            funcDictionary.Add("Equals", "");
            funcDictionary.Add("GetHashCode", "");
            funcDictionary.Add("GetType", "");
            funcDictionary.Add("ReferenceEquals", "");
            funcDictionary.Add("ToString", "");
            funcDictionary.Add("Finalize", "");
            funcDictionary.Add("MemberwiseClone", "");
            funcDictionary.Add("Dispose", "");
            funcDictionary.Add("CreateObjRef", "");
            funcDictionary.Add("GetLifetimeService", "");
            funcDictionary.Add("InitializeLifetimeService", "");

            funcDictionary.Add("ResourceName", "");
            funcDictionary.Add("IdQueryOnInit", "");
            funcDictionary.Add("ResetOnInit", "");
            funcDictionary.Add("ViSessionHandle", "");
            funcDictionary.Add("LastStatusCode", "");
            funcDictionary.Add("ResourceManager", "");
            funcDictionary.Add("SetViSessionHandle", "");
            funcDictionary.Add("SetLastStatusCode", "");
            funcDictionary.Add("VerifyObjectState", "");
            funcDictionary.Add("UnimplementedFunction", "");
            funcDictionary.Add("GenerateErrorMessage", "");
            if (vppLibrary.DriverType == VppDriverType.IviC)
            {
                funcDictionary.Add("OptionString", "");
            }
        }


        /// <summary>
        /// Exact, case-sensitive lookup of fnName among six names: init, InitWithOptions and
        /// GetAttributeViSession, each bare and with prefix plus underscore; prefix xy allows
        /// xy_init but not xy_Init.
        /// </summary>
        private static bool IsViPSessionAllowedInIviCFunction(string fnName, string prefix)
        {
            string[] allowedNames = {"init",
                                        prefix + "_init",
                                        "InitWithOptions",
                                        prefix + "_InitWithOptions",
                                        "GetAttributeViSession",
                                        prefix + "_GetAttributeViSession"};
            ArrayList lookup = new ArrayList(allowedNames);
            if (lookup.Contains(fnName))
                return true;
            else
                return false;
        }


        ////////////////////////////////////////////////////////////////
        // Externally Required IviC methods
        //
        public static readonly string[] RequiredIviCFunctionNames = 
        {
            "ClearError", 
            "ClearInterchangeWarnings",
            "Disable",
            "GetAttributeViInt32",
            "GetAttributeViReal64",
            "GetAttributeViBoolean",
            "GetAttributeViSession",
            "GetAttributeViString",
            "GetError",
            "GetNextCoercionRecord",
            "GetNextInterchangeWarning",
            "GetSpecificDriverCHandle",
            "InitWithOptions",
            "InvalidateAllAttributes",
            "GetSpecificDriverIUnknownPtr",
            "LockSession",
            "ResetInterchangeCheck",
            "UnlockSession",
            "ResetWithDefaults",
            "SetAttributeViInt32",
            "SetAttributeViReal64",
            "SetAttributeViBoolean",
            "SetAttributeViSession",
            "SetAttributeViString",
        };

        /////////////////////////////////////////////////////////////////////////
        // This is lame, but no other way to do some function matching
        //
        public static VppFpControl GetFpControlForParameter(int parmPos, VppParameter parm, VppFpTreeNodePanel panel)
        {
            bool foundControl = false;
            // FpParameterIndex caches the control's index, and a negative value means not yet
            // resolved: the scan takes the first control whose ParameterPosition equals parmPos
            // and stores its index, e.g. parameter 2 matching Controls[4] stores 4. Later calls
            // return the cached control without checking parmPos again; null means no control
            // matched.
            if(parm.FpParameterIndex < 0)
            {
                for (int j=0; j<panel.Controls.Length; j++)
                {
                    if(panel.Controls[j].ParameterPosition == parmPos)
                    {
                        parm.FpParameterIndex = j;
                        foundControl = true;
                        break;
                    }
                }
                if (!foundControl)
                {
                    return null;
                }
            }
            return panel.Controls[parm.FpParameterIndex];
        }


		/////////////////////////////////////////////////////////////////////////
		// A bit of overkill on the class data elements, but allows for
		// future change without too much work.
		static private ResourceManager s_rm = null;

    }

}
