/*
 * Refreshes a UILabel every updateInterval seconds with the average frame rate, terrain chunk
 * count, used heap size and camera position, colouring it by frame rate; object counts are
 * appended when ShowAllocated is set.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HUDFPS : MonoBehaviour {
	public float updateInterval = 0.2f;
	
	private float accum=0; // FPS accumulated over the interval
	private int  frames=0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public TerrainLoader terrain;

	public bool ShowAllocated = false;
	public bool MemoryDump = false;
	
	private UILabel label;
	
	void Start()
	{
		timeleft = updateInterval;  
        label = GetComponent<UILabel>();
	}

	/// <summary>
	/// Uses the largest binary unit the size reaches, e.g. 3145728 bytes gives 3.00 MB and 1536
	/// gives 1.50 KB; zero gives an empty string.
	/// </summary>
	String formatMemory(uint size)
	{
		if (size >= (1<<20))
		{
			float fsize = ((float)size)/(1<<20);
			return String.Format("{0:F2} MB", fsize);
		}
		if (size >= (1<<10))
		{
			float fsize = ((float)size)/(1<<10);
			return String.Format("{0:F2} KB", fsize);
		}
		if (size == 0)
			return String.Empty;

		return String.Format("{0} B", size);
	}

	String heapSize()
	{
		uint size = UnityEngine.Profiling.Profiler.usedHeapSize;
		return formatMemory(size);
	}

	String allocatedObjects()
	{
		// Each FindObjectsOfType call scans all loaded objects, which makes this costly; it only
		// runs when ShowAllocated is set.
		return String.Format("\nAll: {0}\nText: {1}\nAudio: {2}\nMeshes: {3}\nMat: {4}\nGO: {5}\n, comp: {6}\n",
		                     FindObjectsOfType(typeof(UnityEngine.Object)).Length,
		                     FindObjectsOfType(typeof(UnityEngine.Texture)).Length,
		                     FindObjectsOfType(typeof(AudioClip)).Length,
		                     FindObjectsOfType(typeof(Mesh)).Length,
		                     FindObjectsOfType(typeof(Material)).Length,
		                     FindObjectsOfType(typeof(GameObject)).Length,
                             FindObjectsOfType(typeof(Component)).Length
		                     );
	}
	
	void  Update(){
		timeleft -= Time.deltaTime;
		// Adds each frame's rate scaled by timeScale, so fps is the mean of per-frame rates:
		// frames of 0.02 s at timeScale 1 add 50 each and average 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0 ) {
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			// The camera position is printed with y and z swapped and rounded to whole numbers.
			Vector3 p = Camera.main.transform.position;
			var h = p.y;
			p.y = p.z;
			p.z = h;
			string chunkDebug = p.ToString("F0");
			string format = System.String.Format("{0:F2} FPS\n{1} Chunks\n{2}\n{3}",
			    fps, terrain.world.ChunkCount, heapSize(), chunkDebug);
			if( ShowAllocated ) {
				format += allocatedObjects();
			}
			
			label.text = format;
            // Below 10 fps the label turns red, below 20 yellow, otherwise green.
            if (fps < 10)
                label.color = Color.red;
            else
             if (fps < 20)
                label.color = Color.yellow;
             else
                label.color = Color.green;
			// Counters restart so each interval is averaged on its own.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
