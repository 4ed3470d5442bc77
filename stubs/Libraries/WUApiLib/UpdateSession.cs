// Stands in for WUApiLib (the Windows Update Agent's COM interop, not served as a package): the session and
// searcher that 010 GetWindowsKBDetailCommand and the download/install commands start from, answering from
// WindowsUpdateAgent.Catalogue.
using System;
using System.Linq;

namespace WUApiLib
{
    public class UpdateSession
    {
        public IUpdateSearcher CreateUpdateSearcher() => new UpdateSearcher();

        public UpdateDownloader CreateUpdateDownloader() => new UpdateDownloader();

        public UpdateInstaller CreateUpdateInstaller() => new UpdateInstaller();
    }

    public interface ISearchResult
    {
        UpdateCollection Updates { get; }
    }

    public interface IUpdateSearcher
    {
        /// <summary>
        /// Whether to ask the update server; the stand-in always answers from its catalogue.
        /// </summary>
        bool Online { get; set; }

        /// <summary>
        /// Criteria are "Name=0|1" terms joined by "and", on IsInstalled and IsHidden,
        /// for example "IsInstalled=0 and IsHidden=0".
        /// </summary>
        ISearchResult Search(string criteria);
    }

    internal class SearchResult : ISearchResult
    {
        public UpdateCollection Updates { get; } = new();
    }

    internal class UpdateSearcher : IUpdateSearcher
    {
        public bool Online { get; set; }

        public ISearchResult Search(string criteria)
        {
            var terms = criteria.Split(" and ", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(ParseTerm)
                .ToList();
            var result = new SearchResult();
            foreach (var update in WindowsUpdateAgent.Catalogue.Where(u => terms.All(term => term(u))))
            {
                result.Updates.Add(update);
            }
            return result;
        }

        private static Func<Update, bool> ParseTerm(string term)
        {
            var parts = term.Split('=', StringSplitOptions.TrimEntries);
            if (parts.Length != 2 || (parts[1] != "0" && parts[1] != "1"))
            {
                throw new ArgumentException("Invalid search criteria: " + term);
            }
            var wanted = parts[1] == "1";
            return parts[0] switch
            {
                "IsInstalled" => u => u.IsInstalled == wanted,
                "IsHidden" => u => u.IsHidden == wanted,
                _ => throw new ArgumentException("Unsupported search criteria: " + term)
            };
        }
    }
}
