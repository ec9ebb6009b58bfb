// The game state and its observers are static, as in the game: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
