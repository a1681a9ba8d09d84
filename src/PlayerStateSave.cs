/*
 * Loads and saves player state. Start loads after the first frame, then runs a timed autosave that
 * broadcasts SaveCharacterData so this object and its children persist themselves; quitting
 * triggers the same save. Tilt calibration goes to PlayerPrefs, while world, experience, stats,
 * time, spawn position, plants and quests save through their own components and the world
 * persistence.
 */
using UnityEngine;
using System.Collections;
using Blocksters.Terrain.chunk;
using com.quavarex.i18n;

public class PlayerStateSave : MonoBehaviour
{
    public Transform player;
    public TouchLook[] touchLook;
    public TerrainLoader terrain;

    public StatsCollector stats;

    public DayTimeManager time;

    public GameSettings settings;

    public Inventory inventory;

    public TerrainAwareSpawner playerSpawner;

    public QuestManager quest;

    Vector3 pos;
    public bool autoSave = true;

    public float saveEvery = 300;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(Load());
        StartCoroutine(AutoSave());
    }

    IEnumerator Load()
    {
        // Loading waits until the end of the first frame so the tagged player and its components
        // are in place.
        yield return new WaitForEndOfFrame();
        LoadCharacterData();

        inventory.playerLockedRows.Init(GetComponent<Experience>());
    }

    public void StopCoroutines()
    {
        StopAllCoroutines();
    }

    IEnumerator AutoSave()
    {
        while (true)
        {
            // The interval is read from the "Save Every" preference on each cycle, defaulting to
            // 300 seconds.
            yield return new WaitForSeconds(PlayerPrefs.GetFloat("Save Every", 300f));

            if (autoSave)
            {
                Debug.Log("Saving character data");
                // BroadcastMessage reaches this component's own SaveCharacterData as well as any
                // children that handle it; the CharPrefs flush comes after them.
                BroadcastMessage("SaveCharacterData");
                CharPrefs.Current().Save();
            }
        }
    }

    void OnApplicationQuit()
    {
        Debug.Log("Saving character data");
        BroadcastMessage("SaveCharacterData");
        CharPrefs.Current().Save();
    }

    public void SaveCharacterData()
    {
        GameObject player = GameObject.FindWithTag("Player");
        Experience experience = player.GetComponent<Experience>();
        TouchControl input = player.GetComponent<TouchControl>();
        PlayerPrefs.SetFloat("Tilt Calibrate X", input.tilt.calibrate.x);
        PlayerPrefs.SetFloat("Tilt Calibrate Y", input.tilt.calibrate.y);
        PlayerPrefs.SetFloat("Tilt Calibrate Z", input.tilt.calibrate.z);

        terrain.Save();
        experience.Save();
        stats.Save();
        SaveTime();
        // The spawner saves the player's last position.
        playerSpawner.SaveLastPos();

        GrowingPlant.SaveData();

        // Quests are saved only when a QuestManager instance exists.
        if (QuestManager.instance != null)
        {
            QuestManager.instance.Save();
        }

        Notify.Notification(T.UI("Saving..."), Color.green, 2);
        CharPrefs.Current().Save();
        Debug.Log("Saved Succesfully");
    }

    public void LoadCharacterData()
    {
        LoadTime();
               
        GameObject player = GameObject.FindWithTag("Player");

        TouchControl input = player.GetComponent<TouchControl>();

        // Missing calibration keys load as 0 on each axis.
        input.tilt.calibrate.x = PlayerPrefs.GetFloat("Tilt Calibrate X", 0);
        input.tilt.calibrate.y = PlayerPrefs.GetFloat("Tilt Calibrate Y", 0);
        input.tilt.calibrate.z = PlayerPrefs.GetFloat("Tilt Calibrate Z", 0);

        Notify.Notification(T.UI("Load Successful"), Color.green, 2);
        Debug.Log("Load Succesfull");
    }

    public void DeleteCharacterData()
    {
        Debug.Log("Attempted to delete character data", gameObject);
    }

    public void LoadTime()
    {
        IWorldPersistence persistence = terrain.world.persistence;
        
        try
        {
            // A missing or unreadable time.dat is swallowed, leaving the default dayStart;
            // SaveTime writes the current time, which is read back here as the day start.
            time.dayStart = persistence.LoadFloat("time.dat");
        }
        catch (System.Exception)
        {
        }
    }

    public void SaveTime()
    {
        IWorldPersistence persistence = terrain.world.persistence;
        persistence.Save(("time.dat"), time.time);
    }
}
