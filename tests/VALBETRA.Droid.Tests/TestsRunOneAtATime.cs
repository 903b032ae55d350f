using Xunit;

// The program keeps one container (Mvx.IoCProvider) and one device (the application, its resources) for the
// whole process: the tests take turns with them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
