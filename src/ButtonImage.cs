/*
 * Shows spritePush while the pointer is held on the button and restores the sprite captured in
 * Start on release. isPush remembers the held state, so dragging off and back onto the button
 * during a press switches the image out and in again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonImage : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Sprite spritePush;

    Sprite initSprite;
    bool isPush;

    // Use this for initialization
    void Start()
    {
        initSprite = GetComponent<Image>().sprite;

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPush = true;
        GetComponent<Image>().sprite = spritePush;

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (isPush == true)
        {
            GetComponent<Image>().sprite = spritePush;

            return;
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Only while held, so plain hovering never changes the sprite.
        if (isPush == true)
        {
            GetComponent<Image>().sprite = initSprite;

        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPush = false;

        GetComponent<Image>().sprite = initSprite;

    }



}   
