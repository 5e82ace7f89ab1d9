using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One confirm dialog for the whole game. The yes button answers true; no and close answer false.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public static DialogManager Instance;

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Text title_text;
    [SerializeField]
    private Text message_text;
    [SerializeField]
    private Text yes_label;
    [SerializeField]
    private Text no_label;
    [SerializeField]
    private Text close_label;
    private Action<bool> callBack;

    void Awake()
    {
        Instance = this;
    }

    public void SetLabel(string yes, string no, string close)
    {
        yes_label.text = yes;
        no_label.text = no;
        close_label.text = close;
    }

    public void ShowSelectDialog(string title, string message, Action<bool> callBack)
    {
        title_text.text = title;
        message_text.text = message;
        this.callBack = callBack;
        panel.SetActive(true);
    }

    public void OnYes()
    {
        Answer(true);
    }

    public void OnNo()
    {
        Answer(false);
    }

    public void OnClose()
    {
        Answer(false);
    }

    /// <summary>
    /// The panel is hidden first, so the callback may show the dialog again.
    /// </summary>
    private void Answer(bool ok)
    {
        panel.SetActive(false);
        if (callBack != null)
            callBack(ok);
    }
}
