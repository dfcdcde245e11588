/*
 * Derives a per-machine key string from the processor ID and motherboard serial number and caches
 * it in a static property. DeviceHash hashes those hardware values, and MachineKey wraps the
 * result between two values from PrimaryCodeDecoder.
 */
using DeviceId;
using DeviceId.Encoders;
using DeviceId.Formatters;
using System.Security.Cryptography;
using DwrUtility;
using DeviceId.Components;
using Microsoft.Win32;
using Tool.Models;

namespace Tool.Common
{
    internal class DeviceFingerprint
    {
        private static string CachedKey { get; set; } = null;

        /// <summary>
        /// 机器唯一码
        /// </summary>
        internal static string MachineKey 
        {
            get 
            {
                // Any non-blank cached key is returned at once, so the hardware is read only until
                // a usable key has been built.
                if (!string.IsNullOrWhiteSpace(CachedKey)) return CachedKey;
                string d = DeviceHash;
                // If hashing gives a blank string, a value from PrimaryCodeDecoder takes its
                // place, so the key still has a middle part.
                if (string.IsNullOrWhiteSpace(d)) d = PrimaryCodeDecoder.RepeatFirstCharacter();
                CachedKey = PrimaryCodeDecoder.DecodeSecondSet() + d + PrimaryCodeDecoder.DecodeFirstCharacter();
                return CachedKey;
            }
        }
    
        /// <summary>
        /// 设备唯一码生成
        /// </summary>
        /// <value>设备唯一码</value>
        internal static string DeviceHash 
        {
            get 
            {
                HashDeviceIdFormatter f = new HashDeviceIdFormatter(() => SHA256.Create(), new Base64UrlByteArrayEncoder());
                DeviceIdBuilder b = new DeviceIdBuilder();
                // The processor ID and motherboard serial are SHA-256 hashed and Base64Url
                // encoded, then hashed again with ToMd5. Nothing is cached, so each read queries
                // the hardware again.
                string c = b.AddProcessorId().AddMotherboardSerialNumber().UseFormatter(f).ToString();
                return c.ToMd5();
            }
        }
    }
}
