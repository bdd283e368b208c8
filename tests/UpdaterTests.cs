using CustomerFirmwareUpdater;
using KrakenV3ProCFU.Resources;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace KrakenV3ProCFU.Tests
{
    /// <summary>
    /// Runs the pages as the program joins them, against the stand-ins of stubs/: the device file
    /// that FWU_DEVICES names, and cmd.exe, flashtool.exe and persist_datagen.exe on PATH.
    /// </summary>
    [TestFixture]
    public class UpdaterTests
    {
        private static string Devices
        {
            get { return Common.workdir + "devices.txt"; }
        }

        [TestFixtureSetUp]
        public void StartProgram()
        {
            Environment.SetEnvironmentVariable("FWU_DEVICES", Devices);
            SetDevices("");
            Common.updateInfo = new UpdateInfo();
        }

        /// <summary>
        /// Rewrites the device file and waits until the device stand-in has seen it.
        /// </summary>
        private static void SetDevices(string lines)
        {
            File.WriteAllText(Devices, lines);
            Thread.Sleep(700);
        }

        private static string Partition(string vidpid, string name)
        {
            return Devices + ".flash/" + vidpid + "/" + name;
        }

        private static void SetPartitions(string vidpid, params string[] names)
        {
            if (Directory.Exists(Devices + ".flash"))
            {
                Directory.Delete(Devices + ".flash", true);
            }
            Directory.CreateDirectory(Devices + ".flash/" + vidpid);
            foreach (string name in names)
            {
                File.WriteAllText(Partition(vidpid, name), "kept " + name);
            }
        }

        private static bool Pump(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        private static int cancelledBoxes;

        /// <summary>
        /// Pumps as Pump does, and closes every message box that opens meanwhile with Cancel,
        /// counting them in cancelledBoxes.
        /// </summary>
        private static bool PumpCancellingMessageBoxes(Func<bool> done, int seconds)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += (sender, e) =>
            {
                Form[] forms = new Form[Application.OpenForms.Count];
                ((System.Collections.ICollection)Application.OpenForms).CopyTo(forms, 0);
                foreach (Form form in forms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        cancelledBoxes++;
                        form.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
            bool result = Pump(done, seconds);
            timer.Stop();
            return result;
        }

        private static Form Open(PageIndex index)
        {
            Form page = Program.CreatePage(index);
            page.Show();
            Pump(() => false, 1);
            return page;
        }

        private static T Find<T>(Form page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true)[0];
        }

        private static eState State(Form page)
        {
            return (eState)page.GetType().GetField("curstate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        }

        [Test]
        public void StartWritesThePackageImagesAndOpensTheDonglePage()
        {
            ResourceSet package = new ResourceSet(Common.resfile);
            foreach (string file in new string[] { Common.DONGLE_FWFile, Common.HEADSET_FWFile, Common.STM32_FWFile })
            {
                File.Delete(Common.workdir + file);
            }
            Common.updateInfo = new UpdateInfo();
            Assert.AreEqual(Convert.ToInt64(package.GetObject("DongleFWFileSize")), new FileInfo(Common.workdir + Common.DONGLE_FWFile).Length);
            Assert.AreEqual(Convert.ToInt64(package.GetObject("HeadsetFWFileSize")), new FileInfo(Common.workdir + Common.HEADSET_FWFile).Length);
            Assert.AreEqual(Convert.ToInt64(package.GetObject("STM32FWFileSize")), new FileInfo(Common.workdir + Common.STM32_FWFile).Length);

            Form page = Open(PageIndex.FormFWUDongle);
            StringAssert.Contains(Common.updateInfo.ProductName.ToUpper(), Find<Label>(page, "labelHeader").Text);
            Assert.IsTrue(Find<Label>(page, "labelpluginDevice").Visible);
            Assert.AreEqual(PageIndex.Close, Common.NextPage);
            page.Close();
        }

        [Test]
        public void StartFailsOnAPackageWithAMissingSector()
        {
            string broken = Common.workdir + "broken.resources";
            using (ResourceSet package = new ResourceSet(Common.resfile))
            using (ResourceWriter writer = new ResourceWriter(broken))
            {
                foreach (System.Collections.DictionaryEntry entry in package)
                {
                    if ((string)entry.Key != "HeadsetFWSector1")
                    {
                        writer.AddResource((string)entry.Key, entry.Value);
                    }
                }
            }
            string resfile = Common.resfile;
            Common.resfile = broken;
            try
            {
                Assert.Catch(() => new UpdateInfo());
            }
            finally
            {
                Common.resfile = resfile;
                Common.updateInfo = new UpdateInfo();
            }
        }

        [Test]
        public void DeviceListenerRaisesArrivalAndRemovalOfRegisteredDevicesOnly()
        {
            DeviceListener listener = new DeviceListener();
            List<DeviceListenerEvent> events = new List<DeviceListenerEvent>();
            listener.AddDevice(new Common.VidPid("0FFE", "0A01", false));
            listener.RaiseDeviceEvent += (sender, e) => events.Add(e);

            Action<int, string> post = (change, path) =>
            {
                IntPtr broadcast = Marshal.AllocHGlobal(28 + 2 * (path.Length + 1));
                Marshal.WriteInt32(broadcast, 0, 28 + 2 * (path.Length + 1));
                Marshal.WriteInt32(broadcast, 4, DeviceListener.DBT_DEVTYP_DEVICEINTERFACE);
                Marshal.WriteInt32(broadcast, 8, 0);
                char[] name = (path + "\0").ToCharArray();
                Marshal.Copy(name, 0, new IntPtr(broadcast.ToInt64() + 28), name.Length);
                Message m = Message.Create(IntPtr.Zero, DeviceListener.WM_DEVICECHANGE, new IntPtr(change), broadcast);
                listener.Process(ref m);
                Marshal.FreeHGlobal(broadcast);
            };
            post(DeviceListener.DBT_DEVICEARRIVAL, @"\\?\USB#VID_0ffe&PID_0a01#1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
            post(DeviceListener.DBT_DEVICEREMOVECOMPLETE, @"\\?\USB#VID_0FFE&PID_0A01#1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");
            post(DeviceListener.DBT_DEVICEARRIVAL, @"\\?\USB#VID_0FFE&PID_0A09#1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");

            Assert.AreEqual(2, events.Count);
            Assert.IsTrue(events[0].GetVidPid() == new Common.VidPid("0FFE", "0A01", false));
            Assert.IsTrue(events[0].IsConnected());
            Assert.IsFalse(events[1].IsConnected());
        }

        [Test]
        public void SetupAPIFindsPortsOfAttachedDevices()
        {
            SetDevices("0FFE 0A01 COM3\n0FFE 0A0B - 0FFE 0A02 COM4\n");
            Assert.AreEqual("COM3", SetupAPI.GetPortName("0FFE", "0A01"));
            Assert.AreEqual("", SetupAPI.GetPortName("0FFE", "0A02"));
            Assert.IsTrue(SetupAPI.USBDevExist("0ffe", "0a0b"));
            Assert.IsFalse(SetupAPI.USBDevExist("0FFE", "0A02"));
        }

        [Test]
        public void FrameHelpersSetHeaderChecksumAndFirmwareCrc()
        {
            byte[] frame = new byte[43];
            Common.setcmdheader(frame, 0x21, 0x40, 0x86);
            frame[10] = 0xF0;
            frame[11] = 0x20;
            Common.setchecksum(frame, frame.Length);
            CollectionAssert.AreEqual(new byte[] { 0x01, 0xF3, 0xFF, 39, 0x04, 0x21, 0x40, 0x86 }, new ArraySegment<byte>(frame, 0, 8));
            Assert.AreEqual((0x04 + 0x21 + 0x40 + 0x86 + 0xF0 + 0x20) & 0xFF, frame[42]);

            Common.FWCRC = 0;
            Common.CalculateCheckSum(new byte[] { 0xFF, 0xFF, 0x02 });
            Common.CalculateCheckSum(new byte[] { 0x01 });
            Assert.AreEqual(0x201, Common.FWCRC);
        }

        [Test]
        public void CheckDumpFileDropsEmptyDumpsAndAnErasedFactoryPersistDump()
        {
            byte[] erased = new byte[] { 0xFF, 0xFF, 0xFF };
            File.WriteAllBytes(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE, new byte[0]);
            File.WriteAllBytes(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE, erased);
            File.WriteAllBytes(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE, new byte[] { 1, 2 });
            File.WriteAllBytes(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE, erased);

            Common.checkdumfile(true, true);
            Assert.IsFalse(File.Exists(Common.workdir + Common.DONGLE_PERSIST_BIN_FILE));
            Assert.IsTrue(File.Exists(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE));

            Common.checkdumfile(true, false);
            Assert.IsFalse(File.Exists(Common.workdir + Common.DONGLE_FACT_PERSIST_BIN_FILE));
            Assert.IsTrue(File.Exists(Common.workdir + Common.DONGLE_APP_DATA_BIN_FILE));
            Assert.IsTrue(File.Exists(Common.workdir + Common.DONGLE_APP_DATA_FACT_BIN_FILE));
        }

        [Test]
        public void PluggingTheDongleInAndOutReachesTheDonglePage()
        {
            SetDevices("");
            Form page = Open(PageIndex.FormFWUDongle);
            Label instruction = Find<Label>(page, "labelpluginDevice");
            Assert.AreEqual(Common.greendarktheme, instruction.ForeColor);

            SetDevices("0FFE 0A01 COM3\n");
            Assert.IsTrue(Pump(() => instruction.ForeColor == Color.White, 10));
            Assert.AreEqual(eState.CheckDongleFWVer, State(page));

            SetDevices("");
            Assert.IsTrue(Pump(() => instruction.ForeColor == Common.greendarktheme, 10));
            Assert.IsFalse(Find<MyButton>(page, "buttonUpdate").Enabled);
            page.Close();
        }

        [Test]
        public void RemovingTheDongleAtTheRemovalPromptEnablesNext()
        {
            SetDevices("0FFE 0A01 COM3\n");
            Form page = Open(PageIndex.FormFWUDongle);
            MyButton next = Find<MyButton>(page, "buttonUpdate");
            // Where the pairing check leaves the page.
            page.GetType().GetField("curstate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, eState.BeforeDongleRemove);
            next.Text = ResourceStr.next;
            next.Enabled = true;

            next.PerformClick();
            Assert.AreEqual(eState.DongleRemove, State(page));
            Assert.IsFalse(next.Enabled);
            SetDevices("");
            Assert.IsTrue(Pump(() => next.Enabled, 10));
            next.PerformClick();
            Assert.AreEqual(PageIndex.FormFWUConnHeadset, Common.NextPage);
            Assert.IsTrue(page.IsDisposed);
        }

        [Test]
        public void DongleUpdateFlashesTheImageAndKeepsThePartitions()
        {
            string[] partitions = { "nxh_pers_data", "nxh_pers_factry", "app_data", "app_data_factry" };
            SetPartitions("0FFE_0A01", partitions);
            SetDevices("0FFE 0A0B - 0FFE 0A01 COM3\n");
            Form page = Open(PageIndex.FormFWUDongle);
            MyButton update = Find<MyButton>(page, "buttonUpdate");
            Assert.IsTrue(Pump(() => update.Enabled, 12));

            update.PerformClick();
            Assert.IsTrue(Pump(() => State(page) == eState.DongleRESET && File.ReadAllText(Devices) == "0FFE 0A01 COM3\n", 60));
            CollectionAssert.AreEqual(File.ReadAllBytes(Common.workdir + Common.DONGLE_FWFile), File.ReadAllBytes(Partition("0FFE_0A01", "app")));
            foreach (string name in partitions)
            {
                Assert.AreEqual("kept " + name, File.ReadAllText(Partition("0FFE_0A01", name)));
            }
            page.Close();
        }

        [Test]
        public void HeadsetUpdateFlashesTheImageKeepsThePartitionsAndRegeneratesAnErasedFactoryOne()
        {
            string[] partitions = { "nxh_pers_data", "app_data", "app_data_factry" };
            SetPartitions("0FFE_0A02", partitions);
            SetDevices("0FFE 0A0B - 0FFE 0A02 COM4\n");
            Form page = Open(PageIndex.FormFWUUpdateHeadset);

            Find<MyButton>(page, "buttonUpdate").PerformClick();
            Assert.IsTrue(Pump(() => page.IsDisposed, 60));
            Assert.AreEqual(PageIndex.FormUpdateSTM32, Common.NextPage);
            Assert.AreEqual("0FFE 0A02 COM4\n", File.ReadAllText(Devices));
            CollectionAssert.AreEqual(File.ReadAllBytes(Common.workdir + Common.HEADSET_FWFile), File.ReadAllBytes(Partition("0FFE_0A02", "app")));
            foreach (string name in partitions)
            {
                Assert.AreEqual("kept " + name, File.ReadAllText(Partition("0FFE_0A02", name)));
            }
            StringAssert.StartsWith("DEVINFO", File.ReadAllText(Partition("0FFE_0A02", "nxh_pers_factry")));
        }

        [Test]
        public void HeadsetUpdateWaitsForThePoweredBoardWhenThePortWasDropped()
        {
            SetPartitions("0FFE_0A02", "nxh_pers_data", "nxh_pers_factry", "app_data", "app_data_factry");
            SetDevices("0FFE 0A02 COM4\n");
            Form page = Open(PageIndex.FormFWUUpdateHeadset);
            // As a failed serial check leaves the page.
            page.GetType().GetField("headsetcomport", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, null);
            Common.updateInfo.HeadsetSameVer = -1;
            try
            {
                Find<MyButton>(page, "buttonUpdate").PerformClick();
                cancelledBoxes = 0;
                Assert.IsTrue(PumpCancellingMessageBoxes(() => State(page) == eState.HeadsetWaitBL || cancelledBoxes > 0, 30));
                SetDevices("0FFE 0A0B - 0FFE 0A02 COM4\n");
                Assert.IsTrue(PumpCancellingMessageBoxes(() => page.IsDisposed, 60));
                Assert.AreEqual(0, cancelledBoxes);
                Assert.AreEqual(PageIndex.FormUpdateSTM32, Common.NextPage);
            }
            finally
            {
                Common.updateInfo.HeadsetSameVer = 0;
                page.Close();
            }
        }

        [Test]
        public void HeadsetUpdateFailsWhenTheFlashCommandFails()
        {
            SetPartitions("0FFE_0A02", "nxh_pers_data", "nxh_pers_factry", "app_data", "app_data_factry");
            SetDevices("0FFE 0A0B - 0FFE 0A02 COM4\n");
            File.Move(Common.workdir + Common.HEADSET_FLASHLIST, Common.workdir + "flashlist.moved");
            Form page = Open(PageIndex.FormFWUUpdateHeadset);
            try
            {
                Find<MyButton>(page, "buttonUpdate").PerformClick();
                cancelledBoxes = 0;
                Assert.IsTrue(PumpCancellingMessageBoxes(() => cancelledBoxes > 0, 30));
                Assert.AreEqual(ResourceStr.updatefail, Find<Label>(page, "labelUpdateInfor").Text);
            }
            finally
            {
                page.Close();
                File.Move(Common.workdir + "flashlist.moved", Common.workdir + Common.HEADSET_FLASHLIST);
            }
        }

        [Test]
        public void SecondChipVersionCheckEndsAsFailedWhenThePortDoesNotOpen()
        {
            SetDevices("0FFE 0A02 COM4\n");
            Form page = Open(PageIndex.FormFWUUpdateHeadset);
            BackgroundWorker check = (BackgroundWorker)page.GetType().GetField("backgroundWorkerCheckSTMVer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            RunWorkerCompletedEventArgs result = null;
            check.RunWorkerCompleted += (sender, e) => result = e;
            check.RunWorkerAsync();
            Assert.IsTrue(Pump(() => result != null, 30));
            Assert.IsNull(result.Error);
            Assert.AreEqual(0, result.Result);
            page.Close();
        }

        [Test]
        public void CongratulationNamesTheUpdatedDevicesAndCloseEndsTheWizard()
        {
            Common.dongleupdated = true;
            Common.headsetupdated = true;
            Form page = Open(PageIndex.FormCongratulation);
            string devices = Find<Label>(page, "labelupdateddev").Text;
            StringAssert.Contains("Dongle", devices);
            StringAssert.Contains("Headset", devices);

            Common.NextPage = PageIndex.FormFWUDongle;
            Find<MyButton>(page, "buttonClose").PerformClick();
            Assert.AreEqual(PageIndex.Close, Common.NextPage);
            Assert.IsTrue(page.IsDisposed);
        }
    }
}
