using Zendania.A03.ManagedWrapper;
using System.Diagnostics;

namespace Zendania.A03.Framework.Globals
{
    /// <summary>
    /// Sammlung von Hilfsmethoden.
    /// </summary>
    public class Helpers
    {
        /// <summary>
        /// Gibt das Produkt zurück, bei dem der Test aufgerufen wird. Dieses wird anhand des Exe Namens gebildet,
        /// daher muss die Exe des Produktes den selben Namen haben wie der Kürzel des Produktes/ C0472KP.
        /// BEISPIEL: C0472KP des Produktes = BELT
        ///           Name des Produktes = belt.4a.exe
        /// </summary>
        /// <returns></returns>
        public static B0140ProduktNummer GetAktuellesProdukt()
        {
            // ToUpper is culture-sensitive; the result must equal the product code spelling, e.g.
            // process "belt.4a" gives "BELT".
            string anwendung = Process.GetCurrentProcess().ProcessName.ToUpper();
            // Names shorter than four characters pass null, which makes GetProdukt throw
            // ArgumentNullException.
            return B0140ProduktnummerExtensions.GetProdukt((!string.IsNullOrEmpty(anwendung)
                 && anwendung.Length >= 4)
            ? anwendung.Substring(0, 4)
            : null);
        }

        /// <summary>
        /// Gibt einen zufälligen Integer Wert zurück.
        /// </summary>
        /// <param name="minValue">Untergrenze des Wertebereichs</param>
        /// <param name="maxValue">Obergrenze des Wertebereichs</param>
        /// <returns>zufälliger Integer Wert</returns>
        public static int GetRandomInt(int minValue, int maxValue)
        {
            // A new Random per call is seeded from the clock, so rapid repeated calls can return
            // identical values.
            System.Random rnd = new System.Random();
            // maxValue is exclusive: (1, 10) yields 1 to 9; minValue greater than maxValue throws.
            return rnd.Next(minValue, maxValue);
        }

        /// <summary>
        /// Gibt als String einen zufälligen Integer Wert zurück.
        /// </summary>
        /// <param name="minValue">Untergrenze des Wertebereichs</param>
        /// <param name="maxValue">Obergrenze des Wertebereichs</param>
        /// <returns>zufälliger Integer Wert als String</returns>
        public static string GetRandomIntAsString(int minValue, int maxValue)
        {
            return System.Convert.ToString(GetRandomInt(minValue, maxValue));
        }
	}
}
