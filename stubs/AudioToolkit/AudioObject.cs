// Stand-in for Audio Toolkit's AudioObject: a playing sound with its played-to-the-end callback.
public class AudioObject
{
    public delegate void AudioEventDelegate(AudioObject audioObject);

    public AudioEventDelegate completelyPlayedDelegate;
}
