/// <summary>
/// Called by AdAction when a rewarded video has granted its tips.
/// </summary>
public interface IAdShowComplete
{
    void AdCompleteAction();
}
