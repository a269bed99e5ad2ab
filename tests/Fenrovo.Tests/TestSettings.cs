using Xunit;

// The app keeps its settings, current database and the Android stand-in's device in process-wide
// state, so test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
