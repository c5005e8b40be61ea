/// <summary>
/// The player's force (country), from the player reply.
/// </summary>
public class CountryData : Singleton<CountryData>
{
    public CountryInfo Info;
}

public class CountryInfo
{
    public int force_id;
}
