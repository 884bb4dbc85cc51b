/*
 * Start finds the rocket, score display, rank text and booster collider once, switches the
 * collider off and resets the global multiplier and speed. GetItem restarts the combo window and
 * adds to GameGlobal.boosterGage. When the gauge reaches boosterFull, boosting begins: the
 * collider switches on and the rocket speeds up until Update ends the boost after boosterTime.
 * SetGameOver stores the score into Config and saves it, then returns to the menu after a delay.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The round's bookkeeping: carrots, combo, score, the booster gauge, and the end of the round.
/// </summary>
[System.Serializable]
public class GameGuiScript : MonoBehaviour {
	public Transform carrotPrefab;
	public Transform bigCandy;
	public float comboTime = 1.5f;
	public float boosterFull = 100.0f;
	public float boosterTime = 3.0f;
	public float gameOverTime = 3.0f;

	/// <summary>
	/// SetGameOver adds this to Config.carrotCount.
	/// </summary>
	public int getCarrotCount = 0;
	public bool comboEnable = false;
	public int comboCount = 0;
	public bool bHighScore = false;
	public float gageChargeValue = 1.0f;

	/// <summary>
	/// A private running score; within this class only BonusScoreEnable raises it.
	/// </summary>
	int score;
	float comboLocalTime;
	float boosterLocalTime;
	bool boosting;
	RocketControlScript rocket;
	GameScoreScript gameScore;
	RankTextScript rankText;
	BoosterColliderScript boosterCollider;

	public virtual void Start() {
		rocket = (RocketControlScript)FindObjectOfType(typeof(RocketControlScript));
		gameScore = (GameScoreScript)FindObjectOfType(typeof(GameScoreScript));
		rankText = (RankTextScript)FindObjectOfType(typeof(RankTextScript));
		boosterCollider = (BoosterColliderScript)FindObjectOfType(typeof(BoosterColliderScript));
		if (boosterCollider) boosterCollider.enabled = false;
		GameGlobal.scoreMultiply = 1;
		GameGlobal.speed = 0;
	}

	public virtual void Update() {
		if (comboEnable) {
			comboLocalTime += Time.deltaTime;
			// With comboTime 1.5, items at 0 s and at 1.0 s keep the combo alive, because GetItem
			// resets the timer. Going more than 1.5 s with no item ends the combo.
			if (comboLocalTime > comboTime) {
				comboEnable = false;
				comboCount = 0;
			}
		}
		// The booster charge item fills the gauge once the rocket has control.
		if (GameGlobal.boosterCharge && rocket.property.canControl) {
			GameGlobal.boosterCharge = false;
			ChargeBooster(boosterFull);
		}
		if (boosting) {
			boosterLocalTime += Time.deltaTime;
			// The gauge empties and the speed drops only once the timer passes boosterTime. The
			// test is >, so a 3 s boost ends on the first frame after 3 s.
			if (boosterLocalTime > boosterTime) {
				boosting = false;
				GameGlobal.boosterGage = 0;
				if (boosterCollider) boosterCollider.enabled = false;
				if (rocket) rocket.ReduceSpeed();
			}
		}
	}

	public virtual void GetItem() {
		comboEnable = true;
		comboCount++;
		comboLocalTime = 0;
		ChargeBooster(gageChargeValue);
	}

	void ChargeBooster(float value) {
		// Charges are ignored while boosting, so the gauge stays at boosterFull until the boost
		// ends.
		if (boosting) return;
		GameGlobal.boosterGage += value;
		// With boosterFull 100 and gageChargeValue 1, the hundredth item from an empty gauge
		// starts the boost. Any overshoot is clamped back to full.
		if (GameGlobal.boosterGage >= boosterFull) {
			GameGlobal.boosterGage = boosterFull;
			boosting = true;
			boosterLocalTime = 0;
			if (boosterCollider) boosterCollider.enabled = true;
			rocket.AddSpeed();
		}
	}

	public virtual void BonusScoreEnable(Vector3 pos, int bonus) {
		score += bonus;
		gameScore.SetScore(score);
		rankText.SetScore(score);
		// Compares against the best stored score; merely equalling it does not count as a high
		// score.
		if (score > Config.score.scoreArray[0]) bHighScore = true;
	}

	public virtual void GetBigCandy() {
		GetItem();
	}

	public virtual void GetDamage() {
		comboEnable = false;
		comboCount = 0;
	}

	public virtual void SetGameOver() {
		Config.score.lastScore = score;
		int[] scores = Config.score.scoreArray;
		// Finds the first stored score that is beaten, shifts the rest down one and drops the
		// last. For example, 900 into {1000,800,500,0,0} gives {1000,900,800,500,0}. A tie lands
		// below the equal entry, and a score that beats none changes nothing.
		for (int i = 0; i < scores.Length; i++) {
			if (score > scores[i]) {
				for (int j = scores.Length - 1; j > i; j--) scores[j] = scores[j - 1];
				scores[i] = score;
				break;
			}
		}
		Config.carrotCount += getCarrotCount;
		// Constructing this message calls Config.SaveConfig at once, so the new scores and carrots
		// are stored before the menu loads.
		new MessageSaveConfig();
		StartCoroutine(BackToMenu());
	}

	public virtual IEnumerator BackToMenu() {
		yield return new WaitForSeconds(gameOverTime);
		Application.LoadLevel("GameMenuScene");
	}

	public virtual void RespawnBigCandy() {
		bigCandy.position = new Vector3(14.0f, Random.Range(-4.0f, 6.0f), bigCandy.position.z);
		bigCandy.SendMessage("SetEnable", true);
	}

	public virtual void ChangeObstacleToCarrot() {
		ObstacleScript[] obstacles = (ObstacleScript[])FindObjectsOfType(typeof(ObstacleScript));
		foreach (ObstacleScript obstacle in obstacles) {
			// Obstacles already destroyed by damage are skipped. Each of the others becomes a
			// carrot and is marked not live before Destroy, which takes effect at the end of the
			// frame, so other code this frame already sees it as dead.
			if (!obstacle.bEnable) continue;
			Instantiate(carrotPrefab, obstacle.transform.position, Quaternion.identity);
			obstacle.bEnable = false;
			Destroy(obstacle.gameObject);
		}
	}
}
