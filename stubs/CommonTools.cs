// Replacement for the host's CommonTools: number check and next IPv4 address.
namespace DORTATEC
{
    using System;
    using System.Text.RegularExpressions;

    public static class CommonTools
    {
        /// <summary>
        /// True when the whole string is a decimal number; spaces fail.
        /// </summary>
        public static bool IsNum(string str)
        {
            return Regex.IsMatch(str, @"^-?\d+(\.\d+)?$");
        }

        /// <summary>
        /// The next IPv4 address, carrying into the octet before; throws on anything else.
        /// </summary>
        public static string GetNextIP(string ip)
        {
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
            {
                throw new FormatException("不是IPv4地址：" + ip);
            }
            uint value = 0;
            foreach (string part in parts)
            {
                value = (value << 8) | byte.Parse(part);
            }
            value = unchecked(value + 1);
            return string.Format("{0}.{1}.{2}.{3}", value >> 24, (value >> 16) & 255, (value >> 8) & 255, value & 255);
        }
    }
}
