/*
 * References to one leaderboard row's picture, sprite renderer, rank, name and score, filled in by
 * SMPFacebookLeaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

    namespace Fenvivan.Facebook
{
    public class SMPFacebookLeaderboardItem : MonoBehaviour
    {
        public Image sp_img;
        public SpriteRenderer sp_renderer;
        public Text rank_num_text;
        public Text name_text;
        public Text score_text;
    }
}
