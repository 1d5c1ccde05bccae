/*
 * Converts the integer part of a decimal to uppercase hexadecimal: 255 gives "FF", and any value
 * below 1 gives an empty string.
 */
using System.Text;

namespace Honeywell.TalriVan.HP3000SmartClient.Extensions
{
	public static class DecimalHelper
	{
		public static string ToHexString(this decimal dec)
		{
			StringBuilder sb = new StringBuilder();

			while (dec >= decimal.One)
			{
				decimal quo = dec % 16;
				dec = decimal.Truncate(dec / 16);

				sb.Insert(0, ((int)quo).ToString("X"));
			}

			return sb.ToString();
		}
	}
}
