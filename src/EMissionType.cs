/// <summary>
/// Two mission kinds, Narrative and Action, with implicit values zero and one.
/// </summary>
public enum EMissionType
{
    Narrative, Action
}
