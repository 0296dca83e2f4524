/*
 * Answers two lookups for a product number string: a yes/no flag from ErmittelMehrplatzJaNein and
 * a display title from ErmittelTitel. Both are exact, case-sensitive switch matches with a default
 * branch, so null, empty, lowercase or unlisted input never throws and always takes the fallback
 * result.
 */
namespace Zendania.A03.Framework.Info
{
    internal class HilfsMethoden
    {
        /// <summary>
        /// Returns true for exactly five numbers: C145, C204, C207, C206 and C270. Every other
        /// value, including null, gives false. All five also have their own title in ErmittelTitel.
        /// </summary>
        public static bool ErmittelMehrplatzJaNein(string produktNummer)
        {
            switch (produktNummer)
            {
                case "C145":
                    return true;
                case "C204":
                    return true;
                case "C207":
                    return true;
                case "C206":
                    return true;
                case "C270":
                    return true;
                default:
                    return false;
            }
        }
 
        /// <summary>
        /// Each listed product number yields one fixed title; for example "C204" gives "AssLABU
        /// MP". Anything else, such as "c204" or null, reaches the default branch and returns the
        /// literal "UNKOWN", which callers comparing against it must match exactly.
        /// </summary>
        public static string ErmittelTitel(string produktNummer)
        {
            switch (produktNummer)
            {
                case "C114":
                    return "AssBILA-B";
                case "C138":
                    return "AssBILA";
                case "C143":
                    return "AssGELD";
                case "C178":
                    return "AssGELD+";
                case "C139":
                    return "AssENUS";
                case "C174":
                    return "AssLABU";
                case "C204":
                    return "AssLABU MP";
                case "C177":
                    return "AssGEBU";
                case "C207":
                    return "AssGEBU MP";
                case "C176":
                    return "AssOPOS";
                case "C206":
                    return "AssBILA-B MP";
                case "C999":
                    return "AssTEST";
                case "C132":
                    return "WORKBENCH";
                case "C130":
                    return "AssSupport";
                case "C145":
                    return "AssZV";
                case "C172":
                    return "AssBMEL";
                case "C270":
                    return "AssBELEG";
                default:
                    return "UNKOWN";
            }
        }
    }
}
