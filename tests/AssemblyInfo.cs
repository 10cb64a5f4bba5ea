// The stand-in engine and the game keep static state, so the tests run one at a time, in one
// collection: in the same order each run.
[assembly: Xunit.CollectionBehavior(Xunit.CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]
