/*
 * Checks VAT numbers that start with a two-letter country prefix. The prefix is upper-cased and
 * looked up in a per-country pattern map. The rest is trimmed, cleaned with that country's pattern
 * and matched against it. The public helpers call each other: Validate and
 * CleanVatNumberWithCountryCode both split the value with GetCountryCode and
 * GetVatNumberWithoutCountryCode. CleanVatNumberWithCountryCode assumes a Belgian prefix when none
 * is given.
 */
using System.Text.RegularExpressions;
using Ixdalin.Mobile.Core.Ui.Extensions;

namespace Ixdalin.Mobile.Core.Ui.Validators;

public class VatValidator : IValidator<string>
{
	/// <inheritdoc />
	public string Error { get; set; }
	
	/// <summary>
	/// Keys are upper-case prefixes and lookups upper-case their input, so "be123..." still finds
	/// "BE". Each pattern is matched against the number after its prefix is removed.
	/// </summary>
	private readonly Dictionary<string,string> CountryVatRegexes = new()
	{
		{"AT","^[A-Z0-9]{8,8}$"},
		{"BE","^[0-9]{10,10}$"},
		{"BG","^[0-9]{9,9}$|^BG[0-9]{10,10}$"},
		{"CY","^[0-9]{8,8}[A-Z]{1,1}$"},
		{"CZ","^[0-9]{8,10}$"},
		{"DE","^[0-9]{9,9}$"},
		{"DK","^[0-9]{8,8}$"},
		{"EE","^[0-9]{9,9}$"},
		{"EL","^[0-9]{9,9}$"},
		{"ES","^[A-Z0-9]{1,1}[0-9]{7,7}[A-Z0-9]{1,1}$"},
		{"FI","^[0-9]{8,8}$"},
		{"FR","^[A-Z0-9]{2,2}[0-9]{9,9}$"},
		{"GB","^[0-9]{9,9}$|^GB[0-9]{12,12}$|^GBGD[0-9]{3,3}$|^GBHA[0-9]{3,3}$"},
		{"HR","^[0-9]{11,11}$"},
		{"HU","^[0-9]{8,8}$"},
		{"IE","^[0-9]{1,1}[A-Z0-9]{1,1}[0-9]{5,5}[A-Z]{1,1}$|^IE[0-9]{7,7}[A-W]{1,1}[A-I]{1,1}$"},
		{"IT","^[0-9]{11,11}$"},
		{"LT","^[0-9]{9,9}$|^LT[0-9]{12,12}$"},
		{"LU","^[0-9]{8,8}$"},
		{"LV","^[0-9]{11,11}$"},
		{"MT","^[0-9]{8,8}$"},
		{"NL","^[A-Z0-9]{9,9}B[A-Z0-9]{2,2}$"},
		{"PL","^[0-9]{10,10}$"},
		{"PT","^[0-9]{9,9}$"},
		{"RO","^[1-9]{1,1}[0-9]{1,9}$"},
		{"SE","^[0-9]{10,10}01$"},
		{"SI","^[0-9]{8,8}$"},
		{"SK","^[0-9]{10,10}$"},
	};

	public bool Validate(string value)
	{
		if(string.IsNullOrWhiteSpace(value))
		{
			return false;
		}
		
		// Without two leading letters this returns "", so Validate fails. For example,
		// "0123456789" has no prefix and is rejected.
		var countryCode = GetCountryCode(value);
		var vatWithoutCountryCode = GetVatNumberWithoutCountryCode(value);

		if(string.IsNullOrWhiteSpace(countryCode) || !IsKnownEUCountryCode(countryCode) || string.IsNullOrWhiteSpace(vatWithoutCountryCode))
		{
			return false;
		}

		// The IsKnownEUCountryCode check above ensures the upper-cased key exists here.
		var regex = CountryVatRegexes[countryCode];
		return Regex.IsMatch(vatWithoutCountryCode, regex);
	}

	public bool IsKnownEUCountryCode(string countryCode)
	{
		return CountryVatRegexes.ContainsKey(countryCode.ToUpper());
	}

	public string GetCountryCode(string vatNumberWithCountryCode)
	{
		// The pattern accepts any two leading letters, even "XX", so callers must check them
		// against the map. A failed match has Value "", which comes back as "".
		var regex = new Regex(@"^([A-Za-z]{2})");
		var match = regex.Match(vatNumberWithCountryCode);

		return match.Value.ToUpper();
	}

	public string GetVatNumberWithoutCountryCode(string vatNumberWithCountryCode)
	{
		var countryCode = GetCountryCode(vatNumberWithCountryCode);
		if(string.IsNullOrWhiteSpace(countryCode))
		{
			return vatNumberWithCountryCode;
		}
		
		// Substring(2) drops exactly the two matched letters. Trim removes only outer whitespace,
		// such as the space in "NL 123...".
		var vatNumberWithoutCountryCode = vatNumberWithCountryCode.Substring(2);

		vatNumberWithoutCountryCode = vatNumberWithoutCountryCode.Trim();
		var cleanedVatNumberWithoutCountryCode = CleanVatNumberWithoutCountryCode(countryCode, vatNumberWithoutCountryCode);

		return cleanedVatNumberWithoutCountryCode;
	}

	public string CleanVatNumberWithCountryCode(string vatNumberWithCountryCode)
	{
		var countryCode = GetCountryCode(vatNumberWithCountryCode);
		var vatNumberWithoutCountryCode = GetVatNumberWithoutCountryCode(vatNumberWithCountryCode);

		if(string.IsNullOrWhiteSpace(vatNumberWithoutCountryCode))
		{
			return null;
		}
		
		// With no letter prefix, GetVatNumberWithoutCountryCode returned the raw input uncleaned.
		// Belgian rules are assumed, and the next step cleans it.
		if(string.IsNullOrWhiteSpace(countryCode))
		{
			countryCode = "BE";
		}

		vatNumberWithoutCountryCode = CleanVatNumberWithoutCountryCode(countryCode, vatNumberWithoutCountryCode);

		return countryCode.ToUpper() + vatNumberWithoutCountryCode;
	}

	public string CleanVatNumberWithoutCountryCode(string countryCode, string vatNumberWithoutCountryCode)
	{
		countryCode = countryCode.ToUpper();

		// Unknown prefixes skip character cleaning but still go through the blank check and
		// CleanOldVatNumber.
		if(IsKnownEUCountryCode(countryCode))
		{
			string vatRegex = CountryVatRegexes[countryCode];
			vatNumberWithoutCountryCode = vatNumberWithoutCountryCode.ReplaceNotExpectedCharacters(vatRegex, string.Empty);
		}

		// Returns null rather than empty text, and callers treat that as no usable number.
		if(string.IsNullOrWhiteSpace(vatNumberWithoutCountryCode))
		{
			vatNumberWithoutCountryCode = null;
			return vatNumberWithoutCountryCode;
		}

		vatNumberWithoutCountryCode = CleanOldVatNumber(countryCode, vatNumberWithoutCountryCode);

		return vatNumberWithoutCountryCode;
	}

	public string CleanOldVatNumber(string countryCode, string vatNumberWithoutCountryCode)
	{
		// This comparison is case-sensitive, and the caller above upper-cases the code first.
		// ("BE", "123456789") becomes "0123456789", which fits BE's ten-digit pattern. Other
		// countries and lengths are returned unchanged.
		if(countryCode == "BE" && vatNumberWithoutCountryCode.Count() == 9)
		{
			vatNumberWithoutCountryCode = "0" + vatNumberWithoutCountryCode;
		}

		return vatNumberWithoutCountryCode;
	}
}
