/*
 * Startup sequence that shows the logo for 2 seconds, then the illustrations for 1 second. If no
 * language has been saved yet, it then opens the language picker; otherwise it loads the Game
 * scene. Each picker button saves its language code, sets the notice text and loads Game after 2
 * seconds. Language codes are 1 for Korean, 2 for English and 3 for Japanese.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public GameObject rogo;
	public GameObject illust;
	public GameObject illusttext;
	public GameObject illust1;

	public GameObject language_Selection;

	public static Loading instance;

	public Text STText01_Title02;

	public int transNum;

	void Awake () {

		if (instance == null){
		instance = this;
		}
		
    }
	void Start () {

		transNum = PlayerPrefs.GetInt("transNum");

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Screen.SetResolution(1080, 1920, true);

		// Started by name, so StopCoroutine("Factory") could cancel it.
		StartCoroutine ("Factory");
		rogo.SetActive (true);

		// Code 0 means no choice yet and shows English, the same as code 2.
		if(transNum == 0){
			STText01_Title02.text = "If you delete the app, the save data will be deleted.";
		}else if(transNum == 1){
			STText01_Title02.text = "앱 삭제시 세이브 데이터가 지워집니다.";
		}else if(transNum == 2){
			STText01_Title02.text = "If you delete the app, the save data will be deleted.";
		}else if(transNum == 3){
			STText01_Title02.text = "アプリを削除すると、 セーブデータが消去されます。";
		}
	}

	IEnumerator Factory (){

		yield return new WaitForSeconds (2.0f);
		rogo.SetActive (false);
		illust.SetActive (true);
		illusttext.SetActive (true);
		illust1.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		// Only a first launch, with code 0, waits for a choice; every other code goes straight
		// into the game.
		if(transNum == 0){
			language_Selection.SetActive(true);
		}else {
			SceneManager.LoadScene ("Game");
		}
	}

	//한국어
	public void transNumKor(){
		STText01_Title02.text = "앱 삭제시 세이브 데이터가 지워집니다.";
		transNum = 1;
		// Saving the code means the picker is skipped on the next launch.
		PlayerPrefs.SetInt("transNum", transNum);
		language_Selection.SetActive(false);
		StartCoroutine ("Factory02");
	}
	//영어
	public void transNumEng(){
		STText01_Title02.text = "If you delete the app, the save data will be deleted.";
		transNum = 2;
		PlayerPrefs.SetInt("transNum", transNum);
		language_Selection.SetActive(false);
		StartCoroutine ("Factory02");
	}
	//일본어
	public void transNumJpn(){
		STText01_Title02.text = "アプリを削除すると、 セーブデータが消去されます。";
		transNum = 3;
		PlayerPrefs.SetInt("transNum", transNum);
		language_Selection.SetActive(false);
		StartCoroutine ("Factory02");
	}
	IEnumerator Factory02(){
		yield return new WaitForSeconds (2.0f);
		SceneManager.LoadScene ("Game");
	}

	public void intoGame(){

	}

	void Update () {
		
	}
}
