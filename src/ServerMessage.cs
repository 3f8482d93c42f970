/// <summary>
/// A message from the game's server, shown after a Facebook login, with the offer it makes.
/// </summary>
public class ServerMessage
{
    public int OfferID;
    public string LanguageID;
    public bool IsEmailRequiredForOffer;
    public string AfterLoginHeader;
    public string AfterLoginMessage;
    public string OnNoEmailPermissionMessage;
}
