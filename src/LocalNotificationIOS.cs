/*
 * Declares an empty class that imports the Unity iOS namespace.
 */
using UnityEngine.iOS;
using UnityEngine;


public class LocalNotificationIOS
{
}
