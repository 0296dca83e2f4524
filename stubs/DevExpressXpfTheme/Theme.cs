// Plain stand-in for DevExpress.Xpf.Core.Theme (DevExpress WPF; WPF does not run here). It keeps the
// list of registered custom themes and nothing more: SessionInfo registers its theme with it.
using System.Collections.Generic;

namespace DevExpress.Xpf.Core
{
    public class Theme
    {
        private static readonly List<Theme> customThemes = new List<Theme>();

        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string AssemblyName { get; set; }

        public static void RegisterTheme(Theme theme)
        {
            lock (customThemes) customThemes.Add(theme);
        }

        public static void RemoveAllCustomThemes()
        {
            lock (customThemes) customThemes.Clear();
        }
    }
}
