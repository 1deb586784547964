/*
 * Shows frames per second in a GUIText when Constants.DEBUG is set and destroys itself otherwise.
 */
using UnityEngine;

public class FPS : MonoBehaviour {
    
    public GUIText Fps;
    private float _accum;
    private int _frames;
    private float _timeleft;

    private void Awake()
    {
        if (!Constants.DEBUG)
        {
            Destroy (gameObject);
        }
    }

    private void Update()
    {
        _timeleft -= Time.deltaTime;
        // Averages timeScale / deltaTime over about one second: 60 frames of 1/60 s at timeScale 1
        // sum to 3600, giving 60.
        _accum += Time.timeScale / Time.deltaTime;

        ++_frames;

        if (_timeleft <= 0f)
        {
            float fps = _accum / _frames;
            Fps.text = string.Format("{0:F2}", fps);

            if (fps > 40)
            {
                Fps.color = Color.green;
            }
            else if (fps > 25)
            {
                Fps.color = Color.yellow;
            }
            else
            {
                Fps.color = Color.red;
            }


            // Adding rather than assigning carries a frame's overshoot into the next second.
            _timeleft += 1.0f;
            _accum = 0f;
            _frames = 0;
        }
    }
}
