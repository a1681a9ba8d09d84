using UnityEngine;
using System.Collections;

public class ResetScrollBar : MonoBehaviour
{

    public UIDraggablePanel mDrag;

    void OnEnable()
    {
        StartCoroutine(Repos());
    }

    public IEnumerator Repos()
    {
        // Waits until the panel has laid out for this frame before the scrollbars are
        // recalculated.
        yield return new WaitForEndOfFrame();
        if (mDrag != null)
        {
            mDrag.UpdateScrollbars(true);
        }
    }
}
