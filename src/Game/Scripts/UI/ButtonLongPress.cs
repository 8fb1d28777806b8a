/*
 * Tells a tap from a hold. A press starts a timer. Once the timer reaches longPressTime,
 * onLongPress fires once and pressed is cleared, so the later release fires nothing. Releasing
 * earlier fires onClick.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//Boton que distingue un toque (onClick) de mantenerlo apretado (onLongPress)
public class ButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float longPressTime = 0.5f;

    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onLongPress = new UnityEvent();

    private bool pressed;
    private float pressedTime;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        pressedTime = 0;
    }

    void Update()
    {
        if (!pressed)
            return;

        // Unscaled time keeps the hold working while Time.timeScale is 0.
        pressedTime += Time.unscaledDeltaTime;
        if (pressedTime >= longPressTime)
        {
            pressed = false;
            onLongPress.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // A release after the long press already fired, or with no press, is ignored.
        if (!pressed)
            return;

        pressed = false;
        onClick.Invoke();
    }
}
