/*
 * Turns a parsed JSON response into AppDescription objects. Each element of its "result" array
 * becomes one AppDescription appended to Languages. That element's "id" property is read as an
 * integer, and every other property is stored as a LanguageInfo text value under that property's
 * name.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace IxmeNix.Kernel.WebAPI.V2
{
    public class DescriptionCollection
    {
        public DescriptionCollection() { }

        public DescriptionCollection(JObject deserialized)
        {
            foreach (var coll in deserialized["result"])
            {
                var description = new AppDescription();

                foreach (var p in coll)
                {
                    var prop = (JProperty)p;

                    if (prop.Name == "id")
                    {
                        description.ID = prop.Value.ToObject<int>();
                    }
                    else
                    {
                        description.Description[prop.Name] = new LanguageInfo() { Value = prop.Value.ToString() };
                    }
                }

                Languages.Add(description);
            }
        }

        public List<AppDescription> Languages { get; set; } = new List<AppDescription>();
    }
}
