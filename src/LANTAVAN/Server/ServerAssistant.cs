namespace LANTAVAN.Server {
    using System;
    using System.IO;
    using System.Text;
    using GooglePlayGames;
    using GooglePlayGames.BasicApi.SavedGame;
    using LANTAVAN.Server.Local;
    using UnityEngine;

    /// <summary>
    /// Keeps the local User in a file on this device and, while signed in, in the Play Games saved game.
    /// </summary>
    public static class ServerAssistant {
        private const string CLOUD_SAVE_NAME = "user";

        private static string UserPath {
            get { return Path.Combine(Application.persistentDataPath, "user.json"); }
        }

        public static void Initialization(Action callback) {
            Directory.CreateDirectory(Application.persistentDataPath);
            callback();
        }

        /// <summary>
        /// Loads the user saved on this device, or makes and saves a new one.
        /// </summary>
        public static void Login(Action callback) {
            string saved = FileIO.Read(UserPath);
            if (saved != null) {
                Debug.Log("ServerAssistant - Login() : Loaded the user saved on this device.");
                UserAssistant.LocalUser = FileIO.Deserialize<User>(saved);
                // A player who bought a hammer has no ads: SetupAutoInterstitial turned them on at load.
                Ads.AdVendor.UseAutoAds &= UserAssistant.LocalUser.showAds;
                callback();
            } else {
                Debug.Log("ServerAssistant - Login() : No saved user, made a new one.");
                UserAssistant.LocalUser = UserAssistant.NewUser();
                // A signed-in player on a new device takes the cloud copy before it is saved over.
                Restore(() => Save(callback));
            }
        }

        public static bool IsAuthenticated() {
            return Social.localUser.authenticated;
        }

        public static void Save(Action callback) {
            string json = FileIO.Serialize(UserAssistant.LocalUser);
            FileIO.Write(UserPath, json);

            OpenCloudSave(game => {
                PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(),
                    Encoding.UTF8.GetBytes(json), (status, updated) => {
                        if (status != SavedGameRequestStatus.Success) {
                            Debug.Log("ServerAssistant - Save() : Cloud save failed: " + status);
                        }
                        Call(callback);
                    });
            }, callback);
        }

        /// <summary>
        /// Merges the cloud copy into the local user; a merged player without ads gets no auto ads.
        /// </summary>
        public static void Restore(Action callback) {
            OpenCloudSave(game => {
                PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (status, data) => {
                    if (status == SavedGameRequestStatus.Success && data.Length > 0) {
                        Debug.Log("ServerAssistant - Restore() : Merging the cloud save.");
                        UserAssistant.LocalUser.Merge(FileIO.Deserialize<User>(Encoding.UTF8.GetString(data)));
                        Ads.AdVendor.UseAutoAds &= UserAssistant.LocalUser.showAds;
                    }
                    Call(callback);
                });
            }, callback);
        }

        /// <summary>
        /// Runs onOpen with the open cloud save, or onFailed when signed out or the save does not open.
        /// </summary>
        private static void OpenCloudSave(Action<ISavedGameMetadata> onOpen, Action onFailed) {
            if (!IsAuthenticated()) {
                Call(onFailed);
                return;
            }

            PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(CLOUD_SAVE_NAME,
                DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (status, game) => {
                    if (status == SavedGameRequestStatus.Success) {
                        onOpen(game);
                    } else {
                        Debug.Log("ServerAssistant - Cloud save did not open: " + status);
                        Call(onFailed);
                    }
                });
        }

        private static void Call(Action callback) {
            if (callback != null) {
                callback();
            }
        }
    }
}
