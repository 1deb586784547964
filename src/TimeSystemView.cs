/*
 * Forwards Unity's Update, LateUpdate and FixedUpdate to the owning TimeSystem. On any exception
 * it reports to analytics, logs a warning and pauses the game by setting the time scale to 0. The
 * owner is set once through SetOwner right after the view is created.
 */
using System;
using UnityEngine;

public class TimeSystemView : MonoBehaviour
{
    private TimeSystem _ownerTimeSystem;

    // === Unity === //
    void Update()
    {
        try
        {
            _ownerTimeSystem.UnityUpdateCallback();
        }
        catch (Exception e)
        {
            ProcessException(e);
        }
    }

    void LateUpdate()
    {
        try
        {
            _ownerTimeSystem.UnityLateUpdateCallback();
        }
        catch (Exception e)
        {
            ProcessException(e);
        }
    }

    void FixedUpdate()
    {
        try
        {
            _ownerTimeSystem.UnityFixedUpdateCallback();
        }
        catch (Exception e)
        {
            ProcessException(e);
        }
    }

    public void SetOwner(TimeSystem owner)
    {
        if (owner == null) throw new ArgumentNullException("owner");
        
        // A second SetOwner call throws, so a view serves one TimeSystem.
        if (_ownerTimeSystem != null) throw new Exception(GetType() + " is inited already");

        _ownerTimeSystem = owner;
    }

    #region Private
    private void ProcessException(Exception e)
    {
        Game.Static.Analytics.EventException("msg=" + e.Message + "\nstackTrace=" + e.StackTrace);
        Debug.LogWarning("EXCEPTION: msg=" + e.Message + "\nstackTrace=" + e.StackTrace);
        _ownerTimeSystem.SetTimeScale(0);
    }
    #endregion
}
