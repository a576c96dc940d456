// Stand-ins for outside plug-ins: the Adfurikun banner SDK (logs only) and the MiniJSON namespace
// (imported by two scripts that use none of its members).
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
    public void showBannerAd(int index) => Debug.Log("AdfurikunUtility.showBannerAd " + index);
    public void hideBannerAd(int index) => Debug.Log("AdfurikunUtility.hideBannerAd " + index);
}

namespace MiniJSON
{
    internal static class Json { }
}
