// Stand-in for the native COBOL core of the desktop program (not the real core): the business
// layer, data files, dongle and GUI behind Zendania.A03.ManagedWrapper.Wrapper, which can't run
// here. It keeps native objects as handles, answers messages from a table that its caller fills
// and writes the outputs into the arguments. Nothing else is invented: a message without an entry
// returns nothing. Every licence or dongle question is answered with "none".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Zendania.A03.ManagedWrapper;

namespace NativeHost
{
    /// <summary>
    /// Installed with <c>Wrapper.Core = new CoreStandIn();</c>, filled with
    /// <see cref="Answer"/>.
    /// </summary>
    public sealed class CoreStandIn : INativeCore
    {
        private static readonly string[] LicenceClasses = { "ClassLiz", "BWebW", "_C1241_CSchutzProUnternehmen" };
        private static readonly string[] LicenceMethods = { "istZENDANIAStecker", "GetSteckerNr" };
        private static readonly string[] ReleaseMethods = { "Finalize", "deepFinalize" };

        private readonly Dictionary<string, Entry> answers = new Dictionary<string, Entry>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<int, string> objects = new Dictionary<int, string>();
        private readonly Dictionary<int, List<IntPtr>> fields = new Dictionary<int, List<IntPtr>>();
        private int lastReference;

        /// <summary>
        /// Fills the table: the message methodName to className (a NativeClass member name; for an
        /// instance method the class of the object) returns returning, and writes each non-null
        /// output into the argument at the same position. Method names match without regard to
        /// case. Answers may be numbers, bool, text, structures (Date, Time, records), a handle
        /// (int), <see cref="NewObject"/> or <see cref="Field"/>.
        /// </summary>
        public void Answer(string className, string methodName, object returning, params object[] outputs)
        {
            lock (objects)
                answers[className + "." + methodName] = new Entry { Returning = returning, Outputs = outputs ?? new object[0] };
        }

        /// <summary>
        /// An answer that creates a new object of className each time it is given.
        /// </summary>
        public static object NewObject(string className) => new NewObjectAnswer { ClassName = className };

        /// <summary>
        /// An answer that returns the address of an ANSI field in the core's memory (as GetFeld
        /// does); the memory belongs to the object asked and is freed when it is finalized.
        /// </summary>
        public static object Field(string text) => new FieldAnswer { Text = text };

        /// <summary>
        /// Creates an object of className and returns its handle.
        /// </summary>
        public int Create(string className)
        {
            lock (objects)
            {
                objects[++lastReference] = className;
                return lastReference;
            }
        }

        public bool IsObjectReferenceValid(int reference)
        {
            lock (objects)
                return objects.ContainsKey(reference);
        }

        public string GetClassName(int reference)
        {
            lock (objects)
                return objects.TryGetValue(reference, out string className) ? className : null;
        }

        public byte[] Invoke(string className, int reference, string methodName, object[] arguments)
        {
            lock (objects)
            {
                if (reference != 0 && !objects.ContainsKey(reference))
                    return null;
                if (ReleaseMethods.Contains(methodName, StringComparer.OrdinalIgnoreCase))
                {
                    Release(reference);
                    return null;
                }
                if (LicenceClasses.Contains(className, StringComparer.OrdinalIgnoreCase) || LicenceMethods.Contains(methodName, StringComparer.OrdinalIgnoreCase))
                    return null;
                if (!answers.TryGetValue(className + "." + methodName, out Entry entry))
                    return null;

                for (int i = 0; i < entry.Outputs.Length && i < arguments.Length; i++)
                {
                    if (entry.Outputs[i] != null)
                        arguments[i] = Resolve(entry.Outputs[i], reference);
                }
                return Encode(Resolve(entry.Returning, reference));
            }
        }

        private object Resolve(object answer, int reference)
        {
            if (answer is NewObjectAnswer newObject)
                return Create(newObject.ClassName);
            if (!(answer is FieldAnswer field))
                return answer;

            byte[] text = Encoding.Default.GetBytes(field.Text + "\0");
            IntPtr memory = Marshal.AllocHGlobal(text.Length);
            Marshal.Copy(text, 0, memory, text.Length);
            if (!fields.ContainsKey(reference))
                fields[reference] = new List<IntPtr>();
            fields[reference].Add(memory);
            return memory;
        }

        private void Release(int reference)
        {
            if (reference == 0)
                return;
            objects.Remove(reference);
            if (fields.TryGetValue(reference, out List<IntPtr> memory))
                memory.ForEach(Marshal.FreeHGlobal);
            fields.Remove(reference);
        }

        /// <summary>
        /// The RETURNING item's bytes as the wrapper reads them: binary numbers little-endian,
        /// text in ANSI, structures in their native layout.
        /// </summary>
        private static byte[] Encode(object value)
        {
            switch (value)
            {
                case null: return null;
                case bool b: return new[] { (byte)(b ? 1 : 0) };
                case byte b: return new[] { b };
                case sbyte b: return new[] { (byte)b };
                case short n: return BitConverter.GetBytes(n);
                case ushort n: return BitConverter.GetBytes(n);
                case int n: return BitConverter.GetBytes(n);
                case uint n: return BitConverter.GetBytes(n);
                case long n: return BitConverter.GetBytes(n);
                case IntPtr p: return BitConverter.GetBytes(p.ToInt64());
                case string s: return Encoding.Default.GetBytes(s);
                case char[] c: return Encoding.Default.GetBytes(c);
            }
            byte[] bytes = new byte[Marshal.SizeOf(value)];
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(value, buffer, false);
                Marshal.Copy(buffer, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return bytes;
        }

        private sealed class Entry
        {
            public object Returning;
            public object[] Outputs;
        }

        private sealed class NewObjectAnswer
        {
            public string ClassName;
        }

        private sealed class FieldAnswer
        {
            public string Text;
        }
    }
}
