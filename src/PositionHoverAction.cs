/*
 * Hover variant whose tooltip shows act_pos from a RelativePositionTracker on the same object
 * instead of hoverText, read after the delay so the shown value is current.
 */
using System.Collections;
using UnityEngine;

public class PositionHoverAction : HoverAction
{
    private RelativePositionTracker tracker;

    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        tracker = GetComponent<RelativePositionTracker>();
    }

    protected override IEnumerator highlightRoutine()
    {
        yield return new WaitForSeconds(hoverDelay);
        showHighlight();
        var toDisplay = tracker.act_pos.ToString();
        HoverManager.OnHover?.Invoke(toDisplay, Input.mousePosition);
    }
}
