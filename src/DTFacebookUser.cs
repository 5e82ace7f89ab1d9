/// <summary>
/// Data record for one Facebook friend's name, id, picture URL and score.
/// </summary>
public class DTFacebookUser
{
    public string userName;
    public string userId;
    public string profileUrl;
    public int score;
}
