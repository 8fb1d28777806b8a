using System;
using UnityEngine;

//Sigue al puntero mientras se arrastra el objeto
public class SimpleDrag : MonoBehaviour
{
    public Action OnStartDrag = () => { };
    public Action OnEndDrag = () => { };

    bool dragging;

    void OnMouseDown()
    {
        if (!enabled)
            return;

        dragging = true;
        OnStartDrag();
    }

    void OnMouseDrag()
    {
        if (!dragging)
            return;

        Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        position.z = transform.position.z;
        transform.position = position;
    }

    void OnMouseUp()
    {
        if (!dragging)
            return;

        dragging = false;

        //Los que escuchan el fin del drag se suscriben en cada drag
        Action endDrag = OnEndDrag;
        OnEndDrag = () => { };
        endDrag();
    }
}
