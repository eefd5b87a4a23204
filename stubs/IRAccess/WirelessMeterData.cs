// Stand-in for the thermal-image SDK's wireless meter data types: readings of external meters stored
// with an image, per device and per frame. A host fills them.
using System.Collections.Generic;

namespace Selmetra.Thermography.IRAccess
{
    public interface ISelmetraWirelessMeterData
    {
        SelmetraWirelessDeviceInfo[] GetDeviceInfoList();

        SelmetraWirelessMeterMeasurement[] GetMeasurementList(int frameIndex);
    }

    public class SelmetraWirelessDeviceInfo
    {
        public SelmetraWirelessDeviceInfo(int deviceNumber, string deviceUserString)
        {
            this.DeviceNumber = deviceNumber;
            this.DeviceUserString = deviceUserString;
        }

        public int DeviceNumber { get; private set; }

        public string DeviceUserString { get; private set; }
    }

    public class SelmetraWirelessMeterMeasurement
    {
        public SelmetraWirelessMeterMeasurement(int deviceNumber, string prettifiedMeasurementString)
        {
            this.DeviceNumber = deviceNumber;
            this.PrettifiedMeasurementString = prettifiedMeasurementString;
        }

        public int DeviceNumber { get; private set; }

        public string PrettifiedMeasurementString { get; private set; }
    }

    /// <summary>The devices of an image and the measurements of each frame.</summary>
    public class SelmetraWirelessMeterData : ISelmetraWirelessMeterData
    {
        private List<SelmetraWirelessDeviceInfo> devices = new List<SelmetraWirelessDeviceInfo>();
        private Dictionary<int, List<SelmetraWirelessMeterMeasurement>> measurements = new Dictionary<int, List<SelmetraWirelessMeterMeasurement>>();

        public void AddDevice(SelmetraWirelessDeviceInfo device)
        {
            this.devices.Add(device);
        }

        public void AddMeasurement(int frameIndex, SelmetraWirelessMeterMeasurement measurement)
        {
            if (!this.measurements.ContainsKey(frameIndex))
            {
                this.measurements[frameIndex] = new List<SelmetraWirelessMeterMeasurement>();
            }
            this.measurements[frameIndex].Add(measurement);
        }

        public SelmetraWirelessDeviceInfo[] GetDeviceInfoList()
        {
            return this.devices.ToArray();
        }

        public SelmetraWirelessMeterMeasurement[] GetMeasurementList(int frameIndex)
        {
            return this.measurements.ContainsKey(frameIndex) ? this.measurements[frameIndex].ToArray() : new SelmetraWirelessMeterMeasurement[0];
        }
    }
}
