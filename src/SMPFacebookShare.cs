/*
 * Opens Facebook's share dialog for a fixed link, title and description; the result callback has
 * an empty body.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class SMPFacebookShare
{
    public void ShareLink()
    {
        FB.ShareLink(new Uri ("http://www.games.example/app/1word/"), "Triangle", "Please play with Triangle !", null, PostCallBack);
    }

    void PostCallBack (Facebook.Unity.IShareResult result)
    { 
      
    }


}
