using UnityEngine;

/// <summary>
/// The round's manager: counts pickups, ends the round once, and hands on the skin chosen in the select
/// scene.
/// </summary>
public class BroGame : MonoBehaviour {
    public static BroGame Instance;
    /// <summary>
    /// Each carousel's index from the select scene: 0 the level, 1 the skin. Null until Select.Load.
    /// </summary>
    public static int[] selectIndexes;

    public bool isStart;
    public int maxItems;
    public int countPickUpItems;
    public UILabel countLabel;

    void Awake() {
        Instance = this;
    }

    void Start() {
        isStart = true;
        if (selectIndexes != null) {
            HorseController.Instance.SetAnimatorByIndex(selectIndexes[1]);
        }
    }

    public void IncraseCountPickUpItems() {
        countPickUpItems++;
        countLabel.text = countPickUpItems.ToString();
    }

    public void GameOver() {
        isStart = false;
        Debug.Log("Game over");
        MyShop.Ins.ShowGameoverReward();
    }
}
