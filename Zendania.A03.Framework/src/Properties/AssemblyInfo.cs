// The desktop example (examples/DesktopHost) does the native desktop program's part: it creates the session
// (SessionInfo) as the production layer does.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("DesktopHost")]
