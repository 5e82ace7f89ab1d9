/*
 * Shows a crown image for the top three leaderboard ranks. ShowCrown first hides all crowns, then
 * for 1, 2 or 3 it shows crown[0], crown[1] or crown[2]; any other number leaves them all hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMPCrown : MonoBehaviour
{
    [SerializeField]
    private Image[] crown;

    public void ShowCrown(int number)
    {
        DisableCrown();
        switch (number)
        {
            case 1:
                crown[0].gameObject.SetActive(true);
                break;
            case 2:
                crown[1].gameObject.SetActive(true);
                break;
            case 3:
                crown[2].gameObject.SetActive(true);
                break;
        }
    }

    private void DisableCrown()
    {
        foreach (Image crown_img in crown)
        {
            crown_img.gameObject.SetActive(false);
        }
    }
}
