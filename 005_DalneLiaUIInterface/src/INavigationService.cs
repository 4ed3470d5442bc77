/*
 * Contract to navigate to a target given by type under a culture, optionally passing a parameter
 * object.
 */
using System;
using System.Globalization;

namespace DalneLia.UI.Interface
{
  public interface INavigationService
  {
    void NavigateTo(Type navigateTarget, CultureInfo cultureInfo);
    //navigate with parameter passing
    void NavigateTo(Type navigateTarget, CultureInfo cultureInfo, object parameter);
  }
}
