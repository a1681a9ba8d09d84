/*
 * Binds one Chunk to this GameObject. Load swaps in the chunk's solid and fire meshes, moves the
 * block-update subscription to the new chunk, and restarts two coroutines. LoadModels reconciles
 * per-block model objects with the mesh's model list, reusing, rebuilding or destroying them.
 * tickBlocks runs about every 0.1 s: it runs queued actions, drains scheduled ticks, performs
 * random ticks, and submits all collected changes to the world in one Modify call. blockUpdated
 * only enqueues work under a lock; tickBlocks later runs it, and that work starts the delayedTick
 * coroutine which feeds scheduledTicks.
 */
using UnityEngine;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using Blocksters.MathLib;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChunkLoader : MonoBehaviour
{
    /// <summary>
    /// Cache entry for one block position: the spawned object, the template index and face it was
    /// built from, and a mark flag used by LoadModels to find entries that are no longer listed.
    /// </summary>
    private class ModelType
    {
        internal int typeId;
        internal GameObject obj;

        internal bool updated;

        internal int face;
    }

    private Mesh visibleMesh;

    private MeshFilter filter;

    /// <summary>
    /// Keyed by chunk-local block position; LoadModels replaces the whole dictionary at the end of
    /// each pass with only the entries it marked.
    /// </summary>
    private Dictionary<Vector3i, ModelType> modelIndex = new Dictionary<Vector3i, ModelType>(new Vector3iEqualityComparer());

    public Chunk chunk;

    public GameObject TntExplosion;

    public GameObject Fireworks;

    private MOBManagement mobManager;

    public GameObject[] modelTemplate;

    private const int DOOR = 0;

    private const int TELEPORTER = 2;

    /// <summary>
    /// Bit in block data that, for DOOR and TELEPORTER models, means no model is shown at that
    /// position.
    /// </summary>
    public const int IGNORE = 8;
    private TerrainLoader terrain;
    private FGWorker fgworker;

    /// <summary>
    /// Filled by delayedTick and emptied by tickBlocks, each pass handling every position queued so
    /// far.
    /// </summary>
    private Queue<Vector3i> scheduledTicks = new Queue<Vector3i>();

    /// <summary>
    /// Always accessed under a lock on this queue; tickBlocks runs and empties it at the start of
    /// each pass.
    /// </summary>
    private Queue<System.Action> queuedActions = new Queue<System.Action>();

    public MeshFilter fireMeshFilter;

    void Awake()
    {
        filter = GetComponent<MeshFilter>();
        GameObject o = GameObject.FindGameObjectWithTag("MOBManager");
        if (o != null)
        {
            mobManager = o.GetComponent<MOBManagement>();
        }
        GameObject terr = GameObject.FindGameObjectWithTag("Terrain");
        terrain = terr.GetComponent<TerrainLoader>();
        fgworker = terr.GetComponent<FGWorker>();
    }

    void OnEnable()
    {
        if(chunk != null)
        {
            chunk.OnUpdateBlock += blockUpdated;
        }
    }

    void OnDisable()
    {
        if (chunk != null)
        {
            chunk.OnUpdateBlock -= blockUpdated;
        }
    }

    void OnDestroy()
    {
        if (chunk != null)
        {
            chunk.OnUpdateBlock -= blockUpdated;
        }
    }

    /// <summary>
    /// The wait is jittered by ±30%; for example, a time of 2 gives 1.4 to 2.6 s. While paused it
    /// then rechecks every second before queueing the tick.
    /// </summary>
    IEnumerator delayedTick(int lx, int ly, int lz, float time)
    {
        yield return new WaitForSeconds(time * UnityEngine.Random.Range(0.7f, 1.3f));
        while (Inventory.isPaused)
        {
            yield return new WaitForSeconds(1.0f);
        }
        scheduledTicks.Enqueue(new Vector3i(lx, ly, lz));
    }

    /// <summary>
    /// A tickSchedule delay of zero or less means the block needs no scheduled tick. Otherwise
    /// StartCoroutine is wrapped in a queued action rather than called here, so it runs inside
    /// tickBlocks.
    /// </summary>
    private void blockUpdated(int lx, int ly, int lz, Block block)
    {
        BlockType t = block.type;
        float delay = t.tickSchedule(block.data);
        if (delay > 0)
        {
            lock (queuedActions)
            {
                queuedActions.Enqueue(() =>
                {
                    StartCoroutine(delayedTick(lx, ly, lz, delay));
                });
            }
        }
    }

    internal void Load(int x, int y, int z, Chunk chunk, MeshParams chunkMesh)
    {
        // The old chunk is unsubscribed first so its updates stop reaching this loader. The new
        // one is subscribed only when active and enabled; otherwise OnEnable subscribes it later.
        if(this.chunk != null)
        {
            this.chunk.OnUpdateBlock -= blockUpdated;
        }
        this.chunk = chunk;
        if (this.chunk != null && isActiveAndEnabled)
        {
            this.chunk.OnUpdateBlock += blockUpdated;
        }
        Mesh addMesh = null;
        Mesh fireMesh = null;
        transform.position = new Vector3(x, y, z);
        if (chunkMesh != null)
        {
            addMesh = chunkMesh.ToMesh();
            fireMesh = chunkMesh.ToFireMesh();
        }
        if (addMesh != null)
        {
            addMesh.name = string.Format("({0}, {1}, {2})", x, y, z);
        }
        // The old meshes are captured before the new ones are assigned and destroyed only
        // afterwards. A null chunkMesh leaves both filters empty.
        Mesh prev = filter.sharedMesh;
        var fireMeshPrev = fireMeshFilter.sharedMesh;
        filter.mesh = addMesh;
        fireMeshFilter.gameObject.SetActive(fireMesh != null);
        fireMeshFilter.mesh = fireMesh;
        if (prev != null)
        {
            UnityEngine.Object.Destroy(prev);
        }
        if (fireMeshPrev != null)
        {
            UnityEngine.Object.Destroy(fireMeshPrev);
        }
        // The coroutines are named by string so that StopCoroutine can end a run left over from a
        // previous Load before a new one starts.
        if (this.gameObject.active && this.chunk != null && chunkMesh != null)
        {
            StopCoroutine("LoadModels");
            StartCoroutine("LoadModels", chunkMesh.getModels());
        }
        if (this.gameObject.active && this.chunk != null && chunkMesh != null)
        {
            StopCoroutine("tickBlocks");
            StartCoroutine("tickBlocks");
        }
    }

    /// <summary>
    /// Face selects a yaw angle: 4→0°, 2→90°, 5→180°, 3→270°; any other face keeps 0°. The +0.5
    /// offsets centre the model in its block. localPosition is set again after parenting so that
    /// the position is relative to the chunk.
    /// </summary>
    private GameObject InstantiateModel(int index, int x, int y, int z, int face)
    {
        int angle = 0;
        switch(face)
        {
            case 4:
                angle = 0;
                break;
            case 2:
                angle = 90;
                break;
            case 5:
                angle = 180;
                break;
            case 3:
                angle = 270;
                break;
        }
        Quaternion quaternion = Quaternion.Euler(0f, angle, 0f);
        GameObject model = modelTemplate[index];
        GameObject loaded = UnityEngine.Object.Instantiate(model, new Vector3(x + 0.5f, y + 0.5f, z + 0.5f), quaternion);
        loaded.transform.parent = this.transform;
        loaded.transform.localPosition = new Vector3(x + 0.5f, y + 0.5f, z + 0.5f);
        return loaded;
    }

    /// <summary>
    /// Clears every mark, then marks or rebuilds each listed model. Changing a type or face
    /// destroys and reinstantiates the model; a new position creates one. Each instantiation is
    /// preceded by a yield, which spreads the work across frames. Doors and teleporters with IGNORE
    /// set stay unmarked, so any model they had is destroyed in the sweep.
    /// </summary>
    private IEnumerator LoadModels(Dictionary<Vector3i, int> modelNames)
    {
        foreach(var modelIt in modelIndex)
        {
            modelIt.Value.updated = false;
        }
        foreach(var modelPos in modelNames)
        {
            Vector3i pos = modelPos.Key;
            int typeIndex = modelPos.Value;
            byte data = chunk[pos.X,pos.Y,pos.Z].data;
            if (typeIndex == DOOR || typeIndex == TELEPORTER)
            {
                if ((data & IGNORE) != 0)
                {
                    continue;
                }
            }
            int face = RYBUtil.getFace(data);
            ModelType prevCache;
            if (modelIndex.TryGetValue(pos, out prevCache))
            {
                if(prevCache.typeId != typeIndex || prevCache.face != face)
                {
                    UnityEngine.Object.Destroy(prevCache.obj);
                    yield return null;
                    prevCache.obj = InstantiateModel(typeIndex, pos.X, pos.Y, pos.Z, face);
                    prevCache.typeId = typeIndex;
                    prevCache.face = face;
                }
                prevCache.updated = true;
            }
            else
            {
                yield return null;
                prevCache = new ModelType
                {
                    obj = InstantiateModel(typeIndex, pos.X, pos.Y, pos.Z, face),
                    typeId = typeIndex,
                    updated = true,
                    face = face
                };
                modelIndex.Add(pos, prevCache);
            }
        }
        Dictionary<Vector3i, ModelType> newDic = new Dictionary<Vector3i, ModelType>(new Vector3iEqualityComparer());
        foreach(var d in modelIndex)
        {
            if(!d.Value.updated)
            {
                UnityEngine.Object.Destroy(d.Value.obj);
            }
            else
            {
                newDic.Add(d.Key, d.Value);
            }
        }
        modelIndex = newDic;
    }

    /// <summary>
    /// Burning TNT spawns the explosion prefab at its world position instead of running its type's
    /// Tick. Other blocks tick with world coordinates and record their edits in changes. Spawner
    /// types also try to spawn.
    /// </summary>
    private void Tick(int lx, int ly, int lz, Dictionary<Vector3i, Block> changes)
    {
        Block block = chunk[lx, ly, lz];
        BlockType t = block.type;
        if (t.id == BlockTypes.TNT.id && t.IsOnFire(block.data))
        {
            Vector3 explosionPos = new Vector3(lx + chunk.wx, ly + chunk.wy, lz + chunk.wz);
            GameObject.Instantiate(TntExplosion, explosionPos, Quaternion.identity);
        }
        else
        {
            t.Tick(terrain.getWorld(), lx + chunk.wx, ly + chunk.wy, lz + chunk.wz, changes);
        }
        if (t.spawner)
        {
            TickSpawner(block, lx, ly, lz);
        }
    }

    /// <summary>
    /// blockid packs a 16x16x16 index with x in bits 8-11, y in bits 4-7 and z in bits 0-3. For
    /// example, 677 (0x2A5) gives lx = 2 + qx, ly = 10 + qy, lz = 5 + qz.
    /// </summary>
    private void Tick(int qx, int qy, int qz, int blockid, Dictionary<Vector3i, Block> changes)
    {
        int lx = (blockid >> 8) + qx;
        int ly = ((blockid >> 4) & 15) + qy;
        int lz = (blockid & 15) + qz;
        Tick(lx, ly, lz, changes);
    }

    /// <summary>
    /// Block data is read as the mob type. The offset floors a random point inside a radius-3
    /// sphere, so each axis lies in -3..2.
    /// </summary>
    private void TickSpawner(Block block, int lx, int ly, int lz)
    {
        if (Inventory.isPaused || mobManager == null)
        {
            return;
        }
        Vector3i locVec = new Vector3i(lx, ly, lz);
        Vector3i worldVec = chunk.Origin + locVec;
        Vector3i rndm = Vector3i.Floor(UnityEngine.Random.insideUnitSphere * 3f);
        mobManager.SpawnSpawner(worldVec + rndm, (MOBTypes)block.data);
    }

    /// <summary>
    /// Runs while the component is enabled. For example, if Chunk.Size were 32, there would be 8
    /// sub-cubes of 16³ and so 24 random ticks per pass. Changes are collected across all ticks and
    /// applied in one Modify. While paused it keeps waiting in 0.1 s steps.
    /// </summary>
    IEnumerator tickBlocks()
    {
        Dictionary<Vector3i, Block> changes = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
        while (this.enabled)
        {
            changes.Clear();
            lock (queuedActions)
            {
                while (queuedActions.Count > 0)
                {
                    System.Action a = queuedActions.Dequeue();
                    a();
                }
            }
            while (scheduledTicks.Count > 0)
            {
                Vector3i locVec = scheduledTicks.Dequeue();
                Tick(locVec.X, locVec.Y, locVec.Z, changes);
            }
            for (int x = 0; x < Chunk.Size; x += 16)
            {
                for (int z = 0; z < Chunk.Size; z += 16)
                {
                    for (int y = 0; y < Chunk.Size; y += 16)
                    {
                        // Range's integer upper bound is exclusive, so 0..4095 reaches every block
                        // of a 16³ sub-cube.
                        int index0 = UnityEngine.Random.Range(0, 16 * 16 * 16);
                        int index1 = UnityEngine.Random.Range(0, 16 * 16 * 16);
                        int index2 = UnityEngine.Random.Range(0, 16 * 16 * 16);
                        Tick(x, y, z, index0, changes);
                        Tick(x, y, z, index1, changes);
                        Tick(x, y, z, index2, changes);
                    }
                }
            }
            if (changes.Count > 0)
            {
                terrain.getWorld().Modify(changes);
            }
            do
            {
                yield return new WaitForSeconds(.1f);
            }
            while (Inventory.isPaused);
        }
    }

    internal void Clear()
    {
        // Also stops the tick loop, LoadModels, and any pending delayedTick coroutines.
        StopAllCoroutines();
        if (filter.sharedMesh != null)
        {
            UnityEngine.Object.Destroy(filter.sharedMesh);
        }
        if (fireMeshFilter.sharedMesh != null)
        {
            UnityEngine.Object.Destroy(fireMeshFilter.sharedMesh);
        }
        foreach(var model in modelIndex)
        {
            UnityEngine.Object.Destroy(model.Value.obj);
        }
        modelIndex.Clear();
    }
}
