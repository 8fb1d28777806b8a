/*
 * Keeps an orthographic camera inside per-map bounds across screen aspect ratios. On Awake it
 * takes the current map from MapSelection, which supplies the horizontal limits and the start
 * position. Each LateUpdate then recomputes the view size from the camera's aspect and clamps the
 * position so the whole view stays within min and max.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public ProgressMapManager.ProgresMapSelectorType selectorMap;
	
	Vector3 cVector;

    [Header("Aspect Control")]
    public bool widthIsMandatory;
    public float width;
	public float height;

    [Header("Limits of the camera")]
    public Vector2 min;
    public Vector2 max;

	void Awake()
	{
		SelectMap(MapSelection.Instance.GetCurrentMap().ToString());
	}
    public float Width
    {
        get
        {
            return width;
        }
    }

    public float Height
    {
        get
        {
            return height;
        }
    }

	protected virtual void LateUpdate()
    {
        RecalculateSize();
        // The centre is kept half a view away from each limit. For example, with min.x 0, max.x 20
        // and width 8, x is clamped to 4..16.
        cVector.Set(newX: Mathf.Clamp(value: transform.position.x, min: min.x + (width * 0.5f), max: max.x - width * 0.5f),
                    newY: Mathf.Clamp(value: transform.position.y, min: min.y + (height * 0.5f), max: max.y - height * 0.5f),
                    newZ: transform.position.z
                   );

        // Set the position to the new, clamped pos
        transform.position = cVector;
    }

    //Corrige las vistas de las camaras para los distintos aspect ratios
    public void RecalculateSize()
    {
        Camera mainCamera = gameObject.GetComponent<Camera>();

        // One dimension stays fixed and the other follows the aspect. For example, with height 10
        // and aspect 1.6, width becomes 16.
        if (widthIsMandatory)
        {
            height = width / mainCamera.aspect;
        }
        else
        {
            width = height * mainCamera.aspect;
        }
        mainCamera.orthographicSize = height * 0.5f;
    }

    public void SelectMap(string map)
    {
        // Enum.Parse throws if the name is not a value of the selector type.
        selectorMap = (ProgressMapManager.ProgresMapSelectorType)System.Enum.Parse(typeof(ProgressMapManager.ProgresMapSelectorType), map);

        OwnTuple<Vector2, Vector3> maxMinPosition = MapSelection.Instance.GetPosition(selectorMap, transform.position);

        // Item1 packs the horizontal limits as x for min and y for max, so the vertical limits
        // keep their Inspector values.
        min.x = maxMinPosition.Item1.x;
        max.x = maxMinPosition.Item1.y;

        transform.position = maxMinPosition.Item2;
    }
}
