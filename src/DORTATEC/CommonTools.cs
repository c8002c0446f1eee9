/*
 * Two string helpers: a numeric test and an IPv4 successor that increments the last part with
 * carry into the parts before it.
 */
using System;

namespace DORTATEC
{
    public static class CommonTools
    {
        /// <summary>
        /// 是否为数字
        /// </summary>
        public static bool IsNum(string s)
        {
            double number;
            return double.TryParse(s, out number);
        }

        /// <summary>
        /// 下一个IP地址：最后一段加一，满255进位到前一段
        /// </summary>
        public static string GetNextIP(string ip)
        {
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
                throw new FormatException("不是IP地址：" + ip);
            // byte.Parse rejects any part that isn't a number from 0 to 255, throwing instead of
            // returning an address.
            int[] numbers = Array.ConvertAll(parts, part => (int)byte.Parse(part));
            for (int i = 3; i >= 0 && ++numbers[i] > 255; i--)
                numbers[i] = 0;
            return string.Join(".", numbers);
        }
    }
}
