// Stand-in for the GPIO API of Windows 10 IoT (Windows.Devices.Gpio), the program's host, which
// no machine here has: the members Program calls, passing pins on to a provider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Gpio.Provider;

namespace Windows.Devices.Gpio
{
    public enum GpioSharingMode { Exclusive, SharedReadOnly }

    public enum GpioPinDriveMode { Input, Output }

    public enum GpioPinValue { Low, High }

    public class GpioController
    {
        private readonly IGpioControllerProvider provider;

        private GpioController(IGpioControllerProvider provider) => this.provider = provider;

        // No GPIO is exposed through the standard provider here.
        public static GpioController GetDefault() => null;

        public static Task<IReadOnlyList<GpioController>> GetControllersAsync(IGpioProvider provider) =>
            Task.FromResult<IReadOnlyList<GpioController>>(
                provider.GetControllers().Select(c => new GpioController(c)).ToList());

        public GpioPin OpenPin(int pinNumber, GpioSharingMode sharingMode) =>
            new GpioPin(provider.OpenPinProvider(pinNumber));
    }

    public class GpioPin : IDisposable
    {
        private readonly IGpioPinProvider provider;
        private GpioPinDriveMode driveMode = GpioPinDriveMode.Input;

        internal GpioPin(IGpioPinProvider provider) => this.provider = provider;

        public void SetDriveMode(GpioPinDriveMode driveMode) => this.driveMode = driveMode;

        // Only a pin set as an output drives its value.
        public void Write(GpioPinValue value)
        {
            if (driveMode == GpioPinDriveMode.Output) provider.Write(value);
        }

        public void Dispose() { }
    }
}

namespace Windows.Devices.Gpio.Provider
{
    public interface IGpioProvider
    {
        IReadOnlyList<IGpioControllerProvider> GetControllers();
    }

    public interface IGpioControllerProvider
    {
        IGpioPinProvider OpenPinProvider(int pin);
    }

    public interface IGpioPinProvider
    {
        void Write(GpioPinValue value);
    }
}
