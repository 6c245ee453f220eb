/*
 * Holds a person's profile, whose JSON fields carry codes and text, alongside ignored companion
 * objects (Gender, Country, Language) kept only in memory. Each Set method stores the object and
 * copies its code into the serialized field, so both sides stay in step. The Get methods read from
 * the object side, so after deserialization they return null until the matching Set method has
 * run. MandatoryFieldsAreFilled checks only the serialized fields.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ObdeTix.Extensions;

namespace DalviZo 
{
    public class Person
    {
		[JsonIgnore]
		public Gender Gender;

		[JsonProperty("gender_code")]
		public string GenderCode { get; set; }

		[JsonProperty("firstname")]
		public string FirstName { get; set; }

		[JsonProperty("familyname")]
		public string FamilyName { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("birth_date")]
		public DateTime? BirthDate { get; set; }

		[JsonProperty("phone_number")]
		public string PhoneNumber { get; set; }

		[JsonProperty("nationality")]
		public string Nationality { get; set; }

		[JsonIgnore]
		public Country Nationality_Country;

		[JsonProperty("country_of_residence")]
		public string CountryOfResidence { get; set; }

		[JsonIgnore]
		public Country CountryOfResidence_Country;

		[JsonProperty("vet_school")]
		public string VetSchool { get; set; }

		[JsonProperty("vet_school_country")]
		public string VetSchoolCountry { get; set; }

		[JsonIgnore]
		public Country VetSchoolCountry_Country;

		[JsonProperty("vet_year_of_graduation")]
		public int? VetYearOfGraduation { get; set; }

		[JsonProperty("vet_licensing_body_txt")]
		public string VetLicensingBody { get; set; }

		/// <summary>
		/// Holds the same string as VetLicensingBody, because SetVetLicensingBody writes both at
		/// once.
		/// </summary>
		[JsonIgnore]
		public string VetLicensingBody_LicensingBody;

		[JsonProperty("vet_registration_number")]
		public string VetRegistrationNumber { get; set; }

		/// <summary>
		/// A list of language codes, not names.
		/// </summary>
		[JsonProperty("spoken_languages")]
		public List<string> SpokenLanguages { get; set; }

		[JsonIgnore]
		public Language SpokenLanguage_Language;

		public string GetGenderName()
		{
			// Returns the translated name of the key, or null when no Gender object has been set.
			return Gender?.NameKey.t();
		}

		/// <summary>
		/// Precondition: gender must not be null, since its Code is read without a check, and the
		/// same holds for the other setters.
		/// </summary>
		public void SetGender(Gender gender)
		{
			Gender = gender;
			GenderCode = gender.Code;
		}

		public string GetNationalityName()
		{
			return Nationality_Country?.Name;
		}

		public void SetNationality( Country country)
		{
			Nationality_Country = country;
			// The serialized nationality is the country's CodeNoc, not its name.
			Nationality = country.CodeNoc;
		}

		public string GetCountryOfResidenceName()
		{
			return CountryOfResidence_Country?.Name;
		}

		public void SetCountryOfResidence(Country country)
		{
			CountryOfResidence_Country = country;
			CountryOfResidence = country.CodeNoc;
		}

		public string GetVetSchoolCountryName()
		{
			return VetSchoolCountry_Country?.Name;
		}

		public void SetVetSchoolCountry(Country country)
		{
			VetSchoolCountry_Country = country;
			VetSchoolCountry = country.CodeNoc;
		}

		public string GetSpokenLanguageName()
		{
			return SpokenLanguage_Language?.Name;
		}

		public void SetSpokenLanguage(Language language)
		{
			SpokenLanguage_Language = language;
			// Replaces the whole list with one code, so any earlier spoken languages are dropped.
			SpokenLanguages = new List<string> { language.Code };
		}

		public string GetVetLicensingBody()
		{
			return VetLicensingBody_LicensingBody;
		}

		public void SetVetLicensingBody(string licensingBody)
		{
			VetLicensingBody_LicensingBody = licensingBody;
			VetLicensingBody = licensingBody;
		}

		[JsonIgnore]
		public bool MandatoryFieldsAreFilled
		{
			get
			{
				// VetLicensingBody is only null-checked, so an empty string passes here, unlike
				// the other text fields. SpokenLanguages?.Count > 0 is false for both a null list
				// and an empty one.
				return
					!string.IsNullOrWhiteSpace(GenderCode) &&
					!string.IsNullOrWhiteSpace(FirstName) &&
					!string.IsNullOrWhiteSpace(FamilyName) &&
					!string.IsNullOrWhiteSpace(Email) &&
					BirthDate != null &&
					!string.IsNullOrWhiteSpace(PhoneNumber) &&
					!string.IsNullOrWhiteSpace(Nationality) &&
					!string.IsNullOrWhiteSpace(CountryOfResidence) &&
					!string.IsNullOrWhiteSpace(VetSchool) &&
					!string.IsNullOrWhiteSpace(VetSchoolCountry) &&
					VetYearOfGraduation != null &&
					VetLicensingBody != null &&
					!string.IsNullOrWhiteSpace(VetRegistrationNumber) &&
					SpokenLanguages?.Count > 0;

			}
		}
	}
}
