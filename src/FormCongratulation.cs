using CustomProgressBar;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
}
