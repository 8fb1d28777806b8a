using System;
using DG.Tweening;
using UnityEngine;

//Sigue al puntero mientras se arrastra el objeto y al soltarlo vuelve a su sitio
public class SimpleDrag : MonoBehaviour
{
    public Action OnStartDrag = () => { };
    public Action OnEndDrag = () => { };

    bool dragging;
    Vector3 home;

    void Awake()
    {
        home = transform.position;
    }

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
        //Vuelve a su sitio; quien lo lleve a otro lado (CardController) mata este tween y pone el suyo
        transform.DOMove(home, 0.3f);

        //Los que escuchan el fin del drag se suscriben en cada drag
        Action endDrag = OnEndDrag;
        OnEndDrag = () => { };
        endDrag();
    }
}
