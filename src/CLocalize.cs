using System.Globalization;

namespace KrakenV3ProCFU
{
    /// <summary>
    /// Holds the UI culture the program started with, so that worker and serial threads show the
    /// same language as the pages.
    /// </summary>
    public class CLocalize
    {
        private static CLocalize instance;
        private CultureInfo culture;

        private CLocalize()
        {
            culture = CultureInfo.CurrentUICulture;
        }

        public static CLocalize getInstance()
        {
            if (instance == null)
            {
                instance = new CLocalize();
            }
            return instance;
        }

        public CultureInfo getCulture()
        {
            return culture;
        }
    }
}
