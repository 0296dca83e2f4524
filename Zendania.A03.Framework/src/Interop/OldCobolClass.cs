/*
 * Wraps object references held by a COBOL runtime and forwards constructor calls, class-method
 * calls and instance-method calls to CobolMethodLibrary.RunCobMethode. Each forwarding call copies
 * the method name, and for class calls also the class name, into a StringBuilder of capacity 512.
 * It passes every argument as a pair: its ValueCobolPrepared buffer and its CobolField cast to
 * int. The call runs directly, or, when the shared static cobDllContext is set, the same values
 * are packed into an object array and dispatched synchronously through that
 * SynchronizationContext. An object's identity is the text in its own buffer: constructors let the
 * runtime write a reference there, and Type, IsNull and Equals read it back, treating a leading
 * 'N' as the null reference.
 */
using System;
using System.Text;

namespace Zendania.A03.Framework.Interop
{
    /// <summary>
    /// Derives from CobolParameterBase, so an instance can itself be handed to any Invoke overload
    /// as a using or returning parameter. In that case its buffer and its ObjectReference field
    /// type travel like any other argument pair.
    /// </summary>
    public class OldCobolClass : CobolParameterBase
    {
        /// <summary>
        /// Goes in the second argument of RunCobMethode whenever the first argument is a class
        /// name, as in the static Invoke overloads, the constructors and the static constructor.
        /// </summary>
        private const int ClassMethodId = 0;
        /// <summary>
        /// Goes in the second argument of RunCobMethode in the instance overloads, where the first
        /// argument is this object's own buffer instead of a class name.
        /// </summary>
        private const int InstanceMethodId = 1;
        /// <summary>
        /// Field id sent next to this object's own buffer in every constructor call that asks the
        /// runtime for a new reference.
        /// </summary>
        private const int ObjectReferenceFieldId = 14;
        /// <summary>
        /// Text the default constructor stores, that constructors compare the first four buffer
        /// characters against, and that Type reports. IsNull and Equals look only at a leading 'N',
        /// not at the full text.
        /// </summary>
        private const string CobolNull = "NULL";

        #region Fields
        /// <summary>
        /// Backing store for GuiHandle, static and therefore shared by every thread and instance.
        /// The only assignment in this class is GuiHandle's internal setter.
        /// </summary>
        private static OldCobolClass guiHandle = null;
        private static StringBuilder cobolNullSB = new StringBuilder(CobolNull, 512);
        /// <summary>
        /// One shared, empty filler buffer, sent with field id 0. It pads calls that carry six to
        /// nine using parameters so that the direct call always has ten using slots in front of the
        /// returning or object buffer. The same instance is reused by every such call, whatever the
        /// object or thread.
        /// </summary>
        private static StringBuilder nullStream = new StringBuilder(512);
        /// <summary>
        /// While null, every call runs RunCobMethode on the calling thread. Once set, each call is
        /// handed to this context with Send, which waits until the delegate has run, so the buffers
        /// hold their results when the call returns. The field is public and static, so assigning
        /// it switches all instances and all static calls at once.
        /// </summary>
        public static System.Threading.SynchronizationContext cobDllContext;
        #endregion

        /// <summary>
        /// Runs once, before the first use of any member of the type. Reading or writing
        /// cobDllContext also counts as a use, so it triggers this constructor first. Because
        /// cobDllContext has no initializer, the three calls below always run directly on the
        /// thread that first touches the type. An exception escaping here makes every later use of
        /// the type throw TypeInitializationException.
        /// </summary>
        static OldCobolClass()
        {
            // StartCobDll comes first so the runtime is started before the two class-method calls
            // below are made through RunCobMethode.
            CobolMethodLibrary.StartCobDll();
            // Uses the overload with only a returning parameter, a fresh CobolParameter<int> of
            // type Pic_X_1_Comp_5. The object is not kept, so whatever is written into it is never
            // read here.
            Invoke("mrenva", "checkUmgebungsvariable", new CobolParameter<int>(CobolFieldType.Pic_X_1_Comp_5));
            // A parameterless class-method call made through the two-string Invoke overload.
            Invoke("Produktverzeichnis", "DotNetVersion");
        }
        #region Constructors

