/// <summary>
/// Object kinds; four of them have a matching _Child value listed immediately after.
/// </summary>
public enum EObjectType
{
    Door, TV, MailBox, Fireplace, Fireplace_Child,
    CatPlate, CatPlate_Child, TablePlant, TablePlant_Child,
    Dumpster, Dumpster_Child, Phone, Radio, Cat, Coat, Calendar, Picture
}
