/// <summary>
/// Values shared by several screens.
/// </summary>
public sealed class CommonDefine
{
    /// <summary>
    /// Type of the reward row for a random hero card from a drop table. It stands among the drop
    /// types of the other rows, so it takes the random hero drop type and no row shares it.
    /// </summary>
    public const int REWARD_TYPE_RANDOM_CARD = cfg.DropType.RandomHero;
}
