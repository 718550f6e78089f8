/*
 * Shows a tooltip panel for objects under the mouse. Each frame Update raycasts from the main
 * camera through the cursor. When the HoverAction it hits differs from lastHoverAction, it calls
 * onHoverExit on the old one and onHoverEnter on the new one; losing the target calls only
 * onHoverExit. HoverActions answer through the static OnHover and OnHoverExit delegates, which
 * this component subscribes to while enabled, so that ShowTip and HideTip fill, size and toggle
 * the panel.
 */
using System;
using TMPro;
using UnityEngine;

public class HoverManager : MonoBehaviour
{
    public TextMeshProUGUI hoverText;
    public RectTransform hoverPanel;
    /// <summary>
    /// Static, so any HoverAction can raise it without a reference; with no subscriber it is null
    /// and the ?.Invoke calls do nothing.
    /// </summary>
    public static Action<string, Vector2> OnHover;
    public static Action OnHoverExit;

    private HoverAction lastHoverAction;

    private void OnEnable()
    {
        OnHover += ShowTip;
        OnHoverExit += HideTip;
    }

    private void OnDisable()
    {
        OnHover -= ShowTip;
        OnHoverExit -= HideTip;
    }

    private void Start()
    {
        HideTip();
    }

    void ShowTip(string text, Vector2 position)
    {
        hoverText.text = text;

        // Width is capped at 200: a preferredWidth of 350 gives a 200-wide panel, while 120 stays
        // 120; height follows preferredHeight.
        hoverPanel.sizeDelta = new Vector2((hoverText.preferredWidth > 200f) ? 200f : hoverText.preferredWidth, hoverText.preferredHeight);
        hoverPanel.gameObject.SetActive(true);
        // Places the panel 5 units above the position passed in.
        hoverPanel.transform.position = new Vector2(position.x , position.y + 5f);
    }

    void HideTip()
    {
        hoverText.text = null;
        hoverPanel.gameObject.SetActive(false);
    }

    private HoverAction IsHovering()
    {
        // Only the nearest collider hit is checked, so a HoverAction behind a non-hover collider
        // is not found.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
        {
            HoverAction action = hit.collider.gameObject.GetComponent<HoverAction>();
            if(action != null)
            {
                return action;
            }
        }
        return null;
    }


    private void Update()
    {
        HoverAction action = IsHovering();
        if (action != null && action != lastHoverAction)
        {
            if(lastHoverAction != null)
            {
                lastHoverAction.onHoverExit();
            }
            action.onHoverEnter();
            lastHoverAction = action;
        }
        else if(action == null && lastHoverAction != null)
        {
            lastHoverAction.onHoverExit();
            lastHoverAction = null;
        }
    }
}
