using UnityEngine;

/// <summary>
/// small in-editor script to verify that important UI elements reside within the required safe area.
/// </summary>
public class OverscanIndicator : MonoBehaviour {

    [SerializeField]
    private float Overscan;

    private UIPanel panel;
    private UISprite indicator;
    private Vector2 dimensions;

    /// <summary>
    /// initializes variables
    /// </summary>
    private void Init()
    {
        if (!indicator)
        {
            indicator = GetComponentInChildren<UISprite>();
        }

        if (!panel)
        {
            panel = GetComponent<UIPanel>();
        }
    }

    /// <summary>
    /// hook for drawing gizmos (primitive graphics) for all objects
    /// draws as long as the indicator object exist in the hierarchy
    /// does NOT require the indicator to be selected to work
    /// </summary>
    private void OnDrawGizmos()
    {
        OnDrawGizmosSelected();
    }

    /// <summary>
    /// hook for drawing gizmos (primitive graphics) for selected objects in the editor
    /// draws inly when the indicator is selected in the hierarchy
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Init();
        CalcSizes();
        ApplySizes();
    }

    /// <summary>
    /// calculates the sizes for the indicator
    /// </summary>
    private void CalcSizes()
    {
        dimensions.y = panel.height;
        // Width equals height times the panel's aspect ratio, which gives the panel width.
        dimensions.x = dimensions.y * (panel.width / panel.height);

        // Shrinks the size by the overscan on both sides. With 0.05 the size becomes 90%.
        dimensions *= 1.0f - Overscan * 2;
    }

    /// <summary>
    /// applys the dimensional changes to the indicator and other objects
    /// </summary>
    private void ApplySizes()
    {
        // Casting to int drops the fractional pixels.
        indicator.SetDimensions((int)dimensions.x, (int)dimensions.y);
    }
}
