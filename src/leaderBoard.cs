/*
 * Shows and submits leaderboard scores through UM_GameServiceManager. Unless services are switched
 * off, init requests the top 30 all-time global scores. HandleScoresListLoaded receives the
 * result, sorts it by score and writes it into this object's child rows, with the first row
 * holding the local player's name and star total. submitScore sends a score only when it beats the
 * player's stored one. Both handlers detach themselves from their static event when they run, so
 * each request is handled once.
 */
using UnityEngine;
using UnionAssets.FLE;
using SA.Common.Pattern;
using System;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;

public class LeaderBoard : MonoBehaviour {
    public static string leaderBoard_Id = "LEADERBOARD_ID";

    
    public void init()
    {
        if (Setting.isServiceOff)
            return;

        if (Application.platform == RuntimePlatform.Android)
        {
            leaderBoard_Id = "LEADERBOARD_ID";
        }

        showLeaderBoard();
    }

    public void showLeaderBoard()
    {
        UM_GameServiceManager.Instance.LoadTopScores(LeaderBoard.leaderBoard_Id, 30, UM_TimeSpan.ALLTIME, UM_CollectionType.GLOBAL);
        UM_GameServiceManager.ActionScoresListLoaded += HandleScoresListLoaded;
    }

    private void HandleScoresListLoaded(UM_LeaderboardResult res)
    {
        UM_GameServiceManager.ActionScoresListLoaded -= HandleScoresListLoaded;

        if (res.IsSucceeded)
        {
            Debug.Log("succcedd");
            if(this.gameObject.activeSelf)
            {
                List<UM_Score> scoresList = res.Leaderboard.GetScoresList(UM_TimeSpan.ALLTIME, UM_CollectionType.GLOBAL);
                List<PlayerInfo> listInfo = new List<PlayerInfo>();

                for(int i=0;i<scoresList.Count;i++)
                {
                    PlayerInfo info = new PlayerInfo();
                    info.name = scoresList[i].Player.Name;
                    // LongScore is cast to int for sorting and display.
                    info.point = (int)scoresList[i].LongScore;
                    info.player = scoresList[i].Player;
                    listInfo.Add(info);
                }
                Debug.Log("lent= " + scoresList.Count);
                // Sorts by point, highest first, because the display rows follow list order.
                listInfo.Sort((PlayerInfo x, PlayerInfo y) => { return y.point.CompareTo(x.point); });
                // Rows 0 to 20 are children of this object, each with a name Text at child 0 and a
                // score Text at child 1. Rows past the score count are skipped and keep their old
                // text: with 5 scores, only rows 1 to 5 are filled.
                for (int j = 0; j < 21; j++)
                {
                    if (j > scoresList.Count)
                        continue;
                    UnityEngine.UI.Text namePl = this.transform.GetChild(j).GetChild(0).GetComponent<UnityEngine.UI.Text>();
                    UnityEngine.UI.Text scorePl = this.transform.GetChild(j).GetChild(1).GetComponent<UnityEngine.UI.Text>();
                    // Row 0 shows the local player, with a fallback label when the name is null or
                    // empty. Its value comes from MainUI.getTotalStar, not from a leaderboard
                    // entry.
                    if (j == 0)
                    {
                        string pname = UM_GameServiceManager.Instance.Player.Name;
                        if (pname == null || pname == string.Empty)
                        {
                            pname = "Your score";
                        }
                        namePl.text = pname;
                        scorePl.text = MainUI.getTotalStar() + string.Empty;
                    }
                    else
                    {

                        // Row j shows sorted entry j-1, and negative points display as 0.
                        namePl.text = listInfo[j - 1].name;
                        long s = listInfo[j - 1].point;
                        if (s < 0)
                            s = 0;
                        scorePl.text = s + string.Empty;
                    }
                }
            }
            
        }
    }

    public static void submitScore(long score)
    {
        // Zero or negative scores are never sent.
        if (score <= 0)
            return;
            Debug.Log("submist score= " + score + " id= " + leaderBoard_Id);
        if (UM_GameServiceManager.HasInstance)
        {
            // User is Authenticated

            if (UM_GameServiceManager.Instance.IsConnected)
            {
                UM_Score s = UM_GameServiceManager.Instance.GetCurrentPlayerScore(leaderBoard_Id, UM_TimeSpan.ALLTIME, UM_CollectionType.GLOBAL);
                if (s != null)
                {
                    // A stored score of 0 never blocks submission; otherwise the new score must
                    // exceed the stored one. With 500 stored, 400 and 500 are skipped and 600 is
                    // sent.
                    long scoreround = s.LongScore;
                    if(scoreround!=0&& scoreround>=score)
                    {
                        Debug.Log("dont need submit ");
                        return;
                    }
                }
                Debug.Log("submist ok ");
                UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
                UM_GameServiceManager.Instance.SubmitScore(leaderBoard_Id, score, 0);
            }
        }
    }

    private static void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        // Detaches first, so this handler responds to a single submission.
        UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;

        if (res.IsSucceeded)
        {
            Debug.Log("Score submission ok ");
        }
        else
        {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }
}
