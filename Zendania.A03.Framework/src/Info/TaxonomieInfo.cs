using Zendania.A03.ManagedWrapper;
using Zendania.A21.EBilanzCore.Core.Enumerations;
using Zendania.A21.EBilanzCore.UI.Helpers.Enumerations;
using System;
using System.Diagnostics;
using System.Linq;

namespace Zendania.A03.Framework.Info
{
    /// <summary>
    /// Enthält sämmtliche Informationen über die Taxanomie in Abhängigkeit der Wirtschaftsjahrinfo
    /// </summary>
    public class TaxonomieInfo
    {
        /// <summary>
        /// Gibt die Informationen zum betreffenden Wirtschaftsjahr zurück, für die diese Instanz erstellt wurde.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private WirtschaftsjahrInfo WirtschaftsjahrInfo { get; set; }

        /// <summary>
        /// Die Taxonomie Version.
        /// </summary>
        public string TaxonomieVersion {
            // Every property here calls the backend anew with company ID and fiscal-year code;
            // values are never cached, so two reads may differ if the backend changes in between.
            get => GetTaxonomieVersion(this.WirtschaftsjahrInfo.UnternehmensID.ToString(), this.WirtschaftsjahrInfo.WJKennzeichen);
        }

        /// <summary>
        /// Die Taxonomie Version als <see cref="TaxVersion"/>
        /// </summary>
        public TaxVersion TaxVersion
        {
            get => GetTaxVersion(this.WirtschaftsjahrInfo.UnternehmensID.ToString(), this.WirtschaftsjahrInfo.WJKennzeichen);
        }

        /// <summary>
        /// Gibt den Branchenschlüssel anhand der Taxonomieart zurück.
        /// </summary>
        public int Branche {
            get => GetTaxonomieBranche(this.WirtschaftsjahrInfo.UnternehmensID.ToString(), this.WirtschaftsjahrInfo.WJKennzeichen);
        }

        /// <summary>
        /// Die Taxonomieart
        /// </summary>
        public string TaxonomieArt {
            get=> GetTaxonomieArt(this.WirtschaftsjahrInfo.UnternehmensID.ToString(), this.WirtschaftsjahrInfo.WJKennzeichen);
        }

        /// <summary>
        /// Gibt bei gesetzter Taxonomieart <see cref="TaxonomieArt"/> 0 den wert true zurück wenn es sich um ein Kerntaxonomie handelt.
        /// </summary>
        public bool IstKerntaxonomie {
            get=> GetIstKernTaxonomie(this.WirtschaftsjahrInfo.UnternehmensID.ToString(), this.WirtschaftsjahrInfo.WJKennzeichen);
        }

        /// <summary>
        /// Erstellt eine neue Instanz <see cref="TaxonomieInfo"/>
        /// </summary>
        /// <param name="wirtschaftsJahrInfo">WirtschaftsInfo Klasse</param>
        public TaxonomieInfo(WirtschaftsjahrInfo wirtschaftsJahrInfo)
        {
            WirtschaftsjahrInfo = wirtschaftsJahrInfo;
            Initialize();
        }

        public override string ToString()
        {
            return string.Format("Taxonomie: {0} - Betrieb: {1}{2}", TaxonomieVersion, WirtschaftsjahrInfo.UnternehmensID, WirtschaftsjahrInfo.WJKennzeichen);
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Ermittelt die Taxonomie Version.
        /// </summary>
        public static string GetTaxonomieVersion(string unternehmensID, string wjKZ)
        {
            // Reads a fixed field of the company details: 20 characters from offset 194. These
            // offsets must match the native record layout.
            return Convert.ToString(WirtschaftsjahrInfo.GetUnternehmensAngabe(unternehmensID, wjKZ, 194, 20));
        }

        public static TaxVersion GetTaxVersion(string unternehmensID, string wjKZ)
        {
            // Builds an enum-style name by dropping the dots, e.g. version "6.5" becomes "V65".
            var taxonomieVersion = string.Format("V{0}", GetTaxonomieVersion(unternehmensID, wjKZ).Trim().Replace(".", ""));
            // Takes the first enum member whose name contains that text, so the order of the
            // TaxVersion members decides ties. With no match, FirstOrDefault gives the enum's zero
            // value, not an error.
            return Enum.GetValues(typeof(TaxVersion)).Cast<TaxVersion>().Where(x => x.ToString().Contains(taxonomieVersion.Replace(".", string.Empty))).FirstOrDefault();
        }

        public static int GetTaxonomieBranche(string unternehmensID, string wjKZ)
        {
            // Convert.ToInt32 throws FormatException if this 4-character field holds non-digits;
            // it is not trimmed first.
            return Convert.ToInt32(WirtschaftsjahrInfo.GetUnternehmensAngabe(unternehmensID, wjKZ, 179, 4));
        }

        /// <summary>
        /// Ermittelt die Taxonomieart
        /// </summary>
        /// <param name="unternehmensID">Identifikationnummer des Unternehmens</param>
        /// <param name="wjKZ">Wirtschaftsjahr Kennzeichen</param>
        public static string GetTaxonomieArt(string unternehmensID, string wjKZ)
        {
            // The offset differs from the branch field above by exactly 1000; both are fixed
            // native offsets.
            return Convert.ToString(WirtschaftsjahrInfo.GetUnternehmensAngabe(unternehmensID, wjKZ, 1179, 4));
        }

        public static bool GetIstKernTaxonomie(string unternehmensID, string wjKZ)
        {
            // The native field is padded with trailing blanks, so it is trimmed before comparing;
            // only the exact value "0" counts as core taxonomy.
            if (GetTaxonomieArt(unternehmensID, wjKZ).TrimEnd().Equals("0") == true)
            {
                return true;
            }
            return false;
        }
    }
}
