using Xunit;

// The app keeps its state in static classes (Mvx.IoCProvider, SessionContext, DatabaseService.DatabaseFolder).
[assembly: CollectionBehavior(DisableTestParallelization = true)]
