/*
 * A scene-persistent singleton plays sound effects and fades volume through one AudioSource. Awake
 * keeps the first instance and caches its AudioSource, so Instance and m_audioSource are set
 * before PlayEffect or a fade uses them. PlayEffect maps each SoundType to a clip, picks a random
 * clip for the types backed by arrays, and plays only while the saved sound setting is 1. FadeIn
 * and FadeOut ramp the same source's volume over one second, gated by a separate saved flag.
 */
using UnityEngine;
using System.Collections;
public enum SoundType
{
    Bomb,
    Button,

    Close,
    LevelComplete,
    ErrorWord,
    MainStart,
    RightWord,
    Tap,
    Tip,
    WordAppear
}
public class BackgroundMusic : MonoBehaviour
{
	private enum Fade
	{
		In = 0,
		Out = 1
	}
    public static BackgroundMusic Instance;
    public AudioClip BombSound;
    public AudioClip ButtonSound;
    public AudioClip CloseSound;
    public AudioClip LevelCompleteSound;
    public AudioClip[] ErrorSound;
    public AudioClip MainStartSound;
    public AudioClip RightWordSound;
    public AudioClip[] TapSound;
    public AudioClip[] TipSound;
    public AudioClip WordApearSound;

    private AudioSource m_audioSource;

    /// <summary>
    /// An unset key reads as 1, so sound starts on; only 1 counts as on, and setting any other
    /// value also disables the AudioSource.
    /// </summary>
    public int SoundOnOff
    {
        set
        {
            PlayerPrefs.SetInt("spoertwnswe爽肤水", value);
			m_audioSource.enabled = (value == 1);
        }
        get
        {
            return PlayerPrefs.GetInt("spoertwnswe爽肤水", 1);
        }
    }

    public void PlayEffect(SoundType type)
    {
        if (SoundOnOff != 1)
        {
            return;
        }
        if (type == SoundType.Bomb)
        {
            m_audioSource.PlayOneShot(BombSound);
        }
        else if (type == SoundType.Button)
        {
            m_audioSource.PlayOneShot(ButtonSound);
        }
        else if (type == SoundType.Close)
        {
            m_audioSource.PlayOneShot(CloseSound);
        }
        else if (type == SoundType.LevelComplete)
        {
            m_audioSource.PlayOneShot(LevelCompleteSound);
        }
        else if (type == SoundType.ErrorWord)
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
            // be chosen.
            m_audioSource.PlayOneShot(ErrorSound[UnityEngine.Random.Range(0, ErrorSound.Length)]);
        }
        else if (type == SoundType.MainStart)
        {
            m_audioSource.PlayOneShot(MainStartSound);
        }
        else if (type == SoundType.RightWord)
        {
            m_audioSource.PlayOneShot(RightWordSound);
        }
        else if (type == SoundType.Tap)
        {
            m_audioSource.PlayOneShot(TapSound[UnityEngine.Random.Range(0, TapSound.Length)]);
        }
        else if (type == SoundType.Tip)
        {
            m_audioSource.PlayOneShot(TipSound[UnityEngine.Random.Range(0, TipSound.Length)]);
        }
        else if (type == SoundType.WordAppear)
        {
            m_audioSource.PlayOneShot(WordApearSound);
        }
    }

    void Awake()
    {
        // A later copy, such as one from loading the scene again, destroys itself and leaves the
        // first instance in place.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        Instance = this;
        m_audioSource = GetComponent<AudioSource>();
        // Keeps this source's volume independent of the global AudioListener volume.
        m_audioSource.ignoreListenerVolume = true;
    }
	
	// Fade in
	public void FadeIn() {
        // GetInt returns 0 for an unset key, so fading stays off until music_on is saved as 1.
        if (PlayerPrefs.GetInt("music_on") != 1)
        {
            return;
        }
		StartCoroutine(FadeAudio(1.0f, Fade.In));
	}

	// Fade out
	public void FadeOut() {
        if (PlayerPrefs.GetInt("music_on") != 1) {
            return;
        }
		StartCoroutine(FadeAudio(1.0f, Fade.Out));
	}

	// Fade the audio in the desired way
	// time - takes float for the seconds
	// fadeType - Fade In for 0 or Fade Out for 1
	IEnumerator FadeAudio(float time, Fade fadeType) {
			
		// fade type
		float start = fadeType == Fade.In ? 0.0f : 1.0f;
		float end = fadeType == Fade.In ? 1.0f : 0.0f;
		
		// current time
		float i = 0.0f;
			
		// track the increments of time
		float step = (1.0f/time);
			
		// go through each time increment
		while (i <= 1.0f) {
			// With time 1.0, step is 1, so at 0.02 s per frame i grows by 0.02 per pass; Lerp
			// clamps the final i past 1 to end.
			i += step*Time.deltaTime;
			m_audioSource.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step*Time.deltaTime);
		}
	}
}
