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
            Form page;
            switch (index)
            {
                case PageIndex.FormFWUDongle:
                    page = new FormFWUDongle();
                    break;
                case PageIndex.FormFWUConnHeadset:
                case PageIndex.FormUpdateSTM32:
                    page = new FormFWUConnHeadset();
                    break;
                case PageIndex.FormFWUUpdateHeadset:
                    page = new FormFWUUpdateHeadset();
                    break;
                case PageIndex.FormCongratulation:
                    page = new FormCongratulation();
                    break;
                default:
                    return null;
            }
            // Mono paints no form whose background image is stretched; the page images are as
            // large as the pages, so there they are drawn as they are.
            if (Type.GetType("Mono.Runtime") != null)
            {
                page.BackgroundImageLayout = ImageLayout.Tile;
            }
            return page;
        }
    }
}
