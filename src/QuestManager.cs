/*
 * Tracks quest counters held in List and shows one button per entry in a scroll view. Start builds
 * the buttons in List order and restores progress from PlayerPrefs under "QuestCount" plus
 * unitname. Each counter method advances one fixed entry and calls UpdateItems, which caps,
 * redraws and saves every entry. Every physics step, ButtonUpdate enables the buttons whose goal
 * is met. Purchase pays cost through UpgradeManager.DiaUp and spends one goal's worth of progress.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class QuestManager : MonoBehaviour

{

	/// <summary>
	/// Set by the first Awake; later instances leave it pointing at the first.
	/// </summary>
	public static QuestManager instance;



	[System.Serializable]

	public class QuestManagerList
	{
		public string unitname;

		public string unitnameScript;

		public string unitDescription;

		public string QuestDescription;

		public Sprite image;

		public int cost;

		/// <summary>
		/// Progress toward count, capped at three times count so up to three claims can bank; a
		/// count of 10 caps at 30.
		/// </summary>
		public int curcount;

		public int count;

		public int buttoncount;

	}



	public QuestManagerList[] List;





	/// <summary>
	/// Index-aligned with List; Start sizes it to List's length.
	/// </summary>
	public GameObject[] buttonITems;



	public GameObject button;



	/// <summary>
	/// Shared loop index, reset to zero by Start, UpdateItems and ButtonUpdate before each pass.
	/// </summary>
	int counter;



	public GameObject scroll;

	public string CostPlus;



	void Awake()

	{

		if (instance == null)
		{
			instance = this;
		}

	}



	private void Start()

	{
		buttonITems = new GameObject[List.Length];

		counter = 0;



		foreach (QuestManagerList _Q in List)
		{
			GameObject ButtonPlus = Instantiate(button);

			buttonITems[counter] = ButtonPlus;

			Item thisItem = ButtonPlus.GetComponent<Item>();

			int def = Convert.ToInt32(_Q.unitname);

			_Q.curcount = PlayerPrefs.GetInt("QuestCount" + _Q.unitname);

			if(_Q.count * 3 <= _Q.curcount)
            {
				_Q.curcount = _Q.count * 3;

			}

			thisItem.icon.sprite = _Q.image;
			thisItem.cost.text = _Q.cost.ToString("F0");
			thisItem.count.text = _Q.count.ToString("F0");
			thisItem.curcount.text = _Q.curcount.ToString("F0");
			thisItem.pluscost.text = CostPlus;
			thisItem.unitDescription.text = _Q.unitDescription;
			thisItem.QuestDescription.text = _Q.QuestDescription;

			QuestManagerList thisItem2 = _Q;
			


			// The closure holds the entry reference, so Purchase changes the same object
			// UpdateItems reads and saves.
			thisItem.thisButton.onClick.AddListener(() => Purchase(thisItem2));

			ButtonPlus.transform.SetParent(scroll.transform);

			ButtonPlus.transform.localScale = Vector3.one;



			counter++;

		}

		StartCoroutine(TimeFactory());
	}





	void Purchase(QuestManagerList bought)

	{



		UpgradeManager.instance.DiaUp(bought.cost);



		// Spends one goal's worth of progress; count 10 with curcount 30 leaves 20, enough for two
		// more claims.
		bought.curcount -= bought.count;



		UpdateItems();



		UIControl.instance.QuestScreenNewClose();

	}



	public void MixCount()
	{


		// Each counter method is bound to a fixed index from 0 to 8, so List needs at least nine
		// entries and its Inspector order decides which quest each one advances.
		List[0].curcount++;

		UpdateItems();
	}




	public void EnemyDeadCount()
    {
		List[1].curcount++;

		UpdateItems();
	}

	public void UpgradeCount()
	{

		List[2].curcount++;

		UpdateItems();
	}

	public void CollectionCount()
	{

		List[3].curcount++;

		UpdateItems();
	}


	public void StageCount()
	{

		List[4].curcount++;

		UpdateItems();
	}


	public void PrincessDeadCount()
	{

		List[5].curcount++;

		UpdateItems();
	}


	public void PlayTimeCount()
	{


		List[6].curcount++;
		UpdateItems();

		StartCoroutine(TimeFactory());
	}

	/// <summary>
	/// Paired with PlayTimeCount, this loop adds one to List[6] about once a second, and each tick
	/// saves all entries through UpdateItems.
	/// </summary>
	private IEnumerator TimeFactory()
    {
		yield return new WaitForSeconds(1);
		PlayTimeCount();
    }

	public void ADCount()
	{

		List[7].curcount++;

		UpdateItems();
	}


	public void MimicCount()
	{

		List[8].curcount++;

		UpdateItems();
	}


	void UpdateItems()

	{

		counter = 0;

		foreach (QuestManagerList _Q in List)
		{



			Item thisItem = buttonITems[counter].GetComponent<Item>();

			int def = Convert.ToInt32(_Q.unitname);


			if (_Q.count*3 <= _Q.curcount)
			{
				_Q.curcount = _Q.count*3;

			}

			thisItem.pluscost.text = CostPlus;

			thisItem.icon.sprite = _Q.image;
			thisItem.cost.text = _Q.cost.ToString("F0");
			thisItem.count.text = _Q.count.ToString("F0");
			thisItem.curcount.text = _Q.curcount.ToString("F0");
			thisItem.unitDescription.text = _Q.unitDescription;
			thisItem.QuestDescription.text = _Q.QuestDescription;



			// Saved after capping, so the stored value never exceeds count*3.
			PlayerPrefs.SetInt("QuestCount" + _Q.unitname, _Q.curcount);

			counter++;
		}



	}



	void FixedUpdate()
	{

		ButtonUpdate();

	}



	public void ButtonUpdate()

	{

		counter = 0;



		foreach (QuestManagerList _Q in List)

		{

			// A button becomes clickable once curcount reaches count.
			if (_Q.count > _Q.curcount)
			{

				buttonITems[counter].GetComponentInChildren<Button>().interactable = false;

			}

			else
			{
				buttonITems[counter].GetComponentInChildren<Button>().interactable = true;


				// While the quest screen is closed, any entry with its goal met reopens it on
				// every physics step.
				if (UIControl.instance.QuestScreenOnOff == false)
				{
					UIControl.instance.QuestScreenNewOpen();

				}

			}

			counter++;

		}

		// The gold cost text is also refreshed every physics step.
		UpgradeManager.instance.goldcostText.text = string.Empty + UpgradeManager.instance.goldcost.ToString("F0");

	}



}
