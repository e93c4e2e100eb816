/// <summary>
/// Two sound kinds, HeartUp and HeartDown, numbered zero and one by default.
/// </summary>
public enum ESoundType
{
    HeartUp, HeartDown
}
