/*
 * Keeps the scan and install state for the driver library: an in-memory database connection, a
 * version-formatting helper, the found USB devices, scan flags and the published OEM packages. The
 * private bool methods act as predicates. isNodeGood filters scanned nodes, while addItem and
 * filterByRebootRequired always return true and are called for their side effects. toDriver copies
 * a scanned DriverInformation into a Driver record. After an update or install, the two
 * markOutdated methods clear the outdated flag on the matching DriverList entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrileDor.Base;
using BrileDor.DBObjects;
using BrileDor.DriverEngine.Helper;

namespace BrileDor.DriverEngine
{
    public partial class DriverClassLibrary
    {
        public string strInstallSummary = string.Empty;
        private string files = "OEM*.PNF";

        DriverHelper dh = new DriverHelper();
        public List<USBDeviceInfo> _uSBDeviceInfo = new List<USBDeviceInfo>();
        cSQliteCore con = new cSQliteCore(inMemory: true);
        public readonly Guid GuidDevinterfaceUSBDevice = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED"); // USB devices
        public readonly Guid GuidDevinterfaceUSBDevice1 = new Guid(0x88BAE032, 0x5A81, 0x49f0, 0xBC, 0x3D, 0xA4, 0xFF, 0x13, 0x82, 0x16, 0xD6);
        public readonly Guid GuidDevinterfaceUSBDevice2 = new Guid(0x7D55502A, 0x2C87, 0x441f, 0x94, 0x95, 0x5E, 0x96, 0x23, 0x5E, 0x23, 0x9C);
        public readonly Guid GuidDevinterfaceUSBDevice3 = new Guid(0x86e0d1e0, 0x8089, 0x11d0, 0x9c, 0xe4, 0x08, 0x00, 0x3e, 0x30, 0x1f, 0x73);
        public readonly Guid GuidDevinterfaceUSBDevice4 = new Guid(0x4D1E55B2, 0xF16F, 0x11CF, 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30);
        public readonly Guid GuidDevinterfaceUSBDevice5 = new Guid(0xA5DCBF10, 0x6530, 0x11D2, 0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED);

        public Boolean RefreshScanResult = true;
        Int32 ScanResultFlag = 1;
        string SSN = string.Empty;
        string AssetId = string.Empty;
        List<DriverInformation> listOfPublishedOemPackages = new List<DriverInformation>();

        private bool isNodeGood(DriverInformation b)
        {
            // A node passes only if its category differs from the localized unknown-category name
            // and the key/status check succeeds; because && short-circuits, unknown nodes never
            // reach IsValidDriverKeyAndNodeStatus.
            return string.Compare(StringLoader.GetString("str_CategoryNameUnknown"), b.CategoryName) != 0 //exclude device categorized as Unknown "Other devices"
                  && this.IsValidDriverKeyAndNodeStatus(b.DriverKey, b.IsConnected, b.nodeStatus);
        }

        private bool addItem(DriverInformation b)
        {
            // Always returns true, so a filter built on it keeps every element while adding each
            // one to the found items.
            AddFoundItems<DriverInformation>(b);
            return true;
        }

        private Driver toDriver(DriverInformation b)
        {
            Driver d = new Driver
            {
                DrvId = b.DriverId,
                DrvName = b.DriverName,
                HardwareIds = b.HardwareIds,
                CompatibleIds = b.CompatibleIds,
                Rank = b.InstalledRank,
                Signed = b.IsInstalledSigned == true ? 1 : 0,
                DrvDate = b.InstalledDate,
                Provider = b.InstalledPublisher,
                classGuid = string.IsNullOrEmpty(b.ClassGUID) ? Guid.Empty.ToString().TrimStart('{').TrimEnd('}') : b.ClassGUID.TrimStart('{').TrimEnd('}').ToUpper(),
                Version = dh.FormatVersionString(b.InstalledVersion, true)
            };
            return d;
        }

        private void markOutdatedAfterUpdate(DriverInstallItem b)
        {
            // Only the first entry with the same DriverId is changed; if there is no match,
            // nothing happens.
            DriverInformation drvToUpdate = DriverList.Where(x => x.DriverId == b.Driver.DriverId).FirstOrDefault();
            if (drvToUpdate != null)
            {
                drvToUpdate.IsOutdated = false;
                drvToUpdate.LastUpdateDate = DateTime.UtcNow;
            }
        }

        private bool filterByRebootRequired(string x)
        {
            // Enables the device and always reports true, so no item is filtered out.
            EnableDevice(x);
            return true;
        }

        private void markOutdatedAfterInstall(DriverInstallItem b)
        {
            DriverInformation drvToUpdate = DriverList.Where(x => x.DriverId == b.Driver.DriverId).FirstOrDefault();
            if (drvToUpdate != null)
            {
                drvToUpdate.IsOutdated = false;
                drvToUpdate.LastUpdateDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Carries one driver's install outcome: its status text and its success and completion
        /// flags.
        /// </summary>
        private class DriverInstallItem
        {
            public DriverInformation Driver { get; set; }
            public string Name { get; set; }
            public string FilePath { get; set; }
            public string Message { get; set; }
            public bool Succeeded { get; set; }
            public bool Completed { get; set; }
        }
    }
}
