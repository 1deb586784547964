/*
 * Unity component that draws one fort's icon: its sprite, star row, power and build labels,
 * mission mark, upgrade button and circular border spline. LandscapeFortCtrl creates it, calls
 * Init with itself, and then pushes changes through the Refresh and border colour methods. Every
 * refresh reads the fort, so these methods are valid only between Init and DestroyView. Update
 * polls each frame to show the upgrade button only on the player's forts that can upgrade.
 * Clicking the button opens a confirm dialog, and its Yes starts the upgrade.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LandscapeFortView : MonoBehaviour, IPointerClickHandler, IInitializePotentialDragHandler {
    public Image Model;
    public Button BtnUpgrade;
    public Text NameLabel;
    public Text HpLabel;
    public Text UpgradingLabel;
    public Image ExclamationMark;
    public Transform Stars;

    public Transform CachedTransform { get; private set; }

    /// <summary>
    /// Tracked so the fort ctrl can skip redrawing a border that already has the wanted colour.
    /// </summary>
    public bool IsBorderColorRed { get; private set; }

    private LandscapeFortCtrl _fort;
    private GameObject _btnUpgradeGameObject;
    private DialogData _dialogData;
    private BorderSpline _borderSpline;

    private void Awake() {
        CachedTransform = transform;
        Tool.DataIntegrity.CheckNotNull(Model);
        Tool.DataIntegrity.CheckNotNull(NameLabel);
        Tool.DataIntegrity.CheckNotNull(HpLabel);
        Tool.DataIntegrity.CheckNotNull(UpgradingLabel);
        Tool.DataIntegrity.CheckNotNull(ExclamationMark);
        Tool.DataIntegrity.CheckNotNull(Stars);
        // The button starts hidden; Update shows it once an upgrade becomes possible.
        _btnUpgradeGameObject = BtnUpgrade.gameObject;
        _btnUpgradeGameObject.SetActive(false);
        SetExclamationMark(false);
    }

    private void Start() {
        BtnUpgrade.onClick.AddListener(() => {
            // _dialogData also serves as an open-dialog flag, so repeated clicks do not stack
            // dialogs; both callbacks clear it.
            if (_dialogData == null && _fort.CanUpgrade()) {
                _dialogData = new DialogData {
                    Title = LocalizationManager.Get("FortUpgradeTitle"),
                    Message = _fort.GetDialogText(),
                    BtnYesOkClickCallback = BtnYesClickCallback,
                    BtnNoClickCallback = BtnNoClickCallback
                };
                DialogWindow.Show(_dialogData);
            }
        });
    }

    private void Update() {
        if (_fort == null) {
            return;
        }
        // Polled every frame because eligibility depends on farmers and build state that change
        // elsewhere; SetActive is called only when the visible state has to flip.
        if (_fort.OwnerCountry == Game.World.Player && _fort.CanUpgrade()) {
            if (!_btnUpgradeGameObject.activeSelf) {
                BtnUpgrade.gameObject.SetActive(true);
            }
        }
        else if (BtnUpgrade.gameObject.activeSelf) {
            BtnUpgrade.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// _fort must be set before the refreshes, which all read it; the border circle also needs the
    /// fort's Radius.
    /// </summary>
    public void Init(LandscapeFortCtrl fort) {
        _fort = fort;
        RefreshModel();
        RefreshStars();
        RefreshMission();
        RefreshUpgradingInfo();
        RefreshPower();
        CreateAreaCircle();
        NameLabel.text = fort.OwnerCountry.LandName;
    }

    /// <summary>
    /// Returns the border and every star to the pool and drops the fort reference, so no Refresh
    /// method may be called after this.
    /// </summary>
    public void DestroyView() {
        if (_borderSpline != null) {
            Game.Static.GameObjectPool.Push(_borderSpline.CachedGameObject);
        }
        _borderSpline = null;
        while (Stars.childCount != 0) {
            Transform child = Stars.GetChild(Stars.childCount - 1);
            Game.Static.GameObjectPool.Push(child.gameObject);
        }

        _fort = null;
    }

    public void RefreshPower() {
        HpLabel.text = _fort.Power + "/" + _fort.PowerMax;
    }

    public void RefreshUpgradingInfo() {
        // 100 is what the ctrl reports when no build is running.
        if (_fort.UpgradingInPercent == 100) {
            UpgradingLabel.gameObject.SetActive(false);
        }
        else {
            UpgradingLabel.gameObject.SetActive(true);
            UpgradingLabel.text = _fort.UpgradingInPercent + "%";
        }
    }

    public void RefreshModel() {
        // Skips the Resources load when the sprite already matches the config's image name.
        if (Model.sprite.name == _fort.ImageName) {
            return;
        }
        Model.sprite = Resources.Load<Sprite>("Textures/" + _fort.ImageName);
    }

    /// <summary>
    /// Adds or removes star icons until their count matches Level. With 3 stars and level 1, the
    /// last two go back to the pool; with 1 star and level 3, two new icons are created.
    /// </summary>
    public void RefreshStars() {
        byte levelFort = _fort.Level;
        if (Stars.childCount == levelFort) {
            return;
        }
        int starsGoCount = Stars.childCount;
        if (starsGoCount > levelFort) {
            int count = starsGoCount - levelFort;
            for (int i = 0; i < count; i++) {
                Transform child = Stars.GetChild(Stars.childCount - 1);
                Game.Static.GameObjectPool.Push(child.gameObject);
            }
        }
        else {
            int count = levelFort - starsGoCount;
            for (int i = 0; i < count; i++) {
                Transform star = Game.MapDrawer.Icon.CreateStarIcon();
                star.SetParent(Stars);
                star.localScale = Vector3.one;
            }
        }
    }

    public void RefreshMission() {
        SetExclamationMark(_fort.IsMission);
    }

    public void DrawBorderSplineColorToRed() {
        IsBorderColorRed = true;
        _borderSpline.SetOutlineColor1(Constants.Fort.OUTLINE_COLOR1_RED);
        _borderSpline.SetOutlineColor2(Constants.Fort.OUTLINE_COLOR2_RED);
        _borderSpline.RefreshSpline();
    }

    public void DrawBorderSplineColorToBlue() {
        IsBorderColorRed = false;

        _borderSpline.SetOutlineColor1(Constants.Fort.OUTLINE_COLOR1_BLUE);
        _borderSpline.SetOutlineColor2(Constants.Fort.OUTLINE_COLOR2_BLUE);
        _borderSpline.RefreshSpline();
    }

    /// <summary>
    /// Empty bodies: the pointer events are received and do nothing.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) { }

    public void OnInitializePotentialDrag(PointerEventData eventData) { }

    /// <summary>
    /// Clears the pending dialog, starts the upgrade, hides the button until Update finds another
    /// upgrade possible, and refreshes the play screen's manager data.
    /// </summary>
    private void BtnYesClickCallback() {
        if(Game.Fsm.State != GameStates.PlayerMove) {
            LogUtils.Wtf(Game.Fsm.State + " is not PlayerMove");
        }
        _dialogData = null;
        _fort.StartUpgrading();
        BtnUpgrade.gameObject.SetActive(false);
        GuiBsStatePlay statePlay = (GuiBsStatePlay) Game.Gui.StateHandler;
        statePlay.UpdateManagerData();
    }

    private void BtnNoClickCallback() {
        _dialogData = null;
    }

    /// <summary>
    /// Samples 36 points 10 degrees apart. It places a temporary child Radius units along local x,
    /// then rotates this transform around z and reads the child's world position at each step. 36
    /// steps of 10 degrees make 360, so the transform ends at its starting rotation.
    /// </summary>
    private void CreateAreaCircle() {
        Transform center = Tool.Builder.CreateChild(CachedTransform).transform;
        center.localPosition = Vector3.right*_fort.Radius;

        Vector2[] posArray = new Vector2[36];
        for (int i = 0; i < posArray.Length; i++) {
            CachedTransform.Rotate(Vector3.forward, 10);
            posArray[i] = center.position;
        }
        Tool.Builder.DetachAndDestroyGo(center);

        // The border comes from the pool, is forced to z -31, and is sized from Radius: radius 4
        // gives an outline width of 2 and a normal offset of -1.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/BorderFort");
        GameObject go = Game.Static.GameObjectPool.Pop(prefab, default(Vector3), default(Quaternion));
        go.transform.SetParent(CachedTransform);
        _borderSpline = go.GetComponent<BorderSpline>();
        Tool.DataIntegrity.CheckNotNull(_borderSpline);
        Vector3 v = _borderSpline.CachedTransform.position;
        _borderSpline.CachedTransform.position = new Vector3(v.x, v.y, -31f);
        _borderSpline.CachedRageSpline.SetOutlineWidth(_fort.Radius * 0.5f);
        _borderSpline.CachedRageSpline.SetOutlineNormalOffset(-_fort.Radius * 0.25f);
        _borderSpline.ChangeOutlineToLoop();
        _borderSpline.UpdateBorderMesh(posArray);
        _borderSpline.CachedRageSpline.RefreshAllRageSplines();
        DrawBorderSplineColorToBlue();
    }

    /// <summary>
    /// Only the alpha changes, so the mark's object stays active.
    /// </summary>
    private void SetExclamationMark(bool isActive) {
        ExclamationMark.color = isActive ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0);
    }
}
