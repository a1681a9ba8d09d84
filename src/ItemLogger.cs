/*
 * When the scene starts, writes a single debug log entry that lists the name of every item in
 * every assigned database, one per line.
 */
using UnityEngine;
using System.Text;

public class ItemLogger : MonoBehaviour {

  public InvDatabase[] databases;

  void Start () {
    StringBuilder sb = new StringBuilder();
    sb.AppendLine("Item list");
    foreach(InvDatabase data in databases) {
      foreach(InvBaseItem item in data.items) {
        sb.AppendLine(item.name);
      }
    }
    Debug.Log(sb.ToString());
  }
}
