using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveGameTests
{
    static string SaveFile => Path.Combine(Application.persistentDataPath, SaveGame.saveFileName);

    public SaveGameTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "riding-test-save"));
    }

    [Fact]
    public void SavedDataLoadsBack()
    {
        SaveGame.data = new GameData { soundVolume = 0.3f, completedLaps = new List<float> { 61.5f, 70f } };
        SaveGame.SaveData();
        SaveGame.data = null;

        SaveGame.LoadData();

        Assert.Equal(0.3f, SaveGame.data.soundVolume);
        Assert.Equal(new List<float> { 61.5f, 70f }, SaveGame.data.completedLaps);
    }

    [Theory]
    [InlineData("{not json")]
    [InlineData("null")]
    public void UnreadableSaveGivesDefaults(string content)
    {
        File.WriteAllText(SaveFile, content);

        SaveGame.LoadData();

        Assert.Equal(1f, SaveGame.data.soundVolume);
        Assert.Empty(SaveGame.data.completedLaps);
    }
}
