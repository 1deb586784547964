/*
 * Keeps one looping background-music source alive across scene loads. Any later copy destroys its
 * own game object in Awake, so Instance always refers to the first copy.
 */
using UnityEngine;

public class AudioSystem : MonoBehaviour
{
    private AudioSource _audioSource;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            _audioSource = GetComponent<AudioSource>();
            _audioSource.loop = true;
            DontDestroyOnLoad(gameObject);
            // When Constants.DEBUG is set, music stays silent until Play is called.
            if (!Constants.DEBUG)
            {
                Play();
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public bool IsPlaying
    {
        get
        {
            return _audioSource.isPlaying;
        }
    }

    public void Play()
    {
        _audioSource.Play();
    }

    public void Pause()
    {
        _audioSource.Pause();
    }

    public static AudioSystem Instance { get; private set; }
}
