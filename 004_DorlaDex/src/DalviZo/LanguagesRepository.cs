/*
 * InitLanguages copies the embedded lang_db.json resource into the local languages file, and
 * GetLanguages later parses that file on a background task into Language objects. GetLanguages
 * therefore finds data only after the file has been written once.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace DalviZo
{
    public class LanguagesRepository : ILanguagesRepository
    {
        public Task<TaskResult<List<Language>>> GetLanguages()
              => Task.Run(() =>
              {
                  List<Language> languages = new List<Language>();
                  JArray items = new JArray();
                  try
                  {
                      // Only a NullReferenceException is caught here; in that case the caller gets
                      // Success false with an empty list, not null.
                      items = JArray.Parse(System.IO.File.ReadAllText(Config.LocalLanguagesFile));
                  }
                  catch (NullReferenceException)
                  {
                      System.Console.WriteLine("Error loading languages");
                      return new TaskResult<List<Language>> { Success = false, Result = new List<Language>() };
                  }
                  for (int i = 0; i < items.Count; i++)
                  {
                      // Json.NET builds each Language through its constructor, matching the JSON
                      // keys to the name and code parameters.
                      Language language = items[i].ToObject<Language>();
                      languages.Add(language);
                  }

                  return new TaskResult<List<Language>> { Success = true, Result = languages };
              });

        public void InitLanguages()
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            var filename = "lang_db.json";
            try
            {
                // GetManifestResourceStream returns null when no resource has this name, so
                // reading Length then throws NullReferenceException, which the catch below logs.
                using (var inputStream = myAssembly.GetManifestResourceStream(filename))
                {
                    var buffer = new byte[inputStream.Length];
                    inputStream.Read(buffer, 0, buffer.Length);
                    // WriteAllBytes replaces any earlier copy of the local languages file with the
                    // whole resource.
                    System.IO.File.WriteAllBytes(DalviZo.Config.LocalLanguagesFile, buffer);
                }
            }
            catch (NullReferenceException)
            {
                System.Console.WriteLine("Error loading languages");
            }
        }
    }
}
