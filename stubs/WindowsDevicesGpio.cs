// Stand-in for the GPIO API of Windows 10 IoT (Windows.Devices.Gpio), the program's host, which
// no machine here has: the members Program calls, handing pins on to a board's provider.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Devices.Gpio.Provider;

namespace Windows.Devices.Gpio
{
    public enum GpioSharingMode { Exclusive, SharedReadOnly }

    public enum GpioPinDriveMode { Output }

    public enum GpioPinValue { Low, High }

    public class GpioController
    {
        // Opens a pin by number, throwing for a pin the board lacks, and gives what writes it.
        private readonly Func<int, Action<GpioPinValue>> openPin;

        public GpioController(Func<int, Action<GpioPinValue>> openPin) => this.openPin = openPin;

        // No GPIO is exposed through the standard provider here.
        public static GpioController GetDefault() => null;

        public static Task<IReadOnlyList<GpioController>> GetControllersAsync(IGpioProvider provider) =>
            Task.FromResult(provider.GetControllers());

        public GpioPin OpenPin(int pinNumber, GpioSharingMode sharingMode) => new GpioPin(openPin(pinNumber), sharingMode);
    }

    public class GpioPin : IDisposable
    {
        private readonly Action<GpioPinValue> write;
        private readonly GpioSharingMode sharingMode;

        internal GpioPin(Action<GpioPinValue> write, GpioSharingMode sharingMode) =>
            (this.write, this.sharingMode) = (write, sharingMode);

        // A pin opened shared read-only can't be made an output; a file needs no drive mode else.
        public void SetDriveMode(GpioPinDriveMode driveMode)
        {
            if (sharingMode == GpioSharingMode.SharedReadOnly) throw new UnauthorizedAccessException("The pin is open shared read-only.");
        }

        public void Write(GpioPinValue value) => write(value);

        public void Dispose() { }
    }
}

namespace Windows.Devices.Gpio.Provider
{
    public interface IGpioProvider
    {
        IReadOnlyList<GpioController> GetControllers();
    }
}
