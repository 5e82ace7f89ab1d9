/*
 * Drives the game's scene and helper code through xUnit tests and checks the resulting UI,
 * navigation, ad, music and Facebook state. Each test starts from a scene built by NewScene: it
 * resets EngineHost and FB, parses facebook.json into FB.Graph, then loads the scene. Tests call
 * game methods directly, advance time with Scene.Play, and read private members by field name
 * through Scene.Get. EngineHost, FB, AccessToken and DTGameSystem.Instance are static and shared
 * between tests, so the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyneNia.Advertise;
using Facebook.Unity;
using Fenvivan.Facebook;
using GoogleMobileAds.Api;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each part of the game, through the example's scene, then the rule cases they rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Replaced mid-test by LeaderboardRefusalsAndRetry, so DialogPanel and Rows always read the
    /// latest scene.
    /// </summary>
    Scene scene;

    public GameTests()
    {
        // xUnit builds a new instance for each test, so every test begins with a freshly loaded
        // scene.
        scene = NewScene();
    }

    static Scene NewScene()
    {
        EngineHost.Reset();
        FB.Reset();
        // Parsing again on each call gives a new object, so edits a test makes to FB.Graph do not
        // reach later tests.
        FB.Graph = JObject.Parse(File.ReadAllText("facebook.json"));
        return Scene.Load();
    }

    static void LogIn(int days, params string[] permissions)
    {
        // public_profile is always added, and the sign of days decides expiry: LogIn(-1) makes a
        // token that expired a day ago.
        AccessToken.CurrentAccessToken = new AccessToken(permissions.Concat(new[] { "public_profile" }), DateTime.Now.AddDays(days));
    }

    DTMopubService AdService { get { return DTGameSystem.Instance.admopService; } }
    GameObject DialogPanel { get { return Scene.Get<GameObject>(scene.dialog, "panel"); } }
    /// <summary>
    /// Rows follow the grid's child order, which is the displayed rank order.
    /// </summary>
    List<SMPFacebookLeaderboardItem> Rows { get { return scene.grid.transform.Cast<Transform>().Select(t => t.GetComponent<SMPFacebookLeaderboardItem>()).ToList(); } }

    [Fact]
    public void HomeScreenStart()
    {
        Scene.Play(0.2f);
        // After 0.2 seconds the banner is still hidden and the interstitial counter stands at 1.
        Assert.False(Scene.Get<BannerView>(AdService, "bannerView").IsShowing);
        Assert.Equal(1, AdService.interstialCountToShow);
        var music = MusicController.Music.GetComponent<AudioSource>();
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal("menu", music.clip.name);
    }

    [Fact]
    public void HelpMail()
    {
        scene.home.NeedHelp(scene.helpButton);
        // The mail link opens only after a delay of more than 0.05 and at most 0.15 seconds, with
        // its body percent-encoded.
        Scene.Play(0.05f);
        Assert.Empty(EngineHost.OpenedURLs);
        Scene.Play(0.1f);
        Assert.Equal("mailto:help@games.example?subject=Help&body=Please%20tell%20us%20what%20happened%3A", EngineHost.OpenedURLs.Single());
    }

    [Fact]
    public void Exit()
    {
        EngineHost.PressKey(KeyCode.Escape);
        // Escape is acted on only once a frame has run.
        Scene.Play(Scene.Frame);
        Assert.True(DialogPanel.activeSelf);
        Assert.Equal("OK", Scene.Get<Text>(scene.dialog, "yes_label").text);
        scene.dialog.OnNo();
        // OnNo just hides the dialog; quitting is reached here only by ExitOK followed by OnYes.
        Assert.False(DialogPanel.activeSelf || EngineHost.HasQuit);
        scene.home.ExitOK();
        scene.dialog.OnYes();
        Assert.True(EngineHost.HasQuit);
    }

    [Fact]
    public void Leaderboard()
    {
        LogIn(1, "user_friends", "publish_actions");
        var friends = FB.Graph["app/scores"]["data"];
        // A 20-character name is kept whole and a 21-character one is cut to 20 characters plus "
        // ...". Both entries land at rows 4 and 5 because the rows are sorted by score, not by
        // graph order.
        friends[0]["user"]["name"] = "Twenty characters ok";
        friends[3]["user"]["name"] = "Twenty one characters";
        // The second opening checks that showing the board again rebuilds the rows rather than
        // adding six more.
        for (int opening = 0; opening < 2; opening++)
        {
            scene.leaderboardController.ShowLeaderBoard();
            Scene.Play(Scene.Frame);
            Assert.Equal(GAMESTATE.LEADER_BOARD_SCREEN, DTGameSystem.Instance.navigation._gameState);
            Assert.NotEqual(new Color(1, 1, 1), scene.leaderboard.GetComponent<Image>().color);
            Assert.Equal(new[] { "1530", "1250", "980", "610", "420", "75" }, Rows.Select(r => r.score_text.text));
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6" }, Rows.Select(r => r.rank_num_text.text));
            // Only the top three ranks have an active crown child.
            Assert.Equal(new[] { true, true, true, false, false, false }, Rows.Select(r => r.sp_img.transform.Cast<Transform>().Any(c => c.gameObject.activeSelf)));
            Assert.Equal("Twenty characters ok", Rows[4].name_text.text);
            Assert.Equal("Twenty one character ...", Rows[5].name_text.text);
            Assert.All(Rows, r => Assert.NotNull(r.sp_img.sprite));
            // Grid height is 110 per row plus 40, so 700 for six rows.
            Assert.Equal(6 * 110 + 40, scene.grid.GetComponent<RectTransform>().sizeDelta.y);
            scene.leaderboard.gameObject.SetActive(false);
        }
    }

    [Fact]
    public void LeaderboardPermissions()
    {
        // With no token a permission dialog appears; accepting it loads the six rows.
        scene.leaderboardController.ShowLeaderBoard();
        Assert.True(DialogPanel.activeSelf);
        scene.dialog.OnYes();
        Scene.Play(Scene.Frame);
        Assert.Equal(6, Rows.Count);
        scene.leaderboard.gameObject.SetActive(false);
        // The second opening prompts again, and accepting it adds publish_actions to the token.
        scene.leaderboardController.ShowLeaderBoard();
        Assert.True(DialogPanel.activeSelf);
        scene.dialog.OnYes();
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
    }

    [Fact]
    public void LeaderboardRefusalsAndRetry()
    {
        scene.leaderboardController.ShowLeaderBoard();
        // Closing the dialog without an answer leaves the board empty.
        scene.dialog.OnClose();
        Assert.Empty(Rows);

        scene = NewScene();
        // When the player declines, accepting the dialog still yields no token and no rows.
        FB.PlayerDeclines = true;
        scene.leaderboardController.ShowLeaderBoard();
        scene.dialog.OnYes();
        Assert.Null(AccessToken.CurrentAccessToken);
        Assert.Empty(Rows);

        scene = NewScene();
        // An expired token still ends with FB.IsLoggedIn and six rows, without any dialog answer.
        LogIn(-1, "user_friends", "publish_actions");
        scene.leaderboardController.ShowLeaderBoard();
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(6, Rows.Count);

        scene = NewScene();
        LogIn(-1, "user_friends", "publish_actions");
        // The same expired token combined with a declining player gives no rows.
        FB.PlayerDeclines = true;
        scene.leaderboardController.ShowLeaderBoard();
        Assert.Empty(Rows);
    }

    [Fact]
    public void LeaderboardBack()
    {
        LogIn(1, "user_friends", "publish_actions");
        // Back button, Escape key and controller close must each return to the home screen and
        // hide the board.
        var closes = new Action[]
        {
            () => scene.leaderboard.BackFromLeaderBoard(scene.backButton),
            () => EngineHost.PressKey(KeyCode.Escape),
            () => scene.leaderboardController.CloseLeaderBorad(scene.backButton),
        };
        foreach (var close in closes)
        {
            scene.leaderboardController.ShowLeaderBoard();
            close();
            Scene.Play(0.2f);
            Assert.Equal(GAMESTATE.HOME_SCREEN, DTGameSystem.Instance.navigation._gameState);
            Assert.False(scene.leaderboard.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Ads()
    {
        Scene.Play(0.1f);
        var banner = Scene.Get<BannerView>(AdService, "bannerView");
        var interstitial = Scene.Get<InterstitialAd>(AdService, "interstitial");
        // DestroyBanner does not stop a later ShowBannter(true) from showing the banner held here.
        AdService.ShowBannter(true);
        Assert.True(banner.IsShowing);
        AdService.ShowBannter(false);
        Assert.False(banner.IsShowing);
        AdService.ShowBannter(true);
        AdService.DestroyBanner();
        AdService.ShowBannter(true);
        Assert.True(banner.IsShowing);

        // With a threshold of 3 the second call shows an ad, consistent with the counter starting
        // at 1.
        AdService.ShowInterstial(3);
        Assert.Equal(0, interstitial.ShownCount);
        AdService.ShowInterstial(3);
        Assert.Equal(1, interstitial.ShownCount);
        // A call in the same frame as a showing does not show again; one frame later it does.
        AdService.ShowInterstial(1);
        Assert.Equal(1, interstitial.ShownCount);
        Scene.Play(Scene.Frame);
        AdService.ShowInterstial(1);
        Assert.Equal(2, interstitial.ShownCount);
        Scene.Play(0.1f);
        // 0.1 seconds later a new interstitial reports as available.
        Assert.True(AdService.IsInsterstitailAvailable());
    }

    [Fact]
    public void Share()
    {
        new SMPFacebookShare().ShareLink();
        // ShareLink hands FB the link, a title and a description.
        Assert.Equal(Tuple.Create(new Uri("http://www.games.example/app/1word/"), "Triangle", "Please play with Triangle !"), FB.Shared);
    }

    [Fact]
    public void Language()
    {
        // The callback's second value tells whether a locale was found. No login gives
        // English/False, and the locale in facebook.json gives French/True. An unsupported km_KH
        // locale falls back to English but still reports True.
        var answers = new List<string>();
        var language = new SMPGetLanguageFromFacebook();
        language.GetLanguage((l, found) => answers.Add(l + " " + found));
        LogIn(1);
        language.GetLanguage((l, found) => answers.Add(l + " " + found));
        FB.Graph["me"]["locale"] = "km_KH";
        language.GetLanguage((l, found) => answers.Add(l + " " + found));
        Assert.Equal(new[] { "English False", "French True", "English True" }, answers);
    }

    [Fact]
    public void PackPrices()
    {
        // Prices read "?" until the player is logged in, and an unknown pack name always reads
        // "?".
        scene.shop.Initialize();
        Assert.Equal("?", scene.shop.GetPriceByName("pack_medium"));
        LogIn(1);
        scene.shop.Initialize();
        Assert.Equal("1.79EUR", scene.shop.GetPriceByName("pack_medium"));
        Assert.Equal("?", scene.shop.GetPriceByName("pack_unknown"));
    }

    [Fact]
    public void ButtonAnimations()
    {
        var button = scene.helpButton;
        button.anchoredPosition = new Vector2(5, 7);
        var start = button.anchoredPosition;
        // Each animation must not call back at once. It must move the button or grow it past 1.01
        // scale, call back exactly once, and leave scale and position as they were.
        var animations = new Action<RectTransform, Action>[]
        {
            SMPAnimationButtonExtension.AnimationBounce, SMPAnimationButtonExtension.AnimationButtonPlay,
            SMPAnimationButtonExtension.AnimationScaleToPlay, SMPAnimationButtonExtension.AnimationButtonBackPlay,
            SMPAnimationButtonExtension.AnimationBobblePlay, SMPAnimationButtonExtension.AnimationZoomButtonPlay,
        };
        foreach (var animate in animations)
        {
            int calls = 0;
            bool moved = false;
            animate(button, () => calls++);
            Assert.Equal(0, calls);
            // Frames run until the callback has fired and the tween has ended, with a cap of 60
            // frames.
            for (int frame = 0; frame < 60 && (calls == 0 || LeanTween.isTweening(button.gameObject)); frame++)
            {
                Scene.Play(Scene.Frame);
                moved |= button.localScale.x > 1.01f || button.anchoredPosition.x > start.x;
            }
            Assert.True(moved);
            Assert.Equal(1, calls);
            // The casts drop z, so only x and y of the scale are compared.
            Assert.Equal((Vector3)new Vector2(1, 1), (Vector3)(Vector2)button.localScale);
            Assert.Equal(start, button.anchoredPosition);
        }
        // Bound is still tweening after 3 seconds, and CancelTween stops it immediately.
        button.Bound();
        Scene.Play(3);
        Assert.True(LeanTween.isTweening(button.gameObject));
        button.CancelTween();
        Assert.False(LeanTween.isTweening(button.gameObject));
    }

    [Fact]
    public void Crowns()
    {
        var item = Scene.Get<SMPFacebookLeaderboardItem>(scene.leaderboard, "item_prefab");
        var crown = item.sp_img.GetComponent<SMPCrown>();
        var images = Scene.Get<Image[]>(crown, "crown");
        // Rank 2 lights the second of the three crown images; rank 4 lights none.
        crown.ShowCrown(2);
        Assert.Equal(new[] { false, true, false }, images.Select(i => i.gameObject.activeSelf));
        crown.ShowCrown(4);
        Assert.DoesNotContain(images, i => i.gameObject.activeSelf);
    }

    [Fact]
    public void CoroutinesFromPlainCode()
    {
        int step = 0;
        IEnumerator Work()
        {
            step = 1;
            yield return new WaitForSeconds(0.1f);
            step = 2;
        }
        // The coroutine runs up to its first yield at once, on a host object named Coroutiner that
        // is removed after the coroutine finishes.
        Coroutiner.StartCoroutine(Work());
        Assert.Equal(1, step);
        Assert.Contains(EngineHost.objects, o => o.name == "Coroutiner");
        Scene.Play(0.2f);
        Assert.Equal(2, step);
        Assert.DoesNotContain(EngineHost.objects, o => o.name == "Coroutiner");
    }

    [Fact]
    public void CollectionHelpers()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c"), gone = new GameObject("gone");
        UnityEngine.Object.Destroy(gone);
        // Destroy takes effect only after a frame, so gone is a destroyed object by the time it is
        // added.
        EngineHost.RunFrame(Scene.Frame);
        var list = new List<GameObject>();
        // AddCheckNull skips null and destroyed objects, and AddCheckContaint skips an object
        // already present. SetValue appends c, and a null list is ignored without throwing.
        list.AddCheckNull(null);
        list.AddCheckNull(gone);
        list.AddCheckNull(a);
        list.AddCheckContaint(a);
        list.AddCheckContaint(b);
        list.SetValue(c);
        ((List<GameObject>)null).SetValue(c);
        Assert.Equal(new[] { a, b, c }, list);
        // Shuffle only reorders, so the sorted names are unchanged.
        list.Shuffle();
        Assert.Equal(new[] { "a", "b", "c" }, list.Select(o => o.name).OrderBy(n => n));

        // Remove returns through rest a copy without the element at index 1.
        new[] { a, b, c }.Remove(1, out GameObject[] rest);
        Assert.Equal(new[] { a, c }, rest);

        var scores = new Dictionary<string, int>();
        scores.ChangeValue("x", 1);
        // ChangeValue overwrites an existing key, and GetValue gives 0 for a missing key or a null
        // dictionary.
        scores.ChangeValue("x", 2);
        Assert.Equal(2, scores.GetValue("x"));
        Assert.Equal(0, scores.GetValue("y"));
        Assert.Equal(0, ((Dictionary<string, int>)null).GetValue("x"));
    }

    [Fact]
    public void PositionHelpers()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        parent.SetPosition(1, 2, 3);
        child.SetPosition(new Vector3(5, 5, 5));
        child.SetPositionZ(9);
        Assert.Equal(new Vector3(5, 5, 9), child.GetPosition());
        // Child world (5,5,9) minus parent (1,2,3) gives local (4,3,6).
        Assert.Equal(new Vector3(4, 3, 6), child.transform.localPosition);
        // The two-argument overload on a RectTransform is read back as a Vector2.
        scene.helpButton.SetPosition(7, 8);
        Assert.Equal(new Vector2(7, 8), scene.helpButton.GetPosition());
    }

    [Fact]
    public void DistinctBy()
    {
        var read = new List<string>();
        IEnumerable<string> Source()
        {
            foreach (var word in new[] { "apple", "avocado", "banana", "cherry", "blueberry" })
            {
                read.Add(word);
                yield return word;
            }
        }
        // DistinctBy is lazy, reading nothing until enumerated. It keeps the first word for each
        // key: apple for a, banana for b and cherry for c, so avocado and blueberry are dropped.
        var distinct = SMPLinqExtension.DistinctBy(Source(), w => w[0]);
        Assert.Empty(read);
        Assert.Equal(new[] { "apple", "banana", "cherry" }, distinct);
    }
}
