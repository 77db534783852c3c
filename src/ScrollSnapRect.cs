using UnityEngine;

/// <summary>
/// The menu's page scroller, on "Scroll": its child "Panel" holds one page per planet, laid side by
/// side. A page change moves the panel so that the page stands in the middle, and makes that page
/// and zone the menu's current ones.
/// </summary>
public class ScrollSnapRect : MonoBehaviour
{
    private int currPage;
    private Vector2 target;
    private bool moving;

    private RectTransform panel()
    {
        return transform.Find("Panel").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Pages are one screen wide unless the panel's first two pages say otherwise.
    /// </summary>
    private Vector2 pagePosition(int p)
    {
        RectTransform content = panel();
        float width = Screen.width;
        if (content.childCount > 1)
        {
            width = content.GetChild(1).GetComponent<RectTransform>().anchoredPosition.x - content.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        }
        return new Vector2(-p * width, content.anchoredPosition.y);
    }

    public int getCurrPage()
    {
        return currPage;
    }

    public void ToPage(int p, int lv)
    {
        currPage = p;
        MainUI.currPage = p;
        MainUI.currLevel = lv;
        target = pagePosition(p);
        moving = true;
    }

    public void ToPageNow(int p, int lv)
    {
        ToPage(p, lv);
        panel().anchoredPosition = target;
        moving = false;
    }

    /// <summary>The "Next" button: one page on, as the menu's own page jump does it.</summary>
    public void NextScreen()
    {
        if (currPage < panel().childCount - 1)
        {
            GetComponentInParent<MainUI>().jumToPage(currPage + 1, MainUI.lastLevel[currPage + 1]);
        }
    }

    /// <summary>The "Pre" button: one page back.</summary>
    public void PreviousScreen()
    {
        if (currPage > 0)
        {
            GetComponentInParent<MainUI>().jumToPage(currPage - 1, MainUI.lastLevel[currPage - 1]);
        }
    }

    void Update()
    {
        if (!moving)
        {
            return;
        }
        RectTransform content = panel();
        content.anchoredPosition = Vector3.MoveTowards(content.anchoredPosition, target, 4000 * Time.deltaTime);
        if (content.anchoredPosition == target)
        {
            moving = false;
        }
    }
}
