/*
 * Drives GPIO output pins from commands read line by line on standard input. Main takes the
 * default controller, or else the first one from the UP provider, prints READY, then reads lines
 * until input ends or "exit" arrives. ProcessCommand parses each line as JSON, sets the pin high
 * or low and prints one JSON response.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using UpNetlib;
using Windows.Devices.Gpio;
using Windows.Devices.Gpio.Provider;
using NetUp.NetGPIO;

namespace AlriNex
{
    class Program
    {
        static async Task Main(string[] args)
        {
            try
            {
                // Query the Windows Runtime SDK directly for the GPIO API allocations
                var controller = GpioController.GetDefault();
                
                if (controller == null)
                {
                    new UpNetBridge();

                    var controllers = await GpioController.GetControllersAsync(UPGpioProvider.Instance);
                    
                    if (controllers == null || controllers.Count == 0)
                    {
                        Console.WriteLine("ERROR: Could not locate the AlriNex.");
                        // Without a controller only an ERROR line and exit code 1 result, and
                        // READY is never printed.
                        Environment.ExitCode = 1;
                        return;
                    }
                    
                    controller = controllers[0];
                }

                // Notify the caller that the hardware allocations resolved
                Console.WriteLine("READY");

                string commandString;
                while ((commandString = Console.ReadLine()) != null)
                {
                    // The whole line is lowercased, so the mode, the keys and the Id echoed back
                    // all arrive in lower case; "HIGH" passes as "high".
                    commandString = commandString.Trim().ToLower();
                    if (string.IsNullOrEmpty(commandString)) continue;

                    if (commandString == "exit") break;

                    ProcessCommand(controller, commandString);
                }
            }
            catch (Exception ex)
            {
                // Any exception escaping the loop, ProcessCommand included, ends the program with
                // exit code 1.
                Console.WriteLine($"ERROR: {ex.Message}");
                Environment.ExitCode = 1;
            }
        }

        private static void ProcessCommand(GpioController controller, string commandString)
        {
            GpioRequest request = null;

            try
            {
                request = JsonSerializer.Deserialize<GpioRequest>(commandString);
            }
            catch
            {
                Console.WriteLine("ERROR: Invalid JSON payload received.");
                return;
            }

            // Bad JSON and a missing Id both get a plain ERROR line, not a JSON response.
            if (request == null || string.IsNullOrEmpty(request.Id))
            {
                Console.WriteLine("ERROR: Invalid JSON payload received.");
                return;
            }

            if (request.Mode != "high" && request.Mode != "low")
            {
                Console.WriteLine($"ERROR: Invalid mode '{request.Mode}'. Use 'high' or 'low'.");
                return;
            }

            var response = new GpioResponse { Id = request.Id, Success = true };

            try
            {
                // The pin is opened exclusively for this command only and disposed when the try
                // block ends; if OpenPin throws, the reply is an HW_ERROR response.
                using var pin = controller.OpenPin(request.Pin, GpioSharingMode.Exclusive);
                pin.SetDriveMode(GpioPinDriveMode.Output);
                pin.Write(request.Mode == "high" ? GpioPinValue.High : GpioPinValue.Low);
            }
            catch (Exception ex)
            {
                response.Success = false;
                response.Error = new GpioError
                {
                    Code = "HW_ERROR",
                    Message = ex.Message
                };
            }

            Console.WriteLine(JsonSerializer.Serialize(response));
        }
    }
}
