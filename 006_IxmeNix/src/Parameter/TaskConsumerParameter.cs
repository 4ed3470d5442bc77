using DalneLia.Network;
using IxmeNix.Implementation;
using IxmeNix.Interface;

namespace IxmeNix.Parameter
{
    public static class TaskConsumerParameter
    {
        /// <summary>
        /// Downloads and unpacks the updater's own package; installing it is left to the self-updater.
        /// </summary>
        public static IUpdateTaskExecutor SelfUpdate => new UpdateTaskExecutor(new Downloader(), new SelfUpdateUnzipperProcess(), new UnzipperProcess());

        /// <summary>
        /// Downloads and unpacks a package, then runs its uninstall.bat and install.bat.
        /// </summary>
        public static IUpdateTaskExecutor NonSelfUpdate => new UpdateTaskExecutor(new Downloader(), new ZipInstallerProcess(), new UnzipperProcess());

        /// <summary>
        /// One instance, so that a listener to Invoked hears every task.
        /// </summary>
        public static ICloseCommandGenerator CloseCommandGenerator { get; } = new CloseCommandGenerator();
    }
}
