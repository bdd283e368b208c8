namespace KrakenV3ProCFU
{
    partial class FormFWUConnHeadset
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFWUConnHeadset));
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelpoweronheadset = new System.Windows.Forms.Label();
            this.labelconnectheadset = new System.Windows.Forms.Label();
            this.backgroundWorkercheckver = new System.ComponentModel.BackgroundWorker();
            this.labeltargetver = new System.Windows.Forms.Label();
            this.labelCurFWver = new System.Windows.Forms.Label();
            this.labelPromptMessage = new System.Windows.Forms.Label();
            this.backgroundWorkerCheckSTMVer = new System.ComponentModel.BackgroundWorker();
            this.linkLabelcannotpoweron = new System.Windows.Forms.LinkLabel();
            this.timerdetectdev = new System.Windows.Forms.Timer(this.components);
            this.labelupdaterstatus = new System.Windows.Forms.Label();
            this.buttonNext = new CustomerFirmwareUpdater.MyButton();
            this.buttonCancel = new CustomerFirmwareUpdater.MyButton();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            this.labelHeader.ImageKey = "(none)";
            this.labelHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelHeader.Location = new System.Drawing.Point(36, 32);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new System.Drawing.Size(368, 22);
            this.labelHeader.TabIndex = 2;
            this.labelHeader.Text = "IXTELIN MANO\'WAR FIRMWARE UPDATER";
            this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // labelpoweronheadset
            // 
            this.labelpoweronheadset.BackColor = System.Drawing.Color.Transparent;
            this.labelpoweronheadset.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelpoweronheadset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelpoweronheadset.Location = new System.Drawing.Point(295, 95);
            this.labelpoweronheadset.Name = "labelpoweronheadset";
            this.labelpoweronheadset.Size = new System.Drawing.Size(387, 134);
            this.labelpoweronheadset.TabIndex = 4;
            this.labelpoweronheadset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelpoweronheadset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelpoweronheadset.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // labelconnectheadset
            // 
            this.labelconnectheadset.BackColor = System.Drawing.Color.Transparent;
            this.labelconnectheadset.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelconnectheadset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelconnectheadset.Location = new System.Drawing.Point(295, 275);
            this.labelconnectheadset.Name = "labelconnectheadset";
            this.labelconnectheadset.Size = new System.Drawing.Size(387, 79);
            this.labelconnectheadset.TabIndex = 5;
            this.labelconnectheadset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelconnectheadset.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelconnectheadset.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // backgroundWorkercheckver
            // 
            this.backgroundWorkercheckver.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkercheckver_DoWork);
            this.backgroundWorkercheckver.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkercheckver_RunWorkerCompleted);
            // 
            // labeltargetver
            // 
            this.labeltargetver.AutoSize = true;
            this.labeltargetver.BackColor = System.Drawing.Color.Transparent;
            this.labeltargetver.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labeltargetver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labeltargetver.Location = new System.Drawing.Point(36, 519);
            this.labeltargetver.Name = "labeltargetver";
            this.labeltargetver.Size = new System.Drawing.Size(106, 18);
            this.labeltargetver.TabIndex = 23;
            this.labeltargetver.Text = "Latest Version:";
            this.labeltargetver.Visible = false;
            this.labeltargetver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labeltargetver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // labelCurFWver
            // 
            this.labelCurFWver.AutoSize = true;
            this.labelCurFWver.BackColor = System.Drawing.Color.Transparent;
            this.labelCurFWver.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCurFWver.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelCurFWver.Location = new System.Drawing.Point(36, 489);
            this.labelCurFWver.Name = "labelCurFWver";
            this.labelCurFWver.Size = new System.Drawing.Size(111, 18);
            this.labelCurFWver.TabIndex = 22;
            this.labelCurFWver.Text = "Device Version:";
            this.labelCurFWver.Visible = false;
            this.labelCurFWver.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelCurFWver.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // labelPromptMessage
            // 
            this.labelPromptMessage.BackColor = System.Drawing.Color.Transparent;
            this.labelPromptMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPromptMessage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPromptMessage.Location = new System.Drawing.Point(36, 441);
            this.labelPromptMessage.Name = "labelPromptMessage";
            this.labelPromptMessage.Size = new System.Drawing.Size(651, 30);
            this.labelPromptMessage.TabIndex = 26;
            this.labelPromptMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelPromptMessage.Visible = false;
            this.labelPromptMessage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelPromptMessage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // backgroundWorkerCheckSTMVer
            // 
            this.backgroundWorkerCheckSTMVer.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckSTMVer_DoWork);
            this.backgroundWorkerCheckSTMVer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckSTMVer_RunWorkerCompleted);
            // 
            // linkLabelcannotpoweron
            // 
            this.linkLabelcannotpoweron.ActiveLinkColor = System.Drawing.Color.LawnGreen;
            this.linkLabelcannotpoweron.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelcannotpoweron.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelcannotpoweron.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(214)))), ((int)(((byte)(44)))));
            this.linkLabelcannotpoweron.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
            this.linkLabelcannotpoweron.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(214)))), ((int)(((byte)(44)))));
            this.linkLabelcannotpoweron.Location = new System.Drawing.Point(295, 171);
            this.linkLabelcannotpoweron.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabelcannotpoweron.Name = "linkLabelcannotpoweron";
            this.linkLabelcannotpoweron.Size = new System.Drawing.Size(385, 45);
            this.linkLabelcannotpoweron.TabIndex = 27;
            this.linkLabelcannotpoweron.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelcannotpoweron_LinkClicked);
            this.linkLabelcannotpoweron.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.linkLabelcannotpoweron.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // timerdetectdev
            // 
            this.timerdetectdev.Interval = 3000;
            this.timerdetectdev.Tick += new System.EventHandler(this.timerdetectdev_Tick);
            // 
            // labelupdaterstatus
            // 
            this.labelupdaterstatus.BackColor = System.Drawing.Color.Transparent;
            this.labelupdaterstatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelupdaterstatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelupdaterstatus.Location = new System.Drawing.Point(36, 406);
            this.labelupdaterstatus.Name = "labelupdaterstatus";
            this.labelupdaterstatus.Size = new System.Drawing.Size(651, 30);
            this.labelupdaterstatus.TabIndex = 28;
            this.labelupdaterstatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelupdaterstatus.Visible = false;
            this.labelupdaterstatus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.labelupdaterstatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            // 
            // buttonNext
            // 
            this.buttonNext.AutoSize = true;
            this.buttonNext.BackColor = System.Drawing.Color.White;
            this.buttonNext.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.button_update_disabled;
            this.buttonNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.buttonNext.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonNext.Enabled = false;
            this.buttonNext.FlatAppearance.BorderSize = 0;
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.buttonNext.ForeColor = System.Drawing.Color.White;
            this.buttonNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonNext.Location = new System.Drawing.Point(585, 509);
            this.buttonNext.Margin = new System.Windows.Forms.Padding(0);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(90, 28);
            this.buttonNext.TabIndex = 21;
            this.buttonNext.TabStop = false;
            this.buttonNext.Text = "NEXT";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            this.buttonNext.MouseEnter += new System.EventHandler(this.buttonNext_MouseEnter);
            this.buttonNext.MouseLeave += new System.EventHandler(this.buttonNext_MouseLeave);
            // 
            // buttonCancel
            // 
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
            this.buttonCancel.Location = new System.Drawing.Point(457, 509);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 28);
            this.buttonCancel.TabIndex = 20;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Text = "CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.MouseEnter += new System.EventHandler(this.buttonCancel_MouseEnter);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            // 
            // FormFWUConnHeadset
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::KrakenV3ProCFU.Properties.Resources.ConnHeadset;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(730, 574);
            this.Controls.Add(this.labelupdaterstatus);
            this.Controls.Add(this.linkLabelcannotpoweron);
            this.Controls.Add(this.labelPromptMessage);
            this.Controls.Add(this.labeltargetver);
            this.Controls.Add(this.labelCurFWver);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelconnectheadset);
            this.Controls.Add(this.labelpoweronheadset);
            this.Controls.Add(this.labelHeader);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FormFWUConnHeadset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FormFWUHeadset";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormFWUConnHeadset_FormClosed);
            this.Load += new System.EventHandler(this.FormFWUConnHeadset_Load);
            this.Shown += new System.EventHandler(this.FormFWUConnHeadset_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormFWUConnHeadset_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();
      }

      #endregion
        private System.Windows.Forms.Label labelHeader;
      private System.Windows.Forms.Label labelpoweronheadset;
      private System.Windows.Forms.Label labelconnectheadset;
        private CustomerFirmwareUpdater.MyButton buttonNext;
        private CustomerFirmwareUpdater.MyButton buttonCancel;
        private System.ComponentModel.BackgroundWorker backgroundWorkercheckver;
        private System.Windows.Forms.Label labeltargetver;
        private System.Windows.Forms.Label labelCurFWver;
        private System.Windows.Forms.Label labelPromptMessage;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckSTMVer;
        private System.Windows.Forms.LinkLabel linkLabelcannotpoweron;
        private System.Windows.Forms.Timer timerdetectdev;
        private System.Windows.Forms.Label labelupdaterstatus;
    }
}
