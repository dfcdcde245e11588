/*
 * Returns the operating system's full name from Visual Basic's ComputerInfo, or the exception
 * message if reading it throws, so callers always get a string.
 */
using System;
using DwrUtility;

namespace Tool.Common
{
    internal class OperatingSystemInfo
    {
        internal static string GetOsFullNameSafe()
        {
            try
            {
                var computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
                return computerInfo.OSFullName;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
