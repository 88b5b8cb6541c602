using UnityEngine;

/// <summary>
/// Marks a control whose drag must not turn the model.
/// </summary>
public class ScrollBarDisableRotOfModel : MonoBehaviour
{
}
