/*
 * Loads a list of test Windows KB entries from a JSON file beside the entry assembly and turns
 * them into KBDetailResponse objects. GetFromFakeKBDetailResponse reads the file, deserializes it
 * into KBDetailResponseStringFormat records whose fields are plain strings, and passes them to
 * ConvertToKBResponse. The conversion copies Name and ArticleIDs unchanged and turns the Severity
 * and Category strings into enums, using fallbacks instead of failing.
 */
using DalneLia.CCSystem.Validator;
using DriverCommand.Core.Kernel.Enumeration;
using DriverCommand.Core.Models.ServerCommunication;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace DriverCommand.Core.Models.Fake
{
    public static class FakeKBDetailResponses
    {
        /// <summary>
        /// Get Fake Windows KBs
        /// </summary>
        /// <returns>List of KBDetailResponse.</returns>
        public static List<KBDetailResponse> GetFromFakeKBDetailResponse()
        {
            // Parent of the assembly file's DirectoryInfo is the folder that holds it, so an entry
            // assembly in folder X reads X\Configs\FakeWindowsKBResponses.json. A missing file
            // makes ReadAllText throw, and nothing here catches it.
            string InputString = File.ReadAllText(Path.Combine(new DirectoryInfo(Assembly.GetEntryAssembly().Location).Parent.FullName, $"Configs\\FakeWindowsKBResponses.json"));

            // An empty JSON array gives an empty result list.
            var kBDetailResponseStringFormats = JsonConvert.DeserializeObject<List<KBDetailResponseStringFormat>>(InputString);
            var KBDetailResponse = ConvertToKBResponse(kBDetailResponseStringFormats);
            return KBDetailResponse;
        }

        /// <summary>
        /// Mirrors KBDetailResponse but keeps the enum fields as strings. This lets unknown values
        /// in the file be defaulted during conversion rather than breaking deserialization.
        /// </summary>
        public class KBDetailResponseStringFormat
        {
            public string Severity { get; set; }
            public string Name { get; set; }
            public string Category { get; set; }
            public List<string> ArticleIDs { get; set; }
        }

        private static List<KBDetailResponse> ConvertToKBResponse(List<KBDetailResponseStringFormat> kBDetailResponseStrings)
        {
            var downloadKBs = new List<KBDetailResponse>();
            foreach (var kBDetailResponseString in kBDetailResponseStrings)
            {
                var kBDetailResponse = new KBDetailResponse();

                kBDetailResponse.Name = kBDetailResponseString.Name;
                // The list reference is assigned as it is, so the response and the parsed record
                // share one list.
                kBDetailResponse.ArticleIDs = kBDetailResponseString.ArticleIDs;
                // Case is ignored; an unknown or missing severity becomes Normal and an unknown
                // category becomes Unknown, so bad data never throws here.
                kBDetailResponse.Severity = GenericArgumentValidator<KBDownloadPriority>.CastToEnumWithDefault(kBDetailResponseString.Severity, KBDownloadPriority.Normal, true);
                kBDetailResponse.Category = GenericArgumentValidator<KBCategory>.CastToEnumWithDefault(kBDetailResponseString.Category, KBCategory.Unknown, true);

                downloadKBs.Add(kBDetailResponse);
            }

            return downloadKBs;
        }
    }
}
