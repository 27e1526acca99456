/*
 * Drives a pause menu. Start wires the click listeners, and each time the menu is enabled its
 * labels are refilled from strings on Game.current.player. Exit, continue and restart call
 * UIManager on the uiManager object, then hide the menu. The music and effects buttons flip a flag
 * on Game.current.player, mute the matching source, switch its mixer snapshot and button sprite,
 * and then save with SaveLoad.Save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Player
{
    public class ButtonsPause : MonoBehaviour
    {
        public Button exitBt, unpauseBt, restartBt, musicBt, effectsBt;
        public Text pauseText;
        public GameObject gameManager, uiManager;
        public AudioSource effectsSource, musicSource;
        // Start is called before the first frame update
        void Start()
        {
            // Unity calls Start only once per component, so listeners are not added again when the
            // menu is re-enabled.
            SetButton();
        }

        public void OnDisable()
        {
        }
        private void OnEnable()
        {
            // OnEnable runs every time the menu is shown, so the labels pick up the current values
            // of these strings.
            pauseText.text = Game.current.player._Paused_;
            exitBt.GetComponentInChildren<Text>().text = Game.current.player._Exit_;
            restartBt.GetComponentInChildren<Text>().text = Game.current.player._Restart_;
            unpauseBt.GetComponentInChildren<Text>().text = Game.current.player._Continue_;
        }

        /// <summary>
        /// The toggle reads the stored flag, not the source's mute state. When the flag is off, it
        /// unmutes, plays, moves to the "On" snapshot over 0.2 s and sets the flag.
        /// </summary>
        public void MusicState()
        {
            if (!Game.current.player.music)
            {
                musicSource.mute = false;
                musicSource.Play();
                musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("On").TransitionTo(0.2f);
                // The pressed sprite marks "on" and the disabled sprite marks "off".
                musicBt.image.sprite = musicBt.spriteState.pressedSprite;
                Game.current.player.music = true;
            }
            else
            {
                musicSource.mute = true;
                musicSource.Pause();
                musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("Off").TransitionTo(0.2f);
                musicBt.image.sprite = musicBt.spriteState.disabledSprite;
                Game.current.player.music = false;
            }
            // Saving after each toggle keeps the choice across sessions.
            SaveLoad.Save();
        }

        /// <summary>
        /// Works like MusicState, but the effects source is only muted or unmuted, never paused or
        /// played.
        /// </summary>
        public void EffectState()
        {
            if (!Game.current.player.effects)
            {
                effectsSource.mute = false;
                effectsSource.outputAudioMixerGroup.audioMixer.FindSnapshot("On").TransitionTo(0.2f);
                effectsBt.image.sprite = effectsBt.spriteState.pressedSprite;
                Game.current.player.effects = true;
            }
            else
            {
                effectsSource.mute = true;
                effectsSource.outputAudioMixerGroup.audioMixer.FindSnapshot("Off").TransitionTo(0.2f);
                effectsBt.image.sprite = effectsBt.spriteState.disabledSprite;
                Game.current.player.effects = false;
            }
            SaveLoad.Save();
        }

        public void SetButton()
        {
            exitBt.onClick.AddListener(() => {
                uiManager.GetComponent<UIManager>().exit();
                // The menu deactivates itself after handing off to UIManager.
                this.gameObject.SetActive(false);
            });

            unpauseBt.onClick.AddListener(() => {
                uiManager.GetComponent<UIManager>().Unpause();
                this.gameObject.SetActive(false);
            });

            restartBt.onClick.AddListener(() => {
                uiManager.GetComponent<UIManager>().restart();
                this.gameObject.SetActive(false);
            });
            musicBt.onClick.AddListener(() => {
                MusicState();
            });
            effectsBt.onClick.AddListener(() => {
                EffectState();
            });
        }
    }
}
