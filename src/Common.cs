using CustomProgressBar;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    public static class Common
    {
        public static UpdateInfo updateInfo;
        public static PageIndex NextPage = PageIndex.FormFWUDongle;
        public static string dongleCOMPortname = "";
        public static string headsetCOMPortname = "";
        public static bool dongleupdated = false;
        public static bool headsetupdated = false;
        public static bool donglegenstart = false;
        public static bool headsetgenstart = false;
        public static ushort FWCRC = 0;
        public static bool fordummy = false;
        public static bool englishver = false;

        public static AutoResetEvent sendcmdresetevent = new AutoResetEvent(false);
        public static AutoResetEvent dongleresetevent = new AutoResetEvent(false);

        public static string workdir = AppDomain.CurrentDomain.BaseDirectory;
        public static string resfile = workdir + "firmware.resources";
        public static string DONGLE_FWFile = "dongle_fw.bin";
        public static string HEADSET_FWFile = "headset_fw.bin";
        public static string STM32_FWFile = "stm32_fw.bin";
        public static string DONGLE_PERSIST_BIN_FILE = "dongle_pers_data.bin";
        public static string DONGLE_FACT_PERSIST_BIN_FILE = "dongle_pers_factry.bin";
        public static string DONGLE_APP_DATA_BIN_FILE = "dongle_app_data.bin";
        public static string DONGLE_APP_DATA_FACT_BIN_FILE = "dongle_app_data_factry.bin";
        public static string HEADSET_PERSIST_BIN_FILE = "headset_pers_data.bin";
        public static string HEADSET_FACT_PERSIST_BIN_FILE = "headset_pers_factry.bin";
        public static string HEADSET_APP_DATA_BIN_FILE = "headset_app_data.bin";
        public static string HEADSET_APP_DATA_FACT_BIN_FILE = "headset_app_data_factry.bin";
        public static string DONGLE_FLASHLIST = "dongle_flashlist.txt";
        public static string DONGLE_LAYOUT = "dongle_layout.txt";
        public static string HEADSET_FLASHLIST = "headset_flashlist.txt";
        public static string HEADSET_LAYOUT = "headset_layout.txt";

        public const int MAX_RETRY = 3;
        /// <summary>
        /// Firmware bytes in one data packet: they stand from index 10 of the 43-byte frame, and
        /// the last byte is the checksum.
        /// </summary>
        public const int PACKLEN = 32;
        public const int logowidth = 120;
        public const int hspacebtnbottom = 37;
        public const int wspacebutton = 38;
        public static Color greendarktheme = Color.FromArgb(68, 214, 44);
        public static Color lightgray = Color.FromArgb(200, 200, 200);
        public static Color btnfontcolor = Color.White;

        public class VidPid
        {
            public string vid;
            public string pid;
            public bool connected;

            public VidPid(string vid, string pid, bool connected)
            {
                this.vid = vid;
                this.pid = pid;
                this.connected = connected;
            }

            public static bool operator ==(VidPid a, VidPid b)
            {
                if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                {
                    return ReferenceEquals(a, b);
                }
                return string.Equals(a.vid, b.vid, StringComparison.OrdinalIgnoreCase) && string.Equals(a.pid, b.pid, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(VidPid a, VidPid b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return this == obj as VidPid;
            }

            public override int GetHashCode()
            {
                return (vid + "&" + pid).ToUpperInvariant().GetHashCode();
            }
        }

        /// <summary>
        /// Runs the change on the thread of the control's window. A hidden control may have no
        /// handle yet, so the form it is on decides, as InvokeRequired does on Windows.
        /// </summary>
        private static void OnUIThread(Control control, Action change)
        {
            Control owner = control.TopLevelControl ?? control;
            if (owner.InvokeRequired)
            {
                owner.Invoke(change);
            }
            else
            {
                change();
            }
        }

        public static void updateText(Control control, string text, Color color)
        {
            OnUIThread(control, () =>
            {
                control.Text = text;
                control.ForeColor = color;
            });
        }

        public static void SetVisibleControl(Control control, bool visible)
        {
            OnUIThread(control, () => control.Visible = visible);
        }

        public static void updateBackground(Control control, Image image)
        {
            OnUIThread(control, () => control.BackgroundImage = image);
        }

        public static void EnableButton(Button button, bool enable)
        {
            OnUIThread(button, () => button.Enabled = enable);
        }

        public static void updateProgress(CustomProgressBar.CustomProgressBar progressbar, int value)
        {
            OnUIThread(progressbar, () => progressbar.Value = value);
        }

        public static void CloseForm(Form form)
        {
            OnUIThread(form, form.Close);
        }

        /// <summary>
        /// Frame of a headset command: HCI vendor command 0xFFF3 with the parameter length, then
        /// 0x04, the read (0x20) or write (0x21) type, the command class and the sub-command.
        /// </summary>
        public static void setcmdheader(byte[] frame, byte type, byte cmdclass, byte subcommand)
        {
            frame[0] = 0x01;
            frame[1] = 0xF3;
            frame[2] = 0xFF;
            frame[3] = (byte)(frame.Length - 4);
            frame[4] = 0x04;
            frame[5] = type;
            frame[6] = cmdclass;
            frame[7] = subcommand;
        }

        /// <summary>
        /// The last byte of the frame is the sum of the bytes from index 4 up to it.
        /// </summary>
        public static void setchecksum(byte[] frame, int length)
        {
            byte sum = 0;
            for (int i = 4; i < length - 1; i++)
            {
                sum += frame[i];
            }
            frame[length - 1] = sum;
        }

        public static void CalculateCheckSum(byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                FWCRC += b;
            }
        }

        /// <summary>
        /// A partition dump that is empty holds nothing to restore and is deleted, so the steps
        /// after it take it as missing. Unless keepblank, a factory persist dump that reads back
        /// all 0xFF (an erased partition) is deleted as well, and a fresh one is generated.
        /// </summary>
        public static void checkdumfile(bool dongle, bool keepblank)
        {
            string[] files = dongle
                ? new string[] { DONGLE_PERSIST_BIN_FILE, DONGLE_FACT_PERSIST_BIN_FILE, DONGLE_APP_DATA_BIN_FILE, DONGLE_APP_DATA_FACT_BIN_FILE }
                : new string[] { HEADSET_PERSIST_BIN_FILE, HEADSET_FACT_PERSIST_BIN_FILE, HEADSET_APP_DATA_BIN_FILE, HEADSET_APP_DATA_FACT_BIN_FILE };
            foreach (string file in files)
            {
                string path = workdir + file;
                if (!File.Exists(path))
                {
                    continue;
                }
                byte[] data = File.ReadAllBytes(path);
                bool blank = Array.TrueForAll(data, b => b == 0xFF);
                if (data.Length == 0 || (blank && !keepblank && file == files[1]))
                {
                    File.Delete(path);
                }
            }
        }
    }
}
