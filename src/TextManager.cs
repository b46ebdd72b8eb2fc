/*
 * Picks one of three fixed string tables in Awake by the transNum value saved in PlayerPrefs and
 * publishes the chosen strings as public fields behind a static instance. Nothing in this class
 * assigns the fields after Awake, so a later change to the saved transNum shows only once this
 * component is created again.
 */
using UnityEngine;

/// <summary>
/// Strings of the Game scene in the saved language: transNum 1 Korean, 2 English, 3 Japanese, and 0
/// (no choice yet) English, as Loading does.
/// </summary>
public class TextManager : MonoBehaviour
{
    public static TextManager instance;

    public int transNum;

    public string s_CSText01_Descp02;
    public string s_CSText01_Descp03;
    public string[] s_BSText01;
    public string s_ICText01_Title07;
    public string s_ICText01_Title08;
    public string s_ICText01_Title09;
    public string s_ICText01_Title10;
    public string s_ICText01_Title11;
    public string s_ICText01_Title12;
    public string s_ICText01_Title13;
    public string s_ICText01_Title14;
    public string s_UNstring01_Title01;
    public string s_UNstring01_Title02;

    // Set in Awake, because UnitCreate.Start reads them.
    void Awake()
    {
        // Only the first instance is kept in the static field; a later copy still fills its own
        // fields but is not reachable through instance.
        if (instance == null)
        {
            instance = this;
        }

        // A key that was never saved reads as 0, which matches neither 1 nor 3 and so lands in the
        // English branch.
        transNum = PlayerPrefs.GetInt("transNum");

        if (transNum == 1)
        {
            s_CSText01_Descp02 = "다시 받을 수 있어요!";
            s_CSText01_Descp03 = "초 남음";
            // Every branch gives s_BSText01 three entries in the same order, so callers can index
            // 0 to 2 whichever language was chosen.
            s_BSText01 = new string[] { "보스", "도전", "도전 가능!" };
            s_ICText01_Title07 = "자동 판매 OFF";
            s_ICText01_Title08 = "자동 소환 OFF";
            s_ICText01_Title09 = "자동 회복 OFF";
            s_ICText01_Title10 = "자동 합체 OFF";
            s_ICText01_Title11 = "자동 판매 ON";
            s_ICText01_Title12 = "자동 소환 ON";
            s_ICText01_Title13 = "자동 회복 ON";
            s_ICText01_Title14 = "자동 합체 ON";
            s_UNstring01_Title01 = "소환 슬롯이 가득 찼어요!";
            s_UNstring01_Title02 = "악마를 선택하세요";
        }
        else if (transNum == 3)
        {
            s_CSText01_Descp02 = "また受け取れます!";
            s_CSText01_Descp03 = "秒";
            s_BSText01 = new string[] { "ボス", "挑戦", "挑戦できます!" };
            s_ICText01_Title07 = "自動販売 OFF";
            s_ICText01_Title08 = "自動召喚 OFF";
            s_ICText01_Title09 = "自動回復 OFF";
            s_ICText01_Title10 = "自動合体 OFF";
            s_ICText01_Title11 = "自動販売 ON";
            s_ICText01_Title12 = "自動召喚 ON";
            s_ICText01_Title13 = "自動回復 ON";
            s_ICText01_Title14 = "自動合体 ON";
            s_UNstring01_Title01 = "召喚スロットがいっぱいです!";
            s_UNstring01_Title02 = "悪魔を選んでください";
        }
        else
        {
            s_CSText01_Descp02 = "Ready again!";
            // Only the English suffix starts with a space, so it can follow a number directly.
            s_CSText01_Descp03 = " s left";
            s_BSText01 = new string[] { "Boss", "Challenge", "Ready!" };
            // Title07 to Title10 are the OFF labels and Title11 to Title14 the ON labels of the
            // same four settings in the same order, so a setting's ON text sits four titles after
            // its OFF text, for example Title07 and Title11.
            s_ICText01_Title07 = "Auto Sell OFF";
            s_ICText01_Title08 = "Auto Summon OFF";
            s_ICText01_Title09 = "Auto Recovery OFF";
            s_ICText01_Title10 = "Auto Mix OFF";
            s_ICText01_Title11 = "Auto Sell ON";
            s_ICText01_Title12 = "Auto Summon ON";
            s_ICText01_Title13 = "Auto Recovery ON";
            s_ICText01_Title14 = "Auto Mix ON";
            s_UNstring01_Title01 = "The summon slots are full!";
            s_UNstring01_Title02 = "Choose a demon";
        }
    }
}
