/*
 * Bundles a program name, class name, optional Rolle and BuchhaltungsInfo into one value.
 */
using Zendania.A03.Framework.Info;

namespace Zendania.A03.Framework.EventSystem
{
    internal struct ProgramKeyBase
    {
        public string Program;
        public string ClassName;
        public int? Rolle;
        public BuchhaltungsInfo BuchhaltungsInfo;
    }
}
