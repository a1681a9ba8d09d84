using UnityEngine;
using System.Collections;

public class Summoner : MonoBehaviour {

    public GameObject prefab { get; protected set; }
    public AutoLoadResource.ResourceType type;
    public string prefabName;
    public GameObject summonEffect;
    public GameObject tool;

	public Transform player;
    public UIButtonMessage summonMessage;
    public UISlicedSprite summonSprite;
    public UISlicedSprite summonActive;
    protected SpawnPlacer placer;

    /// <summary>
    /// Static, so one spawn or unspawn in progress blocks every summoner.
    /// </summary>
    public static bool isSpawning;
    
    
    public bool canRevive
    {
        get
        {
            return CanRevive();
        }
    }

    protected virtual bool CanRevive() { return false; }

    public bool isDead
    {
        get
        {
            return IsDead();
        }
    }
    protected virtual bool IsDead() { return false; }
    protected virtual void OnEnable()
    {
        placer = GetComponent<SpawnPlacer>();

        // With a pet out the tool is hidden; with none the tool is shown.
        if (prefab != null)
            DisableTool();
        else
            EnableTool();

        summonSprite.spriteName = prefabName;
        isSpawning = false;
        VerifySummon();
    }
    protected virtual void OnDisable()
    {
        DisableTool();
        DisableSummon();
        isSpawning = false;
    }

    protected void EnableTool()
    {
        if (tool != null)
        {
            tool.SetActiveRecursively(true);
            tool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
        }
        summonActive.enabled = false;
    }
    protected void DisableTool()
    {
        if (tool != null)
        {
            tool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
        }
        if (summonActive != null)
            summonActive.enabled = true;
    }

    protected virtual void VerifySummon()
    {
        EnableSummon();
    }

    protected virtual void EnableSummon()
    {
        summonMessage.target = gameObject;
    }
    protected virtual void DisableSummon()
    {
        
    }

    public virtual void UseButton()
    {
        if (!isSpawning)
        {
            if (prefab != null)
            { 
				// Coroutines run on MasterDatabase so they keep going if this component is
				// disabled mid-spawn.
				MasterDatabase.instance.StartCoroutine(Unspawn(prefab.transform.position, prefab.transform.rotation));
            }
            else
            {
				MasterDatabase.instance.StartCoroutine( ButtonSpawn() );
            }
        }
    }

	protected virtual IEnumerator ButtonSpawn(){
		Ray forward = Helper.GetCameraRay();
		placer.SendMessage("Placed", forward);
		placer.SendMessage("Placing");
		// Two frames pass so the placer can react to Placed and Placing before the check runs
		// again.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// Checked again after the wait, since another spawn may have started meanwhile.
		if (!isSpawning && prefab == null)
		{
			ButtonSpawnAction();
		}
	}

    public virtual void ButtonSpawnAction()
    {
        Ray forward = Helper.GetCameraRay();
        MasterDatabase.instance.StartCoroutine(Spawn(player.position + forward.direction * placer.reach, player.rotation));
    }
    
	public IEnumerator Unspawn(Vector3 position, Quaternion rotation)
    {
        // Blocks further button presses until the effect has played and the pet is removed.
        isSpawning = true;
        GameObject sumgo = Instantiate(summonEffect, position, rotation);
        yield return new WaitForEndOfFrame();
        sumgo.SetActive(true);
        NGUITools.PlaySound(placer.placeSound);

        yield return new WaitForEndOfFrame();

        // A mounted pet is dismounted before it is destroyed.
        if (prefab == PlayerMounted.mounted)
            PlayerMounted.UnMount();
        
        isSpawning = false;
		Destroy(prefab);
        OnUnspawn();
        
    }

    protected virtual void OnUnspawn()
    {
        EnableTool();
    }

	public IEnumerator Spawn(Vector3 position, Quaternion rotation)
    {
        // Guard against a second spawn while one is loading or a pet already exists.
        if (isSpawning || prefab != null)
            yield break;
        
        isSpawning = true;
        
        // Loads from the Resources folder named by the type, so the path is "<type>/<prefabName>".
        ResourceRequest resourceLoading = Resources.LoadAsync(type.ToString()+ "/"+prefabName);
        yield return resourceLoading;

        GameObject sumgo = Instantiate(summonEffect, position, rotation);
        yield return new WaitForEndOfFrame();

        // Pet and effect are created hidden and shown on later frames, effect first, then the pet.
        prefab = (GameObject)Instantiate(resourceLoading.asset, position, rotation);
        yield return new WaitForEndOfFrame();

        sumgo.SetActive(true);
        yield return new WaitForEndOfFrame();

        prefab.SetActive(true);
        DisableTool();
        summonActive.enabled = true;
        NGUITools.PlaySound(placer.placeSound);

        isSpawning = false;
        OnSpawn();
    }
    protected virtual void OnSpawn()
    {
        DisableTool();
    }

}
