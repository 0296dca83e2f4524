using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Zendania.A03.ManagedWrapper
{
    /// <summary>
    /// The managed facade to the native core: sends messages to its classes and objects, passes
    /// the arguments by reference and turns the RETURNING bytes into .NET values.
    /// </summary>
    public static class Wrapper
    {
        /// <summary>
        /// Stands for "no data" and receives discarded results; it always stays null.
        /// </summary>
        public static object NULLVALUE;

        private static readonly object callLock = new object();

        /// <summary>
        /// The native core the loading program installed; null while no core is loaded.
        /// </summary>
        public static INativeCore Core { get; set; }

        /// <summary>
        /// The native MDI frame window. An empty object until the host sets it, so calls on it
        /// are then silently skipped.
        /// </summary>
        public static NativeObject NativeMdiFrame { get; set; } = new NativeObject();

        public static bool IsObjectReferenceValid(int reference) =>
            Core != null && Core.IsObjectReferenceValid(reference);

        public static string GetClassName(int reference) =>
            Core?.GetClassName(reference) ?? NativeObject.UNAVAILABLE_NATIVECLASS;

        #region Class methods
        public static Parameter[] Invoke(NativeClass nativeClass, string methodName, params Parameter[] parameters)
        {
            Send<object>(nativeClass.ToString(), 0, methodName, parameters);
            return parameters;
        }

        public static Parameter[] Invoke<T>(NativeClass nativeClass, string methodName, out T result, params Parameter[] parameters)
        {
            result = Send<T>(nativeClass.ToString(), 0, methodName, parameters);
            return parameters;
        }

        public static void Invoke(NativeClass nativeClass, string methodName, ref Parameter[] parameters) =>
            Send<object>(nativeClass.ToString(), 0, methodName, parameters);

        public static void Invoke<T>(NativeClass nativeClass, string methodName, ref Parameter[] parameters, out T result) =>
            result = Send<T>(nativeClass.ToString(), 0, methodName, parameters);
        #endregion

        #region Instance methods
        /// <summary>
        /// data is the argument list (Parameter[]), one argument, or null (NULLVALUE) for none.
        /// </summary>
        public static void Invoke<T1, T2>(NativeObject nativeObject, string methodName, ref T1 data, out T2 result)
        {
            object value = data;
            Parameter[] parameters = value as Parameter[] ?? (value == null ? null : new[] { value as Parameter ?? new Parameter(value) });
            result = Send<T2>(nativeObject, methodName, parameters);
            if (value != null && !(value is Parameter[]) && !(value is Parameter))
                data = (T1)parameters[0].Value;
        }

        public static void Invoke(NativeObject nativeObject, string methodName, ref Parameter[] parameters) =>
            Send<object>(nativeObject, methodName, parameters);

        /// <summary>
        /// A message to an object that is not available is skipped: nothing is sent and the
        /// result is empty.
        /// </summary>
        private static T Send<T>(NativeObject nativeObject, string methodName, Parameter[] parameters) =>
            nativeObject != null && nativeObject.IsAvailable
                ? Send<T>(nativeObject.NativeClass, nativeObject.Reference, methodName, parameters)
                : Output<T>(null);
        #endregion

        /// <summary>
        /// Sends one message to the core, one at a time, writes the outputs back into the caller's
        /// parameters and reads the RETURNING item as T.
        /// </summary>
        private static T Send<T>(string className, int reference, string methodName, Parameter[] parameters)
        {
            INativeCore core = Core ?? throw new InvalidOperationException(string.Format("Der native Kern ist nicht geladen ('{0}.{1}').", className, methodName));
            parameters = parameters ?? new Parameter[0];
            object[] sent = parameters.Select(p => p?.NativeValue).ToArray();
            object[] arguments = (object[])sent.Clone();
            byte[] output;
            lock (callLock)
                output = core.Invoke(className, reference, methodName, arguments);
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] != null && !Equals(arguments[i], sent[i]))
                    parameters[i].Receive(arguments[i]);
            }
            return Output<T>(output);
        }

        /// <summary>
        /// The RETURNING item as T. Without one: an empty native object, an empty text or an empty
        /// stream, never null; a result asked for as object is dropped (it would land in NULLVALUE).
        /// </summary>
        private static T Output<T>(byte[] output)
        {
            if (typeof(T) == typeof(object))
                return default(T);
            object empty = typeof(T) == typeof(NativeObject) ? new NativeObject()
                : typeof(T) == typeof(string) ? string.Empty
                : typeof(T) == typeof(MemoryStream) ? new MemoryStream()
                : (object)default(T);
            return PrepareOutput(output, (T)empty);
        }

        /// <summary>
        /// Reads RETURNING bytes as T, or as the runtime type of defaultValue when T is object.
        /// Numbers are little-endian binary (COMP-5), shorter items are zero-extended; text is
        /// ANSI up to the first NUL; native objects, dates and other structures come in their
        /// native layout. No bytes give defaultValue.
        /// </summary>
        public static T PrepareOutput<T>(byte[] output, T defaultValue)
        {
            Type type = typeof(T) == typeof(object) && defaultValue != null ? defaultValue.GetType() : typeof(T);
            if (output == null || output.Length == 0 || type == typeof(object))
                return defaultValue;
            if (type == typeof(string))
                return (T)(object)Encoding.Default.GetString(output).Split('\0')[0];
            if (type == typeof(MemoryStream))
                return (T)(object)new MemoryStream(output);
            if (type == typeof(NativeObject))
                return (T)(object)(NativeObject)PrepareOutput(output, 0);
            if (type == typeof(bool))
                return (T)(object)(output[0] != 0);

            byte[] buffer = new byte[Math.Max(8, type.IsValueType ? Marshal.SizeOf(type) : 0)];
            Array.Copy(output, buffer, Math.Min(output.Length, buffer.Length));
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte: return (T)(object)buffer[0];
                case TypeCode.SByte: return (T)(object)(sbyte)buffer[0];
                case TypeCode.Int16: return (T)(object)BitConverter.ToInt16(buffer, 0);
                case TypeCode.UInt16: return (T)(object)BitConverter.ToUInt16(buffer, 0);
                case TypeCode.Int32: return (T)(object)BitConverter.ToInt32(buffer, 0);
                case TypeCode.UInt32: return (T)(object)BitConverter.ToUInt32(buffer, 0);
                case TypeCode.Int64: return (T)(object)BitConverter.ToInt64(buffer, 0);
                case TypeCode.UInt64: return (T)(object)BitConverter.ToUInt64(buffer, 0);
            }
            if (type == typeof(IntPtr))
                return (T)(object)new IntPtr(BitConverter.ToInt64(buffer, 0));
            if (!type.IsValueType)
                throw new ArgumentException(string.Format("Der Rückgabetyp '{0}' wird nicht unterstützt.", type));

            GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), type);
            }
            finally
            {
                pinned.Free();
            }
        }
    }
}
