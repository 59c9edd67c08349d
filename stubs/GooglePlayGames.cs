// Stand-in for the Google Play Games plugin (GooglePlayGames, GooglePlayGames.BasicApi and its
// SavedGame API): setup only records the configuration; the saved-games cloud is a folder of this
// machine (Application.persistentDataPath/cloud, a file per save name). Sign-in is UnityEngine.Social's.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { EnableSavedGames = _savedGames };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
    }

    public enum SavedGameRequestStatus
    {
        Success = 1,
        TimeoutError = -1,
        InternalError = -2,
        AuthenticationError = -3,
        BadInputError = -4,
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
        }

        // All calls answer at once. One save is a file; a save never written reads as no bytes.
        class FolderSavedGameClient : ISavedGameClient
        {
            static string PathOf(ISavedGameMetadata metadata)
            {
                return Path.Combine(Application.persistentDataPath, "cloud", metadata.Filename);
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                // DataSource and the conflict strategy are ignored, as one local file never
                // conflicts; sign-in is judged by Social.localUser alone.
                if (!Social.localUser.authenticated) callback(SavedGameRequestStatus.AuthenticationError, null);
                else if (string.IsNullOrEmpty(filename)) callback(SavedGameRequestStatus.BadInputError, null);
                else callback(SavedGameRequestStatus.Success, new Metadata { IsOpen = true, Filename = filename });
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                if (metadata == null || !metadata.IsOpen) completedCallback(SavedGameRequestStatus.BadInputError, null);
                else completedCallback(SavedGameRequestStatus.Success, File.Exists(PathOf(metadata)) ? File.ReadAllBytes(PathOf(metadata)) : new byte[0]);
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
                Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                if (metadata == null || !metadata.IsOpen)
                {
                    callback(SavedGameRequestStatus.BadInputError, null);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(PathOf(metadata)));
                // The updateForMetadata argument is ignored: the bytes replace the whole file, and
                // the callback gets a new, closed metadata.
                File.WriteAllBytes(PathOf(metadata), updatedBinaryData);
                Debug.Log("Play Games: saved game " + metadata.Filename + " committed");
                callback(SavedGameRequestStatus.Success, new Metadata { IsOpen = false, Filename = metadata.Filename });
            }
        }

        readonly PlayGamesClientConfiguration _configuration;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration) { _configuration = configuration; }

        public static bool DebugLogEnabled { get; set; }

        // Null until InitializeInstance.
        public static PlayGamesPlatform Instance { get; private set; }

        // Null unless the configuration enabled saved games.
        public ISavedGameClient SavedGame
        {
            get { return _configuration.EnableSavedGames ? new FolderSavedGameClient() : null; }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        /// <summary>
        /// Unlike the plugin, which creates an instance with a default configuration when needed
        /// and makes itself Social.Active, this stub only returns Instance, which stays null if
        /// InitializeInstance was not called first.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled) Debug.Log("Play Games: activated");
            return Instance;
        }
    }
}
