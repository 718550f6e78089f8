/*
 * Per-object hover behaviour that HoverManager drives through onHoverEnter and onHoverExit.
 * Entering starts a coroutine that waits hoverDelay seconds, enables the object's Outline and
 * raises HoverManager.OnHover with the text and mouse position. Exiting cancels any pending
 * coroutine, raises OnHoverExit and disables the outline.
 */
using cakeslice;
using System.Collections;
using UnityEngine;

public class HoverAction : MonoBehaviour
{
    public string hoverText;
    public float hoverDelay = 1f;    //time till highlight

    // Start is called before the first frame update
    public virtual void Start()
    {
        // An unset or empty hoverText falls back to the GameObject's name so the tip has a label.
        if (hoverText == null || hoverText == "")
        {
            hoverText = name;
        }
        hideHightlight();
    }

    public void onHoverEnter()
    {
        // Stopping first means re-entering restarts the delay rather than running two timers.
        StopAllCoroutines();
        StartCoroutine(highlightRoutine());
    }

    public void onHoverExit()
    {
        // Cancels a highlight still waiting on its delay, so it cannot appear after the cursor has
        // left.
        StopAllCoroutines();
        HoverManager.OnHoverExit?.Invoke();
        hideHightlight();
    }

    protected void showHighlight()
    {
        var outline = GetComponent<cakeslice.Outline>();
        if (outline != null)
        {
            outline.enabled = true;
        }
    }

    protected void hideHightlight()
    {
        var outline = GetComponent<Outline>();
        if (outline != null)
        {
            outline.enabled = false;
        }
    }

    protected virtual IEnumerator highlightRoutine()
    {
        yield return new WaitForSeconds(hoverDelay);
        showHighlight();
        HoverManager.OnHover?.Invoke(hoverText, Input.mousePosition);
    }
}
