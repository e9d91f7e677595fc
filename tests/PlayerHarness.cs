using Xunit;

// The engine stand-in (frame loop, scenes, objects, clocks) is one per process, so the tests that
// boot the player, or touch the engine in any way, must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
