/*
 * Walks the user through attaching a headset, or a device in bootloader mode, and decides whether
 * a firmware update is needed. A device listener, fed by WndProc, reports arrivals and removals
 * for two VID/PID pairs and updates the two connection flags. A headset arrival starts
 * backgroundWorkercheckver, which writes a version query to the headset's serial port and waits on
 * Common.sendcmdresetevent. headsetcomport_DataReceived sets that event, parses each reply and,
 * driven by curstate, starts backgroundWorkerCheckSTMVer for the second version. The comparison
 * results in Common.updateInfo then decide which page Common.NextPage points to when the form
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using KrakenV3ProCFU.Resources;

namespace KrakenV3ProCFU
{
    public partial class FormFWUConnHeadset : Form
    {
        #region Member Var
        /// <summary>
        /// Press position in the coordinates of the control that got the MouseDown. The form and
        /// every label share the drag handlers, so press and move are read from the same control.
        /// </summary>
        private Point lastPoint = Point.Empty;

        /* For device event */
        private DeviceListener devlistener = new DeviceListener();
        /// <summary>
        /// Shared by the UI code and the serial DataReceived thread, and it selects how a reply is
        /// handled. CheckHeadsetFWVer moves on to CHECKSTMFWVer, while HeasetRESET and
        /// CHECKSTMVERAfter close the port and drop back to STATE_NULL, the idle state that device
        /// events react to.
        /// </summary>
        private eState curstate;
        /// <summary>
        /// Set in Load from SetupAPI lookups and then kept current by listener events. Shown, the
        /// timer and the idle branch of HandleDeviceListenerEvent read both flags.
        /// </summary>
        private bool headsetconnect = false;
        private bool blconnect = false;
        /// <summary>
        /// Registered with devlistener in Load. Incoming events are matched against these two pairs
        /// to tell the headset from the bootloader device.
        /// </summary>
        private Common.VidPid headsetVidPid;
        private Common.VidPid BLVidPid;

        /// <summary>
        /// Shared by both workers and the DataReceived handler. Every failure or finished exchange
        /// sets it to null, and the workers recreate it on demand, so code that touches it must
        /// allow for null.
        /// </summary>
        SerialPort headsetcomport = new SerialPort();
        private int getfwretry = 0;

        /// <summary>
        /// Set once the user clicks the link. From then on, a headset arrival or a timer tick hides
        /// the connect instruction instead of recolouring it.
        /// </summary>
        private bool cannotpoweron = false;
        
        /// <summary>
        /// Offset of the sequence byte in a reply. Every other field is read at a fixed distance
        /// from it.
        /// </summary>
        private int subcmdackidx = 6;
        /// <summary>
        /// Receive buffer reused across DataReceived events.
        /// </summary>
        Byte[] ReceivedData;
        #endregion

        #region member function.
        public FormFWUConnHeadset()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills in the localized texts and registers both devices with the listener. It then takes
        /// an initial reading of which devices are already present, which the Shown handler acts
        /// on.
        /// </summary>
        private void FormFWUConnHeadset_Load(object sender, EventArgs e)
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            //set label colors(by default, headset is powered off and nonusb hub
            labelpoweronheadset.Text = ResourceStr.poweronheadset;
            labelpoweronheadset.ForeColor = Common.greendarktheme;
 
            labelconnectheadset.Text = ResourceStr.connheadset2pc + "\r\n" + ResourceStr.connnonusbhub;
            labelconnectheadset.ForeColor = Common.greendarktheme;
            linkLabelcannotpoweron.LinkBehavior = LinkBehavior.AlwaysUnderline;
            // Only the flowinstruction part of the sentence is clickable. Its range is found from
            // where that text sits inside the full can_tpoweronheadset string.
            linkLabelcannotpoweron.LinkArea = new LinkArea(ResourceStr.can_tpoweronheadset.IndexOf(ResourceStr.flowinstruction), ResourceStr.flowinstruction.Length);
            linkLabelcannotpoweron.Text = ResourceStr.can_tpoweronheadset;


            //update main header & window name
            if (Common.fordummy)
            {
                // Title is a format string that takes the product name. Dummy builds add a "
                // (DUMMY)" suffix and skip upper-casing the Title itself.
                labelHeader.Text = String.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
            }
            else
            {
                labelHeader.Text = String.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());
            }
            labelHeader.ForeColor = Common.greendarktheme;
            // The window caption mirrors the header text.
            Text = labelHeader.Text;

            buttonCancel.Enabled = true;
            buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;
            buttonNext.Enabled = false;
            buttonNext.BackgroundImage = Properties.Resources.button_update_disabled;

            // showing headset starting sequence
            try
            {
                buttonCancel.Text = ResourceStr.cancel;
                buttonNext.Text = ResourceStr.next;

                // Subscribed before Start, so the handler is in place before the listener can
                // raise any events.
                devlistener.RaiseDeviceEvent += new EventHandler<DeviceListenerEvent>(HandleDeviceListenerEvent);
                buttonCancel.Enabled = true;
                buttonCancel.BackgroundImage = Properties.Resources.button_cancel_normal;

                labeltargetver.Visible = false;
                labelCurFWver.Visible = false;

                labelCurFWver.Text = KrakenV3ProCFU.Resources.ResourceStr.headsetver;
                labeltargetver.Text = KrakenV3ProCFU.Resources.ResourceStr.newver;

                this.headsetVidPid = new Common.VidPid(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID, false);
                this.BLVidPid = new Common.VidPid(Common.updateInfo.BLVID, Common.updateInfo.BLPID, false);
                devlistener.AddDevice(this.headsetVidPid);
                devlistener.AddDevice(this.BLVidPid);
                // Reading Handle creates the window handle if needed. The listener needs it, and
                // WndProc forwards every window message to devlistener.Process.
                devlistener.Start(Handle);

                //update labels
                if (Common.fordummy)
                {
                    labelHeader.Text = String.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
                }
                else
                {
                    labelHeader.Text = String.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());
                }
                labelHeader.ForeColor = Common.greendarktheme;
                Text = labelHeader.Text;

                BackgroundImage = Properties.Resources.ConnHeadset;

                // An empty name means no serial port exists yet for the headset VID/PID, so the
                // headset counts as not connected.
                Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                if (Common.headsetCOMPortname != "")
                {
                    headsetconnect = true;
                    linkLabelcannotpoweron.Visible = false;
                }
                else
                    headsetconnect = false;

                // Bootloader presence is a plain USB existence check; no serial port is involved.
                blconnect = SetupAPI.USBDevExist(Common.updateInfo.BLVID, Common.updateInfo.BLPID);
            }
            catch (Exception excp)
            {
                // Any failure during setup is only reported, and the form stays open.
                MessageBox.Show(excp.Message);
            }
        }

        //***************************** device listener ******************
        private void HandleDeviceListenerEvent(object sender, DeviceListenerEvent e)
        {
            // A headset arrival recolours the instructions, stops the bootloader-only timer, waits
            // for the COM port and starts the version query. A removal only clears the flag.
            if (this.headsetVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    headsetconnect = false;
                }
                else
                {
                    headsetconnect = true;

                    timerdetectdev.Stop();
                    timerdetectdev.Enabled = false;
                    labelpoweronheadset.ForeColor = Color.White;
                    linkLabelcannotpoweron.Visible = false;

                    if (cannotpoweron)
                    {
                        labelconnectheadset.Visible = false;
                    }
                    else
                    {
                        labelconnectheadset.ForeColor = Color.White;
                    }

                    Common.headsetCOMPortname = "";
                    // Up to 10 lookups with a 1-second sleep after each one, so this blocks the
                    // calling thread for 1 to 10 seconds. For example, a port that appears on the
                    // third lookup costs 3 seconds.
                    int retry = 10;
                    while (Common.headsetCOMPortname == "" && retry-- > 0)
                    {
                        Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                        Thread.Sleep(1000);
                    }

                    // A query starts only from idle or after a reset. In the reset case curstate
                    // stays HeasetRESET, so the reply takes the reset branch in DataReceived.
                    if (curstate == eState.STATE_NULL || curstate == eState.HeasetRESET)
                    {
                        if (curstate == eState.STATE_NULL)
                        {
                            curstate = eState.CheckHeadsetFWVer;
                        }

                        // RunWorkerAsync throws if the worker is still running, so a repeated
                        // arrival while a query is in progress is ignored.
                        if (!backgroundWorkercheckver.IsBusy)
                        {
                            backgroundWorkercheckver.RunWorkerAsync();
                        }
                    }
                }
            }
            else if (this.BLVidPid == e.GetVidPid())
            {
                if (!e.IsConnected())
                {
                    blconnect = false;
                }
                else
                {
                    blconnect = true;
                }
            }

            // A headset arrival in idle has already moved curstate away from STATE_NULL above. So
            // this block acts mainly on bootloader events and removals.
            if (curstate == eState.STATE_NULL)
            {
                // Exactly one device is present. A headset alone starts the version check; a
                // bootloader alone arms the 3-second timer.
                if (blconnect && !headsetconnect || headsetconnect && !blconnect)
                {
                    if (headsetconnect)
                    {
                        curstate = eState.CheckHeadsetFWVer;
                        if (!backgroundWorkercheckver.IsBusy)
                        {
                            backgroundWorkercheckver.RunWorkerAsync();
                        }
                    }

                    else
                    {
                        if(headsetconnect==false)
                        {
                            timerdetectdev.Enabled = true;
                            timerdetectdev.Start();
                        }
                    }
                }

                else if (blconnect && headsetconnect)
                {
                    // With both devices present, Next stays disabled so that only one device is
                    // updated at a time.
                    buttonNext.Enabled = false;
                    buttonNext.BackgroundImage = Properties.Resources.button_update_disabled;
                }
            }
        }

        /// <summary>
        /// Lays out the buttons and sets the default next page. It then acts on the connection
        /// state gathered in Load.
        /// </summary>
        private void FormFWUConnHeadset_Shown(object sender, EventArgs e)
        {
            //rearrange layout of the button
            buttonNext.Location = new Point(Size.Width - buttonNext.Width - 40, Size.Height - buttonNext.Height - Common.hspacebtnbottom);
            buttonCancel.Location = new Point(buttonNext.Location.X - Common.wspacebutton - buttonCancel.Width, buttonNext.Location.Y);

            // Defaults to closing, so leaving the form by any path other than Next ends the flow.
            Common.NextPage = PageIndex.Close;

            // The layout assumes a 730-pixel design width. At Width 730 the factor is 1 and the
            // header must fit inside 680 - logowidth. The header label auto-sizes, so each 1-point
            // font reduction narrows it until it fits.
            float dpifactor = Width / 730f;
            while(labelHeader.Width>(Width-Common.logowidth*dpifactor-50))
            {
                labelHeader.Font = new Font(labelHeader.Font.FontFamily, labelHeader.Font.Size - 1);
            }

            // Neither device present: keep the instructions green. Both present: warn that only
            // one device can be updated. Bootloader only: enable Next at once. Headset only: start
            // the version query.
            if (!blconnect && !headsetconnect)
            {
                labelconnectheadset.ForeColor = Common.greendarktheme;
                labelpoweronheadset.ForeColor = Common.greendarktheme;
            }            
            else
            {
                if (blconnect && headsetconnect)
                {
                    labelconnectheadset.ForeColor = Color.White;
                    labelpoweronheadset.ForeColor = Color.White;
                    MessageBox.Show(ResourceStr.updateonedev);
                }
                else
                {
                    labelconnectheadset.ForeColor = Color.White;
                    labelpoweronheadset.ForeColor = Color.White;

                    if(blconnect)
                    {
                        buttonNext.Enabled = true;
                        buttonNext.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_update_normal;// normal background image
                    }
                    else
                    {
                        curstate = eState.CheckHeadsetFWVer;
                        if (!backgroundWorkercheckver.IsBusy)
                            backgroundWorkercheckver.RunWorkerAsync();
                    }

                }
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Makes sure the flow ends rather than moving on to another page.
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

        private void buttonNext_MouseEnter(object sender, EventArgs e)
        {
            buttonNext.BackgroundImage = Properties.Resources.button_update_hover;
        }

        private void buttonNext_MouseLeave(object sender, EventArgs e)
        {
            buttonNext.BackgroundImage = Properties.Resources.button_update_normal;
        }

        /// <summary>
        /// Configures 115200 baud, 8 data bits, no parity, one stop bit, no handshake and DTR on.
        /// Reads never time out, and writes give up after 3 seconds.
        /// </summary>
        private void ConfigCOM()
        {
            headsetcomport.PortName = Common.headsetCOMPortname;
            headsetcomport.BaudRate = 115200;
            headsetcomport.Parity = Parity.None;
            headsetcomport.DataBits = 8;
            headsetcomport.StopBits = StopBits.One;
            headsetcomport.ReadTimeout = SerialPort.InfiniteTimeout;
            headsetcomport.WriteTimeout = 3000;
            headsetcomport.Handshake = Handshake.None;
            headsetcomport.DtrEnable = true;
            // Removing the handler before adding it keeps repeated calls on the same port object
            // from subscribing twice. Removing a handler that was never added has no effect.
            headsetcomport.DataReceived -= new SerialDataReceivedEventHandler(headsetcomport_DataReceived);
            headsetcomport.DataReceived += new SerialDataReceivedEventHandler(headsetcomport_DataReceived);
        }

        /// <summary>
        /// SerialPort raises this event on a secondary thread. That is why the culture is set here
        /// and control changes go through the Common helpers instead of direct property writes.
        /// </summary>
        private void headsetcomport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                CLocalize localize = CLocalize.getInstance();
                System.Threading.Thread.CurrentThread.CurrentUICulture = localize.getCulture();

                // Any incoming data releases the worker waiting on this event, even data that is
                // then too short to parse.
                Common.sendcmdresetevent.Set();

                // Seven pending bytes during the headset check are handled as a separate case. The
                // headset is marked older (-1) so an update is offered, and the 24-byte check
                // below then returns.
                if (headsetcomport.BytesToRead == 7 && curstate == eState.CheckHeadsetFWVer)
                {
                    Common.headsetgenstart = true;
                    Common.updateInfo.HeadsetSameVer = -1;
                    Common.SetVisibleControl(labelCurFWver, true);
                    Common.SetVisibleControl(labeltargetver, true);
                    Common.updateText(labeltargetver, ResourceStr.newver+Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer, Common.greendarktheme);
                    Common.updateText(labelCurFWver, ResourceStr.headsetver, Common.lightgray);

                    Common.EnableButton(buttonNext, true);
                    Common.updateBackground(buttonNext, Properties.Resources.button_update_normal);

                    Common.SetVisibleControl(labelPromptMessage, true);
                    Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired, Common.greendarktheme);

                }

                // Short arrivals stay in the driver buffer and are counted again, together with
                // later bytes, on the next event.
                if (headsetcomport.BytesToRead < 24)
                {
                    return;
                }

                // The buffer only grows. Array.Clear zeroes any tail beyond a shorter read, so the
                // bytes past the read stay zero. The count is taken once, so bytes that arrive
                // meanwhile wait for the next event.
                int bytestoread = headsetcomport.BytesToRead;
                if (ReceivedData == null || ReceivedData.Length < bytestoread)
                {
                    ReceivedData = new Byte[bytestoread];
                }

                Array.Clear(ReceivedData, 0, ReceivedData.Length);
                headsetcomport.Read(ReceivedData, 0, bytestoread);

                String tempstrGetStr = "";

                // With subcmdackidx = 6 the fields sit at bytes 6 (sequence), 9 (reply type), 10
                // (sub-command) and 11 (status). Replies shorter than 12 bytes never get here
                // because of the 24-byte check.
                byte seqnum = ReceivedData[subcmdackidx];
                byte replytype = ReceivedData[subcmdackidx + 3];
                byte subcommand = ReceivedData[subcmdackidx + 4];
                byte status = ReceivedData[subcmdackidx + 5];


                // Headset version reply. Bytes 10, 11 and 12 become the version; bytes 11 and 12
                // are padded to two digits, so 1, 5, 12 gives "1.05.12".
                if (replytype == 0x20 )
                {
                    Common.SetVisibleControl(linkLabelcannotpoweron, false);

                    //Hyperesense FW
                    tempstrGetStr = String.Format("{0}.{1:d2}.{2:d2}", ReceivedData[subcmdackidx + 4], ReceivedData[subcmdackidx + 5], ReceivedData[subcmdackidx + 6]);

                    Common.SetVisibleControl(labelCurFWver, true);
                    Common.SetVisibleControl(labeltargetver, true);

                    Common.updateInfo.ActHeadsetFWVer = tempstrGetStr;
                    if (curstate == eState.CheckHeadsetFWVer)
                    {
                        // This is an ordinal-free String.Compare of the two texts, not a numeric
                        // comparison. "1.05.12" against "1.10.00" is negative, which is read as
                        // "update needed".
                        Common.updateInfo.HeadsetSameVer = String.Compare(Common.updateInfo.ActHeadsetFWVer, Common.updateInfo.HeadsetNewVer);
                        curstate = eState.CHECKSTMFWVer;
                        if (!backgroundWorkerCheckSTMVer.IsBusy)
                        {
                            backgroundWorkerCheckSTMVer.RunWorkerAsync();
                        }
                    }
                    else if (curstate == eState.HeasetRESET)
                    {
                        Common.updateInfo.HeadsetSameVer = String.Compare(Common.updateInfo.ActHeadsetFWVer, Common.updateInfo.HeadsetNewVer);
                        Common.updateText(labelCurFWver, ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer, Common.lightgray);

                        if (Common.updateInfo.HeadsetSameVer < 0)
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer, Common.greendarktheme);

                            Common.EnableButton(buttonNext, true);
                            Common.updateBackground(buttonNext, Properties.Resources.button_update_normal);
                            Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
                        }
                        else
                        {
                            Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer, Common.lightgray);
                            Common.SetVisibleControl(labelPromptMessage, true);

                            Common.NextPage = PageIndex.FormCongratulation;
                            Common.CloseForm(this);
                        }

                        // The exchange ends here. The port is released and set to null, and the
                        // next worker run creates a new one.
                        curstate = eState.STATE_NULL;

                        try
                        {
                            headsetcomport.DiscardInBuffer();
                            headsetcomport.DiscardOutBuffer();
                            // Stops the base stream's finalizer from running later on a port that
                            // has already been closed here.
                            GC.SuppressFinalize(headsetcomport.BaseStream);
                            headsetcomport.Close();
                        }
                        catch { }
                        headsetcomport = null;

                    }
                }

                // Second-version reply. It succeeds only with sequence 0 and status 1. Bytes 12,
                // 13 and 14 are joined without separators, the middle one padded to two digits, so
                // 1, 2, 3 gives "1023".
                if (replytype == 0x40 && subcommand == 0x81)
                {
                    if (seqnum == 0x00 && status == 0x01)
                    {
                        tempstrGetStr = String.Format("{0}{1:d2}{2}", ReceivedData[subcmdackidx + 6], ReceivedData[subcmdackidx + 7], ReceivedData[subcmdackidx + 8]);
                        Common.updateInfo.ActSTM32FWVer = tempstrGetStr;
                        Common.updateInfo.STM32SameVer = String.Compare(Common.updateInfo.ActSTM32FWVer, Common.updateInfo.STM32NewVer);

                        if (curstate == eState.CHECKSTMFWVer)
                        {
                            Common.updateText(labelCurFWver, ResourceStr.headsetver + Common.updateInfo.ActHeadsetFWVer + "." + Common.updateInfo.ActSTM32FWVer, Common.lightgray);

                            // An update is offered when either version compares lower than its
                            // target.
                            if (Common.updateInfo.HeadsetSameVer < 0 || Common.updateInfo.STM32SameVer < 0)
                            {
                                Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer, Common.greendarktheme);

                                Common.EnableButton(buttonNext, true);
                                Common.updateBackground(buttonNext, Properties.Resources.button_update_normal);

                                Common.SetVisibleControl(labelPromptMessage, true);

                                Common.updateText(labelupdaterstatus, ResourceStr.anupdaterequired, Common.greendarktheme);
                            }
                            else
                            {
                                Common.updateText(labeltargetver, ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer, Common.lightgray);

                                Common.SetVisibleControl(labelupdaterstatus, true);
                                Common.updateText(labelupdaterstatus, ResourceStr.NotNeedUpdateRequired, Common.greendarktheme);

                                Common.SetVisibleControl(labelPromptMessage, true);
                                Common.updateText(labelPromptMessage, ResourceStr.headsethavelatestfw, Color.White);

                                Common.updateText(buttonNext, ResourceStr.next, Common.btnfontcolor);

                                // When both versions are current, Next stays usable only if
                                // Common.dongleupdated was set elsewhere in the flow.
                                if (Common.dongleupdated)
                                {
                                    Common.EnableButton(buttonNext, true);
                                    Common.updateBackground(buttonNext, Properties.Resources.button_update_normal);
                                }
                                else
                                {
                                    Common.EnableButton(buttonNext, false);
                                    Common.updateBackground(buttonNext, Properties.Resources.button_update_disabled);
                                }
                            }
                        }
                        else if (curstate == eState.CHECKSTMVERAfter)
                        {
                            curstate = eState.STATE_NULL;

                            try
                            {
                                headsetcomport.DiscardInBuffer();
                                headsetcomport.DiscardOutBuffer();
                                GC.SuppressFinalize(headsetcomport.BaseStream);
                                headsetcomport.Close();
                            }
                            catch { }
                            headsetcomport = null;
                        }
                    }
                    else
                    {

                        MessageBox.Show("GetSTM 32 FW status Fail");
                    }
                }
            }
            catch (Exception excp)
            {
                MessageBox.Show("Read Headset data Exception: " + excp.Message);

                try
                {
                    headsetcomport.DiscardInBuffer();
                    headsetcomport.DiscardOutBuffer();
                    GC.SuppressFinalize(headsetcomport.BaseStream);
                    headsetcomport.Close();
                }
                catch { }
                headsetcomport = null;
            }
        }

        /// <summary>
        /// Result stays 1 only if the query was written and some serial data arrived within 3.5
        /// seconds. The event is reset once, before the loop, so data from an earlier write also
        /// counts.
        /// </summary>
        private void backgroundWorkercheckver_DoWork(object sender, DoWorkEventArgs e)
        {
            CLocalize localize = CLocalize.getInstance();
            System.Threading.Thread.CurrentThread.CurrentUICulture = localize.getCulture();

            e.Result = 1;
            // Get Headset App FW Version 
            Byte[] cmdGetHFWVer = { 0x01, 0xF3, 0xFF, 0x18, 0x04, 0x20, 0x20,
                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

            int readretry = 10;
            Common.sendcmdresetevent.Reset();
            // Up to 10 attempts, but only an exception leads to another try. After one successful
            // write the loop breaks, even if the wait timed out and Result became 0.
            while (readretry-- > 0)
            {
                try
                {
                    // Byte 4 is overwritten before every write, so the value in the initializer is
                    // never sent.
                    cmdGetHFWVer[4] = 0x02;
                    if (headsetcomport == null)
                        headsetcomport = new SerialPort();

                    if (headsetcomport != null && !headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();                     
                    }

                    System.Threading.Thread.Sleep(100);
                    headsetcomport.Write(cmdGetHFWVer, 0, cmdGetHFWVer.Length);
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
                        catch { }
                        headsetcomport = null;
                    }

                    // A name that does not start with "COM", such as the empty name from a failed
                    // lookup, is looked up again before the next try.
                    if (!Common.headsetCOMPortname.StartsWith("COM"))
                    {
                        Common.headsetCOMPortname = SetupAPI.GetPortName(Common.updateInfo.HeadsetVID, Common.updateInfo.HeadsetPID);
                    }

                    // Waits one second between failed attempts, giving the device time to
                    // re-enumerate.
                    Thread.Sleep(1000);
                    continue;
                }
                break;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Device-change notifications arrive as window messages. Forwarding every message
            // before default handling is how the listener detects arrivals and removals.
            devlistener.Process(ref m);
            base.WndProc(ref m);
        }

        private void backgroundWorkercheckver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 0 covers both a missing reply and a port failure; the user sees the same
            // update-failed prompt for either.
            if (Convert.ToInt32(e.Result) == 0)
            {
                Common.SetVisibleControl(labelPromptMessage, true);
                Common.updateText(labelPromptMessage, ResourceStr.updatefail, Color.Red);
            }
        }

        /// <summary>
        /// Sends the 43-byte query, built with Common's header and checksum helpers, once the port
        /// is open. It returns right after the first write, whether or not data arrived.
        /// </summary>
        private void backgroundWorkerCheckSTMVer_DoWork(object sender, DoWorkEventArgs e)
        {
            Byte[] cmdGetSTM32Ver = new Byte[43];
            Common.setcmdheader(cmdGetSTM32Ver, 0x20, 0x40, 0x81);
            Common.setchecksum(cmdGetSTM32Ver, cmdGetSTM32Ver.Length);

            int retry = 10;
            while (retry-- > 0)
            {
                if (headsetcomport == null)
                    headsetcomport = new SerialPort();
                
                try
                {
                    if (!headsetcomport.IsOpen)
                    {
                        ConfigCOM();
                        headsetcomport.Open();                 
                    }

                    // Reset just before the write, so only data received after this query releases
                    // the wait.
                    Common.sendcmdresetevent.Reset();
                    if (headsetcomport.IsOpen)
                    {
                        headsetcomport.Write(cmdGetSTM32Ver, 0, cmdGetSTM32Ver.Length);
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
                    catch { }
                    headsetcomport = null;
                }
            }
        }

        /// <summary>
        /// Both comparisons at or above zero lead to the congratulation page; anything else leads
        /// to the update page. On the bootloader-only path no reply has been read, so the
        /// comparison values are whatever Common.updateInfo already held.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            buttonNext.Enabled = false;
            buttonNext.BackgroundImage = Properties.Resources.button_update_disabled;

            if (Common.updateInfo.HeadsetSameVer >= 0 && Common.updateInfo.STM32SameVer >= 0)
            {
                Common.NextPage = PageIndex.FormCongratulation;
                Close();
            }
            else
            {
                Common.NextPage = PageIndex.FormFWUUpdateHeadset;
                Close();
            }
        }

        private void FormFWUConnHeadset_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The port may already be null or closed after an error or a finished exchange, so it
            // is only closed when it is still open.
            if (headsetcomport != null && headsetcomport.IsOpen)
            {
                headsetcomport.Close();
            }
        }

        private void backgroundWorkerCheckSTMVer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Fires every 3 seconds once armed. It keeps firing until only the bootloader device is
        /// present, then stops itself and offers an update without reading any versions.
        /// </summary>
        private void timerdetectdev_Tick(object sender, EventArgs e)
        {
            if(headsetconnect==false && blconnect)
            {
                timerdetectdev.Stop();
                
                labelpoweronheadset.ForeColor = Color.White;
                labelpoweronheadset.Visible = true;

                if (cannotpoweron)
                {
                    labelconnectheadset.Visible = false;
                }
                else
                {
                    labelconnectheadset.ForeColor = Color.White;
                    labelconnectheadset.Visible = true;
                }

                linkLabelcannotpoweron.Visible = false;
                
                labelCurFWver.Visible = true;
                labeltargetver.Visible = true;
                labelCurFWver.Text = KrakenV3ProCFU.Resources.ResourceStr.headsetver;
                labelCurFWver.ForeColor = Common.greendarktheme;
                labeltargetver.Text = KrakenV3ProCFU.Resources.ResourceStr.newver + Common.updateInfo.HeadsetNewVer + "." + Common.updateInfo.STM32NewVer;
                labeltargetver.ForeColor = Common.lightgray;
                labelupdaterstatus.Visible = true;
                labelupdaterstatus.Text = KrakenV3ProCFU.Resources.ResourceStr.anupdaterequired;
                labelupdaterstatus.ForeColor = Common.greendarktheme;

                //easy update
                buttonNext.Enabled = true;
                buttonNext.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_update_normal;// normal background image

            }
        }

        /// <summary>
        /// Switches the page to the alternative instructions for a headset that cannot be powered
        /// on. The flag makes later arrivals and timer ticks keep the connect text hidden.
        /// </summary>
        private void linkLabelcannotpoweron_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {   
            cannotpoweron = true;

            //easy update
            this.BackgroundImage = Properties.Resources.hypersense;
            labelpoweronheadset.Text = ResourceStr.holdhypersense;
            labelpoweronheadset.ForeColor = Common.greendarktheme;
            labelconnectheadset.Visible = false;
            linkLabelcannotpoweron.Visible = false;
        }

        /// <summary>
        /// Only records the press point; the window is moved in MouseMove.
        /// </summary>
        private void FormFWUConnHeadset_MouseDown(object sender, MouseEventArgs e)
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

            catch (Exception excp)
            {
                MessageBox.Show(excp.Message);
            }
        }

        private void FormFWUConnHeadset_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves the form by the pointer's offset from the press point. Pressed at (100, 20)
            // and moved to (110, 25), the form shifts 10 right and 5 down. Because the control
            // moves with the form, the next event's coordinates are back near (100, 20).
            if (e.Button == MouseButtons.Left)
            {
                Left += e.X - lastPoint.X;
                Top += e.Y - lastPoint.Y;
            }
        }
        
        #endregion

    }
}
