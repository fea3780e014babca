/*
 * Reports whether the process runs on Windows, Linux or macOS as the OSPlatform name, checking in
 * that order.
 */
using PosServer.Data.Interfaces.Helpers;
using System.Runtime.InteropServices;

namespace PosServer.Implementation.Helpers
{
    /// <inheritdoc/>
    public class OperatingSystemHelper : IOperatingSystemHelper
    {
        /// <inheritdoc/>
        public string GetPlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return OSPlatform.Windows.ToString();
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return OSPlatform.Linux.ToString();
            }
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return OSPlatform.OSX.ToString();
            }
            // Returned for any platform that none of the three checks match.
            return "Unknown Platform";
        }
    }
}
