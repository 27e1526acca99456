/*
 * Shows a rate prompt whose labels are built from the player's _Rate_ and _Coins_ values, and
 * wires its three buttons. Back and no only hide the panel and save. Yes opens a store page, logs
 * a "review" event twice, adds 100 coins, sets arePlayerRate, saves and hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player
{ 
    public class CanvasReview : MonoBehaviour
    {
        private Player player;

        public Text reviewText;
        public Text getCoinsText;

        public Button backBt;
        public Button yesBt;
        public Button noBt;

        void Start()
        {
            player = Game.current.player;
            reviewText.text = player._Rate_+" ?";
            getCoinsText.text = "+100 " + player._Coins_;
            SetButtons();
        }

        /// <summary>
        /// AddListener appends rather than replaces, so every call adds another handler to each
        /// button; Start calls this once.
        /// </summary>
        public void SetButtons()
        {
            backBt.onClick.AddListener(() => 
            {
                gameObject.SetActive(false);
                SaveLoad.Save();
            });

            noBt.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);
                SaveLoad.Save();
            });

            yesBt.onClick.AddListener(() =>
            {
                Application.OpenURL("market://details?id=com.calreLia.DrawHill");
                FireAdManager.Instance.LogEvent("review");
                UnityEngine.Analytics.Analytics.CustomEvent("review");
                // The coin grant and the rated flag are both set before SaveLoad.Save, so one save
                // stores both.
                player.coins += 100;
                player.arePlayerRate = true;
                SaveLoad.Save(); 
                gameObject.SetActive(false);
            });
        }
    }
}
