using System.Windows.Forms;

namespace CustomerFirmwareUpdater
{
    /// <summary>
    /// The pages' image button.
    /// </summary>
    public class MyButton : Button
    {
        /// <summary>
        /// The button images are as large as the buttons, so they are drawn as they are. Under
        /// Mono a button whose base layout is Stretch is not painted at all.
        /// </summary>
        public new ImageLayout BackgroundImageLayout { get; set; }
    }
}
