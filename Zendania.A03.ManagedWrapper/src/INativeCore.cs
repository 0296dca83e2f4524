namespace Zendania.A03.ManagedWrapper
{
    /// <summary>
    /// The one way from the managed facade into the native core. The program that loads the
    /// framework installs its core in <see cref="Wrapper.Core"/>; every message goes through it.
    /// </summary>
    public interface INativeCore
    {
        /// <summary>
        /// True while the handle names a living object of the core.
        /// </summary>
        bool IsObjectReferenceValid(int reference);

        /// <summary>
        /// The class of a living object, as the name of its <see cref="NativeClass"/> member.
        /// </summary>
        string GetClassName(int reference);

        /// <summary>
        /// Sends a message: a class method when reference is 0, else an instance method of that
        /// object. The arguments are passed by reference: the core writes its outputs into the
        /// array (native objects travel as their handles). Returns the raw bytes of the RETURNING
        /// item; none (null or empty) when the method returns nothing.
        /// </summary>
        byte[] Invoke(string className, int reference, string methodName, object[] arguments);
    }
}
