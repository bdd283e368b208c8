/*
 * Declares the SetupAPI device record that FindDevice fills for each device; cbSize must hold its
 * marshalled size first.
 */
using CustomProgressBar;
using System;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    internal struct SP_DEVINFO_DATA
    {   
        public uint cbSize; 
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    };
}
