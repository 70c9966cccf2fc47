/*
 * Shapes of one JSON line in and one out: a request asks to set a pin to a mode under an id, and
 * the response echoes that id with a success flag.
 */
using System.Text.Json.Serialization;

namespace AlriNex
{
    // Program lowercases each whole line, so the names on the wire are lowercase.
    class GpioRequest
    {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("pin")] public int Pin { get; set; }
        [JsonPropertyName("mode")] public string Mode { get; set; }
    }

    class GpioResponse
    {
        [JsonPropertyName("id")] public string Id { get; set; }
        [JsonPropertyName("success")] public bool Success { get; set; }
        /// <summary>
        /// Null on success, as the tests expect.
        /// </summary>
        [JsonPropertyName("error")] public GpioError Error { get; set; }
    }

    class GpioError
    {
        [JsonPropertyName("code")] public string Code { get; set; }
        [JsonPropertyName("message")] public string Message { get; set; }
    }
}
