/*
 * Builds the game's scene and prefabs in code for tests and the example. Load makes an inactive
 * root, adds every object under it with Add, and fills private serialized fields through Set by
 * reflection. Only then does it activate the root, so each component's Awake sees its fields
 * already wired. Get reads such fields back, and Play advances the engine in fixed frames.
 */
using System.Reflection;
using Fenvivan.Facebook;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene and prefabs as Unity's scene loader would build them: the objects, with their
/// serialized fields set while the scene is still inactive, then all of them activated at once.
/// </summary>
public class Scene
{
    /// <summary>
    /// One sixtieth of a second: the step Play passes to every frame.
    /// </summary>
    public const float Frame = 1 / 60f;

    public DialogManager dialog;
    public Home home;
    public RectTransform helpButton;
    public SMPLeaderBoradController leaderboardController;
    public SMPFacebookLeaderboard leaderboard;
    public RectTransform backButton;
    public GridLayoutGroup grid;
    public SMPFacebookExchangeCurrency shop;

    public static Scene Load()
    {
        var scene = new Scene();
        var root = new GameObject("Scene");
        root.SetActive(false);
        Add<DTGameSystem>("GameSystem", root);
        Set(Add<MusicController>("Music", root), "menu_clip", new AudioClip { name = "menu" });

        scene.dialog = Add<DialogManager>("Dialog", root);
        var dialogPanel = Add<RectTransform>("DialogPanel", scene.dialog.gameObject).gameObject;
        // Kept inactive so the dialog stays hidden after the root is activated.
        dialogPanel.SetActive(false);
        foreach (var field in new[] { "title_text", "message_text", "yes_label", "no_label", "close_label" })
            Set(scene.dialog, field, Add<Text>(field, dialogPanel));
        Set(scene.dialog, "panel", dialogPanel);

        scene.home = Add<Home>("Home", root);
        scene.helpButton = Add<RectTransform>("HelpButton", scene.home.gameObject);

        var prefabs = new GameObject("Prefabs");
        // This root is never activated within Load, so the leaderboard item built under it stays
        // inactive.
        prefabs.SetActive(false);
        var item = Add<SMPFacebookLeaderboardItem>("Item", prefabs);
        item.sp_img = Add<Image>("Avatar", item.gameObject);
        // Three crown images sit under the avatar and are handed to SMPCrown as one array, in this
        // order.
        var crowns = new[] { Add<Image>("Crown1", item.sp_img.gameObject), Add<Image>("Crown2", item.sp_img.gameObject), Add<Image>("Crown3", item.sp_img.gameObject) };
        Set(item.sp_img.gameObject.AddComponent<SMPCrown>(), "crown", crowns);
        item.rank_num_text = Add<Text>("Rank", item.gameObject);
        item.name_text = Add<Text>("Name", item.gameObject);
        item.score_text = Add<Text>("Score", item.gameObject);

        var panel = Add<Image>("LeaderboardPanel", root).gameObject;
        // The leaderboard panel starts hidden, so its components do not wake when the root is
        // activated.
        panel.SetActive(false);
        scene.leaderboard = panel.AddComponent<SMPFacebookLeaderboard>();
        scene.grid = Add<GridLayoutGroup>("Grid", panel);
        scene.grid.cellSize = new Vector2(600, 100);
        scene.grid.spacing = new Vector2(0, 10);
        scene.grid.padding = new RectOffset { top = 20, bottom = 20 };
        // A width of 600 matches the cell width, and the height starts at 0.
        scene.grid.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 0);
        scene.backButton = Add<RectTransform>("BackButton", panel);
        Set(scene.leaderboard, "item_prefab", item);
        Set(scene.leaderboard, "layout_group", scene.grid);
        Set(scene.leaderboard, "back_button", scene.backButton);

        scene.leaderboardController = Add<SMPLeaderBoradController>("LeaderboardController", root);
        Set(scene.leaderboardController, "panel_leaderborad", panel.GetComponent<RectTransform>());
        Set(scene.leaderboardController, "button_back", scene.backButton);

        scene.shop = Add<SMPFacebookExchangeCurrency>("Shop", root);
        // Activating the root wakes the active objects beneath it, with every field already set.
        root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// A UI object under parent, holding a RectTransform and the component T.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<RectTransform>().SetParent(parent.transform);
        // A RectTransform is already present, so asking for one returns it rather than adding a
        // second.
        return gameObject.GetComponent<T>() ?? gameObject.AddComponent<T>();
    }

    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Sets a serialized field, as the scene loader does.
    /// </summary>
    public static void Set(object target, string field, object value)
    {
        // A misspelled field name makes GetField return null, and SetValue then throws a
        // NullReferenceException.
        target.GetType().GetField(field, Fields).SetValue(target, value);
    }

    /// <summary>
    /// Reads a serialized field, as the editor's inspector shows it.
    /// </summary>
    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, Fields).GetValue(target);
    }

    /// <summary>
    /// Runs frames for that many seconds of game time.
    /// </summary>
    public static void Play(float seconds)
    {
        // For example, Play(0.5f) runs about 30 frames of 1/60 s each, and a zero or negative time
        // runs none.
        for (float time = 0; time < seconds; time += Frame)
            EngineHost.RunFrame(Frame);
    }
}
