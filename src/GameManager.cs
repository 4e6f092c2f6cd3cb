/*
 * Runs one mining round. Awake and Start read the equipped accessory, reward effect, stage and
 * level to set the labels, time limit and attack, then the tutorial or CountDown starts play by
 * setting nowGame. During play, Update drains the timer, spawns shadows, and turns taps into
 * damage and combos. An empty hardness gauge leads to BonusStart or LastAttack, and running out of
 * time leads to GameOver. Clear pops prizes and calls CheckExp, which loops through LevelUp and
 * ContinueLvUp for each level gained, and every path ends in CheckItems, which records and saves
 * the results.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour {

		//取得アイテム表示
		public GameObject Tutorial;
		/// <summary>
		/// Item table; CheckItems indexes its first sheet by the ids in prize.gotItem, for both the
		/// mine image and the icon.
		/// </summary>
		public Items items;
		/// <summary>
		/// Layout origin for result icons, copied from ItemPrefab's position each time CheckItems
		/// runs.
		/// </summary>
		private float itemX;
		private float itemY;
		public StageData stageData;
		public ExpTable expTable;
		public GameObject ItemPrefab;
		public GameObject ClearWindow;
		/// <summary>
		/// True while CheckItems builds the result list; Update opens item details only while this
		/// is false and no timed round is active.
		/// </summary>
		private bool CheckResult;

		//経験値演出
		public GameObject ExpSlider;
		public GameObject ResultTitle;
		public GameObject ExpParts;
		public GameObject TextExp;
		public GameObject TextFirstClear;
		public GameObject TextNextExp;
		public GameObject TextClearPage;
		public GameObject TextLvUp;
		public GameObject skipButton;
		public GameObject continueLvUp;
		public GameObject nextButton;

		public GameObject ClearParticle;
		/// <summary>
		/// Experience left over after filling the current level, carried into the next CheckExp
		/// pass through ContinueLvUp.
		/// </summary>
		private int remindExp;

		//リザルト演出
		public GameObject BackGround; 
		public GameObject Critical;
		public GameObject Player;
		public GameObject Wall;
		public GameObject ObjWall;
		public GameObject Stamina;
		public GameObject Hardness;
		public GameObject HSlider;
		private Slider hslider;
		public GameObject ResultContent;
		public GameObject ButtonRetry;
		public GameObject ButtonReturn;
		public GameObject TextGame;
		private TextMeshProUGUI gtext;
		public GameObject PanelContinue;

		//エフェクト地点
		public GameObject Effect;
		private EffectController ec;

		//コンボ演出
		public GameObject TMPCombo;
		private TextMeshPro textCombo;
		/// <summary>
		/// combo is the running chain; it is folded into maxCombo only when a new chain starts, so
		/// the last unbroken chain is still held here alone.
		/// </summary>
		private int combo;
		private int maxCombo;
		private ComboEffecter ce;
		/// <summary>
		/// Flips on each bonus tap so the Rush1 and Rush2 animations alternate.
		/// </summary>
		private bool rushCheck;

		private BreakController bc;
		private PlayerController pc;
		private WallController wc;
		private PrizeController prize;
		//キャラ演出
		private float popTime;
		/// <summary>
		/// Seconds between shadow spawns, taken from the stage row; popTime counts up to it.
		/// </summary>
		private float popSpeed;
		//時間演出
		private float time;
		public GameObject TSlider;
		private Slider tslider;
		public GameObject PanelCutIn;
		public GameObject Fukidashi;
		public GameObject ImageFlash;
		private Image flash;
		/// <summary>
		/// While set, Update fades the flash from alpha 1 at 2 per second, about half a second in
		/// all; alpha starts at 1 and is not reset, so the flash plays once per scene load.
		/// </summary>
		private  bool flashing;
		private float alpha = 1f;
		//タップ時の座標取得
		private  float[] posX = { -142f, -95f, -48f, 0f, 48f, 95f, 142f };
		/// <summary>
		/// Together with posX this forms a 7 by 4 grid of shadow positions; Update picks column 0–6
		/// and row 0–3.
		/// </summary>
		private  float[] posY = { -121.6f, -196.2f, -240.8f, -305.4f };
		/// <summary>
		/// Previous spawn cell; starting at 9,9, outside the grid, lets the first spawn land on any
		/// cell.
		/// </summary>
		private int[] lastPos = { 9, 9 };
		//時間演出各種
		private bool nowGame;
		/// <summary>
		/// nowGame marks the timed shadow phase and bonus the rapid-tap phase; Update checks
		/// nowGame first.
		/// </summary>
		private bool bonus;
		/// <summary>
		/// Result icons made by CheckItems, indexed like prize.gotItem, with room for 50.
		/// </summary>
		private GameObject[] GotPrize = new GameObject[50];
		/// <summary>
		/// Bonus hit offsets; x and y are drawn separately, giving 25 positions around ObjWall.
		/// </summary>
		private  float[] effectPos = { 0f, 20f, -20f, 40f, -40f };

		//獲得アイテム数統括
		int num_n;
		/// <summary>
		/// Per-rarity counters shown on the result panel, raised by PlusPrize.
		/// </summary>
		int num_r;
		int num_sr;
		int num_ur;

		//アクセのボーナス要素取得用
		private float timeBonus;
		/// <summary>
		/// Both stay zero unless Awake finds the matching accessory; comboAcce is a percent chance
		/// of counting a tap twice.
		/// </summary>
		private int comboAcce;
		private int attack;
		public GameObject AcceEffect;
		public GameObject RewardEffect;
		public AcceData acces;

		void Awake(){

				//採掘速度取得
				popSpeed = stageData.sheets[0].list[PlayerData.Instance.GoingStageNo].PopSpeed;
				//アクセのボーナス情報
				if (PlayerData.Instance.EquipAcce == 0) { //時間
					// AcceEffect is indexed by the equipped slot, while the label shows the table
					// value for the owned accessory level.
					timeBonus = PlayerData.Instance.AcceEffect [PlayerData.Instance.EquipAcce];
					AcceEffect.SetActive (true);
					AcceEffect.GetComponent<Text> ().text = "Time +" + acces.sheets [0].list [PlayerData.Instance.AcceLevel [0]].EffectValue.ToString ();
				} else if (PlayerData.Instance.EquipAcce == 1) { //コンボ
					// Truncated to a whole percent; ComboPlus compares it with a roll of 0–99, so
					// 25 gives a 25% chance.
					comboAcce = (int)PlayerData.Instance.AcceEffect [PlayerData.Instance.EquipAcce];
					AcceEffect.SetActive (true);
					AcceEffect.GetComponent<Text> ().text = "Double Combo +" + acces.sheets [1].list [PlayerData.Instance.AcceLevel [1]].EffectValue.ToString () + "%";
				} else if (PlayerData.Instance.EquipAcce == 2) { //レア
					AcceEffect.SetActive (true);
					// The label divides the table value by 10 before adding %, so a value of 30
					// shows as SR Get +3%.
					AcceEffect.GetComponent<Text> ().text = "SR Get +" + ((acces.sheets [2].list [PlayerData.Instance.AcceLevel [2]].EffectValue) / 10f).ToString () + "%";
				}
				//報酬アクセ
				switch (PlayerData.Instance.rewardEffectNum) {
				// Values 0 and 1 are also applied to time and attack in Start; any value other
				// than 0–2 shows no label.
				case 0:
					RewardEffect.SetActive (true);
					RewardEffect.GetComponent<Text> ().text = "Time ×2";
					break;
				case 1:
					RewardEffect.SetActive (true);
					RewardEffect.GetComponent<Text> ().text = "Power ×1.5";
					break;
				case 2:
					RewardEffect.SetActive (true);
					RewardEffect.GetComponent<Text> ().text = "SR Get +3%";
					break;
				default:
					break;
				}
		}

		void Start () {

				//いろいろ演出が見やすくなるために全演出コンポーネント取得
				BackGround.GetComponent<Image>().sprite = Resources.Load<Sprite>("Backs/" + stageData.sheets[0].list[PlayerData.Instance.GoingStageNo].Backgound);
				// All lookups run before the round can start, since Update and the coroutines use
				// them once nowGame or bonus is set.
				prize = GetComponent<PrizeController>();
				ec = Effect.GetComponent<EffectController>();
				bc = Critical.GetComponent<BreakController>();
				pc = Player.GetComponent<PlayerController>();
				wc = Wall.GetComponent<WallController>();
				tslider = TSlider.GetComponent<Slider>();
				hslider = HSlider.GetComponent<Slider>();
				textCombo = TMPCombo.GetComponent<TextMeshPro>();
				ce = TMPCombo.GetComponent<ComboEffecter>();
				gtext = TextGame.GetComponent<TextMeshProUGUI>();
				flash = ImageFlash.GetComponent<Image>();

				//プレイヤーデータによる時間設定
				time = 30f + timeBonus + ((PlayerData.Instance.Level - 1) / 2f);
				//報酬エフェクト
				if (PlayerData.Instance.rewardEffectNum == 0) {
					// The limit is 30 plus the accessory bonus plus half a second per level above
					// 1; level 5 with a 2-second bonus gives 34, and reward 0 then doubles it to
					// 68.
					time *= 2f;
				}
				//スライダー設置
				tslider.maxValue = time;
				tslider.value = time;
				hslider.maxValue = wc.GetHardness();
				hslider.value = wc.GetHardness();
				//攻撃力取得
			        attack = PlayerData.Instance.Attack;
				//報酬アクセ
				if (PlayerData.Instance.rewardEffectNum == 1) {
					// The cast truncates: attack 7 becomes 10, not 10.5.
					attack = (int)(attack * 1.5);
				}

				//BGM取得
				if (PlayerData.Instance.GoingStageNo == 4) {
						// Stage index 4 has its own track; every other stage shares track 3.
						SoundManager.Instance.PlayBGM (4);
				} else {
						SoundManager.Instance.PlayBGM (3);
				}

				//チュートリアルが閲覧されているか
				if(!PlayerData.Instance.tutorialAnnounce[3]){
					// The flag is saved before the tutorial shows, so it appears only once;
					// CloseTutorial then starts CountDown.
					PlayerData.Instance.tutorialAnnounce [3] = true;
					PlayerData.Instance.Save ();
					SetTutorial ();
				} else {
					StartCoroutine (CountDown ());
				}

		}

		void Update () {

				//クリア時のライトフラッシュ
				if (flashing) {
						ImageFlash.SetActive (true);
						flash.color = new Color (1, 1, 1, alpha);
						alpha -= Time.deltaTime * 2;
						if (alpha <= 0) {
								flashing = false;
						}
				}

				//通常攻撃中なら
				if (nowGame == true) {
						//影でのモグラ叩きミニゲームのスタートと終了
						time -= Time.deltaTime;
						// Timer and slider drain together; at zero the round is lost however
						// little hardness is left.
						tslider.value = time;
						if (time <= 0) {
								tslider.value = 0;
								nowGame = false;
								pc.SetAnim ("Tired");
								StartCoroutine (GameOver ());
						}
						//ランダムで影を出現
						popTime += Time.deltaTime;
						if (popTime >= popSpeed) {
								//ランダムの座標で、かつ被ってはいけない
								int k, l;
								// Rerolls until the cell differs from the previous spawn, so two
								// spawns in a row never share a cell.
								do {
										k = Random.Range (0, 7);
										l = Random.Range (0, 4);
								} while (lastPos [0] == k && lastPos [1] == l);
								lastPos [0] = k;
								lastPos [1] = l;
								// The shadow is a copy of Critical; no reference is kept, and taps
								// find it through its collider and the target tag.
								GameObject item = Instantiate (Critical, new Vector3 (posX [k], posY [l], 0f), Quaternion.identity);
								popTime = 0f;
						}
				} else if (bonus) {
						//ボーナスの連打中なら
						time -= Time.deltaTime;
						// In the bonus phase the slider is decremented directly; both it and time
						// start at 5 from BonusStart.
						tslider.value -= Time.deltaTime;
						if (time <= 0) {
								tslider.value = 0;
								bonus = false;
								StartCoroutine (LastAttack ());
							
						}
				}

				// The three tap blocks below are checked in turn on the same click, each gated by
				// nowGame, bonus or CheckResult.
				if (Input.GetMouseButtonDown (0)) {

						//通常攻撃中なら
						if (nowGame == true) {
								//マウスが当たっている箇所を取得
								Vector2 tapPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);
								//影ならBreackのメソッドを発動
								Collider2D collition2d = Physics2D.OverlapPoint (tapPoint);
								// Taps on empty space do nothing; any other collider counts as a
								// hit on the wall.
								if (collition2d != null) {
										//影に当たっていたら
										if (collition2d.gameObject.tag == "target") {
												// A shadow hit passes double attack, adds a combo
												// and shakes harder.
												SoundManager.Instance.PlaySE (5);
												collition2d.gameObject.GetComponent<BreakController> ().isTapped (3);
												pc.isTapped ();
												wc.SetHardness (attack * 2);
												ec.Effect ("BigHit", tapPoint);
												ComboPlus ();
												wc.Shake (4f);
										} else { //そうでなければ
												SoundManager.Instance.PlaySE (6);
												// Missing a shadow costs one second and passes plain
												// attack, with no combo.
												time -= 1f;
												pc.isTapped ();
												wc.SetHardness (attack);
												ec.Effect ("Hit", tapPoint);
										}
										hslider.value = wc.GetHardness ();
										//掘削ゲージが 0 以下ならば
										if (wc.GetHardness () <= 0) {
												// Clearing nowGame here stops the timer and further
												// shadow taps before any coroutine starts.
												nowGame = false;
												if (wc.GetHardness () <= 0) {
														wc.ResetHardness (0);
														ce.TranceStop ();
														// With 10 or more seconds left the round goes to the
														// 5-second bonus; otherwise it goes straight to the
														// finishing blow.
														if (time >= 10) {
																StartCoroutine (BonusStart ());
														} else {
																StartCoroutine (LastAttack ());
														}
												} else {
														StartCoroutine (GameOver ());
														ButtonRetry.SetActive (true);
														TextGame.SetActive (true);
												}
										}
								}
						}

						//ボーナス中の連打
						if (bonus) {
								//マウスが当たっている箇所を取得
								Vector2 tapPoint2 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
								Collider2D collition2d = Physics2D.OverlapPoint (tapPoint2);
								// In the bonus phase any collider accepts the tap; each tap pops
								// one piece and counts toward the combo.
								if (collition2d != null) {
										//交互に押させるために
										if (rushCheck == false) {
												pc.SetAnimBool ("Rush1", true);
												rushCheck = true;
										} else {
												pc.SetAnimBool ("Rush2", true);
												rushCheck = false;
										}
										SoundManager.Instance.PlaySE (7);
										//エフェクトの位置をランダムで作る
										float x = effectPos [Random.Range (0, 5)];
										float y = effectPos [Random.Range (0, 5)];
										ec.Effect ("Hit", new Vector2 (ObjWall.transform.position.x + x, ObjWall.transform.position.y + y));
										wc.PopPiece (1);
										ComboPlus ();
										wc.Shake (2f);
								}
						}

						//アイテム説明欄
						if (CheckResult == false && nowGame == false) {
								// Details open only after the round has ended and while
								// CheckResult is false.
								Vector2 tapPoint2 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
								Collider2D collition2d = Physics2D.OverlapPoint (tapPoint2);
								if (collition2d != null && collition2d.gameObject.tag == "Item") {
										collition2d.gameObject.GetComponent<ItemDetail> ().ViewDetail ();
								}
						}

				}

		}

		/// <summary>
		/// A chain counts as broken when the combo text's alpha is zero; then the old chain is
		/// folded into maxCombo, the color goes back to white, and counting restarts.
		/// </summary>
		void ComboPlus(){
			//コンボ数増加
			if (textCombo.alpha == 0) {
				ce.SetColor ("white");
				if (combo > maxCombo) {
					maxCombo = combo;
				}
				combo = 0;
			}
			combo += 1;
			//アクセ
			int per = Random.Range(0, 100);
			if (per < comboAcce) {
				// A double count can jump 19 to 21, so the tiers below use ranges rather than
				// exact values.
				combo += 1;
			}
			textCombo.text = combo.ToString () + " Combo!";
			//コンボ数色々
			if (combo > 0 && combo < 20) {
				if (bonus == false) { 
					ce.SetSpeed (0.5f);
				}
				ce.FontSize (350f);
			} else if (combo >= 20 && combo < 50) {
				if (bonus == false) { 
					ce.SetSpeed (0.8f);
				}
				ce.SetColor ("green");
				ce.FontSize (400f);
			} else if (combo >= 50) {
				if (bonus == false) { 
					ce.SetSpeed (1.1f);
				}
				ce.SetColor ("red");
				ce.FontSize (450f);
			}
		}

		//ゲームスタート文
		IEnumerator CountDown(){
				string readyText = "Ready.";
				// Shows Ready., Ready.. and Ready... one second apart, then Go! for one second;
				// only then does nowGame start the timer.
				for (int i = 0; i < 3; i++) {
						gtext.text = readyText;
						SoundManager.Instance.PlaySE (2);
						yield return new WaitForSeconds (1);
						readyText += ".";
				}
				SoundManager.Instance.PlaySE (3);
				gtext.text = "Go!";
				yield return new WaitForSeconds (1);
				nowGame = true;
				TextGame.SetActive (false);
		}

		//ボーナス開始
		IEnumerator BonusStart(){
				SoundManager.Instance.PlaySE (4);
				TextGame.SetActive (true);
				// Whatever time was left is replaced with a fixed 5 seconds of rapid tapping.
				time = 5f;
				tslider.value = time;
				tslider.maxValue = time;
				gtext.text = "Miner's High!!";
				PanelCutIn.SetActive (true);
				pc.SetAnim ("Bonus");
				Fukidashi.SetActive (true);
				yield return new WaitForSeconds (2f);
				PanelCutIn.SetActive (false);
				gtext.text = "Go!!";
				yield return new WaitForSeconds (0.6f);
				TextGame.SetActive (false);
				Fukidashi.SetActive (false);
				// bonus is set only after the 2.6-second cut-in, so taps and the timer are ignored
				// until then.
				bonus = true;
		}

		//最後の殻破り
		IEnumerator LastAttack(){
				// nowGame is cleared again because this is reached both from the shadow phase and
				// from the bonus timeout.
				nowGame = false;
				wc.BreakSign();
				pc.LastAttack ();
				yield return new WaitForSeconds (0.8f);
				// The 0.8-second wait lets the finishing animation play before Clear.
				StartCoroutine (Clear ());
		}

		//ゲームオーバー
		IEnumerator GameOver(){
				SoundManager.Instance.PlaySE (9);
				nowGame = false;
				gtext.text = "Game Over...";
				TextGame.SetActive (true);
				yield return new WaitForSeconds (1.5f);
				// A loss skips experience and goes straight to the item list.
				StartCoroutine (CheckItems());
		}

		//クリア演出
		IEnumerator Clear(){
			//コンボボーナス（途切れていない連鎖も含める）
			int comboBonus = Mathf.Max (maxCombo, combo) / 10;
			//演出のための記述
			ec.Effect ("Finish", new Vector2 (0f, -202f));
			flashing = true;
			yield return new WaitForSeconds (0.5f);
			// With maxCombo 34 and an unbroken chain of 52, comboBonus is 52 / 10 = 5, so 15
			// prizes pop.
			prize.PopPrize (10 + comboBonus);
			yield return new WaitForSeconds (1.5f);
			SoundManager.Instance.StopBGM ();
			pc.Clear ();
			SoundManager.Instance.PlaySE (8);
			gtext.text = "Clear!!";
			ClearParticle.GetComponent<ParticleSystem> ().Play ();
			TextGame.SetActive (true);
			yield return new WaitForSeconds (2f);
			// -1 makes CheckExp award the stage's clear experience.
			CheckExp (-1);
		}

		//やり直し
		public void Retry(){
				// Reloading the scene discards all round state.
				SceneManager.LoadScene ("game_mine");
		}
		//やめる
		public void Return(){
				SceneManager.LoadScene ("main");
		}

		//プライズのカウント
		public void PlusPrize (string tag) {
				// Called with the tag of the gem that reached the player; tags other than N, R and
				// SR are ignored, and each label is looked up by tag on every call.
				switch (tag) {
				case "N":
					num_n += 1;
					GameObject.FindWithTag ("Text_N").GetComponent<Text> ().text = num_n.ToString ();
					break;
				case "R":
					num_r += 1;
					GameObject.FindWithTag ("Text_R").GetComponent<Text> ().text = num_r.ToString ();
					break;
				case "SR":
					num_sr += 1;
					GameObject.FindWithTag ("Text_SR").GetComponent<Text> ().text = num_sr.ToString ();
					break;
				}
		}


		//今回の経験値計算、獲得経験値の演出
		private void CheckExp (int remind) {
				// A remind of -1 marks the first pass after a clear and awards the stage's clear or
				// first-clear experience. Any other value is the carry-over after a level-up.
				Text expText = TextExp.GetComponent<Text> ();
				Text nextExpText = TextNextExp.GetComponent<Text> ();
				Slider expSld = ExpSlider.GetComponent<Slider> ();
				ClearWindow.SetActive (true);
				ResultTitle.GetComponent<Text> ().text = "経験値";
				ExpParts.SetActive (true);
				//レベルが30ならその表記
				if (PlayerData.Instance.Level == 30) {
						expSld.maxValue = 1;
						expSld.minValue = 0;
						expSld.value = 1;
						expText.text = stageData.sheets [0].list [PlayerData.Instance.GoingStageNo].ClearExp.ToString ();
						nextExpText.text = "0";
						TextLvUp.SetActive (true);
						TextLvUp.GetComponent<Text> ().text = "MAX!";
						var seq = DOTween.Sequence ()
								.SetId ("AddExp")
								.AppendInterval (0.2f)
								.Append (DOTween.To (() => stageData.sheets [0].list [PlayerData.Instance.GoingStageNo].ClearExp, //経験値
						         (int exp) => expText.text = exp.ToString (), 0, 1.5f))
								.OnComplete (() => {
										SoundManager.Instance.PlaySE (0);
									nextButton.SetActive (true);
								});
				} else {
						//表示用リザルト経験値
						int remindSrc;
						//獲得経験値多数
						bool excess;
						//必要経験値があらかじめ
						int nextExp = expTable.sheets [0].list [PlayerData.Instance.Level].TotalExp - PlayerData.Instance.Exp;
						//現在の経験値状況を表記
						expSld.maxValue = expTable.sheets [0].list [PlayerData.Instance.Level].TotalExp;
						// The bar spans the current level's band, list[Level-1].TotalExp to
						// list[Level].TotalExp, with Exp as a running total; nextExp is what
						// remains to the top.
						expSld.minValue = expTable.sheets [0].list [PlayerData.Instance.Level - 1].TotalExp;
						expSld.value = PlayerData.Instance.Exp;

						//獲得経験値
						int getExp = remind;

						if (remind == -1) {
								// A first clear awards FirstClearExp and marks the stage cleared;
								// that flag is written to storage in CheckItems.
								if (PlayerData.Instance.clearStage [PlayerData.Instance.GoingStageNo] == false) {
										TextFirstClear.SetActive (true);
										getExp = stageData.sheets [0].list [PlayerData.Instance.GoingStageNo].FirstClearExp;
										PlayerData.Instance.clearStage [PlayerData.Instance.GoingStageNo] = true;
								} else {
										getExp = stageData.sheets [0].list [PlayerData.Instance.GoingStageNo].ClearExp;
								}
						}
						//獲得経験値が必要経験値以上なら
						if (getExp >= nextExp) {
								// With nextExp 40 and getExp 100, Exp gains 40, remindExp becomes
								// 60 and 0 shows as remaining; with getExp 30, all 30 are added
								// and 10 remains.
								excess = true;
							remindSrc = 0;
								PlayerData.Instance.Exp += nextExp;
								remindExp = getExp - nextExp;
						} else {
								excess = false;
								remindSrc = nextExp - getExp;
								PlayerData.Instance.Exp += getExp;
						}

						expText.text = getExp.ToString ();
						nextExpText.text = nextExp.ToString ();

						// The target is capped at the band's top, so overflow travels through
						// remindExp, not the slider.
						float resultValue = expSld.value + getExp;
						if (resultValue >= expSld.maxValue) {
								resultValue = expSld.maxValue;
						}

						skipButton.SetActive (true);
						Sequence seq;
						if (excess == true) {
								seq = DOTween.Sequence ()
										.SetId ("AddExp")
										.AppendInterval (0.2f)
										.Append (DOTween.To (() => getExp, //経験値
								         (int exp) => expText.text = exp.ToString (), remindExp, 1.5f))
										.Join (DOTween.To (() => nextExp, //必要経験値
								         (int exp) => nextExpText.text = exp.ToString (), remindSrc, 1.5f))
										.Join (DOTween.To (() => expSld.value, //シークバー
								         (value) => expSld.value = value, resultValue, 1.5f))
										.AppendInterval (0.2f)
										.OnComplete (() => {
												//最終値を反映
											expSld.value = resultValue;
											expText.text = (getExp - nextExp).ToString ();
											nextExpText.text = remindSrc.ToString ();
											skipButton.SetActive (false);
											// LevelUp shows the continue prompt, and ContinueLvUp
											// replays remindExp through CheckExp at the new level.
											LevelUp ();
										});
							} else {
								seq = DOTween.Sequence ()
										.SetId ("AddExp")
										.AppendInterval (0.2f)
										.Append (DOTween.To (() => getExp,
								         (int exp) => expText.text = exp.ToString (), 0, 1.5f))
										.Join (DOTween.To (() => nextExp, //必要経験値
								         (int exp) => nextExpText.text = exp.ToString (), remindSrc, 1.5f))
										.Join (DOTween.To (() => expSld.value, //シークバー
								         (value) => expSld.value = value, resultValue, 1.5f))
										.AppendInterval (0.2f)
										.OnComplete (() => {
												SoundManager.Instance.PlaySE (0);
												expSld.value = resultValue;
												expText.text = 0.ToString ();
												nextExpText.text = remindSrc.ToString ();
												nextButton.SetActive (true);
											});
							}
						seq.Play ();
				}
		}

		//レベルアップ
		private void LevelUp(){
				SoundManager.Instance.PlaySE(12);
				// The next CheckExp pass reads the band for the raised level.
				PlayerData.Instance.LevelUp ();
				TextLvUp.SetActive (true);
				continueLvUp.SetActive ( true );
		}

		//レベルアップ後の続行
		public void ContinueLvUp(){
			// Up to level 30 the leftover experience is replayed, with level 30 taking the
			// max-level display; above 30 it goes straight to the item list.
			if (PlayerData.Instance.Level <= 30) {
				TextLvUp.SetActive (false);
				continueLvUp.SetActive (false);
				CheckExp (remindExp);
			}　else {
				StartCoroutine (CheckItems ());
			}
		}

		//演出スキップ
		public void SkipTween(){
				// Completing with callbacks still fires OnComplete, so a skip lands on the final
				// values and the next step.
				DOTween.Complete("AddExp", true);
		}

		//リザルトツイーン以降
		public void NextResult(){
				// Reached from the next button shown when a CheckExp pass ends without a level-up.
				SoundManager.Instance.PlaySE(0);
				StartCoroutine (CheckItems());
				nextButton.SetActive (false);
		}

		//獲得アイテム表示
		IEnumerator CheckItems(){

				CheckResult = true;
			        ExpParts.SetActive(false);
				ClearWindow.SetActive (true);
				ResultTitle.GetComponent<Text> ().text = "取得物";
				itemX = ItemPrefab.gameObject.transform.position.x;
				itemY = ItemPrefab.gameObject.transform.position.y;
				int itemCount = 0;
				int itemRow = 0;
				//鉱物名と枚数を表記
				for (int i = 0; i < prize.memory; i++) {
						// Icons sit 72 units apart from ItemPrefab's position and start with the
						// mine image, swapped for the icon later.
						GameObject item = Instantiate (ItemPrefab, new Vector3 (itemX + 72f * itemCount, itemY - 72f * itemRow, 0f), Quaternion.identity);
					item.transform.SetParent (ResultContent.transform);
					item.GetComponent<ItemDetail> ().SetNumber (prize.gotItem [i]);
					item.GetComponent<ItemDetail> ().SetViewType ("item");
					item.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Icons/" + items.sheets [0].list [prize.gotItem [i]].MineImg);
						GotPrize [i] = item;
						//折り返し
						itemCount++;
						// Wrapping after the fifth icon makes index 5 start row 1 at column 0.
						if (itemCount > 4) {
								itemCount = 0;
								itemRow ++;
						}
				}

				//クリックか 1秒間まで待機
				float waitTime = 0f;
				// Waits up to about one second in 0.1-second steps, ending early if the mouse
				// button is held.
				while (!Input.GetMouseButton (0) && waitTime < 1f) {
						waitTime += 0.1f;
						yield return new WaitForSeconds (0.1f);
				}

				for (int i = 0; i < prize.memory; i++) {
						SoundManager.Instance.PlaySE(13);
						GotPrize [i].GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Icons/" + items.sheets [0].list[prize.gotItem[i]].Icon );

						//所持DBによって鉱物図鑑獲得記録取得
						if (ZukanData.Instance.matelGet [prize.gotItem [i]] == false) {
								ZukanData.Instance.matelGet [prize.gotItem [i]] = true;
						}
						HavingItemData.Instance.ItemCount [prize.gotItem [i]]++;

						yield return new WaitForSeconds (0.05f);
				}
				// All three stores are saved once after the loop, including the experience, level
				// and clear flags changed earlier.
				ZukanData.Instance.Save ();
				HavingItemData.Instance.Save ();
				PlayerData.Instance.Save ();
				ButtonRetry.SetActive (true);
				ButtonReturn.SetActive (true);
		        // Clearing CheckResult lets Update open item details again.
		        CheckResult = false;
		}

		private void SetTutorial(){
				Tutorial.SetActive (true);
		}
		public void CloseTutorial(){
				// Closing the tutorial starts the same countdown a later visit gets directly.
				SoundManager.Instance.PlaySE (0);
				Tutorial.SetActive (false);
				StartCoroutine (CountDown ());
		}
}
