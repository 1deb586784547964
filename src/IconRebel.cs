/*
 * Rebel count label with a rock icon, which Init hides by setting its alpha to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconRebel : MonoBehaviour
{
    public Text Count;
    public Image RockIcon;

    public Transform CachedTransform { get; private set; }

	void Awake()
	{
		CachedTransform = transform;
	}

    public void Init()
    {
        SetRockIconActive(false);
    }

    public void SetRockIconActive(bool isActive)
    {
        RockIcon.color = isActive ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0f);
    }
}
