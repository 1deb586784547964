/*
 * Applies camera zoom from input events. The mouse wheel adds to the zoom, and a two-finger pinch
 * changes it by the change in distance between the fingers. The result is set on CameraCtrl only
 * in the country selection scene, or in the play state with no panel open or with the creation
 * window shown. SubscribeEvent and UnsubscribeEvent must be paired, since InputSystem logs
 * listeners left at destruction.
 */
using UnityEngine;

public class TouchCameraZoom
{
    private const float TOUCH_ZOOM_SPEED = 0.1f;
    private const float MOUSE_ZOOM_SPEED = 20f;

    public void SubscribeEvent()
    {
        Game.Input.AddListener(InputSystemChangeCallback);
    }

    public void UnsubscribeEvent()
    {
        Game.Input.RemoveListener(InputSystemChangeCallback);
    }

    private void InputSystemChangeCallback()
    {
        if (Game.Input.DeviceType == InputDeviceType.KeyAndMouse)
        {
            float deltaWheel = Game.Input.MouseScrollWheel;

            if (Tool.Math.IsFloatZero(deltaWheel))
            {
                return;
            }

            float oldZoom = CameraCtrl.Instance.Zoom;
            // A wheel delta of 0.1 adds 0.1 × 20 = 2 to the zoom.
            float newZoom = oldZoom + deltaWheel * MOUSE_ZOOM_SPEED;
            UpdateCameraZoom(newZoom);
        }
        else
        {
            // This branch also runs for device None, where the raw touch count is 0 and it
            // returns.
            if (Input.touchCount != 2)
            {
                return;
            }

            // The indexes are finger ids, so this reads fingers 0 and 1.
            InputTouchData touch0 = Game.Input.Touches[0];
            InputTouchData touch1 = Game.Input.Touches[1];

            Vector2 startPos0 = new Vector2(touch0.Xstart, touch0.Ystart);
            Vector2 startPos1 = new Vector2(touch1.Xstart, touch1.Ystart);

            // Pinches that started outside the camera view are ignored.
            if (!CameraCtrl.Instance.InCamera(startPos0) || !CameraCtrl.Instance.InCamera(startPos1))
            {
                return;
            }

            Vector2 pos0 = new Vector2(touch0.X, touch0.Y);
            Vector2 pos1 = new Vector2(touch1.X, touch1.Y);
            Vector2 prevPos0 = new Vector2(touch0.Xprev, touch0.Yprev);
            Vector2 prevPos1 = new Vector2(touch1.Xprev, touch1.Yprev);

            float dist = Mathf.Abs(Vector2.Distance(pos0, pos1));
            float prevDist = Mathf.Abs(Vector2.Distance(prevPos0, prevPos1));

            if (Tool.Math.IsFloatEqual(dist, prevDist))
            {
                return;
            }

            float deltaZoom = dist - prevDist;

            float oldZoom = CameraCtrl.Instance.Zoom;
            // Spreading the fingers lowers the zoom: a distance growing from 200 to 250 px takes
            // 50 × 0.1 = 5 off the zoom.
            float newZoom = oldZoom - deltaZoom * TOUCH_ZOOM_SPEED;
            UpdateCameraZoom(newZoom);
        }
    }

    private void UpdateCameraZoom(float zoom)
    {
        if (IsStateSelectCountry())
        {
            CameraCtrl.Instance.ForceSet(zoom);
        }
        else if (IsStatePlay() || IsPanelCreation())
        {
            // Zoom input is dropped while the camera is busy.
            if (CameraCtrl.Instance.IsWorking)
            {
                return;
            }
            CameraCtrl.Instance.ForceSet(zoom);
            // The position is fetched only after the new zoom is set.
            CameraCtrl.Instance.ForceSet(CameraCtrl.Instance.GetPositionWithoutBlackScreen());
        }
    }

    private bool IsStateSelectCountry()
    {
        return CountrySelectSceneCtrl.Instance != null;
    }

    private bool IsStatePlay()
    {
        return Game.Gui != null && Game.Gui.State == GuiStates.Play && ((GuiBsStatePlay)Game.Gui.StateHandler).VisiblePanel == null;
    }

    private bool IsPanelCreation()
    {
        return Game.Gui != null && Game.Gui.State == GuiStates.Play && ((GuiBsStatePlay)Game.Gui.StateHandler).CreationWindow.IsVisible;
    }
}
