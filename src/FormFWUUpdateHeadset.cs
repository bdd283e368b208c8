/*
 * Updates the two firmware parts of a USB device from a borderless page that can be dragged. The
 * main image is flashed by writing flashtool and persist_datagen commands into a hidden cmd.exe
 * shell. A second image is then sent in numbered packets over the device's serial port. Device
 * arrival and removal come from DeviceListener through WndProc and set headsetconnect and
 * blconnect; these flags and curstate decide which path the Update button, the retry prompt and
 * each serial reply take. Each serial worker writes one command, and Headsetcomport_DataReceived
 * reads the reply and starts the next worker, so the chain runs on acknowledgements rather than on
 * worker completion. The workers, the serial event and the UI thread share headsetcomport,
 * Common.sendcmdresetevent and curstate, and every exit sets Common.NextPage before the page
 * closes.
 */
using CustomerFirmwareUpdater;
using KrakenV3ProCFU.Resources;
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Diagnostics;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net.NetworkInformation;
using KrakenV3ProCFU.Properties;

namespace KrakenV3ProCFU
{
    public partial class FormFWUUpdateHeadset : Form
    {
        /// <summary>
        /// Cursor position recorded at mouse-down, in the coordinates of the control that was
        /// pressed. MouseMove moves the form by the cursor's offset from this point, which is how
        /// the borderless window is dragged.
        /// </summary>
        private Point lastPoint = Point.Empty;
        /// <summary>
        /// Receives every window message through WndProc. Load registers the main-device and
        /// bootloader VID/PID pairs with it, and its events update the connection flags.
        /// </summary>
        private DeviceListener devlistener = new DeviceListener();

        /// <summary>
        /// Shared by the UI thread, the workers and the serial event thread. It decides how a reply
        /// is read: the same main-version reply starts the STM version check in CheckHeadsetFWVer
        /// but judges the finished flash in HeasetRESET. HeadsetWaitBL and HeasetRESET also stop a
        /// bootloader arrival from re-enabling Update.
        /// </summary>
        private eState curstate;
        /// <summary>
        /// Any failure path closes this port and sets it to null. Every sender therefore checks for
        /// null, builds a new SerialPort, and runs ConfigCOM before Open. Code that reads it must
        /// expect null at any time.
        /// </summary>
        private SerialPort headsetcomport = new SerialPort();
        /// <summary>
        /// True while the main device is present as a serial port. Load sets it from
        /// SetupAPI.GetPortName, and device events update it later.
        /// </summary>
        private bool headsetconnect;
        /// <summary>
        /// True while the bootloader VID/PID is present. In that mode no version can be read, so
        /// the Update button always takes the flash-tool path.
        /// </summary>
        private bool blconnect;
        /// <summary>
        /// Built in Load from Common.updateInfo. The listener event is matched against it with ==.
        /// </summary>
        private Common.VidPid headsetVidPid;
        private Common.VidPid BLVidPid;
        /// <summary>
        /// Counts how many times the version-check worker has been re-run after a failed result. It
        /// is compared against Common.MAX_RETRY and never reset while this form lives.
        /// </summary>
        private int getfwretry;
        /// <summary>
        /// Base index into a 0x40 reply. Sequence number is at [6], reply type at [9], subcommand
        /// at [10], status at [11], and payload starts at [12]. A 0x20 reply instead carries its
        /// three version bytes at [10], [11] and [12].
        /// </summary>
        private int subcmdackidx = 6;
        /// <summary>
        /// Opened before each STM transfer and read packet by packet. Its Position marks how far
        /// the image has been read, which can run ahead of datasend.
        /// </summary>
        private FileStream stmfilestream;
        private BinaryReader stmbr;
        /// <summary>
        /// Packet counter written into byte 9 of each data packet and then incremented. A data
        /// acknowledgement must echo offset-1. Byte arithmetic wraps: after the packet numbered
        /// 255, offset is 0 and (Byte)(0 - 1) is 255, so the match still holds.
        /// </summary>
        private Byte offset;
        /// <summary>
        /// File position the device has acknowledged. The 0x85 start reply sets it to 0, and each
        /// good 0x86 reply sets it to the reader's position. The program worker rewinds to it and
        /// reports "End" once it reaches the file length.
        /// </summary>
        private Int64 datasend;
        private int lastpacketlen;
        /// <summary>
        /// The hidden cmd.exe shell that runs the flash commands. FormClosed kills it if it is
        /// still running.
        /// </summary>
        private Process updateheadsetprocess;
        /// <summary>
        /// Receive buffer kept across serial events.
        /// </summary>
        private byte[] ReceivedData;

