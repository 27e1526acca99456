/*
 * Turns 2D contacts on one piece of the player's vehicle (head, body or wheel, set by the piece
 * field) into changes on the Player record taken from Game.current. Hazard contacts go through
 * HeadHit, BodyHit or WheelHit, which either spend a helmet or extra life from slot1 or slot2,
 * setting a protective state that RebornRoutine resets after two seconds, or call Die. Head
 * contacts with Pass objects drive Score, which feeds SetBestScore, SubLevelUp and CheckMaxSpeed.
 * Coin contacts call GetColor before TakeCoin, because TakeCoin pays the value GetColor stores in
 * colorCoin.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

namespace Player
{
	public class ColliderManager : MonoBehaviour
	{

		public AchievementsManager achievementsManager;

		/// <summary>
		/// Cached in Start; every counter, slot and score change here writes to this object, so
		/// pieces that read the same Game.current share one record.
		/// </summary>
		private Player player;

		private float posInicial;

		/// <summary>
		/// Needs a Canvas, a CanvasScaler and a child Text; SubLevelUp also uses its AudioSource
		/// and a child Animator.
		/// </summary>
		public GameObject prefabTextAnimation;

		/// <summary>
		/// Kind of the most recent coin recognised by GetColor; its numeric value is what TakeCoin
		/// pays. An unrecognised colour leaves the previous kind in place.
		/// </summary>
		public ColorCoin colorCoin;

		/// <summary>
		/// Selects which branch of OnTriggerEnter2D and OnCollisionEnter2D runs, so each instance
		/// answers only for the piece set here.
		/// </summary>
		public Piece piece;

		private Material matColor;

		private Color newColor;

		/// <summary>
		/// Played by the popup that SubLevelUp shows.
		/// </summary>
		public AudioClip rewardSound;

		private void Start()
		{
			// Requires a scene object with exactly this name; GameObject.Find returns null
			// otherwise, and reading its component then throws. Any value assigned in the
			// Inspector is replaced here.
			achievementsManager = GameObject.Find("AchievementsManager").GetComponent<AchievementsManager>();
			posInicial = transform.position.x;
			player = Game.current.player;

			matColor = Resources.Load("Color") as Material;

		}

		/// <summary>
		/// Counts the save and ends its protection after a short time.
		/// </summary>
		public void Reborn()
		{
			player.totalReborn++;
			// The caller has already set InvHead or Invulnerable; the coroutine only undoes it
			// later.
			StartCoroutine(RebornRoutine());
		}

		IEnumerator RebornRoutine()
		{
			yield return new WaitForSeconds(2f);
			// Resets to Normal whichever protective state was set, so hazards count again in the
			// hit handlers.
			player.playerState = PlayerState.Normal;
		}

		public void Die()
		{
			// Only the first fatal contact of a run counts; once gameState leaves Run, later calls
			// do nothing, so counters and analytics are not doubled when several pieces hit at
			// once.
			if (player.gameState == GameState.Run)
			{
				player.timesDie++;
				player.AddProgress(NameAchievements.Game_Over);
				achievementsManager.ListenerAchievements(NameAchievements.Game_Over.GetHashCode());
				FireAdManager.Instance.LogEventParam("player_die", "Score", Game.current.player.score);
				Analytics.CustomEvent("player_die", null);
				FireAdManager.Instance.ClearLadderList();
				SaveLoad.Save();
				player.gameState = GameState.GameOver;
			}
		}

		public void HeadHit()
		{
			// Hit counters and the hit achievement advance on every contact during a run, even
			// while invulnerable.
			if (player.gameState != GameState.Run)
			{
				return;
			}
			player.hitHead++;
			player.AddProgress(NameAchievements.Broken_Head);
			achievementsManager.ListenerAchievements(NameAchievements.Broken_Head.GetHashCode());

			// While in InvHead (after a helmet) or Invulnerable (after an extra life) the contact
			// costs nothing, though the counters above still advance.
			if (!(player.playerState == PlayerState.InvHead) && !(player.playerState == PlayerState.Invulnerable))
			{
				// Helmets are checked before extra lives, and slot1 before slot2. Example: slot1
				// SecondLife and slot2 Helmet take the second branch, which spends the helmet and
				// keeps the extra life.
				if (player.slot1 == BoostState.Helmet)
				{
					player.timesHelmet++;
					player.AddProgress(NameAchievements.Helmet_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Helmet_Save.GetHashCode());
					player.playerState = PlayerState.InvHead;
					Reborn();
					player.slot1 = BoostState.Null;
				}
				else if (!(player.slot1 == BoostState.Helmet) && player.slot2 == BoostState.Helmet)
				{
					player.playerState = PlayerState.InvHead;
					player.timesHelmet++;
					player.AddProgress(NameAchievements.Helmet_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Helmet_Save.GetHashCode());
					Reborn();
					player.slot2 = BoostState.Null;
				}
				else if (player.slot1 == BoostState.SecondLife && !(player.slot2 == BoostState.Helmet))
				{
					// An extra life grants Invulnerable, which the body and wheel handlers also
					// honour, whereas a helmet's InvHead only guards the head.
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					player.playerState = PlayerState.Invulnerable;
					Reborn();
					player.slot1 = BoostState.Null;
				}
				else if (!(player.slot1 == BoostState.SecondLife) && player.slot2 == BoostState.SecondLife)
				{
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					player.playerState = PlayerState.Invulnerable;
					Reborn();
					player.slot2 = BoostState.Null;
				}
				else
				{
					// No usable boost in either slot, so the run ends.
					Die();
				}
				// Reached only when the head was unprotected; protected hits are not saved here.
				SaveLoad.Save();
			}
		}

		public void BodyHit()
		{
			if (player.gameState != GameState.Run)
			{
				return;
			}
			player.hitBody++;
			player.AddProgress(NameAchievements.Crashed_Car);
			achievementsManager.ListenerAchievements(NameAchievements.Crashed_Car.GetHashCode());

			// InvHead does not shield the body; only InvBody or Invulnerable skip the penalty.
			if (!(player.playerState == PlayerState.InvBody) && !(player.playerState == PlayerState.Invulnerable))
			{
				// Helmets play no part here: only a SecondLife, in slot1 first and then slot2,
				// absorbs a body hit.
				if (player.slot1 == BoostState.SecondLife)
				{
					player.playerState = PlayerState.Invulnerable;
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					Reborn();
					player.slot1 = BoostState.Null;
				}
				else if (!(player.slot1 == BoostState.SecondLife) && player.slot2 == BoostState.SecondLife)
				{
					player.playerState = PlayerState.Invulnerable;
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					Reborn();
					player.slot2 = BoostState.Null;
				}
				else
				{
					Die();
				}
			}
		}

		public void WheelHit()
		{
			if (player.gameState != GameState.Run)
			{
				return;
			}
			player.hitWheel++;
			player.AddProgress(NameAchievements.Flat_Tire);
			achievementsManager.ListenerAchievements(NameAchievements.Flat_Tire.GetHashCode());
			// Same rules as BodyHit, but gated by InvWheel instead of InvBody.
			if (!(player.playerState == PlayerState.InvWheel) && !(player.playerState == PlayerState.Invulnerable))
			{
				if (player.slot1 == BoostState.SecondLife)
				{
					player.playerState = PlayerState.Invulnerable;
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					Reborn();
					player.slot1 = BoostState.Null;
				}
				else if (!(player.slot1 == BoostState.SecondLife) && player.slot2 == BoostState.SecondLife)
				{
					player.playerState = PlayerState.Invulnerable;
					player.timesExtraLife++;
					player.AddProgress(NameAchievements.Extra_Life_Save);
					achievementsManager.ListenerAchievements(NameAchievements.Extra_Life_Save.GetHashCode());
					Reborn();
					player.slot2 = BoostState.Null;
				}
				else
				{
					Die();
				}
			}
		}

		public void Score()
		{
			// Score rises by exactly one per call, so the thresholds in SetBestScore are crossed
			// one point at a time.
			player.score += 1;
			// Needs an AudioSource on this object or one of its parents.
			GetComponentInParent<AudioSource>().Play();
			CheckBestScore();
			CheckMaxSpeed();
		}

		public void GetColor(Color32 color)
		{
			// Matches the text form of the colour; the caller's Color is converted to Color32
			// bytes, and all four components must match one of these five exactly. With no match
			// nothing is counted, the save still runs and colorCoin keeps its last kind.
			if (color.ToString().Equals("RGBA(177, 112, 58, 255)"))
			{
				player.bronzeCoins++;
				player.AddProgress(NameAchievements.Bronze_Coin_Collector);
				achievementsManager.ListenerAchievements(NameAchievements.Bronze_Coin_Collector.GetHashCode());
				colorCoin = ColorCoin.Bronze;
			}

			if (color.ToString().Equals("RGBA(192, 192, 192, 255)"))
			{
				player.silverCoins++;
				player.AddProgress(NameAchievements.Silver_Coin_Collector);
				achievementsManager.ListenerAchievements(NameAchievements.Silver_Coin_Collector.GetHashCode());
				colorCoin = ColorCoin.Silver;
			}

			if (color.ToString().Equals("RGBA(255, 215, 0, 255)"))
			{
				player.AddProgress(NameAchievements.Gold_Coin_Collector);
				achievementsManager.ListenerAchievements(NameAchievements.Gold_Coin_Collector.GetHashCode());
				player.goldCoins++;
				colorCoin = ColorCoin.Gold;
			}

			if (color.ToString().Equals("RGBA(238, 44, 44, 255)"))
			{
				player.AddProgress(NameAchievements.Red_Coin_Collector);
				achievementsManager.ListenerAchievements(NameAchievements.Red_Coin_Collector.GetHashCode());
				player.redCoins++;
				colorCoin = ColorCoin.Red;
			}

			if (color.ToString().Equals("RGBA(30, 144, 255, 255)"))
			{
				player.AddProgress(NameAchievements.Blue_Coin_Collector);
				achievementsManager.ListenerAchievements(NameAchievements.Blue_Coin_Collector.GetHashCode());
				player.blueCoins++;
				colorCoin = ColorCoin.Blue;
			}
			SaveLoad.Save();
		}

		public void CheckMaxSpeed()
		{
			// Raises maxMotorBackStage by a large step until it reaches maxMotorBack and by a
			// smaller step afterwards, both growing with the level. Example at level 0 with stage
			// 0 and maxMotorBack 20: 8, 16, 24, then 26.5, 29. Other level indices leave it
			// unchanged.
			if (player.currentLevel == 0)
			{
				if (player.maxMotorBackStage < player.maxMotorBack)
				{
					player.maxMotorBackStage += 8f;
				}
				else
				{
					player.maxMotorBackStage += 2.5f;
				}
			}

			if (player.currentLevel == 1)
			{
				if (player.maxMotorBackStage < player.maxMotorBack)
				{
					player.maxMotorBackStage += 10f;
				}
				else
				{
					player.maxMotorBackStage += 3.5f;
				}
			}

			if (player.currentLevel == 2)
			{
				if (player.maxMotorBackStage < player.maxMotorBack)
				{
					player.maxMotorBackStage += 12.5f;
				}
				else
				{
					player.maxMotorBackStage += 5f;
				}
			}
		}

		public bool IsANewPlayer(int sublevel)
		{
			// True while the current level's sub-level is at most the given one; with sub-level 3,
			// an argument of 3 gives true and 2 gives false.
			if (player.currentSubLevel[player.currentLevel] > sublevel)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public void CheckBestScore()
		{

            // The save below runs on every point, whether or not a record changed.
            SetBestScore(player.currentLevel, player.vehicle);


            SaveLoad.Save();
		}

		public void SetBestScore(int level, Vehicle vehicle)
		{
			// Only Truck, Girl, Orc and Fusca keep record arrays; for any other vehicle only
			// highScoreLevel below can change.
			if (vehicle == Vehicle.Truck)
			{
				if (player.score > player.truckPoints[level])
				{
					player.truckPoints[level] = player.score;
					player.bestScore = player.score;
					// Sub-level N is cleared by a record of N times 5 points. Example:
					// currentSubLevel 2 needs 10; reaching 10 raises it to 3, so the next
					// threshold is 15. The check sits inside the record test, so a run that
					// doesn't beat this vehicle's record can't level up.
					if (player.score >= player.currentSubLevel[level] * 5)
					{
						SubLevelUp(level, player.currentSubLevel[level]);
					}
				}
			}
			if (vehicle == Vehicle.Girl)
			{
				if (player.score > player.girlPoints[level])
				{
					player.girlPoints[level] = player.score;
					player.bestScore = player.score;
					if (player.score >= player.currentSubLevel[level] * 5)
					{
						SubLevelUp(level, player.currentSubLevel[level]);
					}
				}
			}
			if (vehicle == Vehicle.Orc)
			{
				if (player.score > player.orcPoints[level])
				{
					player.orcPoints[level] = player.score;
					player.bestScore = player.score;
					if (player.score >= player.currentSubLevel[level] * 5)
					{
						SubLevelUp(level, player.currentSubLevel[level]);
					}
				}
			}
			if (vehicle == Vehicle.Fusca)
			{
				if (player.score > player.fuscaPoints[level])
				{
					player.fuscaPoints[level] = player.score;
					player.bestScore = player.score;
					if (player.score >= player.currentSubLevel[level] * 5)
					{
						SubLevelUp(level, player.currentSubLevel[level]);
					}
				}
			}

			if (player.score > player.highScoreLevel[level])
			{
				// Takes the best of the four vehicle records, which already holds the current
				// score when the vehicle is one of them.
				player.highScoreLevel[level] = Mathf.Max(player.orcPoints[level], player.girlPoints[level], player.truckPoints[level], player.fuscaPoints[level]);
			}
		}

		public void SubLevelUp(int currentLevel, int currentSubLevel)
		{
			// The bonus uses the sub-level from before the increment. Examples with sub-level 3:
			// level 0 gives 3 × 1 × 10 = 30 coins, level 1 gives 3 × 2 × 20 = 120, level 2 gives 3
			// × 3 × 30 = 270.
			int bonus = 0;

			if (currentLevel == 0)
			{
				bonus = (currentSubLevel * (currentLevel + 1)) * 10;
				BonusCoins(bonus);
				player.currentSubLevel[currentLevel]++;
				player.AddProgress(NameAchievements.Stage_1_Professional);
				achievementsManager.ListenerAchievements(NameAchievements.Stage_1_Professional.GetHashCode());

				// Analytics events fire when the new sub-level reaches 2, 5, 10, 15, 20 or 25;
				// event names count levels from 1, so index 0 logs L1.
				if (player.currentSubLevel[currentLevel] == 2)
				{
					FireAdManager.Instance.LogEvent("L1_S2");
					Analytics.CustomEvent("L1_S2", null);
				}
				else if (player.currentSubLevel[currentLevel] == 5)
				{
					FireAdManager.Instance.LogEvent("L1_S5");
					Analytics.CustomEvent("L1_S5", null);
				}
				else if (player.currentSubLevel[currentLevel] == 10)
				{
					FireAdManager.Instance.LogEvent("L1_S10");
					Analytics.CustomEvent("L1_S10", null);
				}
				else if (player.currentSubLevel[currentLevel] == 15)
				{
					FireAdManager.Instance.LogEvent("L1_S15");
					Analytics.CustomEvent("L1_S15", null);
				}
				else if (player.currentSubLevel[currentLevel] == 20)
				{
					FireAdManager.Instance.LogEvent("L1_S20");
					Analytics.CustomEvent("L1_S20", null);
				}
				else if (player.currentSubLevel[currentLevel] == 25)
				{
					FireAdManager.Instance.LogEvent("L1_S25");
					Analytics.CustomEvent("L1_S25", null);
				}
			}

			if (currentLevel == 1)
			{
				bonus = (currentSubLevel * (currentLevel + 1)) * 20;
				BonusCoins(bonus);
				player.currentSubLevel[currentLevel]++;
				player.AddProgress(NameAchievements.Stage_2_Professional);
				achievementsManager.ListenerAchievements(NameAchievements.Stage_2_Professional.GetHashCode());

				if (player.currentSubLevel[currentLevel] == 2)
				{
					FireAdManager.Instance.LogEvent("L2_S2");
					Analytics.CustomEvent("L2_S2", null);
				}
				else if (player.currentSubLevel[currentLevel] == 5)
				{
					FireAdManager.Instance.LogEvent("L2_S5");
					Analytics.CustomEvent("L2_S5", null);
				}
				else if (player.currentSubLevel[currentLevel] == 10)
				{
					FireAdManager.Instance.LogEvent("L2_S10");
					Analytics.CustomEvent("L2_S10", null);
				}
				else if (player.currentSubLevel[currentLevel] == 15)
				{
					FireAdManager.Instance.LogEvent("L2_S15");
					Analytics.CustomEvent("L2_S15", null);
				}
				else if (player.currentSubLevel[currentLevel] == 20)
				{
					FireAdManager.Instance.LogEvent("L2_S20");
					Analytics.CustomEvent("L2_S20", null);
				}
				else if (player.currentSubLevel[currentLevel] == 25)
				{
					FireAdManager.Instance.LogEvent("L2_S25");
					Analytics.CustomEvent("L2_S25", null);
				}
			}

			if (currentLevel == 2)
			{
				bonus = (currentSubLevel * (currentLevel + 1)) * 30;
				BonusCoins(bonus);
				player.currentSubLevel[currentLevel]++;
				player.AddProgress(NameAchievements.Stage_3_Professional);
				achievementsManager.ListenerAchievements(NameAchievements.Stage_3_Professional.GetHashCode());

				if (player.currentSubLevel[currentLevel] == 2)
				{
					FireAdManager.Instance.LogEvent("L3_S2");
					Analytics.CustomEvent("L3_S2", null);
				}
				else if (player.currentSubLevel[currentLevel] == 5)
				{
					FireAdManager.Instance.LogEvent("L3_S5");
					Analytics.CustomEvent("L3_S5", null);
				}
				else if (player.currentSubLevel[currentLevel] == 10)
				{
					FireAdManager.Instance.LogEvent("L3_S10");
					Analytics.CustomEvent("L3_S10", null);
				}
				else if (player.currentSubLevel[currentLevel] == 15)
				{
					FireAdManager.Instance.LogEvent("L3_S15");
					Analytics.CustomEvent("L3_S15", null);
				}
				else if (player.currentSubLevel[currentLevel] == 20)
				{
					FireAdManager.Instance.LogEvent("L3_S20");
					Analytics.CustomEvent("L3_S20", null);
				}
				else if (player.currentSubLevel[currentLevel] == 25)
				{
					FireAdManager.Instance.LogEvent("L3_S25");
					Analytics.CustomEvent("L3_S25", null);
				}
			}

			// The popup appears for any level index; outside 0 to 2 it shows +0 coins and the
			// sub-level is not raised.
			GameObject textAnimation = Instantiate(prefabTextAnimation);
			textAnimation.GetComponent<AudioSource>().clip = rewardSound;
			textAnimation.GetComponent<AudioSource>().Play();
			textAnimation.GetComponentInChildren<Animator>().SetBool("reward", true);
			Canvas canvas = textAnimation.GetComponent<Canvas>();

			Vector2 canvasRatio = new Vector2(Screen.width / 960, Screen.height / 540);

			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.worldCamera = Camera.main;

			// Scales the overlay against a 960 by 540 reference so the text keeps its relative
			// size on other screens.
			textAnimation.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			textAnimation.GetComponent<CanvasScaler>().referenceResolution = new Vector2(960, 540);
			textAnimation.GetComponent<CanvasScaler>().enabled = true;

			canvas.transform.position = new Vector2(gameObject.transform.position.x,
				(gameObject.transform.position.y) + 0.5f);

			Text textReward = textAnimation.GetComponentInChildren<Text>();
			// Shows the new sub-level and the bonus, for example "Level 4!  +120 coins" after
			// sub-level 3 on level 1.
			textReward.text = "Level " + (currentSubLevel + 1) + "!  +" + bonus + " coins";
			textReward.fontSize = 50;
			// The popup removes itself after three seconds.
			Destroy(textAnimation, 3f);
		}

		public void BonusCoins(int value)
		{
			// Adds to coins only; unlike TakeCoin it leaves levelCoins and the collection totals
			// alone.
			player.coins += value;
		}

		public void TakeCoin(float pos_x, float pos_y)
		{
			// GetHashCode on an int-backed enum yields its underlying value, so Bronze pays 1 and
			// Blue 5. GetColor must already have run for this coin, or the previous coin's kind is
			// paid.
			player.coins += colorCoin.GetHashCode();
			player.AddProgress(NameAchievements.Coin_Collector);
			achievementsManager.ListenerAchievements(NameAchievements.Coin_Collector.GetHashCode());
			// totalCoinsCollected counts pickups while totalGoldCollected and levelCoins sum their
			// values; a silver then a gold coin give 2 pickups and 5 value.
			player.totalCoinsCollected++;
			player.totalGoldCollected += colorCoin.GetHashCode();
			player.levelCoins += colorCoin.GetHashCode();

			GameObject textAnimation = Instantiate(prefabTextAnimation);
			Canvas canvas = textAnimation.GetComponent<Canvas>();
			// This popup lives in world space at the coin's position, so the screen-size scaler is
			// turned off.
			textAnimation.GetComponent<CanvasScaler>().enabled = false;

			canvas.renderMode = RenderMode.WorldSpace;
			canvas.worldCamera = Camera.main;

			canvas.transform.position = new Vector2(pos_x, pos_y);

			Text textAni = textAnimation.GetComponentInChildren<Text>();
			textAni.text = "+" + colorCoin.GetHashCode().ToString();
			// Removed after 1.5 seconds.
			Destroy(textAnimation, 1.5f);
		}

		public void OnTriggerEnter2D(Collider2D colisor)
		{
			// The tag checks are separate ifs, but a contact carries one tag and coin handling
			// clears it, so at most one action runs per contact.
			if(piece == Piece.Body)
			{
				if (colisor.gameObject.tag == "Pass")
				{
					// Stores the passed object's sprite colour as four floats in RGBA order, each
					// in the 0 to 1 range of Color.
					player.colorDraw[0] = colisor.GetComponent<SpriteRenderer>().color.r;
					player.colorDraw[1] = colisor.GetComponent<SpriteRenderer>().color.g;
					player.colorDraw[2] = colisor.GetComponent<SpriteRenderer>().color.b;
					player.colorDraw[3] = colisor.GetComponent<SpriteRenderer>().color.a;
					SaveLoad.Save();
				}
				if (colisor.gameObject.tag == "Coin")
				{
					// The coin is destroyed only at the end of the frame, so its tag is cleared to
					// keep another piece touching it in the same step from collecting it again.
					GetColor(colisor.GetComponent<SpriteRenderer>().color);
					TakeCoin(colisor.transform.position.x, colisor.transform.position.y);
					Destroy(colisor.gameObject);
					colisor.gameObject.tag = "Untagged";
					SaveLoad.Save();
				}
				if (colisor.gameObject.tag == "Lava")
				{
					BodyHit();
				}
				if (colisor.gameObject.tag == "Spike")
				{
					BodyHit();
				}
			}

			if(piece== Piece.Head)
			{
				// Only the head scores passes; the body records their colour instead.
				if (colisor.gameObject.tag == "Pass")
				{
					Score();
					SaveLoad.Save();
				}
				if (colisor.gameObject.tag == "Lava")
				{
					HeadHit();
				}
				if (colisor.gameObject.tag == "Spike")
				{
					HeadHit();
				}
				if (colisor.gameObject.tag == "Coin")
				{
					GetColor(colisor.GetComponent<SpriteRenderer>().color);
					TakeCoin(colisor.transform.position.x, colisor.transform.position.y);
					Destroy(colisor.gameObject);
					colisor.gameObject.tag = "Untagged";
					SaveLoad.Save();
				}

			}

			if (piece== Piece.Wheel)
			{
				// A wheel ignores Pass objects and only reacts to hazards and coins.
				if (colisor.gameObject.tag == "Lava")
				{
					WheelHit();
				}
				if (colisor.gameObject.tag == "Spike")
				{
					WheelHit();
				}
				if (colisor.gameObject.tag == "Coin")
				{
					GetColor(colisor.GetComponent<SpriteRenderer>().color);
					TakeCoin(colisor.transform.position.x, colisor.transform.position.y);
					Destroy(colisor.gameObject);
					colisor.gameObject.tag = "Untagged";
					SaveLoad.Save();
				}

			}
		}

		public void OnCollisionEnter2D(Collision2D colisor)
		{
			// Solid contacts: a Pencil hurts the body or head, Ground and Draw hurt only the head,
			// and a wheel piece reacts to none of them.
			if(piece == Piece.Body)
			{

				if (colisor.gameObject.tag == "Pencil")
				{
					BodyHit();
				}
			}
			else if (piece == Piece.Head)
			{
				if (colisor.gameObject.tag == "Pencil")
				{
					HeadHit();
				}

				if (colisor.gameObject.tag == "Ground")
				{
					HeadHit();
				}

				if (colisor.gameObject.tag == "Draw")
				{
					HeadHit();
				}


			}
		}
		/// <summary>
		/// Chosen per instance through the piece field.
		/// </summary>
		public enum Piece
		{
			Body,
			Head,
			Wheel
		}

		/// <summary>
		/// The numbers are coin amounts; TakeCoin reads them through GetHashCode, so changing one
		/// changes the payout and the popup text.
		/// </summary>
		public enum ColorCoin
		{
			Bronze = 1,
			Silver = 2,
			Gold = 3,
			Red = 4,
			Blue = 5
		}
	}
}
