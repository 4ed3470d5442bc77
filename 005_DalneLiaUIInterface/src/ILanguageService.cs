/*
 * Contract to get and set the language code and look up strings by key.
 */
namespace DalneLia.UI.Interface
{
  public interface ILanguageService
  {
    string GetLanguage();
    void SetLanguage(string languageCode);
    string GetCurrentCultureName();
    string GetCurrentLanguageString(string key);
  }
}
