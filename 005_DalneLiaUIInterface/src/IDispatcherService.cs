/*
 * Contract to hand an action to a dispatcher, returning a bool.
 */
using System;

namespace DalneLia.UI.Interface
{
  public interface IDispatcherService
  {
    bool Dispatch(Action action);
  }
}
