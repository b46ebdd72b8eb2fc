// Stand-in for the Play Games plugin: sign-in answers success unless a test says otherwise, and saved
// games are a small working replacement kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        static bool signInFails;
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        bool signedIn;

        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        // Only a test's own calls: sign out, with the next sign-in failing if asked, or empty the saves.
        public static void SignOutForTest(bool failNextSignIn)
        {
            signInFails = failNextSignIn;
            Instance.signedIn = false;
        }

        public static void ClearSavesForTest()
        {
            Instance = new PlayGamesPlatform();
        }
        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }

        /// <summary>
        /// The configuration is dropped here and no instance is built from it, while the plugin
        /// creates its platform from this configuration.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool, string> callback)
        {
            // The callback runs before Authenticate returns, where the plugin answers later; after
            // SignOutForTest(true), every sign-in fails until a test calls SignOutForTest(false).
            signedIn = !signInFails;
            callback(signedIn, signedIn ? string.Empty : "Sign-in failed");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4
    }

    public enum SelectUIStatus
    {
        SavedGameSelected = 1,
        UserClosedUI = 2
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public TimeSpan? UpdatedPlayedTime;
        public string UpdatedDescription;

        public struct Builder
        {
            TimeSpan? playedTime;
            string description;

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
            public Builder WithUpdatedDescription(string newDescription) { description = newDescription; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { UpdatedPlayedTime = playedTime, UpdatedDescription = description }; }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    // Opening a name creates or opens that save; CommitUpdate stores its bytes.
    class SavedGameClient : ISavedGameClient
    {
        class Save : ISavedGameMetadata
        {
            public string Filename { get; set; }
            public byte[] data = new byte[0];
            public string description;
            public TimeSpan playedTime;
        }

        readonly Dictionary<string, Save> saves = new Dictionary<string, Save>();

        /// <summary>
        /// The source and resolutionStrategy arguments are ignored, since each name maps to just
        /// one stored save and no conflict can arise.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            Save save;
            if (!saves.TryGetValue(filename, out save))
            {
                save = new Save { Filename = filename };
                saves[filename] = save;
            }
            callback(SavedGameRequestStatus.Success, save);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            Save save;
            if (metadata == null || !saves.TryGetValue(metadata.Filename, out save)) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            completedCallback(SavedGameRequestStatus.Success, save.data);
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // No picker is shown: the first stored save is chosen at once, and with none stored
            // the answer is UserClosedUI, as if the player had closed the UI; the title, count and
            // flags are ignored.
            foreach (Save save in saves.Values)
            {
                callback(SelectUIStatus.SavedGameSelected, save);
                return;
            }
            callback(SelectUIStatus.UserClosedUI, null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            Save save;
            if (metadata == null || !saves.TryGetValue(metadata.Filename, out save)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            save.data = updatedBinaryData;
            save.description = updateForMetadata.UpdatedDescription;
            if (updateForMetadata.UpdatedPlayedTime.HasValue) save.playedTime = updateForMetadata.UpdatedPlayedTime.Value;
            callback(SavedGameRequestStatus.Success, metadata);
        }
    }
}
