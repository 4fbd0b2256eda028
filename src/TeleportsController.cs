/*
 * Holds the static teleport registry and picks destinations from it. Awake clears the registry so
 * that teleports registering in Start fill it fresh for each scene. GetRandomTeleport copies the
 * registry, removes the caller and returns a random remaining entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeleportsController : MonoBehaviour {

    public static TeleportsController Instance;
    public static List<Teleport> teleports = new List<Teleport>();
    public static List<Teleport> currentTeleports = new List<Teleport>();


    public UILabel debug1;
    public UILabel debug2;

    public List<Teleport> debugTeleports = new List<Teleport>();

    void Awake()
    {
        teleports.Clear();
        currentTeleports.Clear();
    }

    // Use this for initialization
    void Start () {
        Instance = this;
    }
	
	public static Teleport GetRandomTeleport (Teleport currentTp)
    {
        currentTeleports.Clear();
        for (int i = 0; i < teleports.Count; i++)
        {
            currentTeleports.Add(teleports[i]);
        }

        currentTeleports.Remove(currentTp);
        // The int Random.Range excludes its upper bound, so the index always falls inside the
        // list.
        return currentTeleports[Random.Range(0, (currentTeleports.Count))];
    }
}
