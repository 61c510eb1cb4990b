/// <summary>
/// Plain data holder pairing an account name with a key string.
/// </summary>
public class GoogleAccount
{
    public string name;
    public string key;
}
