using KrakenV3ProCFU.Resources;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    public partial class FormFWUDongle : Form
    {
        /// <summary>
        /// Press position inside the control under the cursor. MouseMove moves the window by the
        /// distance from this point, which lets the borderless form be dragged by its labels,
        /// buttons and progress bar.
        /// </summary>
        private Point lastPoint = Point.Empty;
        /// <summary>
        /// Receives every window message from WndProc and raises HandleDeviceListenerEvent for the
        /// dongle and bootloader VID/PID pairs registered in Load.
        /// </summary>
        private DeviceListener devlistener = new DeviceListener();
        /// <summary>
        /// Serial link to the dongle, shared by the version and pairing workers and the
        /// DataReceived handler. After an error the workers may set it to null and create a new
        /// SerialPort, and several paths close it, so code checks for null and IsOpen before using
        /// it.
        /// </summary>
        SerialPort donglecomport = new SerialPort();
        SerialPort headsetcomport = new SerialPort();

        /// <summary>
        /// Step of the update flow. Several tests compare it with &lt; or &lt;=, so they depend on
        /// the order in which eState declares its members.
        /// </summary>
        private eState curstate;
        /// <summary>
        /// Presence flags seeded in Load from SetupAPI and kept current by
        /// HandleDeviceListenerEvent. The updater reads them to tell whether a failed dump happened
        /// with nothing plugged in.
        /// </summary>
        private bool dongleconnect = false;
        private bool blconnect = false;
        /// <summary>
        /// Set true when a failed update is reported, and set back to false only when the user
        /// declines to retry.
        /// </summary>
        public bool checkingretry = false;
        private bool devreconnect = false;
        /// <summary>
        /// Built in Load from Common.updateInfo and compared with the VID/PID of each device event
        /// to tell which device the event concerns.
        /// </summary>
        private Common.VidPid dongleVidPid;
        private Common.VidPid BLVidPid;
        /// <summary>
        /// Counts of failed version-check runs and failed pairing runs. Neither count is reset in
        /// this form, so the MAX_RETRY limit covers the whole life of the form.
        /// </summary>
        private int getfwretry = 0;
        private int pairingretry = 0;
        /// <summary>
        /// Buffer for 31-byte serial replies. It is kept between calls and reallocated only when
        /// its length differs from the number of bytes waiting.
        /// </summary>
        byte[] dongleRecieveData = null;
        /// <summary>
        /// The cmd.exe shell that runs the flash tool. It is kept in a field so that FormClosed can
        /// kill it if it is still running.
        /// </summary>
        private Process updatedongleprocess = null;

        public FormFWUDongle()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Handles arrival and removal of the dongle or its bootloader. It updates the presence
        /// flags and the screen, then, for states that pass the test at the end, starts a version
        /// check or the fallback timer. The port lookup loop sleeps, which delays whatever thread
        /// raised the event.
        /// </summary>
        private void HandleDeviceListenerEvent(object sender, DeviceListenerEvent e)
        {
            if(dongleVidPid == e.GetVidPid())
            {
                // Removal of the dongle.
                if (!e.IsConnected()) //removed
                {
                    // The flag is cleared first, so the checks below and the running updater both
                    // see the removal.
                    dongleconnect = false;
                    // Removal with no bootloader present, in any state before DongleRemove, returns
                    // the form to the "plug in" look.
                    if(!blconnect && curstate < eState.DongleRemove)
                    {                                                           
                        progressBarupdate.Visible = false;
                        labelCurFWver.Visible = false;
                        labelPromptMessage.Visible = false;
                        labeltargetver.Visible = false;
                        labelUpdateInfor.Visible = false;
                        labelUpdateprogress.Visible = false;
                        labelpluginDevice.ForeColor = Common.greendarktheme;
                        labelupdaterstatus.Visible = false;
                        buttonUpdate.Enabled = false;
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                    }
                    else if(curstate ==  eState.DongleRemove)
                    {                        
                        // The user was asked to unplug the dongle. Now that it is gone, this
                        // button (acting as Next) is enabled so the flow can move on.
                        labelpluginDevice.ForeColor = Color.White;
                        buttonUpdate.Enabled = true;                        
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                    }
                    
                }
                else //connected
                {                    
                    // The fallback timer is no longer needed once the dongle itself shows up.
                    timerdetectdev.Stop();
                    timerdetectdev.Enabled = false;
                    dongleconnect = true;                    
                    labelpluginDevice.ForeColor = Color.White;
                    // The COM port can appear a little after the USB arrival, so the name is
                    // cleared and queried up to 10 times, sleeping 1 s after each try, even a
                    // successful one. If every try fails, the name is still empty after about 10
                    // s.
                    Common.dongleCOMPortname = "";
                    int timeretry = 10;
                    while(Common.dongleCOMPortname == "" && timeretry-- > 0)
                    {
                        Common.dongleCOMPortname = SetupAPI.GetPortName(Common.updateInfo.DongleVID, Common.updateInfo.DonglePID);
                        Thread.Sleep(1000);
                    }
                    // After the flash tool reset the chip, the dongle's return releases the
                    // updater thread that waits on dongleresetevent. It also starts the
                    // post-update version check, whose reply decides whether the update succeeded
                    // or failed.
                    if (curstate == eState.DongleRESET)
                    {
                        Common.dongleresetevent.Set();
                        if (!backgroundWorkercheckver.IsBusy)
                        {
                            backgroundWorkercheckver.RunWorkerAsync();
                        }
                    }
                    else if (curstate == eState.DongleRemove)
                    {
                        // The dongle was plugged back in while the user was asked to remove it, so
                        // Next is disabled again until it is gone.
                        labelpluginDevice.ForeColor = Common.greendarktheme;
                        buttonUpdate.Enabled = false;
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                    }
                    else if (curstate == eState.DonglePair)
                    {
                        // In the pairing state, a fresh dongle arrival turns the update button
                        // into a Next button and moves to BeforeDongleRemove. buttonUpdate_Click
                        // then recognises that role by the button's text.
                        Common.EnableButton(buttonUpdate, true);
                        Common.updateText(buttonUpdate, ResourceStr.next, Common.btnfontcolor);
                        Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                        curstate = eState.BeforeDongleRemove;
                    }
                }
            }
            else if (BLVidPid == e.GetVidPid())
            {
                // Removal of the bootloader device.
                if (!e.IsConnected()) //removed
                {
                    blconnect = false;                    
                    // Only while the version check is pending, and only with the dongle also
                    // absent, does the screen fall back to the plug-in prompt.
                    if(!dongleconnect && curstate == eState.CheckDongleFWVer)
                    {
                        progressBarupdate.Visible = false;
                        labelCurFWver.Visible = false;
                        labelPromptMessage.Visible = false;
                        labeltargetver.Visible = false;
                        labelUpdateInfor.Visible = false;
                        labelUpdateprogress.Visible = false;
                        labelpluginDevice.ForeColor = Common.greendarktheme;
                        labelupdaterstatus.Visible = false;
                        buttonUpdate.Enabled = false;
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                    }
                }
                else
                {
                    blconnect = true;
                    // While the flash tool waits for the board, the bootloader's arrival replaces
                    // the reconnect picture with the plug-in one and hides the reconnect text.
                    if(curstate == eState.DongleWaitBL)
                    {                        
                        this.BackgroundImage = Properties.Resources.plugdongle;
                        labelreconnectdongle2pc.Visible = false;
                    }
                                       
                }
             }
            // The comparison relies on the declaration order of eState. Only states up to
            // DongleRemove react to plugging here, but for DongleRESET, whose version check the
            // updater's result rests on.
            if (curstate <= eState.DongleRemove && curstate != eState.DongleRESET)
            {
                // Exactly one of the two devices is present. With the dongle, its firmware version
                // is queried. With only the bootloader, the 10 s timer starts, and if the dongle
                // has not appeared when it fires, the form offers the update anyway.
                if ((blconnect && !dongleconnect) || (dongleconnect && !blconnect))
                {

                    if (dongleconnect)
                    {
                        curstate = eState.CheckDongleFWVer;
                        if (!backgroundWorkercheckver.IsBusy)
                        {
                            backgroundWorkercheckver.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        timerdetectdev.Enabled = true;
                        timerdetectdev.Start();
                    }
                }
                else if (blconnect && dongleconnect)
                {
                    // With both devices present at once, the update button stays disabled.
                    buttonUpdate.Enabled = false;
                    buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                }
            }
        }

        /// <summary>
        /// Passes every window message to devlistener before normal handling, which is how device
        /// arrival and removal notices reach HandleDeviceListenerEvent.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            devlistener.Process(ref m);
            base.WndProc(ref m);
        }
        
        /// <summary>
        /// Sets the dongle port to 115200 baud, 8 data bits, no parity, one stop bit, no handshake
        /// and DTR raised. Reads never time out and writes give up after 3 s. Callers run this only
        /// while the port is closed, because PortName cannot be changed on an open SerialPort.
        /// </summary>
        private void ConfigCOM()
        {
            donglecomport.PortName = Common.dongleCOMPortname;
            donglecomport.BaudRate = 115200;
            donglecomport.Parity = System.IO.Ports.Parity.None;
            donglecomport.DataBits = 8;
            donglecomport.StopBits = System.IO.Ports.StopBits.One;
            donglecomport.ReadTimeout = SerialPort.InfiniteTimeout;
            donglecomport.WriteTimeout = 3000;
            donglecomport.Handshake = System.IO.Ports.Handshake.None;
            donglecomport.DtrEnable = true;
            // Removing the handler before adding it keeps exactly one DataReceived subscription,
            // however often this runs on the same port object.
            this.donglecomport.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(this.Donglecomport_DataReceived);
            this.donglecomport.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.Donglecomport_DataReceived);
        }
        
        /// <summary>
        /// Runs on a secondary thread whenever serial bytes arrive. Any data at all sets
        /// sendcmdresetevent, which the waiting worker counts as a reply. The content is then
        /// judged only by how many bytes are waiting: 7 or 31.
        /// </summary>
        private void Donglecomport_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {           
            CLocalize localize = CLocalize.getInstance();
            // The UI culture is set on this thread so that ResourceStr texts come out in the
            // chosen language.
            Thread.CurrentThread.CurrentUICulture = localize.getCulture();
            Common.sendcmdresetevent.Set();
            // A 7-byte reply during the first version check sets donglegenstart, which later makes
            // the updater run the persist data generator before the erase, and shows the update as
            // required.
            if(donglecomport.BytesToRead == 7 && curstate == eState.CheckDongleFWVer)
            {                                
                Common.donglegenstart = true;
                // DongleSameVer -1 records that an update is needed, the same sign string.Compare
                // gives for an older version.
                Common.updateInfo.DongleSameVer = -1;
                Common.SetVisibleControl(labelCurFWver, true);
                Common.SetVisibleControl(labeltargetver, true);
                Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.DongleNewVer, Common.greendarktheme);
                Common.updateText(labelCurFWver, ResourceStr.donglever + Common.updateInfo.ActDongleFWVer, Common.lightgray);
                Common.EnableButton(buttonUpdate, true);                
                Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                Common.SetVisibleControl(labelPromptMessage, true);
                Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired,Common.greendarktheme);
            }
            // Every byte count other than 31, the 7-byte case above included, reaches the else
            // branch, which only closes the port.
            if (donglecomport.BytesToRead == 31)
            {
                // The buffer is reused when it already holds 31 bytes; otherwise a new one of that
                // size is made.
                if(dongleRecieveData == null || dongleRecieveData.Length < 31 || dongleRecieveData.Length != donglecomport.BytesToRead)
                {
                    dongleRecieveData = new byte[donglecomport.BytesToRead];
                }
                Array.Clear(dongleRecieveData, 0, dongleRecieveData.Length);
                donglecomport.Read(dongleRecieveData, 0, dongleRecieveData.Length);
                // Bytes 10 to 12 are read as the version only when byte 8 equals 0x20. Other
                // 31-byte replies are dropped and the port stays open.
                if (dongleRecieveData[8] == 0x20)
                {                    
                    // The port is closed before the screen work, so the pairing worker started
                    // below opens it again through ConfigCOM.
                    if (donglecomport != null && donglecomport.IsOpen)
                    {
                        donglecomport.Close();
                    }
                    // The three bytes become text, with the last two padded to two digits: bytes
                    // 1, 2 and 3 give 1.02.03.
                    string actualver = string.Format("{0}.{1:d2}.{2:d2}", dongleRecieveData[10], dongleRecieveData[11], dongleRecieveData[12]);
                    Common.SetVisibleControl(labelCurFWver, true);
                    Common.SetVisibleControl(labeltargetver, true);
                    // Stored both for the screen and for the comparison that follows, in either
                    // state.
                    Common.updateInfo.ActDongleFWVer = actualver;
                    if (curstate == eState.CheckDongleFWVer)
                    {
                        // This compares strings, not numbers: 1.02.03 against 1.10.00 gives a
                        // negative result, so an update is offered. Zero or positive means the
                        // dongle is current or newer.
                        Common.updateInfo.DongleSameVer = string.Compare(Common.updateInfo.ActDongleFWVer, Common.updateInfo.DongleNewVer);
                        Common.updateText(labelCurFWver, ResourceStr.donglever + Common.updateInfo.ActDongleFWVer, Common.lightgray);
                        if (Common.updateInfo.DongleSameVer < 0)
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.DongleNewVer, Common.greendarktheme);
                            Common.EnableButton(buttonUpdate, true);                            
                            Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                            Common.SetVisibleControl(labelupdaterstatus, true);
                            Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired, Common.greendarktheme);
                        }
                        else
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.DongleNewVer, Common.lightgray);
                            Common.SetVisibleControl(labelupdaterstatus, true);
                            Common.updateText(labelupdaterstatus, ResourceStr.NotNeedUpdateRequired, Common.greendarktheme);
                            Common.SetVisibleControl(labelPromptMessage, true);
                            Common.updateText(labelPromptMessage, ResourceStr.donglelatestfw, Color.White);
                            Common.SetVisibleControl(labelcheckheadset, true);
                            Common.updateText(labelcheckheadset, ResourceStr.checkheadset, Color.White);
                            // The dongle is already up to date: the update is skipped and the
                            // pairing status query starts at once.
                            curstate = eState.DonglePair;
                            if (!backgroundWorkerPairing.IsBusy)
                            {
                                backgroundWorkerPairing.RunWorkerAsync();
                            }
                        }
                    }
                    else if (curstate == eState.DongleRESET)
                    {
                        // Second check, made after the updater reset the chip. A version that is
                        // still older than the target means the flash did not take, so the failure
                        // text is shown in red and Update is enabled again.
                        Common.updateInfo.DongleSameVer = string.Compare(Common.updateInfo.ActDongleFWVer, Common.updateInfo.DongleNewVer);
                        Common.updateText(labelCurFWver, ResourceStr.donglever + Common.updateInfo.ActDongleFWVer, Common.lightgray);
                        if (Common.updateInfo.DongleSameVer < 0)
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.DongleNewVer, Common.greendarktheme);
                            Common.EnableButton(buttonUpdate, true);                            
                            Common.updateBackground(buttonUpdate, Properties.Resources.button_update_normal);
                            Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
                        }
                        else
                        {
                            // The dongle now reports the target version or newer. The update is
                            // shown as done, Common.dongleupdated is set, Cancel is enabled and
                            // the pairing query starts.
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.DongleNewVer, Common.lightgray);
                            Common.SetVisibleControl(progressBarupdate, false);
                            Common.SetVisibleControl(labelUpdateInfor, false);
                            Common.SetVisibleControl(labelUpdateprogress, false);
                            Common.SetVisibleControl(labelPromptMessage, true);
                            Common.SetVisibleControl(labelupdaterstatus, true);
                            Common.updateText(labelupdaterstatus, ResourceStr.updatesuccessful,Common.greendarktheme);
                            Common.SetVisibleControl(labelPromptMessage, true);
                            Common.updateText(labelPromptMessage, ResourceStr.dongleupdatepass, Color.White);
                            Common.SetVisibleControl(labelcheckheadset, true);
                            Common.updateText(labelcheckheadset, ResourceStr.checkheadset, Color.White);
                            Common.EnableButton(buttonCancel, true);
                            Common.updateBackground(buttonCancel, Properties.Resources.button_cancel_normal);
                            Common.dongleupdated = true;                            
                            curstate = eState.DonglePair;
                            if (!backgroundWorkerPairing.IsBusy)
                            {
                                backgroundWorkerPairing.RunWorkerAsync();
                            }
                        }
                    }
                }                
            }
            else // read incorrecr bytes, just close port and ignore
            {
                // Errors while closing are ignored; the next worker run reopens the port.
                try
                {
                    if (donglecomport != null && donglecomport.IsOpen)
                    {
                        donglecomport.Close();
                    }
                }
                catch(Exception)
                { }
            }
        }

        /// <summary>
        /// Prepares the form before it is first shown. It turns on double buffering, sets the
        /// culture, subscribes to device events and starts listening for the dongle and bootloader
        /// IDs, fills the header, and records which of the two devices are already plugged in. Any
        /// exception is only shown in a message box, and the form still opens.
        /// </summary>
        private void FormFWUDongle_Load(object sender, EventArgs e)
        {
            // Double buffering and painting in WM_PAINT cut flicker when the background picture
            // and labels change.
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            CLocalize localize = CLocalize.getInstance();
            Thread.CurrentThread.CurrentCulture = localize.getCulture();

            try
            {
                buttonCancel.Text = ResourceStr.cancel;
                buttonUpdate.Text = ResourceStr.update;
                devlistener.RaiseDeviceEvent += new EventHandler<DeviceListenerEvent>(HandleDeviceListenerEvent);
                buttonCancel.Enabled = true;
                buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                labelCurFWver.Text = ResourceStr.donglever;
                labeltargetver.Text = ResourceStr.newver;
                dongleVidPid = new Common.VidPid(Common.updateInfo.DongleVID, Common.updateInfo.DonglePID, false);
                BLVidPid = new Common.VidPid(Common.updateInfo.BLVID, Common.updateInfo.BLPID, false);
                devlistener.AddDevice(dongleVidPid);
                devlistener.AddDevice(BLVidPid);
                devlistener.Start(this.Handle);
                // Dummy builds add a marker to the header. labelHeader.Text becomes the window
                // text and is also the caption of the retry dialog.
                if (Common.fordummy) 
                {
                    labelHeader.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
                }
                else
                {
                    labelHeader.Text = string.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());
                }                
                labelHeader.ForeColor = Common.greendarktheme;
                this.Text = labelHeader.Text;
                                
                this.BackgroundImage = Properties.Resources.plugdongle;
                labelpluginDevice.Visible = true;
                // The plug-in prompt shows three texts on separate lines.
                labelpluginDevice.Text = ResourceStr.plugindongle + "\r\n" + ResourceStr.connnonusbhub + "\r\n" + ResourceStr.replugdongle;
                // The dongle counts as present when a COM port is found for its VID/PID, while the
                // bootloader is looked up as a USB device. Shown then uses both flags to choose
                // the first step.
                Common.dongleCOMPortname = SetupAPI.GetPortName(Common.updateInfo.DongleVID, Common.updateInfo.DonglePID);
                if(Common.dongleCOMPortname != "")
                {
                    dongleconnect = true;
                }
                else
                {
                    dongleconnect = false;
                }
                blconnect = SetupAPI.USBDevExist(Common.updateInfo.BLVID, Common.updateInfo.BLPID);
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }

        }

        /// <summary>
        /// Cancel always leaves the whole updater: NextPage is set to Close before the form closes.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_clicked;
            Common.NextPage = PageIndex.Close;
            Close();
        }

        private void buttonCancel_MouseEnter(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_hover;
        }

        private void buttonCancel_MouseLeave(object sender, EventArgs e)
        {
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
        }

        /// <summary>
        /// Stores the press position relative to the control under the cursor. Every draggable
        /// control shares this handler and moves with the form, so the same offset works whichever
        /// one was pressed. Both branches store the same point.
        /// </summary>
        private void FormFWUDongle_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (lastPoint.IsEmpty)
                {
                    lastPoint = new Point(e.X, e.Y);
                }
                else
                {
                    lastPoint.X = e.X;
                    lastPoint.Y = e.Y;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Dragging with the left button moves the form by how far the cursor has left the press
        /// point. Pressed at (10, 5) and now at (14, 7), the form moves 4 px right and 2 px down,
        /// which puts the cursor back at (10, 5) within the control.
        /// </summary>
        private void FormFWUDongle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Left += e.X - lastPoint.X;
                Top += e.Y - lastPoint.Y;
            }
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
        /// One button serves two roles, chosen by its text. As Next, it first moves
        /// BeforeDongleRemove to DongleRemove (the unplug prompt) and then closes toward the
        /// headset page. With any other text it starts the firmware update.
        /// </summary>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            if (buttonUpdate.Text == ResourceStr.next)
            {
                if (curstate == eState.BeforeDongleRemove)
                {
                    BackgroundImage = Properties.Resources.unplugdongle;
                    labelcheckheadset.Visible = false;
                    labelPromptMessage.Visible = false;
                    labelupdaterstatus.Visible = false;
                    buttonCancel.Enabled = true;
                    buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                    labelpluginDevice.Visible = true;
                    labelpluginDevice.Text = ResourceStr.removedongle;
                    // If the dongle is still plugged in, Next stays disabled until
                    // HandleDeviceListenerEvent sees the dongle's removal and enables it.
                    if (dongleconnect)
                    {
                        buttonUpdate.Enabled = false;                        
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_disabled;
                        curstate = eState.DongleRemove;
                        labelpluginDevice.ForeColor = Common.greendarktheme;
                    }
                    else
                    {
                        buttonUpdate.Enabled = true;                        
                        buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                        curstate = eState.DongleRemove;
                        labelpluginDevice.ForeColor = Color.White;
                    }                    
                }
                else if (curstate == eState.DongleRemove)
                {
                    // Unplugging is confirmed: the flow hands over to the headset connection page.
                    Common.NextPage = PageIndex.FormFWUConnHeadset;
                    Close();
                }
            }
            else
            {
                // Both buttons are disabled during flashing. Cancel comes back when the tool waits
                // for the board, on success, on a declined retry, or when a query gives up.
                labelupdaterstatus.Visible = false;
                
                buttonUpdate.BackgroundImage = Properties.Resources.button_update_click;
                buttonUpdate.Enabled = false;
                buttonCancel.Enabled = false;
                // DongleUPDATE marks the run. The updater later moves curstate to DongleWaitBL or
                // DongleRESET.
                curstate = eState.DongleUPDATE;
                if (!backgroundWorkerDongleUpdater.IsBusy)
                {
                    backgroundWorkerDongleUpdater.RunWorkerAsync();
                }
            }

        }

        /// <summary>
        /// Called from the updater's completion handler after a run that did not reach DongleRESET.
        /// Retry hides the progress widgets, zeroes the bar and reruns the updater from the first
        /// dump step. Cancel leaves the failure text in red and re-enables the Cancel button.
        /// </summary>
        private void processupdatefail()
        {
            devreconnect = false;
            checkingretry = true;

            if (MessageBox.Show(ResourceStr.updatefail, labelHeader.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Retry)
            {
                Common.SetVisibleControl(labelupdaterstatus, false);
                Common.SetVisibleControl(labelPromptMessage, false);
                Common.SetVisibleControl(progressBarupdate, false);
                Common.SetVisibleControl(labelUpdateInfor, false);
                Common.SetVisibleControl(labelUpdateprogress, false);
                // The bar and its percentage text restart from 0 for the rerun.
                Common.updateProgress(progressBarupdate, 0);
                Common.updateText(labelUpdateprogress, "0%", Common.lightgray);

                if (!backgroundWorkerDongleUpdater.IsBusy)
                {
                    backgroundWorkerDongleUpdater.RunWorkerAsync();
                }
            }
            else
            {
                labelUpdateInfor.Text = ResourceStr.updatefail;
                labelUpdateInfor.ForeColor = Color.Red;
                buttonCancel.Enabled = true;
                buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
                buttonCancel.Visible = true;
                checkingretry = false;
            }
        }
        /// <summary>
        /// Runs once the form is visible. It places the buttons in the bottom-right corner, sets
        /// the default exit to Close, shrinks the header to fit beside the logo, and then starts
        /// from whichever device Load found.
        /// </summary>
        private void FormFWUDongle_Shown(object sender, EventArgs e)
        {
            // Update sits 40 px from the right edge and Common.hspacebtnbottom above the bottom
            // edge. Cancel sits Common.wspacebutton to its left on the same row.
            buttonUpdate.Location = new Point(Size.Width - buttonUpdate.Width - 40, Size.Height - buttonUpdate.Height - Common.hspacebtnbottom);
            buttonCancel.Location = new Point(buttonUpdate.Location.X - Common.wspacebutton - buttonCancel.Width, buttonUpdate.Location.Y);

            // Close is the default next page. Within this form, only the final Next click changes
            // it.
            Common.NextPage = PageIndex.Close;
            // The logo width is scaled by the form width relative to 730 px. For a 730 px form the
            // ratio is 1, so the header must fit in 730 minus the logo width minus 50. Each pass
            // lowers the font by one point until it fits.
            float ratio = Width / 730.0f;
            while (labelHeader.Width > Width - Common.logowidth * ratio - 50)
            {
                labelHeader.Font = new Font(labelHeader.Font.FontFamily, labelHeader.Font.Size - 1);
            }
            // With neither device present, the plug-in text takes the greendarktheme colour and
            // the form waits for device events.
            if(!blconnect && !dongleconnect)
            {
                labelpluginDevice.ForeColor = Common.greendarktheme;
            }
            else if(blconnect || dongleconnect)
            {
                labelpluginDevice.ForeColor = Color.White;
                // With the dongle present, its version is read right away. With only the
                // bootloader, the 10 s timer starts.
                if(dongleconnect)
                {                   
                    curstate = eState.CheckDongleFWVer;
                    if (!backgroundWorkercheckver.IsBusy)
                    {
                        backgroundWorkercheckver.RunWorkerAsync();
                    }
                }
                else
                {
                    timerdetectdev.Enabled = true;
                    timerdetectdev.Start();
                }
            }
        }

        /// <summary>
        /// Kills every running process whose name contains blhost, flashtool or datagen, which
        /// includes persist_datagen. A process that cannot be killed is skipped.
        /// </summary>
        private void closeoldapp()
        {
            foreach (Process proc in Process.GetProcesses())
            {
                if (proc.ProcessName.Contains("blhost") || proc.ProcessName.Contains("flashtool") || proc.ProcessName.Contains("datagen"))
                {
                    try
                    {
                        proc.Kill();
                    }
                    catch(Exception)
                    { }
                }
            }
        }

        /// <summary>
        /// On closing, stops a running flash shell, deletes flashfw.bin and FW.bin from the
        /// application folder, and then, even if that failed, kills leftover tool processes.
        /// File.Delete does not throw for a missing file, but any other error silently skips the
        /// rest of the try block.
        /// </summary>
        private void FormFWUDongle_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (updatedongleprocess != null && !updatedongleprocess.HasExited)
                {
                    updatedongleprocess.Kill();
                }
                File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "flashfw.bin");
                File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "FW.bin");
            }
            catch (Exception)
            { }
            finally
            {
                closeoldapp();
            }

        }
        
        /// <summary>
        /// Runs the whole flash sequence on a worker thread by typing commands into one cmd.exe and
        /// reading its output line by line. Each command is followed by an echo of errorlevel, so
        /// every finished step shows up as an errorlevel= line, and UpdateDongleStepNo says which
        /// step that line closes and which command comes next. The loop ends when the shell exits
        /// after an exit command, and RunWorkerCompleted treats any end that is not in DongleRESET
        /// as a failure.
        /// </summary>
        private void backgroundWorkerDongleUpdater_DoWork(object sender, DoWorkEventArgs e)
        {
            CLocalize localize = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = localize.getCulture();
            updatedongleprocess = new Process();
            // The shell runs with no window and with redirected input and output, so commands can
            // be typed and their results read back in order.
            updatedongleprocess.StartInfo = new ProcessStartInfo("cmd.exe");
            updatedongleprocess.StartInfo.UseShellExecute = false;
            updatedongleprocess.StartInfo.RedirectStandardOutput = true;
            updatedongleprocess.StartInfo.RedirectStandardInput = true;
            updatedongleprocess.StartInfo.CreateNoWindow = true;
            // The command lines name flashtool.exe and persist_datagen.exe without a path, so cmd
            // looks for them starting in Common.workdir.
            updatedongleprocess.StartInfo.WorkingDirectory = Common.workdir;

            updatedongleprocess.Start();            
            UpdateStep UpdateDongleStepNo = UpdateStep.Start;

            // The dump commands copy four flash partitions to files in the working directory
            // before the erase. The restore commands below write the same files back after
            // flashing.
            string FWU_DUMP_PERSIST_DATA_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file " + Common.DONGLE_PERSIST_BIN_FILE + " --partition nxh_pers_data";
            string FWU_DUMP_PERSIST_FACT_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file " + Common.DONGLE_FACT_PERSIST_BIN_FILE + " --partition nxh_pers_factry";
            string FWU_DUMP_APP_DATA_FACT_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file " + Common.DONGLE_APP_DATA_FACT_BIN_FILE + " --partition app_data_factry";
            string FWU_DUMP_APP_DATA_FILE = "flashtool.exe --dev kl --connection usb --dump-to-file " + Common.DONGLE_APP_DATA_BIN_FILE + " --partition app_data";

            // Erases the chip using the flash list and layout. The parser below watches this
            // command's output for the +++ flashing FW line and for percentage bars.
            string FWU_TOOL_ERASE_CHIP = "flashtool.exe --dev kl --connection usb --erase-chip --flash-list  " + Common.DONGLE_FLASHLIST + " --layout " + Common.DONGLE_LAYOUT + " -v";            
            string FWU_TOOL_RESTORE_PERSIST_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file " + Common.DONGLE_PERSIST_BIN_FILE + " --partition nxh_pers_data";
            string FWU_TOOL_RESTORE_PERSIST_FACT_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file " + Common.DONGLE_FACT_PERSIST_BIN_FILE + " --partition nxh_pers_factry";
            string FWU_TOOL_RESTORE_APP_DATA_FACT_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file " + Common.DONGLE_APP_DATA_FACT_BIN_FILE + " --partition app_data_factry";
            string FWU_TOOL_RESTORE_APP_DATA_FILE = "flashtool.exe --dev kl --connection usb --restore-from-file " + Common.DONGLE_APP_DATA_BIN_FILE + " --partition app_data";
            string FWU_TOOL_RESET_CHIP = "flashtool.exe --dev kl --connection usb --reset";
            // Rebuilds the factory persist file. Its "NVM written to" output line triggers the
            // erase.
            string FWU_GEN_PERSIST_FILE = "persist_datagen.exe  --generate-devinfo " + Common.DONGLE_FACT_PERSIST_BIN_FILE;
            bool restoreall = true;
            bool powerprompted = false;
            // First step: dump nxh_pers_data, with errorlevel echoed so its end can be detected.
            updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_DATA_FILE);            
            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
            UpdateDongleStepNo = UpdateStep.DongleDumpPersFile;            
            string line = "";
            // Last parsed progress value. It is local to this run, so a retry starts again from 0.
            int previousprogress = 0;
            // ReadLine blocks until output arrives, so the steps advance only as the shell prints,
            // and the loop stops once the shell has exited.
            while (!updatedongleprocess.HasExited)
            {
                line = updatedongleprocess.StandardOutput.ReadLine();
                if (line != null)
                {
                    Console.WriteLine(line);                   
                    // This exact progress line means the flash tool is waiting for the board. It
                    // is handled only once per run (powerprompted). It switches to
                    // DongleWaitBL, shows the reconnect prompt and closes the COM port while the
                    // tool keeps waiting.
                    if (!powerprompted && line == "[##---------------------------------------------------------] Connect and power the board")
                    {
                        curstate = eState.DongleWaitBL;
                        Common.SetVisibleControl(labelPromptMessage, false);
                        Common.SetVisibleControl(progressBarupdate, false);
                        Common.SetVisibleControl(labelUpdateInfor, false);
                        Common.SetVisibleControl(labelUpdateprogress, false);
                        Common.SetVisibleControl(labelupdaterstatus, false);
                        powerprompted = true;
                        Common.SetVisibleControl(labelreconnectdongle2pc, true);
                        Common.updateText(labelreconnectdongle2pc, ResourceStr.reconnectdongletopc, Common.greendarktheme);
                        Common.updateBackground(this, Properties.Resources.reconnectdongle);
                        Common.EnableButton(buttonCancel, true);
                        Common.updateBackground(buttonCancel, Properties.Resources.button_cancel_normal);
                        if (donglecomport != null && donglecomport.IsOpen)
                        {
                            donglecomport.Close();
                        }
                    }
                    else
                    {
                        // Tool info lines and file creation lines mean work is under way, so the
                        // progress widgets and the do-not-unplug warning are shown.
                        if (line.Contains("info:") || line.Contains("creating"))
                        {
                            Common.SetVisibleControl(labelUpdateInfor, true);
                            Common.SetVisibleControl(labelUpdateprogress, true);
                            Common.SetVisibleControl(progressBarupdate, true);
                            Common.SetVisibleControl(labelPromptMessage, true);                            
                            Common.updateText(labelPromptMessage, ResourceStr.Nounplug, Common.greendarktheme);
                        }
                        else if (line.StartsWith("errorlevel="))
                        {
                            // Success of the step named in UpdateDongleStepNo. A dump step
                            // advances only when its output file exists in the working directory.
                            if (line == "errorlevel=0")
                            {
                                if (UpdateDongleStepNo == UpdateStep.DongleDumpPersFile && File.Exists(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE))
                                {
                                    // Progress values 1 to 4 mark the four steps before flashing.
                                    // The erase and flash bars then report 4 and above.
                                    backgroundWorkerDongleUpdater.ReportProgress(1);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpPersFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpPersFac && File.Exists(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE))
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(2);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpAppDataFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpAppDataFac && File.Exists(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE))
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(3);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpAppData;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpAppData && File.Exists(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE))
                                {
                                    // After the last dump, checkdumfile runs. If any of the four
                                    // files is then missing, or a 7-byte reply set donglegenstart,
                                    // persist_datagen runs before the erase; otherwise the erase
                                    // starts at once.
                                    Common.checkdumfile(true, false);
                                    if (!File.Exists(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE))
                                    {
                                        UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                        updatedongleprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                        updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    }
                                    else
                                    {
                                        if (Common.donglegenstart)
                                        {
                                            UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                            updatedongleprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                        }
                                        else
                                        {
                                            // The erase runs under DongleGENPERSFILE, as after a
                                            // regenerate, so that its failure ends the shell instead of
                                            // queuing it again.
                                            UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                            backgroundWorkerDongleUpdater.ReportProgress(4);
                                            updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                                            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                        }
                                    }
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleUpdate)
                                {
                                    // The erase and flash command has finished, so the partitions
                                    // are restored one at a time, factory persist first.
                                    Common.checkdumfile(true, true);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_PERSIST_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleRestorePersFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleRestorePersFac)
                                {
                                    // Each dump file is deleted only after its restore reports
                                    // errorlevel=0, so a failed restore leaves that file and the
                                    // files still to be restored in place.
                                    File.Delete(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE);
                                    // restoreall is set true above and is not changed in this
                                    // method, so after the factory persist partition the restore
                                    // always continues with nxh_pers_data.
                                    if (!restoreall)
                                    {
                                        curstate = eState.DongleRESET;
                                        updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESET_CHIP);
                                        updatedongleprocess.StandardInput.WriteLine("exit");
                                    }
                                    else
                                    {
                                        updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_PERSIST_FILE);
                                        updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                        UpdateDongleStepNo = UpdateStep.DongleRestorePers;
                                    }
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleRestorePers)
                                {
                                    File.Delete(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_APP_DATA_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleRestoreAppData;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleRestoreAppData)
                                {
                                    File.Delete(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESTORE_APP_DATA_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleRestoreAppDataFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleRestoreAppDataFac)
                                {
                                    // The last restore is done. curstate becomes DongleRESET, the
                                    // chip is reset and the shell is told to exit, and the thread
                                    // then waits for HandleDeviceListenerEvent to see the dongle
                                    // again. Either way, DoWork ends once the shell exits.
                                    File.Delete(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE);
                                    curstate = eState.DongleRESET;
                                    updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_RESET_CHIP);
                                    updatedongleprocess.StandardInput.WriteLine("exit");                                    
                                    Common.dongleresetevent.Reset();
                                    if (!Common.dongleresetevent.WaitOne(10000))//after 10s donglie cant not get port -> auto woking                                    
                                    {
                                        Common.updateBackground(this, Properties.Resources.reconnectdongle);
                                        Common.SetVisibleControl(labelreconnectdongle2pc, true);                                        
                                        Common.SetVisibleControl(labelUpdateInfor, false);
                                        Common.SetVisibleControl(labelUpdateprogress, false);
                                        Common.SetVisibleControl(progressBarupdate, false);
                                        Common.SetVisibleControl(labelPromptMessage, false);
                                        Common.SetVisibleControl(progressBarupdate, false);
                                    }                                                                                                            
                                }
                                if (curstate == eState.DongleRESET)
                                {
                                    updatedongleprocess.StandardInput.WriteLine("exit");
                                }
                            }
                            else
                            {
                                // A failed dump while neither device is present ends the run: the
                                // shell exits and DoWork returns early. Because curstate is not
                                // DongleRESET, the completion handler reports a failure.
                                if ((UpdateDongleStepNo == UpdateStep.DongleDumpPersFile || UpdateDongleStepNo == UpdateStep.DongleDumpAppDataFac || UpdateDongleStepNo == UpdateStep.DongleDumpPersFac || UpdateDongleStepNo == UpdateStep.DongleDumpAppData) && (!dongleconnect && !blconnect))
                                {
                                    updatedongleprocess.StandardInput.WriteLine("exit");
                                    return;
                                }
                                // A failed dump while a device is present is not fatal. The flow
                                // moves on to the next dump, and a file left missing is caught
                                // later by the file check, which leads to running the data
                                // generator.
                                if (UpdateDongleStepNo == UpdateStep.DongleDumpPersFile)
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(1);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_PERSIST_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpPersFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpPersFac)
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(2);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FACT_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpAppDataFac;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpAppDataFac)
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(3);
                                    updatedongleprocess.StandardInput.WriteLine(FWU_DUMP_APP_DATA_FILE);
                                    updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    UpdateDongleStepNo = UpdateStep.DongleDumpAppData;
                                }
                                else if (UpdateDongleStepNo == UpdateStep.DongleDumpAppData)
                                {
                                    // This path calls checkdumfile with true, true, unlike the
                                    // success path's true, false. The same missing-file test then
                                    // picks the data generator or the erase.
                                    Common.checkdumfile(true, true);
                                    if (!File.Exists(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE) || !File.Exists(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE))
                                    {
                                        UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                        updatedongleprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                        updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                    }
                                    else
                                    {
                                        if (Common.donglegenstart)
                                        {
                                            UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                            updatedongleprocess.StandardInput.WriteLine(FWU_GEN_PERSIST_FILE);
                                            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                        }
                                        else
                                        {
                                            UpdateDongleStepNo = UpdateStep.DongleGENPERSFILE;
                                            backgroundWorkerDongleUpdater.ReportProgress(4);
                                            updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                                            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                                        }
                                    }
                                }
                                else
                                {
                                    // Failure of any other step (generator, erase and flash, or a
                                    // restore) exits the shell, which ends the run as a failure.
                                    updatedongleprocess.StandardInput.WriteLine("exit");
                                }
                            }
                        }
                        else if (UpdateDongleStepNo == UpdateStep.DongleGENPERSFILE && line.Contains("NVM written to"))
                        {
                            // The generator has finished writing, so the erase starts while the
                            // step stays DongleGENPERSFILE.
                            updatedongleprocess.StandardInput.WriteLine(FWU_TOOL_ERASE_CHIP);
                            updatedongleprocess.StandardInput.WriteLine("echo errorlevel=%errorlevel%");
                        }
                        else if (line.Contains("+++ flashing FW ..."))
                        {
                            // Flashing has begun. From here on, percentage bars show the firmware
                            // progress as is, and the next errorlevel=0 starts the restores.
                            UpdateDongleStepNo = UpdateStep.DongleUpdate;
                        }
                        else if (line.Trim().StartsWith("[#") && line.Trim().EndsWith("%"))
                        {
                            // A progress line looks like [###---] 42%: the number between the last
                            // ] and the % is parsed, with surrounding spaces allowed. During
                            // flashing it is shown as is. Before flashing, 0 to 100 is squeezed
                            // into 4 to 10, so 50% gives 4 + 3 = 7. A value is reported only when
                            // it is above the previous parsed value.
                            int strindex = line.LastIndexOf(']') + 1;
                            int repindex = line.LastIndexOf("%");
                            int currprogress = Convert.ToInt32(line.Substring(strindex, repindex - strindex));
                            if (UpdateDongleStepNo == UpdateStep.DongleUpdate)
                            {                                
                                if (currprogress > previousprogress)
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(currprogress);
                                }
                                previousprogress = currprogress;
                            }
                            else if (UpdateDongleStepNo < UpdateStep.DongleUpdate)
                            {
                                currprogress = 4 + (int)(currprogress * 0.06);
                                if (currprogress > previousprogress)
                                {
                                    backgroundWorkerDongleUpdater.ReportProgress(currprogress);
                                }
                                previousprogress = currprogress;
                            }
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Sends the version query to the dongle and waits up to 3.5 s for any serial data, as
        /// signalled by DataReceived, which also handles the reply itself. Result stays 1 only when
        /// the first try sends and data arrives in time. A timeout or any thrown exception sets it
        /// to 0.
        /// </summary>
        private void backgroundWorkercheckver_DoWork(object sender, DoWorkEventArgs e)
        {
            CLocalize localize = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = localize.getCulture();
            e.Result = 1;
            // A 28-byte query with its first seven bytes set and the rest zero.
            byte[] CheckDongleFwVer = new byte[28];
            Array.Clear(CheckDongleFwVer, 0, CheckDongleFwVer.Length);
            CheckDongleFwVer[0] = 0x01;
            CheckDongleFwVer[1] = 0xF3;
            CheckDongleFwVer[2] = 0xFF;
            CheckDongleFwVer[3] = 0x18;
            CheckDongleFwVer[4] = 0x04;
            CheckDongleFwVer[5] = 0x20;
            CheckDongleFwVer[6] = 0x20;
            int retry = 10;
            // The event is reset before sending, so only data arriving after this point counts as
            // the reply.
            Common.sendcmdresetevent.Reset();
            // The loop repeats only after an exception. A timed-out wait still breaks out, leaving
            // further tries to the completion handler.
            while (retry-- > 0)
            {
                try
                {
                    if (donglecomport == null)
                    {
                        // The catch path below can leave the field null, so a new port object is
                        // made before it is configured and opened.
                        donglecomport = new SerialPort();
                    }
                    if (donglecomport != null && !donglecomport.IsOpen)
                    {
                        ConfigCOM();
                        donglecomport.Open();
                    }
                    Thread.Sleep(100);
                    donglecomport.Write(CheckDongleFwVer, 0, CheckDongleFwVer.Length);
                    if (!Common.sendcmdresetevent.WaitOne(3500))
                    {
                        e.Result = 0;
                    }
                    break;
                }
                catch (Exception)
                {
                    e.Result = 0;
                    // On error the port is closed and dropped, so the next try builds a fresh one
                    // through ConfigCOM. The port name is looked up again if it does not yet start
                    // with COM.
                    if (donglecomport != null)
                    {
                        try
                        {
                            donglecomport.DiscardInBuffer();
                            donglecomport.DiscardOutBuffer();
                            GC.SuppressFinalize(donglecomport.BaseStream);
                            donglecomport.Close();
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            donglecomport = null;
                        }
                    }
                    if (!Common.dongleCOMPortname.StartsWith("COM"))
                    {
                        Common.dongleCOMPortname = SetupAPI.GetPortName(Common.updateInfo.DongleVID, Common.updateInfo.DonglePID);
                    }
                    Thread.Sleep(1000);
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread for each ReportProgress call and updates the caption, the
        /// percentage text and the bar.
        /// </summary>
        private void backgroundWorkerDongleUpdater_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Common.updateText(labelUpdateInfor, ResourceStr.updatefw, Common.lightgray);
            Common.updateText(labelUpdateprogress, e.ProgressPercentage.ToString() + "%", Common.lightgray);
            Common.updateProgress(progressBarupdate, e.ProgressPercentage);
            // DoEvents lets the window repaint the new value before the handler returns.
            Application.DoEvents();
        }

        /// <summary>
        /// Any end of the update run other than reaching DongleRESET, including an early return or
        /// an exception in DoWork, is treated as a failed update.
        /// </summary>
        private void backgroundWorkerDongleUpdater_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (curstate != eState.DongleRESET)
            {
                processupdatefail();
            }                      
        }

        /// <summary>
        /// A failed version check reruns the worker. getfwretry starts at 0, so the failure text
        /// appears on failure number MAX_RETRY + 1: with MAX_RETRY at 3, there would be three
        /// reruns and then the message on the fourth failure.
        /// </summary>
        private void backgroundWorkercheckver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Convert.ToInt32(e.Result) == 0)
            {
                if (getfwretry++ >= Common.MAX_RETRY)
                {                    
                    Common.EnableButton(buttonCancel, true);
                    Common.updateBackground(buttonCancel, Properties.Resources.button_cancel_normal);
                    Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
                }
                else
                {
                    if (!backgroundWorkercheckver.IsBusy)
                    {
                        backgroundWorkercheckver.RunWorkerAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Fires 10 s after only the bootloader was seen. If the dongle still has not appeared, the
        /// form shows the update as required, without a current version, and enables Update. The
        /// timer then stops after this one firing.
        /// </summary>
        private void timerdetectdev_Tick(object sender, EventArgs e)
        {
            if (!dongleconnect)
            {                
                labelpluginDevice.ForeColor = Color.White;
                labelpluginDevice.Visible = true;
                labelCurFWver.Visible = true;
                labeltargetver.Visible = true;
                labelCurFWver.Text = ResourceStr.donglever;
                labelCurFWver.ForeColor = Common.lightgray;
                labeltargetver.Text = ResourceStr.newver + Common.updateInfo.DongleNewVer;
                labeltargetver.ForeColor = Common.greendarktheme;
                labelupdaterstatus.Visible = true;
                labelupdaterstatus.Text = ResourceStr.anupdaterequired;
                labelupdaterstatus.ForeColor = Common.greendarktheme;
                buttonUpdate.Enabled = true;
                buttonUpdate.BackgroundImage = Properties.Resources.button_update_normal;
                timerdetectdev.Enabled = false;
                timerdetectdev.Stop();
            }
        }        
        /// <summary>
        /// Uses the same send-and-wait pattern as the version check, with a 4-byte pairing status
        /// query. Any serial data within 3.5 s counts as an answer, and since DataReceived only
        /// interprets 7- and 31-byte messages, replies of other lengths just close the port.
        /// </summary>
        private void backgroundWorkerPairing_DoWork(object sender, DoWorkEventArgs e)
        {
            CLocalize localize = CLocalize.getInstance();
            Thread.CurrentThread.CurrentUICulture = localize.getCulture();
            e.Result = 1;
            int retry = 10;
            byte[] CheckPairnStatus = new byte[4] { 0x01, 0x99, 0xFC, 0x00 };
            Common.sendcmdresetevent.Reset();
            while (retry-- > 0)
            {
                try
                {
                    if (donglecomport == null)
                    {
                        donglecomport = new SerialPort();
                    }
                    if (donglecomport != null && !donglecomport.IsOpen)
                    {
                        ConfigCOM();
                        donglecomport.Open();
                    }
                    Thread.Sleep(100);
                    donglecomport.Write(CheckPairnStatus, 0, CheckPairnStatus.Length);
                    if (!Common.sendcmdresetevent.WaitOne(3500))
                    {
                        e.Result = 0;
                    }
                    break;
                }
                catch (Exception)
                {
                    e.Result = 0;
                    if (donglecomport != null)
                    {
                        try
                        {
                            donglecomport.DiscardInBuffer();
                            donglecomport.DiscardOutBuffer();
                            GC.SuppressFinalize(donglecomport.BaseStream);
                            donglecomport.Close();
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            donglecomport = null;
                        }
                    }
                    if (!Common.dongleCOMPortname.StartsWith("COM"))
                    {
                        Common.dongleCOMPortname = SetupAPI.GetPortName(Common.updateInfo.DongleVID, Common.updateInfo.DonglePID);
                    }
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Same retry rule as the version check, counted separately in pairingretry.
        /// </summary>
        private void backgroundWorkerPairing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (Convert.ToInt32(e.Result) == 0)
            {
                if (pairingretry++ >= Common.MAX_RETRY)
                {
                    Common.EnableButton(buttonCancel, true);
                    Common.updateBackground(buttonCancel, Properties.Resources.button_cancel_normal);
                    Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
                }
                else
                {
                    if (!backgroundWorkerPairing.IsBusy)
                    {
                        backgroundWorkerPairing.RunWorkerAsync();
                    }
                }
            }
        }
    }
}
