/*
 * Holds a success flag and, from the second constructor, a list of friends; the one-argument
 * constructor leaves that list null.
 */
using System.Collections.Generic;

public class DTFacebookResult
{
    public DTFacebookResult(bool result)
    {
        IsSuccessful = result;
    }

    public DTFacebookResult(bool success, IList<DTFacebookUser> userFriends)
    {
        this.IsSuccessful = success;
        this.UserFriens = userFriends;
    }

    public bool IsSuccessful { get; set; }

    public IList<DTFacebookUser> UserFriens { get; set; }
}
