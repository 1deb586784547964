/*
 * Sets up a battle scene when it starts. It loads the chosen level if no game is loaded yet, puts
 * the game into the player's move, places the camera over the whole map, and starts game time and
 * the tutorial. Pausing the application saves the game.
 */
using System.Collections;
using UnityEngine;

public class BattleSceneCtrl : MonoBehaviour
{
    private IEnumerator Start()
    {
        // Without a level name nothing is set up.
        if (string.IsNullOrEmpty(MainGameSettings.Instance.Fullname))
        {
            Debug.LogWarning("no level");
            yield break;
        }


        // The AI test save name also stops setup here, before any loading.
        if (MainGameSettings.Instance.Fullname == Constants.SAVES_AI_TEST_FULLNAME)
        {
            Debug.LogWarning("start");
            yield break;
        }
        
        // Loading happens only when Game.View is null; campaign levels come from resources by
        // level id, others from the named file.
        if (Game.View == null)
        {
            if (MainGameSettings.Instance.IsCampaign)
            {
                yield return Game.LoadChampaignFromResources(MainGameSettings.Instance.Fullname, MainGameSettings.Instance.LevelId);
            }
            else
            {
                yield return Game.LoadGameFromFile(MainGameSettings.Instance.Fullname);
            }
        }
        Game.TriggerSystem.CheckTriggers();


        Game.Fsm.ChangeState(GameStates.PlayerMove);// Запускать обязательно здесь. Необходима готовая игровая партия.
        Game.CanvasWorldSpace.InitIcon(); // Менно здесь
        // Контроль камеры
        {
            Camera cam = CameraCtrl.Instance.CachedCamera;
            // Viewport size as a fraction of the screen, used with the map size to find the
            // maximum zoom.
            Vector2 camViewScale = new Vector2(cam.rect.width, cam.rect.height);
            CameraCtrl.Instance.Init(Tool.Screen.GetZoomMax(Game.MapCore.Size, camViewScale));
            // A 40 by 30 map centers the camera at (20, 15, -100).
            CameraCtrl.Instance.ForceSet(new Vector3(Game.MapCore.Size.column * 0.5f, Game.MapCore.Size.row * 0.5f, -100f)); // Смещаю на пол карты, ставлю отрицательное значение по оси z, чтобы растояние отображалось корректно
            CameraCtrl.Instance.ForceSet(CameraCtrl.Instance.ZoomMax);//zoom out and up
        }
        Game.Time.SetEnabled(true);

        Game.Static.Tutorial.ShowGame();
    }
    #region OnEvent

    private void OnApplicationPause()
    {
        Game.SaveGameToFile(Constants.SAVES_FULLNAME);
    }

    private void RockDebugWorld(Vector2 cellPos, float widthCell)
    {
        // Places a cube centered on the cell and slightly smaller than it: cell (3, 4) of width 1
        // gives position (3.5, 4.5, 0) and scale 0.9.
        float debugHalfWidth = widthCell * 0.5f;
        var cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        var tf = cube.transform;
        tf.position = new Vector3(cellPos.x + debugHalfWidth, cellPos.y + debugHalfWidth, 0f);
        tf.localScale = new Vector3(widthCell - 0.1f, widthCell - 0.1f, widthCell - 0.1f);
    }
    #endregion
}
