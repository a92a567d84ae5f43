// Game code on the engine stand-in's values: settings kept through PlayerPrefs in the data folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class EngineValuesTests
{
    [Fact]
    public void Sound_volume_defaults_to_full_and_a_saved_volume_comes_back_from_the_data_folder()
    {
        // Keeps the previous data folder so the finally block can restore it for later tests.
        string before = Application.persistentDataPath;
        string saved = Path.Combine(Path.GetTempPath(), "EngineValuesTests-" + Guid.NewGuid().ToString("N"));
        string fresh = saved + "-fresh";
        try
        {
            Application.persistentDataPath = saved;
            FWViewAudioHandle.SetAudioVolume(0.3f);
            // Changes the Game category volume after saving; the 0.3 read back below shows this
            // does not overwrite the saved setting.
            AudioController.SetCategoryVolume("Game", 0f);

            Application.persistentDataPath = fresh;
            // A folder with no saved settings gives the default of full volume, 1.0.
            Assert.Equal(1.0f, FWViewAudioHandle.GetAudioVolume());

            Application.persistentDataPath = saved;
            Assert.Equal(0.3f, FWViewAudioHandle.GetAudioVolume());
        }
        finally
        {
            Application.persistentDataPath = before;
            Directory.Delete(saved, true);
            Directory.Delete(fresh, true);
        }
    }
}
