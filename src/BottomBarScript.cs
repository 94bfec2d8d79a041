/*
 * Drives a bottom navigation bar: ShowPage plays a sound, switches the slide view, and enlarges
 * the chosen button while shrinking the rest, and a coroutine slides the selection highlight
 * toward the current button every frame.
 */
using DG.Tweening;
using QuataVik;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomBarScript : MonoBehaviour
{
    [SerializeField] RectTransform selection;
    List<BottomBarButton> buttons;
    int currentPage = 1;
    // Start is called before the first frame update
    void Start()
    {
        buttons = new List<BottomBarButton>(GetComponentsInChildren<BottomBarButton>());
        StartCoroutine(SelectionRoutine());
    }

    IEnumerator SelectionRoutine()
    {
        yield return new WaitForSeconds(.1f);
        // Index 2 in the child order is shown first, and its width sizes the highlight.
        BottomBarButton homeButton = buttons[2];
        selection.sizeDelta = new Vector2(homeButton.GetComponent<RectTransform>().sizeDelta.x, selection.sizeDelta.y);
        ShowPage(2);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            float diff_x = buttons[currentPage].rt.anchoredPosition.x - selection.anchoredPosition.x;
            // Moves a fixed fraction of the remaining gap each frame, so it eases in: with a
            // 100-unit gap and a 0.016 s frame, it moves 12.8 units.
            selection.anchoredPosition = new Vector2(selection.anchoredPosition.x + diff_x * Time.deltaTime * 8, selection.anchoredPosition.y);
        }
    }

    public void ShowPage(int page)
    {
        Audio.Instance.PlayEffect("button");
        NavigationBarController.Instance.slideView.ShowView(page, true);
        currentPage = page;
        SelectButton(currentPage);
    }

    void SelectButton(int page)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (i == page)
            {
                buttons[i].Enlarge();
            }
            else
            {
                buttons[i].Shrink();
            }
        }
    }
}
