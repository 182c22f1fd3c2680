/*
 * Builds the row of page dots for the daily bonus screen and keeps one selected. Init clones the
 * template pagesCount times with indices 0 to pagesCount - 1, then selects currentPage. Clicking a
 * dot selects that page and passes its index on through OnPageClick.
 */
using UnityEngine;
using CustomTools.Extensions.Core.Action;
using System;
using CustomTools.Extensions.Core.Array;

public class GuiDailyBonusPages : MonoBehaviour {
    [SerializeField]
    private GuiBonusPageView pageTemplate;
    [SerializeField]
    private Transform pagesContent;

    private GuiBonusPageView[] pages = new GuiBonusPageView[0];
    public event Action<int> OnPageClick;

    public void Init(int pagesCount, int currentPage) {
        for (int i = 0; i < pagesCount; i++) {
            var page = Instantiate(pageTemplate);
            page.transform.SetParent(pagesContent, false);
            page.Init(i);
            page.OnClick += OnPageClicked;
            // Dots are appended in creation order, so each position in pages matches the index
            // given to that dot's Init.
            ArrayExtensions.Add(ref pages, page);
        }

        UpdatePage(currentPage);
    }

    public void UpdatePage(int page) {
        for (int i = 0; i < pages.Length; i++) {
            // Deselects every other dot first, so only the requested one is left selected.
            if (i != page) {
                pages[i].UpdateSelect(false);
            }
        }

        // page is expected within 0 to pages.Length - 1, which the screen's clamped
        // CurrentPageNumber supplies.
        if (pages[page] != null) {
            pages[page].UpdateSelect(true);
        }
    }

    private void OnPageClicked(int page) {
        UpdatePage(page);
        OnPageClick.SafeInvoke(page);
    }
}
