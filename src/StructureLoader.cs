/*
 * Builds a StructureIndex from inspector lists of structures per biome, with a layer and
 * probability for each. The index is built on the first read of index and cached afterwards.
 * Within one build, each TextAsset is parsed into a CompressedStructure once, so an asset listed
 * under several biomes or layers shares one parsed instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;
using UnityEngine;
using ICSharpCode.SharpZipLib.GZip;

public class StructureLoader : MonoBehaviour
{
    [Serializable]
    public class StructurePlacement
    {
        public TextAsset structure;
        [Popup(0, 1, 2, 3)]
        public byte layer;
        public byte Probability;
    }

    [Serializable]
    public class StructureSpec
    {
        public Blocksters.Terrain.Biome biome;
        public StructurePlacement[] Placement;
    }

    public StructureSpec[] Structures;

    private StructureIndex _index;

    /// <summary>
    /// Returns the cached parse when the asset was seen before. Otherwise it reads the asset's
    /// bytes through a BinaryReader, which is disposed with its stream as soon as the constructor
    /// returns.
    /// </summary>
    private CompressedStructure Load(Dictionary<TextAsset, CompressedStructure> loadedStructures, TextAsset asset)
    {
        CompressedStructure c;
        if(loadedStructures.TryGetValue(asset, out c))
        {
            return c;
        }
        using(MemoryStream ms = new MemoryStream(asset.bytes))
        {
            using(BinaryReader br = new BinaryReader(ms))
            {
                c = new CompressedStructure(br);
                loadedStructures.Add(asset, c);
                return c;
            }
        }
        
    }

    private StructureIndex LoadStructures()
    {
        StructureIndex index = new StructureIndex();
        Dictionary<TextAsset, CompressedStructure> loadedStructures = new Dictionary<TextAsset, CompressedStructure>();
        foreach (StructureSpec spec in Structures)
        {
            Biome b = spec.biome;
            foreach(StructurePlacement placement in spec.Placement)
            {
                CompressedStructure s = Load(loadedStructures, placement.structure);
                index.Add(b, placement.layer, placement.Probability, s);
            }
        }
        return index;
    }

    /// <summary>
    /// Built only once, so edits to Structures after the first read do not change the index.
    /// </summary>
    public StructureIndex index
    {
        get
        {
            if (_index == null)
            {
                _index = LoadStructures();
            }
            return _index;
        }
    }

}
