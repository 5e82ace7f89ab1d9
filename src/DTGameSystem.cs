using System;
using System.Collections;
using UnityEngine;
using CyneNia.Advertise;

/// <summary>
/// The start of the game. One object in the scene holds it, and it creates the services that
/// the screens reach through Instance.
/// </summary>
public class DTGameSystem : MonoBehaviour
{
    public static DTGameSystem Instance;

    public DTNavigation navigation;
    public DTFacebookService facebookService;
    public DTMopubService admopService;
    public DTHelpManager helpManager;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        navigation = new DTNavigation();
        facebookService = gameObject.AddComponent<DTFacebookService>();
        admopService = gameObject.AddComponent<DTMopubService>();
        helpManager = new DTHelpManager();
    }

    /// <summary>
    /// Lets a button's animation be seen before its action runs. A null action only waits.
    /// </summary>
    public void WaittingForAction(Action action)
    {
        StartCoroutine(WaitAndRun(action));
    }

    IEnumerator WaitAndRun(Action action)
    {
        yield return new WaitForSeconds(0.1f);
        if (action != null)
            action();
    }
}
