/*
 * Two fixed genders, each pairing a translation key with a one-letter code; FromCode looks one up
 * by that code.
 */
using System;
using System.Collections.Generic;
using ObdeTix.Extensions;

namespace DalviZo 
{
	public class Gender
	{
		public string NameKey;
		public string Code;
		public string NameTranslated => NameKey.t();
		public static List<Gender> List = new List<Gender>
		{
			new Gender { NameKey = "male", Code = "M" },
			new Gender { NameKey = "female", Code = "F" },
		};
		public static Gender FromCode(string code)
		{
			// An unknown or null code falls back to the first entry, so FromCode("X") returns the
			// male entry.
			return List.Find((Gender gender) => gender.Code.Equals(code)) ?? List[0];
		}
	}
}
