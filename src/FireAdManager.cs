/*
 * Keeps one persistent manager that connects to Firebase, writes and reads per-stage leaderboards,
 * and picks which ad to show. Each score is stored as JSON under Leader/Stage{n}/{userId} with the
 * score negated in rank, so an ascending query on rank returns the best scores first. GetLadder
 * either queries the database or reuses one of six cached lists, then hands the list to
 * ButtonsLadder. Which cache is used depends on the stage and on whether more than 55 entries were
 * asked for. When the player is not on the fetched page, GetMyRank looks for their position. The
 * ad methods choose between interstitial and video ads by a ratio of shown counts, then update
 * player counters and log analytics events.
 */
using Firebase;
using Firebase.Unity.Editor;
using System;
using Firebase.Database;
using Firebase.Analytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Analytics;

namespace Player
{
    public class FireAdManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake that finds it empty, so later copies never replace it.
        /// </summary>
        public static FireAdManager Instance { get; set; }

        /// <summary>
        /// Assigned only in InitializeFirebase, so the writing methods that go through db need
        /// Firebase setup to have finished first.
        /// </summary>
        public FirebaseDatabase db;
        /// <summary>
        /// The list being built or shown by the current ladder request; CompleteLadderList and
        /// LadderOff share it with the caches by reference.
        /// </summary>
        public List<PlayerScore> scoreList;
        /// <summary>
        /// Ladder caches: s1, s2 and s3 belong to stages 0, 1 and 2, and the 500 lists hold
        /// requests for more than 55 entries while the 50 lists hold the rest. An empty cache means
        /// NewSearch will query the database again.
        /// </summary>
        public List<PlayerScore> top50s1, top500s1, top50s2, top500s2, top50s3, top500s3;
        public bool loading = false;
        public bool findRank = false;
        public int lastLadder0, lastLadder1, lastLadder2;
        public PlayerScore score;
        /// <summary>
        /// Target ratio of interstitial shows to video shows used by MediationInterstitial.
        /// </summary>
        private int relAdmobUnity = 5;

        /// <summary>
        /// Starts as unavailable and is updated by Start from the Firebase dependency check.
        /// </summary>
        private Firebase.DependencyStatus dependencyStatus =
        Firebase.DependencyStatus.UnavailableOther;

        void Awake()
        {
            // The object survives scene loads so the same manager and its caches serve every
            // scene.
            DontDestroyOnLoad(gameObject);
            if (Instance == null)
                Instance = this;
        }

