using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;
    public UILabel loadingLabel;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the loading label and cycles its dots every half second of real time, while it runs.
    /// </summary>
    public IEnumerator LabelUpdate()
    {
        loadingLabel.gameObject.SetActive(true);
        int dots = 0;
        while (true)
        {
            loadingLabel.text = "Loading" + new string('.', dots);
            dots = (dots + 1) % 4;
            yield return new WaitForSecondsRealtime(0.5f);
        }
    }
}