        public FormFWUUpdateHeadset()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks Retry or Cancel after any failed step, on whatever thread reports the failure.
        /// Retry resets the progress display and restarts the stage that still compares older. The
        /// main image is retried first, and the STM image only once the main one is current; if
        /// neither is older, Retry only resets the display. Without the needed device, Retry sends
        /// the user to the connection page instead. Cancel leaves the failure text shown and makes
        /// only the Cancel button usable.
        /// </summary>
        private void processupdatefail()
        {
            if (MessageBox.Show(ResourceStr.updatefail, labelHeader.Text, MessageBoxButtons.RetryCancel,
            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Retry)
            {
                Common.SetVisibleControl(labelPromptMessage, false);
                Common.SetVisibleControl(labelupdaterstatus, false);
                Common.SetVisibleControl(progressBarupdate, true);
                Common.updateProgress(progressBarupdate, 0);
                Common.updateText(labelUpdateprogress, "0%", Common.lightgray);
                if (Common.updateInfo.HeadsetSameVer < 0)
                {
                    // The flash-tool path can start from either the running device or its
                    // bootloader, so either flag is enough here.
                    if (blconnect || headsetconnect)
                    {
                        if (!backgroundWorkerHeadsetUpdater.IsBusy)
                            backgroundWorkerHeadsetUpdater.RunWorkerAsync();
                    }
                    else
                    {
                        Common.NextPage = PageIndex.FormFWUConnHeadset;
                        Common.CloseForm(this);
                    }
                }
                else if (Common.updateInfo.STM32SameVer < 0)
                {
                    // Opened fresh. A failed version reply calls here with the stream still open,
                    // so it is closed first.
                    if (stmbr != null)
                        stmbr.Close();
                    stmfilestream = File.OpenRead(Common.workdir + Common.STM32_FWFile);
                    stmbr = new BinaryReader(stmfilestream);
                    // The STM transfer needs the device's serial port, so only headsetconnect is
                    // checked here, not blconnect.
                    if (headsetconnect)
                    {
                        if (!backgroundWorkerCheckDFU.IsBusy)
                            backgroundWorkerCheckDFU.RunWorkerAsync();
                    }
                    else
                    {
                        Common.NextPage = PageIndex.FormFWUConnHeadset;
                        Common.CloseForm(this);
                    }
                }
            }
            else
            {
                Common.updateText(labelUpdateInfor, ResourceStr.updatefail, Color.Red);
                Common.SetVisibleControl(buttonCancel, true);
                Common.updateBackground(buttonCancel, Properties.Resources.button_cancel_normal);
                Common.EnableButton(buttonCancel, true);
            }
        }

        /// <summary>
        /// Sets up painting and the header, registers both VID/PID pairs with the listener, then
        /// checks which device is present. The serial-port lookup shows both versions and marks
        /// whether an update is needed. A bootloader device shows the target version and enables
        /// Update. With neither present, the page closes toward the connection page.
        /// </summary>
        private void FormFWUUpdateHeadset_Load(object sender, EventArgs e)
        {
            DoubleBuffered = true;

            this.SetStyle(ControlStyles.UserPaint, true);

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            this.BackgroundImage = Properties.Resources.v3pro;
            // In dummy mode a suffix is added to the product name. Otherwise the format string
            // itself is upper-cased before formatting.
            if (Common.fordummy)
                labelHeader.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
            else
                labelHeader.Text = string.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());

            labelHeader.ForeColor = Common.greendarktheme;
            Text = labelHeader.Text;
            buttonCancel.Enabled = true;
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
            buttonUpdate.Enabled = true;
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
            try
            {
                //--Localization for UI texts
                buttonCancel.Text = ResourceStr.cancel;
                buttonUpdate.Text = ResourceStr.update;
                // The handler is attached before the listener starts on this form's handle.
                // Messages reach the listener through WndProc.
                devlistener.RaiseDeviceEvent += new EventHandler<DeviceListenerEvent>(HandleDeviceListenerEvent);
                buttonCancel.Enabled = true;
                buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                labeltargetver.Visible = false;
                labelCurFWver.Visible = false;
                labelCurFWver.Text = ResourceStr.headsetver;
                labeltargetver.Text = ResourceStr.newver;

                headsetVidPid = new Common.VidPid(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID, false);
                BLVidPid = new Common.VidPid(Common.updateInfo.BLVID, Common.updateInfo.BLPID, false);
                devlistener.AddDevice(headsetVidPid);
                devlistener.AddDevice(BLVidPid);
                devlistener.Start(Handle);
                if (Common.fordummy)
                    labelHeader.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
                else
                    labelHeader.Text = string.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());

                labelHeader.ForeColor = Common.greendarktheme;
                Text = labelHeader.Text;
                // An empty port name means the main device is not present as a serial port. In
                // that case Update stays disabled unless the bootloader check below turns it back
                // on.
                Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                if (Common.headsetCOMPortname != "")
                {
                    headsetconnect = true;
                    labelCurFWver.Visible = true;
                    labeltargetver.Visible = true;
                    // Shows the main version and the STM version joined by a dot. For example,
                    // main bytes 1, 2, 3 read as "1.02.03" and STM bytes 1, 2, 3 read as "1023",
                    // giving "1.02.03.1023" after the label text.
                    labelCurFWver.Text = ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer + "." + Common.updateInfo.ActSTM32FWVer;
                    labelCurFWver.ForeColor = Common.lightgray;
                    labeltargetver.Text = ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer;
                    // The SameVer values are string.Compare results, so negative means the device
                    // string sorts before the new one. For example, "1.02.03" against "1.02.10"
                    // differs first at '0' versus '1' and gives a negative value, so an update is
                    // required.
                    if (Common.updateInfo.HeadsetSameVer < 0 || Common.updateInfo.STM32SameVer < 0)
                    {
                        labeltargetver.ForeColor = Common.greendarktheme;
                        labelupdaterstatus.Visible = true;
                        labelupdaterstatus.ForeColor = Common.greendarktheme;
                        labelupdaterstatus.Text = ResourceStr.anupdaterequired;
                    }
                    else
                        labeltargetver.ForeColor = Common.lightgray;
                }
                else
                {
                    headsetconnect = false;
                    buttonUpdate.Enabled = false;
                    buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                }

                // In bootloader mode the current version is unknown, so only the label text is
                // shown, the target is highlighted and Update is enabled.
                blconnect = SetupAPI.USBDevExist(Common.updateInfo.BLVID, Common.updateInfo.BLPID);
                if (blconnect)
                {
                    labelCurFWver.Text = ResourceStr.headsetver;
                    labelCurFWver.Visible = true;
                    labelCurFWver.ForeColor = Common.lightgray;
                    labeltargetver.Text = ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer;
                    labeltargetver.ForeColor = Common.greendarktheme;
                    labeltargetver.Visible = true;
                    buttonUpdate.Enabled = true;
                    buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                }

                // With neither device found, the page hands over to the connection page instead of
                // showing anything.
                if (!headsetconnect && !blconnect)
                {
                    Common.NextPage = PageIndex.FormFWUConnHeadset;
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Updates the connection flags from listener events. When the main device arrives, it
        /// polls up to ten times for its serial port name, sleeping one second after every lookup,
        /// so even a first-try hit blocks the raising thread for a second. If the flash tool has
        /// just queued its reset, the arrival starts the version check that judges the flash.
        /// </summary>
        private void HandleDeviceListenerEvent(object sender, DeviceListenerEvent e)
        {
            if (headsetVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    headsetconnect = false;
                }
                else
                {
                    headsetconnect = true;
                    Common.headsetCOMPortname = "";
                    // i-- > 0 allows exactly ten lookups. If all ten fail, the port name stays
                    // empty.
                    int i = 10;
                    while (Common.headsetCOMPortname == "" && i-- > 0)
                    {
                        Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                        Thread.Sleep(1000);
                    }


                    if (curstate == eState.HeasetRESET && !backgroundWorkercheckver.IsBusy)
                        backgroundWorkercheckver.RunWorkerAsync();
                }
            }
            else if (BLVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    blconnect = false;
                }
                else
                {
                    blconnect = true;
                    // A bootloader arrival enables Update, except while the flash tool is waiting
                    // for the board or resetting it; there the button must stay off.
                    if (curstate != eState.HeadsetWaitBL
                        && curstate != eState.HeasetRESET)
                    {
                        buttonUpdate.Enabled = true;
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                    }

                }
            }
            // The test is true only when the main device is present and the bootloader is not.
            // Then the page waits for a main-version reply, and a 7-byte reply in this state
            // starts the flash path in Headsetcomport_DataReceived.
            if (curstate == eState.STATE_NULL)
            {
                if ((blconnect && !headsetconnect) || (headsetconnect && !blconnect))
                {
                    if (headsetconnect)
                    {
                        curstate = eState.CheckHeadsetFWVer;
                    }
                }
            }
        }

        /// <summary>
        /// Pins Update to the bottom-right corner and Cancel to its left, with the spacing taken
        /// from Common. It then shrinks the header font one point at a time until the header fits
        /// beside the logo. The logo width is scaled by Width/730, so at the designed width of 730
        /// the ratio is 1. NextPage becomes Close so that a plain close ends the application flow.
        /// </summary>
        private void FormFWUUpdateHeadset_Shown(object sender, EventArgs e)
        {
            buttonUpdate.Location = new Point(Size.Width - buttonUpdate.Width - 40, Size.Height - buttonUpdate.Height - Common.hspacebtnbottom);
            buttonCancel.Location = new Point(buttonUpdate.Location.X - Common.wspacebutton - buttonCancel.Width, buttonUpdate.Location.Y);
            Common.NextPage = PageIndex.Close;
            float PageRatio = Width / 730f;
            while (labelHeader.Width > Width - (Common.logowidth * PageRatio) - 50)
            {
                labelHeader.Font = new Font(labelHeader.Font.FontFamily, labelHeader.Font.Size - 1);
            }
        }

        private void buttonCancel_MouseEnter(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_hover;
        }

        private void buttonCancel_MouseLeave(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
        }

        private void buttonUpdate_MouseEnter(object sender, EventArgs e)
        {
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_hover;
        }

        private void buttonUpdate_MouseLeave(object sender, EventArgs e)
        {
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
        }

