/*
 * Pages through rule panels one at a time and updates a "current/total" label. It disables Next on
 * the last page and Back on the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RulesMenu : MonoBehaviour
{
    public Button back;
    public Button next;

    public List<GameObject> pages;
    public int currentPage;
    public Text pageNumber;

    /// <summary>
    /// This must not run on the last page, and the Next button is disabled there to prevent it.
    /// </summary>
    public void nextpage()
    {
        back.interactable = true;

        pages[currentPage].SetActive(false);
        currentPage++;
        pages[currentPage].SetActive(true);
        pageNumber.text = (currentPage+1) + "/" + pages.Count;

        if (currentPage == pages.Count-1)
        {
            next.interactable = false;
        }
    }

    public void previouspage()
    {
        next.interactable = true;

        pages[currentPage].SetActive(false);
        currentPage--;
        pages[currentPage].SetActive(true);
        pageNumber.text = (currentPage+1) + "/" + pages.Count;

        if(currentPage == 0)
        {
            back.interactable = false;
        }
    }

    public void backToStart()
    {
        // Stepping back one page at a time leaves the buttons and label in their first-page state;
        // from index 2 this takes two calls.
        while(currentPage>0)
            previouspage();
    }
}
