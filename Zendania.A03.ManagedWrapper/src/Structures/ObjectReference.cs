namespace Zendania.A03.ManagedWrapper.Structures
{
    /// <summary>
    /// A reference to an object of the native core: the core's 32-bit handle.
    /// </summary>
    public struct ObjectReference
    {
        public int Value;

        public static explicit operator ObjectReference(int v) =>
            new ObjectReference { Value = v };

        public static explicit operator int(ObjectReference v) =>
            v.Value;
    }
}
