/*
 * Lets managed code create native COBOL class instances, call their methods and pass values back
 * and forth, through the Wrapper from Zendania.A03.ManagedWrapper. Class names are resolved to the
 * NativeClass enum, either by enum name or by a substring of each member's Description, which the
 * static constructor collects once after starting the native runtime. Arguments arrive as
 * CobolParameter objects and are converted to wrapper Parameters according to their
 * CobolFieldType. After the native call returns, the converted values are written back into those
 * same objects. On method calls the last argument is not sent; it receives the method's returned
 * bytes. Constructor calls send every argument. Two instances count as equal when they wrap the
 * same native reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zendania.A03.ManagedWrapper;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using Zendania.A03.ManagedWrapper.Structures;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Win32_User32 = Zendania.A03.ManagedWrapper.Interop.User32.User32;
using System.Text.RegularExpressions;

namespace Zendania.A03.Framework.Interop
{
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    public class CobolClass
    {
        #region Fields

        /// <summary>
        /// Maps each NativeClass member that has a DescriptionAttribute to its description text. It
        /// is filled once by the static constructor and only read afterwards, by the substring
        /// fallback in GetNativeClass.
        /// </summary>
        private static Dictionary<NativeClass, string> NativeClasses = new Dictionary<NativeClass, string>();
        /// <summary>
        /// A native window object built from the first HwndGuihandle string parameter that
        /// PrepareUsingInput converts. After that, every later HwndGuihandle parameter reuses it
        /// whatever handle value that parameter holds.
        /// </summary>
        private static NativeObject ManagedGuiObject = null;

        /// <summary>
        /// Backing store for GuiHandle. It holds the bare NativeObject, and each read of the
        /// property wraps it in a new CobolClass.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static NativeObject m_GuiHandle;

        [Obsolete]
        public static SynchronizationContext cobDllContext = null;

        #endregion

        #region Externals

        /// <summary>
        /// Native entry point in MdVbCblB. The static constructor calls it before any Wrapper call
        /// is made.
        /// </summary>
        [DllImport("MdVbCblB", EntryPoint = "startActions", CharSet = CharSet.Ansi)]
        private static extern void StartActions();

        #endregion

        #region Properties

        /// <summary>
        /// The wrapped native instance that every instance Invoke goes through. It is replaced when
        /// this object receives a value as a USING or returning parameter.
        /// </summary>
        public NativeObject NativeObject { get; private set; }

        /// <summary>
        /// Exposes the raw reference of the wrapped native object.
        /// </summary>
        public object ValueCobolPrepared
        {
            get { return this.NativeObject.Reference; }
        }

        /// <summary>
        /// Keeps the frame window both in m_GuiHandle and in Wrapper.NativeMdiFrame, so the two
        /// stay in step.
        /// </summary>
        [Obsolete("Verwenden Sie stattdessen die Eigenschaft 'Wrapper.NativeMdiFrame' aus dem Assembly 'Zendania.A03.ManagedWrapper'.")]
        public static CobolClass GuiHandle
        {
            get
            {
                // The implicit NativeObject-to-CobolClass conversion builds a new wrapper on each
                // read. The getter therefore never returns null, even when nothing was set, and
                // two reads return different instances that compare equal through ==.
                return (CobolClass)CobolClass.m_GuiHandle;
            }
            set
            {
                // This cast runs the implicit CobolClass-to-NativeObject operator, which reads
                // value.NativeObject, so assigning null throws a NullReferenceException.
                CobolClass.m_GuiHandle = (NativeObject)value;
                Wrapper.NativeMdiFrame = (NativeObject)value;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the first use of the type. The order matters: the native runtime is
        /// started, then the environment check and the version call go through the Wrapper, and
        /// only then is the name lookup table built. An exception here makes the whole type
        /// unusable for the life of the process.
        /// </summary>
        static CobolClass()
        {
            CobolClass.StartActions();

            // Native Aufruf um Umgebungsvariable zu checken
            Byte returnValue;
            // The byte that comes back is stored in returnValue but never examined, so the check
            // does not affect how the type initialises.
            Wrapper.Invoke<Byte>(NativeClass.WINUSR_WM_ENV_DLG, "CheckUmgebungsvariable", out returnValue, null);

            // Version feststellen
            Wrapper.Invoke(NativeClass.WINVERSION, "DotNetVersion");

            // Load all members of NativeClass enum into Dictionary
            foreach (NativeClass c in Enum.GetValues(typeof(NativeClass)))
            {
                // Reads the attribute from the enum field that has the member's name. Members
                // without a Description are left out of the table, so they can only be found by
                // their exact enum name.
                DescriptionAttribute[] descriptionAttributes = (DescriptionAttribute[])c.GetType().GetField(c.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (descriptionAttributes.Length > 0) CobolClass.NativeClasses.Add(c, descriptionAttributes[0].Description);
            }
        }

        /// <summary>
        /// Wraps a freshly created NativeObject without making any native call.
        /// </summary>
        public CobolClass()
        {
            this.NativeObject = new NativeObject();
        }

        public CobolClass(string className, string methodName)
            : this(className, methodName, new object[] { })
        {
        }

        /// <summary>
        /// The class name is resolved through GetNativeClass, which throws if it finds nothing.
        /// Unlike the Invoke methods, no argument is reserved for a returning value here: the
        /// method's result becomes the new native object, and all arguments are passed as USING
        /// parameters.
        /// </summary>
        public CobolClass(string className, string methodName, params object[] parameters)
        {
            // Create COBOL object
            NativeClass? nativeClass = CobolClass.GetNativeClass(className);
            NativeObject createdObject = new NativeObject();

            if (nativeClass.HasValue)
            {
                // Shall be kind of a constructor call (parameter[1] is reference for return)
                if (parameters.Length > 0)
                {
                    // Passing true converts every argument, including the last one, because a
                    // constructor call has no returning slot.
                    Parameter[] usingParameters = CobolClass.PrepareUsingInput(parameters, true);
                    // The out value replaces the placeholder created above. The returned Parameter
                    // array carries the values the native side left in the USING parameters.
                    Parameter[] returnParameters = Wrapper.Invoke(nativeClass.Value, methodName, out createdObject, usingParameters);

                    // Prepare manged parameters for COBOL
                    CobolClass.PrepareUsingOutput(ref parameters, returnParameters);
                }
                else
                    Wrapper.Invoke<NativeObject>(nativeClass.Value, methodName, out createdObject, null);
            }

            // When no arguments are given, the created object comes from the parameterless
            // Wrapper.Invoke call in the else branch.
            this.NativeObject = createdObject;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Never returns null: it either finds a member or throws KeyNotFoundException. The
        /// callers' HasValue checks therefore always pass.
        /// </summary>
        private static NativeClass? GetNativeClass(string className)
        {
            NativeClass nativeClass;
            // Matches enum names case-insensitively. As with any Enum.TryParse, a numeric string
            // is also accepted as a value.
            bool found = Enum.TryParse<NativeClass>(className, true, out nativeClass);
            if (!found)
            {
                // Fallback lookup. It takes the first entry whose description contains className
                // anywhere, ignoring case, so a short name can match a longer description. When
                // several entries match, the one that comes first in the dictionary's enumeration
                // wins.
                var item = NativeClasses.FirstOrDefault((i) => i.Value.IndexOf(className, StringComparison.OrdinalIgnoreCase) >= 0);
                // FirstOrDefault yields the default pair when nothing matches. A real entry always
                // has a non-null description, so it can never equal that default.
                if (!item.Equals(default(KeyValuePair<NativeClass, string>)))
                {
                    found = true;
                    nativeClass = item.Key;
                }
            }

            if (found)
                return nativeClass;
            else
                throw new KeyNotFoundException(string.Format("Eine Klasse mit der Bezeichnung '{0}' konnte nicht ermittelt werden.", className));
        }

        /// <summary>
        /// Used by the Invoke methods. It converts all arguments except the last, which is kept for
        /// the returning value.
        /// </summary>
        private static Parameter[] PrepareUsingInput(object[] parameters)
        {
            return CobolClass.PrepareUsingInput(parameters, false);
        }

        /// <summary>
        /// Builds one Parameter per argument, using the CobolFieldType carried by each
        /// CobolParameter to choose the native width and encoding. With constructor false the array
        /// is one shorter than the arguments, and the last argument is left for
        /// PrepareReturningOutput. Any argument type not listed below, a null element included,
        /// ends in an exception.
        /// </summary>
        private static Parameter[] PrepareUsingInput(object[] parameters, bool constructor)
        {
            // Prepare parameters for COBOL
            Parameter[] usingParameters = new Parameter[constructor ? parameters.Length : parameters.Length - 1];
            for (int i = 0; i < usingParameters.Length; i++)
            {
                // A CobolNullParameter still takes a slot, sent as an empty string, so that the
                // positions of the following parameters stay correct.
                if (parameters[i] is CobolNullParameter)
                    usingParameters[i] = (Parameter)string.Empty;
                else if (parameters[i] is CobolParameter<String>)
                {
                    CobolParameter<String> p = parameters[i] as CobolParameter<String>;
                    // A ValueCobolPrepared of length zero means "no value" in every branch below.
                    // Each such branch then sends a default instead of the Value.
                    if (p.CobolField == CobolFieldType.HwndGuihandle)
                    {
                        // The window object is built only once per process. Later HwndGuihandle
                        // parameters skip this block and reuse the stored object even if their
                        // handle differs.
                        if (CobolClass.ManagedGuiObject == null)
                        {
                            // Example: Value "1234" gives handle 1234, and an unprepared value
                            // gives 0. A non-numeric Value makes Convert.ToInt32 throw.
                            int handle = p.ValueCobolPrepared.Length > 0 ? Convert.ToInt32(p.Value) : 0;
                            Wrapper.Invoke(NativeClass.CSZNDA11, "SetHwnd", (Parameter)handle);
                            // FromHandle fills ManagedGuiObject through the out parameter. It has
                            // to run before the three Invoke calls below, which act on that
                            // object.
                            Wrapper.Invoke(NativeClass.WINUSR1, "FromHandle", out ManagedGuiObject, (Parameter)handle);
                            CobolClass.ManagedGuiObject.Invoke("MakeOLEContainer");
                            CobolClass.ManagedGuiObject.Invoke("InitializeOLEContainer");
                            CobolClass.ManagedGuiObject.Invoke("Create");
                            Wrapper.Invoke(NativeClass.CSZNDA7, "SetFrameWindow", ManagedGuiObject);
                        }
                        // The native side receives the object built from the handle, not the
                        // handle number itself.
                        usingParameters[i] = (Parameter)CobolClass.ManagedGuiObject;
                    }
                    else if(p.CobolField == CobolFieldType.B0384Waehrung)
                    {
                        // This field type is handled by itself, with a fixed width of 3. Under the
                        // generic rule further down, the digits in its name would have given a
                        // width of 384.
                        int max = 3;
                        String v = p.ValueCobolPrepared.Length > 0 ? p.Value : String.Empty;
                        // Example: "EU" becomes "EU\0". PadRight never shortens a string, so a
                        // value longer than 3 characters is sent at its full length.
                        usingParameters[i] = (Parameter)v.PadRight(max, '\0');
                    }
                    else if (p.CobolField == CobolFieldType.Pic_X_1_Comp_5)
                    {
                        // The string is parsed as a number and sent as a single byte. For example
                        // "7" becomes 7; a value above 255 makes Convert.ToByte throw.
                        Byte v = p.ValueCobolPrepared.Length > 0 ? Convert.ToByte(p.Value) : (Byte)0;
                        usingParameters[i] = (Parameter)v;
                    }
                    else
                    {
                        CobolFieldType field = p.CobolField;
                        // Takes the width from the digits in the field type's name. Every run of
                        // non-digits is removed and the remaining digits are joined. For example,
                        // a name of the form Pic_X_20 gives 20, but Pic_9_11 would give 911. A
                        // name with no digits leaves an empty string, and Int32.Parse then throws.
                        int max = Int32.Parse(Regex.Replace(field.ToString(), "\\D+", String.Empty));
                        // The value is padded with '\0' up to the width but never cut, so the
                        // native field gets at least that many characters.
                        String v = p.ValueCobolPrepared.Length > 0 ? p.Value : String.Empty;
                        usingParameters[i] = (Parameter)v.PadRight(max, '\0');
                    }
                }
                else if (parameters[i] is CobolParameter<DateTime>)
                {
                    CobolParameter<DateTime> p = parameters[i] as CobolParameter<DateTime>;
                    // An unprepared date is sent as DateTime.MinValue, converted to the wrapper's
                    // Date type.
                    DateTime value = p.ValueCobolPrepared.Length > 0 ? p.Value : DateTime.MinValue;
                    usingParameters[i] = (Parameter)(Date)value;
                }
                else if (parameters[i] is CobolParameter<Int32>)
                {
                    CobolParameter<Int32> p = parameters[i] as CobolParameter<Int32>;
                    Int32 v = p.ValueCobolPrepared.Length > 0 ? p.Value : 0;
                    CobolFieldType field = p.CobolField;
                    // The field type decides the native width. The Comp_5 types get a binary
                    // integer of 1, 2, 4 or 8 bytes, and the Pic_9 types get a display number with
                    // a fixed digit count. Any other type is sent as a 32-bit integer.
                    switch (field)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                            usingParameters[i] = (Parameter)v;
                            break;
                        case CobolFieldType.Pic_S9_18_Comp_5:
                            // Widening to Int64 keeps the value exactly.
                            usingParameters[i] = (Parameter)(Int64)v;
                            break;
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                            // Narrowing casts keep only the low-order part of the value, so an
                            // Int32 outside the target type's range does not arrive unchanged.
                            usingParameters[i] = (Parameter)(Int16)v;
                            break;
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            usingParameters[i] = (Parameter)(Byte)v;
                            break;
                        // Numeric.ToNumeric builds a display number with the given digit count: 6
                        // here, and 5, 11, 1 and 2 for the cases below.
                        case CobolFieldType.Pic_9_6:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 6);
                            break;
                        case CobolFieldType.Pic_9_5:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 5);
                            break;
                        case CobolFieldType.Pic_9_11:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 11);
                            break;
                        case CobolFieldType.Pic_9:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 1);
                            break;
                        case CobolFieldType.Pic_99:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 2);
                            break;
                        // Any other field type is sent as a plain 32-bit integer.
                        default:
                            usingParameters[i] = (Parameter)v;
                            break;
                    }
                }
                else if (parameters[i] is CobolParameter<Int64>)
                {
                    CobolParameter<Int64> p = parameters[i] as CobolParameter<Int64>;
                    Int64 v = p.ValueCobolPrepared.Length > 0 ? p.Value : 0;
                    CobolFieldType field = p.CobolField;
                    // Same mapping as for Int32, with the Int64 as the source. Here the 9-digit
                    // Comp_5 types are narrowed to Int32, while 18 digits and the default keep the
                    // full 64 bits.
                    switch (field)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                            // Only the low-order part of the Int64 survives this cast when the
                            // value is outside the Int32 range.
                            usingParameters[i] = (Parameter)(Int32)v;
                            break;
                        case CobolFieldType.Pic_S9_18_Comp_5:
                            usingParameters[i] = (Parameter)v;
                            break;
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                            usingParameters[i] = (Parameter)(Int16)v;
                            break;
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            usingParameters[i] = (Parameter)(Byte)v;
                            break;
                        case CobolFieldType.Pic_9_6:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 6);
                            break;
                        case CobolFieldType.Pic_9_5:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 5);
                            break;
                        case CobolFieldType.Pic_9_11:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 11);
                            break;
                        case CobolFieldType.Pic_9:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 1);
                            break;
                        case CobolFieldType.Pic_99:
                            usingParameters[i] = (Parameter)Numeric.ToNumeric(v, 2);
                            break;
                        default:
                            usingParameters[i] = (Parameter)v;
                            break;
                    }
                }
                else if (parameters[i] is CobolParameter<NativeObject>)
                {
                    CobolParameter<NativeObject> p = parameters[i] as CobolParameter<NativeObject>;
                    // Native objects are passed through unchanged.
                    usingParameters[i] = (Parameter)p.Value;
                }
                else if (parameters[i] is CobolClass)
                {
                    CobolClass p = parameters[i] as CobolClass;
                    // A CobolClass argument passes the native object it wraps. PrepareUsingOutput
                    // later puts the returned reference back into the same instance.
                    usingParameters[i] = (Parameter)p.NativeObject;
                }
                else
                    throw new ArgumentException(string.Format("Der Parametertyp '{0}' wird noch nicht unterstützt.", parameters[i].GetType()));
            }

            return usingParameters;
        }

        /// <summary>
        /// Copies the values the native call left in the USING parameters back into the caller's
        /// parameter objects, position by position. It covers usingParameters.Length entries, so
        /// after an Invoke the last, returning argument is left untouched. The objects are changed
        /// in place, which is how the caller sees the results.
        /// </summary>
        private static void PrepareUsingOutput(ref object[] parameters, Parameter[] usingParameters)
        {
            // Prepare managed parameters for COBOL
            for (int i = 0; i < usingParameters.Length; i++)
            {
                // Skipped so that its placeholder empty string is not written anywhere.
                if (parameters[i] is CobolNullParameter)
                    continue;
                // Wenn Rückgabewertparameter null sein den gehen wir fast't
                else if (parameters[i] is CobolParameter<string>)
                {
                    CobolParameter<string> outParam = parameters[i] as CobolParameter<string>;
                    // A handle parameter gets back the native window object's reference as text,
                    // not the number it was sent with.
                    if (outParam.CobolField == CobolFieldType.HwndGuihandle)
                    {
                        outParam.Value = (usingParameters[i].Value as NativeObject).Reference.ToString();
                    }
                    else if (outParam.CobolField == CobolFieldType.Pic_X_1_Comp_5)
                    {
                        // The byte is formatted as at least two digits, for example 7 becomes "07"
                        // and 123 stays "123".
                        outParam.Value = ((Byte)usingParameters[i].Value).ToString("00");
                    }
                    else
                        outParam.Value = (String)(usingParameters[i].Value);
                }
                else if (parameters[i] is CobolParameter<DateTime>)
                    (parameters[i] as CobolParameter<DateTime>).Value = (DateTime)((Date)usingParameters[i].Value);
                else if (parameters[i] is CobolParameter<Int32>)
                {
                    CobolParameter<Int32> outParam = parameters[i] as CobolParameter<Int32>;
                    // The Comp_5 types come back as binary integers that Convert.ToInt32 widens or
                    // checks. The Pic_9 display types are decoded by Numeric.FromNumeric.
                    // Convert.ToInt32 throws OverflowException for a 64-bit value outside the
                    // Int32 range.
                    switch (outParam.CobolField)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_S9_18_Comp_5:
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            outParam.Value = Convert.ToInt32(usingParameters[i].Value);
                            break;
                        case CobolFieldType.Pic_9_6:
                        case CobolFieldType.Pic_9_5:
                        case CobolFieldType.Pic_9_11:
                        case CobolFieldType.Pic_9:
                        case CobolFieldType.Pic_99:
                            // FromNumeric receives the whole Parameter rather than its Value.
                            outParam.Value = Numeric.FromNumeric<Int32>(usingParameters[i]);
                            break;
                        default:
                            outParam.Value = Convert.ToInt32(usingParameters[i].Value);
                            break;
                    }
                }
                else if (parameters[i] is CobolParameter<Int64>)
                {
                    CobolParameter<Int64> outParam = parameters[i] as CobolParameter<Int64>;
                    switch (outParam.CobolField)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_S9_18_Comp_5:
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            outParam.Value = Convert.ToInt64(usingParameters[i].Value);
                            break;
                        case CobolFieldType.Pic_9_6:
                        case CobolFieldType.Pic_9_5:
                        case CobolFieldType.Pic_9_11:
                        case CobolFieldType.Pic_9:
                        case CobolFieldType.Pic_99:
                            outParam.Value = Numeric.FromNumeric<Int64>(usingParameters[i]);
                            break;
                        default:
                            outParam.Value = Convert.ToInt64(usingParameters[i].Value);
                            break;
                    }
                }
                else if (parameters[i] is CobolParameter<NativeObject>)
                    (parameters[i] as CobolParameter<NativeObject>).Value = (NativeObject)usingParameters[i].Value;
                else if (parameters[i] is CobolClass)
                    (parameters[i] as CobolClass).NativeObject = (NativeObject)usingParameters[i].Value;
                else
                    throw new ArgumentException(string.Format("Der Parametertyp '{0}' wird noch nicht unterstützt.", parameters[i].GetType()));
            }
        }

        /// <summary>
        /// Decodes the bytes the native method returned into the last argument, choosing the type
        /// from that argument's CobolFieldType. Nothing happens when the argument list is empty or
        /// no stream was produced. A last argument of an unsupported type makes it throw.
        /// </summary>
        private static void PrepareReturningOutput(ref object[] parameters, MemoryStream returningParameter)
        {
            // The bytes are copied out of the stream once, here. The callers close the stream
            // afterwards.
            if (parameters.Length > 0 && returningParameter != null)
            {
                byte[] outputBytes = returningParameter.ToArray();

                // Prepare managed returning parameter for COBOL
                if (parameters[parameters.Length - 1] is CobolNullParameter)
                    return;
                // Wenn Rückgabewertparameter null sein den gehen wir fast't
                else if (parameters[parameters.Length - 1] is CobolParameter<string>)
                {
                    // Each branch hands Wrapper.PrepareOutput a default of the expected type. The
                    // handle and byte cases then turn the decoded value into text, giving the
                    // object reference or a two-digit number.
                    CobolParameter<string> outParam = parameters[parameters.Length - 1] as CobolParameter<string>;
                    if (outParam.CobolField == CobolFieldType.HwndGuihandle)
                    {
                        NativeObject valueDefault = new NativeObject();
                        outParam.Value = Wrapper.PrepareOutput<NativeObject>(outputBytes, valueDefault).Reference.ToString();
                    }
                    else if (outParam.CobolField == CobolFieldType.Pic_X_1_Comp_5)
                    {
                        Byte valueDefault = 0;
                        outParam.Value = Wrapper.PrepareOutput<Byte>(outputBytes, valueDefault).ToString("00");
                    }
                    else
                    {
                        String valueDefault = String.Empty;
                        outParam.Value = Wrapper.PrepareOutput<String>(outputBytes, valueDefault);
                    }
                }
                else if (parameters[parameters.Length - 1] is CobolParameter<DateTime>)
                {
                    CobolParameter<DateTime> outParam = parameters[parameters.Length - 1] as CobolParameter<DateTime>;
                    Date valueDefault = (Date)DateTime.MinValue;
                    outParam.Value = (DateTime)Wrapper.PrepareOutput<Date>(outputBytes, valueDefault);
                }
                else if (parameters[parameters.Length - 1] is CobolParameter<Int32>)
                {
                    CobolParameter<Int32> outParam = parameters[parameters.Length - 1] as CobolParameter<Int32>;
                    // The boxed 0 is the default for PrepareOutput in the binary cases. In the
                    // display cases the same variable holds the decoded text instead.
                    Object valueDefault = 0;
                    switch (outParam.CobolField)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_S9_18_Comp_5:
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            outParam.Value = Convert.ToInt32(Wrapper.PrepareOutput<Object>(outputBytes, valueDefault));
                            break;
                        case CobolFieldType.Pic_9_6:
                        case CobolFieldType.Pic_9_5:
                        case CobolFieldType.Pic_9_11:
                        case CobolFieldType.Pic_9:
                        case CobolFieldType.Pic_99:
                            // Display numbers are read as text in the process's default encoding,
                            // cut at the first NUL and trimmed. Example: bytes "00042" followed by
                            // NUL give "00042", then 42. An empty or non-numeric result makes
                            // Convert.ToInt32 throw FormatException.
                            valueDefault = System.Text.Encoding.Default.GetString(outputBytes).Split('\0')[0].Trim();
                            outParam.Value = Convert.ToInt32(valueDefault);
                            break;
                        default:
                            outParam.Value = Convert.ToInt32(Wrapper.PrepareOutput<Object>(outputBytes, valueDefault));
                            break;
                    }
                    
                }
                else if (parameters[parameters.Length - 1] is CobolParameter<Int64>)
                {
                    CobolParameter<Int64> outParam = parameters[parameters.Length - 1] as CobolParameter<Int64>;
                    // Works like the Int32 case but produces a 64-bit result. The boxed default is
                    // a long, so the binary branches convert with Convert.ToInt64.
                    Object valueDefault = 0L;
                    switch (outParam.CobolField)
                    {
                        case CobolFieldType.Pic_S9_9_Comp_5:
                        case CobolFieldType.Pic_S9_18_Comp_5:
                        case CobolFieldType.Pic_X_1_Comp_5:
                        case CobolFieldType.Pic_9_4_Comp_5:
                        case CobolFieldType.Pic_S9_4_Comp_5:
                        case CobolFieldType.Pic_9_2_Comp_5:
                        case CobolFieldType.Pic_9_9_Comp_5:
                        case CobolFieldType.Pic_S9_2_Comp_5:
                            outParam.Value = Convert.ToInt64(Wrapper.PrepareOutput<Object>(outputBytes, valueDefault));
                            break;
                        case CobolFieldType.Pic_9_6:
                        case CobolFieldType.Pic_9_5:
                        case CobolFieldType.Pic_9_11:
                        case CobolFieldType.Pic_9:
                        case CobolFieldType.Pic_99:
                            valueDefault = System.Text.Encoding.Default.GetString(outputBytes).Split('\0')[0].Trim();
                            outParam.Value = Convert.ToInt64(valueDefault);
                            break;
                        default:
                            outParam.Value = Convert.ToInt64(Wrapper.PrepareOutput<Object>(outputBytes, valueDefault));
                            break;
                    }
                }
                else if (parameters[parameters.Length - 1] is CobolParameter<NativeObject>)
                {
                    CobolParameter<NativeObject> outParam = parameters[parameters.Length - 1] as CobolParameter<NativeObject>;
                    NativeObject valueDefault = new NativeObject();
                    // A NativeObject result is decoded from the bytes and replaces the argument's
                    // Value.
                    outParam.Value = Wrapper.PrepareOutput<NativeObject>(outputBytes, valueDefault);
                }
                else if (parameters[parameters.Length - 1] is CobolClass)
                {
                    CobolClass outParam = parameters[parameters.Length - 1] as CobolClass;
                    NativeObject valueDefault = new NativeObject();
                    // The target CobolClass is redirected to the returned native object, so the
                    // caller's instance now wraps the result.
                    outParam.NativeObject = Wrapper.PrepareOutput<NativeObject>(outputBytes, valueDefault);
                }
                else
                    throw new ArgumentException(string.Format("Der Parametertyp '{0}' wird noch nicht unterstützt.", parameters[parameters.Length - 1].GetType()));
            }
        }

        #endregion

        #region Invocation

        /// <summary>
        /// Calls a method that takes no parameters and returns nothing.
        /// </summary>
        public void Invoke(string methodName)
        {
            this.Invoke(methodName, new object[] { });
        }

        /// <summary>
        /// The number of arguments picks the call form. With none, it is a plain call. With one,
        /// that argument only receives the return value. With more, all but the last are sent as
        /// USING parameters and the last receives the return value. If the wrapped object is not
        /// available, it returns without calling anything, and the arguments keep their old values.
        /// </summary>
        public void Invoke(string methodName, params object[] parameters)
        {
            // Auf Objekt ohne Referenz wird geschissen
            if (!this.NativeObject.IsAvailable)
                return;

            // Stays null on the plain-call path, which is what skips the returning step further
            // down.
            MemoryStream output = null;
            if (parameters.Length == 1)
            {
                // No USING parameters are sent. The returned bytes land in output and are later
                // decoded into the single argument.
                this.NativeObject.Invoke<MemoryStream>(methodName, out output, null);
            }
            else if (parameters.Length > 1)
            {
                // Prepare parameters for COBOL
                Parameter[] usingParameters = CobolClass.PrepareUsingInput(parameters);
                // The returned array has the same length as the USING parameters.
                // PrepareUsingOutput relies on this to map its values back by position.
                Parameter[] returnParameters = this.NativeObject.Invoke<MemoryStream>(methodName, out output, usingParameters);

                // Prepare managed parameters for COBOL
                CobolClass.PrepareUsingOutput(ref parameters, returnParameters);
            }
            else
                this.NativeObject.Invoke(methodName);

            // Prepare managed returning parameter for COBOL
            if (parameters.Length > 0 && output != null)
            {
                // Writes the decoded bytes into the last argument, then releases the stream.
                CobolClass.PrepareReturningOutput(ref parameters, output);
                output.Close();
                output.Dispose();
            }

            // Forces a generation-0 collection after every call, whichever path was taken.
            GC.Collect(0);
        }

        [Obsolete]
        public bool IsNull()
        {
            // True when the wrapped native object is not available.
            return !this.NativeObject.IsAvailable;
        }

        [Obsolete]
        public string Type
        {
            get
            {
                // Returns the text "NULL" for an unavailable object instead of asking the native
                // side.
                if (!this.NativeObject.IsAvailable)
                    return "NULL";

                return this.NativeObject.NativeClass;
            }
        }

        [Obsolete]
        public static bool IsRunning
        {
            // Always reports false.
            get { return false; }
        }

        /// <summary>
        /// Calls a method on a native class, not on an instance, with no parameters.
        /// </summary>
        public static void Invoke(string className, string methodName)
        {
            CobolClass.Invoke(className, methodName, new object[] { });
        }

        /// <summary>
        /// Class-level counterpart of the instance Invoke, with the same argument convention: the
        /// last argument is the returning slot, and only a single argument means "return value
        /// only". The class name is resolved first, and an unknown name throws before any native
        /// call is made.
        /// </summary>
        public static void Invoke(string className, string methodName, params object[] parameters)
        {
            // Throws KeyNotFoundException for an unknown name, so the HasValue check below always
            // holds.
            NativeClass? nativeClass = CobolClass.GetNativeClass(className);
            if (nativeClass.HasValue)
            {
                MemoryStream output = null;
                // A single argument is only a receiver, so no USING parameters are sent.
                if (parameters.Length == 1)
                {
                    Wrapper.Invoke<MemoryStream>(nativeClass.Value, methodName, out output, null);
                }
                else if (parameters.Length > 1)
                {
                    // Prepare parameters for COBOL
                    Parameter[] usingParameters = CobolClass.PrepareUsingInput(parameters);
                    // The values returned here are written back by position through
                    // PrepareUsingOutput.
                    Parameter[] returnParameters = Wrapper.Invoke<MemoryStream>(nativeClass.Value, methodName, out output, usingParameters);

                    // Prepare managed parameters for COBOL
                    CobolClass.PrepareUsingOutput(ref parameters, returnParameters);
                }
                else
                    Wrapper.Invoke(nativeClass.Value, methodName);

                // Prepare managed returning parameter for COBOL
                if (parameters.Length > 0 && output != null)
                {
                    // Decodes into the last argument, then closes the stream.
                    CobolClass.PrepareReturningOutput(ref parameters, output);
                    output.Close();
                    output.Dispose();
                }
            }

            // Runs after every call, as the instance Invoke does.
            GC.Collect(0);
        }

        #endregion

        /// <summary>
        /// Equality depends only on the wrapped native reference. A wrapper of another runtime
        /// type, a subclass included, is never equal, even when it holds the same reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(obj, null))
                return false;

            // Comparing exact runtime types keeps the cast below from returning null.
            if (this.GetType() != obj.GetType())
                return false;

            CobolClass other = obj as CobolClass;

            // Uses == on the Reference values. Two different CobolClass instances are equal when
            // they wrap the same reference.
            return (this.NativeObject.Reference == other.NativeObject.Reference);
        }

        /// <summary>
        /// Matches Equals except for the runtime type check, so == can be true for a subclass
        /// instance where Equals is false.
        /// </summary>
        public static bool operator ==(CobolClass a, CobolClass b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b))
                return true;

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
                return false;

            // Both operands are known to be non-null here, so both NativeObject properties can be
            // read.
            return (a.NativeObject.Reference == b.NativeObject.Reference);
        }

        public static bool operator !=(CobolClass a, CobolClass b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Hashes the same value that Equals compares, so equal instances get equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.NativeObject.Reference.GetHashCode();
        }

        #region conversions

        public static implicit operator CobolParameterBase(CobolClass v)
        {
            // Wraps the native object in a parameter tagged HwndGuihandle. It is marked with that
            // field type whether or not the object is a window.
            return new CobolParameter<NativeObject>(v.NativeObject, CobolFieldType.HwndGuihandle);
        }

        public static implicit operator CobolClass(NativeObject v)
        {
            // Wraps the given object directly, without any native call. A null input still gives a
            // non-null CobolClass that wraps null.
            return new CobolClass() { NativeObject = v };
        }

        public static implicit operator NativeObject(CobolClass v)
        {
            // Unwraps the native object. A null CobolClass makes this conversion throw
            // NullReferenceException.
            return v.NativeObject;
        }

        #endregion
    }
}
