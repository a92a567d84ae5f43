// Stand-in for Audio Toolkit's AudioController: no sound is played (Play answers null, as for an unknown audio item); category volumes are kept.
using System.Collections.Generic;

public class AudioController
{
    private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

    public static AudioObject Play(string audioID)
    {
        return null;
    }

    public static AudioObject Play(string audioID, float volume, float delay, float startTime)
    {
        return null;
    }

    public static AudioObject PlayMusic(string audioID)
    {
        return null;
    }

    public static bool Stop(string audioID)
    {
        return false;
    }

    public static void StopMusic(float fadeOut)
    {
    }

    public static bool IsPlaying(string audioID)
    {
        return false;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        categoryVolumes[name] = volume;
    }

    public static float GetCategoryVolume(string name)
    {
        float volume;
        return categoryVolumes.TryGetValue(name, out volume) ? volume : 0f;
    }
}
