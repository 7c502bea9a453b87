using System;
using System.Runtime.InteropServices; // required for [DllImport("user32.dll")]  
using System.Windows.Forms;
using System.Collections.Generic;

/// <summary>  
/// Work with display settings.  
/// </summary>  
internal sealed class DisplayDevices
{
    // Local helper method: get a mode of the display device.
    private DeviceMode GetMode(int index, int modeNum)
    {
        DeviceMode DevMode = new DeviceMode();
        DevMode.StructSize = (short)Marshal.SizeOf(typeof(DeviceMode));
        string deviceNameA = GetDeviceNameByIndex(index);

        EnumDisplaySettings(deviceNameA, modeNum, ref DevMode);

        return DevMode;
    }

    /// <summary>
    /// Returns the display name (it is not friendly).
    /// </summary>
    /// <param name="deviceIndex">Device index</param>
    /// <returns></returns>
    private static string GetDeviceNameByIndex(int deviceIndex)
    {
        DisplayDeviceInfo device = new DisplayDeviceInfo(0);
        bool ret = EnumDisplayDevices(IntPtr.Zero, deviceIndex, ref device, 0);
        return ret ? device.DeviceName.Trim() : "";
    }

    /// <summary>
    /// Enumerates display modes and stores them into a list.
    /// </summary>
    /// <returns></returns>  
    private static List<DeviceMode> EnumerateModes()
    {
        List<DeviceMode> devices = new List<DeviceMode>();
        DeviceMode devMode = new DeviceMode();
        devMode.StructSize = (short)Marshal.SizeOf(typeof(DeviceMode));

        for (int count = 0; EnumDisplaySettings(null, count, ref devMode); count++)
            devices.Add(devMode);

        return devices;
    }

    /// <summary>
    /// Returns a list of the desired resolutions of the monitor. It allows a minimum
    /// resolution and removes all repeating resolutions, then sorts them from the least to the most.
    /// </summary>
    /// <param name="minX">Minimum width</param>
    /// <param name="minY">Minimum height</param>
    /// <param name="bitsPerPel">The desired colour depth in bits per pixel</param>
    /// <returns></returns>
    public static List<string> GetResolutions(int minX, int minY, int bitsPerPel)
    {
        List<DeviceMode> currentResolutions = EnumerateModes();
        List<PairKey> ret = new List<PairKey>();

        for (int i = 0; i < currentResolutions.Count; i++)
        {
            PairKey res = new PairKey(currentResolutions[i].PelsWidth, currentResolutions[i].PelsHeight);

            bool unique = ret.FindIndex(item => item.CompareTo(res) == 0) == -1;

            // Filter out anything not matching the desired colour depth, smaller than the required resolution or non-unique.
            if (currentResolutions[i].BitsPerPel == bitsPerPel && currentResolutions[i].PelsWidth >= minX && currentResolutions[i].PelsHeight >= minY)
                if (unique)
                    ret.Add(res);
        }

        // Sort the array.
        ret.Sort();

        List<string> resolutions = new List<string>();
        foreach (PairKey res in ret)
            resolutions.Add(res.ToString());

        return resolutions;
    }

    public struct DeviceMode
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        public short SpecVersion;
        public short DriverVersion;
        public short StructSize;
        public short DriverExtra;
        public int Fields;
        public int PositionX;
        public int PositionY;
        public ScreenOrientation DisplayOrientation;
        public int FixedOutput;
        public short PaperSize;
        public short PaperLength;
        public short PaperWidth;
        public short Scale;
        public short Copies;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FormName;
        public short DefaultSource;
        public int BitsPerPel;
        public int PelsWidth;
        public int PelsHeight;
        public int DisplayFlags;
        public int DisplayFrequency;
        public int ICMMethod;
        public int ICMIntent;
        public int MediaType;
        public int DitherType;
        public int Reserved1;
        public int Reserved2;
        public int PanningWidth;
        public int PanningHeight;
    }

    public struct DisplayDeviceInfo
    {
        public int Size;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceString;
        public int StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceKey;
        public DisplayDeviceInfo(int flags)
        {
            this.Size = 0;
            this.StateFlags = flags;
            this.DeviceName = new string(' ', 32);
            this.DeviceString = new string(' ', 128);
            this.DeviceID = new string(' ', 128);
            this.DeviceKey = new string(' ', 128);
            this.Size = Marshal.SizeOf(this);
        }
    }

    [DllImport("user32.dll")]
    public static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DeviceMode devMode);

    [DllImport("user32.dll")]
    public static extern long ChangeDisplaySettings(ref DeviceMode devMode, int flags);

    [DllImport("user32.dll")]
    private static extern bool EnumDisplayDevices(IntPtr lpDevice, int iDevNum, ref DisplayDeviceInfo lpDisplayDevice, int dwFlags);
}
