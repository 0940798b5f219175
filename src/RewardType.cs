/// <summary>
/// Lists reward kinds with fixed integer values; None is zero and so the default.
/// </summary>
public enum RewardType
{
	None = 0,
	Coins = 1,
	DoubleReward = 2,
	WatchToResume = 3
}
