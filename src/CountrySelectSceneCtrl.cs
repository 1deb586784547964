/*
 * Runs the country-selection scene. Start creates a new game, fits the camera to the whole map,
 * shows the current player country's name and turns on touch zoom. SelectCountry moves the player
 * marking to another land by refreshing names and borders in a coroutine. The _ready flag blocks
 * overlapping selections and button presses. Back closes the game and loads the main scene, while
 * Start saves the game with the chosen country and loads the battle scene.
 */
using System.Collections;
using static Tool;
using UnityEngine;
using UnityEngine.UI;

public class CountrySelectSceneCtrl : MonoBehaviour {
    //--------------------------------------------------------
    public Text CountryName;
    public Button BtnBack;
    public Button BtnStart;

    //--------------------------------------------------------
    private TouchCameraZoom _touchCameraZoom;

    //--------------------------------------------------------
    private int _landId;
    /// <summary>
    /// Cleared while a refresh coroutine runs. Once a button fires it stays false, so later clicks
    /// and selections are ignored.
    /// </summary>
    private bool _ready = true;

    /// <summary>
    /// Set in Awake. A second instance is logged through LogUtils.Wtf and still replaces the first.
    /// </summary>
    public static CountrySelectSceneCtrl Instance { get; private set; }

    private void Awake() {
        if (Instance != null) {
            LogUtils.Wtf();
        }

        Instance = this;

        BtnBack.onClick.AddListener(() => {
                                        if (_ready) {
                                            _ready = false;
                                            DestroyTouchCameraZoom();
                                            Game.CloseGame();
                                            SceneLoader.Load("_Main");
                                        }
                                    });
        BtnStart.onClick.AddListener(() => {
                                         if (_ready) {
                                             _ready = false;
                                             DestroyTouchCameraZoom();

                                             // The player is reset and then assigned the selected
                                             // land before saving, so the written file holds this
                                             // choice.
                                             Game.World.ForceResetPlayer();
                                             Game.SetPlayerCountry(_landId);
                                             Game.SaveGameToFile(Constants.SAVES_FULLNAME);

                                             // Keeps the game view object alive through the scene
                                             // load.
                                             DontDestroyOnLoad(Game.View.CachedGameObject);
                                             MainGameSettings.Instance.Fullname = Constants.SAVES_FULLNAME;

                                             SceneLoader.Load("Battle");
                                         }
                                     });
    }

    /// <summary>
    /// The camera stays disabled until the game exists and the camera has been placed at the map
    /// centre at maximum zoom.
    /// </summary>
    private IEnumerator Start() {
        CameraCtrl.Instance.CameraDisable();
        Debug.LogWarning("START");
        yield return Game.CreateNewGame();
        Game.CanvasWorldSpace.InitIcon();

        Camera cam = CameraCtrl.Instance.CachedCamera;
        Vector2 camViewScale = new Vector2(cam.rect.width, cam.rect.height);
        CameraCtrl.Instance.Init(Tool.Screen.GetZoomMaxFullMap(Game.MapCore.Size, camViewScale));
        // Centre of the map: half the column count as x, half the row count as y, z at -100.
        CameraCtrl.Instance.ForceSet(new Vector3((Game.MapCore.Size.column * 0.5f), (Game.MapCore.Size.row * 0.5f), -100));
        CameraCtrl.Instance.ForceSet(CameraCtrl.Instance.ZoomMax);
        CameraCtrl.Instance.CameraEnable();

        Game.CanvasWorldSpace.Background.CanvasView.CachedGameObject.layer = 0;

        // Starts from the land the world already assigns to the player.
        _landId = Game.World.Player.LandId;
        LandscapeCountryCtrl country = Game.World.GetCountry(_landId, true);

        CountryName.text = country.LandName;

        _touchCameraZoom = new TouchCameraZoom();
        _touchCameraZoom.SubscribeEvent();
    }

    public void SelectCountry(int landId) {
        if (_ready) {
            StartCoroutine(RefreshNames(landId));
        }
    }

    /// <summary>
    /// Land id 55 is handled apart: choosing it is logged, it goes ahead even when unchanged, and
    /// it is never reset or set as the player. Any other land that is already selected is ignored.
    /// </summary>
    private IEnumerator RefreshNames(int landId) {
        DataIntegrity.CheckTrue(_ready);
        if (landId == 55) {
            LogUtils.Wtf();
        }
        if (_landId == 55 || landId == 55 || _landId != landId) {
            _ready = false;
            int oldLandId = _landId;
            _landId = landId;

            // The old land's marking is cleared and its name redrawn before the new land is set,
            // and each redraw is awaited in turn.
            if (oldLandId != 55) {
                Game.World.ForceResetPlayer();
                yield return
                    StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(new LandscapeLandCtrl[] { Game.World.GetCountry(oldLandId, true) }));
            }
            if (_landId != 55) {
                Game.World.ForceSetPlayer(_landId);
                yield return
                    StartCoroutine(Game.MapDrawer.CountryName.RefreshNames(new LandscapeLandCtrl[] { Game.World.GetCountry(_landId, true) }));
            }

            // Borders are redrawn for both lands, and then the name label is updated.
            Game.MapDrawer.Border.ForceDrawDottedLineOnBlack(oldLandId);
            Game.MapDrawer.Border.ForceDrawDottedLineOnPlayer(_landId);

            LandscapeCountryCtrl country = Game.World.GetCountry(_landId, true);
            CountryName.text = country.LandName;

            _ready = true;
        }
    }

    /// <summary>
    /// Returns early once cleared, so repeated calls do nothing.
    /// </summary>
    private void DestroyTouchCameraZoom() {
        if (_touchCameraZoom == null)
            return;
        _touchCameraZoom.UnsubscribeEvent();
        _touchCameraZoom = null;
    }
}
