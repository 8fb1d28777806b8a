/*
 * Turns one button in a group into the selected one and resets the rest. Awake gathers the other
 * ButtonSelection objects and caches the child Icon and Circle transforms with their original
 * sizes, positions and colours. ActiveButton resets every other button, applies the configured
 * selected colour and sizes, and shows or hides the stars panel and platform blockers based on the
 * optional ButtonSelectionMap. Start selects the button whose map matches the current map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelection : MonoBehaviour
{
    public GameObject ownerPanel;
    public GameObject starsPanel;
    public GameObject platformBlockers;

    /// <summary>
    /// Holds every other ButtonSelection found in Awake. Buttons that are inactive then, or created
    /// later, are not included.
    /// </summary>
    private List<ButtonSelection> buttons;

    private RectTransform _icon;
    private RectTransform _circle;
    private RectTransform _owner;
    private Image _iconImage;
    private Image _ownerImage;
    /// <summary>
    /// Cached in Awake so that ButtonDeactiveSettings can restore the button's layout.
    /// </summary>
    private Vector2 _originalSize;
    private Vector2 _iconOriginalSize;
    private Vector2 _iconOriginalPosition;
    private Vector2 _circleOriginalPosition;
    private Color _originalColor;
    private Color _iconOriginalColor;

    private ButtonSelectionMap _selectionMap;

    private bool _hasSelectionMap;
    
    private void Awake()
    {
        buttons = new List<ButtonSelection>();
        buttons.AddRange(FindObjectsOfType<ButtonSelection>().Where(x => x != this).ToList());
        
        // The object needs children named "Icon" and "Circle". If either is missing, Find returns
        // null and the GetComponent call throws.
        _icon = transform.Find("Icon").GetComponent<RectTransform>();
        _circle = transform.Find("Circle").GetComponent<RectTransform>();
        _owner = GetComponent<RectTransform>();
        _iconImage = _icon.GetComponent<Image>();
        _ownerImage = _owner.GetComponent<Image>();
        _originalColor = _ownerImage.color;
        _iconOriginalColor = _iconImage.color;
        _originalSize = _owner.sizeDelta;
        _iconOriginalSize = _icon.sizeDelta;
        _iconOriginalPosition = _icon.anchoredPosition;
        _circleOriginalPosition = _circle.anchoredPosition;
        
        _selectionMap = GetComponent<ButtonSelectionMap>();
        // Computed once so that later checks don't need GetComponent again.
        _hasSelectionMap = !ReferenceEquals(_selectionMap, null);
    }

    private void Start()
    {
        // Nothing is selected when ownerPanel is inactive or named "Deck". Otherwise only the map
        // button matching MapSelection's current map is selected, and its sound is then selected
        // again with true.
        if (ownerPanel.activeSelf && !ownerPanel.name.Equals("Deck"))
        {
            if (_hasSelectionMap)
            {
                if (_selectionMap.buttonMap == MapSelection.Instance.GetCurrentMap())
                {
                    ActiveButton();
                    MapSelection.Instance.MapSoundSelection(_selectionMap.buttonMap, true);
                }
            }
        }
    }
    
    public void ActiveButton()
    {
        ButtonActiveSettings();

        if (_hasSelectionMap)
        {
            // Stars and blockers appear only for the ProgressMap button. Buttons with no map show
            // the stars and hide the blockers.
            starsPanel.SetActive(_selectionMap.buttonMap == ProgressMapManager.ProgresMapSelectorType.ProgressMap);
            platformBlockers.SetActive(_selectionMap.buttonMap == ProgressMapManager.ProgresMapSelectorType.ProgressMap);
        }
        else
        {
            starsPanel.SetActive(true);
            platformBlockers.SetActive(false);
        }
    }

    public void DeactiveButton()
    {
        ButtonDeactiveSettings();
    }

    private void ButtonActiveSettings()
    {
        //Sonido boton
        if (_hasSelectionMap)
        {            
            MapSelection.Instance.MapSoundSelection(_selectionMap.buttonMap, false);
        }
        
        //otros botones
        for (var i = 0; i < buttons.Count; i++)
        {
            buttons[i].DeactiveButton();
        }
        
        //actual
        _ownerImage.color = ButtonsConfiguration.instance.buttonActivatedColor;
        _iconImage.color = ButtonsConfiguration.instance.buttonActivatedColor;

        _owner.sizeDelta =  ButtonsConfiguration.instance.buttonSize;
        _icon.sizeDelta = ButtonsConfiguration.instance.iconSize;
        // The icon keeps its x, and y is set to 208. The circle moves to the fixed point (126,
        // 146). The z value is dropped because anchoredPosition is a Vector2.
        _icon.anchoredPosition = new Vector3(_icon.anchoredPosition.x, 208f, 0);
        _circle.anchoredPosition = new Vector3(126f, 146f, 0);
    }
    
    private void ButtonDeactiveSettings()
    {
        _owner.sizeDelta = _originalSize;
        _icon.sizeDelta = _iconOriginalSize;
        _icon.anchoredPosition = _iconOriginalPosition;
        _circle.anchoredPosition = _circleOriginalPosition;
        // The colour goes to the configured disable colour, not the cached _originalColor.
        _ownerImage.color = ButtonsConfiguration.instance.buttonDisableColor;
        _iconImage.color = ButtonsConfiguration.instance.buttonDisableColor;
    }
}
