/*
 * Contract to flash a window by handle, by default its taskbar button until foregrounded.
 */
namespace DalneLia.UI.Interface
{
  public interface IWindowsService
  {
    void FlashSpecifiedWindow(System.IntPtr hwnd, FlashStatus flags = FlashStatus.FLASHWTRAY | FlashStatus.FLASHWTIMERNOFG, uint count = uint.MaxValue, uint timeout = 0);
  }
}
