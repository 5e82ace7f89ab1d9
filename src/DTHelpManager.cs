using System;
using UnityEngine;

/// <summary>
/// Opens the player's mail app with a help mail to the game's support address.
/// </summary>
public class DTHelpManager
{
    public string address = "help@games.example";
    public string subject = "Help";
    public string body = "Please tell us what happened:";

    public void SendMail()
    {
        Application.OpenURL("mailto:" + address + "?subject=" + Uri.EscapeDataString(subject) + "&body=" + Uri.EscapeDataString(body));
    }
}
