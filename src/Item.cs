using UnityEngine;
using UnityEngine.UI;

//스킬 상점 상품 아이템 스크립트
//인스펙터 창에 보이는 항목을 정한다.

public class Item : MonoBehaviour {
	public Image icon;
	public Text itemName;
	public Text nameNum;
	public Text goldSec;
	public Text cost;
	public Text pluscost;
	public Text plushp;
	public Text plusatt;
	public Text maxHp;
	public Text attack;

	public Text levelCount;
	public Text unitDescription;

	public Text QuestDescription;// 스킬 명
	public Text sec;// 유닛 교체 주기
	public Button thisButton;
	public Button TurnOffButton;
	/// <summary>
	/// Whole-number toggle flag, kept as an int like the other on/off values stored in PlayerPrefs.
	/// </summary>
	public int TurnOnOff;
	public Text TurnOffButtonText;

	public Text count;// 유닛 누적량 test용
	public Text curcount;// 집합소 누적량 test용

	void Start () {
	}
	void Update () {
	}
}