        void Start()
        {
            // Caches start empty so the first GetLadder for each stage and size goes to the
            // database.
            top500s1 = new List<PlayerScore>();
            top50s1 = new List<PlayerScore>();

            top500s2 = new List<PlayerScore>();
            top50s2 = new List<PlayerScore>();

            top500s3 = new List<PlayerScore>();
            top50s3 = new List<PlayerScore>();

            dependencyStatus = FirebaseApp.CheckDependencies();
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {
                // Initialization waits for the dependency fix to finish and is skipped, with an
                // error logged, if dependencies are still missing afterwards.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        Debug.LogError(
                            "Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else
            {
                InitializeFirebase();
            }
        }

        public void OnlineList()
        {
            // An empty or null name would address the WhoIsOnline node itself, so nothing is
            // written then.
            if (Game.current.player.userName != string.Empty && Game.current.player.userName != null)
            {
                db.GetReference("WhoIsOnline").
                    Child(Game.current.player.userName).SetValueAsync(string.Empty);
                // The removal is registered with the server, so the presence entry is deleted when
                // this client disconnects, not when this line runs.
                db.GetReference("WhoIsOnline").
                    Child(Game.current.player.userName).OnDisconnect().RemoveValue();
            }

        }

        public void OnApplicationQuit()
        {
            LogEvent("ExitGame");
        }

        private void InitializeFirebase()
        {

            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
            FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example");
            db = FirebaseDatabase.DefaultInstance;

        }

        /// <summary>
        /// Emptying every cache makes the next GetLadder for any stage and size fetch fresh data.
        /// </summary>
        public void ClearLadderList()
        {
            top500s1 = new List<PlayerScore>();
            top50s1 = new List<PlayerScore>();

            top500s2 = new List<PlayerScore>();
            top50s2 = new List<PlayerScore>();

            top500s3 = new List<PlayerScore>();
            top50s3 = new List<PlayerScore>();
        }

        public void AddLadder(int stage)
        {
            if (Game.current.player.userId != string.Empty)
            {
                // The score is negated so that an ascending rank order lists higher scores first,
                // for example 120 becomes -120 and sorts before -80.
                var score = new PlayerScore(-Game.current.player.highScoreLevel[stage],
                    Game.current.player.userName);
                string json = JsonUtility.ToJson(score);

                // Keyed by userId, so a new write replaces the player's previous entry for that
                // stage.
                db.RootReference.Child("Leader").Child("Stage" + stage).
                    Child(Game.current.player.userId).SetRawJsonValueAsync(json);
            }

        }

        public void AddMesage(string message)
        {
            if (Game.current.player.userId != string.Empty)
            {
                // Push on the Leader reference is used only to make a new unique key; nothing is
                // written under Leader, and the message is stored under Message/{userId}/{key}.
                db.RootReference.Child("Message").
                    Child(Game.current.player.userId).
                    Child(db.RootReference.Child("Leader").Push().Key).
                    SetValueAsync(message);
            }

        }


        public void AddLadder(int stage, bool random)
        {
            // Random.Range with ints excludes the upper bound, so the entry gets a score from 2 to
            // 114, stored as -2 to -114.
            var score = new PlayerScore(-UnityEngine.Random.Range(2, 115),
                ButtonsLevel.Instance.NewUserName());
            string json = JsonUtility.ToJson(score);

            db.RootReference.Child("Leader").Child("Stage" + stage).
                Child(ButtonsLevel.Instance.NewUserId()).SetRawJsonValueAsync(json);
        }

        public void RemoveLadder(int stage)
        {

            // Writing null deletes the player's entry for that stage.
            db.RootReference.Child("Leader").Child("Stage" + stage).
                Child(Game.current.player.userId).SetValueAsync(null);
        }

        public void ChangeName(string newName)
        {
            // Entries are keyed by userId and carry the name only in their value, so all three are
            // deleted and rewritten to show the new name.
            RemoveLadder(0);
            RemoveLadder(1);
            RemoveLadder(2);
            Game.current.player.userName = newName;
            SaveLoad.Save();

            // Only stages with a positive high score are written back, so stages never scored stay
            // off the ladder.
            if (Game.current.player.highScoreLevel[0] > 0)
            {
                AddLadder(0);
            }

            if (Game.current.player.highScoreLevel[1] > 0)
            {
                AddLadder(1);
            }

            if (Game.current.player.highScoreLevel[2] > 0)
            {
                AddLadder(2);
            }
        }

        public void GetLadder(int stage, int quant)
        {

            // A filled cache for this stage and size skips the network and is shown from
            // LadderOff.
            if (NewSearch(stage, quant))
            {
                int i = 0;
                findRank = false;
                // A fresh list is created so the cache filled by an earlier request is not changed
                // by this fetch.
                scoreList = new List<PlayerScore>();
                ButtonsLadder.Instance.loading = true;

                FirebaseDatabase.DefaultInstance.
                    RootReference.Child("Leader").Child("Stage" + stage).
                    OrderByChild("rank").LimitToFirst(quant)
                    .GetValueAsync().ContinueWith(task =>
                {
                    // On a failed query the loading flag is cleared but nothing is cached or
                    // shown.
                    if (task.IsFaulted)
                    {
                        ButtonsLadder.Instance.loading = false;
                    }
                    else if (task.IsCompleted)
                    {
                        DataSnapshot snapshot = task.Result;

                        Debug.Log(snapshot.ChildrenCount);
                        foreach (DataSnapshot childSnapshot in snapshot.Children)
                        {
                            // Position counts from 1 in ascending rank order, so the player's
                            // index here is their ladder rank.
                            i++;
                            if (childSnapshot.Key == Game.current.player.userId)
                            {
                                ButtonsLadder.Instance.rank = i;
                                findRank = true;
                            }
                            score = JsonUtility.FromJson<PlayerScore>(childSnapshot.GetRawJsonValue());
                            scoreList.Add(score);
                        }
                        if (!findRank)
                        {
                            // The player was not in the first quant entries, so a wider query
                            // looks for their rank before the list is cached and shown.
                            GetMyRank(stage, quant);
                        }
                        else
                        {
                            CompleteLadderList(stage, quant);
                            ButtonsLadder.Instance.FillLadder(stage, quant, scoreList);
                            ButtonsLadder.Instance.loading = false;
                        }
                    }


                });
            }
            else
            {
                LadderOff(stage, quant);
                ButtonsLadder.Instance.FillLadder(stage, quant, scoreList);
                ButtonsLadder.Instance.loading = false;
            }
        }

        /// <summary>
        /// Counts through up to 2000 entries in rank order to find the player's position; if they
        /// are not among them, ButtonsLadder.rank keeps its earlier value. The page already held in
        /// scoreList is then cached and shown.
        /// </summary>
        public void GetMyRank(int stage, int quant)
        {
            int i = 0;

            FirebaseDatabase.DefaultInstance.
                RootReference.Child("Leader").Child("Stage" + stage).
                OrderByChild("rank").LimitToFirst(2000)
                .GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    // The page is already fetched, so it is shown and cached without a new rank.
                    CompleteLadderList(stage, quant);
                    ButtonsLadder.Instance.FillLadder(stage, quant, scoreList);
                    ButtonsLadder.Instance.loading = false;
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;

                    foreach (DataSnapshot childSnapshot in snapshot.Children)
                    {
                        i++;
                        if (childSnapshot.Key == Game.current.player.userId)
                        {
                            ButtonsLadder.Instance.rank = i;
                            findRank = true;
                        }

                    }
                    CompleteLadderList(stage, quant);
                    ButtonsLadder.Instance.FillLadder(stage, quant, scoreList);
                    ButtonsLadder.Instance.loading = false;
                }
            });
        }

        /// <summary>
        /// Returns false only when the cache for this stage and size already holds entries; any
        /// stage outside 0 to 2 always returns true.
        /// </summary>
        public bool NewSearch(int stage, int quant)
        {
            if (stage == 0)
            {
                // More than 55 entries selects the large cache, so requests for 50 and 500 entries
                // are kept apart.
                if (quant > 55)
                {
                    if (top500s1.Count > 0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (top50s1.Count > 0)
                    {
                        return false;
                    }
                }
            }
            else if (stage == 1)
            {
                if (quant > 55)
                {
                    if (top500s2.Count > 0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (top50s2.Count > 0)
                    {
                        return false;
                    }
                }
            }
            else if (stage == 2)
            {
                if (quant > 55)
                {
                    if (top500s3.Count > 0)
                    {
                        return false;
                    }
                }
                else
                {
                    if (top50s3.Count > 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Points scoreList at the cache for this stage and size, then updates the player's own
        /// entry in it with their current high score. For a stage outside 0 to 2, scoreList is left
        /// unchanged.
        /// </summary>
        public void LadderOff(int stage, int quant)
        {
            if (stage == 0)
            {
                if (quant > 55)
                {
                    scoreList = top500s1;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[0]);
                }
                else
                {
                    scoreList = top50s1;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[0]);
                }
            }
            else if (stage == 1)
            {
                if (quant > 55)
                {
                    scoreList = top500s2;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[1]);
                }
                else
                {
                    scoreList = top50s2;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[1]);
                }
            }
            else if (stage == 2)
            {
                if (quant > 55)
                {
                    scoreList = top500s3;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[2]);
                }
                else
                {
                    scoreList = top50s3;
                    AddOfflineList(scoreList, Game.current.player.highScoreLevel[2]);
                }
            }
        }

        /// <summary>
        /// Works on the cached list itself, because LadderOff assigns the cache to scoreList by
        /// reference, so these edits stay in the cache. It first drops the player's own entry,
        /// matched by name. It then inserts the player's entry before the first entry that scores
        /// below points. For example, with scores 100, 90, 70 and points 95, the player's entry
        /// with rank -95 goes before the 90 entry, and the shown rank is 2.
        /// </summary>
        public void AddOfflineList(List<PlayerScore> list, int points)
        {
            int i = 0;
            bool listed = false;
            // Only the first entry with the player's name is removed.
            foreach (PlayerScore f in list)
            {
                i++;
                if (f.name == Game.current.player.userName)
                {
                    scoreList.RemoveAt(i - 1);
                    listed = true;
                    break;
                }
            }

            i = 0;
            // After the removal, the search for an insert position runs over the shortened list.
            list = scoreList;
            foreach (PlayerScore f in list)
            {
                i++;
                // If no entry scores below points, the player's entry goes back at the end only
                // if it was listed, and the rank is left as it was.
                if (points > -f.rank)
                {
                    scoreList.Insert(i - 1, new PlayerScore(-points, Game.current.player.userName));
                    ButtonsLadder.Instance.rank = i;
                    break;
                }
            }
            // Prevents a second entry when the insert loop above already placed the player.
            if (listed && !scoreList.Any(f => f.name == Game.current.player.userName))
            {
                scoreList.Add(new PlayerScore(-points, Game.current.player.userName));
            }
        }

        /// <summary>
        /// Stores scoreList by reference as the cache for this stage and size, so the next request
        /// for that cache skips the database.
        /// </summary>
        public void CompleteLadderList(int stage, int quant)
        {
            if (stage == 0)
            {
                if (quant > 55)
                {
                    top500s1 = scoreList;

                }
                else
                {
                    top50s1 = scoreList;
                }
            }
            else if (stage == 1)
            {
                if (quant > 55)
                {
                    top500s2 = scoreList;
                }
                else
                {
                    top50s2 = scoreList;
                }
            }
            else if (stage == 2)
            {
                if (quant > 55)
                {
                    top500s3 = scoreList;
                }
                else
                {
                    top50s3 = scoreList;
                }
            }
        }

        public void LogEvent(string name)
        {
            FirebaseAnalytics.LogEvent(name);
        }

        public void LogEventParam(string name, string param, string value)
        {
            FirebaseAnalytics.LogEvent(name, param, value);
        }

        public void LogEventParam(string name, string param, int value)
        {
            FirebaseAnalytics.LogEvent(name, param, value);
        }

        public void SetLanguage(string name, string language)
        {
            FirebaseAnalytics.SetUserProperty(name, language);
        }

        public void ShowBanner()
        {
            // Banners are shown only while the player still has ads enabled, while RemoveBanner
            // hides them unconditionally.
            if (Game.current.player.showAds)
            {
                AdManager.Instance.ShowBanner();
            }
        }

        public void RemoveBanner()
        {
            AdManager.Instance.HideBanner();
        }

        public void TryLoginPlay()
        {
        }

        public void TryShowLeader()
        {
            // The ladder opens from ButtonsLevel when it exists, otherwise from UIManager, and the
            // view is logged only if one of them opened it.
            if (ButtonsLevel.Instance != null)
            {
                LogEvent("LadderView");
                ButtonsLevel.Instance.ShowLadder();
            }
            else if (UIManager.Instance != null)
            {
                LogEvent("LadderView");
                UIManager.Instance.ShowLadder();
            }

        }

        public void CheckLeader()
        {
        }

        public bool ShowStatic()
        {
            if (Game.current.player.showAds)
            {
                // When the interstitial is not loaded, another ad is shown through Tdschool, a new
                // interstitial is requested, and false tells MediationInterstitial to try video.
                if (AdManager.Instance.staticAd.IsLoaded())
                {
                    Game.current.player.timesAdmobInter++;
                    AdManager.Instance.ShowStatic();
                    LogEvent("adStatic");
                    Analytics.CustomEvent("adStatic", null);
                    return true;
                }
                else
                {
                    Tdschool.Instance.ShowAd();
                    AdManager.Instance.RequestStatic();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public bool ShowVideo()
        {
            if (Game.current.player.showAds)
            {
                if (AdManager.Instance.videoAd.IsLoaded())
                {
                    // Counts successful video shows, which MediationInterstitial weighs against
                    // interstitial shows.
                    Game.current.player.timesUnityVideo++;
                    AdManager.Instance.ShowVideo();
                    LogEvent("adVideo");
                    Analytics.CustomEvent("adVideo", null);
                    return true;
                }
                else
                {
                    Tdschool.Instance.ShowAd();
                    AdManager.Instance.RequestVideo();
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public bool ShowRewarded()
        {
            if (AdManager.Instance.rewardAd.IsLoaded())
            {
                // The coin path sets reward to true and the reborn path sets it to false, so the
                // flag shows which rewarded path showed the last ad.
                Game.current.player.reward = true;
                Game.current.player.timesUnityRewarded++;
                AdManager.Instance.ShowRewarded();
                LogEvent("adRewarded");
                Analytics.CustomEvent("adRewarded", null);
                return true;
            }
            else
            {
                AdManager.Instance.RequestRewarded();
                return false;
            }
        }

        public bool ShowUnityRewardedReborn()
        {
            // Unlike ShowRewarded, a missing ad here does not request a new one.
            if (AdManager.Instance.rewardAd.IsLoaded())
            {
                Game.current.player.reward = false;
                Game.current.player.timesUnityReborn++;
                AdManager.Instance.ShowRewarded();
                LogEvent("adReborn");
                return true;
            }
            else
            {
                return false;
            }
        }

        public void MediationInterstitial()
        {
            // With a ratio of 5, two videos and seven interstitials give 10 > 7, so an
            // interstitial goes first; after three more interstitials, 10 > 10 fails and video
            // goes first. Each path falls back to the other ad type when its first choice is not
            // loaded.
            if (Game.current.player.timesUnityVideo * relAdmobUnity > Game.current.player.timesAdmobInter)
            {
                if (!ShowStatic())
                {
                    ShowVideo();
                }
            }
            else
            {
                if (!ShowVideo())
                {
                    ShowStatic();
                }
            }
        }

        public void TryAds()
        {
            // timesToAds is reset and saved even when neither ad was loaded.
            if (Game.current.player.showAds && Game.current.player.timesToAds >= Game.current.player.totalTimesAds)
            {
                MediationInterstitial();
                Game.current.player.timesToAds = 0;
                SaveLoad.Save();
            }
        }

        public void TryRewardedReborn()
        {
            // Progress is saved only when the reborn ad was actually shown.
            if (ShowUnityRewardedReborn())
            {
                SaveLoad.Save();
            }
        }

        public void TryRewardedCoins()
        {
            if (ShowRewarded())
            {
                SaveLoad.Save();
            }
        }

        /// <summary>
        /// Reports whether a rewarded ad is loaded, the same check ShowUnityRewardedReborn uses
        /// before showing.
        /// </summary>
        public bool isRewardedRebornReady()
        {
            if (AdManager.Instance.rewardAd.IsLoaded())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }


    /// <summary>
    /// Serialized with JsonUtility, which writes its public fields, so each leaderboard entry is
    /// stored as a name and a rank holding the negated score.
    /// </summary>
    public class PlayerScore
    {
        public string name;
        public int rank;

        public PlayerScore(int rank, string name)
        {
            this.name = name;
            this.rank = rank;

        }
    }
}
