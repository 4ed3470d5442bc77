using Xunit;

// The tests share what the programs share: the machine's data folders, the key containers, the pipe
// name and the logging configuration. So they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
