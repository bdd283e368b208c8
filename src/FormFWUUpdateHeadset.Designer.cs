namespace KrakenV3ProCFU
{
    partial class FormFWUUpdateHeadset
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFWUUpdateHeadset));
            this.labelupdaterstatus = new System.Windows.Forms.Label();
            this.labeltargetver = new System.Windows.Forms.Label();
            this.labelCurFWver = new System.Windows.Forms.Label();
            this.progressBarupdate = new CustomProgressBar.CustomProgressBar();
            this.labelPromptMessage = new System.Windows.Forms.Label();
            this.labelUpdateprogress = new System.Windows.Forms.Label();
            this.labelUpdateInfor = new System.Windows.Forms.Label();
            this.labelHeader = new System.Windows.Forms.Label();
            this.backgroundWorkerHeadsetUpdater = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCheckDFU = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerFWUStart = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerProgram = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerCheckSTMVer = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerenterfwumode = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerEndFWU = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkercheckver = new System.ComponentModel.BackgroundWorker();
            this.labelhypersensepower = new System.Windows.Forms.Label();
            this.buttonUpdate = new CustomerFirmwareUpdater.MyButton();
            this.buttonCancel = new CustomerFirmwareUpdater.MyButton();
            this.SuspendLayout();
            // 
            // labelupdaterstatus
            // 
            this.labelupdaterstatus.BackColor = System.Drawing.Color.Transparent;
            this.labelupdaterstatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelupdaterstatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelupdaterstatus.Location = new System.Drawing.Point(36, 343);
            this.labelupdaterstatus.Name = "labelupdaterstatus";
            this.labelupdaterstatus.Size = new System.Drawing.Size(651, 47);
            this.labelupdaterstatus.TabIndex = 34;
            this.labelupdaterstatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelupdaterstatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelupdaterstatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labeltargetver
            // 
            this.labeltargetver.AutoSize = true;
            this.labeltargetver.BackColor = System.Drawing.Color.Transparent;
            this.labeltargetver.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labeltargetver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labeltargetver.Location = new System.Drawing.Point(33, 513);
            this.labeltargetver.Name = "labeltargetver";
            this.labeltargetver.Size = new System.Drawing.Size(106, 18);
            this.labeltargetver.TabIndex = 32;
            this.labeltargetver.Text = "Latest Version:";
            this.labeltargetver.Visible = false;
            this.labeltargetver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labeltargetver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labelCurFWver
            // 
            this.labelCurFWver.AutoSize = true;
            this.labelCurFWver.BackColor = System.Drawing.Color.Transparent;
            this.labelCurFWver.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurFWver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelCurFWver.Location = new System.Drawing.Point(33, 483);
            this.labelCurFWver.Name = "labelCurFWver";
            this.labelCurFWver.Size = new System.Drawing.Size(111, 18);
            this.labelCurFWver.TabIndex = 31;
            this.labelCurFWver.Text = "Device Version:";
            this.labelCurFWver.Visible = false;
            this.labelCurFWver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelCurFWver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // progressBarupdate
            // 
            this.progressBarupdate.BackColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.IsIndeterminate = false;
            this.progressBarupdate.Location = new System.Drawing.Point(37, 432);
            this.progressBarupdate.Margin = new System.Windows.Forms.Padding(0);
            this.progressBarupdate.Maximum = 100;
            this.progressBarupdate.Minimum = 0;
            this.progressBarupdate.Name = "progressBarupdate";
            this.progressBarupdate.ProgressBarBorderColor = System.Drawing.Color.Transparent;
            this.progressBarupdate.ProgressBarColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(214)))), ((int)(((byte)(44)))));
            this.progressBarupdate.ProgressFont = new System.Drawing.Font("Arial", 10F);
            this.progressBarupdate.Size = new System.Drawing.Size(651, 7);
            this.progressBarupdate.TabIndex = 28;
            this.progressBarupdate.Value = 0;
            this.progressBarupdate.Visible = false;
            this.progressBarupdate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.progressBarupdate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labelPromptMessage
            // 
            this.labelPromptMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelPromptMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelPromptMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPromptMessage.Location = new System.Drawing.Point(37, 367);
            this.labelPromptMessage.Name = "labelPromptMessage";
            this.labelPromptMessage.Size = new System.Drawing.Size(651, 30);
            this.labelPromptMessage.TabIndex = 27;
            this.labelPromptMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelPromptMessage.Visible = false;
            this.labelPromptMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelPromptMessage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labelUpdateprogress
            // 
            this.labelUpdateprogress.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateprogress.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpdateprogress.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUpdateprogress.Location = new System.Drawing.Point(619, 408);
            this.labelUpdateprogress.Name = "labelUpdateprogress";
            this.labelUpdateprogress.Size = new System.Drawing.Size(69, 18);
            this.labelUpdateprogress.TabIndex = 26;
            this.labelUpdateprogress.Text = "0%";
            this.labelUpdateprogress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelUpdateprogress.Visible = false;
            this.labelUpdateprogress.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelUpdateprogress.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labelUpdateInfor
            // 
            this.labelUpdateInfor.BackColor = System.Drawing.Color.Transparent;
            this.labelUpdateInfor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUpdateInfor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUpdateInfor.Location = new System.Drawing.Point(37, 408);
            this.labelUpdateInfor.Name = "labelUpdateInfor";
            this.labelUpdateInfor.Size = new System.Drawing.Size(295, 18);
            this.labelUpdateInfor.TabIndex = 25;
            this.labelUpdateInfor.Visible = false;
            this.labelUpdateInfor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelUpdateInfor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeader.Location = new System.Drawing.Point(35, 32);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(331, 20);
            this.labelHeader.TabIndex = 35;
            this.labelHeader.Text = "IXTELIN MANO'WAR FIRMWARE UPDATER";
            this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // backgroundWorkerHeadsetUpdater
            // 
            this.backgroundWorkerHeadsetUpdater.WorkerReportsProgress = true;
            this.backgroundWorkerHeadsetUpdater.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerHeadsetUpdater_DoWork);
            this.backgroundWorkerHeadsetUpdater.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerHeadsetUpdater_ProgressChanged);
            this.backgroundWorkerHeadsetUpdater.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerHeadsetUpdater_RunWorkerCompleted);
            // 
            // backgroundWorkerCheckDFU
            // 
            this.backgroundWorkerCheckDFU.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckDFU_DoWork);
            this.backgroundWorkerCheckDFU.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckDFU_RunWorkerCompleted);
            // 
            // backgroundWorkerFWUStart
            // 
            this.backgroundWorkerFWUStart.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerFWUStart_DoWork);
            this.backgroundWorkerFWUStart.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerFWUStart_RunWorkerCompleted);
            // 
            // backgroundWorkerProgram
            // 
            this.backgroundWorkerProgram.WorkerReportsProgress = true;
            this.backgroundWorkerProgram.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerProgram_DoWork);
            this.backgroundWorkerProgram.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerProgram_ProgressChanged);
            this.backgroundWorkerProgram.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerProgram_RunWorkerCompleted);
            // 
            // backgroundWorkerCheckSTMVer
            // 
            this.backgroundWorkerCheckSTMVer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckSTMVer_DoWork);
            this.backgroundWorkerCheckSTMVer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckSTMVer_RunWorkerCompleted);
            // 
            // backgroundWorkerenterfwumode
            // 
            this.backgroundWorkerenterfwumode.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerenterfwumode_DoWork);
            // 
            // backgroundWorkerEndFWU
            // 
            this.backgroundWorkerEndFWU.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerEndFWU_DoWork);
            this.backgroundWorkerEndFWU.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerEndFWU_RunWorkerCompleted);
            // 
            // backgroundWorkercheckver
            // 
            this.backgroundWorkercheckver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkercheckver_DoWork);
            this.backgroundWorkercheckver.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkercheckver_RunWorkerCompleted);
            // 
            // labelhypersensepower
            // 
            this.labelhypersensepower.BackColor = System.Drawing.Color.Transparent;
            this.labelhypersensepower.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelhypersensepower.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelhypersensepower.Location = new System.Drawing.Point(262, 106);
            this.labelhypersensepower.Name = "labelhypersensepower";
            this.labelhypersensepower.Size = new System.Drawing.Size(417, 109);
            this.labelhypersensepower.TabIndex = 36;
            this.labelhypersensepower.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelhypersensepower.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.labelhypersensepower.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.AutoSize = true;
            this.buttonUpdate.BackColor = System.Drawing.Color.White;
            this.buttonUpdate.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_update_disabled;
            this.buttonUpdate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonUpdate.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonUpdate.Enabled = false;
            this.buttonUpdate.FlatAppearance.BorderSize = 0;
            this.buttonUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.buttonUpdate.ForeColor = System.Drawing.Color.White;
            this.buttonUpdate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonUpdate.Location = new System.Drawing.Point(595, 505);
            this.buttonUpdate.Margin = new System.Windows.Forms.Padding(0);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(90, 28);
            this.buttonUpdate.TabIndex = 30;
            this.buttonUpdate.TabStop = false;
            this.buttonUpdate.Text = "UPDATE";
            this.buttonUpdate.UseVisualStyleBackColor = false;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            this.buttonUpdate.MouseEnter += new System.EventHandler(this.buttonUpdate_MouseEnter);
            this.buttonUpdate.MouseLeave += new System.EventHandler(this.buttonUpdate_MouseLeave);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_cancel_normal;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonCancel.Enabled = false;
            this.buttonCancel.FlatAppearance.BorderSize = 0;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.buttonCancel.ForeColor = System.Drawing.Color.White;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(466, 505);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonCancel.TabIndex = 29;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Text = "CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_MouseEnter);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            // 
            // FormFWUUpdateHeadset
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.v3pro;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(730, 574);
            this.Controls.Add(this.labelhypersensepower);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelupdaterstatus);
            this.Controls.Add(this.labeltargetver);
            this.Controls.Add(this.labelCurFWver);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.progressBarupdate);
            this.Controls.Add(this.labelPromptMessage);
            this.Controls.Add(this.labelUpdateprogress);
            this.Controls.Add(this.labelUpdateInfor);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormFWUUpdateHeadset";
            this.Text = "FormFWUUpdateHeadset";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormFWUUpdateHeadset_FormClosed);
            this.Load += new System.EventHandler(this.FormFWUUpdateHeadset_Load);
            this.Shown += new System.EventHandler(this.FormFWUUpdateHeadset_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUUpdateHeadset_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelupdaterstatus;
        private System.Windows.Forms.Label labeltargetver;
        private System.Windows.Forms.Label labelCurFWver;
        private CustomerFirmwareUpdater.MyButton buttonUpdate;
        private CustomerFirmwareUpdater.MyButton buttonCancel;
        private CustomProgressBar.CustomProgressBar progressBarupdate;
        private System.Windows.Forms.Label labelPromptMessage;
        private System.Windows.Forms.Label labelUpdateprogress;
        private System.Windows.Forms.Label labelUpdateInfor;
        private System.Windows.Forms.Label labelHeader;
        private System.ComponentModel.BackgroundWorker backgroundWorkerHeadsetUpdater;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckDFU;
        private System.ComponentModel.BackgroundWorker backgroundWorkerFWUStart;
        private System.ComponentModel.BackgroundWorker backgroundWorkerProgram;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckSTMVer;
        private System.ComponentModel.BackgroundWorker backgroundWorkerenterfwumode;
        private System.ComponentModel.BackgroundWorker backgroundWorkerEndFWU;
        private System.ComponentModel.BackgroundWorker backgroundWorkercheckver;
        private System.Windows.Forms.Label labelhypersensepower;
    }
}
