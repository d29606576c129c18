using Xunit;

// The engine stand-in is one world: tests run one at a time and reset it first.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
