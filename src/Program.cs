using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("KrakenV3ProCFU.Tests")]

namespace KrakenV3ProCFU
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CLocalize.getInstance();
            Common.updateInfo = new UpdateInfo();
            Common.NextPage = PageIndex.FormFWUDongle;
            Form page;
            while ((page = CreatePage(Common.NextPage)) != null)
            {
                Application.Run(page);
            }
        }

        /// <summary>
        /// The page that Common.NextPage names, or null when the wizard ends.
        /// </summary>
        public static Form CreatePage(PageIndex index)
        {
            switch (index)
            {
                case PageIndex.FormFWUDongle:
                    return new FormFWUDongle();
                case PageIndex.FormFWUConnHeadset:
                case PageIndex.FormUpdateSTM32:
                    return new FormFWUConnHeadset();
                case PageIndex.FormFWUUpdateHeadset:
                    return new FormFWUUpdateHeadset();
                case PageIndex.FormCongratulation:
                    return new FormCongratulation();
                default:
                    return null;
            }
        }
    }
}
