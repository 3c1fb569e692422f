namespace TelviVia.Models
{
    /// <summary>
    /// The account a Facebook sign-in hands back to IFacebookManager's caller.
    /// </summary>
    public class FacebookUser
    {
    }

    /// <summary>
    /// The account a Google sign-in hands back to IGoogleManager's caller.
    /// </summary>
    public class GoogleUser
    {
    }
}
