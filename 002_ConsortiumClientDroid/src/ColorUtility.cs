/*
 * Turns a color string into an Android Color. It accepts an optional "#" or "0x" prefix followed
 * by three, six or eight hex digits. The digit count after the prefix picks the form: RGB
 * shorthand, RRGGBB, or AARRGGBB with alpha first. Any other length throws.
 */
using Android.Graphics;
using System;
using System.Linq;

namespace Consortium.Client.Droid
{
    public class ColorUtility
    {
        /// <summary>
        /// Parses a hex string into a Android.Graphics.Color instance
        /// </summary>
        /// <param name="hexValue">Hex value.  Should be of the form AARRGGBB.</param>
        /// <returns>A color from the hex string</returns>
        public static Color FromHexString(string hexValue)
        {
            string hex = hexValue;
            // Only one leading prefix is stripped, and everything after it must be the bare digits
            // counted below.
            if (hexValue.StartsWith("#"))
            {
                hex = hexValue.Substring(1);
            }
            else if(hexValue.StartsWith("0x"))
            {
                hex = hexValue.Substring(2);
            }

            switch (hex.Length)
            {
                case 3:
                    // Each shorthand digit is doubled, so "F80" becomes FF, 88 and 00, which gives
                    // red 255, green 136 and blue 0 through the three-argument constructor.
                    var r3 = Convert.ToInt32($"{hex.Substring(0, 1)}{hex.Substring(0, 1)}", 16);
                    var g3 = Convert.ToInt32($"{hex.Substring(1, 1)}{hex.Substring(1, 1)}", 16);
                    var b3 = Convert.ToInt32($"{hex.Substring(2, 1)}{hex.Substring(2, 1)}", 16);
                    return new Color(r3,g3,b3);
                case 6:
                    // A non-hex character makes Convert.ToInt32 throw a FormatException instead of
                    // reaching the default case.
                    var r = Convert.ToInt32(hex.Substring(0, 2), 16);
                    var g = Convert.ToInt32(hex.Substring(2, 2), 16);
                    var b = Convert.ToInt32(hex.Substring(4, 2), 16);
                    return new Color(r, g, b);
                case 8:
                    // In the eight-digit form the first pair is alpha, so "80FF0000" gives alpha
                    // 128 and red 255.
                    var a = Convert.ToInt32(hex.Substring(0, 2), 16);
                    r = Convert.ToInt32(hex.Substring(2, 2), 16);
                    g = Convert.ToInt32(hex.Substring(4, 2), 16);
                    b = Convert.ToInt32(hex.Substring(6, 2), 16);
                    return new Color(r, g, b, a);
                default:
                    throw new ArgumentOutOfRangeException($"Invalid color value {hexValue} is invalid. It should be a hex value of the form #RBG, #RRGGBB, or #AARRGGBB");
            }
        }
    }
}