        /// <summary>
        /// Returned by the CobolField override. When this object is an argument, the overloads cast
        /// it to int and send it beside the object's buffer.
        /// </summary>
        CobolFieldType cobolField = CobolFieldType.ObjectReference;
        /// <summary>
        /// Cached name reported by Type. It stays "NULL" until a class-name constructor sees a
        /// non-null reference and stores className, or the internal constructor stores "UNKNOWN".
        /// The Type getter may later overwrite it.
        /// </summary>
        string type = CobolNull;

        /// <summary>
        /// Makes a wrapper without calling the runtime. IsNull is true and Type reports "NULL"
        /// until something writes a reference into the buffer, for example by passing this object
        /// as a returning parameter.
        /// </summary>
        public OldCobolClass()
        {
            // A new builder per instance, so the buffer of one object is never the buffer of
            // another.
            this.ValueCobolPrepared = new StringBuilder(CobolNull, 512);
        }
        /// <summary>
        /// Calls the class method constructorMethod on className, and the runtime writes the
        /// resulting reference into this object's buffer. Afterwards the buffer length is set to
        /// 257 characters (the overloads with using parameters use 9). type takes className only
        /// when the first four characters are not "NULL".
        /// </summary>
        public OldCobolClass(string className, string constructorMethod)
        {
            // Names travel as StringBuilders with an initial capacity of 512. A longer name still
            // fits, because the builder grows to hold the whole string.
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // Both branches send the same values in different orders. The direct call puts this
            // object's buffer and field id last, while the context array puts them right after the
            // method name.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 257;
            // Length was set just above, so ToString(0, 4) stays inside the buffer. A longer
            // Length pads with '\0' characters and a shorter one cuts the text. For example, a
            // buffer reading "NULL..." leaves type at "NULL", and any other first four characters
            // set type to className.
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }
        /// <summary>
        /// Same flow as the two-string constructor, with one using argument sent as its buffer and
        /// field-id pair. The result buffer is then cut or padded to 9 characters before the null
        /// test.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // In the direct call the using pair comes before this object's buffer. In the context
            // array the object's buffer and field id come first after the method name, and the
            // using pair follows.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            // Reads characters 0 to 3 of the 9-character buffer. Any first four characters other
            // than "NULL" count as a created object and record className.
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }
        /// <summary>
        /// Two using arguments, sent in the order given. Below six arguments no filler pairs are
        /// added, so the direct call here has exactly two using pairs before this object's buffer.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // Example, direct: class name, 0, method name, p1 buffer, p1 field, p2 buffer, p2
            // field, own buffer, 14. The context array holds the same values with own buffer and
            // 14 moved to just after the method name.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Three using arguments, still without filler pairs; otherwise identical to the
        /// two-argument constructor.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Four using arguments, sent in order with no filler pairs.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Five using arguments, the largest count a constructor sends without filler pairs.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// From six using arguments upward, filler pairs of nullStream and 0 are added. Here there
        /// are four, so the direct call carries 6 real plus 4 filler = 10 using slots before this
        /// object's buffer.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // The four filler pairs sit between the last real using pair and this object's buffer.
            // In the context array they come at the very end, after the object's buffer has
            // already been placed behind the method name.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0 });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Seven using arguments plus three filler pairs, which again fills ten using slots.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // Filler count works out to 10 minus 7 = 3 nullStream pairs, placed after
            // usingParameter7 in both branches.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0 });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Eight using arguments plus two filler pairs, so ten slots in total.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0 });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Nine using arguments plus one filler pair, so ten slots in total.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0 });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Ten using arguments fill all ten slots themselves, so no filler pairs are sent.
        /// </summary>
        public OldCobolClass(string className, string constructorMethod, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9, CobolParameterBase usingParameter10)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(constructorMethod, 512);

