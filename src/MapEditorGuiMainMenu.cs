/*
 * Draws an immediate-mode map editor menu that lets the user create a small, medium or big map
 * under a typed file name, import a map file through a file browser, pick an editor rock, load the
 * game save, or open any map file found in the application data folder. A set of boolean flags
 * picks which screen OnGUI draws each frame, and the button handlers switch screens by flipping
 * those flags. _fileNameArray is filled by RefreshLevelFiles, and each entry is joined back to
 * _applicationPath when a map is loaded. Start must run before the first OnGUI so the file list
 * and rock buttons exist.
 */
using UnityEngine;

public class MapEditorGuiMainMenu : MonoBehaviour
{
    #region Member

    private Rect _boxRect; // 共通のboxRect
    private string[] _fileNameArray; // 見つかったmapファイルの名前一覧
    private Point2Int _mapSizeToCreate; // マップのサイズ
    private bool _showMainMenu = true; // メインメニューの表示
    private string _fileNameToCreate = string.Empty; // 入力したマップ名を代入
    private bool _gameSaveExists; // ゲームのセーブファイルがあるかどうか
    private string _applicationPath; // ファイル保存場所
    private bool _showEnterFileName; // filenameを入力するフォーム
    private bool _showEditorRock; // editor rockを開く
    private GUIContent[] _rockContents;
    // import
    private FileBrowser _fileBrowser;
    private bool _showImport;

    #endregion

    private void Start()
    {
        // Builds the file list here so _fileNameArray is never null when GuiMainMenu reads its
        // Length.
        RefreshLevelFiles();
        // game save
        _gameSaveExists = System.IO.File.Exists(Constants.SAVES_FULLNAME);
        // new Editor rock gui
        var rockNames = Constants.Rocks.ROCK_TEXTURE_ARRAY; // ロックの名前
        _rockContents = new GUIContent[rockNames.Length]; // 入れ物を作って
        for (var i = 0; i < _rockContents.Length; i++)
        {
            // The labels keep the same order as ROCK_TEXTURE_ARRAY, so a button's index can be
            // used to look up its rock name again in GuiBtnLoadRock.
            _rockContents[i] = new GUIContent("Load " + rockNames[i]);
        }
    }

    private void OnGUI()
    {
        // Only the first true flag in this order is drawn. The main menu therefore hides every
        // other screen until a handler sets _showMainMenu to false.
        if (_showMainMenu) // main menu
        {
            GuiMainMenu();
        }
        else if (_showEnterFileName) // fileにする名前を入力
        {
            GuiEnterFileName();
        }
        else if (_showEditorRock) // editor rock
        {
            GuiEditorRocks();
        }
        else if (_showImport)
        {
            // The scene skin is applied just before the browser draws, and only on the import
            // screen.
            GUI.skin = MapEditorSceneCtrl.Instance.Skin;
            _fileBrowser.OnGUI();
        }
    }

    #region method

    /// <summary>
    /// マップファイルの再取得
    /// </summary>
    public void RefreshLevelFiles()
    {
        _applicationPath = Application.dataPath;
        // Only the top level of the data folder is searched, and only names ending in the save
        // extension are kept. When nothing matches, the array is empty, which the menu reports as
        // no levels.
        var filePaths = System.IO.Directory.GetFiles(Application.dataPath, "*" + Constants.SAVE_FILE_EXTENSION);
        // 見つかったファイルごとに処理
        _fileNameArray = new string[filePaths.Length];
        if (filePaths.Length != 0)
        {
            for (var i = 0; i < filePaths.Length; i++)
            {
                var filePath = filePaths[i];
                var fileInfo = new System.IO.FileInfo(filePath);
                _fileNameArray[i] = fileInfo.Name;
            }
        }
    }

    /// <summary>
    /// メインメニューのgui
    /// </summary>
    private void GuiMainMenu()
    {
        // The box is drawn with the rect captured on the last repaint, because the size of the
        // vertical group is only known after it has been laid out. On the first frame it is a zero
        // rect.
        GUI.Box(_boxRect, string.Empty); // boxの表示
        GUILayout.BeginVertical();
        GUILayout.Space(5);

        if (GUILayout.Button("Create small map"))
        {
            _mapSizeToCreate = Constants.BattleMap.MAP_SMALL;
            _showMainMenu = false;
            _showEnterFileName = true;
        }
        if (GUILayout.Button("Create medium map"))
        {
            _mapSizeToCreate = Constants.BattleMap.MAP_MEDIUM;
            _showMainMenu = false;
            _showEnterFileName = true;
        }
        if (GUILayout.Button("Create big map"))
        {
            _mapSizeToCreate = Constants.BattleMap.MAP_LARGE;
            _showMainMenu = false;
            _showEnterFileName = true;
        }

        GUILayout.Space(10);
        GuiBtnImport();
        GuiBtnEditorRocks();

        GUILayout.Space(10);
        // セーブデータのロード
        if (_gameSaveExists)
        {
            if (GUILayout.Button("Load save"))
            {
                MapEditorSceneCtrl.Instance.LoadSavedMap();
            }
        }
        else
        {
            GUILayout.Label("no game save");
        }

        GUILayout.Space(10);
        // mapのロード
        if (_fileNameArray.Length == 0)
        {
            GUILayout.Label("no levels");
        }
        else
        {
            for (var i = 0; i < _fileNameArray.Length; i++)
            {
                var fileName = _fileNameArray[i];
                var fullName = System.IO.Path.Combine(_applicationPath, fileName);
                if (GUILayout.Button(fileName))
                {
                    MapEditorSceneCtrl.Instance.LoadMap(fullName);
                }
            }
        }

        GUILayout.Space(5);
        GUILayout.EndVertical();

        // During the layout event GetLastRect does not return the real rect, so the value is
        // stored only on repaint.
        if (Event.current.type == EventType.Repaint)
        {
            _boxRect = GUILayoutUtility.GetLastRect();
        }
    }

