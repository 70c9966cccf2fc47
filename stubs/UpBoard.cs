// Stand-in for the UP board's vendor libraries (UpNetlib, NetUp.NetGPIO): the board is the
// folder that UP_GPIO_DIR names, and each file in it named by a number is a pin the board has.
using System;
using System.Collections.Generic;
using System.IO;
using Windows.Devices.Gpio;
using Windows.Devices.Gpio.Provider;

namespace UpNetlib
{
    // The bridge to the board's driver; the files need no connection, so it holds nothing.
    public class UpNetBridge { }
}

namespace NetUp.NetGPIO
{
    public class UPGpioProvider : IGpioProvider, IGpioControllerProvider
    {
        public static UPGpioProvider Instance { get; } = new UPGpioProvider();

        private static string Board => Environment.GetEnvironmentVariable("UP_GPIO_DIR");

        // No board folder, no controller.
        public IReadOnlyList<IGpioControllerProvider> GetControllers() =>
            Directory.Exists(Board) ? new[] { this } : Array.Empty<IGpioControllerProvider>();

        public IGpioPinProvider OpenPinProvider(int pin)
        {
            var path = Path.Combine(Board, pin.ToString());
            if (!File.Exists(path)) throw new ArgumentException($"Pin {pin} is not on the UP board.");
            return new UPGpioPin(path);
        }
    }

    class UPGpioPin : IGpioPinProvider
    {
        private readonly string path;

        public UPGpioPin(string path) => this.path = path;

        public void Write(GpioPinValue value) => File.WriteAllText(path, value == GpioPinValue.High ? "1" : "0");
    }
}
