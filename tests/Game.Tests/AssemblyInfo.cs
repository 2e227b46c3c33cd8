using Xunit;

// The game's classes are singletons; the tests take turns with them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
