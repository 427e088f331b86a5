/*
 * Shows two Facebook-related leaderboards on tabs: a friends list read from the Facebook Graph API
 * scores of this app, and a general rating read from the game server. Each tab loads its data the
 * first time it is shown. The response becomes a list of FacebookUser, a coroutine loads their
 * pictures, and one row per user is cloned from a hidden template into a grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FBRatingDialog : DialogBase
{
    /// <summary>
    /// friends is the first member, so it is the default value of currentTab and Init opens the
    /// friends tab.
    /// </summary>
    enum EFBTab
    {
        friends,
        rating
    }

    List<FacebookUser> friends = new List<FacebookUser>();
    List<FacebookUser> rating = new List<FacebookUser>();

    public UIGrid friendGrid;
    public FacebookFriendItem friendBlank;
    public UIButton friendsTab;
    bool friendsInited = false;
    public Transform friendsGroup;

    [Space(5)]
    public UIGrid ratingGrid;
    public FacebookFriendItem ratingBlank;
    public UIButton ratingTab;
    bool ratingInited = false;
    public Transform ratingGroup;

    EFBTab currentTab;

    public override EDialogType GetDialogType()
    {
        return EDialogType.FBRatingDialog;
    }

    public override void Init(Dictionary<string, object> parameters)
    {
        SetTabState();
    }

    /// <summary>
    /// The active tab gets a yellow label and a disabled button, so it cannot be clicked again.
    /// Only its group is shown. Data is requested only while the tab's inited flag is false.
    /// </summary>
    void SetTabState()
    {
        switch (currentTab)
        {
            case EFBTab.friends:
                friendsTab.GetComponentInChildren<UILabel>().color = Color.yellow;
                ratingTab.GetComponentInChildren<UILabel>().color = Color.white;
                friendsTab.isEnabled = false;
                ratingTab.isEnabled = true;
                friendsGroup.gameObject.SetActive(true);
                ratingGroup.gameObject.SetActive(false);
                // friendsInited is set only after a successful response, so a failed request is
                // sent again the next time this tab is selected.
                if (!friendsInited)
                {
                    InitFBFriends();
                }
                break;

            case EFBTab.rating:
                friendsTab.GetComponentInChildren<UILabel>().color = Color.white;
                ratingTab.GetComponentInChildren<UILabel>().color = Color.yellow;
                friendsTab.isEnabled = true;
                ratingTab.isEnabled = false;
                friendsGroup.gameObject.SetActive(false);
                ratingGroup.gameObject.SetActive(true);
                if (!ratingInited)
                {
                    InitFBRating();
                }
                break;
        }
    }

    public void OnFriendsClick()
    {
        currentTab = EFBTab.friends;
        SetTabState();
    }

    public void OnRatingClick()
    {
        currentTab = EFBTab.rating;
        SetTabState();
    }

    void InitFBFriends()
    {
        // Graph API GET on the app's scores edge, asking only for the user and score fields of
        // each entry.
        Facebook.Unity.FB.API(Facebook.Unity.FB.AppId + "/scores?fields=user,score",
            Facebook.Unity.HttpMethod.GET, OnGetFriends);
    }

    /// <summary>
    /// On an error nothing is filled and the flag stays false.
    /// </summary>
    void OnGetFriends(Facebook.Unity.IResult res)
    {
        if (string.IsNullOrEmpty(res.Error))
        {
            JSON json = new JSON(res.RawResult);
            JSON[] jsons = json.ToArray<JSON>("data");

            friends = new List<FacebookUser>();
            for (int i = 0; i < jsons.Length; i++)
            {
                FacebookUser user = new FacebookUser(jsons[i], FacebookUser.EFBSource.fb);
                // index is the 1-based position in the response order: the first entry gets 1.
                user.index = i + 1;
                friends.Add(user);
            }

            // The coroutine runs alongside FillFriends. It loads one picture at a time and waits
            // for each.
            StartCoroutine(LoadNextImageFriend());
            FillFriends();
            friendsInited = true;
        }
    }

    /// <summary>
    /// Starts each user's image load and polls imgIsLoaded every 0.01 s before moving to the next
    /// user, so pictures arrive in list order.
    /// </summary>
    IEnumerator LoadNextImageFriend()
    {
        foreach (FacebookUser user in friends)
        {
            user.LoadImage(null);
            while (!user.imgIsLoaded)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    void FillFriends()
    {
        foreach (FacebookUser user in friends)
        {
            // Each row is a clone of the template put under the template's parent (the grid). Its
            // local position and scale are reset after reparenting.
            GameObject item = GameObject.Instantiate(friendBlank.gameObject);
            item.transform.parent = friendBlank.transform.parent;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.GetComponent<FacebookFriendItem>().Init(user);
        }
        // The template is moved out from under the grid and hidden so the grid repositions only
        // the cloned rows.
        friendBlank.transform.parent = this.transform;
        friendBlank.gameObject.SetActive(false);
        friendGrid.repositionNow = true;
    }

    void InitFBRating()
    {
        GameServer.current.Request("score/general", "POST", OnGetRating);
    }

    /// <summary>
    /// A failed request returns before ratingInited is set, so the rating is requested again on the
    /// next switch to this tab.
    /// </summary>
    void OnGetRating(RequestData req)
    {
        if (!req.isSuccess)
        {
            return;
        }

        JSON json = req.Result;

        // A successful response without score_table shows no rows but still marks the tab as
        // loaded.
        if (json.fields.ContainsKey("score_table"))
        {
            JSON[] jsons = json.ToArray<JSON>("score_table");

            rating = new List<FacebookUser>();
            for (int i = 0; i < jsons.Length; i++)
            {
                // Rating entries come from the server source and, unlike friends, get no index.
                rating.Add(new FacebookUser(jsons[i], FacebookUser.EFBSource.server));
            }

            StartCoroutine(LoadNextImageRating());
            FillRating();
        }
        ratingInited = true;
    }

    IEnumerator LoadNextImageRating()
    {
        foreach (FacebookUser user in rating)
        {
            user.LoadImage(null);
            while (!user.imgIsLoaded)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    void FillRating()
    {
        foreach (FacebookUser user in rating)
        {
            GameObject item = GameObject.Instantiate(ratingBlank.gameObject);
            item.transform.parent = ratingBlank.transform.parent;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.GetComponent<FacebookFriendItem>().Init(user);
        }
        ratingBlank.transform.parent = this.transform;
        ratingBlank.gameObject.SetActive(false);
        ratingGrid.repositionNow = true;
    }

    public override bool OnBackPress()
    {
        HideDialog();
        return false;
    }

    /// <summary>
    /// Invitations are delegated to FacebookManager. This dialog does not refresh its lists
    /// afterwards.
    /// </summary>
    public void InviteMoreFriends()
    {
        FacebookManager.current.Invite();
    }
}