    /// <summary>
    /// mapファイルにする名前を入力するエリア
    /// </summary>
    private void GuiEnterFileName()
    {
        GUILayout.Space(5);
        GUILayout.Label("Enter file name");

        _fileNameToCreate = GUILayout.TextField(_fileNameToCreate);
        // The Create button is not drawn while the name is empty. For example, typing arena gives
        // arena plus the save extension, placed in the data folder.
        if (!string.IsNullOrEmpty(_fileNameToCreate) && GUILayout.Button("Create"))
        {
            var fileName = _fileNameToCreate + Constants.SAVE_FILE_EXTENSION;
            var filePath = System.IO.Path.Combine(_applicationPath, fileName);
            MapEditorSceneCtrl.Instance.CreateMap(_mapSizeToCreate, filePath); // 新たに作る
        }

        GUILayout.Space(10);
        GuiBtnBack();
    }

    /// <summary>
    /// import する
    /// </summary>
    private void GuiBtnImport()
    {
        if (!GUILayout.Button("Import")) return;

        // The browser keeps a 100 pixel margin on every side. On a 1920 by 1080 screen it is 1720
        // by 880 pixels, placed at (100, 100).
        _fileBrowser = new FileBrowser(new Rect(100, 100, Screen.width - 200, Screen.height - 200),
            "Choose file", FileSelectedCallback)
        {
            SelectionPattern = "*" + Constants.SAVE_FILE_EXTENSION,
            DirectoryImage = MapEditorSceneCtrl.Instance.DirectoryImage,
            FileImage = MapEditorSceneCtrl.Instance.FileImage
        };
        _showImport = true;
        _showMainMenu = false;
    }

    /// <summary>
    /// editor rockを開く
    /// </summary>
    private void GuiBtnEditorRocks()
    {
        if (!GUILayout.Button("Open Editor Rock")) return;
        _showMainMenu = false;
        _showEnterFileName = false;
        _showEditorRock = true;
    }

    /// <summary>
    /// editor rockをロード
    /// </summary>
    /// <param name="rock"></param>
    /// <param name="index"></param>
    private void GuiBtnLoadRock(GUIContent rock, int index)
    {
        if (!GUILayout.Button(rock)) return;
        // Looks up the name by index instead of using the label text, because the label has Load
        // in front of the name.
        MapEditorSceneCtrl.Instance.LoadRock(Constants.Rocks.ROCK_TEXTURE_ARRAY[index]);
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    private void GuiBtnBack()
    {
        if (!GUILayout.Button("Back")) return;
        // Clears the chosen size so a later Create starts again from a menu choice.
        _mapSizeToCreate = Point2Int.Zero;
        _showMainMenu = true;
        _showEnterFileName = false;
        _showEditorRock = false;
    }

    /// <summary>
    /// rockを選択して編集開始
    /// </summary>
    private void GuiEditorRocks()
    {
        GUILayout.Space(5);
        GUILayout.Label("Select rock");

        for (var i = 0; i < _rockContents.Length; i++)
        {
            GuiBtnLoadRock(_rockContents[i], i);
        }

        GUILayout.Space(10);
        GuiBtnBack();
    }

    /// <summary>
    /// import btn
    /// </summary>
    /// <param name="path"></param>
    private void FileSelectedCallback(string path)
    {
        CopyFile(path);
        // Even when the path is empty or missing and nothing is copied, the browser is dropped and
        // the main menu comes back.
        _fileBrowser = null; // Clear out ref
        _showImport = false;
        _showMainMenu = true;
    }

    /// <summary>
    /// ファイルをコピー
    /// </summary>
    /// <param name="path"></param>
    private void CopyFile(string path)
    {
        if (string.IsNullOrEmpty(path)) return;
        if (!System.IO.File.Exists(path)) return;
        var name = Tool.IO.GetName(path);
        // Overwrites any existing file of that name in the data folder. The refresh that follows
        // lets the copied file appear as a load button.
        System.IO.File.Copy(path, System.IO.Path.Combine(_applicationPath, name), true);
        RefreshLevelFiles();
    }

    #endregion
}