            // Ten real pairs, then this object's buffer and 14 in the direct call. The context
            // array has the object's pair after the method name and the ten using pairs after it.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField, this.ValueCobolPrepared, ObjectReferenceFieldId);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, this.ValueCobolPrepared, ObjectReferenceFieldId, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField });
            //check if the returned object is NULL, otherwise set type
            this.ValueCobolPrepared.Length = 9;
            if (this.ValueCobolPrepared.ToString(0, 4) != CobolNull)
                this.type = className;
        }

        /// <summary>
        /// Wraps a buffer that already holds a reference, without calling the runtime. The builder
        /// is stored, not copied, so later writes through objectId show up in this object and the
        /// other way round.
        /// </summary>
        internal OldCobolClass(StringBuilder objectId)
        {
            ValueCobolPrepared = objectId;
            // Marked "UNKNOWN" rather than "NULL". The Type getter therefore keeps "UNKNOWN" while
            // the first character is not 'N', and switches to "NULL" when it is.
            this.type = "UNKNOWN";
        }
        #endregion

        #region Property
        /// <summary>
        /// Read from CobolMethodLibrary.cobAufrufLaeuft on every access; nothing in this class
        /// writes it.
        /// </summary>
        public static bool IsRunning => CobolMethodLibrary.cobAufrufLaeuft;

        /// <summary>
        /// Static, so one handle is shared by all callers. Anyone can read it, but only code inside
        /// this assembly can set it.
        /// </summary>
        public static OldCobolClass GuiHandle { get => guiHandle; internal set => guiHandle = value; }

        /// <summary>
        /// Computes the reported name from both the cached type and the buffer's first character,
        /// and stores what it reports, so a read can change the next read's starting point.
        /// </summary>
        public string Type
        {
            get
            {
                // Indexing at 0 needs a non-empty buffer, otherwise the indexer throws
                // IndexOutOfRangeException. Example: a default-constructed object whose buffer the
                // runtime has since filled with a reference not starting with 'N' still has type
                // "NULL", so it becomes "UNKNOWN"; no class name is recovered.
                if (this.type == CobolNull && ValueCobolPrepared[0] != 'N')
                    this.type = "UNKNOWN";
                // Runs after the check above, so a leading 'N' always wins. An object created with
                // className reports, and caches, "NULL" once its buffer starts with 'N'. If the
                // buffer later changes to a non-'N' value, the next read reports "UNKNOWN", not
                // className.
                if (ValueCobolPrepared[0] == 'N')
                    this.type = CobolNull;
                return this.type;
            }
        }
        /// <summary>
        /// Hands out the ObjectReference value held in cobolField. Every Invoke overload casts it
        /// to int when this object is one of its arguments.
        /// </summary>
        internal override CobolFieldType CobolField => cobolField;

        #endregion
        #region ClassMethods

        /// <summary>
        /// Invoke a ClassMethod defined in UCOB
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        public static void Invoke(string className, string methodName)
        {
            // Only the class name, ClassMethodId and method name are sent. No buffer goes with
            // them, so nothing can come back to the caller.
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // With a context set, the three values travel as one object array and this thread
            // waits on Send until the call has run.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with one returning variable
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase returningParameter)
        {
            // The returning parameter's own buffer is handed over, so the result ends up in
            // returningParameter.ValueCobolPrepared. The method itself returns nothing.
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // A single pair of returning buffer and field id. With no using pairs, both branches
            // happen to send the values in the same order.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with one using and one returning variable
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter">the first parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // The direct call lists the using pair, then the returning pair. The context array
            // lists the returning pair first after the method name, then the using pair.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with two using and one returning variable
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase returningParameter)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Example for Invoke(c, m, a, b, r). The direct call sends c, 0, m, a, a-field, b,
            // b-field, r, r-field. Through the context the array is c, 0, m, r, r-field, a,
            // a-field, b, b-field.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with three using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Three using pairs, then the returning pair; no filler below six using arguments.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField });
        }

        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with four using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase returningParameter)
        {
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Four using pairs in order, then the returning pair.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with five using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Five using pairs is the largest count a static class method sends without filler.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with six using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="usingParameter6">the sixth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase returningParameter)
        {

            // Six using arguments take four filler pairs of nullStream and 0, giving ten using
            // slots before the returning pair.
            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Direct example: six real pairs, four filler pairs, then returning buffer and field.
            // The context array starts with the returning pair after the method name, then the six
            // real pairs, and ends with the four fillers.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0 });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with seven using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="usingParameter6">the sixth parameter</param>
        /// <param name="usingParameter7">the seventh parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Seven real pairs plus three filler pairs make the ten using slots.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0 });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with eight using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="usingParameter6">the sixth parameter</param>
        /// <param name="usingParameter7">the seventh parameter</param>
        /// <param name="usingParameter8">the eighth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Eight real pairs plus two filler pairs; the returning pair stays last in the direct
            // call.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0 });
        }
        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with nine using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="usingParameter6">the sixth parameter</param>
        /// <param name="usingParameter7">the seventh parameter</param>
        /// <param name="usingParameter8">the eighth parameter</param>
        /// <param name="usingParameter9">the ninth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Nine real pairs plus one filler pair fill the ten using slots.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0 });
        }

        /// <summary>
        /// Invoke a ClassMethod defined in UCOB with ten using and one returning variables
        /// </summary>
        /// <param name="className">The name of the cobol class</param>
        /// <param name="methodName">the name pf the method</param>
        /// <param name="usingParameter1">the first parameter</param>
        /// <param name="usingParameter2">the second parameter</param>
        /// <param name="usingParameter3">the third parameter</param>
        /// <param name="usingParameter4">the fourth parameter</param>
        /// <param name="usingParameter5">the fifth parameter</param>
        /// <param name="usingParameter6">the sixth parameter</param>
        /// <param name="usingParameter7">the seventh parameter</param>
        /// <param name="usingParameter8">the eighth parameter</param>
        /// <param name="usingParameter9">the ninth parameter</param>
        /// <param name="usingParameter10">the tenth parameter</param>
        /// <param name="returningParameter">the return value</param>
        public static void Invoke(string className, string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9, CobolParameterBase usingParameter10, CobolParameterBase returningParameter)
        {

            var cnSB = new StringBuilder(className, 512);
            var cmSB = new StringBuilder(methodName, 512);
            // Ten real pairs fill every using slot, so no nullStream filler is sent in either
            // branch.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(cnSB, ClassMethodId, cmSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { cnSB, ClassMethodId, cmSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField });
        }
        #endregion

        #region InstanceMethods
        /// <summary>
        /// Calls methodName on the object this instance refers to. The object's buffer takes the
        /// place of the class name and InstanceMethodId replaces ClassMethodId, and no result
        /// buffer is sent.
        /// </summary>
        public void Invoke(string methodName)
        {
            // Only the method name needs a fresh builder; the object is identified by the buffer
            // it already has.
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // The call goes out whatever the buffer holds, including the null text; nothing here
            // checks IsNull first.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(this.ValueCobolPrepared, InstanceMethodId, methodNameSB);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB });
        }
        /// <summary>
        /// Unlike the other overloads, this one catches every exception thrown by the call,
        /// InvalidAsynchronousStateException included, and discards it. The caller cannot tell a
        /// failed call from a successful one. If the call failed before writing, returningParameter
        /// still holds its earlier content.
        /// </summary>
        public void Invoke(string methodName, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            try
            {
                // The direct branch sends the object buffer, InstanceMethodId, the method name and
                // the returning pair, in that order.
                if (cobDllContext == null)
                    CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
                else
                {
                    var currentContext = System.Threading.SynchronizationContext.Current;
                    // The context array holds the same five values in the same order as the direct
                    // call, because there are no using pairs to reorder.
                    cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField });
                }
            }
            catch (System.ComponentModel.InvalidAsynchronousStateException)
            {
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// One using argument. In the direct call it precedes the returning pair, and in the
        /// context array it follows it.
        /// </summary>
        public void Invoke(string methodName, CobolParameterBase usingParameter, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Example for obj.Invoke(m, a, r). Direct: own buffer, 1, m, a, a-field, r, r-field.
            // Through the context: own buffer, 1, m, r, r-field, a, a-field.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter.ValueCobolPrepared, (int)usingParameter.CobolField });
        }
        /// <summary>
        /// Two using arguments, sent in order, with no filler pairs.
        /// </summary>
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // The returning pair stays last in the direct call and moves right behind the method
            // name in the context array.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Three using pairs, then the returning pair; no filler below six using arguments.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Four using pairs, then the returning pair, with the context array again leading with
            // the returning pair.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Five using pairs, the largest instance call sent without filler pairs.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Six real pairs plus four nullStream pairs with field id 0 give ten using slots
            // before the returning pair. In the context array the fillers come last, after the
            // sixth real pair.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, nullStream, 0 });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Seven real pairs plus three filler pairs fill the ten using slots.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, nullStream, 0, nullStream, 0, nullStream, 0 });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Eight real pairs plus two filler pairs.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, nullStream, 0, nullStream, 0 });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // Nine real pairs plus one filler pair.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, nullStream, 0 });
        }
        public void Invoke(string methodName, CobolParameterBase usingParameter1, CobolParameterBase usingParameter2, CobolParameterBase usingParameter3, CobolParameterBase usingParameter4, CobolParameterBase usingParameter5, CobolParameterBase usingParameter6, CobolParameterBase usingParameter7, CobolParameterBase usingParameter8, CobolParameterBase usingParameter9, CobolParameterBase usingParameter10, CobolParameterBase returningParameter)
        {
            StringBuilder methodNameSB = new StringBuilder(methodName, 512);
            // All ten using slots hold real pairs, so no filler is sent. The context array still
            // places the returning pair directly after the method name.
            if (cobDllContext == null)
                CobolMethodLibrary.RunCobMethode(ValueCobolPrepared, InstanceMethodId, methodNameSB, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField);
            else
                cobDllContext.Send(CobolMethodLibrary.RunCobMethode, new object[] { this.ValueCobolPrepared, InstanceMethodId, methodNameSB, returningParameter.ValueCobolPrepared, (int)returningParameter.CobolField, usingParameter1.ValueCobolPrepared, (int)usingParameter1.CobolField, usingParameter2.ValueCobolPrepared, (int)usingParameter2.CobolField, usingParameter3.ValueCobolPrepared, (int)usingParameter3.CobolField, usingParameter4.ValueCobolPrepared, (int)usingParameter4.CobolField, usingParameter5.ValueCobolPrepared, (int)usingParameter5.CobolField, usingParameter6.ValueCobolPrepared, (int)usingParameter6.CobolField, usingParameter7.ValueCobolPrepared, (int)usingParameter7.CobolField, usingParameter8.ValueCobolPrepared, (int)usingParameter8.CobolField, usingParameter9.ValueCobolPrepared, (int)usingParameter9.CobolField, usingParameter10.ValueCobolPrepared, (int)usingParameter10.CobolField });
        }
        #endregion

        /// <summary>
        /// Two wrappers are equal when both hold non-null references with the same first nine
        /// characters, or when both are null by their first character. Instances of a subclass
        /// never compare equal, because the type test is exact.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
                if (obj.GetType() == typeof(OldCobolClass))
                {
                    // Both buffers are indexed at 0 below, so an empty buffer on either side
                    // throws.
                    OldCobolClass compare = (OldCobolClass)obj;
                    // Only the first nine characters decide; two references that share them but
                    // differ later count as equal. Each buffer needs at least 9 characters, or
                    // ToString(0, 9) throws ArgumentOutOfRangeException. The constructors that
                    // take a class name leave 9 or 257.
                    if (ValueCobolPrepared[0] != 'N' && compare.ValueCobolPrepared[0] != 'N')
                        if (ValueCobolPrepared.ToString(0, 9) == compare.ValueCobolPrepared.ToString(0, 9))
                            return true;
                        else
                            return false;
                    // Reached only when at least one first character is 'N'. Equal first
                    // characters mean both are null, so the result is true; otherwise one is null
                    // and the other is not, so it is false.
                    if (ValueCobolPrepared[0] == compare.ValueCobolPrepared[0])
                        return true;
                    return false;
                }
                else
                    return false;
            // Reached only for a null argument; arguments of another type were already rejected by
            // the else above.
            return false;
        }
        /// <summary>
        /// A reference counts as null on its first character alone, so any buffer starting with 'N'
        /// is null, whether or not the rest reads "NULL".
        /// </summary>
        public bool IsNull()
        {
            // An empty buffer makes the indexer throw instead of returning either answer.
            if (ValueCobolPrepared[0] == 'N')
                return true;
            else
                return false;
        }
    }
}