        /// <summary>
        /// curstate is set before the Next test, so the state changes even when the click only
        /// leaves the page. The button reads "next" after the version reply found both parts
        /// current, and then it opens the connection page. Otherwise both buttons are disabled, the
        /// progress is reset, and one path is chosen.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            curstate = eState.HeadsetUPDATE;
            if (buttonUpdate.Text == ResourceStr.next)
            {
                Common.NextPage = PageIndex.FormFWUConnHeadset;
                this.Close();
                return;
            }
            labelupdaterstatus.Visible = false;
            buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
            buttonUpdate.Enabled = false;
            buttonCancel.Enabled = false;
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_disabled;
            progressBarupdate.Value = 0;
            labelUpdateprogress.Text = "0%";
            labelUpdateprogress.ForeColor = Common.lightgray;
            // A present bootloader forces the flash-tool path because its version cannot be
            // compared. Otherwise the main image is flashed first if it is older, and the STM
            // transfer starts only when the main image is current.
            if (blconnect || Common.updateInfo.HeadsetSameVer < 0)
            {
                if (!backgroundWorkerHeadsetUpdater.IsBusy)
                    backgroundWorkerHeadsetUpdater.RunWorkerAsync();
            }
            else if (Common.updateInfo.STM32SameVer < 0)
            {
                labelUpdateInfor.Visible = true;
                labelUpdateprogress.Visible = true;
                progressBarupdate.Visible = true;
                // The firmware file stays open across the whole packet transfer. The failure
                // handlers close it, and so does the page's close.
                stmfilestream = File.OpenRead(Common.workdir + Common.STM32_FWFile);
                stmbr = new BinaryReader(stmfilestream);
                if (!backgroundWorkerCheckDFU.IsBusy)
                    backgroundWorkerCheckDFU.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Leaving through Cancel sets NextPage to Close, and FormClosed then cleans up the shell,
        /// the reader and the tool processes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_clicked;
            Common.NextPage = PageIndex.Close;
            Close();
        }

