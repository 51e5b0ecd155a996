/*
 * Central sound helper. Static methods pick a serialized clip by string key, take a base volume
 * and pitch from the static tuning fields, and play it once on an AudioSource the caller passes
 * in. Every play ends in SetAudioClip, which randomises the pitch to between 0.8x and 1.25x of the
 * requested value and plays with PlayOneShot. Mixer volumes are set through exposed parameter
 * names and saved to config, and Start restores the saved BGM and SE values. GetAddedAudioSource
 * hands out an idle extra AudioSource from a pool on this object and grows the pool when every
 * source is busy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// リソースファイルで扱いにくいため20230726からAudioSourceを使うことに移行する
/// </summary>
public class AudioInterface : MonoBehaviour
{
    /// <summary>
    /// Shared instance that every static method reads for clips and the mixer. Awake makes a second
    /// copy destroy itself.
    /// </summary>
    public static AudioInterface instance;

    /// <summary>
    /// The code relies on these names in this mixer: the exposed parameters "BGM_vol", "SE_vol",
    /// "UI_SE_vol" and "Battle_SND_ph", and a group matching "Battle_SND/SE".
    /// </summary>
    [SerializeField]
    private AudioMixer All_sound_mixer;

    /// <summary>
    /// 以降、clipの調整などもこちらで対応する
    /// </summary>
    [SerializeField]
    private AudioClip player_pickup_clip;

    [SerializeField]
    private AudioClip player_gaugemax_clip;

    [SerializeField]
    private AudioClip player_shoot_clip;

    [SerializeField]
    private AudioClip player_boo_clip;

    [SerializeField]
    private AudioClip player_low_attack_clip;

    [SerializeField]
    private AudioClip player_middle_attack_clip;

    [SerializeField]
    private AudioClip player_high_attack_clip;

    [SerializeField]
    private AudioClip object_bound_Wood_clip;

    [SerializeField]
    private AudioClip object_bound_Plastic_clip;

    [SerializeField]
    private AudioClip object_bound_Rubber_clip;

    [SerializeField]
    private AudioClip object_bound_Paper_clip;

    [SerializeField]
    private AudioClip object_bound_Water_clip;

    [SerializeField]
    private AudioClip object_bound_Metal_clip;

    [SerializeField]
    private AudioClip object_bound_Sound_clip;

    [SerializeField]
    private AudioClip object_bound_Ultrasound_clip;

    [SerializeField]
    private AudioClip object_bound_Electric_clip;

    [SerializeField]
    private AudioClip object_bound_Fresh_clip;

    [SerializeField]
    private AudioClip object_bound_Don_clip;

    [SerializeField]
    private AudioClip object_bound_Beam_clip;

    [SerializeField]
    private AudioClip player_wind_clip;

    //プレイヤー音の調整パラメータ
    private static float player_pickup_pit = 1.1f;

    /// <summary>
    /// Used by SetSoundPickPlayer as the multiplier on player_pickup_pit, giving a base pitch of
    /// 1.1 × 1.2 = 1.32 before randomisation.
    /// </summary>
    private static float player_pick_pit = 1.2f;

    private static float player_shoot_pit = 0.8f;

    private static float player_sound_vol = 0.6f;

    //ショットガンの倍率
    //XS S M L
    private static float bullet_pit_S = 1.3f;

    /// <summary>
    /// XS and S share pitch 1.3. Any unrecognised size falls back to this medium 1.0.
    /// </summary>
    private static float bullet_pit_M = 1.0f;

    private static float bullet_pit_L = 0.6f;

    //防御時攻撃音の調整
    private static float player_attack_vol = 0.5f;

    private static float low_attack = 1f;

    /// <summary>
    /// XS and S hits share this pitch and differ only by clip.
    /// </summary>
    private static float low_attack_pit = 1.4f;

    private static float middle_attack = 2f;

    private static float middle_attack_pit = 0.8f;

    private static float high_attack_pit = 0.6f;

    //ぶつかった時の音のパラメータ
    private static float bound_vol = 0.3f;

    /// <summary>
    /// Used only for the Wind sound.
    /// </summary>
    private static float drone_vol = 0.1f;

    /// <summary>
    /// Base pitch for material bounces, divided by mass. For example, mass 2 gives 0.8 × 0.5 = 0.4,
    /// which is then randomised to between 0.32 and 0.5.
    /// </summary>
    private static float bound_pit = 0.8f;

    //ui音の調整
    [SerializeField]
    private AudioClip ui_count_clip;

    [SerializeField]
    private AudioClip ui_start_clip;

    [SerializeField]
    private AudioClip ui_end_clip;

    [SerializeField]
    private AudioClip ui_key_alarm_clip;

    [SerializeField]
    private AudioClip ui_Mecha_clip;

    [SerializeField]
    private AudioClip ui_pingpong_clip;

    [SerializeField]
    private AudioClip ui_Close_clip;

    /// <summary>
    /// Only Count, Go and End use this volume. The other UI keys play at bound_vol (0.3).
    /// </summary>
    private static float ui_vol = 0.7f;

    /// <summary>
    /// Static pool of extra sources added to this object. It is emptied when a new instance takes
    /// over, so components from an earlier object are not handed out.
    /// </summary>
    private static List<AudioSource> audioSource_add_list = new List<AudioSource>();

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else if (instance == null)
        {
            instance = this;
        }

        // Runs only in the instance that becomes the shared one, because a duplicate returns
        // before reaching this line.
        audioSource_add_list.Clear();
    }

    void Start()
    {
        // Saved config values go straight to the mixer as parameter values, and the setters then
        // save them back unchanged.
        SetChangeBGMVolme(SaveDataInterface.LoadFloatConfigData("BGM_vol"));

        SetChangeSEVolme(SaveDataInterface.LoadFloatConfigData("SE_vol"));
    }

    /// <summary>
    /// Configから音量を操作する際の
    /// </summary>
    /// <param name="vol"></param>
    public static void SetChangeSEVolme(float vol)
    {
        // The SE and UI SE groups always take the same value.
        SetAudioVolume("SE_vol", vol);

        SetAudioVolume("UI_SE_vol", vol);

        SaveDataInterface.SaveFloatConfigData("SE_vol", vol);
    }

    public static void SetChangeBGMVolme(float vol)
    {
        SetAudioVolume("BGM_vol", vol);

        SaveDataInterface.SaveFloatConfigData("BGM_vol", vol);
    }

    //GUI系
    //設定した項目に基づいて返す

    /// <summary>
    /// AudioMixerのグループが渡されていないなら
    ///　毎回変な処理する予定
    /// </summary>
    private static void SetAudioAddSetting()
    {
        AudioSource audio_source = instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

        // FindMatchingGroups can return several groups. The first match is used.
        audio_source.outputAudioMixerGroup = instance.All_sound_mixer.FindMatchingGroups("Battle_SND/SE")[0];

        audioSource_add_list.Add(audio_source);
    }

    public static AudioSource GetAddedAudioSource()
    {
        // Returns the first idle source in list order. When every source is busy, or the list is
        // empty, a new component routed to the SE group is added. The pool therefore grows to the
        // peak number of simultaneous sounds and is never shrunk here.
        if (audioSource_add_list.Count != 0)
        {
            foreach (AudioSource audioSource in audioSource_add_list)
            {
                if (!audioSource.isPlaying)
                {
                    return audioSource;
                }
            }
        }

        //見つからなかった場合
        AudioSource audio_source = instance.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

        audio_source.outputAudioMixerGroup = instance.All_sound_mixer.FindMatchingGroups("Battle_SND/SE")[0];

        audioSource_add_list.Add(audio_source);

        return audio_source;
    }

    public static float GetFloatBulletPitch(Entity_Bullet_list.Param param)
    {
        switch (param.Size)
        {
            // XS falls through to S.
            case "XS":
            case "S": return bullet_pit_S;

            case "M": return bullet_pit_M;

            case "L": return bullet_pit_L;
        }
        // Any other size string plays at medium pitch.
        return bullet_pit_M;
    }

    public static float GetFloatBulletPitchLsize()
    {
        return bullet_pit_L;
    }

    public static void SetAudioVolume(string key, float new_vol)
    {
        instance.All_sound_mixer.SetFloat(key, new_vol);
    }

    public static float GetAudioVolume(string key)
    {
        float vol;

        // GetFloat fails when the name is not an exposed parameter. In that case 0 is returned,
        // which looks the same as a real value of 0.
        if (!instance.All_sound_mixer.GetFloat(key, out vol))
        {
            return 0;
        }

        return vol;
    }

    public static void SetBattleAudioPitch(float new_pitch)
    {
        // One exposed parameter sets the pitch for the battle sound group as a whole.
        instance.All_sound_mixer.SetFloat("Battle_SND_ph", new_pitch);
    }

    //Playerの関係する処理をまとめる
    public static void SetSoundBattlePlayer(AudioSource audioSource, string control_name, Entity_Bullet_list.Param param)
    {
        // Shot pitch is 0.8 times the size factor, e.g. size L gives 0.8 × 0.6 = 0.48 before
        // randomisation.
        SetSoundPlayer(audioSource, control_name, GetFloatBulletPitch(param));
    }

    public static void SetSoundPickPlayer(AudioSource audioSource)
    {
        SetSoundPlayer(audioSource, "PickUp", player_pick_pit);
    }

    public static void SetSoundOncePlayer(AudioSource audioSource, string control_name, float pit_math = 1f)
    {
        // Starts only when the source is silent, so calls made while anything plays on it are
        // dropped.
        if (!audioSource.isPlaying)
        {
            SetSoundPlayer(audioSource, control_name, pit_math);
        }
    }

    public static void SetSoundPlayer(AudioSource audioSource, string control_name, float pit_math = 1f)
    {
        // Unknown names play nothing. GaugeMax and Boo ignore pit_math: GaugeMax uses 1.1 × 1.5 =
        // 1.65 and Boo uses 0.8.
        switch (control_name)
        {
            case "PickUp":
                SetAudioClip(audioSource, instance.player_pickup_clip,
                    player_sound_vol,
                    player_pickup_pit * pit_math);
                break;

            case "GaugeMax":
                SetAudioClip(audioSource, instance.player_gaugemax_clip,
                    player_sound_vol,
                    player_pickup_pit * 1.5f);
                break;

            case "Shoot":
                SetAudioClip(audioSource, instance.player_shoot_clip,
                    player_sound_vol,
                    player_shoot_pit * pit_math);
                break;

            case "Boo":
                SetAudioClip(audioSource, instance.player_boo_clip,
                    player_sound_vol,
                    player_shoot_pit);
                break;
        }
    }

    public static void SetSoundBulletHit(AudioSource audioSource, float attack_point)
    {
        // ObjectFunctionInterface maps the attack value to a size key, which is then played at
        // volume factor 1.
        string key = ObjectFunctionInterface.GetStringAttackPowerToKey(attack_point);

        SetSoundHitSize(audioSource, key, 1);
    }

    public static void SetSoundBulletHit(AudioSource audioSource, string attack_key)
    {
        SetSoundHitSize(audioSource, attack_key, 1);
    }

    //ヒット時の処理分ける
    //XS S M L (0.1~1) (1~10) (10~100) (100~1000)
    public static void SetSoundHitSize(AudioSource audioSource, string size, float math = 1f)
    {
        // Size keys map to clip and pitch: XS uses the low clip at 1.4, S the middle clip at 1.4,
        // M the middle clip at 0.8, L the high clip at 0.6, and any other key the low clip at 0.6.
        // Volume is 0.5 × math.
        switch (size)
        {
            case "XS":
                SetAudioClip(audioSource, instance.player_low_attack_clip,
                    player_attack_vol * math,
                    low_attack_pit);
                break;

            case "S":
                SetAudioClip(audioSource, instance.player_middle_attack_clip,
                    player_attack_vol * math,
                    low_attack_pit);
                break;

            case "M":
                SetAudioClip(audioSource, instance.player_middle_attack_clip,
                    player_attack_vol * math,
                    middle_attack_pit);
                break;

            case "L":
                SetAudioClip(audioSource, instance.player_high_attack_clip,
                    player_attack_vol * math,
                    high_attack_pit);
                break;

            default:
                SetAudioClip(audioSource, instance.player_low_attack_clip,
                    player_attack_vol * math,
                    high_attack_pit);
                break;
        }
    }

    public static void SetSoundBecameObject(AudioSource audioSource, Entity_Bullet_list.Param param)
    {
        // The bullet parameter's mass scale sets the pitch, and its material name picks the clip.
        SetSoundMaterial(audioSource, param.MassScale, param.MaterialSound);
    }

    public static void SetSoundMaterial(AudioSource audioSource, float mass, string param_key)
    {
        // Every material uses the same volume and the pitch 0.8 / mass, so heavier objects sound
        // lower. Mass is a divisor, so it must be non-zero. Unknown material names play nothing.
        switch (param_key)
        {
            case "Wood":
                SetAudioClip(audioSource, instance.object_bound_Wood_clip,
                    bound_vol,
                    (bound_pit * (1f / mass)));
                break;

            case "Plastic":
                SetAudioClip(audioSource, instance.object_bound_Plastic_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Rubber":
                SetAudioClip(audioSource, instance.object_bound_Rubber_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Paper":
                SetAudioClip(audioSource, instance.object_bound_Paper_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Water":
                SetAudioClip(audioSource, instance.object_bound_Water_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Metal":
                SetAudioClip(audioSource, instance.object_bound_Metal_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Sound":
                SetAudioClip(audioSource, instance.object_bound_Sound_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Ultrasound":
                SetAudioClip(audioSource, instance.object_bound_Ultrasound_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Electric":
                SetAudioClip(audioSource, instance.object_bound_Electric_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Fresh":
                SetAudioClip(audioSource, instance.object_bound_Fresh_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Beam":
                SetAudioClip(audioSource, instance.object_bound_Beam_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;

            case "Don":
                SetAudioClip(audioSource, instance.object_bound_Don_clip,
                    bound_vol,
                    bound_pit * (1f / mass));
                break;
        }
    }

    public static void SetSoundOtherObject(AudioSource audioSource, string control_name, float pit_math = 1f)
    {
        // Only "Wind" plays anything. pit_math is used directly as the pitch, with no base factor.
        if (control_name == "Wind")
        {
            SetAudioClip(audioSource, instance.player_wind_clip,
                drone_vol,
                pit_math);
        }
    }

    /// <summary>
    /// UIで扱いやすくする　とりあえず単発の音のつもり
    /// </summary>
    /// <param name="audioSource"></param>
    /// <param name="ui_standby_name"></param>
    public static void SetUiClip(AudioSource audioSource, string ui_standby_name, float pit_math = 0.8f)
    {
        // The default UI pitch is 0.8 before randomisation. Unknown keys play nothing.
        switch (ui_standby_name)
        {
            case "Count":
                SetAudioClip(audioSource, instance.ui_count_clip, ui_vol, pit_math);
                break;

            case "Go":
                SetAudioClip(audioSource, instance.ui_start_clip, ui_vol, pit_math);
                break;

            case "End":
                SetAudioClip(audioSource, instance.ui_end_clip, ui_vol, pit_math);
                break;

            case "Pingpong":
                SetAudioClip(audioSource, instance.ui_pingpong_clip, bound_vol, pit_math);
                break;

            case "Close":
                SetAudioClip(audioSource, instance.ui_Close_clip, bound_vol, pit_math);
                break;

            case "Mecha":
                SetAudioClip(audioSource, instance.ui_Mecha_clip, bound_vol, pit_math);
                break;

            case "Alarm":
                SetAudioClip(audioSource, instance.ui_key_alarm_clip, bound_vol, pit_math);
                break;
            case "PickUp":
                SetAudioClip(audioSource, instance.player_pickup_clip, bound_vol, pit_math);
                break;
            case "Boo":
                SetAudioClip(audioSource, instance.player_boo_clip, bound_vol, pit_math);
                break;
            case "GaugeMax":
                SetAudioClip(audioSource, instance.player_gaugemax_clip, bound_vol, pit_math);
                break;
        }
    }

    /// <summary>
    /// 一度でも発生させたいクリップはこのメソッドに着て
    /// </summary>
    /// <param name="audioSource"></param>
    /// <returns></returns>
    public static bool IsOnceRepeatSound(AudioSource audioSource)
    {
        // True when the source is idle, so a new sound would not overlap one already playing on
        // it.
        if (!audioSource.isPlaying)
        {
            return true;
        }

        return false;
    }

    private static void SetSoundOnce(AudioSource audioSource, string control_name, float pit_math = 1f)
    {
        // Uses the same GaugeMax and Boo settings as SetSoundPlayer. pit_math is not read.
        switch (control_name)
        {
            case "GaugeMax":
                SetAudioClip(audioSource, instance.player_gaugemax_clip,
                    player_sound_vol,
                    player_pickup_pit * 1.5f);
                break;

            case "Boo":
                SetAudioClip(audioSource, instance.player_boo_clip,
                    player_sound_vol,
                    player_shoot_pit);
                break;
        }
    }

    /// <summary>
    /// AudioSourceを初期化するやつ
    /// </summary>
    /// <param name="audioSource"></param>
    /// <param name="audioClip"></param>
    /// <param name="vol"></param>
    /// <param name="pit"></param>
    public static void SetAudioClip(AudioSource audioSource, AudioClip audioClip, float vol, float pit)
    {
        // Pitch and volume are properties of the source, so the next call on the same source also
        // changes them for clips still playing from it.
        audioSource.pitch = GetFloatRamdom(pit);//ここでランダム性を持たせる
        audioSource.volume = vol;
        audioSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// 0.8倍から1.25倍に乱数を振る
    /// </summary>
    /// <param name="vol"></param>
    /// <returns></returns>
    public static float GetFloatRamdom(float vol)
    {
        // The bounds are 0.8x and 1.25x, which are reciprocal factors, e.g. a base of 1.0 gives a
        // value between 0.8 and 1.25.
        return Random.Range(vol * 4f / 5f, (vol * 5f / 4f));
    }
}
