/*
 * Routes game sound and music requests to AudioController by fixed audio names. A component
 * instance plays soundName on click. The static helpers play or stop named effects, switch the
 * background music, and store the Game and Music category volumes in PlayerPrefs. The end-of-game
 * helpers stop the music and, when given a callback, hook it to the sound's completion, with a
 * delayed call as the fallback if no sound object is returned.
 */
using UnityEngine;

public class FWViewAudioHandle : MonoBehaviour{
    public string soundName = "ButtonClick";
    public enum FWSoundType
    {
        None,
    }

    /// <summary>
    /// Turns off any UIPlaySound on the same object, so the click sound comes from OnClick below
    /// rather than from that component.
    /// </summary>
    private void OnEnable()
    {
        if (GetComponent<UIPlaySound>() != null)
        {
            GetComponent<UIPlaySound>().enabled = false;
        }
    }

    private void OnClick()
    {
        AudioController.Play(soundName);
    }

    public static void PlayAudio_MatchingGame()
    {
        AudioController.Play("Matching", 0.6f, 0, 0);
    }

    public static void PlayAudio_MatchComplete()
    {
        AudioController.Play("MatchCompleted");
    }

    public static void StopAudio_MatchingGame()
    {
        AudioController.Stop("Matching");
    }

     public static void PlayAudio_StartGame()
     {
     }

     public static void PlayAudio_Dispatchsoldider()
     {
         // The integer Random.Range excludes its upper bound, so this picks SendTroop1, SendTroop2
         // or SendTroop3.
         AudioController.Play("SendTroop" + UnityEngine.Random.Range(1,4), 0.6f, 0, 0);
     }

     public static void PlayAudio_SoldidersFighting()
     {
     }

     public static void StopAudio_SoldiderFighting()
     {
     }

     public static void PlayAudio_SuccessOccupy()
     {
         AudioController.Play("Alert");
     }

     public static void PlayAudio_BeOccupy()
     {
         AudioController.Play("Alert");
     }

     public static void PlayAudio_towerAttack()
     {

        AudioController.Play("Bomb");
     }
     public static void PlayAudio_TechnologyTowerUpgrade()
     {
         AudioController.Play("TechnologyTowerUpgrade");
     }
     public static void PlayAudio_AttackTowerUpgrade()
     {
         AudioController.Play("TurretUpgrade");
     }
     public static void PlayAudio_ProducationTowerUpgrade()
     {
         AudioController.Play("BarrackUpgrade");
     }
     public static void PlayAudio_towerUpgradeComplete()
     {
     }

     public static void PlayAudio_GameTimeOut(AudioObject.AudioEventDelegate callBack)
     {
         AudioController.StopMusic(0.5f);
         // With no callback the TimeOut sound is not played at all; only the music stops.
         if (callBack != null)
         {
             AudioObject audioObj = AudioController.Play("TimeOut");
             if (audioObj != null)
             {
                 audioObj.completelyPlayedDelegate = callBack;
             }
             else
             {
                 // If Play returned no object, the callback still runs later through
                 // CallLaterMono, here with a new AudioObject, whereas the win and lose helpers
                 // pass null.
                 CallLaterMono.instance.delayCall(() =>
                 {
                     callBack(new AudioObject());
                 }, 3);
             }
         }
     }

     public static void PlayAudio_GameWin(AudioObject.AudioEventDelegate callback)
     {
         AudioController.StopMusic(1f);
         // Callbacks given here must accept a null argument, because the fallback path below
         // passes one.
         if (callback != null)
         {
             AudioObject audioObj = AudioController.Play("Win");
             if (audioObj != null)
             {
                 audioObj.completelyPlayedDelegate = callback;
             }
             else
             {
                 CallLaterMono.instance.delayCall(() =>
                 {
                     callback(null);
                 }, 3);
             }
         }
     }

     public static void PlayAudio_GameLose(AudioObject.AudioEventDelegate callback)
     {
         AudioController.StopMusic(1f);
         if (callback != null)
         {
             AudioObject audioObj = AudioController.Play("Fail");
             if (audioObj != null)
             {
                 audioObj.completelyPlayedDelegate = callback;
             }
             else
             {
                 CallLaterMono.instance.delayCall(() =>
                 {
                     callback(null);
                 }, 3);
             }
         }
     }

     public static void PlayAudio_Typing()
     {
         // Checking IsPlaying first keeps repeated calls from starting overlapping Typing sounds.
         if (!AudioController.IsPlaying("Typing"))
         {
             AudioController.Play("Typing");
         }
     }

     public static void StopAudio_Tying()
     {
         AudioController.Stop("Typing");
     }
      


     public static void PlayMusic_MainpageBg()
     {
         AudioController.StopMusic(1f);
         AudioController.PlayMusic("MainPage");
     }

     public static void PlayMusic_Welcome()
     {
         AudioController.PlayMusic(string.Empty);
     }
     public static void PlayMusic_BattleLoop(int index)
     {
         AudioController.StopMusic(1f);
         // Clamps index to the range 1 to 3: for example, 0 plays Battle1 and 5 plays Battle3.
         if (index < 1)
         {
             index = 1;
         }else if(index > 3)
         {
             index = 3;
         }
         AudioController.PlayMusic("Battle" + index);
     }

     public static void SetAudioVolume(float volume)
     {
         AudioController.SetCategoryVolume("Game", volume);
         PlayerPrefs.SetFloat("AudioVolume", volume);
     }

     public static float GetAudioVolume()
     {
         // Reapplies the saved volume, defaulting to 1.0, before reading it back, so calling this
         // also restores the stored setting to AudioController.
         AudioController.SetCategoryVolume("Game",PlayerPrefs.GetFloat("AudioVolume", 1.0f));
         return AudioController.GetCategoryVolume("Game");
     }

     public static void SetMusicVolume(float volume)
     {
         AudioController.SetCategoryVolume("Music", volume);
         // At full volume or above, the main page music is restarted, which also stops whatever
         // music was playing.
         if (volume >= 1.0f)
         {
             PlayMusic_MainpageBg();
         }
         PlayerPrefs.SetFloat("MusicVolume", volume);
         
     }

     public static float GetMusicVolume()
     {
         // Same restore-then-read pattern as GetAudioVolume, applied to the Music category.
         AudioController.SetCategoryVolume("Music", PlayerPrefs.GetFloat("MusicVolume", 1.0f));
         return AudioController.GetCategoryVolume("Music");
     }


}
