// Stands in for the sign-in plug-in's saved games (GooglePlayGames.BasicApi.SavedGame): each saved game is a
// file under Application.persistentDataPath/cloud/, its metadata beside it in <name>.meta.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Only these two statuses exist here; the plug-in also reports other failures, such as
	/// timeouts, which this stub never produces.
	/// </summary>
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		TimeSpan TotalTimePlayed { get; }
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	public class SavedGameMetadataUpdate
	{
		internal string strDescription;
		internal TimeSpan tsPlayedTime;

		public class Builder
		{
			private SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();
			public Builder WithUpdatedDescription(string description) { update.strDescription = description; return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { update.tsPlayedTime = newPlayedTime; return this; }
			public SavedGameMetadataUpdate Build() { return update; }
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;
	using GooglePlayGames.BasicApi.SavedGame;

	internal class SavedGameFile : ISavedGameMetadata
	{
		public string strPath;

		// The played time last committed, from the second line of the metadata file; a new saved game has none.
		public TimeSpan TotalTimePlayed
		{
			get { return File.Exists(strPath + ".meta") ? TimeSpan.Parse(File.ReadAllLines(strPath + ".meta")[1]) : TimeSpan.Zero; }
		}
	}

	internal class SavedGameClient : ISavedGameClient
	{
		private PlayGamesLocalUser user;
		public SavedGameClient(PlayGamesLocalUser user) { this.user = user; }

		/// <summary>
		/// The data source and the conflict strategy are ignored, since one local file per name
		/// never conflicts. The callback runs before this method returns, unlike the plug-in, whose
		/// callback comes later.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			callback(SavedGameRequestStatus.Success, new SavedGameFile { strPath = Path.Combine(Application.persistentDataPath, "cloud", filename) });
		}

		// A saved game never committed reads as empty, as a new one does on the service.
		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			string strPath = ((SavedGameFile)metadata).strPath;
			completedCallback(SavedGameRequestStatus.Success, File.Exists(strPath) ? File.ReadAllBytes(strPath) : new byte[0]);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			string strPath = ((SavedGameFile)metadata).strPath;
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			File.WriteAllBytes(strPath, updatedBinaryData);
			File.WriteAllText(strPath + ".meta", updateForMetadata.strDescription + "\n" + updateForMetadata.tsPlayedTime);
			callback(SavedGameRequestStatus.Success, metadata);
		}
	}
}
