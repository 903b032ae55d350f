using Xunit;

// The program keeps one container (Mvx.IoCProvider) for the whole process: the tests take turns with it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
