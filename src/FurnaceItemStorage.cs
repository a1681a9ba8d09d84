using System;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain;
using UnityEngine;

/// <summary>
/// What a crafting station holds: its output, when its craft started and its loot, kept in the
/// loaded world's data at the station's location.
/// </summary>
public class FurnaceItemStorage : MonoBehaviour {
	[Serializable]
	public class Data {
		public LootItem output;
		public DateTime start;
		public List<LootItem> lootList = new List<LootItem>();
	}

	Data data = new Data();
	Vector3i location;

	public InvGameItem output {
		get { return data.output == null ? null : InvDatabase.CreateItem(data.output.name, (byte)data.output.data, data.output.count); }
		set { data.output = value == null ? null : new LootItem { name = value.name, data = value.data, count = value.count }; }
	}

	public DateTime start {
		get { return data.start; }
		set { data.start = value; }
	}

	public List<LootItem> lootList {
		get { return data.lootList; }
	}

	public void LoadData(Vector3i location) {
		this.location = location;
		data = TerrainLoader.instance.world.GetData(location) as Data ?? new Data();
		Save();
	}

	public void Save() {
		TerrainLoader.instance.world.SetData(location, data);
	}
}
