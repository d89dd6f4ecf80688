using Xunit;

// The engine stand-in runs one frame loop for the whole process, so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
