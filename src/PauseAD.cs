using UnityEngine;
using UnityEngine.UI;

public class PauseAD : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Type 3 is an interstitial, and SDKManager shows only every third type 3 request.
    /// </summary>
    public void ShowAD()
    {
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
    }
}
