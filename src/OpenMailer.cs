/*
 * Builds a support email for the current player and opens it in the device's mail app as a mailto:
 * URL. The body holds a reply-address notice, the caller's prompt and, under a do-not-edit line,
 * the player ID, name, device, OS and app version.
 */
using UnityEngine;

public class OpenMailer : MonoBehaviour
{

    #region Operation -> Email
    const string PRODUCT_NAME = "【きらプリ】";
    const string NEW_LINE_STRING = "\n";
    const string ADRESS_IOS = "support_ios@support-mail.example";
    const string ADRESS_ANDROID = "support.android@support-mail.example";
    const string UNLOCK_ADRESS_START = "返信のメールは｢";
    const string UNLOCK_ADRESS_END = "｣から届きます。迷惑メール設定をしないようお願い致します。\n\n";
    const string CAUTION_STATEMENT = "----以下の内容は変更しないで下さい----";


    /// <summary>
    /// 送信先メールアドレス
    /// </summary>
    private string MAIL_ADRESS = string.Empty;

    public void OpenMail(string subtitle, string announce)
    {
        string subject = "【きらプリ】" + "  " + subtitle;
        string body = string.Empty;

        // The recipient is reassigned on every call.
        MAIL_ADRESS = ADRESS_ANDROID;

        string deviceModel = SystemInfo.deviceModel;

        //送信元をセット
        body = UNLOCK_ADRESS_START + MAIL_ADRESS + UNLOCK_ADRESS_END;

        //内容
        body += announce + "\n\n";

        //自動情報
        body += "\n\n\n\n\n" + CAUTION_STATEMENT + "\n";
        // The ID gets a literal "000" prefix instead of padding: UserId 1234 becomes "0001234".
        body += "お客様ID   : 000" + GameInfo.UserData.UserId + "\n";
        body += "お名前   : " + GameInfo.UserData.UserName + "\n";
        body += "Device   : " + deviceModel + "\n";
        body += "OS       : " + SystemInfo.operatingSystem + "\n";
        body += "Ver      : " + Application.version + "\n";

        //スペースをエスケープ
        body = EscapeStr(body);
        subject = EscapeStr(subject);

        //メール起動
        Application.OpenURL("mailto:" + MAIL_ADRESS + "?subject=" + subject + "&body=" + body);
    }

	//スペースの置き換え
	string EscapeStr (string str)
	{
		// EscapeURL turns spaces into "+", which a mailto: URL does not read as a space, so each
		// "+" is swapped for "%20".
		return	WWW.EscapeURL (str).Replace ("+", "%20");
	}
	#endregion
}
