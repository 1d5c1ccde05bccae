// The tests share the per-user data folder of AppConstants, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
