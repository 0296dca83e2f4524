/*
 * Moves Packages between managed subscribers and a native side. A static dictionary maps each
 * ProgramKey to a Dispatcher: Subscribe adds an entry, the indexer hands it out for attaching
 * handlers, and Unsubscribe unhooks and removes it. ZendaniaCobMessageToNetMessage turns an
 * incoming window message into a Package. Trigger then sends a Package either to every dispatcher
 * through the static OnAlleInformieren event or to the dispatchers of its listed keys, and passes
 * whatever is not delivered locally to the native side through Wrapper.Invoke. ProgramKey's
 * Equals, GetHashCode and string form decide which dispatcher or native receiver a package
 * reaches.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Zendania.A03.ManagedWrapper;
using Zendania.A03.ManagedWrapper.Structures;

namespace Zendania.A03.Framework.EventSystem
{

    public class Provider
    {

        /// <summary>
        /// The dictionary is static, so every Provider instance and the Instance singleton share
        /// the same subscriptions.
        /// </summary>
        static Dictionary<ProgramKey, Dispatcher> dispatchers = new Dictionary<ProgramKey, Dispatcher>();
        static byte nullByte = 0;

        static Provider providerInstance = new Provider();
        public static Provider Instance
        {
            get
            {
                return providerInstance;
            }
        }

        /// <summary>
        /// Each Dispatcher adds itself here in its constructor. Trigger raises this event only
        /// while the dictionary is non-empty, which keeps it from being invoked while it has no
        /// handlers.
        /// </summary>
        internal static event ZendaniaHandler OnAlleInformieren = null;

        /// <summary>
        /// Throws KeyNotFoundException for a key that was never subscribed or has been
        /// unsubscribed. Lookup uses ProgramKey.Equals and GetHashCode, so an equal key built
        /// elsewhere finds the same Dispatcher.
        /// </summary>
        public Dispatcher this[ProgramKey programKey]
        {
            get
            {
                return dispatchers[programKey];
            }
        }

        public static Package ZendaniaCobMessageToNetMessage(System.Windows.Forms.Message m)
        {

            // Both buffers are read as ANSI strings up to their first zero byte. LParam holds the
            // payload, and WParam holds the header with the sender and receiver keys separated by
            // '|'.
            string msgData = Marshal.PtrToStringAnsi(m.LParam);
            string msgHeader = Marshal.PtrToStringAnsi(m.WParam);
            // Zeroing the first byte leaves both buffers holding empty strings, so a later read of
            // the same pointers returns nothing.
            Marshal.WriteByte(m.LParam, nullByte);
            Marshal.WriteByte(m.WParam, nullByte);

            // A header without '|' makes headerParts[1] throw IndexOutOfRangeException.
            string[] headerParts = msgHeader.Split('|');
            // For a header such as 'ABC_Form_3|', the sender gets Program ABC, class Form and role
            // 3. The receiver is parsed from an empty string, so its Program is empty and the
            // package becomes a broadcast.
            ProgramKey sender = new ProgramKey(headerParts[0].Trim());
            ProgramKey receiver = new ProgramKey(headerParts[1].Trim());

            if (receiver.Program == string.Empty)
            {
                // The event id is the message number minus 34000; message 34005, for example,
                // becomes ZendaniaEvent value 5.
                return new Package(sender, null, (ZendaniaEvent)(m.Msg - 34000), msgData);
            }
            else
            {
                return new Package(sender, new ProgramKey[] { receiver }, (ZendaniaEvent)(m.Msg - 34000), msgData);
            }
        }

        /// <summary>
        /// A null Listeners marks a broadcast. MenueItemOpenedOrActivated is always broadcast to
        /// every dispatcher, whatever its listeners, and is never passed to the native side.
        /// </summary>
        public void Trigger(Package package)
        {
            if (package.Listeners == null || package.ZendaniaEvent == ZendaniaEvent.MenueItemOpenedOrActivated)
            {
                if (dispatchers.Count != 0)
                    OnAlleInformieren(package);

                // Other broadcasts also go to the native side with the receiver text NULL, so they
                // reach both managed subscribers and the native side.
                if (package.ZendaniaEvent != ZendaniaEvent.MenueItemOpenedOrActivated)
                {

                    // ToString adds a colon only when the key has BuchhaltungsInfo. Otherwise a
                    // colon and five spaces are appended, which is the width the string
                    // constructor reads after the colon (four characters of UnternehmensId and one
                    // of WirtschaftsjahresKennzeichen). For example, key ABC with role 3 goes out
                    // as 'ABC__3:     '.
                    string senderString = package.Sender.ToString();
                    if (!senderString.Contains(":"))
                        senderString = String.Format("{0}:     ", senderString);


                    // The strings are passed as 256-character alphanumeric fields. The event is
                    // passed as its plain enum value, without the 34000 offset that incoming
                    // messages carry.
                    Wrapper.Invoke(NativeClass.ClassProgAus, "zendaniaMessageEmpfangen",
                                       AlphaNumeric.ToAlphaNumeric(senderString, 256),
                                       AlphaNumeric.ToAlphaNumeric("NULL", 256),
                                       (int)package.ZendaniaEvent,
                                       AlphaNumeric.ToAlphaNumeric(CopyObjectToString(package.DataObject), 256));
                }
            }
            else
            {
                // Each listed key is handled on its own: a subscribed key gets the package through
                // its own dispatcher only, and an unknown key is forwarded to the native side, so
                // one package can go both ways. The key ALL from AllListeners lands in the native
                // branch unless a dispatcher is subscribed under that key.
                foreach (ProgramKey programKey in package.Listeners)
                {
                    if (dispatchers.ContainsKey(programKey))
                    {
                        dispatchers[programKey].EventAusloesen(package);
                    }
                    else
                    {
                        string senderString = package.Sender.ToString();
                        if (!senderString.Contains(":"))
                            senderString = String.Format("{0}:     ", senderString);
                        string receiverString = programKey.ToString();
                        if (!receiverString.Contains(":"))
                            receiverString = String.Format("{0}:     ", receiverString);

                        Wrapper.Invoke(NativeClass.ClassProgAus, "zendaniaMessageEmpfangen",
                                        AlphaNumeric.ToAlphaNumeric(senderString, 256),
                                        AlphaNumeric.ToAlphaNumeric(receiverString, 256),
                                        Convert.ToInt32(package.ZendaniaEvent),
                                        AlphaNumeric.ToAlphaNumeric(CopyObjectToString(package.DataObject), 256));
                    }
                }
            }
        }

        /// <summary>
        /// A key that is already subscribed keeps its existing Dispatcher and handlers; no second
        /// one is created.
        /// </summary>
        public void Subscribe(ProgramKey programKey)
        {
            if (!dispatchers.ContainsKey(programKey))
            {
                dispatchers.Add(programKey, new Dispatcher());
            }
        }

        /// <summary>
        /// Unsubscribing an unknown key does nothing. Handlers attached to the removed Dispatcher
        /// stay on it but are no longer called, and a later Subscribe of the same key creates a
        /// fresh Dispatcher without them.
        /// </summary>
        public void Unsubscribe(ProgramKey programKey)
        {
            if (dispatchers.ContainsKey(programKey))
            {
                // The dispatcher is unhooked from OnAlleInformieren, so it gets no more broadcasts.
                dispatchers[programKey].Unhook();
                dispatchers[programKey] = null;
                dispatchers.Remove(programKey);
            }
        }

        //private helper
        private static string CopyObjectToString(object source)
        {
            // A null payload is sent as the text NULL, the same text used as the receiver for
            // broadcasts.
            if (source == null)
                source = "NULL";

            // Byte arrays are decoded as ASCII, so any byte above 127 becomes '?'.
            if (source.GetType() == typeof(byte[]))
            {
                byte[] bytes = (byte[])source;
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                return encoding.GetString(bytes);
            }
            if (source.GetType() == typeof(string))
            {
                return (string)source;
            }
            if (source.GetType() == typeof(bool))
            {
                int value = Convert.ToInt32(source);
                return value.ToString();
            }
            else
            {
                // Any other value is copied into unmanaged memory in its marshaled layout, and
                // each byte becomes one char of the result. A struct with a declared layout
                // therefore yields its raw bytes, while a type that cannot be marshaled makes
                // SizeOf or StructureToPtr throw.
                int size = Marshal.SizeOf(source);
                byte[] bytes = new byte[size];
                IntPtr buffer = Marshal.AllocHGlobal(size);

                Marshal.StructureToPtr(source, buffer, false);
                Marshal.Copy(buffer, bytes, 0, size);
                Marshal.FreeHGlobal(buffer);

                return new string(Array.ConvertAll(bytes, b => (char)b));
            }
        }
    }


    /// <summary>
    /// Identifies a program by program name, optional class name, optional non-negative role and
    /// optional BuchhaltungsInfo. Its text form is Program_Class_Role:IdKennzeichen, which ToString
    /// writes and the string constructor reads.
    /// </summary>
    public class ProgramKey
    {
        /// <summary>
        /// Trigger broadcasts only when Listeners is null, so passing this array as Listeners does
        /// not make a package a broadcast.
        /// </summary>
        public static ProgramKey[] AllListeners = new ProgramKey[] { new ProgramKey("ALL") };

        ProgramKeyBase programKey;

        /// <summary>
        /// For example, 'ABC_Form_3:1234A' yields Program ABC, ClassName Form, role 3, and a
        /// BuchhaltungsInfo built from UnternehmensId 1234 and WirtschaftsjahresKennzeichen A.
        /// 'ABC_7' yields role 7 with no class. A non-numeric role makes Convert.ToInt16 throw
        /// FormatException, and a negative role is stored as null. If anything follows the colon,
        /// it must be at least five characters long, or Substring or the index throws.
        /// </summary>
        public ProgramKey(string programm)
        {
            string[] splittedBase = programm.Split(':');
            string[] splittedProgram = splittedBase[0].Split('_');
            if (splittedProgram.Length == 1)
            {
                programKey.Program = splittedProgram[0].Trim();
                programKey.Rolle = null;
            }
            else if (splittedProgram.Length == 2)
            {
                programKey.Program = splittedProgram[0].Trim();
                if (splittedProgram[1] != string.Empty)
                {
                    programKey.Rolle = Convert.ToInt16(splittedProgram[1].Trim());
                    if (programKey.Rolle < 0)
                    {
                        programKey.Rolle = null;
                    }
                }
                else
                {
                    programKey.Rolle = null;
                } 
            }
            else
            {
                // Segments after the third are ignored.
                programKey.Program = splittedProgram[0].Trim();
                // An empty segment is how ToString writes a null class name.
                programKey.ClassName = splittedProgram[1].Trim() == string.Empty ? null : splittedProgram[1].Trim();
                if (splittedProgram[2] != string.Empty)
                {
                    programKey.Rolle = Convert.ToInt16(splittedProgram[2].Trim());
                    if (programKey.Rolle < 0)
                    {
                        programKey.Rolle = null;
                    }
                }
                else
                {
                    programKey.Rolle = null;
                }
            }
            if ((splittedBase.Length != 1) && (!string.IsNullOrEmpty(splittedBase[1])))
            {
                programKey.BuchhaltungsInfo = new Info.BuchhaltungsInfo(new DataTypes.UnternehmensId(splittedBase[1].Substring(0, 4)), splittedBase[1][4].ToString());
            }
        }

        public ProgramKey(string program, int rolle)
        {
            programKey.Program = program.Trim();
            if (rolle >= 0)
            {
                programKey.Rolle = Convert.ToInt16(rolle);
            }
            else
            {
                programKey.Rolle = null;
            }
            programKey.BuchhaltungsInfo = null;
        }
        public ProgramKey(string program, string className, int rolle)
        {
            programKey.Program = program.Trim();
            programKey.ClassName = className;
            if (rolle >= 0)
            {
              programKey.Rolle = Convert.ToInt16(rolle);
            }
            else
            {
                programKey.Rolle = null;
            }
            programKey.BuchhaltungsInfo = null;
        }

        public ProgramKey(string program, int rolle, Info.BuchhaltungsInfo buchhaltungsInfo) : this(program, null, rolle, buchhaltungsInfo) { }
        public ProgramKey(string program, string className, int rolle, Info.BuchhaltungsInfo buchhaltungsInfo)
        {
          programKey.Program = program.Trim();
          programKey.ClassName = className;
          if (rolle >= 0)
          {
            programKey.Rolle = Convert.ToInt16(rolle);
          }
          else
          {
            programKey.Rolle = null;
          }
          programKey.BuchhaltungsInfo = buchhaltungsInfo;
        }

        public ProgramKey(string program, int rolle, Info.UnternehmensInfo unternehmensInfo) : this(program, null, rolle, unternehmensInfo) { }
        /// <summary>
        /// The BuchhaltungsInfo is built from the UnternehmensID and the WJKennzeichen of
        /// AktuellesWJ; a null unternehmensInfo throws NullReferenceException before the target
        /// constructor runs.
        /// </summary>
        public ProgramKey(string program, string className, int rolle, Info.UnternehmensInfo unternehmensInfo) : this(program, className, rolle, new Info.BuchhaltungsInfo(unternehmensInfo.UnternehmensID, unternehmensInfo.AktuellesWJ.WJKennzeichen)) { }

        public string Program
        {
            get
            {
                return programKey.Program;
            }
            set
            {
                programKey.Program = value;
            }
        }

        public string Classname
        {
            get
            {
                return programKey.ClassName;
            }
            set
            {
                programKey.ClassName = value;
            }
        }

        /// <summary>
        /// A null or negative value is stored as null, since null &gt;= 0 is false.
        /// </summary>
        public int? Rolle
        {
            get
            {
                return programKey.Rolle;
            }
            set
            {
                if (value >= 0)
                {
                    programKey.Rolle = value;
                }
                else
                {
                    programKey.Rolle = null;
                }
            }
        }

        public Info.BuchhaltungsInfo BuchhaltungsInfo
        {
            get
            {
                return programKey.BuchhaltungsInfo;
            }
            set
            {
                programKey.BuchhaltungsInfo = value;
            }
        }

        /// <summary>
        /// A null role leaves a trailing underscore and a null class leaves an empty middle
        /// segment. Key ABC with role 3 gives ABC__3, which the string constructor reads back with
        /// a null class.
        /// </summary>
        public override string ToString()
        {
            string ret = null;
            if (programKey.Rolle == null)
            {
                ret = String.Format("{0}_{1}_", programKey.Program, programKey.ClassName);
            }
            else
            {
                ret = String.Format("{0}_{1}_{2}", programKey.Program, programKey.ClassName, programKey.Rolle.ToString());
            }
            if (programKey.BuchhaltungsInfo != null)
            {
                ret = ret + ":" + programKey.BuchhaltungsInfo.UnternehmensId.ToString() + programKey.BuchhaltungsInfo.WirtschaftsjahresKennzeichen;
            }
            return ret;
        }

        /// <summary>
        /// Averages the hashes of the parts that are set, using integer division. Keys that are
        /// equal under Equals have the same parts set, so they get equal sums, counts and hashes.
        /// Changing a property of a key already stored in Provider's dictionary changes its hash,
        /// and that entry can then no longer be found.
        /// </summary>
        public override int GetHashCode()
        {
            int HashCodeSumme = programKey.Program.GetHashCode();
            int HashCodeAnzahl = 1;
            if (programKey.ClassName != null)
            {
                HashCodeSumme += programKey.ClassName.GetHashCode();
                HashCodeAnzahl++;
            }
            if (programKey.Rolle != null)
            {
                HashCodeSumme += programKey.Rolle.GetHashCode();
                HashCodeAnzahl++;
            }
            if (programKey.BuchhaltungsInfo != null)
            {
                HashCodeSumme += programKey.BuchhaltungsInfo.UnternehmensId.GetHashCode();
                HashCodeAnzahl++;
                HashCodeSumme += programKey.BuchhaltungsInfo.WirtschaftsjahresKennzeichen.GetHashCode();
                HashCodeAnzahl++;
            }

            return HashCodeSumme/HashCodeAnzahl;
        }

        /// <summary>
        /// Only an object of exactly type ProgramKey can be equal. When both keys have
        /// BuchhaltungsInfo, it is compared by UnternehmensId and WirtschaftsjahresKennzeichen; if
        /// either is null, the keys are equal only when both are null.
        /// </summary>
        public override bool Equals(object obj)
        {
          if (obj != null && obj.GetType() == typeof(ProgramKey))
          {
            ProgramKey other = (ProgramKey)obj;
            if (programKey.Program != other.Program)
            {
              return false;
            }
            if (programKey.ClassName != other.Classname)
            {
              return false;
            }
            if (programKey.Rolle != other.Rolle)
            {
              return false;
            }
            if ((programKey.BuchhaltungsInfo != null)&&(other.BuchhaltungsInfo != null))
            {
              if (!programKey.BuchhaltungsInfo.UnternehmensId.Equals(other.BuchhaltungsInfo.UnternehmensId))
              {
                return false;
              }
              if (programKey.BuchhaltungsInfo.WirtschaftsjahresKennzeichen != other.BuchhaltungsInfo.WirtschaftsjahresKennzeichen)
              {
                return false;
              }
            }
            else if (programKey.BuchhaltungsInfo != other.BuchhaltungsInfo)
            {
              return false;
            }
            return true;
          }
          return false;
        }

    }

}
