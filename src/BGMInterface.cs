/*
 * Plays background music on one AudioSource that Start fetches and stores in a static field. The
 * mode methods choose a clip, at random for battle or from stage and survival state for story, and
 * pass it to SetBGMSelectStart. That method resets time, pitch and volume and starts playback. The
 * Stop/ReStart pair saves and restores the play position. The Input pair also remembers whether
 * music was playing, so resuming only restarts music that was running before.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

//各シーン始めと　シーン終わり停止する
public class BGMInterface : MonoBehaviour
{
    /// <summary>
    /// Shared instance. Awake makes a later copy destroy its game object.
    /// </summary>
    public static BGMInterface instance;

    /// <summary>
    /// Static, so it is assigned by whichever instance runs Start. Every method needs Start to have
    /// run first.
    /// </summary>
    private static AudioSource audioSource;

    [SerializeField]
    private AudioMixer All_sound_mixer;

    [SerializeField]
    private AudioClip bgm_menu_clip;

    [SerializeField]
    private AudioClip[] bgm_battle_clips;

    [SerializeField]
    private AudioClip bgm_story_Multi_clip;

    [SerializeField]
    private AudioClip bgm_story_clip;

    [SerializeField]
    private AudioClip bgm_story_boss_clip;

    [SerializeField]
    private AudioClip bgm_story_lastboss_clip;

    [SerializeField]
    private AudioClip bgm_story_lastboss_bass_clip;

    [SerializeField]
    private AudioClip bgm_story_ending_clip;

    /// <summary>
    /// Applied to every newly selected clip. The 0.5 set in Start lasts only until the first clip
    /// is chosen.
    /// </summary>
    private static float standard_vol = 0.6f;

    private static float finished_pitch = 0.5f;

    private static float finished_vol = 0.3f;

    /// <summary>
    /// Saved position in seconds. SetBGMSelectStart resets it to 0, the stop methods set it, and
    /// the restart methods read it.
    /// </summary>
    private static float audio_time_now;

    public enum BGM_MODE
    {
        STOP,
        MOVE
    }

    /// <summary>
    /// Records whether music was playing when SetBGMStopInput last ran. It starts as STOP.
    /// </summary>
    private static BGM_MODE next_scean = BGM_MODE.STOP;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        audioSource.volume = 0.5f;
    }

    public static void SetBGMMenuStart()
    {
        SetBGMSelectStart(instance.bgm_menu_clip);
    }

    public static void SetBGMBattleStart()
    {
        // Integer Random.Range excludes the upper bound, so any index from 0 to Length-1 can be
        // picked. An empty array would throw.
        SetBGMSelectStart(instance.bgm_battle_clips[Random.Range(0, instance.bgm_battle_clips.Length)]);
    }

    public static void SetBGMEndingStart()
    {
        SetBGMSelectStart(instance.bgm_story_ending_clip);
    }

    public static void SetBGMStoryStart()
    {
        // Checks run in order. The thank-you stage and ending mode get the ending clip, a stage
        // with an empty enemy list gets the multi clip, the last story stage gets the boss clip
        // through SetBGMEnding, and any other stage gets the story clip.
        if (SceneManagementInterface.IsStageThankyou())
        {
            SetBGMEndingStart();
        }
        else if (SceneManagementInterface.GetEnemyStageNowParam().list.Count == 0)
        {
            SetBGMSelectStart(instance.bgm_story_Multi_clip);
        }
        else if (PlayerInterface.IsPlayEndingMode())
        {
            SetBGMEndingStart();
        }
        else if(SceneManagementInterface.IsStoryLastStage())
        {
            SetBGMEnding();
        }
        else
        {
            SetBGMSelectStart(instance.bgm_story_clip);
        }
    }

    public static void SetBGMSurvivalStart(string key)
    {
        //サバイバルでは最後の審判の1分前を使うことになるので特殊な使い方になる
        
        if(SurvivalStageInterface.IsSurvivalRobotLimitNear() && PlayerInterface.IsSurvivalLastDecision())
        {
            // When the robot limit is near and the last decision is active, Start clears the clip
            // and Harf and Boss use the last-boss tracks. Unknown keys change nothing in this
            // branch, while the other branch falls back to the multi clip.
            switch (key)
            {
                case "Start": SetBGMSelectNull(); break;
                case "Harf": SetBGMSelectStart(instance.bgm_story_lastboss_bass_clip); break;
                case "Boss": SetBGMSelectStart(instance.bgm_story_lastboss_clip); break;
            }
            
        }
        else
        {
            switch (key)
            {
                case "Start": SetBGMSelectStart(instance.bgm_story_Multi_clip); break;
                case "Harf": SetBGMSelectStart(instance.bgm_story_clip); break;
                case "Boss": SetBGMSelectStart(instance.bgm_story_boss_clip); break;
                default: SetBGMSelectStart(instance.bgm_story_Multi_clip); break;
            }
        }
    }
    

    public static void SetBGMEnding()
    {
        SetBGMSelectStart(instance.bgm_story_boss_clip);
    }

    public static void SetBGMSelectStart(AudioClip clip)
    {
        audioSource.clip = clip;

        audio_time_now = 0;

        audioSource.time = 0;

        audioSource.pitch = 1f;

        audioSource.volume = standard_vol;

        SetBGMReStart();
    }

    public static void SetBGMSelectNull()
    {
        // Only the clip is cleared. Stop is not called and the position is not saved.
        audioSource.clip = null;
    }

    public static void SetBGMReStart()
    {
        // Resumes from the saved position, which is 0 right after SetBGMSelectStart.
        audioSource.time = audio_time_now;

        audioSource.Play();
    }
    public static void SetBGMStop()
    {
        // The position is saved before stopping, so SetBGMReStart can resume from it.
        audio_time_now = audioSource.time;

        audioSource.Stop();
    }

    public static bool IsBGMPlay()
    {
        return audioSource.isPlaying;
    }

    //エンディングとかの終了処理のように非同期で音を止めたい時も同じく
    public static void SetBGMProcessing()
    {
        // These values stay until the next SetBGMSelectStart restores pitch 1 and the standard
        // volume.
        audioSource.pitch = finished_pitch;

        audioSource.volume = finished_vol;
    }

    public static void SetBGMReStartInput()
    {
        // Under STOP the source stays silent, so music that was already stopped before the pause
        // does not start again.
        switch (next_scean)//PlayのときだけBGMを流し直させ
        {
            case BGM_MODE.MOVE:

                audioSource.time = audio_time_now;

                audioSource.Play();

                break;
        }
    }

    public static void SetBGMStopInput()
    {
        //Playなら種痘状態STOPは止める
        if (audioSource.isPlaying)
        {
            // Marks that music was playing, so SetBGMReStartInput will resume it from the saved
            // time.
            next_scean = BGM_MODE.MOVE;

            audio_time_now = audioSource.time;

            audioSource.Stop();
        }
        else
        {
            next_scean = BGM_MODE.STOP;
        }
    }
}
