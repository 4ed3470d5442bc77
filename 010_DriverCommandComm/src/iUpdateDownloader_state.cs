/*
 * Empty class whose instance is passed as the state argument to BeginDownload; it carries no data.
 */
using NLog;

namespace DriverCommand.Comm
{
    public class iUpdateDownloader_state
    {

    }
}
