/*
 * Lists the firmware update steps from Start (0) to End (21). The dongle comes first and then the
 * headset; for each, data is dumped, a file generated, firmware updated and data restored.
 */
using System.Timers;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    public enum UpdateStep
    {
        Start = 0,
        DongleDumpPersFile = 1,
        DongleDumpPersFac = 2,
        DongleDumpAppDataFac = 3,
        DongleDumpAppData = 4,
        DongleGENPERSFILE = 5,
        DongleUpdate = 6,
        DongleRestorePers = 7,
        DongleRestorePersFac = 8,
        DongleRestoreAppDataFac = 9,
        DongleRestoreAppData = 10,
        /// <summary>
        /// Each headset step is its dongle counterpart plus 10; for example, DongleUpdate 6 matches
        /// HeadsetUpdate 16.
        /// </summary>
        HeadsetDumpPersFile = 11,
        HeadsetDumpPersFac = 12,
        HeadsetDumpAppDataFac = 13,
        HeadsetDumpAppData = 14,
        HeadsetGENPERSFILE = 15,
        HeadsetUpdate = 16,
        HeadsetRestorePers = 17,
        HeadsetRestorePersFac = 18,
        HeadsetRestoreAppDataFac = 19,
        HeadsetRestoreAppData = 20,
        End = 21
    }
}
