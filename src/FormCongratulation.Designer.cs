namespace KrakenV3ProCFU
{
    partial class FormCongratulation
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
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelupdatecomplete = new System.Windows.Forms.Label();
            this.labelupdateddev = new System.Windows.Forms.Label();
            this.buttonClose = new CustomerFirmwareUpdater.MyButton();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelHeader.Location = new System.Drawing.Point(35, 32);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.TabIndex = 0;
            this.labelHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseDown);
            this.labelHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseMove);
            // 
            // labelupdatecomplete
            // 
            this.labelupdatecomplete.BackColor = System.Drawing.Color.Transparent;
            this.labelupdatecomplete.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.labelupdatecomplete.Location = new System.Drawing.Point(36, 343);
            this.labelupdatecomplete.Name = "labelupdatecomplete";
            this.labelupdatecomplete.Size = new System.Drawing.Size(651, 47);
            this.labelupdatecomplete.TabIndex = 1;
            this.labelupdatecomplete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelupdatecomplete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseDown);
            this.labelupdatecomplete.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseMove);
            // 
            // labelupdateddev
            // 
            this.labelupdateddev.BackColor = System.Drawing.Color.Transparent;
            this.labelupdateddev.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.labelupdateddev.Location = new System.Drawing.Point(36, 400);
            this.labelupdateddev.Name = "labelupdateddev";
            this.labelupdateddev.Size = new System.Drawing.Size(651, 90);
            this.labelupdateddev.TabIndex = 2;
            this.labelupdateddev.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.labelupdateddev.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseDown);
            this.labelupdateddev.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseMove);
            // 
            // buttonClose
            // 
            this.buttonClose.BackColor = System.Drawing.Color.White;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.buttonClose.ForeColor = System.Drawing.Color.White;
            this.buttonClose.Location = new System.Drawing.Point(595, 505);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 28);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.TabStop = false;
            this.buttonClose.UseVisualStyleBackColor = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            this.buttonClose.MouseEnter += new System.EventHandler(this.buttonClose_MouseEnter);
            this.buttonClose.MouseLeave += new System.EventHandler(this.buttonClose_MouseLeave);
            // 
            // FormCongratulation
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(730, 574);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelupdateddev);
            this.Controls.Add(this.labelupdatecomplete);
            this.Controls.Add(this.labelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "FormCongratulation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormCongratulation_Load);
            this.Shown += new System.EventHandler(this.FormCongratulation_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormCongratulation_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Label labelupdatecomplete;
        private System.Windows.Forms.Label labelupdateddev;
        private CustomerFirmwareUpdater.MyButton buttonClose;
    }
}
