using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Game scene: begins a run, counts its driving time and distance, pauses it and ends it with a
    /// game over that offers a revive through a rewarded ad, and leaves it through restart or exit.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;

        public Button pauseBt;
        public Text scoreText;
        public GameObject pausePanel;
        public GameObject canvasLadder;
        // The revive offer at game over, and the car part whose Reborn ends the revive's protection.
        public GameObject rebornPanel;
        public Text rebornText;
        public Button watchBt;
        public ColliderManager car;
        // The stage speed cap each run starts from, per stage.
        public float[] startSpeedStage = { 600f, 700f, 800f };

        private Player player;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            player = Game.current.player;
            player.score = 0;
            player.playerState = PlayerState.Normal;
            player.gameState = GameState.Run;
            player.maxMotorBackStage = startSpeedStage[player.currentLevel];
            Time.timeScale = 1f;
            pauseBt.onClick.AddListener(Pause);
            rebornText.text = player.RebornText;
            watchBt.GetComponentInChildren<Text>().text = player._Watch_;
            watchBt.onClick.AddListener(Revive);
            FireAdManager.Instance.ShowBanner();
        }

        private void FixedUpdate()
        {
            scoreText.text = player._Score_.ToUpperInvariant() + ": " + player.score + "  " + player._Highscore_.ToUpperInvariant() + ": " + player.highScoreLevel[player.currentLevel];
            if (player.gameState == GameState.Run)
            {
                player.totalMinutesPlaying += Time.fixedDeltaTime / 60f;
                player.totalDistance += player.speed * Time.fixedDeltaTime;
            }
            else if (player.gameState == GameState.GameOver)
            {
                Pause();
                rebornPanel.SetActive(FireAdManager.Instance.isRewardedRebornReady());
            }
        }

        /// <summary>
        /// The revive through a rewarded ad: the run goes on with its score, protected until the car's Reborn ends it.
        /// </summary>
        public void Revive()
        {
            FireAdManager.Instance.TryRewardedReborn();
            rebornPanel.SetActive(false);
            pausePanel.SetActive(false);
            car.Reborn();
        }

        public void Pause()
        {
            Time.timeScale = 0f;
            pausePanel.SetActive(true);
        }

        public void Unpause()
        {
            Time.timeScale = 1f;
        }

        public void restart()
        {
            LeaveRun(2);
        }

        public void exit()
        {
            LeaveRun(1);
        }

        public void ShowLadder()
        {
            canvasLadder.SetActive(true);
        }

        /// <summary>
        /// Counts the run towards the next interstitial and posts the stage's best score.
        /// </summary>
        private void LeaveRun(int scene)
        {
            player.timesToAds++;
            FireAdManager.Instance.AddLadder(player.currentLevel);
            FireAdManager.Instance.RemoveBanner();
            FireAdManager.Instance.TryAds();
            SaveLoad.Save();
            SceneManager.LoadScene(scene);
        }
    }
}
