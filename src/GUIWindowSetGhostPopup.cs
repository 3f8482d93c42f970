/*
 * Ghost-selection popup for a level: it attaches itself to the given window and, for logged-in
 * profiles, requests ghost data. When the data arrives, it fills a scrollable list with one row
 * per available ghost. Clicking a row's button stores the ghost index in UtilityGhost. If that
 * ghost's replay is fully downloaded, the level's ghost is swapped at once; otherwise the download
 * starts and the button and data are tracked in two parallel lists. Update polls those lists,
 * keeping the popup disabled while downloads run and replacing the ghost as each one finishes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A popup window to select ghost.
/// Ghosts data will be downloaded here - so showing a loading progrees
/// bar is needed here, if no ghost is received yet.
/// </summary>
public class GUIWindowSetGhostPopup : GUIWindowPopupBtnActionBase
{
    private GUILevelBase m_parentLevel;
    private GUIWindowBase m_parentWindow;
    private GUIMyButton m_selectedBtn = null;
    /// <summary>
    /// Parallel to m_downloadDatas: index i of both lists describes the same pending download, so
    /// entries are always added and removed in pairs.
    /// </summary>
    private List<GUIMyButton> m_downloadBtns = new List<GUIMyButton>();
    private List<GhostData> m_downloadDatas = new List<GhostData>();

    /// <summary>
    /// Constructor that will open up the popup
    /// </summary>
    public GUIWindowSetGhostPopup(GUILevelBase parent, GUIWindowBase parentWindow)
        : base(parent, GUIConst.MF_POPUP_HUGE_RECT, new string[] { "Continue" })
    {
        m_parentLevel = parent;
        m_parentWindow = parentWindow;
        // Registers itself as the window's popup straight away, so the popup is open as soon as it
        // is constructed.
        m_parentWindow.SetPopup(this);

        // add heading
        AddElement(new GUIMyText(GUIConst.MF_POPUP_HUGE_RECT, "Ghost Settings", "PopupHead"));
        Rect ghostBoxRect = new Rect(GUIConst.MF_POPUP_HUGE_RECT);
        ghostBoxRect.yMin += 40;
        ghostBoxRect.yMax -= 55;
        ghostBoxRect.xMin += 10;
        ghostBoxRect.xMax -= 10;
        AddElement(new GUIMyBox(ghostBoxRect, string.Empty, "MusicInfo"));

        if (DatabaseDeprecated.IsLocalProfile)
        {
            AddElement(new GUIMyText(
                ghostBoxRect, "You can see only your local ghost.\nPlease login to see ghosts\nof other players!",
                "TimerRed"));
        }
        else
        {
            GUIMyText loadingText = new GUIMyText(ghostBoxRect, "Loading ghosts please wait!", "TimerYellow");
            AddElement(loadingText);

            // Runs later, when ghost data has arrived; it captures ghostBoxRect and loadingText
            // from the constructor.
            UtilityGhost.OnGhostDataReceived onGhostDataReceived =
            delegate()
            {
                RemoveElement(loadingText);

                Rect listRect = new Rect(ghostBoxRect);
                listRect.xMin += 10;
                listRect.xMax -= 10;
                listRect.yMin += 10;
                listRect.yMax -= 10;

                Rect contentRect = new Rect(listRect);
                // Narrowed by 10 px plus the scrollbar width so rows don't sit under the vertical
                // scrollbar.
                contentRect.xMax -= 10 + GUIConst.FBGUISkin.verticalScrollbar.fixedWidth;

                GUIMyContainer ghostContainer = new GUIMyContainer();

                Rect ghostRect = new Rect(contentRect);
                ghostRect.height = 40;

                Rect ghostLabelRect = new Rect(ghostRect);
                // Row layout: a 135 px button on the left, then a gap as wide as the row height
                // (40 px), then the label; the platform icon sits in that gap.
                ghostRect.width = 135;

                ghostLabelRect.xMin = ghostRect.xMax + ghostLabelRect.height;

                Rect platformRect = new Rect(ghostLabelRect);
                platformRect.height -= 2;
                platformRect.width = platformRect.height;
                // The icon is 38x38, moved 37 px left of the label start and 1 px down, so it
                // fills the gap and ends 1 px inside the label.
                platformRect.x -= platformRect.height - 1;
                platformRect.y += 1;
                
                GhostData[] ghosts = UtilityGhost.AvailableGhosts;
                for (int i = 0;i<ghosts.Length;i++)
                {
                    string ghostLabel = ghosts[i].Name + " - " + ghosts[i].Score;
                    ghostContainer.Add(new GUIMyBox(ghostLabelRect, ghostLabel, "TextMiddleLeft23Green"));
                    ghostContainer.Add(new GUIMyIcon(platformRect, GUIConst.GetPlatformIcon(ghosts[i].Platform), false));

                    int copyOfGhostIndex = i;
                    // Count before the button is added equals the button's own index in the
                    // container, used to fetch it back on click.
                    int copyOfBtnIndex = ghostContainer.Count;
                    GUIMyButton btn = new GUIMyButton(ghostRect, "Select", delegate() {
                        UtilityGhost.SelectedGhostIndex = copyOfGhostIndex;
                        // m_selectedBtn is only set when some row matches SelectedGhostIndex.
                        if (m_selectedBtn != null)
                        {
                            m_selectedBtn.color = Color.white;
                            m_selectedBtn.text = "Select";
                            m_selectedBtn.isActive = true;
                        }
                        GUIMyButton current = (GUIMyButton)ghostContainer.Get(copyOfBtnIndex);
                        current.color = Color.green*2;
                        current.text = "Selected";
                        current.isActive = false;
                        m_selectedBtn = current;

                        GhostData selectedGhost = UtilityGhost.AvailableGhosts[UtilityGhost.SelectedGhostIndex];
                        // Any progress other than exactly 1 counts as not downloaded and starts a
                        // download.
                        if (selectedGhost.ReplayDataDownloadProgress != 1)
                        {
                            selectedGhost.Download(parent);
                            m_downloadBtns.Add(m_selectedBtn);
                            m_downloadDatas.Add(selectedGhost);
                            m_selectedBtn.text = "Downloading";
                            m_selectedBtn.color = Color.yellow;
                        }
                        else
                        {
                            m_parentLevel.ReplaceGhost();
                        }
                    });
                    ghostContainer.Add(btn);
                    if (i==UtilityGhost.SelectedGhostIndex)
                    {
                        m_selectedBtn = btn;
                        m_selectedBtn.color = Color.green * 2;
                        m_selectedBtn.text = "Selected";
                        m_selectedBtn.isActive = false;
                    }

                    // Each row advances 45 px (40 plus a 5 px gap).
                    float moveY = ghostRect.height + 5;
                    ghostRect.y += moveY;
                    platformRect.y += moveY;
                    ghostLabelRect.y += moveY;
                }
                
                // Content ends at the moved rect; e.g. 3 rows from y=100 end the content at 275,
                // 45 px past the last row's bottom at 230.
                contentRect.yMax = ghostRect.yMax;

                GUIMyScrollView scrollView = new GUIMyScrollView(listRect, contentRect);
                scrollView.Add(ghostContainer);
                AddElement(scrollView);

            };
            UtilityGhost.RequestGhostData(parent, onGhostDataReceived);
        }
        AddOnButtonFunction("Continue", Close);
    }

    public override void Update()
    {
        base.Update();

        // Disabled while any tracked download is pending.
        IsEnabled = m_downloadDatas.Count == 0;

        // check if buttons need updates
        for (int i = m_downloadDatas.Count-1; i >= 0; i--)
        {
            if (m_downloadDatas[i].ReplayDataDownloadProgress == 1.0f)
            {
                // current ghost should be selected
                if (m_selectedBtn == m_downloadBtns[i])
                {
                    m_downloadBtns[i].color = Color.green*2.0f;
                    m_downloadBtns[i].text = "Selected";
                }
                m_downloadBtns.RemoveAt(i);
                m_downloadDatas.RemoveAt(i);

                // Called for every finished download, whether or not its ghost is still selected.
                m_parentLevel.ReplaceGhost();
            }
        }
    }

}
