/*
 * Drives one message box instance. The caller instantiates the prefab and then calls Initialize_OK
 * or Initialize_YesNo. That call sets the text, shows either the OK button or the Yes and No pair,
 * and stores the matching callbacks. Start wires each button to a handler that goes through
 * RunEvent, which invokes the stored callback if there is one. RunEvent then always starts
 * CloseWindow, which plays the box animation backwards and destroys the whole object after a tenth
 * of a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

    /*
     * 描　　述：汎用メッセージボックスクラス(OK、Yes/No)
     */
public class MessageBoxManager : MonoBehaviour
{
    private GameObject dialog;

    //表示テキスト
    public GameObject MessageText;

    // OKボタン押下時の処理を格納する(外部から値をセットする)
    public UnityAction okEvent;

    // Yesボタン押下時の処理を格納する(外部から値をセットする)
    public UnityAction yesEvent;

    // Noボタン押下時の処理を格納する(外部から値をセットする)
    public UnityAction noEvent;

    [SerializeField]
    private UnityEvent events;

    private Animator animator;

    // Use this for initialization
    void Awake()
    {
        dialog = gameObject.transform.Find("Message").gameObject;
        MessageText = gameObject.transform.Find("Message/Text").gameObject;
        animator = dialog.GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {
        // A fresh UnityEvent replaces whatever was serialized, so each Invoke in RunEvent calls
        // only the listener just added.
        events = new UnityEvent();
        //Button OKに処理を追加
        dialog.transform.Find("OKButton").gameObject.GetComponent<Button>().onClick.AddListener(OkButton_OnClick);
        //Button Yesに処理を追加
        dialog.transform.Find("YesButton").gameObject.GetComponent<Button>().onClick.AddListener(YesButton_OnClick);
        //Button Noに処理を追加
        dialog.transform.Find("NoButton").gameObject.GetComponent<Button>().onClick.AddListener(NoButton_OnClick);
    }

    /// <summary>
    /// 題　　名：Initialize_OK関数
    /// 概　　要：OKボタンだけのメッセージを表示する
    /// 引　　数：メッセージ、Okイベント(省略可)
    /// 備　　考：使い方(MessageBoxManager.Initialize_OK("メッセージ", ()=>{処理});)
    /// </summary>
    public void Initialize_OK(string message, UnityAction okEvent = null)
    {
        SetMessage(message, true);
        // Passing null still closes the box on OK, since RunEvent skips only the invoke.
        this.okEvent = okEvent;
    }

    /// <summary>
    /// 題　　名：Initialize_YesNo関数
    /// 概　　要：確認結果がYes,Noの場合の振り分け処理
    /// 引　　数：メッセージ、Yesイベント、Noイベント
    /// 備　　考：使い方(MessageBoxManager.Initialize_YesNo("メッセージ", ()=>{処理}, ()=>{処理});)
    ///         ※どちらのイベントもnullの場合はボックスを閉じるだけ
    /// </summary>
    public void Initialize_YesNo(string message, UnityAction yesEvent, UnityAction noEvent)
    {
        SetMessage(message, false);
        this.yesEvent = yesEvent;
        this.noEvent = noEvent;
    }

    /// <summary>
    /// メッセージとボタンの表示を切り替える
    /// </summary>
    private void SetMessage(string message, bool okOnly)
    {
        // Awake前でも動くように取得し直す
        dialog = gameObject.transform.Find("Message").gameObject;
        animator = dialog.GetComponent<Animator>();
        dialog.transform.Find("Text").GetComponent<Text>().text = message;
        // okOnly true shows only OK, and false hides OK and shows Yes and No, so a box never shows
        // both sets.
        dialog.transform.Find("OKButton").gameObject.SetActive(okOnly);
        dialog.transform.Find("YesButton").gameObject.SetActive(!okOnly);
        dialog.transform.Find("NoButton").gameObject.SetActive(!okOnly);
    }

    /// <summary>
    /// OK押下時の処理
    /// </summary>
    private void OkButton_OnClick()
    {
        RunEvent(okEvent);
    }

    /// <summary>
    /// Yes押下時の処理
    /// </summary>
    private void YesButton_OnClick()
    {
        RunEvent(yesEvent);
    }

    /// <summary>
    /// No押下時の処理
    /// </summary>
    private void NoButton_OnClick()
    {
        RunEvent(noEvent);
    }

    /// <summary>
    /// 格納された処理があれば実行し、ボックスを閉じる
    /// </summary>
    private void RunEvent(UnityAction action)
    {
        if (action != null)
        {
            // Adding, invoking and removing the listener ties each press to the callback stored at
            // that moment.
            events.AddListener(action);
            //イベント実行開始
            events.Invoke();
            // 実行後は外す(続けて押されても1回ずつ)
            events.RemoveListener(action);
        }
        // 破棄処理
        StartCoroutine("CloseWindow");
    }

    /// <summary>
    /// 閉じるアニメーションを逆再生し、オブジェクトごと削除する
    /// </summary>
    public IEnumerator CloseWindow()
    {
        // Speed is set to -1 and the messageBox state is started at normalized time 1, its end.
        animator.SetFloat("Speed", -1);
        animator.Play(Animator.StringToHash("messageBox"), 0, 1f);
        // 終了まで待機
        yield return new WaitForSeconds(0.1f);
        // Destroying gameObject removes the whole instantiated box, along with the callbacks
        // stored on it.
        Destroy(gameObject);
    }
}
