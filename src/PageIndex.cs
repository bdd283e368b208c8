/*
 * Names the pages Common.NextPage can select, plus Close; the members after 4 count on, so Close
 * is 7.
 */
using System.Timers;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    public enum PageIndex
    {
        FormGuide = 0x00,
        FormFWUDongle = 0x01,
        Formremovedongle = 0x02,
        FormFWUConnHeadset = 0x03,
        FormFWUUpdateHeadset = 0x04,
        FormUpdateSTM32	 ,
        FormCongratulation,
        Close
    };
}
