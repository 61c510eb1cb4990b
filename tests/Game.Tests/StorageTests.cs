// Saved state: the AES cache encryption (with its zlib path) and the tutorial step.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Each test has its own Harness, so a restart sees only that test's data folder.
/// </summary>
public class StorageTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	[Fact]
	public void AesRoundTripsTextAndDecompressesZlibData()
	{
		const string json = "{\"key\":\"abc\",\"stars\":[3,2,1]}";
		Assert.Equal(json, AES.DecryptSharedKey(AES.EncryptSharedKey(json)));

		// data the server sends compressed: zlib, then encrypted with the shared key
		byte[] compressed = Ionic.Zlib.ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(json));
		// Key and IV are read by reflection from AES's private static fields, so the test encrypts
		// with the same secret that DecryptSharedKey uses.
		string key = (string)typeof(AES).GetField("m_SharedKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		string iv = (string)typeof(AES).GetField("m_SharedIV", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// The settings here (256-bit blocks, CBC, zero padding) must match the decrypting side, or
		// the decrypted bytes will not inflate.
		var aes = new RijndaelManaged { Padding = PaddingMode.Zeros, Mode = CipherMode.CBC, KeySize = 256, BlockSize = 256 };
		byte[] encrypted = aes.CreateEncryptor(Encoding.UTF8.GetBytes(key), Encoding.UTF8.GetBytes(iv)).TransformFinalBlock(compressed, 0, compressed.Length);
		// The second argument makes DecryptSharedKey inflate the zlib data after decrypting, which
		// must give back the original JSON.
		Assert.Equal(json, AES.DecryptSharedKey(Convert.ToBase64String(encrypted), true));
	}

	[Fact]
	public void TutorialStepNeverMovesBackwardsAndSurvivesARestart()
	{
		TutorialSaveData.InitTutorialStep();
		// TutorialSave returns true for a later step and false for an earlier one, which leaves
		// PlaySecondStage saved.
		Assert.True(TutorialSaveData.TutorialSave(Tutorial.TutorialStep.PlaySecondStage));
		Assert.False(TutorialSaveData.TutorialSave(Tutorial.TutorialStep.PlayFirstStage));
		game.Restart();
		Assert.Equal(Tutorial.TutorialStep.PlaySecondStage, TutorialSaveData.TutorialData);
	}

	[Fact]
	public void CachedModelsAreKeptEncryptedAcrossRuns()
	{
		var me = new FacebookUserData { uid = 100001, first_name = "Alex", last_name = "Player", name = "Alex Player" };
		game.Call<UserModel>((ok, err) => API_UserCreate.Connect(me, ok, err));
		// The cached profile is kept encrypted in PlayerPrefs, so the first name never appears in
		// plain text, yet after a restart the uid loads back.
		Assert.DoesNotContain("Alex", UnityEngine.PlayerPrefs.GetString("FacebookMyProfile"));
		game.Restart();
		Assert.Equal("100001", ModelCacheHelper.LoadFacebookMyProfile().uid);
	}
}
