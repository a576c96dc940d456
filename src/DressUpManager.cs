/*
 * Runs the dress-up screen. Start caches the canvas, the message box prefab and the item list
 * content in static fields, resets the static flags, plays the parts buttons' animation from its
 * beginning and fills the album slots from saved PNG files. Each frame the parts buttons are
 * disabled while the item list holds any child, and enabled otherwise. The static helpers let
 * other scripts play an Animator state at a set speed and turn a PNG file into a sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DressUpManager : MonoBehaviour {
    // ボタンが押されている最中かどうか
    public static bool ButtonPressFlg;
    // アルバムプレビュー中かどうか
    public static bool AlbumPreviewFlg;
    public static bool AlbumModeFlg;
    // Canvas
    public static Transform Canvas;
    // メッセージボックス
    public static GameObject MessageBoxPrefab;
    // 衣装リスト
    static Transform ItemList;

    // Use this for initialization
    void Start () {
        MessageBoxPrefab = Resources.Load<GameObject>("Prefabs/MessageBox");
        Canvas = GameObject.Find("Canvas").transform;
        // ItemList stays null until Start runs, which is why Update checks it for null.
        ItemList = Canvas.Find("ItemList/Viewport/Content");
        // フラグ初期化
        ButtonPressFlg = false;
        AlbumPreviewFlg = false;
        AlbumModeFlg = false;
        // A speed of 1 plays the state forward, and a start of 0 plays it from the beginning.
        PlaybackAnimation(GameObject.Find("Canvas/PartsButtons"), "PartsButtons", 1, 0);
        LoadAlbumData();
    }
	
	// Update is called once per frame
	void Update () {
        // 衣装リストにアイテムが表示されている場合
        if (ItemList != null && ItemList.childCount != 0) {
            // ボタンを押せない様にする。
            SetEnable(false);
        }
        else {
            // ボタンを押せるようにする。
            SetEnable(true);
        }
		
	}

    // ボタンを押せるかどうか
    static void SetEnable(bool flg) {
        Transform PartsButtons = GameObject.Find("Canvas/PartsButtons").transform;
        foreach(Transform partsButton in PartsButtons) {
            // Only Button.enabled changes, so the buttons stay visible but ignore clicks. Each
            // direct child must carry a Button.
            partsButton.GetComponent<Button>().enabled = flg;
        }
    }

    /// <summary>
    /// アルバムにある写真をUIに反映させる。
    /// </summary>
    static void LoadAlbumData() {
        Transform List = GameObject.Find("Canvas/MyAlbum/Content").transform;
        string fileName = string.Empty;
        int counter = 1;

        foreach (Transform tran in List) {
            // The counter gives the file name, padded to two digits: the first slot reads
            // favorite01.png and the twelfth reads favorite12.png.
            fileName = System.IO.Path.Combine(Application.persistentDataPath, "Images/favorite" + string.Format("{0:D2}", counter) + ".png");
            Sprite sp = DressUpManager.TextureToSprite(fileName);
            // A missing file gives null, which leaves that slot unchanged.
            if(sp != null) {
                tran.Find("CaptureImage").GetComponent<Image>().enabled = true;
                tran.Find("CaptureImage").GetComponent<Image>().sprite = sp;
                tran.Find("CaptureImage").GetComponent<Button>().enabled = true;
            }
            // The counter goes up even for empty slots, so the nth child always maps to the nth
            // file.
            counter++;
        }
    }

    // アニメーション再生
    public static Animator PlaybackAnimation(GameObject gameObj, string animName, int pos, float start) {
        Animator anim = gameObj.GetComponent<Animator>();
        anim.SetFloat("Speed", pos);
        anim.Play(Animator.StringToHash(animName), 0, start);
        return anim;
    }

    /// <summary>
    /// Returns null when no file exists at the path.
    /// </summary>
    public static Sprite TextureToSprite(string filePath) {
        Sprite sprite = null;
        if (System.IO.File.Exists(filePath)) {
            // 画像ファイル読み込み
            byte[] dataBuf = System.IO.File.Exists(filePath) ? System.IO.File.ReadAllBytes(filePath) : null;

            if(dataBuf != null) {
                // LoadImage resizes the texture to the PNG's own size. The sprite rectangle still
                // uses the screen size.
                Texture2D texture = new Texture2D(Screen.width, Screen.height);
                texture.LoadImage(dataBuf);

                // テクスチャ構築
                sprite = Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);
            }
        }
        return sprite;
    }
}
