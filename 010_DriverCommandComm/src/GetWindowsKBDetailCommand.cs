/*
 * Runs a fresh online Windows Update search and returns JSON describing each uninstalled, unhidden
 * update whose title contains "KB". Matching updates are also stored in the shared
 * SearchUpdateCollection, which the download command filters by title. Each KBDetailResponse takes
 * its name, severity, category and size from the update's UpdateClassification category. If any
 * matching update has an unaccepted EULA, a SecurityException stops the whole call and no JSON is
 * returned.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using IxmeNix.Interface;
using DriverCommand.Core.Models.ServerCommunication;
using DriverCommand.Core.Kernel.Enumeration;
using DalneLia.CCSystem.Validator;
using Newtonsoft.Json;


namespace DriverCommand.Comm
{
    public class GetWindowsKBDetailCommand : IServicCommand
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        public string Execute()
        {
            var kbDetailResponses = new List<KBDetailResponse>();

            // Clearing first makes the shared collection reflect only this search. If an exception
            // is thrown below, the collection holds just the updates added before it.
            WindowsKBGlobalParameter.SearchUpdateCollection.Clear();
            // Don't find previous search result.
            var updateSearcher = WindowsKBGlobalParameter.Session.CreateUpdateSearcher();
            updateSearcher.Online = true;
            var searchResult = updateSearcher.Search("IsInstalled=0 and IsHidden=0");
            _logger.Trace("WindowsKB serach counts: " + searchResult.Updates.Count);
            foreach (WUApiLib.IUpdate update in searchResult.Updates)
            {
                if (update.Title.Contains("KB"))
                {
                    // This check comes before Add, so an update with an unaccepted EULA is not
                    // stored.
                    if (!update.EulaAccepted)
                    {
                        _logger.Trace("Accept Eula: " + update.Title);
                        throw new SecurityException("");
                    }
                    WindowsKBGlobalParameter.SearchUpdateCollection.Add(update);
                    kbDetailResponses.Add(GetResponseFromUpdates(update));
                }
            }
            _logger.Trace("Filter KB counts: " + WindowsKBGlobalParameter.SearchUpdateCollection.Count);
            return JsonConvert.SerializeObject(kbDetailResponses);
        }
        private KBDetailResponse GetResponseFromUpdates(WUApiLib.IUpdate update)
        {
            var response = new KBDetailResponse();
            _logger.Info("KBUpdate Title: " + update.Title);
            for (var i = 0; i < update.Categories.Count; i++)
            {
                // ArticleIDs is set inside the loop, so an update with no categories gets a
                // response with only default values.
                response.ArticleIDs = update.KBArticleIDs.Cast<string>().ToList();
                WUApiLib.ICategory category = update.Categories[i];
                try
                {
                    // Only the classification category fills Name, Severity, Category and
                    // FileSize. If several categories match, the last one wins.
                    if (category.Type == "UpdateClassification")
                    {
                        // WUA priority names carry a "dp" prefix, so dpHigh becomes "High". The
                        // cast is given Normal as its default.
                        string Severity = update.DownloadPriority.ToString().Replace("dp", "");
                        response.Name = update.Title;
                        response.Severity = GenericArgumentValidator<KBDownloadPriority>.CastToEnumWithDefault(Severity, KBDownloadPriority.Normal, true);
                        // The name is wrapped in quotes so Json.NET parses it as a JSON string
                        // into the KBCategory enum. An unknown name throws, leaving Category and
                        // FileSize unset for that pass.
                        response.Category = JsonConvert.DeserializeObject<KBCategory>($@"""{ category.Name}""");
                        response.FileSize = (double)update.MaxDownloadSize;
                    }
                }
                catch (Exception e)
                {
                    // Only the message is logged, and the loop continues with the next category.
                    _logger.Error("JsonConvert Error: " + e.Message);
                }
            }

            return response;
        }
    }
}
