/*
 * Fills a Facebook friends leaderboard panel each time it is enabled. OnEnable marks the
 * leaderboard screen state and calls LoadFriendList, which checks the friends and publish
 * permissions and asks the user, through a dialog and then the service, for one that is missing.
 * After that the service fetches friends' scores, PerformComplete sorts them high to low, and
 * GenerateItem rebuilds one row per friend under the grid. A failed fetch triggers a login and
 * restarts the permission check, while refusals and failures end in NotAvailableLoadFriend. The
 * back button and Escape both set the home screen state and hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;


namespace Fenvivan.Facebook
{
	public class SMPFacebookLeaderboard : MonoBehaviour
	{
		[SerializeField]
		private SMPFacebookLeaderboardItem item_prefab;
		[SerializeField]
		private GridLayoutGroup layout_group;
		[SerializeField]
		private RectTransform back_button;
		DTFacebookService facebookService;
		bool is_request_permission;


		/// <summary>
		/// Runs on every enable, so reopening the panel refetches and rebuilds the list. The
		/// background color comes from Helper.GetColor.
		/// </summary>
		private void OnEnable()
		{
			DTGameSystem.Instance.navigation._gameState = GAMESTATE.LEADER_BOARD_SCREEN;
            this.GetComponent<Image>().color = Helper.GetColor();
			facebookService = DTGameSystem.Instance.facebookService;
			LoadFriendList();
		}

		/// <summary>
		/// Without the friends permission it asks for that one first, and on success fetches
		/// straight away without checking the publish permission. With friends held but not
		/// publish, it asks for publish instead.
		/// </summary>
		private void LoadFriendList()
		{
                 
			if (facebookService.ContainsPermission(DTFacebookService.USER_FRIENDS_PERMISSION))
			{
                if (facebookService.ContainsPermission(DTFacebookService.PUBLISH_ACTIONS_PERMISSION))
                {   
                    RequestFriendPerformFetch();
				}
				else
				{
                    ShowWithDialogConfirmRequest("friend public permission", delegate
					{
                        facebookService.PerformRequestPublishPermission(delegate(DTFacebookResult p_rusult)
						{
                            if (p_rusult.IsSuccessful)
                            {
                                RequestFriendPerformFetch();
                            }
                            else
                            {
                                NotAvailableLoadFriend();
                            }
						});
					});
				}
			}
			else
			{
                ShowWithDialogConfirmRequest("friend public permission", delegate
				{
                    facebookService.PerformRequestUserFriendsPermission(delegate(DTFacebookResult fbResult)
					{
						if (fbResult.IsSuccessful)
						{
							RequestFriendPerformFetch();
						}
						else
						{
							NotAvailableLoadFriend();
						}
					});
				});
			}
		}

        /// <summary>
        /// Shows a two-button dialog with fixed Khmer labels and text. Confirming runs
        /// confirmAction if one is given, and declining goes to NotAvailableLoadFriend.
        /// </summary>
        private void ShowWithDialogConfirmRequest(string message, System.Action confirmAction)
        {
            DialogManager.Instance.SetLabel("យល់ព្រម", "មិនយល់ព្រម", "យល់ព្រម");
            DialogManager.Instance.ShowSelectDialog(string.Format("លោតម៉េចទាន់"+"\u200B"+"!"), string.Format("សូមផ្ដល់សិទ្ធសំរាប់"+"\u200B"+" ទៅយកព័តមានពីមិត្ដរបស់អ្នក ?"), delegate(bool ok) 
			{
                if (ok) {
                    if (confirmAction != null) {
                        confirmAction.Invoke();
                    }
                }
                else {
                    NotAvailableLoadFriend();
                }
			});
        }

		void RequestFriendPerformFetch()
		{
            facebookService.PerformFetchUserFriendsScore(new DTFacebookDelegate(PerformComplete));
		}

		/// <summary>
		/// On failure this logs in again, and if the login succeeds it repeats LoadFriendList, so
		/// the permission checks and the fetch run again from the top.
		/// </summary>
		void PerformComplete(DTFacebookResult result)
		{
            if (result.IsSuccessful)
            {
                var user_friendRank = result.UserFriens.OrderByDescending(e => e.score).ToList();
                GenerateItem(user_friendRank);
            }
            else
            {
                facebookService.PerformFacebookLogin(delegate(DTFacebookResult re_try_result) 
                {
                    if (re_try_result.IsSuccessful)
                    {
                        LoadFriendList();
                    }
                    else
                    {
                        NotAvailableLoadFriend();
                    }
                });               
            }
           
        }


		/// <summary>
		/// A null list ends in NotAvailableLoadFriend, and an empty list still clears the old rows.
		/// Old rows are destroyed before new ones are added, although Unity removes them from the
		/// hierarchy only at the end of the frame.
		/// </summary>
		private void GenerateItem(IList<DTFacebookUser> users)
		{
			if (users == null)
			{
				NotAvailableLoadFriend();
				return;
			}
            is_request_permission = true;
			int count = users.Count;
			var t = layout_group.transform;
			foreach (Transform c in t)
			{
				Destroy(c.gameObject);
			}
			if (count == 0)
				return;
			var rt = layout_group.GetComponent<RectTransform>();
			// Sizes the content to fit every row: 5 users with a cell height of 100, spacing of 10
			// and padding of 20 at the top and bottom give 5 * 110 + 40 = 590.
			var height = (count) * (layout_group.cellSize.y + layout_group.spacing.y) + layout_group.padding.bottom + layout_group.padding.top;
			rt.sizeDelta = new Vector2(rt.rect.width, height);

			for (int i = 0; i < count; i++)
			{
				var instance = Instantiate(item_prefab);
				// Rank is 1-based and follows the sorted order, and SMPCrown marks only ranks 1 to
				// 3.
				instance.rank_num_text.text = (i + 1).ToString();
				instance.sp_img.GetComponent<SMPCrown>().ShowCrown(i+1);

				// Names longer than 20 characters are cut: a 25-character name shows its first 20
				// characters followed by " ...".
				if (users[i].userName.ToCharArray().Length <= 20)
					instance.name_text.text = users[i].userName;
				else
					instance.name_text.text = users[i].userName.Substring(0, 20) + " ...";


				float highScore = users[i].score;
				if (highScore > 1)
					instance.score_text.text = highScore.ToString();
				else
					instance.score_text.text = highScore.ToString();



                // Passes the friend's id and the row's image to the service, which fills in the
                // profile picture.
                facebookService.LoadProfileByURL(users[i].userId, string.Empty, instance.sp_img);
				var item_trans = instance.transform;
				instance.name = "Item" + (i + 1);
				// Parenting to the grid lets the layout place the row, and the scale is set back
				// to one after reparenting.
				item_trans.SetParent(t);
				item_trans.localScale = Vector3.one;
			}
		}

		private void NotAvailableLoadFriend()
		{
			is_request_permission = true;
		}

		/// <summary>
		/// The state change and the hiding run in the callback handed to the bobble animation.
		/// </summary>
		public void BackFromLeaderBoard(RectTransform button)
		{
			button.AnimationBobblePlay(delegate() 
                {
                DTGameSystem.Instance.navigation._gameState = GAMESTATE.HOME_SCREEN;
                gameObject.SetActive(false);  
			});			
		}

		/// <summary>
		/// Escape acts only while the state is still the leaderboard screen, and it reuses the back
		/// button's animation.
		/// </summary>
		public void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (DTGameSystem.Instance.navigation._gameState == GAMESTATE.LEADER_BOARD_SCREEN)
                    back_button.AnimationBobblePlay(delegate()
                    {
                        DTGameSystem.Instance.navigation._gameState = GAMESTATE.HOME_SCREEN;
                        gameObject.SetActive(false); 
                    });
			}
		}

	}
}
