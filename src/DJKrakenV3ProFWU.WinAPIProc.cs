/*
 * Finds USB devices through Windows SetupAPI and watches for USB arrival and removal messages.
 * FindDevice builds a "VID_xxxx&PID_yyyy" key, walks the device records of present USB devices and
 * returns the friendly name of the first one whose hardware ID contains the key. GetPortName takes
 * the "(COMn)" part of that name, and USBDevExist only tests for a match. DeviceListener must
 * first be given its window handle in Start. From then on the window's WndProc passes each message
 * to Process, which reads the device path from the broadcast and raises RaiseDeviceEvent with a
 * DeviceListenerEvent carrying the pair and whether it arrived.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows.Forms;

namespace KrakenV3ProCFU
{
    /// <summary>
    /// Finds attached USB devices by VID and PID through Windows SetupAPI.
    /// </summary>
    public static class SetupAPI
    {
        /// <summary>
        /// DIGCF_PRESENT together with DIGCF_ALLCLASSES limits the list to devices attached now, of
        /// any setup class.
        /// </summary>
        private const int DIGCF_PRESENT = 0x02;
        private const int DIGCF_ALLCLASSES = 0x04;
        private const int SPDRP_HARDWAREID = 0x01;
        private const int SPDRP_FRIENDLYNAME = 0x0C;

        /// <summary>
        /// On failure this returns INVALID_HANDLE_VALUE (-1) rather than zero, which is why
        /// FindDevice checks both values.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevs(IntPtr classGuid, string enumerator, IntPtr hwndParent, int flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr deviceInfoSet, int memberIndex, ref SP_DEVINFO_DATA deviceInfoData);

        /// <summary>
        /// The W entry point returns string properties as UTF-16, which GetProperty decodes with
        /// Encoding.Unicode.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceRegistryPropertyW", SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, int property, out int propertyRegDataType, byte[] propertyBuffer, int propertyBufferSize, out int requiredSize);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        /// <summary>
        /// The COM port of the attached device, as "COM3", or "" when there is none.
        /// </summary>
        public static string GetPortName(string vid, string pid)
        {
            // Both "no matching device" (null) and "matched but no friendly name" ("") end as ""
            // here.
            string name = FindDevice(vid, pid);
            if (name == null)
            {
                return "";
            }
            // For example, "USB Serial Device (COM3)" gives "COM3"; a name without a parenthesised
            // COM number gives "".
            Match port = Regex.Match(name, @"\((COM\d+)\)");
            return port.Success ? port.Groups[1].Value : "";
        }

        public static bool USBDevExist(string vid, string pid)
        {
            // A match with no friendly name still counts as present, because FindDevice returns ""
            // for it, not null.
            return FindDevice(vid, pid) != null;
        }

        /// <summary>
        /// The friendly name of the first present USB device whose hardware ID names the VID and
        /// PID, or null.
        /// </summary>
        private static string FindDevice(string vid, string pid)
        {
            // For example, vid "1a2b" and pid "00ff" give "VID_1A2B&PID_00FF"; the hardware ID is
            // uppercased too, so the test is a case-insensitive substring search.
            string id = ("VID_" + vid + "&PID_" + pid).ToUpperInvariant();
            IntPtr devs = SetupDiGetClassDevs(IntPtr.Zero, "USB", IntPtr.Zero, DIGCF_PRESENT | DIGCF_ALLCLASSES);
            if (devs == IntPtr.Zero || devs == new IntPtr(-1))
            {
                return null;
            }
            try
            {
                SP_DEVINFO_DATA data = new SP_DEVINFO_DATA();
                // SetupDiEnumDeviceInfo fails unless cbSize matches the struct size; it is set
                // once and the same record is reused on every pass.
                data.cbSize = (uint)Marshal.SizeOf(typeof(SP_DEVINFO_DATA));
                // The loop ends when the call returns false, which happens once the index runs
                // past the last device.
                for (int i = 0; SetupDiEnumDeviceInfo(devs, i, ref data); i++)
                {
                    string hardwareid = GetProperty(devs, ref data, SPDRP_HARDWAREID);
                    if (hardwareid != null && hardwareid.ToUpperInvariant().Contains(id))
                    {
                        // ?? "" keeps a match that has no friendly name from looking like "not
                        // found" to callers.
                        return GetProperty(devs, ref data, SPDRP_FRIENDLYNAME) ?? "";
                    }
                }
                return null;
            }
            finally
            {
                // Runs on every exit, including the early return from inside the loop, so the
                // device list is always freed.
                SetupDiDestroyDeviceInfoList(devs);
            }
        }

        private static string GetProperty(IntPtr devs, ref SP_DEVINFO_DATA data, int property)
        {
            // 1024 bytes hold 512 UTF-16 characters; a larger property makes the call return
            // false, so this method returns null.
            byte[] buffer = new byte[1024];
            int regtype, required;
            if (!SetupDiGetDeviceRegistryProperty(devs, ref data, property, out regtype, buffer, buffer.Length, out required))
            {
                return null;
            }
            // required is the byte count written. Only trailing nulls are trimmed, so a
            // multi-string hardware ID keeps its inner separators and Contains searches all of its
            // entries.
            return Encoding.Unicode.GetString(buffer, 0, Math.Min(required, buffer.Length)).TrimEnd('\0');
        }
    }

    public class DeviceListenerEvent : EventArgs
    {
        private Common.VidPid vidpid;
        private bool connected;

        public DeviceListenerEvent(Common.VidPid vidpid, bool connected)
        {
            this.vidpid = vidpid;
            this.connected = connected;
        }

        public Common.VidPid GetVidPid()
        {
            return vidpid;
        }

        public bool IsConnected()
        {
            return connected;
        }
    }

    /// <summary>
    /// Raises RaiseDeviceEvent when a USB device that was added with AddDevice arrives or is
    /// removed. The window's WndProc hands every message to Process.
    /// </summary>
    public class DeviceListener
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>
        /// Three ints give a 12-byte header, followed by the 16-byte GUID, so the name starts at
        /// byte 28; dbcc_name covers only its first character.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DEV_BROADCAST_DEVICEINTERFACE notificationFilter, int flags);

        /// <summary>
        /// Filled by AddDevice and read by Process; entries are never removed.
        /// </summary>
        private List<Common.VidPid> devices = new List<Common.VidPid>();

        public event EventHandler<DeviceListenerEvent> RaiseDeviceEvent;

        public void AddDevice(Common.VidPid vidpid)
        {
            devices.Add(vidpid);
        }

        /// <summary>
        /// Flag 0 makes the recipient a window handle, so notifications arrive as WM_DEVICECHANGE
        /// messages on that window, and the handle must already exist.
        /// </summary>
        public void Start(IntPtr windowHandle)
        {
            DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
            filter.dbcc_size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE));
            filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            filter.dbcc_classguid = GUID_DEVINTERFACE_USB_DEVICE;
            RegisterDeviceNotification(windowHandle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        public void Process(ref Message m)
        {
            // Some WM_DEVICECHANGE messages carry no broadcast structure, and reading through a
            // zero LParam would fail.
            if (m.Msg != WM_DEVICECHANGE || m.LParam == IntPtr.Zero)
            {
                return;
            }
            int change = m.WParam.ToInt32();
            // Offset 4 is dbcc_devicetype, right after dbcc_size; broadcasts that are not device
            // interfaces, such as volumes or ports, are ignored.
            if ((change != DBT_DEVICEARRIVAL && change != DBT_DEVICEREMOVECOMPLETE) || Marshal.ReadInt32(m.LParam, 4) != DBT_DEVTYP_DEVICEINTERFACE)
            {
                return;
            }
            // The device path follows the 12-byte header and the class GUID, as in
            // \\?\USB#VID_xxxx&PID_xxxx#serial#{guid}.
            string name = Marshal.PtrToStringUni(new IntPtr(m.LParam.ToInt64() + 28));
            // For example, "\\?\USB#VID_1A2B&PID_00FF#..." gives the groups "1A2B" and "00FF",
            // with their case kept as in the path.
            Match ids = Regex.Match(name, @"VID_([0-9A-Fa-f]{4})&PID_([0-9A-Fa-f]{4})", RegexOptions.IgnoreCase);
            if (!ids.Success)
            {
                return;
            }
            // The third argument records arrival (true) or removal (false), and the event reads
            // this back from vidpid.connected.
            Common.VidPid vidpid = new Common.VidPid(ids.Groups[1].Value, ids.Groups[2].Value, change == DBT_DEVICEARRIVAL);
            if (devices.Contains(vidpid))
            {
                RaiseDeviceEvent?.Invoke(this, new DeviceListenerEvent(vidpid, vidpid.connected));
            }
        }
    }
}
