/*
 * Forwards calls to entry points of one unmanaged library through a single gate. StartCobDll opens
 * the gate and runs the library's start routine, EndCobDll closes it, and while it is closed each
 * RunCobMethode overload returns without calling the library. One overload takes a packed object
 * array and picks the entry point from its length; the others each map directly onto one entry.
 * Every call holds threadLock and raises cobAufrufLaeuft around the native call, and results come
 * back only through the StringBuilder buffers.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Zendania.A03.Framework.Interop
{
    /// <summary>
    /// Wrapper class for Cobol methods.
    /// </summary>
    [Obsolete("Verwenden Sie stattdessen das Assembly Zendania.A03.ManagedWrapper.")]
    class CobolMethodLibrary
    {
        // DllImports
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode0Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode0Para(StringBuilder className, ref int methodType, StringBuilder methodName);

        /// <summary>
        /// The DLL is looked up in the folder of this assembly first, not in the process's current
        /// directory. With CharSet.Ansi, each
        /// StringBuilder is passed as text in the system ANSI code page. The library can write back
        /// into it up to its Capacity, and text that does not fit the code page is changed on the
        /// way.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethodeRPara"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethodeRPara(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Same search path and marshalling as the entry above. Arguments go in this order: class
        /// name, method type, method name, each using buffer followed by its field type, and the
        /// returning buffer with its field type last.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode1Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode1Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter, ref int usingParameterFieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Two using pairs come before the returning pair; the object-array dispatcher reaches this
        /// entry for arrays of length 9.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode2Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode2Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Three using pairs; the dispatcher reaches this entry for arrays of length 11.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode3Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode3Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder usingParameter3, ref int usingParameter3FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Four using pairs; the dispatcher reaches this entry for arrays of length 13.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode4Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode4Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder usingParameter3, ref int usingParameter3FieldType, StringBuilder usingParameter4, ref int usingParameter4FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Five using pairs; the dispatcher reaches this entry for arrays of length 15.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode5Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode5Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder usingParameter3, ref int usingParameter3FieldType, StringBuilder usingParameter4, ref int usingParameter4FieldType, StringBuilder usingParameter5, ref int usingParameter5FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Ten using pairs. No entry is declared for six to nine, and the object-array dispatcher
        /// reaches this one only for length 25.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode10Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode10Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder usingParameter3, ref int usingParameter3FieldType, StringBuilder usingParameter4, ref int usingParameter4FieldType, StringBuilder usingParameter5, ref int usingParameter5FieldType, StringBuilder usingParameter6, ref int usingParameter6FieldType, StringBuilder usingParameter7, ref int usingParameter7FieldType, StringBuilder usingParameter8, ref int usingParameter8FieldType, StringBuilder usingParameter9, ref int usingParameter9FieldType, StringBuilder usingParameter10, ref int usingParameter10FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Fifteen using pairs, the widest entry; the dispatcher reaches it for arrays of length
        /// 35.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "runMethode15Para"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void RunMethode15Para(StringBuilder className, ref int methodType, StringBuilder methodName, StringBuilder usingParameter1, ref int usingParameter1FieldType, StringBuilder usingParameter2, ref int usingParameter2FieldType, StringBuilder usingParameter3, ref int usingParameter3FieldType, StringBuilder usingParameter4, ref int usingParameter4FieldType, StringBuilder usingParameter5, ref int usingParameter5FieldType, StringBuilder usingParameter6, ref int usingParameter6FieldType, StringBuilder usingParameter7, ref int usingParameter7FieldType, StringBuilder usingParameter8, ref int usingParameter8FieldType, StringBuilder usingParameter9, ref int usingParameter9FieldType, StringBuilder usingParameter10, ref int usingParameter10FieldType, StringBuilder usingParameter11, ref int usingParameter11FieldType, StringBuilder usingParameter12, ref int usingParameter12FieldType, StringBuilder usingParameter13, ref int usingParameter13FieldType, StringBuilder usingParameter14, ref int usingParameter14FieldType, StringBuilder usingParameter15, ref int usingParameter15FieldType, StringBuilder returningParameter, ref int returningParameterFieldType);

        /// <summary>
        /// Takes and returns nothing; StartCobDll calls it when it opens the gate.
        /// </summary>
        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "startActions"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void StartActions();

        [DllImport("mdvbcblb.dll", CharSet = CharSet.Ansi, EntryPoint = "endActions"), DefaultDllImportSearchPaths(DllImportSearchPath.AssemblyDirectory)]
        static extern void EndActions();

        /// <summary>
        /// Busy flag, true while a native call started by one of the RunCobMethode overloads is
        /// running. In this class it is set and cleared only inside threadLock. It is internal, so
        /// other code in the assembly can also read or set it, and while it stays true every
        /// overload keeps waiting before its call.
        /// </summary>
        internal static bool cobAufrufLaeuft = false;

        /// <summary>
        /// Gate checked at the start of each RunCobMethode overload. It is false until StartCobDll
        /// runs and false again after EndCobDll. While it is false, calls do nothing and the
        /// caller's buffers keep their contents.
        /// </summary>
        private static bool cobolCallLegal = false;

        /// <summary>
        /// One monitor shared by every overload, so the object-array dispatcher and the typed
        /// overloads exclude each other as well as themselves.
        /// </summary>
        private static object threadLock = new object();

        /// <summary>
        /// Opens the gate before calling StartActions. If the native start routine throws, for
        /// example DllNotFoundException when the library cannot be found, the gate stays open.
        /// Later calls then go on to the library's entry points.
        /// </summary>
        internal static void StartCobDll()
        {
            cobolCallLegal = true;
            StartActions();
        }

        /// <summary>
        /// Only closes the gate and makes no call into the library. The gate is checked before the
        /// lock is taken, so a call in another thread that has already passed the check still runs
        /// to its end.
        /// </summary>
        internal static void EndCobDll()
        {
            cobolCallLegal = false;
        }

        /// <summary>
        /// Dispatcher for a packed argument list; its single object parameter matches the
        /// ParameterizedThreadStart delegate shape. Indexes 0 to 2 hold class name, method type and
        /// method name, and 3 and 4 hold the returning buffer and its field type. Each using buffer
        /// and its field type follow in pairs from index 5. The array length picks the entry point.
        /// </summary>
        internal static void RunCobMethode(object args)
        {
            // The gate is checked before any cast, so while the gate is closed the array is never
            // inspected.
            if (cobolCallLegal)
            {
                // args must be an object[] with at least three elements, otherwise the cast or the
                // read at index 2 throws. Index 1 must hold a boxed int exactly; a boxed long or
                // short throws InvalidCastException on unboxing.
                object[] param = (object[])args;
                StringBuilder className = (StringBuilder)param[0];
                int methodType = (int)param[1];
                StringBuilder methodName = (StringBuilder)param[2];
                // Slots the array does not supply stay null with field type 0. They are never
                // passed on, because each entry point receives only the slots that its length
                // covers.
                StringBuilder returningParameter = null;
                int returningParameterFieldType = 0;
                StringBuilder usingParameter1 = null;
                int usingParameter1FieldType = 0;
                StringBuilder usingParameter2 = null;
                int usingParameter2FieldType = 0;
                StringBuilder usingParameter3 = null;
                int usingParameter3FieldType = 0;
                StringBuilder usingParameter4 = null;
                int usingParameter4FieldType = 0;
                StringBuilder usingParameter5 = null;
                int usingParameter5FieldType = 0;
                StringBuilder usingParameter6 = null;
                int usingParameter6FieldType = 0;
                StringBuilder usingParameter7 = null;
                int usingParameter7FieldType = 0;
                StringBuilder usingParameter8 = null;
                int usingParameter8FieldType = 0;
                StringBuilder usingParameter9 = null;
                int usingParameter9FieldType = 0;
                StringBuilder usingParameter10 = null;
                int usingParameter10FieldType = 0;
                StringBuilder usingParameter11 = null;
                int usingParameter11FieldType = 0;
                StringBuilder usingParameter12 = null;
                int usingParameter12FieldType = 0;
                StringBuilder usingParameter13 = null;
                int usingParameter13FieldType = 0;
                StringBuilder usingParameter14 = null;
                int usingParameter14FieldType = 0;
                StringBuilder usingParameter15 = null;
                int usingParameter15FieldType = 0;

                // Unpacking is cumulative: every block whose threshold the length reaches is
                // filled. For length 9 the blocks at 5, 7 and 9 run, which gives the returning
                // pair plus using pairs one and two.
                if (param.Length >= 5)
                {
                    // Odd indexes must hold a StringBuilder or null and even indexes a boxed int;
                    // anything else throws InvalidCastException here, before the lock is taken.
                    returningParameter = (StringBuilder)param[3];
                    returningParameterFieldType = (int)param[4];
                }
                if (param.Length >= 7)
                {
                    usingParameter1 = (StringBuilder)param[5];
                    usingParameter1FieldType = (int)param[6];
                }
                if (param.Length >= 9)
                {
                    usingParameter2 = (StringBuilder)param[7];
                    usingParameter2FieldType = (int)param[8];
                }
                if (param.Length >= 11)
                {
                    usingParameter3 = (StringBuilder)param[9];
                    usingParameter3FieldType = (int)param[10];
                }
                if (param.Length >= 13)
                {
                    usingParameter4 = (StringBuilder)param[11];
                    usingParameter4FieldType = (int)param[12];
                }
                if (param.Length >= 15)
                {
                    usingParameter5 = (StringBuilder)param[13];
                    usingParameter5FieldType = (int)param[14];
                }
                // Pairs six to ten are read together because the next entry after five arguments
                // takes ten. The threshold 25 is 15 plus five pairs of two elements.
                if (param.Length >= 25)
                {
                    usingParameter6 = (StringBuilder)param[15];
                    usingParameter6FieldType = (int)param[16];
                    usingParameter7 = (StringBuilder)param[17];
                    usingParameter7FieldType = (int)param[18];
                    usingParameter8 = (StringBuilder)param[19];
                    usingParameter8FieldType = (int)param[20];
                    usingParameter9 = (StringBuilder)param[21];
                    usingParameter9FieldType = (int)param[22];
                    usingParameter10 = (StringBuilder)param[23];
                    usingParameter10FieldType = (int)param[24];
                }
                // In the same way, 35 is 25 plus five more pairs, which covers using pairs eleven
                // to fifteen.
                if (param.Length >= 35)
                {
                    usingParameter11 = (StringBuilder)param[25];
                    usingParameter11FieldType = (int)param[26];
                    usingParameter12 = (StringBuilder)param[27];
                    usingParameter12FieldType = (int)param[28];
                    usingParameter13 = (StringBuilder)param[29];
                    usingParameter13FieldType = (int)param[30];
                    usingParameter14 = (StringBuilder)param[31];
                    usingParameter14FieldType = (int)param[32];
                    usingParameter15 = (StringBuilder)param[33];
                    usingParameter15FieldType = (int)param[34];
                }

                // Unpacking happens outside the lock; only the wait, the flag handling and the
                // native call are serialized.
                lock (threadLock)
                {
                    // Waits while the busy flag is set. The lock stays held during the wait, so
                    // other callers queue on the monitor rather than in this loop.
                    while (cobAufrufLaeuft)
                    {
                    };
                    // Raised inside the lock before the call, so any code reading the flag sees
                    // the library as busy.
                    cobAufrufLaeuft = true;
                    // The finally block clears the flag even if the call throws, for example
                    // EntryPointNotFoundException or DllNotFoundException from the import. A
                    // failed call therefore does not leave later callers waiting.
                    try
                    {
                        // Only exact lengths are dispatched. For example, length 20 fills the
                        // returning pair and using pairs one to five, matches none of the lengths
                        // below, and ends in the no-parameter entry. Length 3 also ends there.
                        if (param.Length == 5)
                        {
                            // Method type and field types go by reference to locals, so any value
                            // the library writes into them is dropped. Only text written into the
                            // StringBuilder objects reaches the caller, who holds the same
                            // instances in the array.
                            RunMethodeRPara(className, ref methodType, methodName, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 7)
                        {
                            RunMethode1Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 9)
                        {
                            RunMethode2Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 11)
                        {
                            RunMethode3Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 13)
                        {
                            RunMethode4Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 15)
                        {
                            RunMethode5Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 25)
                        {
                            // The ten-pair entry receives using pairs one to ten in order, each
                            // buffer followed by its field type, with the returning pair last.
                            RunMethode10Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, usingParameter6, ref usingParameter6FieldType, usingParameter7, ref usingParameter7FieldType, usingParameter8, ref usingParameter8FieldType, usingParameter9, ref usingParameter9FieldType, usingParameter10, ref usingParameter10FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else if (param.Length == 35)
                        {
                            RunMethode15Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, usingParameter6, ref usingParameter6FieldType, usingParameter7, ref usingParameter7FieldType, usingParameter8, ref usingParameter8FieldType, usingParameter9, ref usingParameter9FieldType, usingParameter10, ref usingParameter10FieldType, usingParameter11, ref usingParameter11FieldType, usingParameter12, ref usingParameter12FieldType, usingParameter13, ref usingParameter13FieldType, usingParameter14, ref usingParameter14FieldType, usingParameter15, ref usingParameter15FieldType, returningParameter, ref returningParameterFieldType);
                        }
                        else
                        {
                            // Fallback for length 3 and for every length not listed above. Any
                            // returning and using buffers that were unpacked are not passed.
                            RunMethode0Para(className, ref methodType, methodName);
                        }
                    }
                    finally
                    {
                        // The flag is cleared however the native call ends.
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Typed overload with no returning buffer, calling the no-parameter entry. It follows the
        /// same gate, lock and busy-flag sequence as the dispatcher.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName)
        {
            // With the gate closed this returns at once and makes no call.
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        // methodType is a by-value copy, so the caller does not see anything the
                        // library writes back through the reference.
                        RunMethode0Para(className, ref methodType, methodName);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Overload for the returning-only entry. The result is read from returningParameter after
        /// this returns, so set its Capacity for the longest value expected before calling.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        // returningParameterFieldType is a local copy here, so the library's write
                        // to it is not passed back to the caller.
                        RunMethodeRPara(className, ref methodType, methodName, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// One using pair, then the returning pair. This order matches the runMethode1Para entry,
        /// not the dispatcher's array layout, where the returning pair comes before the using
        /// pairs.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter, int usingParameterFieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode1Para(className, ref methodType, methodName, usingParameter, ref usingParameterFieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Two using pairs. Each overload wraps exactly one entry point in the same gate check,
        /// lock, wait on the busy flag and finally block, so any change to that sequence has to be
        /// made in every overload and in the dispatcher.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode2Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Three using pairs forwarded to runMethode3Para; the same call as the dispatcher with an
        /// array of length 11.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder usingParameter3, int usingParameter3FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode3Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Four using pairs; the same call as the dispatcher with an array of length 13.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder usingParameter3, int usingParameter3FieldType, StringBuilder usingParameter4, int usingParameter4FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode4Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Five using pairs; the same call as the dispatcher with an array of length 15.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder usingParameter3, int usingParameter3FieldType, StringBuilder usingParameter4, int usingParameter4FieldType, StringBuilder usingParameter5, int usingParameter5FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode5Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Ten using pairs. There is no overload for six to nine, just as there is no entry point
        /// for them.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder usingParameter3, int usingParameter3FieldType, StringBuilder usingParameter4, int usingParameter4FieldType, StringBuilder usingParameter5, int usingParameter5FieldType, StringBuilder usingParameter6, int usingParameter6FieldType, StringBuilder usingParameter7, int usingParameter7FieldType, StringBuilder usingParameter8, int usingParameter8FieldType, StringBuilder usingParameter9, int usingParameter9FieldType, StringBuilder usingParameter10, int usingParameter10FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {
                        
                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode10Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, usingParameter6, ref usingParameter6FieldType, usingParameter7, ref usingParameter7FieldType, usingParameter8, ref usingParameter8FieldType, usingParameter9, ref usingParameter9FieldType, usingParameter10, ref usingParameter10FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fifteen using pairs, the widest form; the same call as the dispatcher with an array of
        /// length 35.
        /// </summary>
        internal static void RunCobMethode(StringBuilder className, int methodType, StringBuilder methodName, StringBuilder usingParameter1, int usingParameter1FieldType, StringBuilder usingParameter2, int usingParameter2FieldType, StringBuilder usingParameter3, int usingParameter3FieldType, StringBuilder usingParameter4, int usingParameter4FieldType, StringBuilder usingParameter5, int usingParameter5FieldType, StringBuilder usingParameter6, int usingParameter6FieldType, StringBuilder usingParameter7, int usingParameter7FieldType, StringBuilder usingParameter8, int usingParameter8FieldType, StringBuilder usingParameter9, int usingParameter9FieldType, StringBuilder usingParameter10, int usingParameter10FieldType, StringBuilder usingParameter11, int usingParameter11FieldType, StringBuilder usingParameter12, int usingParameter12FieldType, StringBuilder usingParameter13, int usingParameter13FieldType, StringBuilder usingParameter14, int usingParameter14FieldType, StringBuilder usingParameter15, int usingParameter15FieldType, StringBuilder returningParameter, int returningParameterFieldType)
        {
            if (cobolCallLegal)
            {
                lock (threadLock)
                {
                    while (cobAufrufLaeuft)
                    {

                    };
                    cobAufrufLaeuft = true;
                    try
                    {
                        RunMethode15Para(className, ref methodType, methodName, usingParameter1, ref usingParameter1FieldType, usingParameter2, ref usingParameter2FieldType, usingParameter3, ref usingParameter3FieldType, usingParameter4, ref usingParameter4FieldType, usingParameter5, ref usingParameter5FieldType, usingParameter6, ref usingParameter6FieldType, usingParameter7, ref usingParameter7FieldType, usingParameter8, ref usingParameter8FieldType, usingParameter9, ref usingParameter9FieldType, usingParameter10, ref usingParameter10FieldType, usingParameter11, ref usingParameter11FieldType, usingParameter12, ref usingParameter12FieldType, usingParameter13, ref usingParameter13FieldType, usingParameter14, ref usingParameter14FieldType, usingParameter15, ref usingParameter15FieldType, returningParameter, ref returningParameterFieldType);
                    }
                    finally
                    {
                        // Cleared in finally as in every overload, so the next caller's wait loop
                        // ends even after a failed call.
                        cobAufrufLaeuft = false;
                    }
                }
            }
        }
    }
}
