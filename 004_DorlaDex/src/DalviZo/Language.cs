/*
 * Pairs a language's display name with its code.
 */
namespace DalviZo 
{
    public class Language
	{
		public string Name;
		public string Code;
		public Language(string name, string code)
		{
			Name = name;
			Code = code;
		}
	}
}
