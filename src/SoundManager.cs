using UnityEngine;

/// <summary>
/// Plays BGM and SE. One copy lives across scene loads; the copy that a newly loaded scene brings
/// destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioClip[] BGM = new AudioClip[6];     //0:タイトル 1:メイン 2:鍛冶 3:採掘 4:地下 5:プロローグ
    public AudioClip[] SE = new AudioClip[16];
    public Volume volume = new Volume();           //設定画面のスライダーから書き込まれる

    private AudioSource bgmSource;
    private AudioSource seSource;

    protected static SoundManager instance = null;

    [System.Serializable]
    public class Volume
    {
        public float BGM = 1f;
        public float SE = 1f;
    }

    /// <summary>
    /// Finds the scene instance on first use. If none exists, it logs an error and returns null.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (instance == null)
                {
                    Debug.LogError("SoundManager Instance Error");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        // 既に残っているものがあれば、新しいシーンの分は消す
        if (Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);

        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        // 鳴っているBGMにスライダーの値を毎フレーム反映（SEは鳴らす時に反映）
        bgmSource.volume = volume.BGM;
    }

    /// <summary>
    /// A BGM that is already playing is not restarted.
    /// </summary>
    public void PlayBGM(int num)
    {
        if (bgmSource.clip == BGM[num] && bgmSource.isPlaying)
        {
            return;
        }
        bgmSource.clip = BGM[num];
        bgmSource.volume = volume.BGM;
        bgmSource.Play();
    }

    public void StopBGM()
    {
        bgmSource.Stop();
    }

    public void PlaySE(int num)
    {
        seSource.volume = volume.SE;
        seSource.PlayOneShot(SE[num]);
    }

    public void PlaySE(SE_Type type)
    {
        PlaySE((int)type);
    }
}
