using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using UnityEngine;

public class FakeWorld : IWorld
{
    /// <summary>
    /// Each read builds a new Block from its y value alone. Because set ignores its value, a read
    /// after a write still returns rock or empty.
    /// </summary>
    public Block this[int wx, int wy, int wz]
    {
        get
        {
            if(wy < 0)
            {
                return new Block(BlockTypes.Rock);
            }
            return new Block(BlockTypes.None);
        }
        set
        {
        }
    }

    /// <summary>
    /// Forwards both directions to the integer indexer, so the same fixed terrain and ignored
    /// writes apply.
    /// </summary>
    public Block this[Vector3i voxel]
    {
        get
        {
            return this[voxel.X, voxel.Y, voxel.Z];

        }
        set
        {
            this[voxel.X, voxel.Y, voxel.Z] = value;
        }
    }

    public Vector3i MinVisibleRadius
    {
        get { return new Vector3i(100, 100, 100); }
    }

    public Vector3i MaxVisibleRadius
    {
        get { return new Vector3i(100, 100, 100); }
    }

    /// <summary>
    /// None of these events is ever raised by this class.
    /// </summary>
    public event ChunkDroppedEventHandler ChunkDroppedEvent;

    public event ChunkLoadedEventHandler ChunkLoadedEvent;

    public event BlockPlacedDelegate BlockPlacedEvent;

    public WorldMode Mode
    {
        get;
        set;
    }

    public void AddSpawnPoint(SpawnPoint bed)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Always reports no height adjustment and default surface properties.
    /// </summary>
    public SurfaceProperties GetEnvironment(Vector3i voxel, out int yadj)
    {
        yadj = 0;
        return new SurfaceProperties();
    }

    public void RemoveSpawnPoint(Vector3i bed)
    {
        throw new NotImplementedException();
    }

    public List<SpawnPoint> GetSpawnPoints()
    {
        throw new NotImplementedException();
    }

    public void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius)
    {
    }

    public void InitPlayer(Vector3i point)
    {
    }

    public void FollowPlayer(Vector3i point)
    {
    }

    public void Save()
    {
    }

    public void Stop()
    {
    }

    /// <summary>
    /// Reports no pending work, and ChunkCount reports no loaded chunks.
    /// </summary>
    public int Pending()
    {
        return 0;
    }

    public int ChunkCount
    {
        get { return 0; }
    }

    public List<LootItem> GetChestContent(Vector3i chestCoord)
    {
        throw new NotImplementedException();
    }

    public void SetChestContent(Vector3i chestCoord, List<LootItem> items)
    {
        throw new NotImplementedException();
    }

    public void DeleteChest(Vector3i chestCoord)
    {
        throw new NotImplementedException();
    }

    public object GetData(Vector3i chestCoord)
    {
        throw new NotImplementedException();
    }

    public void SetData(Vector3i chestCoord, object obj)
    {
        throw new NotImplementedException();
    }

    public void DeleteData(Vector3i chestCoord)
    {
        throw new NotImplementedException();
    }

    public object GetData(string key)
    {
        throw new NotImplementedException();
    }

    public void SetData(string key, object obj)
    {
        throw new NotImplementedException();
    }

    public void DeleteData(string key)
    {
        throw new NotImplementedException();
    }

    public event OnSpawnPointChangedDelegate SpawnPointChanged;

    /// <summary>
    /// Each get constructs a new MemoryWorldPersistence with the same seed string; the setter
    /// discards its value.
    /// </summary>
    public IWorldPersistence persistence
    {
        get
        {
            return new MemoryWorldPersistence("seed");
        }
        set
        {

        }
    }

    public void Modify(Dictionary<Vector3i, Block> blocks)
    {
        throw new NotImplementedException();
    }

    public void Modify(Dictionary<Vector3i, Block> blocks, Action OnComplete)
    {
        throw new NotImplementedException();
    }
}
