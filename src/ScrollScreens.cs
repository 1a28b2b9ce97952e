/*
 * Pages horizontally through the active child panels of a container. Each page is sized to the
 * container, SwitchScreen steps currentScreen, and Update slides the container toward that page's
 * offset. Page sizes and the target are recomputed whenever the container's size changes. The
 * previous and next buttons are shown depending on whether the current page is first or last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollScreens : MonoBehaviour
{
    public float scrollSpeed = 10f;
    public Button nextButton, prevButton;
    public RectTransform container;

    /// <summary>
    /// Container size at the last resize; Update compares against it to notice a size change.
    /// </summary>
    private Vector2 lastSize;
    /// <summary>
    /// Only children that are active at Awake are collected, in sibling order.
    /// </summary>
    private List<RectTransform> screens = new List<RectTransform>();
    private int currentScreen;
    private Vector2 targetPosition;

    void Awake()
    {
        for (int i = 0; i < container.transform.childCount; i++)
        {
            RectTransform child = container.transform.GetChild(i).GetComponent<RectTransform>();
            if (child != null && child.gameObject.activeSelf)
                screens.Add(child);
        }

        // Navigation starts on the first page, so there is no previous page; with fewer than two
        // pages there is no next page either.
        prevButton.gameObject.SetActive(false);

        if (screens.Count < 2)
        {
            nextButton.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        ResizeScreens();
    }

    void Update()
    {
        if (container.anchoredPosition != targetPosition)
        {
            // The step is scrollSpeed*1000 units per second; with the default 10, a 1080-wide page
            // slides into place in about 0.1 s.
            container.anchoredPosition = Vector2.MoveTowards(container.anchoredPosition, targetPosition, Time.deltaTime * scrollSpeed * 1000f);
        }

        // The screens are resized when the container size changes, such as on rotation, to keep
        // each page container-sized and the shown page in view.
        if (container.rect.size != lastSize)
        {
            ResizeScreens();
        }
    }

    void ResizeScreens()
    {
        foreach (RectTransform screen in screens)
        {
            screen.GetComponent<LayoutElement>().minWidth = container.rect.size.x;
            screen.GetComponent<LayoutElement>().minHeight = container.rect.size.y;
        }
        lastSize = container.rect.size;
        // Page n sits n container widths to the right, so the container shifts left by that much;
        // for example, page 2 of an 800-wide container targets x = -1600.
        targetPosition.x = -currentScreen * container.rect.size.x;
    }

    public void SwitchScreen(int direction)
    {
        if (currentScreen >= 0 && currentScreen < screens.Count)
        {
            currentScreen += direction;
        }
        if (currentScreen == 0)
        {
            prevButton.gameObject.SetActive(false);
        }
        else
        {
            prevButton.gameObject.SetActive(true);
        }

        if (currentScreen == screens.Count - 1)
        {
            nextButton.gameObject.SetActive(false);
        }
        else
        {
            nextButton.gameObject.SetActive(true);
        }
        // The current y is kept, so only the horizontal position scrolls.
        targetPosition = new Vector2(-currentScreen * container.rect.size.x, container.anchoredPosition.y);
    }
}
