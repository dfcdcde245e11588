/*
 * Reads one WMI-backed device identifier and, through ReadValueSafe, returns the exception message
 * in place of the value when the query throws.
 */
using System;
using DeviceId.Components;
using DwrUtility;

namespace Tool.Common
{
    /// <summary>
    /// 主板序列号
    /// </summary>
    internal class BaseboardSerialComponent : WmiDeviceIdComponent
    {
        /// <summary>
        /// The three text resources go straight to the WMI base component's constructor, which
        /// decides what is queried.
        /// </summary>
        public BaseboardSerialComponent() : base(TextResources.LazyText074, TextResources.LazyText075, TextResources.LazyText076)
        {
        }

        internal string ReadValueSafe()
        {
            try
            {
                return GetValue();
            }
            catch (Exception ex)
            {
                // The message replaces the value, so a caller gets a string either way and cannot
                // tell a failure from a real serial by type.
                return ex.Message;
            }
        }
    }
}
