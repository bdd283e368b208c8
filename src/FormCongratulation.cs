/*
 * Shows the completion window. The header is built from the product name, and the dongle and
 * headset lines appear only when Common says they were updated. Common.NextPage is set to Close
 * both when the window is shown and when the button is clicked. Pressing the left mouse button
 * anywhere on the form lets the user drag the window.
 */
using CustomProgressBar;
using System.Windows.Forms;
using KrakenV3ProCFU.Resources;
using System;
using System.Drawing;

namespace KrakenV3ProCFU
{
    public partial class FormCongratulation : Form
    {
        /// <summary>
        /// The client-area point grabbed on mouse down; MouseMove shifts the form by the change so
        /// this point stays under the cursor.
        /// </summary>
        private Point lastPoint = Point.Empty;

        public FormCongratulation()
        {
            InitializeComponent();
        }

        private void FormCongratulation_Load(object sender, EventArgs e)
        {
            BackgroundImage = Properties.Resources.v3pro;
            // In the dummy variant " (DUMMY)" is added to the name and the Title format is not
            // uppercased; for example, "Kraken" becomes "KRAKEN (DUMMY)".
            if (Common.fordummy)
            {
                labelHeader.Text = string.Format(ResourceStr.Title, Common.updateInfo.ProductName.ToUpper() + " (DUMMY)");
            }
            else
            {
                labelHeader.Text = string.Format(ResourceStr.Title.ToUpper(), Common.updateInfo.ProductName.ToUpper());
            }
            labelHeader.ForeColor = Common.greendarktheme;
            Text = labelHeader.Text;
            labelupdatecomplete.Text = ResourceStr.updatecomplete;
            labelupdatecomplete.ForeColor = Common.greendarktheme;
            labelupdateddev.Text = ResourceStr.updateddev;
            // Each updated device adds one line, so with both flags set the label has three lines,
            // and with neither only the heading text.
            if (Common.dongleupdated)
            {
                labelupdateddev.Text += "\r\n" + ResourceStr.dongle;
            }
            if (Common.headsetupdated)
            {
                labelupdateddev.Text += "\r\n" + ResourceStr.v3pro;
            }
            labelupdateddev.ForeColor = Color.White;
            buttonClose.Text = ResourceStr.close;
            buttonClose.ForeColor = Common.btnfontcolor;
            buttonClose.BackgroundImage = Properties.Resources.button_update_normal;
        }

        private void FormCongratulation_Shown(object sender, EventArgs e)
        {
            // Done in Shown, when the final Size is known: 40 px from the right edge and
            // Common.hspacebtnbottom from the bottom.
            buttonClose.Location = new Point(Size.Width - buttonClose.Width - 40, Size.Height - buttonClose.Height - Common.hspacebtnbottom);
            // Set already here, so the value holds even if the form is closed without the button.
            Common.NextPage = PageIndex.Close;
            // The logo width is scaled from a 730 px design width; for example, Width 1095 gives a
            // ratio of 1.5, so with logowidth 100 the header must fit in 895 px. Each pass takes 1
            // pt off the font and relies on the label resizing with it.
            float ratio = Width / 730f;
            while (labelHeader.Width > Width - Common.logowidth * ratio - 50)
            {
                labelHeader.Font = new Font(labelHeader.Font.FontFamily, labelHeader.Font.Size - 1);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            buttonClose.BackgroundImage = Properties.Resources.button_update_click;
            Common.NextPage = PageIndex.Close;
            Close();
        }

        private void buttonClose_MouseEnter(object sender, EventArgs e)
        {
            buttonClose.BackgroundImage = Properties.Resources.button_update_hover;
        }

        private void buttonClose_MouseLeave(object sender, EventArgs e)
        {
            buttonClose.BackgroundImage = Properties.Resources.button_update_normal;
        }

        private void FormCongratulation_MouseDown(object sender, MouseEventArgs e)
        {
            lastPoint = new Point(e.X, e.Y);
        }

        private void FormCongratulation_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Grabbed at (10,10) with the cursor now at (15,12), the form moves 5 px right and
                // 2 px down, which brings the cursor back to (10,10) in client terms.
                Left += e.X - lastPoint.X;
                Top += e.Y - lastPoint.Y;
            }
        }
    }
}
