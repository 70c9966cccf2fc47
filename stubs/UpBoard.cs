// Stand-in for the UP board's vendor libraries (UpNetlib, NetUp.NetGPIO): the board is the
// folder that UP_GPIO_DIR names, and each file in it named by a number is a pin the board has.
using System;
using System.Collections.Generic;
using System.IO;
using Windows.Devices.Gpio;
using Windows.Devices.Gpio.Provider;

namespace UpNetlib
{
    // The files need no connection to a driver, so the bridge holds nothing.
    public class UpNetBridge { }
}

namespace NetUp.NetGPIO
{
    public class UPGpioProvider : IGpioProvider
    {
        public static UPGpioProvider Instance { get; } = new UPGpioProvider();

        public IReadOnlyList<GpioController> GetControllers()
        {
            var board = Environment.GetEnvironmentVariable("UP_GPIO_DIR");
            return Directory.Exists(board) ? new[] { new GpioController(pin => OpenPin(board, pin)) } : new GpioController[0];
        }

        private static Action<GpioPinValue> OpenPin(string board, int pin)
        {
            var path = Path.Combine(board, pin.ToString());
            if (!File.Exists(path)) throw new ArgumentException($"Pin {pin} is not on the UP board.");
            return value => File.WriteAllText(path, value == GpioPinValue.High ? "1" : "0");
        }
    }
}