        /// <summary>
        /// Runs a hidden cmd.exe shell and sends it one command at a time, each followed by an echo
        /// of %errorlevel%. The resulting "errorlevel=N" lines are the only completion signal, and
        /// each one selects the next command. The order is: dump four partitions (progress 1 to 3),
        /// optionally regenerate the persist file, erase and flash (progress 4 onward), restore the
        /// dumps, and reset. The loop ends when the shell exits. The completion handler treats the
        /// run as successful only if curstate reached HeasetRESET.
        /// </summary>
        private void backgroundWorkerHeadsetUpdater_DoWork(object sender, DoWorkEventArgs e)
        {
            var ci = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = ci.getCulture();
            updateheadsetprocess = new Process();
            updateheadsetprocess.StartInfo = new ProcessStartInfo("cmd.exe");
            updateheadsetprocess.StartInfo.UseShellExecute = false;
            updateheadsetprocess.StartInfo.RedirectStandardOutput = true;
            updateheadsetprocess.StartInfo.RedirectStandardInput = true;
            updateheadsetprocess.StartInfo.CreateNoWindow = true;
            updateheadsetprocess.StartInfo.WorkingDirectory = Common.workdir;
            updateheadsetprocess.Start();

            // The progress code compares this value with < HeadsetUpdate, so it relies on the
            // declared order of UpdateStep members.
            UpdateStep updatestep = UpdateStep.Start;
            string FWU_DUMP_PERSIST_DATA_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file "
            + Common.HEADSET_PERSIST_BIN_FILE + " --partition nxh_pers_data";
            string FWU_DUMP_PERSIST_FACT_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file "
            + Common.HEADSET_FACT_PERSIST_BIN_FILE + " --partition nxh_pers_factry";
            string FWU_DUMP_APP_DATA_FACT_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file "
            + Common.HEADSET_APP_DATA_FACT_BIN_FILE + " --partition app_data_factry";
            string FWU_DUMP_APP_DATA_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file "
            + Common.HEADSET_APP_DATA_BIN_FILE + " --partition app_data";
            string FWU_TOOL_ERASE_CHIP = "flashtool.exe --dev kl --connection usb --erase-chip --flash-list  "
            + Common.HEADSET_FLASHLIST + " --layout " + Common.HEADSET_LAYOUT + " -v";

            string FWU_TOOL_RESTORE_PERSIST_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file "
            + Common.HEADSET_PERSIST_BIN_FILE + " --partition nxh_pers_data";
            string FWU_TOOL_RESTORE_PERSIST_FACT_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file "
            + Common.HEADSET_FACT_PERSIST_BIN_FILE + " --partition nxh_pers_factry";
            string FWU_TOOL_RESTORE_APP_DATA_FACT_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file "
            + Common.HEADSET_APP_DATA_FACT_BIN_FILE + " --partition app_data_factry";
            string FWU_TOOL_RESTORE_APP_DATA_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file "
            + Common.HEADSET_APP_DATA_BIN_FILE + " --partition app_data";
            string FWU_TOOL_RESET_CHIP = "flashtool.exe --dev kl --connection usb --reset";
            string FWU_GEN_PERSIST_FILE = "persist_datagen.exe  --generate-devinfo " + Common.HEADSET_FACT_PERSIST_BIN_FILE;

            // Cleared when the persist file is regenerated because a version reply was short. Then
            // only the factory persist partition is restored before the reset, and the other three
            // dumps are left in place.
            bool restoreall = true;
            // Makes the power-the-board instruction appear once, even if the tool repeats that
            // line.
            bool powerprompted = false;

            // Errorlevel is echoed after each command because the shell never exits between
            // commands. The echoed line is the only way this loop learns whether a command worked.
            updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_DATA_FILE);
            updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
            updatestep = UpdateStep.HeadsetDumpPersFile;
            string strLine = "";
            int pgbarpct = 0;
            while (!updateheadsetprocess.HasExited)
            {
                // ReadLine blocks until the shell writes a line. A null line is skipped, and the
                // loop re-checks HasExited.
                strLine = updateheadsetprocess.StandardOutput.ReadLine();
                if (strLine != null)
                {
                    Console.WriteLine(strLine);

                    // Matches the tool's exact power-prompt line. It swaps in the power
                    // instruction background and closes the serial port. It also sets
                    // HeadsetWaitBL, so the bootloader arrival that follows does not re-enable
                    // Update.
                    if (!powerprompted && strLine == "[##---------------------------------------------------------] Connect and power the board")
                    {
                        powerprompted = true;
                        Common.updateBackground(this, Properties.Resources.hypersensepower);
                        Common.updateText(labelhypersensepower, ResourceStr.hypersensepower, Common.greendarktheme);
                        if (headsetcomport != null && headsetcomport.IsOpen)
                        {
                            headsetcomport.Close();
                        }
                        curstate = eState.HeadsetWaitBL;
                    }
                    else if (strLine.Contains("info:") || strLine.Contains("creating"))
                    {
                        Common.SetVisibleControl(labelPromptMessage, true);
                        Common.updateText(labelPromptMessage, ResourceStr.Nounplug, Common.greendarktheme);
                        Common.SetVisibleControl(labelUpdateInfor, true);
                        Common.SetVisibleControl(labelUpdateprogress, true);
                        Common.SetVisibleControl(progressBarupdate, true);
                        Common.updateText(labelPromptMessage, ResourceStr.Nounplug, Common.greendarktheme);
                        Common.updateBackground(this, Properties.Resources.v3pro);
                        Common.SetVisibleControl(labelhypersensepower, false);
                    }
                    else if (strLine.StartsWith("errorlevel="))
                    {
                        if (strLine == "errorlevel=0")
                        {
                            // Each dump counts as successful only if its file now exists in
                            // workdir. A zero errorlevel without the file matches none of the
                            // steps here, so no further command is sent.
                            if (updatestep == UpdateStep.HeadsetDumpPersFile && File.Exists(Common.workdir + Common.HEADSET_PERSIST_BIN_FILE))
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(1);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpPersFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpPersFac && File.Exists(Common.workdir + Common.HEADSET_FACT_PERSIST_BIN_FILE))
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(2);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpAppDataFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpAppDataFac && File.Exists(Common.workdir + Common.HEADSET_APP_DATA_FACT_BIN_FILE))
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(3);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpAppData;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpAppData && File.Exists(Common.workdir + Common.HEADSET_APP_DATA_BIN_FILE))
                            {
                                // All four dump files must exist before the erase. If any is
                                // missing, persist_datagen runs first and restoreall stays true.
                                Common.checkdumfile(false, false);
                                if (!File.Exists(Common.workdir + Common.HEADSET_PERSIST_BIN_FILE) ||
                                    !File.Exists(Common.workdir + Common.HEADSET_APP_DATA_BIN_FILE) ||
                                    !File.Exists(Common.workdir + Common.HEADSET_APP_DATA_FACT_BIN_FILE) ||
                                    !File.Exists(Common.workdir + Common.HEADSET_FACT_PERSIST_BIN_FILE))
                                {
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                                else if (Common.headsetgenstart)
                                {
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    restoreall = false;
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                                else
                                {
                                    // The erase runs under HeadsetGENPERSFILE, as after a regenerate,
                                    // so that its failure ends the shell instead of queuing it again.
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    backgroundWorkerHeadsetUpdater.ReportProgress(4);
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                            }
                            else if (updatestep == UpdateStep.HeadsetUpdate)
                            {
                                Common.checkdumfile(false, true);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_PERSIST_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetRestorePersFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetRestorePersFac)
                            {
                                // Each dump file is deleted only after its own restore has
                                // returned errorlevel 0. A failure before that leaves the
                                // remaining dumps in workdir.
                                File.Delete(Common.workdir + Common.HEADSET_FACT_PERSIST_BIN_FILE);
                                if (restoreall)
                                {
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_PERSIST_FILE);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    updatestep = UpdateStep.HeadsetRestorePers;
                                }
                                else
                                {
                                    // The reset command is not followed by an errorlevel echo, so
                                    // exit follows it directly. curstate HeasetRESET marks success
                                    // for the completion handler and for the device-arrival
                                    // handler.
                                    curstate = eState.HeasetRESET;
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESET_CHIP);
                                    updateheadsetprocess.StandardInput.WriteLine("exit");
                                }
                            }
                            else if (updatestep == UpdateStep.HeadsetRestorePers)
                            {
                                File.Delete(Common.workdir + Common.HEADSET_PERSIST_BIN_FILE);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_APP_DATA_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetRestoreAppData;
                            }
                            else if (updatestep == UpdateStep.HeadsetRestoreAppData)
                            {
                                File.Delete(Common.workdir + Common.HEADSET_APP_DATA_BIN_FILE);

                                updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_APP_DATA_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetRestoreAppDataFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetRestoreAppDataFac)
                            {
                                File.Delete(Common.workdir + Common.HEADSET_APP_DATA_FACT_BIN_FILE);
                                curstate = eState.HeasetRESET;
                                updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_RESET_CHIP);
                                updateheadsetprocess.StandardInput.WriteLine("exit");
                            }
                            // Any later success line also queues an exit once curstate is
                            // HeasetRESET. The shell ends at the first exit it reaches, after the
                            // reset command.
                            if (curstate == eState.HeasetRESET)
                                updateheadsetprocess.StandardInput.WriteLine("exit");
                        }
                        else
                        {
                            // A failed dump with neither device connected ends the shell, which
                            // leads to the failure prompt. While a device is present, a failed
                            // dump is passed over and the next dump is queued as though it had
                            // succeeded.
                            if (updatestep == UpdateStep.HeadsetDumpAppData || updatestep == UpdateStep.HeadsetDumpAppDataFac ||
                                updatestep == UpdateStep.HeadsetDumpPersFac || updatestep == UpdateStep.HeadsetDumpPersFile)
                            {
                                if (!headsetconnect && !blconnect)
                                {
                                    updateheadsetprocess.StandardInput.WriteLine("exit");
                                    return;
                                }
                            }
                            if (updatestep == UpdateStep.HeadsetDumpPersFile)
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(1);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpPersFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpPersFac)
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(2);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FACT_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpAppDataFac;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpAppDataFac)
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(3);
                                updateheadsetprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FILE);
                                updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                updatestep = UpdateStep.HeadsetDumpAppData;
                            }
                            else if (updatestep == UpdateStep.HeadsetDumpAppData)
                            {
                                // After a failed last dump, the same file check decides between
                                // regenerating the persist file and erasing.
                                Common.checkdumfile(false, true);

                                if (!File.Exists(Common.workdir + Common.HEADSET_PERSIST_BIN_FILE) ||
                                   !File.Exists(Common.workdir + Common.HEADSET_APP_DATA_BIN_FILE) ||
                                   !File.Exists(Common.workdir + Common.HEADSET_APP_DATA_FACT_BIN_FILE) ||
                                   !File.Exists(Common.workdir + Common.HEADSET_FACT_PERSIST_BIN_FILE))
                                {
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                                else if (Common.headsetgenstart)
                                {
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    restoreall = false;
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                                else
                                {
                                    updatestep = UpdateStep.HeadsetGENPERSFILE;
                                    backgroundWorkerHeadsetUpdater.ReportProgress(4);
                                    updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                                    updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                }
                            }
                            else
                            {
                                updateheadsetprocess.StandardInput.WriteLine("exit");
                            }
                        }
                    }
                    else if (updatestep == UpdateStep.HeadsetGENPERSFILE && strLine.Contains("NVM written to"))
                    {
                        updateheadsetprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                        updateheadsetprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                    }
                    else if (strLine.Contains("+++ flashing FW ..."))
                    {
                        updatestep = UpdateStep.HeadsetUpdate;
                    }
                    else if (strLine.Trim().StartsWith("[#") && strLine.Trim().EndsWith("%"))
                    {
                        // The percentage is the text between the last ']' and the last '%'. For
                        // example, "[####------] 42%" yields " 42", and Convert.ToInt32 accepts
                        // the leading space.
                        int pctsper = (strLine.LastIndexOf(']') + 1);
                        int pctepos = (strLine.LastIndexOf("%"));
                        int pct = Convert.ToInt32(strLine.Substring(pctsper, pctepos - pctsper));
                        // Only a rise over the previous value is reported. pgbarpct follows the
                        // last value seen, not the highest, so a drop lowers the threshold.
                        if (updatestep == UpdateStep.HeadsetUpdate)
                        {
                            //--Update pgbarpct progress bar
                            if (pct > pgbarpct)
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(pct);
                            }
                            pgbarpct = pct;
                        }
                        else if (updatestep < UpdateStep.HeadsetUpdate)
                        {
                            // Before flashing, tool progress is scaled into 4 to 10. For example,
                            // 42 gives 4 + 2.52 = 6.52, which truncates to 6, and 100 gives 10.
                            pct = (int)(4 + (pct * 0.06));
                            //--Update pgbarpct progress bar
                            if (pct > pgbarpct)
                            {
                                backgroundWorkerHeadsetUpdater.ReportProgress(pct);
                            }
                            pgbarpct = pct;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Serial settings are 115200 baud, 8 data bits, no parity, one stop bit, no handshake, and
        /// DTR on. Reads never time out and writes time out after three seconds. The handler is
        /// removed before it is added, so repeated calls on the same port leave it attached once.
        /// </summary>
        private void ConfigCOM()
        {
            headsetcomport.PortName = Common.headsetCOMPortname;
            headsetcomport.BaudRate = 115200;
            headsetcomport.Parity = Parity.None;
            headsetcomport.DataBits = 8;
            headsetcomport.StopBits = StopBits.One;
            headsetcomport.ReadTimeout = System.IO.Ports.SerialPort.InfiniteTimeout;
            headsetcomport.WriteTimeout = 3000;
            headsetcomport.Handshake = Handshake.None;
            headsetcomport.DtrEnable = true;
            headsetcomport.DataReceived -= Headsetcomport_DataReceived;
            headsetcomport.DataReceived += Headsetcomport_DataReceived;
        }

        /// <summary>
        /// Runs on the serial port's event thread for each arrival of data. It checks two
        /// byte-count thresholds, then splits the reply into sequence number, reply type,
        /// subcommand and status. 0x40 replies continue the STM protocol by starting the next
        /// worker. 0x20 replies carry the main version. Several outcomes close the port and set it
        /// to null.
        /// </summary>
        private void Headsetcomport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            var ci = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = ci.getCulture();

            try
            {
                // This check runs before the 24-byte threshold below. A 7-byte reply while the
                // page waits for the main version marks the persist file for regeneration and
                // starts the flash path.
                if (headsetcomport.BytesToRead == 7 && curstate == eState.CheckHeadsetFWVer)
                {
                    Common.headsetgenstart = true;
                    if (!backgroundWorkerHeadsetUpdater.IsBusy)
                        backgroundWorkerHeadsetUpdater.RunWorkerAsync();
                }




                // Set on every data event, even one too short to parse. A sender waiting on it
                // wakes at the first bytes of any reply.
                Common.sendcmdresetevent.Set();
                // Shorter data stays in the driver buffer. A later event sees the accumulated
                // count.
                if (headsetcomport.BytesToRead < 24)
                    return;
                // The buffer is kept between events. It is allocated to the current byte count
                // only when absent or shorter than that count, and it is cleared before every read.
                int bytestoread = headsetcomport.BytesToRead;
                if (ReceivedData == null || ReceivedData.Length < bytestoread)
                {
                    ReceivedData = new byte[bytestoread];
                }

                Array.Clear(ReceivedData, 0, ReceivedData.Length);
                headsetcomport.Read(ReceivedData, 0, bytestoread);
                byte seqnum = ReceivedData[subcmdackidx];
                byte replytype = ReceivedData[subcmdackidx + 3];
                byte subcommand = ReceivedData[subcmdackidx + 4];
                byte status = ReceivedData[subcmdackidx + 5];

                if (replytype == 0x40)
                {
                    switch (subcommand)
                    {
                        //--Read STM version
                        case 0x81:
                            // Every subcommand below treats seqnum 0 with status 1 as acceptance.
                            if (seqnum == 0 && status == 1)
                            {
                                // The three payload bytes become one string, with the middle byte
                                // padded to two digits. For example, 1, 2, 3 gives "1023", and
                                // against a target of "1024" the compare is negative, so an update
                                // is marked.
                                string stmfwvar = string.Format("{0}{1:d2}{2}"
                                , ReceivedData[subcmdackidx + 6]
                                , ReceivedData[subcmdackidx + 7]
                                , ReceivedData[subcmdackidx + 8]);
                                Common.updateInfo.ActSTM32FWVer = stmfwvar;
                                Common.updateInfo.STM32SameVer = string.Compare(Common.updateInfo.ActSTM32FWVer, Common.updateInfo.STM32NewVer);
                                //--Check version
                                if (curstate == eState.CHECKSTMFWVer)
                                {
                                    Common.updateText(labelCurFWver, ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer + "." + Common.updateInfo.ActSTM32FWVer,
                                        Common.lightgray);
                                    if (Common.updateInfo.HeadsetSameVer < 0 || Common.updateInfo.STM32SameVer < 0)
                                    {
                                        Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                                        Common.greendarktheme);
                                        Common.EnableButton(buttonUpdate, true);
                                        Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                                        Common.SetVisibleControl(labelupdaterstatus, true);
                                        Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired, Common.greendarktheme);
                                    }
                                    else
                                    {
                                        Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                                        Common.lightgray);
                                        Common.SetVisibleControl(labelPromptMessage, true);
                                        Common.updateText(labelPromptMessage, ResourceStr.donglelatestfw, Common.greendarktheme);
                                        Common.updateText(buttonUpdate, ResourceStr.next, Common.btnfontcolor);
                                        Common.EnableButton(buttonUpdate, true);
                                        Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                                    }
                                }
                                else if (curstate == eState.CHECKSTMVERAfter)
                                {
                                    Common.updateText(labelCurFWver, ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer + "." + Common.updateInfo.ActSTM32FWVer,
                                        Common.lightgray);
                                    if (Common.updateInfo.HeadsetSameVer < 0 || Common.updateInfo.STM32SameVer < 0)
                                    {
                                        Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                                        Common.greendarktheme);
                                        Common.EnableButton(buttonUpdate, true);
                                        Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                                        Common.SetVisibleControl(labelupdaterstatus, true);
                                        Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired, Common.greendarktheme);
                                    }
                                    else
                                    {
                                        Common.headsetupdated = true;
                                        Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                                        Common.lightgray);
                                        Common.SetVisibleControl(labelPromptMessage, true);
                                        Common.updateText(labelPromptMessage, ResourceStr.donglelatestfw, Common.greendarktheme);
                                        Common.updateText(buttonUpdate, ResourceStr.next, Common.btnfontcolor);
                                        Common.NextPage = PageIndex.FormCongratulation;
                                        Common.CloseForm(this);
                                    }

                                    // The port is torn down in this order: discard both buffers,
                                    // suppress finalization of the base stream, close, then drop
                                    // the reference. Errors during teardown are ignored, and the
                                    // next sender builds a new port.
                                    curstate = eState.STATE_NULL;
                                    try
                                    {
                                        headsetcomport.DiscardInBuffer();
                                        headsetcomport.DiscardOutBuffer();
                                        GC.SuppressFinalize(headsetcomport.BaseStream);
                                        headsetcomport.Close();

                                    }
                                    catch
                                    {

                                    }
                                    headsetcomport = null;
                                }
                            }
                            else
                            {
                                // A refused version read goes straight to the Retry/Cancel prompt
                                // on this serial thread.
                                processupdatefail();
                            }
                            break;
                        case 0x83:
                            if (seqnum == 0 && status == 1)
                            {
                                // After the device accepts 0x83, the 0x84 query is sent again.
                                // This loop repeats through 0x83 until the query's payload byte
                                // reads 1.
                                Thread.Sleep(100);
                                if (!backgroundWorkerCheckDFU.IsBusy)
                                    backgroundWorkerCheckDFU.RunWorkerAsync();
                            }
                            else
                            {
                                MessageBox.Show("Set DFU Mode status Fail");
                            }
                            break;
                        case 0x84:
                            if (seqnum == 0 && status == 1)
                            {
                                // Payload byte 1 starts the transfer with 0x85. Any other value
                                // first sends 0x83 and then queries again.
                                if (ReceivedData[subcmdackidx + 6] == 0x01)
                                {
                                    if (!backgroundWorkerFWUStart.IsBusy)
                                        backgroundWorkerFWUStart.RunWorkerAsync();
                                }
                                else
                                {
                                    if (!backgroundWorkerenterfwumode.IsBusy)
                                        backgroundWorkerenterfwumode.RunWorkerAsync();
                                }
                                break;
                            }
                            else
                            {
                                MessageBox.Show("Set DFU Mode status Fail");
                                break;
                            }
                        case 0x85:
                            if (seqnum == 0 && status == 1)
                            {
                                // Cleared before the first data packet, with the acknowledged
                                // position of an earlier run. The end command later sends
                                // Common.FWCRC to the headset.
                                Common.FWCRC = 0;
                                datasend = 0;
                                curstate = eState.STMFWUPDATEING;
                                if (!backgroundWorkerProgram.IsBusy)
                                    backgroundWorkerProgram.RunWorkerAsync();
                            }
                            else
                            {
                                MessageBox.Show("Set DFU Mode status Fail");
                            }
                            break;
                        case 0x86:
                            if (seqnum == 0 && status == 1)
                            {
                                byte retoffset = ReceivedData[subcmdackidx + 6];

                                // The acknowledgement must echo the number of the packet just
                                // sent. On a mismatch no worker is restarted, so the transfer
                                // stops at this point.
                                if (retoffset != (Byte)(offset - 1))
                                {
                                    MessageBox.Show("this returned data was not for current packet!");
                                    break;
                                }
                                else
                                {
                                    // Records the acknowledged position. It then waits for the
                                    // previous packet's worker to finish, since that worker wakes
                                    // from the event set above, and starts the next packet.
                                    // Packets are driven from here; the worker's completion does
                                    // nothing for a normal packet.
                                    datasend = stmbr.BaseStream.Position;
                                    while (backgroundWorkerProgram.IsBusy)
                                    {
                                        Thread.Sleep(100);
                                    }
                                    if (!backgroundWorkerProgram.IsBusy)
                                        backgroundWorkerProgram.RunWorkerAsync();
                                    else
                                        MessageBox.Show("backgroundWorkerProgram is busy when send data");
                                }
                            }
                            else
                            {
                                MessageBox.Show("Send Fw data Fail");
                            }
                            break;
                        case 0x87:
                            if (seqnum == 0 && status == 1)
                            {
                                if (ReceivedData[subcmdackidx + 6] == 0x1) //CRC check result
                                {
                                    // After a pause of half a second the STM version is read
                                    // again, and curstate CHECKSTMVERAfter makes the 0x81 reply
                                    // judge the result. A checksum failure only shows a message
                                    // and is not retried.
                                    Thread.Sleep(500);
                                    curstate = eState.CHECKSTMVERAfter;
                                    if (!backgroundWorkerCheckSTMVer.IsBusy)
                                        backgroundWorkerCheckSTMVer.RunWorkerAsync();

                                }
                                else
                                {
                                    MessageBox.Show("checksum not correct");
                                }
                            }

                            break;
                        default:
                            // Any other subcommand resets the state and tears down the port.
                            curstate = eState.STATE_NULL;
                            try
                            {
                                headsetcomport.DiscardInBuffer();
                                headsetcomport.DiscardOutBuffer();
                                GC.SuppressFinalize(headsetcomport.BaseStream);
                                headsetcomport.Close();

                            }
                            catch
                            {

                            }
                            headsetcomport = null;
                            break;
                    }
                }
                else if (replytype == 0x20)
                {
                    // The main version is built as major.minor.patch, with minor and patch padded
                    // to two digits. For example, 1, 2, 3 gives "1.02.03".
                    string hfwver = string.Format("{0}.{1:d2}.{2:d2}"
                        , ReceivedData[subcmdackidx + 4]
                        , ReceivedData[subcmdackidx + 5]
                        , ReceivedData[subcmdackidx + 6]);
                    Common.SetVisibleControl(labelCurFWver, true);
                    Common.SetVisibleControl(labeltargetver, true);
                    Common.updateInfo.ActHeadsetFWVer = hfwver;
                    // On the first check, the main version is compared and the STM version request
                    // follows.
                    if (curstate == eState.CheckHeadsetFWVer)
                    {
                        Common.updateInfo.HeadsetSameVer = string.Compare(Common.updateInfo.ActHeadsetFWVer, Common.updateInfo.HeadsetNewVer);
                        curstate = eState.CHECKSTMFWVer;
                        if (!backgroundWorkerCheckSTMVer.IsBusy)
                            backgroundWorkerCheckSTMVer.RunWorkerAsync();
                    }
                    else if (curstate == eState.HeasetRESET)
                    {
                        Common.updateInfo.HeadsetSameVer = string.Compare(Common.updateInfo.ActHeadsetFWVer, Common.updateInfo.HeadsetNewVer);
                        Common.updateText(labelCurFWver, ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer + "." + Common.updateInfo.ActSTM32FWVer,
                        Common.lightgray);
                        if (Common.updateInfo.HeadsetSameVer < 0)
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                           Common.lightgray);
                            Common.EnableButton(buttonUpdate, true);
                            Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                            Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
                        }
                        else if (Common.updateInfo.STM32SameVer < 0)
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                           Common.greendarktheme);
                            stmfilestream = File.OpenRead(Common.workdir + Common.STM32_FWFile);
                            stmbr = new BinaryReader(stmfilestream);
                            if (!backgroundWorkerCheckDFU.IsBusy)
                                backgroundWorkerCheckDFU.RunWorkerAsync();
                        }
                        else
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer,
                            Common.lightgray);
                            Common.SetVisibleControl(labelPromptMessage, true);
                            Common.NextPage = PageIndex.FormCongratulation;
                            Common.CloseForm(this);
                        }
                        curstate = eState.STATE_NULL;
                        try
                        {
                            headsetcomport.DiscardInBuffer();
                            headsetcomport.DiscardOutBuffer();
                            GC.SuppressFinalize(headsetcomport.BaseStream);
                            headsetcomport.Close();

                        }
                        catch
                        {
                        }
                        headsetcomport = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while parsing or acting on a reply is shown, and the port is torn
                // down.
                MessageBox.Show("Read Headset data Exception: " + ex.Message);
                try
                {
                    headsetcomport.DiscardInBuffer();
                    headsetcomport.DiscardOutBuffer();
                    GC.SuppressFinalize(headsetcomport.BaseStream);
                    headsetcomport.Close();

                }
                catch
                {
                }
                headsetcomport = null;
            }
        }

        /// <summary>
        /// Writes the 43-byte 0x84 query and reports only whether the write happened; the reply is
        /// handled in Headsetcomport_DataReceived. There are up to ten attempts, and only an
        /// exception leads to another one, after a teardown. A port still closed after Open stores
        /// 0 and leaves the loop at once.
        /// </summary>
        private void backgroundWorkerCheckDFU_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(100);
            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x20, 0x40, 0x84);
            Common.setchecksum(commandbyte, commandbyte.Length);

            int i = 10;
            while (i-- > 0)
            {
                try
                {
                    if (headsetcomport == null)
                        headsetcomport = new SerialPort();
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                        Thread.Sleep(10);
                    }

                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                        e.Result = 1;
                        return;
                    }
                    else
                    {
                        e.Result = 0;
                    }
                }
                catch (Exception ex)
                {
                    e.Result = 0;
                    MessageBox.Show("CHECK DFU Exception:" + ex.Message);
                    try
                    {
                        headsetcomport.DiscardInBuffer();
                        headsetcomport.DiscardOutBuffer();
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();

                    }
                    catch
                    {
                    }
                    headsetcomport = null;
                    continue;
                }
                break;
            }
        }

        private void backgroundWorkerCheckDFU_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed query closes the image file and reader before the retry prompt. The
            // prompt's Retry reopens them.
            if (Convert.ToInt32(e.Result) == 0)
            {
                try
                {
                    stmfilestream.Close();
                    stmbr.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                processupdatefail();
            }
        }

        /// <summary>
        /// Sends the 0x85 start command. The loop exits only through a successful write, so a port
        /// still closed after Open goes through all ten attempts. That leaves Result null, which
        /// Convert.ToInt32 turns into 0, so the completion handler treats it as a failure.
        /// </summary>
        private void backgroundWorkerFWUStart_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x21, 0x40, 0x85);
            Common.setchecksum(commandbyte, commandbyte.Length);

            int i = 10;
            while (i-- > 0)
            {
                try
                {
                    if (headsetcomport == null)
                        headsetcomport = new SerialPort();
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                    }

                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                        e.Result = 1;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    e.Result = 0;
                    MessageBox.Show("FWU Start Exception: " + ex.Message);
                    try
                    {
                        headsetcomport.DiscardInBuffer();
                        headsetcomport.DiscardOutBuffer();
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();

                    }
                    catch
                    {
                    }
                    headsetcomport = null;
                }
            }
        }

        private void backgroundWorkerFWUStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Convert.ToInt32(e.Result) == 0)
            {
                try
                {
                    stmfilestream.Close();
                    stmbr.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                processupdatefail();
            }
        }

        /// <summary>
        /// Sends one 0x86 data packet per run. Frame bytes are: 8 holds the chunk length, 9 the
        /// packet number, and the data starts at 10. The event is reset before writing so that only
        /// a reply to this packet wakes the wait. Result is "End" when the acknowledged position
        /// reaches the file length, 0 on a timeout or exception, and null after an acknowledged
        /// write.
        /// </summary>
        private void backgroundWorkerProgram_DoWork(object sender, DoWorkEventArgs e)
        {
            var ci = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = ci.getCulture();
            Common.sendcmdresetevent.Reset();


            if (datasend >= stmbr.BaseStream.Length)
            {
                e.Result = "End";
                backgroundWorkerProgram.ReportProgress(100);
                return;
            }

            // Position*100/Length is whole-number division before the float conversion. For
            // example, position 5000 of 20000 gives 25, and position 5099 of 20000 also gives 25.
            float tmp_progress = (stmbr.BaseStream.Position * 100) / stmbr.BaseStream.Length;
            backgroundWorkerProgram.ReportProgress((int)tmp_progress);

            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x21, 0x40, 0x86);
            bool calchecksum = true;
            // If the reader has moved past the acknowledged position, it rewinds to that position.
            // The chunk then goes to the checksum only when starting over from zero with
            // Common.FWCRC still cleared, so a re-sent chunk is not counted twice.
            if (stmbr.BaseStream.Position > datasend)
            {
                stmbr.BaseStream.Position = datasend;
                if (datasend == 0 && Common.FWCRC == 0)
                    calchecksum = true;
                else
                    calchecksum = false;
            }

            // ReadBytes returns fewer than PACKLEN bytes at the end of the file. An empty read
            // returns with Result null, so the completion handler does nothing.
            byte[] bytes = stmbr.ReadBytes(Common.PACKLEN);

            commandbyte[8] = (byte)bytes.Length;
            if (bytes.Length == 0)
                return;
            if (calchecksum)
                Common.CalculateCheckSum(bytes);
            commandbyte[9] = offset++;


            Array.Copy(bytes, 0, commandbyte, 10, bytes.Length);

            Common.setchecksum(commandbyte, commandbyte.Length);

            try
            {
                if (headsetcomport == null)
                    headsetcomport = new SerialPort();
                if (!headsetcomport.IsOpen)
                {
                    ConfigCOM();
                    headsetcomport.Open();
                }

                if (headsetcomport.IsOpen)
                {
                    headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                    // Waits up to 3.5 seconds for any data event. A timeout stores 0 and leads to
                    // the retry prompt. A reply leaves Result null, and the 0x86 handler starts
                    // the next packet.
                    if (!Common.sendcmdresetevent.WaitOne(3500))
                        e.Result = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Program STM FW Exception:" + ex.Message);
                e.Result = 0;
                try
                {
                    if (headsetcomport != null)
                    {
                        headsetcomport.DiscardInBuffer();
                        headsetcomport.DiscardOutBuffer();
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();

                    }
                }
                catch
                {
                }
                headsetcomport = null;
            }
        }

        /// <summary>
        /// Sends the 0x81 version request and waits up to 3.5 seconds for any data. The completion
        /// handler ignores Result; only the reply parsed in Headsetcomport_DataReceived moves the
        /// flow on.
        /// </summary>
        private void backgroundWorkerCheckSTMVer_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x20, 0x40, 0x81);
            Common.setchecksum(commandbyte, commandbyte.Length);

            int i = 10;
            while (i-- > 0)
            {
                if (headsetcomport == null)
                    headsetcomport = new System.IO.Ports.SerialPort();
                try
                {
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                    }
                    Common.sendcmdresetevent.Reset();
                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                        if (!Common.sendcmdresetevent.WaitOne(3500))
                            e.Result = 0;
                        else
                            e.Result = 1;
                        return;
                    }
                }
                catch (Exception)
                {
                    e.Result = 0;
                    try
                    {
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();
                    }
                    catch
                    {
                    }
                    headsetcomport = null;
                }
            }
        }

        /// <summary>
        /// Sends 0x83, whose acknowledgement starts the 0x84 query again. Only IOException leads to
        /// a teardown and another attempt. This worker has no completion handler, so a failure here
        /// shows nothing beyond the message box.
        /// </summary>
        private void backgroundWorkerenterfwumode_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x21, 0x40, 0x83);
            Common.setchecksum(commandbyte, commandbyte.Length);

            int i = 10;
            while (i-- > 0)
            {
                try
                {
                    if (headsetcomport == null)
                        headsetcomport = new SerialPort();
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                    }

                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                        e.Result = 1;
                        return;
                    }
                }
                catch (IOException ex)
                {
                    MessageBox.Show("Enter FWU mode Exception: " + ex.Message);
                    e.Result = 0;
                    try
                    {
                        headsetcomport.DiscardInBuffer();
                        headsetcomport.DiscardOutBuffer();
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();

                    }
                    catch
                    {
                    }
                    headsetcomport = null;
                }
            }

        }

        /// <summary>
        /// Shows the packet progress and the do-not-unplug prompt. Application.DoEvents lets the
        /// form repaint between updates.
        /// </summary>
        private void backgroundWorkerProgram_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            var ci = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = ci.getCulture();
            Common.updateText(labelUpdateInfor, ResourceStr.updatefw, Common.lightgray);
            Common.updateText(labelUpdateprogress, e.ProgressPercentage.ToString() + "%", Common.lightgray);
            Common.updateProgress(progressBarupdate, e.ProgressPercentage);
            Common.SetVisibleControl(labelPromptMessage, true);
            Common.updateText(labelPromptMessage, ResourceStr.Nounplug, Common.greendarktheme);
            Application.DoEvents();
        }

        /// <summary>
        /// Sends 0x87 with the running CRC. On a little-endian machine crcbytes[0] is the lowest
        /// byte, so 0x1234 puts 0x12 in byte 8 and 0x34 in byte 9, high byte first.
        /// </summary>
        private void backgroundWorkerEndFWU_DoWork(object sender, DoWorkEventArgs e)
        {
            byte[] crcbytes = BitConverter.GetBytes(Common.FWCRC);
            byte[] commandbyte = new byte[43];
            Common.setcmdheader(commandbyte, 0x21, 0x40, 0x87);
            commandbyte[8] = crcbytes[1];
            commandbyte[9] = crcbytes[0];
            Common.setchecksum(commandbyte, commandbyte.Length);
            int j = 10;
            while (j-- > 0)
            {
                try
                {
                    if (headsetcomport == null)
                        headsetcomport = new SerialPort();
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                    }

                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                        e.Result = 1;
                        return;
                    }

                }
                catch (Exception ex)
                {
                    e.Result = 0;
                    MessageBox.Show("END FWU Exception: " + ex.Message);
                    try
                    {
                        headsetcomport.DiscardInBuffer();
                        headsetcomport.DiscardOutBuffer();
                        GC.SuppressFinalize(headsetcomport.BaseStream);
                        headsetcomport.Close();

                    }
                    catch
                    {

                    }
                    headsetcomport = null;
                }
            }
        }

        private void backgroundWorkerProgram_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null Result means the packet was acknowledged, or the read was empty, and nothing
            // happens here. "0" closes the image and prompts for a retry. Any other value, which
            // this worker sets only as "End", sends the end command.
            if (e.Result != null)
            {
                if (e.Result.ToString() == "0")
                {
                    if (Convert.ToInt32(e.Result) == 0)
                    {
                        try
                        {
                            stmfilestream.Close();
                            stmbr.Close();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                        processupdatefail();
                    }
                }
                else
                {
                    if (!backgroundWorkerEndFWU.IsBusy)
                        backgroundWorkerEndFWU.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Shows flash-tool progress from ReportProgress. Application.DoEvents keeps the form
        /// painting between updates.
        /// </summary>
        private void backgroundWorkerHeadsetUpdater_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Common.updateText(labelUpdateInfor, ResourceStr.updatefw, Common.lightgray);
            Common.updateText(labelUpdateprogress, e.ProgressPercentage.ToString() + "%", Common.lightgray);
            Common.updateProgress(progressBarupdate, e.ProgressPercentage);
            Application.DoEvents();
        }

        private void backgroundWorkerHeadsetUpdater_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a run that reached the reset counts as success; any other end of the shell
            // leads to the retry prompt. On success it waits for the shell to exit, pauses a
            // second, and closes toward the STM update page.
            if (curstate != eState.HeasetRESET)
            {
                processupdatefail();
                return;
            }
            while (!updateheadsetprocess.HasExited)
            { };
            Thread.Sleep(1000);
            Common.NextPage = PageIndex.FormUpdateSTM32;
            Close();
        }

        /// <summary>
        /// Sends a fixed 28-byte frame after the flash tool's reset; its 0x20 reply is judged in
        /// Headsetcomport_DataReceived in HeasetRESET state. Byte 4 is overwritten to 2 on every
        /// attempt. An exception triggers a teardown, a new port-name lookup if the stored name
        /// does not start with "COM", a one-second pause and another try. A write without a reply
        /// within 3.5 seconds stores 0 and leaves the loop.
        /// </summary>
        private void backgroundWorkercheckver_DoWork(object sender, DoWorkEventArgs e)
        {
            var ci = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = ci.getCulture();
            e.Result = 1;
            byte[] commandbyte = new byte[28];
            Array.Clear(commandbyte, 0, commandbyte.Length);
            commandbyte[0] = 0x01;

            commandbyte[1] = 0xF3;
            commandbyte[2] = 0xFF;
            commandbyte[3] = 0x18;
            commandbyte[4] = 0x04;
            commandbyte[5] = 0x20;
            commandbyte[6] = 0x20;
            int i = 10;
            // Reset once before the loop, not per attempt. A data event from an earlier attempt
            // can therefore satisfy a later wait.
            Common.sendcmdresetevent.Reset();
            while (i-- > 0)
            {
                try
                {
                    commandbyte[4] = 2;
                    if (headsetcomport == null)
                        headsetcomport = new System.IO.Ports.SerialPort();

                    if (headsetcomport != null && !headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();
                    }
                    Thread.Sleep(100);

                    headsetcomport.Write(commandbyte, 0, commandbyte.Length);
                    if (!Common.sendcmdresetevent.WaitOne(3500))
                        e.Result = 0;

                }
                catch (Exception)
                {
                    e.Result = 0;

                    if (headsetcomport != null)
                    {
                        try
                        {
                            headsetcomport.DiscardInBuffer();
                            headsetcomport.DiscardOutBuffer();
                            GC.SuppressFinalize(headsetcomport.BaseStream);
                            headsetcomport.Close();

                        }
                        catch
                        {
                        }
                        headsetcomport = null;
                    }

                    if (!Common.headsetCOMPortname.StartsWith("COM"))
                    {
                        Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                    }

                    Thread.Sleep(1000);
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Every window message goes to the listener first, which is how device arrival and removal
        /// reach HandleDeviceListenerEvent.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            devlistener.Process(ref m);
            base.WndProc(ref m);
        }

        private void backgroundWorkercheckver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed version check re-runs the whole worker until getfwretry reaches
            // Common.MAX_RETRY, counted over the page's whole life. After that, only the failure
            // text is shown.
            if (Convert.ToInt32(e.Result) == 0)
            {
                if (getfwretry < Common.MAX_RETRY)
                {
                    getfwretry++;
                    if (!backgroundWorkercheckver.IsBusy)
                        backgroundWorkercheckver.RunWorkerAsync();
                }
                else
                    Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
            }

        }

        private void backgroundWorkerCheckSTMVer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        private void backgroundWorkerEndFWU_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A failed end command closes the image and shows the retry prompt. A successful write
            // waits for the 0x87 reply instead.
            if (Convert.ToInt32(e.Result) == 0)
            {
                try
                {
                    stmfilestream.Close();
                    stmbr.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                processupdatefail();
            }
        }

        /// <summary>
        /// Kills every process on the machine whose name contains "blhost", "flashtool" or
        /// "datagen". A process that cannot be killed is skipped.
        /// </summary>
        private void closeoldapp()
        {
            foreach (Process proc in Process.GetProcesses())
            {
                if (proc.ProcessName.Contains("blhost") ||
                    proc.ProcessName.Contains("flashtool") ||
                    proc.ProcessName.Contains("datagen"))
                {
                    try
                    {
                        proc.Kill();
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Kills the shell if it is still running and closes the reader. It then deletes
        /// flashfw.bin and FW.bin from the application base folder, which is not necessarily
        /// workdir. Errors are ignored, and the tool processes are killed in every case.
        /// </summary>
        private void FormFWUUpdateHeadset_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (updateheadsetprocess != null && !updateheadsetprocess.HasExited)
                    updateheadsetprocess.Kill();
                if (stmbr != null)
                    stmbr.Close();
                File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "flashfw.bin");
                File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin");
            }
            catch (Exception)
            {
            }
            finally
            {
                closeoldapp();
            }
        }

        private void FormFWUUpdateHeadset_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (lastPoint.IsEmpty)
                {
                    // Both branches store the press position relative to the control that received
                    // it. Because every control routes here and to MouseMove, the same control
                    // supplies both points.
                    lastPoint = new Point(e.X, e.Y);
                }
                else
                {
                    lastPoint.X = e.X;
                    lastPoint.Y = e.Y;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void FormFWUUpdateHeadset_MouseMove(object sender, MouseEventArgs e)
        {
            // Only a left-button drag moves the form. For example, a press at (10, 5) and a move
            // to (14, 8) shift the form 4 right and 3 down, which keeps the cursor over the same
            // spot.
            if (e.Button == MouseButtons.Left)
            {
                Left += e.X - lastPoint.X;
                Top += e.Y - lastPoint.Y;
            }
        }
    }
}
