using System.Timers;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
}
