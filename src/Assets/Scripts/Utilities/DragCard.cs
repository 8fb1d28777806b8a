using UnityEngine;

public class DragCard : MonoBehaviour
{
	public float distance = 1f;
	// Start is called before the first frame update
	void Start()
	{
		
	}

	void OnMouseDrag()
	{
		Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
		Vector3 objPos = Camera.main.ScreenToWorldPoint(mousePos);
		transform.position = objPos;
	}
	
	
	// Update is called once per frame
	void Update()
	{
		
	}
}
