using Xunit;

// The jobs share the user's folders, registry and desktop, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
