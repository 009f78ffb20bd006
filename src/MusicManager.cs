using UnityEngine;

/// <summary>
/// Music and sound effects, kept across scene loads. Clips are Resources "Sound/<name>"; nothing
/// plays while the music setting (PlayerPrefs "IsMusicOn", default on) is off.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    AudioSource music;
    AudioSource effect;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        music.playOnAwake = false;
        music.loop = true;
        effect = gameObject.AddComponent<AudioSource>();
        effect.playOnAwake = false;
    }

    public bool IsMusicOn
    {
        get { return PlayerPrefs.GetInt("IsMusicOn", 1) == 1; }
    }

    static AudioClip Clip(string name)
    {
        return Resources.Load<AudioClip>("Sound/" + name);
    }

    public void Play(AudioClip clip)
    {
        if (IsMusicOn) effect.PlayOneShot(clip);
    }

    void PlayEffect(string name)
    {
        Play(Clip(name));
    }

    // Starts the named music from its beginning.
    void StartMusic(string name)
    {
        music.Stop();
        music.clip = Clip(name);
        if (IsMusicOn) music.Play();
    }

    /// <summary>
    /// Resumes the music paused by PauseBGM.
    /// </summary>
    public void PlayBGM()
    {
        if (IsMusicOn) music.Play();
    }

    /// <summary>
    /// Starts the game music.
    /// </summary>
    public void PlayBGM1() { StartMusic("GameBGM"); }
    public void PlayMenuBGM() { StartMusic("MenuBGM"); }
    public void PauseBGM() { music.Pause(); }

    public void PlayBomb() { PlayEffect("Bomb"); }
    public void PlayBossDie() { PlayEffect("BossDie"); }
    public void PlayBossHungry() { PlayEffect("BossHungry"); }
    public void PlayCheer() { PlayEffect("Cheer"); }
    public void PlayCoin() { PlayEffect("Coin"); }
    public void PlayDie() { PlayEffect("Die"); }
    public void PlayDuck() { PlayEffect("Duck"); }
    public void PlayEndTutorial() { PlayEffect("EndTutorial"); }
    public void PlayJump() { PlayEffect("Jump"); }
    public void PlayResurrect() { PlayEffect("Resurrect"); }
    public void PlayRideRocket() { PlayEffect("RideRocket"); }
    public void PlayRideShark() { PlayEffect("RideShark"); }
    public void PlaySharkOutoffWater() { PlayEffect("SharkOutoffWater"); }
    public void PlaySlide() { PlayEffect("Slide"); }
    public void PlaySmallBossBorn() { PlayEffect("SmallBossBorn"); }
    public void PlayerScrollLeft() { PlayEffect("ScrollLeft"); }
    public void PlayerScrollRight() { PlayEffect("ScrollRight"); }
    public void PlayerScrollUp() { PlayEffect("ScrollUp"); }
    public void PlayerScrollDown() { PlayEffect("ScrollDown"); }

    /// <summary>
    /// The voice of the role with this item id (Sound/Role<roleId>).
    /// </summary>
    public void PlayerRoleSound(int roleId) { PlayEffect("Role" + roleId); }
}
