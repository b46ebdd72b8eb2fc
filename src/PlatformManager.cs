/*
 * Wraps Google Play Games sign-in and cloud saves, keeping the data as JSON in the saved game
 * "SaveFile". Saving runs SaveGame, then OnRecvForSaveProcess, which builds a fresh CloudData,
 * fills it through Generate, serializes it and commits it. Loading runs LoadGame, then
 * OnRecvForLoadProcess, then OnRecvBinaryData, which deserializes the file and hands it to
 * CloudLoad to write into PlayerPrefs. The static cloudData field carries the data between these
 * steps. Each callback writes its status to a UIControl text field. Account.Initialize must run
 * first, because it turns on the saved-game client that the Cloud calls use.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class PlatformManager {
    // 클라우드에 저장될 데이터
    public static CloudData cloudData;

    // 계정 정보
    public class Account {
        public delegate void CallbackAuth(PlatformResult res, string msg);
        // 초기화
        public static void Initialize () {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                                                                                    .EnableSavedGames()
                                                                                    .Build();
            PlayGamesPlatform.InitializeInstance(config);
            // Turns on the plugin's debug logging.
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        // 유저의 계정 로그인 여부
        public static bool IsLoggedIn () {
            return Social.localUser.authenticated;
        }

        // 로그인(Google+ 인증)
        public static void Authenticate (CallbackAuth callback_func) {
            // An already signed-in user gets AlreadyLoggedIn with an empty message, and the
            // platform is not called.
            if (Social.localUser.authenticated) {
                callback_func(PlatformResult.AlreadyLoggedIn, string.Empty);
                return;
            }

            PlayGamesPlatform.Instance.Authenticate((bool success, string error_msg) =>
            {
                if (!success) {
                    callback_func(PlatformResult.Failed, error_msg);
                    return;
                }

                callback_func(PlatformResult.Successed, error_msg);
            });
        }
    }

    /// <summary>
    /// Per-unit auto settings, which CloudLoad writes to PlayerPrefs keys ending in UnitName.
    /// </summary>
    public class UnitData {
        public string UnitName = string.Empty;		// 영웅 이름
        public int AutoCount;
        public int AutoSec;
		public int AutoOnOff;

        // 생성자
        public UnitData (string unit_name, int auto_cnt, int auto_sec, int auto_onoff) {
            UnitName	    = unit_name;
            AutoCount    = auto_cnt;
            AutoSec    = auto_sec;
            AutoOnOff    = auto_onoff;
        }
    }

    /// <summary>
    /// Root object of the JSON save; Json.NET serializes its public fields, goldcost and unitList.
    /// </summary>
    public class CloudData {
		public int goldcost;

        public List<UnitData> unitList = new List<UnitData>();

        // 생성자
        public CloudData () {
        }

        // 영웅 정보 추가
        public void AddUnitData (string unit_name, int auto_count, int auto_sec, int auto_onoff) {
            UnitData unit_data = new UnitData(unit_name, auto_count, auto_sec, auto_onoff);
            unitList.Add(unit_data);
        }
    }

    // 클라우드 (Google Drive)
    public class Cloud {
        private const string SaveFileName = "SaveFile";

        // 저장된 게임파일 열기
        public static void OpenSavedGame () {
            ISavedGameClient saved_game = PlayGamesPlatform.Instance.SavedGame;
            // Shows at most one save, with no create or delete buttons. Picking it calls LoadGame,
            // which opens SaveFileName again, so the chosen entry's metadata is not used.
            saved_game.ShowSelectSavedGameUI("Save Game", 1, false, false, OnRecvSavedGameUI);
        }

        private static void OnRecvSavedGameUI (SelectUIStatus status, ISavedGameMetadata meta_data) {
            UIControl.instance.UILogText01.text = "OnRecvSavedGameUI : " + status;
            if (status == SelectUIStatus.SavedGameSelected) {
                LoadGame();
            }
        }

        // 게임 데이터 저장
        public static void SaveGame () {
            if (!Account.IsLoggedIn()) {
                UIControl.instance.UILogText02.text = "Not LoggedIn.";
                return;
            }

            ISavedGameClient saved_game = PlayGamesPlatform.Instance.SavedGame;
            // On a conflict the version with the longest recorded play time is kept, which is why
            // the played time is set before each commit.
            saved_game.OpenWithAutomaticConflictResolution(SaveFileName,
                                                            DataSource.ReadCacheOrNetwork,
                                                            ConflictResolutionStrategy.UseLongestPlaytime,
                                                            OnRecvForSaveProcess);
        }

        private static void OnRecvForSaveProcess (SavedGameRequestStatus status, ISavedGameMetadata meta_data) {
            UIControl.instance.UILogText02.text = "OnRecvForSaveProcess : " + status;
            if (status != SavedGameRequestStatus.Success) {
                return;
            }

            ISavedGameClient saved_game = PlayGamesPlatform.Instance.SavedGame;

            // 업데이트 정보 생성
            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            // Play time is whole seconds since the app started; 125.7 seconds becomes 125, which
            // is 2 minutes 5 seconds. A save from a short session can therefore lose a conflict to
            // an older, longer one.
            var total_sec = (int)Time.realtimeSinceStartup;
            System.TimeSpan ts = new System.TimeSpan(0, 0, 0, total_sec);
            builder = builder.WithUpdatedPlayedTime(ts)
                            .WithUpdatedDescription("Saved at : " + System.DateTime.Now);

			// A new object on each save, so nothing from an earlier load carries over.
			cloudData = new CloudData();
			Generate();

            // 클라우드에 저장될 데이터는 Json으로 저장
            string cloud_data_json = JsonConvert.SerializeObject(cloudData);
            byte[] cloud_data_bytes = Encoding.UTF8.GetBytes(cloud_data_json);

            // 메타 데이터 업데이트
            SavedGameMetadataUpdate meta_data_update = builder.Build();

            // 클라우드에 콘텐츠 저장
            saved_game.CommitUpdate(meta_data, meta_data_update, cloud_data_bytes, OnRecvForSaveResult);
        }

        // 저장 결과 수신
        private static void OnRecvForSaveResult (SavedGameRequestStatus status, ISavedGameMetadata meta_data) {
            UIControl.instance.UILogText03.text = "OnRecvForSaveResult : " + status;
        }

        // 게임 데이터 불러오기
        public static void LoadGame () {
            if (!Account.IsLoggedIn()) {
                UIControl.instance.UILogText04.text = "LoadGame : Not LoggedIn. ";
                return;
            }

            ISavedGameClient saved_game = PlayGamesPlatform.Instance.SavedGame;
            saved_game.OpenWithAutomaticConflictResolution(SaveFileName,
                                                            DataSource.ReadCacheOrNetwork,
                                                            ConflictResolutionStrategy.UseLongestPlaytime,
                                                            OnRecvForLoadProcess);
        }

        private static void OnRecvForLoadProcess (SavedGameRequestStatus status, ISavedGameMetadata meta_data) {
            UIControl.instance.UILogText05.text = "OnRecvForLoadProcess : " + status;
            if (status != SavedGameRequestStatus.Success) {
                return;
            }

            // 저장된 파일 읽어오기
            ISavedGameClient saved_game = PlayGamesPlatform.Instance.SavedGame;
            // Reading needs the metadata returned by the open call.
            saved_game.ReadBinaryData(meta_data, OnRecvBinaryData);
        }

        private static void OnRecvBinaryData (SavedGameRequestStatus status, byte[] data) {
            UIControl.instance.UILogText05.text = "OnRecvBinaryData : " + status;
            if (status != SavedGameRequestStatus.Success) {
                return;
            }

            // 저장될때 Json 형태로 저장했으므로 불러올때도 Json 형태로 변환
            string cloud_data_json = Encoding.Default.GetString(data);
            // No type names are read from the JSON; it always maps to CloudData.
            JsonSerializerSettings setting = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.None };
            cloudData = JsonConvert.DeserializeObject<CloudData>(cloud_data_json, setting);
            // A new, empty save file holds no data, so there is nothing to load.
            if (cloudData == null) {
                return;
            }

			CloudLoad();
        }
    }
    //데이터 갱신
    public static void Generate () {
		// Copies only goldcost, which reads as 0 if never set, and cloudData must already exist.
		cloudData.goldcost = PlayerPrefs.GetInt ("goldcost");

    }
    public static void CloudLoad () {

		PlayerPrefs.SetInt ("goldcost", cloudData.goldcost);
		UIControl.instance.UILogText06.text = "Cloud data received :"+cloudData.goldcost.ToString();

		foreach(UnitData unit_data in cloudData.unitList) {
			// Keys are the prefix plus UnitName; for example, a unit named "3" writes
			// "AutoCount3", "Autosec3" and "AutoOnOff3".
			PlayerPrefs.SetInt ("AutoCount" + unit_data.UnitName, unit_data.AutoCount);
			PlayerPrefs.SetInt ("Autosec" + unit_data.UnitName, unit_data.AutoSec);
			PlayerPrefs.SetInt ("AutoOnOff" + unit_data.UnitName, unit_data.AutoOnOff);
           
        }
		UIControl.instance.UILogText06.text = "Cloud data received : End ";
	}
}
