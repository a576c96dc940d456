using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

    /*
     * 描　　述：汎用メッセージボックスクラス
     * 作 成 日：2016年10月11日
     * 変 更 日：2016年10月12日
     */
public class ReviewBoxManager : MonoBehaviour
{
    private GameObject dialog;

    //表示テキスト
    public GameObject MessageText1;
    public GameObject MessageText2;


    // OKボタン押下時の処理を格納する(外部から値をセットする)
    public UnityAction ReviewEvent;

    // Noボタン押下時の処理を格納する(外部から値をセットする)
    public UnityAction noEvent;

    [SerializeField]
    private UnityEvent events;

    private Animator animator;

    public void MessageChange()
    {
        MessageText1.GetComponent<Text>().text = "ランキング上位\n おめでとう！！";
        MessageText1.GetComponent<RectTransform>().localPosition = new Vector3(-10, 207, 0);
        MessageText1.GetComponent<Text>().fontSize = 50;
        MessageText1.GetComponent<Text>().lineSpacing = 1f;

        MessageText2.GetComponent<Text>().text = "レビューしてもらえたら\n\nうれしいです！\n\n★★★★★だけでも\n\nうれしいです！";
        MessageText2.GetComponent<RectTransform>().localPosition = new Vector3(-2, 0, 0);
    }

    // Use this for initialization
    void Awake()
    {
        dialog = gameObject.transform.Find("Message").gameObject;
        // Replaces any references set in the inspector, so MessageChange only works after Awake.
        MessageText1 = gameObject.transform.Find("Message/Text1").gameObject;
        MessageText2 = gameObject.transform.Find("Message/Text2").gameObject;
        animator = dialog.GetComponent<Animator>();        
    }

    // Use this for initialization
    void Start()
    {
        // Replaces any serialized events with an empty UnityEvent. Button handlers are attached
        // here, so clicks are handled only after Start has run.
        events = new UnityEvent();
        //Button Yesに処理を追加
        dialog.transform.Find("ReviewOkButton").gameObject.GetComponent<Button>().onClick.AddListener(ReviewOkButton_OnClick);
        //Button Noに処理を追加
        dialog.transform.Find("NoButton").gameObject.GetComponent<Button>().onClick.AddListener(NoButton_OnClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 題　　名：Initialize_YesNo関数
    /// 概　　要：確認結果がOK,NOの場合の振り分け処理
    /// 引　　数：Okイベント、Noイベント
    /// 返 り 値：
    /// 作 成 日：2016年10月11日
    /// 変 更 日：2016年10月12日
    /// 備　　考：使い方(ReviewBoxManager.Initialize_YesNo(()=>{処理}, ()=>{処理});)
    ///         ※ラムダ式を使用し、引数のくくりを()で表現	Ok(), No()
    /// </summary>
    public void Initialize_YesNo(UnityAction Review_Event, UnityAction noEvent)
    {
        // Looked up again so the call does not depend on Awake having already run.
        dialog = gameObject.transform.Find("Message").gameObject;
        animator = dialog.GetComponent<Animator>();
        // Either action may be null, and then its button only closes the window.
        ReviewEvent = Review_Event;
        this.noEvent = noEvent;
    }

    /// <summary>
    /// 題　　名：ReviewOkButton_OnClick関数
    /// 概　　要：Ok押下時の処理
    /// 引　　数：
    /// 返 り 値：
    /// 作 成 日：2016年10月11日
    /// 変 更 日：
    /// 備　　考：
    /// </summary>
    private void ReviewOkButton_OnClick()
    {
        // Okボタンの処理が格納されていたら
        if (ReviewEvent != null)
        {
            //OKボタンが押されたイベントを登録
            events.AddListener(ReviewEvent);
            //イベント実行開始
            events.Invoke();
            // 実行後は外す(続けて押されても1回ずつ)
            events.RemoveListener(ReviewEvent);
        }
        // 破棄処理
        StartCoroutine("CloseWindow");
    }

    /// <summary>
    /// 題　　名：NoButton_OnClick関数
    /// 概　　要：No押下時の処理
    /// 引　　数：
    /// 返 り 値：
    /// 作 成 日：2016年10月11日
    /// 変 更 日：
    /// 備　　考：
    /// </summary>
    private void NoButton_OnClick()
    {
        // Noボタンの処理が格納されていたら
        if (noEvent != null)
        {
            events.AddListener(noEvent);
            events.Invoke();
            // 実行後は外す(続けて押されても1回ずつ)
            events.RemoveListener(noEvent);
        }
        // 破棄処理
        StartCoroutine("CloseWindow");
    }

    /// <summary>
    /// Started by name, so renaming breaks the calls. Plays messageBox backwards from its end and
    /// destroys the whole object after 0.1 s, cutting off any longer animation.
    /// </summary>
    public IEnumerator CloseWindow()
    {
        animator.SetFloat("Speed", -1);
        animator.Play(Animator.StringToHash("messageBox"), 0, 1f);
        // 終了まで待機
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }
}
