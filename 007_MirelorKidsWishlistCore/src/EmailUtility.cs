/*
 * Checks email text. The optional check accepts null or empty input. The strict check needs a
 * non-empty string that matches the address pattern.
 */
namespace Mirelor.KidsWishlist.Core
{
	using System.Text.RegularExpressions;

	public static class EmailUtility
	{
		public static bool IsEmptyOrValidEmail(string email)
		{
			return (string.IsNullOrEmpty (email) || EmailUtility.IsValidEmail (email));
		}

		public static bool IsValidEmail(string email)
		{
			// The local part may hold word characters, hyphens and dots. After the @ comes either
			// a bracketed numeric prefix or one or more dotted labels, followed by two or more
			// letters or one to three digits.
			return !string.IsNullOrEmpty(email) && Regex.IsMatch(email,
				@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$");
		}
	}
}
