/*
 * Toggles the mute on bgmSound only and stores the choice in PlayerPrefs under "soundOnOffNum",
 * where 1 means muted; a missing key reads as 0, so music starts unmuted.
 */
using UnityEngine;

using UnityEngine.UI;



public class SoundManager : MonoBehaviour

{

	public AudioSource deathSound, jumpSound, coinSound, bgmSound;
	public Text SoundOnOff;
	public bool Mute;
	public int soundOnOffNum;


	void Start()

	{

		soundOnOffNum = PlayerPrefs.GetInt("soundOnOffNum");

		if(soundOnOffNum == 1)
        {
			SoundOnOff.text = ("OFF");
			bgmSound.mute = true;
		}
		else
        {
			bgmSound.mute = false;
			SoundOnOff.text = ("ON");
		}

	}



	public  void volumecontrolMute()
	{
		// Flips the state and saves it at once, so the choice carries over to the next launch.
		if(soundOnOffNum == 0)
        {
			SoundOnOff.text = ("OFF");
			bgmSound.mute = true;
			soundOnOffNum = 1;
			PlayerPrefs.SetInt("soundOnOffNum", soundOnOffNum);
		}
       else
        {
			SoundOnOff.text = ("ON");
			bgmSound.mute = false;
			soundOnOffNum = 0;
			PlayerPrefs.SetInt("soundOnOffNum", soundOnOffNum);
		}
	}

}
