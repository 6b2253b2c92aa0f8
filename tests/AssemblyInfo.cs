// The Unity stand-in keeps global state (the scene, PlayerPrefs, Time), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
