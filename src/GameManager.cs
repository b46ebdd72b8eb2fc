/*
 * Runs the wave cycle of the game. StageLevel is the stage and S_StageLevel is the wave within it.
 * Each StageNum call handles one wave: it waits a delay scaled by EnemyCreate.instance.sponSpeed,
 * moves the two counters on, and spawns a normal or a boss wave. It then writes StageLevel to
 * PlayerPrefs and refreshes both labels. Start loads the saved values and starts a wave only once
 * the tutorial counter is set; otherwise StartStageNum has to start it. Both reset methods clear
 * the wave counter and call StageNum again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	//static 변수는 모든 스크립트에서 참조 가능
	//instance 변수는 반드시 하나만 유지해야한다.
	public static GameManager instance;

	public Text StageLevelText;
	public Text S_StageLevelText;
	public int StageLevel;
	public int S_StageLevel;

	public GameObject message01;

	public int SlotAdd100;
	public GameObject message02;

	public int tutorialScreenNum;

	public bool StageStop;

	void Awake () {

		if (instance == null){
		instance = this;
		}

		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Forces a 1080x1920 full-screen portrait resolution.
		Screen.SetResolution(1080, 1920, true);
		
    }
	void Start () {

		StageLevel = PlayerPrefs.GetInt("StageLevel");
		message01.SetActive(false);

		tutorialScreenNum = PlayerPrefs.GetInt ("tutorialScreenNum");
		// A missing key reads as 0, so on a first run no wave starts here.
		if(tutorialScreenNum >= 1)
		StartCoroutine (StageNum ());

		// Flag kept in PlayerPrefs so the level-100 slot reward is given once per save.
		SlotAdd100 = PlayerPrefs.GetInt ("SlotAdd100");

		StageLevelText.text = "" + Mathf.Round (StageLevel);
	}

	public void StartStageNum(){
		StartCoroutine (StageNum ());
	}
	/// <summary>
	/// Wave order traced: S_StageLevel 0 to 8 counts up and spawns a normal wave. At 9 it becomes
	/// 10 and spawns the boss. At 10 it wraps to 1, and StageLevel goes up unless StageStop is set.
	/// For example, S=10 with stage 5 gives stage 6, wave 1.
	/// </summary>
	IEnumerator StageNum (){
		// With sponSpeed 0.5 this waits 1.5 seconds, so a lower sponSpeed means faster waves.
		yield return new WaitForSeconds (3.0f * EnemyCreate.instance.sponSpeed);
		StageLevelText.text = "" + Mathf.Round (StageLevel);

		// A fresh save reads 0, so play starts at stage 1.
		if (StageLevel == 0) {
			StageLevel = 1;
		}

		if (S_StageLevel == 10) {
			if (StageStop != true) {
				StageLevel += 1;
			}
			S_StageLevel = 1;
			SummonEnemy ();
		} else if (S_StageLevel == 9) {
			S_StageLevel += 1;
			message01.SetActive (false);
			SummonBossEnemy ();
		} else {
			S_StageLevel += 1;
			SummonEnemy ();
		}

		if (SlotAdd100 == 0 && StageLevel >= 100) {
			message02.SetActive (true);
			UpgradeManager.instance.AddToSolt1 ();
			// Started by its string name.
			StartCoroutine ("message02Time");
			SlotAdd100 = 1;
			PlayerPrefs.SetInt ("SlotAdd100", SlotAdd100);
		}

		PlayerPrefs.SetInt ("StageLevel", StageLevel);
		StageLevelText.text = "" + Mathf.Round (StageLevel);
		S_StageLevelText.text = "" + Mathf.Round (S_StageLevel);
		yield return new WaitForSeconds (20.0f * EnemyCreate.instance.sponSpeed);
		if (S_StageLevel == 9) {
			message01.SetActive (true);
		}

	}

	IEnumerator message02Time (){
		yield return new WaitForSeconds (5.0f);
		message02.SetActive (false);
	}

	//웨이브를 다 막았을때
	public void EnemysAllDead(){
		QuestManager.instance.EnemyDeadCount ();
	}

	public void SummonEnemy () {
		print ("SummonEnemy");

		QuestManager.instance.StageCount ();
		EventUnitManager.instance.AdcurGold ();

		StageLevelText.text = "" + Mathf.Round (StageLevel);
		S_StageLevelText.text = "" + Mathf.Round (S_StageLevel);

		// Spawn counters are zeroed before EnemySpawn so every wave starts counting from 0.
		EnemyCreate.instance.enemySpawnNum = 0;
		EnemyCreate.instance.fastenemySpawnNum = 0;
		EnemyCreate.instance.EnemySpawn ();

		PlayerPrefs.SetInt ("StageLevel", StageLevel);
	}
	public void SummonBossEnemy () {
		print ("SummonBossEnemy");
		EnemyCreate.instance.fastenemySpawnNum = 0;
		EnemyCreate.instance.EnemySpawnFast ();
		QuestManager.instance.StageCount ();

		S_StageLevelText.text = "" + Mathf.Round (S_StageLevel);
		PlayerPrefs.SetInt ("StageLevel", StageLevel);
		StageLevelText.text = "" + Mathf.Round (StageLevel);
	}

	/// <summary>
	/// Keeps StageLevel but restarts the current stage from wave 1, with spawn speed back to
	/// normal.
	/// </summary>
	public void curStageLevelReset(){
		EnemyCreate.instance.speedBonusTime.SetActive (false);
		EnemyCreate.instance.sponSpeed = 1.0f;
		S_StageLevel = 0;
		S_StageLevelText.text = "" + Mathf.Round (S_StageLevel);
		StageLevelText.text = "" + Mathf.Round (StageLevel);
		PlayerPrefs.SetInt ("StageLevel", StageLevel);
		QuestManager.instance.PrincessDeadCount ();

		StartCoroutine (StageNum ());
	}
	public void StageLevelReset(){

		// Counts the princess death only once stage 10 was reached; the stage then drops to 0, and
		// StageNum raises it to 1.
		if (StageLevel >= 10) {
			QuestManager.instance.PrincessDeadCount ();
		}
		EnemyCreate.instance.speedBonusTime.SetActive (false);
		EnemyCreate.instance.sponSpeed = 1.0f;
		StageLevel = 0;
		S_StageLevel = 0;
		S_StageLevelText.text = "" + Mathf.Round (S_StageLevel);
		StageLevelText.text = "" + Mathf.Round (StageLevel);
		PlayerPrefs.SetInt ("StageLevel", StageLevel);
		StartCoroutine (StageNum ());
	}
}
