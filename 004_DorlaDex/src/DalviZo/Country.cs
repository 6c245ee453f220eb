/*
 * Plain country record that pairs a display name with its CodeNoc for lookups.
 */
using Newtonsoft.Json.Linq;

namespace DalviZo
{
    public class Country
    {
        public string Name;
        public string CodeNoc;

        public Country(string name, string codeNoc)
        {
            this.Name = name;
            this.CodeNoc = codeNoc;
        }
    }
}
