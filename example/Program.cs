// Plays the engine's part for the game: builds the scene, runs its frames, and between them does
// what a player does. Everything printed is read from the game's objects.
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Fenvivan.Facebook;
using GoogleMobileAds.Api;
using Newtonsoft.Json.Linq;
using UnityEngine;

// FB.API reads FB.Graph on every call, so the Graph has to be loaded before the scene is built.
// The first command-line argument, when given, replaces the default file.
FB.Graph = JObject.Parse(File.ReadAllText(args.Length > 0 ? args[0] : "example/facebook.json"));
var scene = Scene.Load();
// BannerView.LoadAd and InterstitialAd.LoadAd take effect only on the next engine frame, so frames
// must run before the banner can report IsShowing.
Scene.Play(0.5f);
var ads = DTGameSystem.Instance.admopService;
Console.WriteLine("Home: banner showing " + Scene.Get<BannerView>(ads, "bannerView").IsShowing
    + ", interstitial requests " + ads.interstialCountToShow
    + ", music playing " + MusicController.Music.GetComponent<AudioSource>().isPlaying);

// The leaderboard asks for each permission in turn: the first opening for user_friends, the second for publish_actions.
for (int opening = 1; opening <= 2; opening++)
{
    scene.leaderboardController.ShowLeaderBoard();
    Console.WriteLine("Dialog: " + Scene.Get<UnityEngine.UI.Text>(scene.dialog, "title_text").text + " / " + Scene.Get<UnityEngine.UI.Text>(scene.dialog, "message_text").text);
    // OnYes hides the dialog and then answers true to the callback stored by the last
    // ShowSelectDialog.
    scene.dialog.OnYes();
    Scene.Play(0.5f);
    Console.WriteLine("Leaderboard, opening " + opening + ", state " + DTGameSystem.Instance.navigation._gameState + ":");
    foreach (Transform row in scene.grid.transform)
    {
        var item = row.GetComponent<SMPFacebookLeaderboardItem>();
        // FindIndex gives -1 when no crown image is active, so crown becomes 0 and is left out of
        // the line; an active first crown image gives crown 1.
        var crown = Scene.Get<UnityEngine.UI.Image[]>(item.sp_img.GetComponent<SMPCrown>(), "crown").ToList().FindIndex(c => c.gameObject.activeSelf) + 1;
        Console.WriteLine("  " + item.rank_num_text.text + ". " + item.name_text.text + " " + item.score_text.text
            + (crown > 0 ? ", crown " + crown : "") + (item.sp_img.sprite != null ? ", avatar" : ""));
    }
    scene.leaderboard.BackFromLeaderBoard(scene.backButton);
    Scene.Play(1);
    Console.WriteLine("Back: state " + DTGameSystem.Instance.navigation._gameState + ", panel shown " + scene.leaderboard.gameObject.activeSelf);
}

scene.home.NeedHelp(scene.helpButton);
Scene.Play(1);
Console.WriteLine("Help: " + EngineHost.OpenedURLs.Last());

new SMPFacebookShare().ShareLink();
Console.WriteLine("Share: " + FB.Shared);
new SMPGetLanguageFromFacebook().GetLanguage((language, found) => Console.WriteLine("Language: " + language + " " + found));
scene.shop.Initialize();
foreach (var pack in new[] { "pack_small", "pack_medium", "pack_large" })
    Console.WriteLine("Price of " + pack + ": " + scene.shop.GetPriceByName(pack));

// A pressed key counts as down only during the next RunFrame and is cleared at its end, so a frame
// has to run for Update to see Escape.
EngineHost.PressKey(KeyCode.Escape);
Scene.Play(Scene.Frame);
Console.WriteLine("Escape: " + Scene.Get<UnityEngine.UI.Text>(scene.dialog, "message_text").text);
scene.dialog.OnYes();
Scene.Play(Scene.Frame);
Console.WriteLine("Quit: " + EngineHost.HasQuit);
// The exit code is 0 only when Application.Quit was called.
return EngineHost.HasQuit ? 0 : 1;
