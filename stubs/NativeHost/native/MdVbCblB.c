/*
 * Stand-in for MdVbCblB, the bridge library of the native COBOL core (not the real bridge).
 * The framework calls one entry point of it by DllImport: startActions, which starts the core's
 * runtime before the first message is sent. The stand-in core (CoreStandIn) is managed and
 * needs no start, so the entry point has nothing to do.
 * Built by NativeHost.csproj with gcc as libMdVbCblB.so, which Mono finds for "MdVbCblB".
 */
void startActions(void)
{
}
