/*
 * Builds the folder and full file name of a data file from its dependency kind and the keys set on
 * the instance. Nothing is cached: each read of the path properties reads the environment variable
 * and the current key values again. The keys must therefore be set before the path is read, and a
 * later change shows in the next read.
 */
using System.IO;

namespace Zendania.A3.Dbms
{
    /// <summary>
    /// The place of one of the product's data files. The root is the data path of the Zendania
    /// environment (environment variable ZENDANIA_DATENPFAD, else "Zendania" in the user's local
    /// application data); below it one folder per key the dependency uses, then company and fiscal
    /// year where they are set.
    /// </summary>
    public class DataLocation
    {
        private readonly B0377Abh abhaengigkeit;
        private readonly string name;
        private readonly string extension;

        public DataLocation(B0377Abh abhaengigkeit, string name, string extension)
        {
            this.abhaengigkeit = abhaengigkeit;
            this.name = name;
            this.extension = extension;
        }

        public int B0296MitarbeiterNr { get; set; }

        public string C0714StationsId { get; set; }

        public string B0140ProduktNr { get; set; }

        public string B0349LfdMandantenNr { get; set; }

        public string B0342DateiWjKennz { get; set; }

        public string C0144PfadOhneDateiname
        {
            get
            {
                // An empty variable counts as unset, the same as a missing one.
                var pfad = System.Environment.GetEnvironmentVariable("ZENDANIA_DATENPFAD");
                if (string.IsNullOrEmpty(pfad))
                {
                    pfad = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Zendania");
                }
                // Kinds with no case here (ZendaniaEnvironment, Keine, Na) add no folder and stay
                // at the root. For example, DaBe with MitarbeiterNr 7 gives root\Benutzer\7.
                switch (abhaengigkeit)
                {
                    case B0377Abh.B0377Abh_DaBe:
                        pfad = Path.Combine(pfad, "Benutzer", B0296MitarbeiterNr.ToString());
                        break;
                    case B0377Abh.B0377Abh_DaBeSt:
                        // Path.Combine throws ArgumentNullException when the station id or product
                        // number is null, so kinds that use one need it set.
                        pfad = Path.Combine(pfad, "Benutzer", B0296MitarbeiterNr.ToString(), "Station", C0714StationsId);
                        break;
                    case B0377Abh.B0377Abh_Pr:
                        pfad = Path.Combine(pfad, "Produkt", B0140ProduktNr);
                        break;
                    case B0377Abh.B0377Abh_PrDa:
                        pfad = Path.Combine(pfad, "Produkt", B0140ProduktNr, "Benutzer", B0296MitarbeiterNr.ToString());
                        break;
                    case B0377Abh.B0377Abh_St:
                        pfad = Path.Combine(pfad, "Station", C0714StationsId);
                        break;
                    case B0377Abh.B0377Abh_PrSt:
                        pfad = Path.Combine(pfad, "Produkt", B0140ProduktNr, "Station", C0714StationsId);
                        break;
                }
                // A fiscal-year folder is added only below a company folder; without a company
                // number it is ignored. Company "001" with year code "WJ1" adds \001\WJ1.
                if (!string.IsNullOrEmpty(B0349LfdMandantenNr))
                {
                    pfad = Path.Combine(pfad, B0349LfdMandantenNr);
                    if (!string.IsNullOrEmpty(B0342DateiWjKennz))
                    {
                        pfad = Path.Combine(pfad, B0342DateiWjKennz);
                    }
                }
                return pfad;
            }
        }

        public string C0144DateinameUndPfad
        {
            // The dot is always inserted: name "Stamm" with extension "dat" gives
            // folder\Stamm.dat.
            get { return Path.Combine(C0144PfadOhneDateiname, name + "." + extension); }
        }
    }
}
