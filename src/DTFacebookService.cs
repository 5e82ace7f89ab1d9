/*
 * Wraps the Facebook SDK calls the game makes, and each one answers through a DTFacebookDelegate
 * with a DTFacebookResult rather than a return value. Login and permission requests judge success
 * from the token left afterwards. The score fetch maps the Graph's app/scores JSON onto
 * DTFacebookUser entries through the private Respone classes. Profile loading puts the Graph's
 * picture texture on a UI image. Awake initialises the SDK if that has not yet happened, so the
 * component has to be awake before these calls run.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public delegate void DTFacebookDelegate(DTFacebookResult result);

/// <summary>
/// The game's calls to Facebook: login, permissions, the friends' scores and their avatars.
/// </summary>
public class DTFacebookService : MonoBehaviour
{
    public const string USER_FRIENDS_PERMISSION = "user_friends";
    public const string PUBLISH_ACTIONS_PERMISSION = "publish_actions";

    void Awake()
    {
        if (!FB.IsInitialized)
            FB.Init();
    }

    /// <summary>
    /// An expired token still lists its permissions. The Graph call fails then, and the
    /// leaderboard logs in again.
    /// </summary>
    public bool ContainsPermission(string permission)
    {
        return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions.Contains(permission);
    }

    public void PerformFacebookLogin(DTFacebookDelegate callBack)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile", USER_FRIENDS_PERMISSION }, delegate(ILoginResult result)
        {
            // A cancelled login counts as a failure even when an earlier token is still valid.
            callBack(new DTFacebookResult(FB.IsLoggedIn && !result.Cancelled));
        });
    }

    public void PerformRequestUserFriendsPermission(DTFacebookDelegate callBack)
    {
        FB.LogInWithReadPermissions(new List<string> { USER_FRIENDS_PERMISSION }, delegate(ILoginResult result)
        {
            // Success is read from the token, not from the login result, so a request the player
            // cancels still succeeds if the permission was granted earlier.
            callBack(new DTFacebookResult(ContainsPermission(USER_FRIENDS_PERMISSION)));
        });
    }

    public void PerformRequestPublishPermission(DTFacebookDelegate callBack)
    {
        FB.LogInWithPublishPermissions(new List<string> { PUBLISH_ACTIONS_PERMISSION }, delegate(ILoginResult result)
        {
            callBack(new DTFacebookResult(ContainsPermission(PUBLISH_ACTIONS_PERMISSION)));
        });
    }

    public void PerformFetchUserFriendsScore(DTFacebookDelegate callBack)
    {
        FB.API("app/scores?fields=score,user", HttpMethod.GET, delegate(IGraphResult result)
        {
            if (result.Error != null)
            {
                callBack(new DTFacebookResult(false));
                return;
            }
            // Newtonsoft fills the private classes by matching JSON keys to their field names, so
            // renaming data, score, user, id or name breaks the parse.
            var scores = JsonConvert.DeserializeObject<ResponeScores>(result.RawResult);
            var users = new List<DTFacebookUser>();
            foreach (var entry in scores.data)
            {
                users.Add(new DTFacebookUser { userName = entry.user.name, userId = entry.user.id, score = entry.score });
            }
            callBack(new DTFacebookResult(true, users));
        });
    }

    /// <summary>
    /// An empty url loads the user's Facebook picture.
    /// </summary>
    public void LoadProfileByURL(string userId, string url, Image image)
    {
        // For userId 42 and no url, the query is 42/picture.
        string query = string.IsNullOrEmpty(url) ? userId + "/picture" : url;
        FB.API(query, HttpMethod.GET, delegate(IGraphResult result)
        {
            // When the answer has no texture, the image keeps its current sprite.
            if (result.Texture != null)
                image.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        });
    }

    private class ResponeScores
    {
        public ResponeScore[] data;
    }

    private class ResponeScore
    {
        public int score;
        public ResponeUser user;
    }

    private class ResponeUser
    {
        public string id;
        public string name;
    }
}
