/*
 * Keeps an on/off flag and an interval in seconds for each of four automatic features. Awake loads
 * them from PlayerPrefs, each toggle writes its flag and interval back, and each toggle then calls
 * UnitCreate.instance.AutoCancle.
 */
using UnityEngine;

/// <summary>
/// The four automatic features UnitCreate runs: 0 off, 1 on, each with its interval in seconds.
/// Saved under "AutoOnOff" and "Autosec" plus Summon, Recovery, Mix or Sell, the keys CloudLoad writes.
/// </summary>
public class AutoUpgrade : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored.
    /// </summary>
    public static AutoUpgrade instance;

    public int AutoOnOffSummon;
    public int AutoOnOffRecovery;
    public int AutoOnOffMix;
    public int AutoOnOffSell;

    public int AutoSummonSec;
    public int AutoRecoverySec;
    public int AutoMixSec;
    public int AutoSellSec;

    // Loaded in Awake, because UnitCreate.Start reads them.
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // A flag that is not saved reads as 0, which is off.
        AutoOnOffSummon = PlayerPrefs.GetInt("AutoOnOffSummon");
        AutoOnOffRecovery = PlayerPrefs.GetInt("AutoOnOffRecovery");
        AutoOnOffMix = PlayerPrefs.GetInt("AutoOnOffMix");
        AutoOnOffSell = PlayerPrefs.GetInt("AutoOnOffSell");

        // An interval that is not saved keeps the field's current value as the default.
        AutoSummonSec = PlayerPrefs.GetInt("AutosecSummon", AutoSummonSec);
        AutoRecoverySec = PlayerPrefs.GetInt("AutosecRecovery", AutoRecoverySec);
        AutoMixSec = PlayerPrefs.GetInt("AutosecMix", AutoMixSec);
        AutoSellSec = PlayerPrefs.GetInt("AutosecSell", AutoSellSec);
    }

    public void AutoSummonOnOff()
    {
        // 1 - x switches 0 and 1. A stored value outside that pair, such as 2, would become -1.
        AutoOnOffSummon = 1 - AutoOnOffSummon;
        PlayerPrefs.SetInt("AutoOnOffSummon", AutoOnOffSummon);
        // The interval is saved next to the flag, so both keys exist after the first toggle.
        PlayerPrefs.SetInt("AutosecSummon", AutoSummonSec);
        // Called after saving, so UnitCreate is notified after both keys are written.
        UnitCreate.instance.AutoCancle();
    }

    public void AutoRecoveryOnOff()
    {
        AutoOnOffRecovery = 1 - AutoOnOffRecovery;
        PlayerPrefs.SetInt("AutoOnOffRecovery", AutoOnOffRecovery);
        PlayerPrefs.SetInt("AutosecRecovery", AutoRecoverySec);
        UnitCreate.instance.AutoCancle();
    }

    public void AutoMixOnOff()
    {
        AutoOnOffMix = 1 - AutoOnOffMix;
        PlayerPrefs.SetInt("AutoOnOffMix", AutoOnOffMix);
        PlayerPrefs.SetInt("AutosecMix", AutoMixSec);
        UnitCreate.instance.AutoCancle();
    }

    public void AutoSellOnOff()
    {
        AutoOnOffSell = 1 - AutoOnOffSell;
        PlayerPrefs.SetInt("AutoOnOffSell", AutoOnOffSell);
        PlayerPrefs.SetInt("AutosecSell", AutoSellSec);
        UnitCreate.instance.AutoCancle();
    }
}
