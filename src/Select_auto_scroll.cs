/*
 * Keeps the selected button of a vertical grid inside the scroll view. Each frame it checks
 * whether the EventSystem selection lies under gridLayoutparent and differs from the last one
 * handled. If so, it finds the selection's index among the direct children and moves
 * verticalNormalizedPosition just enough to bring that row into view. The last handled object is
 * remembered, so scrolling is computed once per selection change rather than every frame. If the
 * selection is a deeper descendant, no direct child matches and the index equals the child count.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 
/// ビューポートに写ってる要素だけスクロールする→選択されてるボタンが見えなかったらスクロールするにする
/// フォーカスが動いたかどうか見る
/// 
/// </summary>

public class Select_auto_scroll : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.EventSystems.EventSystem event_system;

    [SerializeField]
    private UnityEngine.UI.ScrollRect scrollRect;

    [SerializeField]
    private GameObject gridLayoutparent;

    private GameObject selectObject = null;
    private int child_Selected_count = 0;

    [SerializeField]
    private UnityEngine.UI.ScrollRect _scrollRect;

    [SerializeField]
    private RectTransform _viewportRectransform;

    [SerializeField]
    private Transform _contentTransform;

    [SerializeField]
    private RectTransform _nodePrefab;

    [SerializeField]
    private GridLayoutGroup _GridLayoutGroup;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (IsSelectChild() && !IsSelectedChild())
        {
            Scroll(GetSelectChildNumber());
            SetSelectChild();
        }
    }

    /// <summary>
    /// Works in content pixels from the top, where normalized position 1 is the top, so scrollRate
    /// 0 means scrolled to the top. Example: cell 100 and spacing 10 give a node of 110; with 10
    /// nodes, viewport 330 and position 1, currentY is 165 and the visible range is 0 to 330. Node
    /// 4's centre is at 495, below lower, so clampedValue = (110*5+10-330)/(1100-330) = 230/770 ≈
    /// 0.30, and the position becomes about 0.70.
    /// </summary>
    private void Scroll(int nodeIndex)
    {
        float spacing = _GridLayoutGroup.spacing.y;
        float scrollRate = 1 - _scrollRect.verticalNormalizedPosition;
        int nodeCount = _contentTransform.childCount;
        float viewportHeight = _viewportRectransform.sizeDelta.y;
        float halfViewportHeight = viewportHeight * 0.5f;
        float entireNodeSize = _GridLayoutGroup.cellSize.y + spacing;

        var currentY = (entireNodeSize * nodeCount - viewportHeight) * scrollRate + halfViewportHeight;
        var upper = currentY - halfViewportHeight;
        var lower = currentY + halfViewportHeight;

        var nodeY = (entireNodeSize * nodeIndex) + entireNodeSize / 2;
        if (upper > nodeY)
        {
            // Scrolling up puts the top of the node's slot at the top of the viewport.
            var clampedValue = (entireNodeSize * nodeIndex) / (entireNodeSize * nodeCount - viewportHeight);
            _scrollRect.verticalNormalizedPosition = 1 - clampedValue;
        }
        else if (nodeY > lower)
        {
            // Scrolling down moves just enough that the node's slot, plus one spacing, ends at the
            // bottom of the viewport.
            var clampedValue = (entireNodeSize * (nodeIndex + 1) + spacing - viewportHeight) / (entireNodeSize * nodeCount - viewportHeight);
            _scrollRect.verticalNormalizedPosition = 1 - clampedValue;
        }
    }

    private bool IsSelectChild()
    {
        if (event_system.currentSelectedGameObject == null)
        {
            return false;
        }
        if (!event_system.currentSelectedGameObject.transform.IsChildOf(gridLayoutparent.transform))
        {
            return false;
        }
        return true;
    }
    private bool IsSelectedChild()
    {
        if (!(selectObject == event_system.currentSelectedGameObject))
        {
            return false;
        }
        return true;
    }

    private void SetSelectChild()
    {
        selectObject = event_system.currentSelectedGameObject;
    }

    private int GetSelectChildNumber()
    {
        child_Selected_count = 0;
        foreach (Transform child_transform in gridLayoutparent.transform)
        {
            if (event_system.currentSelectedGameObject == child_transform.gameObject)
            {
                break;
            }
            child_Selected_count++;
        }
        return child_Selected_count;
    }
}
