namespace KrakenV3ProCFU
{
    partial class FormFWUDongle
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFWUDongle));
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelpluginDevice = new System.Windows.Forms.Label();
            this.labelPromptMessage = new System.Windows.Forms.Label();
            this.labelUpdateprogress = new System.Windows.Forms.Label();
            this.labelUpdateInfor = new System.Windows.Forms.Label();
            this.labeltargetver = new System.Windows.Forms.Label();
            this.labelCurFWver = new System.Windows.Forms.Label();
            this.labelreconnectdongle2pc = new System.Windows.Forms.Label();
            this.labelupdaterstatus = new System.Windows.Forms.Label();
            this.progressBarupdate = new CustomProgressBar.CustomProgressBar();
            this.backgroundWorkerDongleUpdater = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkercheckver = new System.ComponentModel.BackgroundWorker();
            this.timerdetectdev = new System.Windows.Forms.Timer(this.components);
            this.labelcheckheadset = new System.Windows.Forms.Label();
            this.buttonUpdate = new CustomerFirmwareUpdater.MyButton();
            this.buttonCancel = new CustomerFirmwareUpdater.MyButton();
            this.backgroundWorkerPairing = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelpluginDevice
            // 
            this.labelpluginDevice.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelpluginDevice, "labelpluginDevice");
            this.labelpluginDevice.Name = "labelpluginDevice";
            this.labelpluginDevice.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelpluginDevice.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelPromptMessage
            // 
            this.labelPromptMessage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelPromptMessage, "labelPromptMessage");
            this.labelPromptMessage.Name = "labelPromptMessage";
            this.labelPromptMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelPromptMessage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelUpdateprogress
            // 
            this.labelUpdateprogress.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelUpdateprogress, "labelUpdateprogress");
            this.labelUpdateprogress.Name = "labelUpdateprogress";
            this.labelUpdateprogress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelUpdateprogress.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelUpdateInfor
            // 
            this.labelUpdateInfor.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelUpdateInfor, "labelUpdateInfor");
            this.labelUpdateInfor.Name = "labelUpdateInfor";
            this.labelUpdateInfor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelUpdateInfor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labeltargetver
            // 
            resources.ApplyResources(this.labeltargetver, "labeltargetver");
            this.labeltargetver.BackColor = System.Drawing.Color.Transparent;
            this.labeltargetver.Name = "labeltargetver";
            this.labeltargetver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labeltargetver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelCurFWver
            // 
            resources.ApplyResources(this.labelCurFWver, "labelCurFWver");
            this.labelCurFWver.BackColor = System.Drawing.Color.Transparent;
            this.labelCurFWver.Name = "labelCurFWver";
            this.labelCurFWver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.labelCurFWver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // labelreconnectdongle2pc
            // 
            this.labelreconnectdongle2pc.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelreconnectdongle2pc, "labelreconnectdongle2pc");
            this.labelreconnectdongle2pc.Name = "labelreconnectdongle2pc";
            // 
            // labelupdaterstatus
            // 
            this.labelupdaterstatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelupdaterstatus, "labelupdaterstatus");
            this.labelupdaterstatus.Name = "labelupdaterstatus";
            // 
            // progressBarupdate
            // 
            this.progressBarupdate.BackColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.IsIndeterminate = false;
            resources.ApplyResources(this.progressBarupdate, "progressBarupdate");
            this.progressBarupdate.Maximum = 100;
            this.progressBarupdate.Minimum = 0;
            this.progressBarupdate.Name = "progressBarupdate";
            this.progressBarupdate.ProgressBarBorderColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.ProgressBarColor = System.Drawing.Color.FromArgb(68, 214, 44);
            this.progressBarupdate.ProgressFont = new System.Drawing.Font("Arial", 10F);
            this.progressBarupdate.Value = 0;
            this.progressBarupdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.progressBarupdate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // backgroundWorkerDongleUpdater
            // 
            this.backgroundWorkerDongleUpdater.WorkerReportsProgress = true;
            this.backgroundWorkerDongleUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerDongleUpdater_DoWork);
            this.backgroundWorkerDongleUpdater.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerDongleUpdater_ProgressChanged);
            this.backgroundWorkerDongleUpdater.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerDongleUpdater_RunWorkerCompleted);
            // 
            // backgroundWorkercheckver
            // 
            this.backgroundWorkercheckver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkercheckver_DoWork);
            this.backgroundWorkercheckver.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkercheckver_RunWorkerCompleted);
            // 
            // timerdetectdev
            // 
            this.timerdetectdev.Interval = 10000;
            this.timerdetectdev.Tick += new System.EventHandler(this.timerdetectdev_Tick);
            // 
            // labelcheckheadset
            // 
            this.labelcheckheadset.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelcheckheadset, "labelcheckheadset");
            this.labelcheckheadset.Name = "labelcheckheadset";
            // 
            // buttonUpdate
            // 
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.BackColor = System.Drawing.Color.White;
            this.buttonUpdate.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_update_disabled;
            this.buttonUpdate.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonUpdate.FlatAppearance.BorderSize = 0;
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.TabStop = false;
            this.buttonUpdate.UseVisualStyleBackColor = false;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            this.buttonUpdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.buttonUpdate.MouseEnter += new System.EventHandler(this.buttonUpdate_MouseEnter);
            this.buttonUpdate.MouseLeave += new System.EventHandler(this.buttonUpdate_MouseLeave);
            this.buttonUpdate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_cancel_normal;
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabStop = false;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_MouseEnter);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            this.buttonCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            // 
            // backgroundWorkerPairing
            // 
            this.backgroundWorkerPairing.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerPairing_DoWork);
            this.backgroundWorkerPairing.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerPairing_RunWorkerCompleted);
            // 
            // FormFWUDongle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.reconnectdongle;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.labelcheckheadset);
            this.Controls.Add(this.labelupdaterstatus);
            this.Controls.Add(this.labelreconnectdongle2pc);
            this.Controls.Add(this.labeltargetver);
            this.Controls.Add(this.labelCurFWver);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarupdate);
            this.Controls.Add(this.labelPromptMessage);
            this.Controls.Add(this.labelUpdateprogress);
            this.Controls.Add(this.labelUpdateInfor);
            this.Controls.Add(this.labelpluginDevice);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormFWUDongle";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormFWUDongle_FormClosed);
            this.Load += new System.EventHandler(this.FormFWUDongle_Load);
            this.Shown += new System.EventHandler(this.FormFWUDongle_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUDongle_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Label labelpluginDevice;
        private System.Windows.Forms.Label labelPromptMessage;
        private System.Windows.Forms.Label labelUpdateprogress;
        private System.Windows.Forms.Label labelUpdateInfor;
        private CustomProgressBar.CustomProgressBar progressBarupdate;
        private CustomerFirmwareUpdater.MyButton buttonUpdate;
        private CustomerFirmwareUpdater.MyButton buttonCancel;
        private System.Windows.Forms.Label labeltargetver;
        private System.Windows.Forms.Label labelCurFWver;
        private System.Windows.Forms.Label labelreconnectdongle2pc;
        private System.Windows.Forms.Label labelupdaterstatus;
        private System.ComponentModel.BackgroundWorker backgroundWorkerDongleUpdater;
        private System.ComponentModel.BackgroundWorker backgroundWorkercheckver;
        private System.Windows.Forms.Timer timerdetectdev;
        private System.Windows.Forms.Label labelcheckheadset;
        private System.ComponentModel.BackgroundWorker backgroundWorkerPairing;
    }
}
